/*
 * Writes a caller's DataTable back to SOUNDS or empties that table. SaveTable lets the adapter
 * pick a command for each row by its state, all within one transaction. Added rows insert only
 * NAME, modified rows update NAME by ID, and deleted rows are removed by ID.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Lorlelor;

namespace SoundTables
{

	class SoundTableManager
	{
		public void SaveTable(DataTable table)
		{
			string query;
			SQLiteDataAdapter adapter;
			query = "SELECT * FROM SOUNDS";
			var command = new SQLiteCommand(App.Connection) { CommandText = query };
			adapter = new SQLiteDataAdapter(command);
			adapter.InsertCommand = new SQLiteCommand("INSERT INTO SOUNDS (NAME) VALUES(@NAME)", App.Connection);
			adapter.InsertCommand.Parameters.Add("@NAME", System.Data.DbType.String, 255, "NAME");
			adapter.UpdateCommand = new SQLiteCommand("UPDATE SOUNDS SET NAME = @NAME WHERE ID= @ID", App.Connection);
			adapter.UpdateCommand.Parameters.Add("@NAME", System.Data.DbType.String, 255, "NAME");
			adapter.UpdateCommand.Parameters.Add("@ID", System.Data.DbType.Int32, 4, "ID");
			adapter.DeleteCommand = new SQLiteCommand("DELETE FROM SOUNDS WHERE ID= @ID", App.Connection);
			adapter.DeleteCommand.Parameters.Add("@ID", System.Data.DbType.Int32, 4, "ID");
			table.TableName = "SOUNDS";
			using (var transaction = App.Connection.BeginTransaction())
			{
				// If Update throws, Commit is skipped and disposing the transaction rolls it back.
				adapter.Update(table);
				transaction.Commit();
			}
			command.Dispose();
			adapter.Dispose();
			adapter = null;
		}

		/// <summary>
		/// Deletes every row with one statement outside any transaction and discards the affected
		/// row count.
		/// </summary>
		public void ClearTable()
		{
			string query = "DELETE FROM SOUNDS";
			var command = new SQLiteCommand(App.Connection) { CommandText = query };
			command.ExecuteNonQuery();
			command.Dispose();
		}
		public SoundTableManager()
		{
		}
	}
}
