/*
 * Reads and writes rows of a table chosen at runtime by SetTableName, whose rows hold an integer
 * ID and string columns Column0 up to one below the count set by SetColumnCount. The name goes
 * straight into each SQL string, so it must be set before any query. SaveTable builds insert,
 * update and delete commands for that column count and writes a DataTable's pending changes in one
 * transaction, LoadTable returns every row, and QueryMaxId returns the highest ID. ReadRow copies
 * the current reader row into WinnerID and the column values.
 */
using System;
using System.Data;
using System.Data.SQLite;
namespace WinnerStorage
{
	internal class WinnerRecord
	{
		private bool IsActiveValue; 
		private string TableValue;
		private int WinnerIDValue;
		private int ColumnCountValue;
		private string[] ColumnValues;

		/// <summary>
		/// Shared by QueryMaxId, ReadRow and CloseReader; holds only the last reader assigned.
		/// </summary>
		private System.Data.SQLite.SQLiteDataReader TableReader;	//Reader for Table
		
		//Properties
		public bool IsActive()
		{
			return IsActiveValue;
		}
		public void SetIsActive(bool value)
		{
			IsActiveValue = value;
		}
		public string GetTableName()
		{
			return TableValue;
		}
		public void SetTableName(string value)
		{
			TableValue = value;
		}
		public int WinnerID
		{
			get { return WinnerIDValue; }
			set { WinnerIDValue = value; } 
		}
		public int GetColumnCount()
		{
			return ColumnCountValue;
		}
		public void SetColumnCount(int value)
		{
			// Changing the count also clears any column values already set.
			ColumnCountValue = value; ColumnValues = new string[value];
		}

		public void SetColumnValue(int index, string value)
		{
			// Indexes at or above the count are ignored, but a negative index still throws.
			if (index < ColumnCountValue)
				ColumnValues[index] = value;
		}
		public int QueryMaxId()
		{
			int nMax=0;
			int i;
			// Max(ID) yields one row holding NULL on an empty table, so nMax then stays 0.
			string query = "Select Max(ID) From " + TableValue;
			SQLiteCommand	Command = new SQLiteCommand(Lorlelor.App.Connection);
			Command.CommandText = query;
			TableReader = Command.ExecuteReader();

			try
			{
				if (TableReader.Read())
				{	
					i = TableReader.GetOrdinal("Max(ID)");
					if (!TableReader.IsDBNull(i))
					{
						nMax = TableReader.GetInt32(i);
					}
				}
			}
			finally
			{
				TableReader.Close();
				Command.Dispose();
			}
			return nMax;
		}
		public DataTable LoadTable()
		{
			SQLiteCommand	Command = new SQLiteCommand(Lorlelor.App.Connection);
			Command.CommandText = "SELECT * FROM "+TableValue;
			SQLiteDataAdapter DA = new SQLiteDataAdapter(Command);
			DataTable DT = new DataTable(TableValue);
			DA.Fill(DT);
			Command.Dispose();
			DA.Dispose();
			return DT;
		}
		/// <summary>
		/// This uses the reader last opened by QueryMaxId, which has already been closed, so some
		/// other code must assign TableReader before this is called.
		/// </summary>
		public bool ReadRow()
		{
			int i=0;
			// Reallocated before each read, so after the last row every value is null.
			ColumnValues = new string[ColumnCountValue];
        
			if (TableReader.Read())
			{	
				i = TableReader.GetOrdinal("ID");
				WinnerIDValue = TableReader.GetInt32(i);
        
				for (int j=0;j<ColumnCountValue;j++)
				{
					i = TableReader.GetOrdinal("Column"+j.ToString());
					// GetString expects text in each column; a count of 3 reads Column0, Column1
					// and Column2.
					ColumnValues[j] = TableReader.GetString(i);
				}

				return true;
			}
			else
				return false;
		}
		public void CloseReader()
		{
			if (!TableReader.IsClosed )
				TableReader.Close();
		}

		public void SaveTable(DataTable DT)
		{
			string columns="";
			string query="";
			string parameters = "";
			query = "SELECT * FROM "+TableValue;
			SQLiteCommand	Command = new SQLiteCommand(Lorlelor.App.Connection);
			Command.CommandText = query;
			SQLiteDataAdapter DA = new SQLiteDataAdapter(Command);

			// For a count of 3 this gives "Column0, Column1, Column2" and the matching "@Column0,
			// @Column1, @Column2"; only the first entry has no leading comma.
			for (int j=0;j<ColumnCountValue;j++)
			{
				if (columns=="")
				{
					columns = columns +"Column"+j.ToString();  
					parameters = parameters +"@Column"+j.ToString();  
				}
				else
				{
					columns = columns +", Column"+j.ToString();  
					parameters = parameters +", @Column"+j.ToString();
				}
			}
			DA.InsertCommand = new SQLiteCommand("INSERT INTO "+TableValue+" (ID, "+columns+") VALUES(@ID, "+parameters+")", Lorlelor.App.Connection);
			DA.InsertCommand.Parameters.Add("@ID", DbType.Int32, 4,"ID");

			for(int j=0;j<ColumnCountValue;j++)
			{
				// Each parameter is bound to the DataTable column of the same name, so every
				// changed row supplies its own values.
				DA.InsertCommand.Parameters.Add("@Column" + j.ToString(), DbType.String, 255, "Column" + j.ToString());
			}

			columns = "";
			// Reused as the update's SET list, e.g. "Column0=@Column0, Column1=@Column1" for a
			// count of 2.
			for (int j=0;j<ColumnCountValue;j++)
			{
				if (columns=="")
				{
					columns = columns +"Column"+j.ToString()+"=@Column"+j.ToString();  
				}
				else
				{
					columns = columns +", Column"+j.ToString()+"=@Column"+j.ToString();  
				}
			}

			DA.UpdateCommand = new SQLiteCommand("UPDATE "+TableValue+" Set "+columns+" WHERE ID = @ID", Lorlelor.App.Connection);
			DA.UpdateCommand.Parameters.Add("@ID", DbType.Int32, 4,"ID");
			for (int j=0;j<ColumnCountValue;j++)
			{
				DA.UpdateCommand.Parameters.Add("@Column"+j.ToString(), DbType.String, 255,"Column"+j.ToString());
			}
			DA.DeleteCommand = new SQLiteCommand("Delete From " + TableValue +" WHERE ID = @ID", Lorlelor.App.Connection);
			DA.DeleteCommand.Parameters.Add("@ID", DbType.Int32, 4,"ID");

			//Update the selected table
			DT.TableName = TableValue;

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

		public WinnerRecord()
        {
			TableValue = "";
		}
		public void DeleteRow(int ID)
		{
			string query="";
			// Deletes the row with that ID; if none matches, nothing changes and no error is
			// raised.
			query = "Delete From "+ TableValue +" Where ID=" + ID.ToString();
			SQLiteCommand	Command = new SQLiteCommand(Lorlelor.App.Connection);  
			Command.CommandText = query;
			Command.ExecuteNonQuery(); 
			Command.Dispose();
		}
	}
}
