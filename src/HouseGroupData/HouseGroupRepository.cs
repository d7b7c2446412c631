/*
 * Keeps house groups in the tb_house_group table, each row holding a HouseGroupID, a KeyColumn and
 * a HouseGroupName. LoadAll or LoadById opens a shared reader, ReadNext copies one row at a time
 * into the HouseGroupID, KeyColumn and HouseGroupName properties, and CloseReader ends the walk.
 * Save goes the other way, writing those properties back through a data adapter as an insert or an
 * update depending on the new-group flag. QueryMaxKeyColumn and QueryMaxId return the largest
 * stored values, with 0 for an empty table. QueryMaxId reuses and closes the shared reader, so it
 * must not be called while a LoadAll or LoadById walk is still in progress.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SQLite;//为sqlite所引用的
using System.Data.Common;
using System.Data;
using System.Windows;
using System.Windows.Controls;
namespace HouseGroupData
{
    /// <summary>
    /// 房间的分类1:一般，2:车库,3:杂物间
    /// 
    /// </summary>
    class HouseGroupRepository
    {
        /// <summary>
        /// Save reads this flag to choose between inserting a new row and updating the row with the
        /// current HouseGroupID.
        /// </summary>
        private bool _isAdd; //是否添加新的分类；false是修改原有分类
        private int _houseGroupID;//当前的分类ID编号
        private int _keyColumn;//这个分类中使用的关键栏位，可以没有
        private string _houseGroupName;//分类的名称
        /// <summary>
        /// The name starts as an empty string, so a Save without a name writes "" instead of null.
        /// </summary>
        public HouseGroupRepository()
        {
            this._houseGroupName = String.Empty;
        }
        /// <summary>
        /// Shared by LoadAll, LoadById, QueryMaxId, ReadNext and CloseReader; each load replaces
        /// whatever reader was here before.
        /// </summary>
        SQLiteDataReader _reader;
        public bool GetIsNew() { return _isAdd; }
        public void SetIsNew(bool value) { _isAdd = value; }//是否添加新的分类，如果不是添加而是修改时，houseGroupID编号不会改变。
        /// <summary>
        /// 当前的分类HouseGroupID编号
        /// </summary>
        public int HouseGroupID
        {
            get
            {
                return _houseGroupID;
            }
            set
            {
                _houseGroupID = value;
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
        public string HouseGroupName
        {
            get
            {
                return _houseGroupName;
            }
            set
            {
                _houseGroupName = value;
            }
        }
        /// <summary>
        /// 从数据表tb_house_group中把全部记录都检索出来
        /// </summary>
        public void LoadAll()
        {
            string queryString = "SELECT* FROM tb_house_group ";
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            _reader = sqLiteCommand.ExecuteReader();
        }
        public void LoadById(int HouseGroupID)
        {
            string queryString = "SELECT* FROM tb_house_group where HouseGroupid=" + HouseGroupID.ToString();
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            _reader = sqLiteCommand.ExecuteReader();
        }
        /// <summary>
        /// 从数据表tb_house_group中把栏位KeyColumn的最大值检索出来
        /// </summary>
        /// <returns>最大的KeyColumn值</returns>
        public int QueryMaxKeyColumn()
        {
            int keyColumn = 0;
            int ordinal = 0;
            // If the KeyColumn values are 1 and 4 the result is 4; an empty table gives NULL, and
            // the IsDBNull check then leaves the result at 0.
            string queryString = "SELECT max(KeyColumn) as keyColumn FROM tb_house_group ";
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            SQLiteDataReader keyReader = sqLiteCommand.ExecuteReader();
            if (keyReader.Read())
            {
                ordinal = keyReader.GetOrdinal("keyColumn");
                if (!keyReader.IsDBNull(ordinal)) keyColumn = keyReader.GetInt32(ordinal);
            }
            // This reader is its own, so a reader opened by LoadAll or LoadById stays open for
            // ReadNext.
            keyReader.Close();
            return keyColumn;
        }
        /// <summary>
        /// 从数据表tb_house_group中把最大的分类ID检索出来
        /// </summary>
        /// <returns>最大的HouseGroupID值，没有分类时为0</returns>
        public int QueryMaxId()
        {
            int houseGroupID = 0;
            int ordinal = 0;
            string queryString = "SELECT max(HouseGroupID) as maxHouseGroupID FROM tb_house_group ";
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString };
            // Assigning to _reader here replaces any reader a load left open, and the Close below
            // then ends it.
            _reader = sqLiteCommand.ExecuteReader();
            if (_reader.Read())
            {
                ordinal = _reader.GetOrdinal("maxHouseGroupID");
                if (!_reader.IsDBNull(ordinal)) houseGroupID = _reader.GetInt32(ordinal);
            }
            _reader.Close();
            return houseGroupID;
        }
        /// <summary>
        /// 插入或者修改数据库中的记录
        /// </summary>
        public bool Save()
        {
            string queryString = "";
            if (_isAdd)
            {
                // In add mode the whole table is filled only to get its schema, and the fetched
                // rows are left untouched.
                queryString = "SELECT* FROM tb_house_group ";
            }
            else
            {
                queryString = "SELECT* FROM tb_house_group where  HouseGroupid =" + _houseGroupID.ToString();
            }
             
            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString });
            sqLiteDataAdapter.InsertCommand = new SQLiteCommand("insert into tb_house_group (HouseGroupID,KeyColumn,HouseGroupName) values(@HouseGroupID,@keyColumn,@HouseGroupName)", Lorlelor.App.Connection);

            sqLiteDataAdapter.InsertCommand.Parameters.Add("@HouseGroupID", DbType.Int32, 4, "HouseGroupID");//设置添加的参数名，数据类型，长度
            sqLiteDataAdapter.InsertCommand.Parameters.Add("@keyColumn", DbType.Int32, 4, "KeyColumn");//设置添加的参数名，数据类型，长度
            sqLiteDataAdapter.InsertCommand.Parameters.Add("@HouseGroupName", DbType.String, 200, "HouseGroupName");

            // The ID in the where clause comes from the same row column it sets, so an update
            // cannot move a record to another ID.
            sqLiteDataAdapter.UpdateCommand = new SQLiteCommand("update tb_house_group set HouseGroupID=@HouseGroupID,Keycolumn=@keyColumn,HouseGroupName=@HouseGroupName where HouseGroupID=@HouseGroupID", Lorlelor.App.Connection);
            sqLiteDataAdapter.UpdateCommand.Parameters.Add("@HouseGroupID", DbType.Int32, 4, "HouseGroupID");
            sqLiteDataAdapter.UpdateCommand.Parameters.Add("@keyColumn", DbType.Int32, 4, "KeyColumn");//设置添加的参数名，数据类型，长度
            sqLiteDataAdapter.UpdateCommand.Parameters.Add("@HouseGroupName", DbType.String, 200, "HouseGroupName");
            System.Data.DataSet entityDataSet = new System.Data.DataSet("tb_house_group");
            sqLiteDataAdapter.Fill(entityDataSet);
            System.Data.DataTable entityDataTable = entityDataSet.Tables[0];
            System.Data.DataRow newRow;
            if (_isAdd)
            {
                newRow = entityDataTable.NewRow();
                // The row is added before its fields are set, and its Added state makes Update use
                // the InsertCommand.
                entityDataTable.Rows.Add(newRow);
                newRow["HouseGroupID"] = HouseGroupID;

            }
            else
            {
                // If no record has the current ID, Rows[0] throws IndexOutOfRangeException.
                newRow = entityDataTable.Rows[0];
            };
            newRow["KeyColumn"] = _keyColumn;
            newRow["HouseGroupName"] = _houseGroupName;
            // Update on the DataSet looks for the default table named "Table", which Fill created
            // above.
            sqLiteDataAdapter.Update(entityDataSet);
            // The method returns true on every path, and any database failure surfaces as an
            // exception instead.
            return true;

        }
        public bool ReadNext()//这句话的含义是一条一条的读取
        {
            int ordinal = 0;
            if (_reader.Read())
            {
                ordinal = _reader.GetOrdinal("HouseGroupID");
                // GetInt32 and GetString throw on NULL cells, so unlike QueryMaxKeyColumn this
                // read needs all three columns filled.
                HouseGroupID = _reader.GetInt32(ordinal);
                ordinal = _reader.GetOrdinal("KeyColumn");
                _keyColumn = _reader.GetInt32(ordinal);
                ordinal = _reader.GetOrdinal("HouseGroupName");
                HouseGroupName = _reader.GetString(ordinal); 
                return true;
            }
            return false;
        }
        public void CloseReader()
        {
            // _reader must have been opened by LoadAll, LoadById or QueryMaxId before this is
            // called.
            if (!_reader.IsClosed) _reader.Close();
        }
        /// <summary>
        /// 删除当前的房间类型
        /// </summary>
        /// <param name="houseGroupID">当前的房间类型的ID</param>
        /// <returns></returns>
        public int DeleteById(int houseGroupID)
        {
            string s = "delete from tb_house_group where HouseGroupID=" + houseGroupID.ToString();
            DbCommand com = new SQLiteCommand(Lorlelor.App.Connection);
            com.CommandText = s;
            return com.ExecuteNonQuery();
        }

        public int DeleteAll()
        {
            string s = "delete from tb_house_group ";
            DbCommand com = new SQLiteCommand(Lorlelor.App.Connection);
            com.CommandText = s;
            // Returns how many groups were removed; 0 when the table was already empty.
            return com.ExecuteNonQuery();
        }
    }
}
