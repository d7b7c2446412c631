/*
 * Maps one row of a table made of WinnerID plus string columns Col_0 to Col_{n-1}, where n is set
 * by SetColumnCount, and reads or writes such tables through the shared SQLite connection on
 * Lorlelor.App. SetTableName and SetColumnCount must be called before the bulk methods, since the
 * SQL text and parameter lists are built from them. LoadTable returns a DataTable for editing, and
 * SaveTable writes its pending changes in one transaction; CountRows and DeleteById each run a
 * single statement. CountRows, ReadNextRow and CloseReader share the reader field, which Dispose
 * releases.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace Database
{
    class TableRecord : IDisposable
    {
        bool isActive;
        string tableName;
        int winnerId;
        string[] columnValues;
        int columnCount;
        SQLiteDataReader reader;
        /// <summary>
        /// Sets reader to null after disposing it, so a second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if(reader != null)
            {
                reader.Dispose();
                reader = null;
            }
        }
        public bool GetIsActive() { return(isActive);}
        public void SetIsActive(bool value){isActive = value;}
        public string GetTableName() { return(tableName);}
        public void SetTableName(string value){tableName = value;}
        public int WinnerID
        {
            get{return winnerId;}
            set
            {
                winnerId = value;
            }
        }
        public int GetColumnCount() { return(columnCount);}
        /// <summary>
        /// Replaces columnValues with a new empty array of that length, dropping any values already
        /// set.
        /// </summary>
        public void SetColumnCount(int count)
        {
            columnCount = count;
            columnValues = new string[count];
        }
        /// <summary>
        /// Indexes at or past columnCount are ignored, while a negative index still reaches the
        /// array and throws IndexOutOfRangeException. Before SetColumnCount, columnCount is 0, so
        /// every call is ignored and the null array is never touched.
        /// </summary>
        public void SetColumnValue(int index, string value)
        {
            if(index < columnCount)
            {
                columnValues[index] = value;
            }
        }
        /// <summary>
        /// Reads the single COUNT(*) value; SQLite names the result column after the expression,
        /// which is why GetOrdinal looks up "COUNT(*)". Returns 0 when no row or a NULL comes back.
        /// The reader is closed before returning but stays in the field.
        /// </summary>
        public int CountRows()
        {
            int result = 0;
            int ordinal = 0;
            String sql = "SELECT COUNT(*) FROM " + tableName;

            SQLiteCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = sql;

            reader = command.ExecuteReader();

            if(reader.Read())
            {
                ordinal = reader.GetOrdinal("COUNT(*)");
                if (!reader.IsDBNull(ordinal))
                {
                    result = reader.GetInt32(ordinal);
                }
            }
            reader.Close();
            command.Dispose();
            return (result);
        }
        /// <summary>
        /// Fill copies the rows into memory, so the returned table, named tableName, stays usable
        /// after the command and adapter are disposed.
        /// </summary>
        public DataTable LoadTable()
        {
            SQLiteCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = "SELECT * FROM " + tableName;
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);
            DataTable table = new DataTable(tableName);
            adapter.Fill(table);
            command.Dispose();
            adapter.Dispose();
            return (table);
        }
        /// <summary>
        /// Needs an open reader with WinnerID and Col_0 to Col_{columnCount-1} columns, each read
        /// with GetString. A fresh array is made on every call, so an array kept from the previous
        /// row is not overwritten. Returns false when the reader has no more rows.
        /// </summary>
        public bool ReadNextRow()
        {
            columnValues = new String[columnCount];
            int i = 0;

            if(reader.Read())
            {
                i = reader.GetOrdinal("WinnerID");
                winnerId = reader.GetInt32(i);

                for (int j = 0; j < columnCount; j++)
                {
                    i = reader.GetOrdinal("Col_" + j.ToString());
                    columnValues[j] = reader.GetString(i);
                }
                return (true);
            }
    
            return (false);
        }
        public void CloseReader()
        {
            if (!reader.IsClosed)
            {
                reader.Close();
            }
        }
        /// <summary>
        /// Builds commands for the current columnCount and lets the adapter apply each row by its
        /// state: Added rows insert, Modified rows update and Deleted rows delete by WinnerID.
        /// </summary>
        public void SaveTable(DataTable table)
        {
            String selectSql = "";
            String columnList = "";
            String paramList = "";

            selectSql = "SELECT * FROM " + tableName;

            SQLiteCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = selectSql;

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);

            // With columnCount 2 this gives columnList "Col_0, Col_1" and paramList "@param_0,
            // @param_1", so for a table named t the insert reads INSERT INTO t ( WinnerID , Col_0,
            // Col_1 ) VALUES (@WinnerID , @param_0, @param_1).
            for (int j = 0; j < columnCount; j++)
            {
                if (columnList == "")
                {
                    columnList = columnList + "Col_" + j.ToString();
                    paramList = paramList + "@param_" + j.ToString();
                }
                else
                {
                    columnList = columnList + ", Col_" + j.ToString();
                    paramList = paramList + ", @param_" + j.ToString();
                }
            }

            adapter.InsertCommand = new SQLiteCommand("INSERT INTO " + tableName + " ( WinnerID , " + columnList + " ) VALUES " + "(@WinnerID , " + paramList + ")", Lorlelor.App.Connection);
            adapter.InsertCommand.Parameters.Add("@WinnerID", DbType.Int32, 4, "WinnerID");
            for (int j = 0; j < columnCount; j++)
            {
                adapter.InsertCommand.Parameters.Add("@param_" + j.ToString(), DbType.String, 255, "Col_" + j.ToString());
            }

            // columnList is reused for the SET clause; with columnCount 2 it becomes "Col_0 =
            // @param_0, Col_1 = @param_1".
            columnList = "";
            for (int j = 0; j < columnCount; j++)
            {
                if (columnList == "")
                {
                    columnList = columnList + "Col_" + j.ToString() + " = @param_" + j.ToString();
                }
                else
                {
                    columnList = columnList + ", Col_" + j.ToString() + " = @param_" + j.ToString();
                }
            }

            // WinnerID is set from the row's current value and matched on the value it was loaded
            // with, so an edited key moves the row instead of hitting another one.
            adapter.UpdateCommand = new SQLiteCommand("UPDATE " + tableName + " SET WinnerID = @WinnerID , " + columnList + " WHERE " + "(WinnerID = @OldWinnerID)", Lorlelor.App.Connection);
            adapter.UpdateCommand.Parameters.Add("@WinnerID", DbType.Int32, 4, "WinnerID");
            adapter.UpdateCommand.Parameters.Add("@OldWinnerID", DbType.Int32, 4, "WinnerID").SourceVersion = DataRowVersion.Original;

            for (int j = 0; j < columnCount; j++)
            {
                adapter.UpdateCommand.Parameters.Add("@param_" + j.ToString(), DbType.String, 255, "Col_" + j.ToString());
            }

            adapter.DeleteCommand = new SQLiteCommand("DELETE FROM " + tableName + " WHERE " + "(WinnerID = @WinnerID)", Lorlelor.App.Connection);
            adapter.DeleteCommand.Parameters.Add("@WinnerID", DbType.Int32, 4, "WinnerID");

            table.TableName = tableName;

            // All row changes share one transaction, so they are committed together; if Update
            // throws, Commit is skipped and disposal rolls them back.
            using (SQLiteTransaction transaction = Lorlelor.App.Connection.BeginTransaction())
            {
                adapter.Update(table);
                transaction.Commit();
                transaction.Dispose();
            }
            command.Dispose();
            adapter.Dispose();
        }
        /// <summary>
        /// Deletes every row with the given WinnerID at once, outside any transaction, and leaves
        /// any loaded DataTable unchanged.
        /// </summary>
        public void DeleteById(int id)
        {
            String deleteSql = "";

            deleteSql = "DELETE FROM " + tableName + " WHERE " + "WinnerID = " + id.ToString();

            SQLiteCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = deleteSql;
            command.ExecuteNonQuery();
            command.Dispose();
        }
        /// <summary>
        /// columnCount starts at 0 and columnValues stays null until SetColumnCount is called.
        /// </summary>
        public TableRecord()
        {
            tableName = "";
        }
    }
}
