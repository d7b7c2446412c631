/*
 * Maps one record of the tb_rule_group table onto an object holding a group ID and name, using the
 * shared connection in Lorlelor.App. Reads go through one reader field: OpenAllReader or LoadById
 * opens it, ReadNext copies each row into the properties until it returns false, and CloseReader
 * ends it. Save inserts or updates the current values through a data adapter, chosen by the flag
 * set with SetIsNew. QueryMaxId also uses the same reader field, so it should not be called while
 * a read is still open.
 */
using System;
using System.Data.SQLite;//为sqlite所引用的
using System.Data;
namespace RuleConfig
{
    /// <summary>
    /// 常用规定的分类，每个分类的规定保存在RuleRepository中
    /// </summary>
    class RuleGroup
    {
        /// <summary>
        /// Set only through SetIsNew; it picks both the select Save runs and whether it adds a row
        /// or edits the one it loaded.
        /// </summary>
        private bool _isAdd; //是否添加新的分类；false是修改原有分类
        private int _ruleGroupID;//当前的分类ID编号
        private string _ruleGroupName;//分类的名称
        public RuleGroup()
        {
            this._ruleGroupName = String.Empty;
        }
        /// <summary>
        /// The one reader shared by OpenAllReader, LoadById, QueryMaxId, ReadNext and CloseReader;
        /// opening a new query replaces the reader in use.
        /// </summary>
        SQLiteDataReader _reader;
        public void SetIsNew(bool value) { _isAdd = value; }//是否添加新的分类，如果不是添加而是修改时，RuleGroupID编号不会改变。
        /// <summary>
        /// 当前的分类RuleGroupID编号
        /// </summary>
        public int RuleGroupID
        {
            get
            {
                return _ruleGroupID;
            }
            set
            {
                _ruleGroupID = value;
            }
        }
        /// <summary>
        /// 当前的分类名称
        /// </summary>
        public string RuleGroupName
        {
            get
            {
                return _ruleGroupName;
            }
            set
            {
                _ruleGroupName = value;
            }
        }
        /// <summary>
        /// 从数据表tb_rule_group中把全部记录都检索出来
        /// </summary>
        public void OpenAllReader()
        {
            string queryString = "SELECT* FROM tb_rule_group ";
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            _reader = sqLiteCommand.ExecuteReader();
        }
        /// <summary>
        /// Leaves the reader open; the caller reads the row with ReadNext and then calls
        /// CloseReader.
        /// </summary>
        public void LoadById(int RuleGroupID)
        {
            string queryString = "SELECT* FROM tb_rule_group where RuleGroupID=@RuleGroupID";
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            sqLiteCommand.Parameters.AddWithValue("@RuleGroupID", RuleGroupID);
            _reader = sqLiteCommand.ExecuteReader();
        }
        /// <summary>
        /// 从数据表tb_rule_group中把栏位RuleGroupID的最大值检索出来
        /// </summary>
        /// <returns>最大的RuleGroupID值，没有分类时为0</returns>
        public int QueryMaxId()
        {
            // max() returns a single row that is NULL when the table is empty, so the IsDBNull
            // check makes the result 0. With IDs 1, 2 and 5 the result is 5.
            int ruleGroupID = 0;
            int ordinal = 0;
            string queryString = "SELECT max(RuleGroupID) as maxRuleGroupID FROM tb_rule_group ";
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            _reader = sqLiteCommand.ExecuteReader();
            if (_reader.Read())
            {
                ordinal = _reader.GetOrdinal("maxRuleGroupID");
                if (!_reader.IsDBNull(ordinal)) ruleGroupID = _reader.GetInt32(ordinal);
            }
            _reader.Close();
            return ruleGroupID;
        }
        /// <summary>
        /// 插入或者修改数据库中的记录
        /// </summary>
        public bool Save()
        {
            SQLiteCommand selectCommand = new SQLiteCommand(Lorlelor.App.Connection);
            if (_isAdd)
            {
                // A condition that is never true returns no rows but still gives the adapter the
                // table's columns, so NewRow below has every field.
                selectCommand.CommandText = "SELECT* FROM tb_rule_group where 0=1";
            }
            else
            {
                // In edit mode exactly the record to change is loaded, so the adapter can compare
                // against it on Update.
                selectCommand.CommandText = "SELECT* FROM tb_rule_group where RuleGroupID=@RuleGroupID";
                selectCommand.Parameters.AddWithValue("@RuleGroupID", _ruleGroupID);
            }

            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter(selectCommand);
            sqLiteDataAdapter.InsertCommand = new SQLiteCommand("insert into tb_rule_group (RuleGroupID,RuleGroupName) values(@RuleGroupID,@RuleGroupName)", Lorlelor.App.Connection);

            // These parameters take their values from the named DataTable columns of each changed
            // row when Update runs.
            sqLiteDataAdapter.InsertCommand.Parameters.Add("@RuleGroupID", DbType.Int32, 4, "RuleGroupID");//设置添加的参数名，数据类型，长度
            sqLiteDataAdapter.InsertCommand.Parameters.Add("@RuleGroupName", DbType.String, 200, "RuleGroupName");

            sqLiteDataAdapter.UpdateCommand = new SQLiteCommand("update tb_rule_group set RuleGroupName=@RuleGroupName where RuleGroupID=@RuleGroupID", Lorlelor.App.Connection);
            sqLiteDataAdapter.UpdateCommand.Parameters.Add("@RuleGroupID", DbType.Int32, 4, "RuleGroupID");
            sqLiteDataAdapter.UpdateCommand.Parameters.Add("@RuleGroupName", DbType.String, 200, "RuleGroupName");
            System.Data.DataSet entityDataSet = new System.Data.DataSet("tb_rule_group");
            sqLiteDataAdapter.Fill(entityDataSet);
            System.Data.DataTable entityDataTable = entityDataSet.Tables[0];
            System.Data.DataRow newRow;
            if (_isAdd)
            {
                // A row added to the table is sent through InsertCommand on Update. The ID is
                // written only here, because an update never changes it.
                newRow = entityDataTable.NewRow();
                entityDataTable.Rows.Add(newRow);
                newRow["RuleGroupID"] = RuleGroupID;
            }
            else
            {
                // An edit needs a stored record with this RuleGroupID; if none exists, Rows[0]
                // throws.
                newRow = entityDataTable.Rows[0];
            };
            newRow["RuleGroupName"] = _ruleGroupName;
            sqLiteDataAdapter.Update(entityDataSet);
            // Always returns true; a failure shows up only as an exception thrown by Fill or
            // Update.
            return true;

        }
        /// <summary>
        /// Copies the current row's ID and name into the properties, so after each true result the
        /// object holds that record.
        /// </summary>
        public bool ReadNext()//这句话的含义是一条一条的读取
        {
            int ordinal = 0;
            if (_reader.Read())
            {
                ordinal = _reader.GetOrdinal("RuleGroupID");
                RuleGroupID = _reader.GetInt32(ordinal);
                ordinal = _reader.GetOrdinal("RuleGroupName");
                RuleGroupName = _reader.GetString(ordinal);
                return true;
            }
            return false;
        }
        public void CloseReader()
        {
            // A reader must have been opened before this call; a reader already closed is not
            // closed again.
            if (!_reader.IsClosed) _reader.Close();
        }
        /// <summary>
        /// 删除当前的规定分类
        /// </summary>
        /// <param name="ruleGroupID">当前的规定分类的ID</param>
        /// <returns></returns>
        public int DeleteById(int ruleGroupID)
        {
            string s = "delete from tb_rule_group where RuleGroupID=@RuleGroupID";
            SQLiteCommand com = new SQLiteCommand(Lorlelor.App.Connection);
            com.CommandText = s;
            com.Parameters.AddWithValue("@RuleGroupID", ruleGroupID);
            // Returns the number of records deleted, which is 0 when no group has this ID.
            return com.ExecuteNonQuery();
        }
        /// <summary>
        /// 恢复默认规定：每个已有的规定分类写入一条默认的规定（RuleRepository的默认值）
        /// </summary>
        public void FillSetup()
        {
            // Walks every group with the object's own reader; each ReadNext sets _ruleGroupID,
            // which the new rule then copies.
            OpenAllReader();
            while (ReadNext())
            {
                // Each group gets one new rule with RuleOrder 1; the other rule fields come from
                // what RuleRepository holds after construction.
                RuleRepository rule = new RuleRepository();
                rule.SetIsNew(true);
                rule.RuleGroupID = _ruleGroupID;
                rule.RuleOrder = 1;
                rule.SaveRule();
            }
            // The reader is closed only after every group has been handled.
            CloseReader();
        }
    }
}
