/*
 * Keeps one row of the sys_data_columns table in private fields and moves it to and from the
 * SQLite connection held by Lorlelor.App. Save writes the fields back through a data adapter. It
 * inserts when isNew is set and otherwise updates the row keyed by DataBlockID and ColumnID.
 * Reading works as a cursor on the same object: QueryByBlock opens a reader over one block's rows,
 * each ReadNext overwrites the fields with the next row, and CloseReader ends it. The two delete
 * methods act on the table directly and ignore the fields.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace ColumnStorage
{
    class ColumnConfig
    {
        /// <summary>
        /// Chooses the Save path: true inserts a new row, false updates the existing row with the
        /// same DataBlockID and ColumnID. Nothing in this class sets it back after Save, so saving
        /// the same object twice while it is true runs the insert path twice.
        /// </summary>
        bool isNew = false;//新增
        int dataBlockId;
        int columnId;
        int columnType;
        int columnOrder;
        double columnLeft;
        bool columnDataCenterHorizontal;
        string columnHeader;
        string columnHeaderColor;
        string columnDataColor;
        string replaceString;
        int replaceFrom;
        /// <summary>
        /// Reader shared by QueryByBlock, ReadNext and CloseReader; it stays null until
        /// QueryByBlock runs, so the other two need that call first.
        /// </summary>
        SQLiteDataReader reader;
        public bool GetIsNew()
        {
            return isNew;
        }
        public void SetIsNew(bool value)
        {
            isNew = value;
        }
        public int DataBlockID
        {
            get
            {
                return dataBlockId;
            }

            set
            {
                dataBlockId = value;
            }
        }

        public int ColumnID
        {
            get
            {
                return columnId;
            }

            set
            {
                columnId = value;
            }
        }

        public int ColumnType
        {
            get
            {
                return columnType;
            }

            set
            {
                columnType = value;
            }
        }

        public int ColumnOrder
        {
            get
            {
                return columnOrder;
            }

            set
            {
                columnOrder = value;
            }
        }

        public double ColumnLeft
        {
            get
            {
                return columnLeft;
            }

            set
            {
                columnLeft = value;
            }
        }

        public bool ColumnDataCenterHorizontal
        {
            get
            {
                return columnDataCenterHorizontal;
            }

            set
            {
                columnDataCenterHorizontal = value;
            }
        }

        public string ColumnHeader
        {
            get
            {
                return columnHeader;
            }

            set
            {
                columnHeader = value;
            }
        }

        public string ColumnHeaderColor
        {
            get
            {
                return columnHeaderColor;
            }

            set
            {
                columnHeaderColor = value;
            }
        }

        public string ColumnDataColor
        {
            get
            {
                return columnDataColor;
            }

            set
            {
                columnDataColor = value;
            }
        }

        public string ReplaceString
        {
            get
            {
                return replaceString;
            }

            set
            {
                replaceString = value;
            }
        }

        public int ReplaceFrom
        {
            get
            {
                return replaceFrom;
            }

            set
            {
                replaceFrom = value;
            }
        }
        //保存当前数据
        public bool Save()
        {
            // Save loads the target row into a DataSet, copies the fields into it and lets the
            // adapter write it back. The row state left by that step, Added or Modified, decides
            // whether InsertCommand or UpdateCommand runs. Returns true whenever no exception is
            // thrown.
            string sql = "";
            if (isNew)
            {
                // The always-false condition returns no rows but still gives the filled table its
                // column schema, so NewRow below has every column to fill.
                sql = "select * from sys_data_columns where 1=0";
            }
            else
            {
                // Loads the one existing row; if no row has this DataBlockID and ColumnID, the
                // Rows[0] access further down throws instead of inserting.
                sql = "select * from sys_data_columns " + "where DataBlockID=" + dataBlockId.ToString() + " and ColumnID=" + columnId.ToString();
            }
            SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(new SQLiteCommand(sql, Lorlelor.App.Connection));
            dataAdapter.InsertCommand = new SQLiteCommand("insert into sys_data_columns" +
               "(DataBlockID,ColumnID,ColumnType,ColumnOrder,ColumnLeft," +
               "ColumnDataCenterHorizontal,ColumnHeader,ColumnHeaderColor," +
               "ColumnDataColor,ReplaceString,ReplaceFrom)values(@DataBlockID,@ColumnID,@ColumnType,@ColumnOrder,@ColumnLeft," +
               "@ColumnDataCenterHorizontal,@ColumnHeader,@ColumnHeaderColor,@ColumnDataColor,@ReplaceString,@ReplaceFrom)", Lorlelor.App.Connection);
            // When the adapter runs the command, each parameter takes its value from the DataRow
            // column named by its last argument, so these names must match the table's column
            // names.
            dataAdapter.InsertCommand.Parameters.Add("@ColumnID", DbType.Int32, 4, "ColumnID");
            dataAdapter.InsertCommand.Parameters.Add("@ColumnOrder", DbType.Int32, 4, "ColumnOrder");
            dataAdapter.InsertCommand.Parameters.Add("@ColumnType", DbType.Int32, 4, "ColumnType");
            dataAdapter.InsertCommand.Parameters.Add("@DataBlockID", DbType.Int32, 4, "DataBlockID");
            dataAdapter.InsertCommand.Parameters.Add("@ColumnOrder", DbType.Int32, 4, "ColumnOrder");
            dataAdapter.InsertCommand.Parameters.Add("@ColumnLeft", DbType.Double, 8, "ColumnLeft");
            // The bool field is bound as an integer here; ReadNext turns the stored value back
            // into true only when it is 1.
            dataAdapter.InsertCommand.Parameters.Add("@ColumnDataCenterHorizontal", DbType.Int32, 4, "ColumnDataCenterHorizontal");
            dataAdapter.InsertCommand.Parameters.Add("@ColumnHeader", DbType.String, 255, "ColumnHeader");
            dataAdapter.InsertCommand.Parameters.Add("@ColumnHeaderColor", DbType.String, 16, "ColumnHeaderColor");
            dataAdapter.InsertCommand.Parameters.Add("@ColumnDataColor", DbType.String, 16, "ColumnDataColor");
            dataAdapter.InsertCommand.Parameters.Add("@ReplaceString", DbType.String, 255, "ReplaceString");
            dataAdapter.InsertCommand.Parameters.Add("@ReplaceFrom", DbType.Int32, 4, "ReplaceFrom");

            // The where clause reuses the @DataBlockID and @ColumnID parameters from the set list,
            // so the row is matched by the key values the fields hold at the time of Save.
            dataAdapter.UpdateCommand = new SQLiteCommand("update sys_data_columns set DataBlockID=@DataBlockID,ColumnID=@ColumnID,ColumnType=@ColumnType,ColumnOrder=@ColumnOrder," +
            "ColumnLeft=@ColumnLeft,ColumnDataCenterHorizontal=@ColumnDataCenterHorizontal," +
            "ColumnHeader=@ColumnHeader,ColumnHeaderColor=@ColumnHeaderColor,ColumnDataColor=@ColumnDataColor,ReplaceString=@ReplaceString," +
            "ReplaceFrom=@ReplaceFrom where DataBlockID=@DataBlockID and ColumnID=@ColumnID", Lorlelor.App.Connection);
            dataAdapter.UpdateCommand.Parameters.Add("@ColumnID", DbType.Int32, 4, "ColumnID");
            dataAdapter.UpdateCommand.Parameters.Add("@ColumnOrder", DbType.Int32, 4, "ColumnOrder");
            dataAdapter.UpdateCommand.Parameters.Add("@ColumnType", DbType.Int32, 4, "ColumnType");
            dataAdapter.UpdateCommand.Parameters.Add("@DataBlockID", DbType.Int32, 4, "DataBlockID");
            dataAdapter.UpdateCommand.Parameters.Add("@ColumnOrder", DbType.Int32, 4, "ColumnOrder");
            dataAdapter.UpdateCommand.Parameters.Add("@ColumnLeft", DbType.Double, 8, "ColumnLeft");
            dataAdapter.UpdateCommand.Parameters.Add("@ColumnDataCenterHorizontal", DbType.Int32, 4, "ColumnDataCenterHorizontal");
            dataAdapter.UpdateCommand.Parameters.Add("@ColumnHeader", DbType.String, 255, "ColumnHeader");
            dataAdapter.UpdateCommand.Parameters.Add("@ColumnHeaderColor", DbType.String, 16, "ColumnHeaderColor");
            dataAdapter.UpdateCommand.Parameters.Add("@ColumnDataColor", DbType.String, 16, "ColumnDataColor");
            dataAdapter.UpdateCommand.Parameters.Add("@ReplaceString", DbType.String, 255, "ReplaceString");
            dataAdapter.UpdateCommand.Parameters.Add("@ReplaceFrom", DbType.Int32, 4, "ReplaceFrom");

            DataSet ds = new DataSet("newSet");
            dataAdapter.Fill(ds);
            DataTable dt = ds.Tables[0];
            DataRow dRow;
            // A row made with NewRow and added to the table is in the Added state and goes through
            // InsertCommand; assigning values to a loaded row marks it Modified and sends it
            // through UpdateCommand.
            if (isNew)
            {
                dRow = dt.NewRow();
                dt.Rows.Add(dRow);
            }
            else
            {
                dRow = dt.Rows[0];
            }
            dRow["ColumnID"] = columnId;
            dRow["ColumnOrder"] = ColumnOrder;
            dRow["ColumnType"] = columnType;
            dRow["DataBlockID"] = dataBlockId;
            dRow["ColumnOrder"] = columnOrder;
            dRow["ColumnLeft"] = columnLeft;
            dRow["ColumnDataCenterHorizontal"] = columnDataCenterHorizontal;
            dRow["ColumnHeader"] = columnHeader;
            dRow["ColumnHeaderColor"] = columnHeaderColor;
            dRow["ColumnDataColor"] = columnDataColor;
            dRow["ReplaceString"] = replaceString;
            dRow["ReplaceFrom"] = replaceFrom;
            // Update writes only rows whose state changed, which here is the single row filled
            // above.
            dataAdapter.Update(ds);
            return true;
        }
        public void QueryByBlock(int blockId)
        {
            // Rows come back in ascending ColumnOrder, so ReadNext visits a block's columns in
            // that order; a block with no rows gives a reader whose first ReadNext returns false.
            string query = "select * from sys_data_columns where DataBlockID=" + blockId.ToString() + " order by ColumnOrder";
            SQLiteCommand sqlite_cmd = new SQLiteCommand(Lorlelor.App.Connection);
            sqlite_cmd.CommandText = query;
            // The reader stays open in the field until CloseReader is called.
            reader = sqlite_cmd.ExecuteReader();
        }
        /// <summary>
        /// Advances the shared reader and overwrites every field with the new row, so values from
        /// the previous row must be copied out before calling again. At the end of the rows it
        /// returns false and leaves the fields as they were. isNew is not touched, so saving a read
        /// object follows whichever path isNew already selects.
        /// </summary>
        public bool ReadNext()
        {
            int ordinal;
            if (reader.Read())
            {

                // Columns are looked up by name, so the column order of select * does not matter.
                ordinal = reader.GetOrdinal("ColumnID");
                columnId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("ColumnOrder");
                ColumnOrder = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("ColumnType");
                columnType = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("DataBlockID");
                dataBlockId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("ColumnOrder");
                columnOrder = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("ColumnLeft");
                columnLeft = reader.GetDouble(ordinal);
                ordinal = reader.GetOrdinal("ColumnDataCenterHorizontal");
                // Only a stored 1 maps to true; 0 or any other integer gives false.
                columnDataCenterHorizontal = reader.GetInt32(ordinal) == 1 ? true : false;
                ordinal = reader.GetOrdinal("ColumnHeader");
                columnHeader = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal("ColumnHeaderColor");
                columnHeaderColor = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal("ColumnDataColor");
                columnDataColor = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal("ReplaceString");
                replaceString = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal("ReplaceFrom");
                replaceFrom = reader.GetInt32(ordinal);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Skips the close when the reader is already closed, so a second call does nothing. It
        /// still needs QueryByBlock to have run, since reader starts null.
        /// </summary>
        public void CloseReader()
        {
            if (!reader.IsClosed)
            {
                reader.Close();
            }
        }
        /// <summary>
        /// Removes every column row of one block and returns how many rows were deleted, or zero
        /// when the block has none.
        /// </summary>
        public int DeleteByBlock(int blockId)
        {
            string delsql = "delete from sys_data_columns where DataBlockID=" + blockId.ToString();
            SQLiteCommand sqlite_cmd = new SQLiteCommand(Lorlelor.App.Connection);
            sqlite_cmd.CommandText = delsql;
            return sqlite_cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Clears the whole table regardless of block and returns the number of rows removed.
        /// </summary>
        public int DeleteAll()
        {
            string delsql = "delete from sys_data_columns";
            SQLiteCommand sqlite_cmd = new SQLiteCommand(Lorlelor.App.Connection);
            sqlite_cmd.CommandText = delsql;
            return sqlite_cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Starts the four string fields as empty strings, so saving a fresh object writes empty
        /// text rather than null for them. The numeric fields start at zero and isNew starts at
        /// false.
        /// </summary>
        public ColumnConfig()
        {
            ColumnHeader = "";
            ColumnHeaderColor = "";
            ColumnDataColor = "";
            ReplaceString = "";
        }
    }
}
