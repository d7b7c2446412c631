/*
 * Holds one column record (id, order, name and type) and moves it to and from SQLite through the
 * connection on Lorlelor.App. Reading takes three steps: an OpenReader method runs a command built
 * from StringTable text plus a number, ReadNext copies each row into the fields, and CloseReader
 * closes the reader held in a field between those calls. Save works on its own, choosing a query
 * by the isNew flag and letting a data adapter write the fields back. QueryScalar and
 * ExecuteUpdate each run one command and return its result.
 */
namespace ColumnModels
{
    using Localization2;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SQLite;

    internal class ColumnInfo
    {
        /// <summary>
        /// Chooses in Save between adding a row and editing a fetched one; it starts false and Save
        /// does not change it.
        /// </summary>
        private bool isNew;
        private int columnId;
        private int columnOrder;
        private string columnName;
        private int columnType;
        /// <summary>
        /// Null until an OpenReader method runs, so ReadNext and CloseReader throw if called first.
        /// </summary>
        private SQLiteDataReader reader;

        public bool GetIsNew()
        {
            return this.isNew;
        }

        public void SetIsNew(bool value)
        {
            this.isNew = value;
        }

        public int ColumnID
        {
            get
            {
                return this.columnId;
            }
            set
            {
                this.columnId = value;
            }
        }

        public int ColumnOrder
        {
            get
            {
                return this.columnOrder;
            }
            set
            {
                this.columnOrder = value;
            }
        }

        public string ColumnName
        {
            get
            {
                return this.columnName;
            }
            set
            {
                this.columnName = value;
            }
        }

        public int ColumnType
        {
            get
            {
                return this.columnType;
            }
            set
            {
                this.columnType = value;
            }
        }

        public void OpenReaderByType(int columnType)
        {
            // The type number is placed between two StringTable texts to make the command text.
            string sql = StringTable.Get(81194) + columnType.ToString() + StringTable.Get(12380);
            SQLiteCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = sql;
            this.reader = command.ExecuteReader();
        }

        public void OpenReaderByKey(int columnId)
        {
            // Uses the same text prefix as Save's query for an existing row, with the id appended.
            string sql = StringTable.Get(81280) + columnId.ToString();
            SQLiteCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = sql;
            this.reader = command.ExecuteReader();
        }

        public bool Save()
        {
            string sql = "";
            if (this.isNew)
            {
                sql = StringTable.Get(81362);
            }
            else
            {
                sql = StringTable.Get(81280) + this.columnId.ToString();
            }
            // The adapter selects with the query chosen above; Insert and Update commands are
            // attached so Update can write back added or changed rows.
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection) { CommandText = sql });
            adapter.InsertCommand = new SQLiteCommand(StringTable.Get(81412), Lorlelor.App.Connection);
            // Each parameter maps to a source column of the filled table, with size 4 for the
            // Int32 values and 50 for the name.
            adapter.InsertCommand.Parameters.Add(StringTable.Get(10834), System.Data.DbType.Int32, 4, StringTable.Get(10856));
            adapter.InsertCommand.Parameters.Add(StringTable.Get(10876), System.Data.DbType.Int32, 4, StringTable.Get(10904));
            adapter.InsertCommand.Parameters.Add(StringTable.Get(81672), System.Data.DbType.String, 50, StringTable.Get(81698));
            adapter.InsertCommand.Parameters.Add(StringTable.Get(10930), System.Data.DbType.Int32, 4, StringTable.Get(10956));
            adapter.UpdateCommand = new SQLiteCommand(StringTable.Get(81722), Lorlelor.App.Connection);
            adapter.UpdateCommand.Parameters.Add(StringTable.Get(10834), System.Data.DbType.Int32, 4, StringTable.Get(10856));
            adapter.UpdateCommand.Parameters.Add(StringTable.Get(10876), System.Data.DbType.Int32, 4, StringTable.Get(10904));
            adapter.UpdateCommand.Parameters.Add(StringTable.Get(81672), System.Data.DbType.String, 50, StringTable.Get(81698));
            adapter.UpdateCommand.Parameters.Add(StringTable.Get(10930), System.Data.DbType.Int32, 4, StringTable.Get(10956));
            DataSet dataSet = new DataSet(StringTable.Get(81962));
            // Fill creates table 0 from the query result, giving Save the row layout it writes
            // into.
            adapter.Fill(dataSet);
            DataTable table = dataSet.Tables[0];
            DataRow row;
            if (this.isNew)
            {
                row = table.NewRow();
                table.Rows.Add(row);
            }
            else
            {
                // An existing record needs the query to return at least one row; with none,
                // Rows[0] throws.
                row = table.Rows[0];
            }
            // All four fields are copied, including columnId, whether the row is new or existing.
            row[StringTable.Get(10856)] = this.columnId;
            row[StringTable.Get(10904)] = this.columnOrder;
            row[StringTable.Get(81698)] = this.columnName;
            row[StringTable.Get(10956)] = this.columnType;
            // Update sends an insert for the added row or an update for the changed one; its count
            // is not checked, so Save returns true unless an exception is thrown.
            adapter.Update(dataSet);
            return true;
        }

        /// <summary>
        /// Requires a prior OpenReaderByType or OpenReaderByKey call, or the null reader throws here.
        /// Returns false once rows run out and leaves the fields holding the last row read.
        /// </summary>
        public bool ReadNext()
        {
            int ordinal = 0;
            if (this.reader.Read())
            {
                // Columns are looked up by name on each row, so their order in the result does not
                // matter.
                ordinal = this.reader.GetOrdinal(StringTable.Get(10856));
                this.columnId = this.reader.GetInt32(ordinal);
                ordinal = this.reader.GetOrdinal(StringTable.Get(81698));
                this.columnName = this.reader.GetString(ordinal);
                ordinal = this.reader.GetOrdinal(StringTable.Get(10956));
                this.columnType = this.reader.GetInt32(ordinal);
                ordinal = this.reader.GetOrdinal(StringTable.Get(10904));
                this.ColumnOrder = this.reader.GetInt32(ordinal);
                return true;
            }
            return false;
        }

        public void CloseReader()
        {
            // Checking IsClosed lets CloseReader run more than once without error.
            if (!this.reader.IsClosed)
            {
                this.reader.Close();
            }
        }

        public int QueryScalar(int id)
        {
            DbCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = StringTable.Get(81982) + id.ToString();
            // A null result converts to 0, so a query with no value returns 0.
            return Convert.ToInt32(command.ExecuteScalar());
        }

        public int ExecuteUpdate()
        {
            string sql = StringTable.Get(82100);
            DbCommand command = new SQLiteCommand(Lorlelor.App.Connection);
            command.CommandText = sql;
            // Returns the number of rows affected by the command.
            return command.ExecuteNonQuery();
        }

        public ColumnInfo()
        {
            // Starts the name as empty rather than null, so a new record saved before a name is
            // set writes an empty string.
            this.columnName = String.Empty;
        }
    }
}
