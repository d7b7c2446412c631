/*
 * Writes the pending row changes of a caller's DataTable to the ExportToExcel table in one
 * transaction on the shared application connection, using hand-built insert, update and delete
 * commands, and can also empty that table.
 */
using System;
using System.Data;
using System.Data.SQLite;
namespace TableSync
{
	internal class ExportToExcelTable
	{
		public void SaveTable(DataTable DT)
		{
			string query="";
			query = "SELECT * FROM ExportToExcel";
			SQLiteCommand	Command = new SQLiteCommand(Lorlelor.App.Connection);
			Command.CommandText = query;
			SQLiteDataAdapter DA = new SQLiteDataAdapter(Command);

			// Only Description is inserted, so this code never supplies a new row's ID.
			DA.InsertCommand = new SQLiteCommand("INSERT INTO ExportToExcel (Description) VALUES(@Description)", Lorlelor.App.Connection);
			DA.InsertCommand.Parameters.Add("@Description", DbType.String, 255, "Description");
			
			DA.UpdateCommand = new SQLiteCommand("UPDATE ExportToExcel Set Description = @Description WHERE ID = @ID", Lorlelor.App.Connection);
			DA.UpdateCommand.Parameters.Add("@Description", DbType.String, 255,"Description");
			DA.UpdateCommand.Parameters.Add("@ID", DbType.Int32,4,"ID");

			DA.DeleteCommand = new SQLiteCommand("Delete From ExportToExcel Where ID = @ID", Lorlelor.App.Connection);
			DA.DeleteCommand.Parameters.Add("@ID", DbType.Int32, 4,"ID");
			DT.TableName = "ExportToExcel";
				
			//Start Transaction
			using (SQLiteTransaction Trans = Lorlelor.App.Connection.BeginTransaction())
			{
				// Unchanged rows are skipped; if Update throws, Commit is not reached and
				// disposing the transaction rolls it back.
				DA.Update(DT);
				Trans.Commit();
			}
			Command.Dispose();
			DA.Dispose();
		}
		public void DeleteAll()
		{
			string query = "Delete from ExportToExcel";
			SQLiteCommand	Command = new SQLiteCommand(Lorlelor.App.Connection);  
			Command.CommandText = query;
			// Removes every row outside any transaction; the affected row count is discarded.
			Command.ExecuteNonQuery(); 
			Command.Dispose();
		}
	}
}
