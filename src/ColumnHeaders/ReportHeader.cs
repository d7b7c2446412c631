/*
 * Reads and writes column-header rows (WinnerID, Header, Width) in a table whose name is set at
 * run time, using the shared SQLite connection on Lorlelor.App. The isNew flag decides whether a
 * save adds a row or changes the one whose WinnerID equals winnerHeaderId. SaveHeader writes this
 * object's own Header and Width, and SaveRows writes a caller's edited DataTable in one
 * transaction. OpenReader, ReadHeader and CloseReader are called in that order to load stored rows
 * into the fields one at a time, and SetTableName comes first since every statement is built from
 * tableName.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace ColumnHeaders
{
    class ReportHeader
    {
        bool isNew;
        string tableName;
        string header;
        int columnWidth;
        int winnerHeaderId;
        /// <summary>
        /// Holds the open reader between OpenReader and CloseReader; it is null until OpenReader
        /// runs, so ReadHeader or CloseReader called earlier throws NullReferenceException.
        /// </summary>
        SQLiteDataReader reader;

        public bool GetIsNew() { return (isNew); }
        public void SetIsNew(bool value) { isNew = value; }
        public string GetTableName() { return (tableName); }
        public void SetTableName(string value) { tableName = value; }
        public int WinnerHeaderID
        {
            get{return winnerHeaderId;}
            set{winnerHeaderId = value;}
        }
        public string Header
        {
            get { return header; }
            set { header = value; }
        }
        public int ColumnWidth
        {
            get { return columnWidth; }
            set { columnWidth = value; }
        }
        /// <summary>
        /// Loads the target rows into a DataSet, edits one row and lets the adapter write it: a row
        /// added with NewRow becomes an INSERT, and a changed loaded row becomes the UPDATE. For
        /// example, with isNew false and winnerHeaderId 7 the select returns the row with WinnerID
        /// 7, and the UPDATE matches WHERE WinnerID = 7 from that row's WinnerID. Returns true
        /// whenever it finishes; database errors come out as exceptions.
        /// </summary>
        public bool SaveHeader()
        {
            String selectSql = "";

            if (isNew)
            {
                selectSql = "SELECT * FROM " + tableName;
            }
            else
            {
                selectSql = "SELECT * FROM " + tableName + " WHERE WinnerID = " + winnerHeaderId.ToString();
            }

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection));
            adapter.SelectCommand.CommandText = selectSql;

            adapter.InsertCommand = new SQLiteCommand("INSERT INTO " + tableName + " ( Header , Width ) VALUES (@Header , @Width)", Lorlelor.App.Connection);
            adapter.InsertCommand.Parameters.Add("@Header", DbType.String, 255, "Header");
            adapter.InsertCommand.Parameters.Add("@Width", DbType.Int32, 4, "Width");

            adapter.UpdateCommand = new SQLiteCommand("UPDATE " + tableName + " SET Header = @Header , Width = @Width" + " WHERE ( WinnerID = @WinnerID)", Lorlelor.App.Connection);
            adapter.UpdateCommand.Parameters.Add("@Header", DbType.String, 255, "Header");
            adapter.UpdateCommand.Parameters.Add("@Width", DbType.Int32, 4, "Width");
            adapter.UpdateCommand.Parameters.Add("@WinnerID", DbType.Int32, 4, "WinnerID");

            DataSet dataSet = new DataSet("Header");
            adapter.Fill(dataSet);

            DataTable table = dataSet.Tables[0];
            DataRow row;

            if (isNew)
            {
                // The insert sends only Header and Width, so WinnerID is not part of the new row's
                // values.
                row = table.NewRow();
                table.Rows.Add(row);
                row["Header"] = header;
            }
            else
            {
                // Needs the select to have found a row; with no stored row for winnerHeaderId,
                // Rows[0] throws IndexOutOfRangeException.
                row = table.Rows[0];
            }
            row["Header"] = header;
            row["Width"] = columnWidth;

            adapter.Update(dataSet);

            return (true);
        }
        /// <summary>
        /// Writes every pending change in the caller's table: the adapter runs InsertCommand for
        /// Added rows, UpdateCommand for Modified rows and DeleteCommand for Deleted rows, each
        /// keyed by the row's WinnerID, so the table needs Header, Width and WinnerID columns.
        /// Unchanged rows are skipped.
        /// </summary>
        public void SaveRows(DataTable table)
        {
            String selectSql = "";

            if (isNew)
            {
                selectSql = "SELECT * FROM " + tableName;
            }
            else
            {
                selectSql = "SELECT * FROM " + tableName + " WHERE WinnerID = " + winnerHeaderId.ToString();
            }

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection));
            adapter.SelectCommand.CommandText = selectSql;

            adapter.InsertCommand = new SQLiteCommand("INSERT INTO " + tableName + " ( Header , Width ) VALUES (@Header , @Width)", Lorlelor.App.Connection);
            adapter.InsertCommand.Parameters.Add("@Header", DbType.String, 255, "Header");
            adapter.InsertCommand.Parameters.Add("@Width", DbType.Int32, 4, "Width");

            adapter.UpdateCommand = new SQLiteCommand("UPDATE " + tableName + " SET Header = @Header , Width = @Width" + " WHERE ( WinnerID = @WinnerID)", Lorlelor.App.Connection);
            adapter.UpdateCommand.Parameters.Add("@Header", DbType.String, 255, "Header");
            adapter.UpdateCommand.Parameters.Add("@Width", DbType.Int32, 4, "Width");
            adapter.UpdateCommand.Parameters.Add("@WinnerID", DbType.Int32, 4, "WinnerID");

            adapter.DeleteCommand = new SQLiteCommand("DELETE FROM " + tableName + " WHERE (WinnerID = @WinnerID)", Lorlelor.App.Connection);
            adapter.DeleteCommand.Parameters.Add("@WinnerID", DbType.Int32, 4, "WinnerID");    
    
            table.TableName = tableName;
            // The transaction is committed only when Update succeeds; otherwise disposing it rolls
            // it back.
            using (SQLiteTransaction transaction = Lorlelor.App.Connection.BeginTransaction())
            {
                adapter.Update(table);
                transaction.Commit();
            }
        }
        /// <summary>
        /// Reads the rows whose WinnerID equals winnerHeaderId whatever isNew says; ReadHeader
        /// steps through them and CloseReader ends the read.
        /// </summary>
        public void OpenReader()
        {
            String selectSql = "";

            selectSql = "SELECT * FROM " + tableName + " WHERE WinnerID = " + winnerHeaderId.ToString();

            SQLiteCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = selectSql;

            reader = command.ExecuteReader();
        }
        /// <summary>
        /// Advances the reader one row and copies WinnerID, Header and Width into the fields so the
        /// properties show that row; returns false once rows run out, leaving the fields at their
        /// last values.
        /// </summary>
        public bool ReadHeader()
        {
            int i = 0;    

            if (reader.Read())
            {
                i = reader.GetOrdinal("WinnerID");
                winnerHeaderId = reader.GetInt32(i);

                i = reader.GetOrdinal("Header");
                header = reader.GetString(i);

                i = reader.GetOrdinal("Width");
                columnWidth = reader.GetInt32(i);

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
        /// Removes every row in the table with no filter and returns the count ExecuteNonQuery
        /// reports.
        /// </summary>
        public int DeleteAll()
        {
            string deleteSql = "DELETE FROM " + tableName ?? "";

            SQLiteCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = deleteSql;
            return command.ExecuteNonQuery();
        }
        /// <summary>
        /// A new object counts as existing (isNew false), with WinnerID 0 and width 50 until the
        /// setters change them.
        /// </summary>
        public ReportHeader()
        {
            tableName = "";
            header = string.Empty;
            columnWidth = 50;
        }
    }
}
