/*
 * Keeps one row of tb_customer_group (ID, key column, name) in fields and moves it to and from the
 * database over the shared App.Connection. Reading is a three-step sequence: OpenAllReader or
 * LoadById opens the single _reader, each ReadNext copies the next row into the fields, and
 * CloseReader ends it. Save writes the fields back through a data adapter, inserting or updating
 * according to SetIsNew, while QueryMaxId and DeleteById each run one statement. QueryMaxId reuses
 * _reader, so calling it between an open and CloseReader replaces the open reader.
 */
using System;
using System.Data.SQLite;//为sqlite所引用的
using System.Data;
namespace CustomerData
{
    /// <summary>
    /// 会员的分类
    /// </summary>
    class CustomerGroup
    {
        private bool _isAdd; //是否添加新的分类；false是修改原有分类
        private int _customerGroupID;//当前的分类ID编号
        private int _keyColumn;//这个分类中使用的关键栏位，可以没有
        private string _customerGroupName;//分类的名称
        /// <summary>
        /// The name starts as an empty string rather than null, so CustomerGroupName and Save have
        /// text to work with even before a name is set.
        /// </summary>
        public CustomerGroup()
        {
            this._customerGroupName = String.Empty;
        }
        /// <summary>
        /// Reader shared by OpenAllReader, LoadById, QueryMaxId, ReadNext and CloseReader; it stays
        /// null until one of the first three runs, so ReadNext and CloseReader need an open first.
        /// </summary>
        SQLiteDataReader _reader;
        public void SetIsNew(bool value) { _isAdd = value; }//是否添加新的分类，如果不是添加而是修改时，CustomerGroupID编号不会改变。
        /// <summary>
        /// 当前的分类CustomerGroupID编号
        /// </summary>
        public int CustomerGroupID
        {
            get
            {
                return _customerGroupID;
            }
            set
            {
                _customerGroupID = value;
            }
        }
        /// <summary>
        /// 这个分类中使用的关键栏位，可以没有
        /// </summary>
        public int KeyColumn
        {
            get
            {
                return _keyColumn;
            }
            set
            {
                _keyColumn = value;
            }
        }
        /// <summary>
        /// 当前的分类名称
        /// </summary>
        public string CustomerGroupName
        {
            get
            {
                return _customerGroupName;
            }
            set
            {
                _customerGroupName = value;
            }
        }
        /// <summary>
        /// 从数据表tb_customer_group中把全部记录都检索出来
        /// </summary>
        public void OpenAllReader()
        {
            // There is no ORDER BY, so rows come back in whatever order SQLite returns them; step
            // through them with ReadNext and finish with CloseReader.
            string queryString = "SELECT* FROM tb_customer_group ";
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            _reader = sqLiteCommand.ExecuteReader();
        }
        public void LoadById(int CustomerGroupID)
        {
            // Same read sequence as OpenAllReader, filtered to one ID: the first ReadNext loads
            // that group, or returns false at once if no row has the ID.
            string queryString = "SELECT* FROM tb_customer_group where CustomerGroupID=@CustomerGroupID";
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            sqLiteCommand.Parameters.AddWithValue("@CustomerGroupID", CustomerGroupID);
            _reader = sqLiteCommand.ExecuteReader();
        }
        /// <summary>
        /// 从数据表tb_customer_group中把栏位CustomerGroupID的最大值检索出来
        /// </summary>
        /// <returns>最大的CustomerGroupID值，没有分类时为0</returns>
        public int QueryMaxId()
        {
            // Stays 0 when the table is empty, because max() over no rows gives one row holding
            // NULL, which IsDBNull catches. For IDs 1, 3 and 7 the result is 7.
            int customerGroupID = 0;
            int ordinal = 0;
            string queryString = "SELECT max(CustomerGroupID) as maxCustomerGroupID FROM tb_customer_group ";
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            _reader = sqLiteCommand.ExecuteReader();
            if (_reader.Read())
            {
                ordinal = _reader.GetOrdinal("maxCustomerGroupID");
                if (!_reader.IsDBNull(ordinal)) customerGroupID = _reader.GetInt32(ordinal);
            }
            // Closed here, so after this call the shared reader can no longer be read by ReadNext.
            _reader.Close();
            return customerGroupID;
        }
        /// <summary>
        /// 插入或者修改数据库中的记录
        /// </summary>
        public bool Save()
        {
            // Save fills a DataTable from a select, changes one row and lets the adapter pick the
            // command: an added row runs InsertCommand, a modified row runs UpdateCommand.
            SQLiteCommand selectCommand = new SQLiteCommand(Lorlelor.App.Connection);
            if (_isAdd)
            {
                // 0=1 matches nothing, so Fill only gives the table its columns, ready for the new
                // row.
                selectCommand.CommandText = "SELECT* FROM tb_customer_group where 0=1";
            }
            else
            {
                // Editing loads the existing row by the current ID; if no row has that ID, Rows[0]
                // below throws.
                selectCommand.CommandText = "SELECT* FROM tb_customer_group where CustomerGroupID=@CustomerGroupID";
                selectCommand.Parameters.AddWithValue("@CustomerGroupID", _customerGroupID);
            }

            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter(selectCommand);
            sqLiteDataAdapter.InsertCommand = new SQLiteCommand("insert into tb_customer_group (CustomerGroupID,KeyColumn,CustomerGroupName) values(@CustomerGroupID,@keyColumn,@CustomerGroupName)", Lorlelor.App.Connection);

            // Each parameter is bound by source column name, so its value is taken from the
            // DataRow column of that name when the adapter runs the command.
            sqLiteDataAdapter.InsertCommand.Parameters.Add("@CustomerGroupID", DbType.Int32, 4, "CustomerGroupID");//设置添加的参数名，数据类型，长度
            sqLiteDataAdapter.InsertCommand.Parameters.Add("@keyColumn", DbType.Int32, 4, "KeyColumn");//设置添加的参数名，数据类型，长度
            sqLiteDataAdapter.InsertCommand.Parameters.Add("@CustomerGroupName", DbType.String, 200, "CustomerGroupName");

            // The ID appears only in the WHERE clause, so an update never changes a group's ID.
            sqLiteDataAdapter.UpdateCommand = new SQLiteCommand("update tb_customer_group set KeyColumn=@keyColumn,CustomerGroupName=@CustomerGroupName where CustomerGroupID=@CustomerGroupID", Lorlelor.App.Connection);
            sqLiteDataAdapter.UpdateCommand.Parameters.Add("@CustomerGroupID", DbType.Int32, 4, "CustomerGroupID");
            sqLiteDataAdapter.UpdateCommand.Parameters.Add("@keyColumn", DbType.Int32, 4, "KeyColumn");//设置添加的参数名，数据类型，长度
            sqLiteDataAdapter.UpdateCommand.Parameters.Add("@CustomerGroupName", DbType.String, 200, "CustomerGroupName");
            System.Data.DataSet entityDataSet = new System.Data.DataSet("tb_customer_group");
            sqLiteDataAdapter.Fill(entityDataSet);
            System.Data.DataTable entityDataTable = entityDataSet.Tables[0];
            System.Data.DataRow newRow;
            if (_isAdd)
            {
                newRow = entityDataTable.NewRow();
                entityDataTable.Rows.Add(newRow);
                // Only a new row is given the ID; an edited row keeps the ID it was loaded with,
                // which equals CustomerGroupID.
                newRow["CustomerGroupID"] = CustomerGroupID;
            }
            else
            {
                newRow = entityDataTable.Rows[0];
            };
            newRow["KeyColumn"] = _keyColumn;
            newRow["CustomerGroupName"] = _customerGroupName;
            // Update sends only rows whose state changed, here the one added or edited row; a
            // database error comes out as an exception, so the true return only means none was
            // thrown.
            sqLiteDataAdapter.Update(entityDataSet);
            return true;

        }
        /// <summary>
        /// Returns false once rows run out, leaving the fields at the last row read; GetOrdinal
        /// finds each column by name, so the table's column order does not matter.
        /// </summary>
        public bool ReadNext()//这句话的含义是一条一条的读取
        {
            int ordinal = 0;
            if (_reader.Read())
            {
                ordinal = _reader.GetOrdinal("CustomerGroupID");
                CustomerGroupID = _reader.GetInt32(ordinal);
                ordinal = _reader.GetOrdinal("KeyColumn");
                _keyColumn = _reader.GetInt32(ordinal);
                ordinal = _reader.GetOrdinal("CustomerGroupName");
                CustomerGroupName = _reader.GetString(ordinal);
                return true;
            }
            return false;
        }
        public void CloseReader()
        {
            // The IsClosed check skips a reader that is already closed, as it is after QueryMaxId.
            if (!_reader.IsClosed) _reader.Close();
        }
        /// <summary>
        /// 删除当前的会员分类
        /// </summary>
        /// <param name="customerGroupID">当前的会员分类的ID</param>
        /// <returns></returns>
        public int DeleteById(int customerGroupID)
        {
            string s = "delete from tb_customer_group where CustomerGroupID=@CustomerGroupID";
            SQLiteCommand com = new SQLiteCommand(Lorlelor.App.Connection);
            com.CommandText = s;
            com.Parameters.AddWithValue("@CustomerGroupID", customerGroupID);
            // Returns the number of rows deleted, 0 when no group has that ID.
            return com.ExecuteNonQuery();
        }
    }
}
