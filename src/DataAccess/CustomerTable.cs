/*
 * Reads and writes rows of the SQLite Customer table through the shared connection
 * Lorlelor.App.Connection; each row has a CustomerID plus text columns named ColumnValue0 up to
 * ColumnValueN-1. The column count set by SetColumnCount drives every loop that builds or reads
 * those columns, so it must match the table before ReadNext, SaveTable or TrimColumnValues run.
 * Row-by-row access goes LoadCustomer, then ReadNext until it returns false, then CloseReader,
 * sharing an open reader held in a field. The other methods fill and return DataTables named
 * MyTable, and SaveTable writes an edited DataTable back inside a transaction and then trims
 * whitespace from every column.
 */
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace DataAccess {
    /// <summary>
    /// Holds the current row's ID and column values in fields, so one instance works one cursor at
    /// a time.
    /// </summary>
    class CustomerTable {
        /// <summary>
        /// Only read and written through IsActive and SetActive; nothing else here changes it.
        /// </summary>
        private bool _HasDataLoaded;
        private int _id;
        /// <summary>
        /// One row's values indexed by column position; it is reallocated by SetColumnCount and
        /// again at each ReadNext call.
        /// </summary>
        private string[] _ColumnValue;
        private int _NumberOfColumn;
        /// <summary>
        /// Opened by LoadCustomer and consumed by ReadNext, so LoadCustomer must run before
        /// ReadNext or CloseReader.
        /// </summary>
        private SQLiteDataReader _Reader;

        public bool IsActive() {
            return this._HasDataLoaded;
        }

        public void SetActive(bool value) {
            this._HasDataLoaded = value;
        }

        public int CustomerID {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }

        public int GetColumnCount() {
            return this._NumberOfColumn;
        }

        /// <summary>
        /// Replaces the value array with an empty one of the new size, so values set earlier are
        /// lost; e.g. SetColumnCount(3) makes slots 0 to 2, and later loops use ColumnValue0 to
        /// ColumnValue2.
        /// </summary>
        public void SetColumnCount(int value) {
            this._NumberOfColumn = value;
            this._ColumnValue = new string[value];
        }

        /// <summary>
        /// Positions at or above the column count are ignored without error.
        /// </summary>
        public void SetColumnValue(int ColumnOrder, string value) {
            if (ColumnOrder < this._NumberOfColumn)
                this._ColumnValue[ColumnOrder] = value;
        }

        /// <summary>
        /// Leaves the reader open on the shared connection; rows are then taken with ReadNext and
        /// the reader released with CloseReader.
        /// </summary>
        public void LoadCustomer(int CustomerID) {
            string SQLCommand = "SELECT * FROM Customer WHERE CustomerID=" + CustomerID.ToString();
            SQLiteCommand newCommand = new SQLiteCommand(Lorlelor.App.Connection);
            newCommand.CommandText = SQLCommand;

            this._Reader = newCommand.ExecuteReader();
        }
        
        public bool ReadNext() {
            // A fresh array each call means a false return also leaves every column value null.
            this._ColumnValue = new string[this._NumberOfColumn];
            int intOrdinal = 0;
            if (this._Reader.Read()) {
                // Columns are looked up by name rather than position, so the table's physical
                // column order does not matter.
                intOrdinal = this._Reader.GetOrdinal("CustomerID");
                this._id = this._Reader.GetInt32(intOrdinal);

                for (int i = 0; i < this._NumberOfColumn; i++) {
                    intOrdinal = this._Reader.GetOrdinal("ColumnValue" + i.ToString());
                    // Database NULLs become null strings rather than empty ones.
                    this._ColumnValue[i] = this._Reader.IsDBNull(intOrdinal) ? null : this._Reader.GetString(intOrdinal);
                }
                return true;
            } else
                return false;
        }

        public void CloseReader() {
            // Checking IsClosed lets this be called more than once.
            if (!this._Reader.IsClosed) {
                this._Reader.Close();
            }
        }

        /// <summary>
        /// The adapter picks insert, update or delete for each row from its RowState, so only rows
        /// still marked added, modified or deleted are written.
        /// </summary>
        public void SaveTable(int id, DataTable dtb) {
            string SQLCommand = "";
            string InsertColumns = "";
            string InsertParams = "";
            SQLCommand = "SELECT * FROM Customer WHERE CustomerID=" + id.ToString();
            SQLiteDataAdapter DA = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection) { CommandText = SQLCommand });

            SQLiteParameter opID = new SQLiteParameter("CustomerID");
            opID.Value = id;

            // With three columns this builds ',ColumnValue0,ColumnValue1,ColumnValue2' and
            // ',@ColumnValue0,@ColumnValue1,@ColumnValue2', each starting with a comma so they
            // follow CustomerID directly.
            for (int i = 0; i < this._NumberOfColumn; i++) {
                InsertColumns = InsertColumns + ",ColumnValue" + i.ToString();
                InsertParams = InsertParams + ",@ColumnValue" + i.ToString();
            }

            DA.InsertCommand = new SQLiteCommand("INSERT INTO Customer (CustomerID" + InsertColumns +") VALUES (@CustomerID" + InsertParams +")", Lorlelor.App.Connection);
            DA.InsertCommand.Parameters.Add(opID);
            // Each parameter takes its value from the same-named DataTable column of the row being
            // saved.
            for (int i = 0; i < this._NumberOfColumn; i++) {
                DA.InsertCommand.Parameters.Add("@ColumnValue" + i.ToString(), System.Data.DbType.String, 255, "ColumnValue" + i.ToString());
            }


            // With two columns UpdateSQL becomes
            // ',ColumnValue0=@ColumnValue0,ColumnValue1=@ColumnValue1'.
            string UpdateSQL = "";
            for (int i = 0; i < this._NumberOfColumn; i++) {
                UpdateSQL = UpdateSQL + ",ColumnValue" + i.ToString() + "=@ColumnValue" + i.ToString();
            }
            

            DA.UpdateCommand = new SQLiteCommand("UPDATE Customer SET CustomerID=@CustomerID" + UpdateSQL + " WHERE CustomerID=@CustomerID", Lorlelor.App.Connection);
            DA.UpdateCommand.Parameters.Add("@CustomerID", System.Data.DbType.Int32, 4, "CustomerID");
            DA.UpdateCommand.Parameters.Add(opID);
            for (int i = 0; i < this._NumberOfColumn; i++) {
                DA.UpdateCommand.Parameters.Add("@ColumnValue" + i.ToString(), System.Data.DbType.String, 255, "ColumnValue" + i.ToString());
            }


            // Rows are matched by CustomerID alone, taken from the row's CustomerID column.
            DA.DeleteCommand = new SQLiteCommand("DELETE FROM Customer WHERE CustomerID=@CustomerID", Lorlelor.App.Connection);
            DA.DeleteCommand.Parameters.Add("@CustomerID", System.Data.DbType.Int32, 4, "CustomerID");

            dtb.TableName = "MyTable";

            // All row changes are committed together once Update returns; if Update throws,
            // disposing the uncommitted transaction rolls it back.
            using (SQLiteTransaction tr = Lorlelor.App.Connection.BeginTransaction()) {
                DA.Update(dtb);
                tr.Commit();
            }
            // Trimming runs over every row of the table, not just the rows saved here.
            TrimColumnValues();
        }

        public int DeleteCustomer(int id) {
            string SQLCommand = "DELETE FROM Customer WHERE CustomerID = " + id.ToString();
            DbCommand dbComm = new SQLiteCommand(Lorlelor.App.Connection);

            dbComm.CommandText = SQLCommand;
            // Returns the number of rows deleted, 0 when no customer has that ID.
            return dbComm.ExecuteNonQuery();
        }

        public DataTable GetCustomerTable(int id) {
            SQLiteDataAdapter MyDA = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection){CommandText = "SELECT * FROM Customer WHERE CustomerID=" + id.ToString()});
            DataTable dt = new DataTable("MyTable");

            MyDA.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Both branches select only rows equal to BaseCustomerID; IsForward just adds descending
        /// order by that ID.
        /// </summary>
        public DataTable GetCustomerByIDFromID(int BaseCustomerID, bool IsForward) {
            SQLiteCommand mComm=new SQLiteCommand(Lorlelor.App.Connection);
            if (IsForward) {
                mComm.CommandText = "SELECT * FROM Customer WHERE CustomerID=" + BaseCustomerID.ToString() + " Order By CustomerID DESC";
            } else
                mComm.CommandText = "SELECT * FROM Customer WHERE CustomerID=" + BaseCustomerID.ToString();

            SQLiteDataAdapter MyDA = new SQLiteDataAdapter(mComm);

            DataTable dt = new DataTable("MyTable");
            MyDA.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns at most Count rows whose ID equals BaseCustomerID; IsOrdered adds ORDER BY
        /// CustomerID before the LIMIT.
        /// </summary>
        public DataTable QueryRange(int BaseCustomerID, int Count, bool IsOrdered) {
            SQLiteCommand mComm = new SQLiteCommand(Lorlelor.App.Connection);
            if (IsOrdered) {
                mComm.CommandText = "SELECT * FROM Customer WHERE CustomerID=" + BaseCustomerID.ToString() + " ORDER BY CustomerID LIMIT " + Count.ToString();
            } else
                mComm.CommandText = "SELECT * FROM Customer WHERE CustomerID=" + BaseCustomerID.ToString() + " LIMIT " + Count.ToString();

            SQLiteDataAdapter MyDA = new SQLiteDataAdapter(mComm);

            DataTable dt = new DataTable("MyTable");
            MyDA.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Pages through customers whose key column, named by
        /// Lorlelor.App.KeyColumnFieldNameCustomer, is not NULL, returning up to Count rows with
        /// IDs above StartID in ascending order; passing the last ID of one page as StartID gets
        /// the next. E.g. StartID 100 and Count 50 gives at most 50 rows from ID 101 up.
        /// </summary>
        public DataTable QueryCustomersFiltered(int StartID, int Count, int Filterid) {
            SQLiteCommand mComm = new SQLiteCommand(Lorlelor.App.Connection);
            // Filterid 0 means no rule group, so only the key and paging conditions apply.
            if(Filterid == 0) {
                if (!Lorlelor.App.RemoveDuplicateCustomer) {
                    mComm.CommandText = "SELECT * FROM Customer WHERE " + Lorlelor.App.KeyColumnFieldNameCustomer + " IS NOT NULL AND CustomerID > " + StartID.ToString() + " ORDER BY CustomerID LIMIT " + Count.ToString();
                } else {
                    // Grouping by the key column returns one row per distinct key value; SQLite
                    // takes the other columns from one row in each group.
                    mComm.CommandText = "SELECT * FROM Customer WHERE " + Lorlelor.App.KeyColumnFieldNameCustomer + " IS NOT NULL AND CustomerID > " + StartID.ToString() + " GROUP BY " + Lorlelor.App.KeyColumnFieldNameCustomer + " ORDER BY CustomerID LIMIT " + Count.ToString();
                }
            } else {
                string SQLCondition = "";
                string strCondition = "";
                string ColumnLabel = "";
                int ParamIndex = 0;
                // Every rule of group Filterid becomes one condition, and the conditions are
                // joined with AND.
                RuleConfig.RuleRepository MyFilterRuleList = new RuleConfig.RuleRepository();
                MyFilterRuleList.OpenRuleReaderByGroup(Filterid, 0);
                while (MyFilterRuleList.ReadNextRule()) {
                    ColumnModels.ColumnInfo MyColumn = new ColumnModels.ColumnInfo();
                    MyColumn.OpenReaderByKey(MyFilterRuleList.CustomerColumnID);
                    // Rules whose column record is not found add no condition and use no parameter
                    // index.
                    if (MyColumn.ReadNext()) {
                        // ColumnOrder is one-based while stored columns are zero-based, so column
                        // order 3 maps to Columnvalue2.
                        ColumnLabel = "Columnvalue" + (MyColumn.ColumnOrder-1).ToString();
                        // Rule values go in as parameters with numbered names such as
                        // @FilterValue0 and @FilterValue1, so several rules can share one command.
                        string ParamName = "@FilterValue" + ParamIndex.ToString();
                        // Relation 0 is equality; 1, 2 and 3 are LIKE matches for contains,
                        // starts-with and ends-with, e.g. value ab becomes %ab%, ab% or %ab.
                        switch (MyFilterRuleList.Relation) {
                            case 0:
                                strCondition = ColumnLabel + " = " + ParamName;
                                mComm.Parameters.AddWithValue(ParamName, MyFilterRuleList.Value);
                                break;
                            case 1:
                                strCondition = ColumnLabel + " LIKE " + ParamName;
                                mComm.Parameters.AddWithValue(ParamName, "%" + MyFilterRuleList.Value + "%");
                                break;
                            case 2:
                                strCondition = ColumnLabel + " LIKE " + ParamName;
                                mComm.Parameters.AddWithValue(ParamName, MyFilterRuleList.Value + "%");
                                break;
                            case 3:
                                strCondition = ColumnLabel + " LIKE " + ParamName;
                                mComm.Parameters.AddWithValue(ParamName, "%" + MyFilterRuleList.Value);
                                break;
                        }
                        ParamIndex++;
                        if(SQLCondition.Length == 0) {
                            SQLCondition = strCondition;
                        } else
                            SQLCondition = SQLCondition + " AND " + strCondition;
                    }
                    MyColumn.CloseReader();
                    MyColumn = null;
                }
                
                MyFilterRuleList.CloseReader();
                MyFilterRuleList = null;
                // If the group yielded no usable rules the query falls back to the unfiltered
                // form.
                if (SQLCondition.Length == 0) {
                    if (!Lorlelor.App.RemoveDuplicateCustomer) {
                        mComm.CommandText = "SELECT * FROM Customer WHERE " + Lorlelor.App.KeyColumnFieldNameCustomer + " IS NOT NULL AND CustomerID > " + StartID.ToString() + " ORDER BY CustomerID LIMIT " + Count.ToString();
                    } else {
                        mComm.CommandText = "SELECT * FROM Customer WHERE " + Lorlelor.App.KeyColumnFieldNameCustomer + " IS NOT NULL AND CustomerID > " + StartID.ToString() + " GROUP BY " + Lorlelor.App.KeyColumnFieldNameCustomer + " ORDER BY CustomerID LIMIT " + Count.ToString();
                    }
                } else {
                        // Parentheses keep the rule conditions grouped after the key and paging
                        // checks.
                        if (!Lorlelor.App.RemoveDuplicateCustomer) {
                        mComm.CommandText = "SELECT * FROM Customer WHERE " + Lorlelor.App.KeyColumnFieldNameCustomer + " IS NOT NULL AND CustomerID > " + StartID.ToString() + " AND (" + SQLCondition + ") ORDER BY CustomerID LIMIT " + Count.ToString();
                    } else {
                        mComm.CommandText = "SELECT * FROM Customer WHERE " + Lorlelor.App.KeyColumnFieldNameCustomer + " IS NOT NULL AND CustomerID > " + StartID.ToString() + " AND (" + SQLCondition + ") GROUP BY " + Lorlelor.App.KeyColumnFieldNameCustomer + " ORDER BY CustomerID LIMIT " + Count.ToString();
                    }
                }
            }

            SQLiteDataAdapter MyDA = new SQLiteDataAdapter(mComm);

            DataTable dt = new DataTable("MyTable");
            MyDA.Fill(dt);
            return dt;
        }

        /// <summary>
        /// FieldName goes into the SQL text as a column name while the value is a parameter; there
        /// is no LIMIT, so all matching rows with IDs above StartID come back.
        /// </summary>
        public DataTable QueryByField(int StartID, string FieldName, string FieldValue) {
            SQLiteCommand mComm = new SQLiteCommand(Lorlelor.App.Connection);
            mComm.CommandText = "SELECT * FROM Customer WHERE " + Lorlelor.App.KeyColumnFieldNameCustomer + " IS NOT NULL AND CustomerID > " + StartID.ToString() + " AND " + FieldName + " = @FieldValue ORDER BY CustomerID";
            mComm.Parameters.AddWithValue("@FieldValue", FieldValue);

            SQLiteDataAdapter MyDA = new SQLiteDataAdapter(mComm);

            DataTable dt = new DataTable("MyTable");
            MyDA.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns each distinct value of FieldName with its row count in a Total column, largest
        /// first; COUNT skips NULLs, so a NULL group shows a Total of 0.
        /// </summary>
        public DataTable CountByField(string FieldName, int StartID) {
            string SQLstr = 
                "SELECT " + FieldName + 
                ", COUNT(" + FieldName + 
                ") AS Total FROM Customer WHERE CustomerID > " + StartID.ToString() + 
                " GROUP BY " + FieldName + 
                " ORDER BY COUNT(" + FieldName + ") DESC";
            SQLiteDataAdapter MyDA = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection) { CommandText = SQLstr});
            DataTable dt = new DataTable("MyTable");

            MyDA.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Issues one UPDATE per column, each over the whole table, removing leading and trailing
        /// spaces; with a column count of 0 nothing runs.
        /// </summary>
        public void TrimColumnValues() {
            string SQLstr="";
            string strCol = "";
            for (int i = 0; i < this._NumberOfColumn; i++) {
                strCol = "ColumnValue" + i.ToString();
                SQLstr = "UPDATE Customer SET " + 
                    strCol + "= LTRIM(RTRIM(" + strCol + "))" +
                    ";";
                DbCommand dbc = new SQLiteCommand(Lorlelor.App.Connection);
                dbc.CommandText = SQLstr;
                dbc.ExecuteNonQuery();
            }
        }
    }
}
