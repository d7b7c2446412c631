/*
 * Reads and writes house records in the tb_house_basic table, where each row has a houseid plus a
 * run of text columns named C0, C1 and so on. The field count set through SetFieldCount decides
 * how many of those columns every read, save and blanking step touches, so it must be set first.
 * LoadHouse opens a reader that ReadNext then walks row by row, copying the C columns into an
 * in-memory array, and CloseReader ends the walk. SaveTable pushes an edited DataTable back
 * through a data adapter inside a transaction, then turns any NULL C cells into empty strings. The
 * Fetch methods return query results as DataTables instead of through the reader.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace HouseData
{
    class HouseDataAccess
    {
        /// <summary>
        /// Only exposed through GetIsActive and SetIsActive; no other member of this class reads
        /// it.
        /// </summary>
        private bool _canEdit; //是否可以修改租用人的个人信息
        private int _houseID;//当前的房间id
        private string[] _houseInfo;//从数据库中检索出来的房间信息
        /// <summary>
        /// Decides the columns C0 to C(n-1) used by ReadNext, SaveTable and BlankNullFields; with
        /// 0, none of them touch any C column.
        /// </summary>
        private int _houseColumnCount;//数据库中的字段数量
        private SQLiteDataReader _reader;
        public HouseDataAccess()
        {
        }

        public bool GetIsActive() { return _canEdit; }
        public void SetIsActive(bool value) { _canEdit = value; }
        /// <summary>
        /// 当前的房间id
        /// </summary>
        public int HouseID
        {
            get
            {
                return _houseID;
            }
            set
            {
                _houseID = value;
            }
        }
        
        public int GetFieldCount() { return _houseColumnCount; }
        /// <summary>
        /// A new array is allocated each time, so any values stored through SetHouseInfo before
        /// this call are dropped.
        /// </summary>
        public void SetFieldCount(int value) { _houseColumnCount = value; _houseInfo = new string[value]; }

        public void SetHouseInfo(int ColumnIndex,string ColumnValue)
        {
            // An index at or past the field count is ignored; a negative index still reaches the
            // array and throws.
            if(ColumnIndex<_houseColumnCount)_houseInfo[ColumnIndex] = ColumnValue;
        }
        public void LoadHouse(int id)//houseid
        {
            string queryString = "SELECT* FROM tb_house_basic where  houseid =" + id.ToString();
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection);
            sqLiteCommand.CommandText = queryString;
            // The reader stays open in _reader until CloseReader, and ReadNext depends on it being
            // set here first.
            _reader = sqLiteCommand.ExecuteReader();
        }
        /// <summary>
        /// 从数据库中得到该条记录的全部信息
        /// </summary>
        public bool ReadNext()
        {
            // The array is rebuilt before reading, so when no row is left the method returns false
            // with an array of nulls.
            _houseInfo = new string[_houseColumnCount];
            int ordinal = 0;
            if (_reader.Read())
            {
                ordinal = _reader.GetOrdinal("houseid");
                // HouseID is overwritten with the value from the row being read.
                _houseID = _reader.GetInt32(ordinal);
                for (int i = 0; i < _houseColumnCount; i++)
                {
                    // With a field count of 3 this looks up C0, C1 and C2 in turn; a column that
                    // the row lacks makes GetOrdinal throw.
                    ordinal = _reader.GetOrdinal("C" + i.ToString());
                    // GetString throws on a NULL cell; BlankNullFields turns NULLs into empty strings
                    // so that this read succeeds.
                    _houseInfo[i] = _reader.GetString(ordinal);
                }
                return true;
            }
            return false;
        }

        public void CloseReader()
        {
            // The check avoids closing the reader twice, but _reader must have been opened by
            // LoadHouse.
            if (!_reader.IsClosed)_reader.Close();

        }
        /// <summary>
        /// 插入或者修改数据库中的记录
        /// </summary>
        /// <param name="houseID">房间ID</param>
        public void SaveTable(int houseID,DataTable transformedTable)
        {
            string queryString = "";
            string columnList = "";
            string paramList = "";
            queryString = "SELECT* FROM tb_house_basic where  houseid =" + houseID.ToString();
            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection) { CommandText = queryString });
            // This parameter carries a fixed value rather than a source column, so each inserted
            // row gets houseid equal to the houseID argument.
            SQLiteParameter selectParameterHouseID = new SQLiteParameter("@houseid");
            selectParameterHouseID.Value = houseID;//必须有这个houseid作为参数，否则执行修改指令的时候出错。

            // With a field count of 2, columnList becomes ",C0,C1" and paramList ",@C0,@C1".
            for (int i = 0; i < _houseColumnCount; i++)
            {
                columnList = columnList + ",C" + i.ToString();
                paramList = paramList + ",@C" + i.ToString();             
            }
            
            // With a field count of 2 this becomes "insert into tb_house_basic (houseid,C0,C1)
            // values(@houseid,@C0,@C1)".
            sqLiteDataAdapter.InsertCommand = new SQLiteCommand("insert into tb_house_basic (houseid" + columnList + ") values(@houseid" + paramList + ")", Lorlelor.App.Connection);
            sqLiteDataAdapter.InsertCommand.Parameters.Add(selectParameterHouseID);
            for (int i = 0; i < _houseColumnCount; i++) 
                sqLiteDataAdapter.InsertCommand.Parameters.Add("@C" + i.ToString(), DbType.String, 255, "C" + i.ToString());/// 设置添加的参数名，数据类型，长度
            columnList = "";
            for (int i = 0; i < _houseColumnCount; i++)
            {
                // With a field count of 2 this yields ",C0=@C0,C1=@C1".
                columnList = columnList + ",C" + i.ToString()+"=@C" + i.ToString();

            }
            sqLiteDataAdapter.UpdateCommand = new SQLiteCommand("update tb_house_basic set houseid=@houseid"+columnList+" where houseid=@houseid", Lorlelor.App.Connection);
            // This @houseid is bound to the row's houseid column, and the fixed-value parameter is
            // added to the same collection next.
            sqLiteDataAdapter.UpdateCommand.Parameters.Add("@houseid", DbType.Int32, 4, "houseid");
            sqLiteDataAdapter.UpdateCommand.Parameters.Add(selectParameterHouseID);
            for (int i = 0; i < _houseColumnCount; i++)
                sqLiteDataAdapter.UpdateCommand.Parameters.Add("@C" + i.ToString(), DbType.String, 255, "C" + i.ToString());
            sqLiteDataAdapter.DeleteCommand = new SQLiteCommand("delete from tb_house_basic where houseid=@houseid", Lorlelor.App.Connection);
            // Deleted rows in the table are removed by their houseid value, which takes out every
            // record sharing that id.
            sqLiteDataAdapter.DeleteCommand.Parameters.Add("@houseid", DbType.Int32, 4, "houseid");

            transformedTable.TableName = "tb_house_basic";
            using (SQLiteTransaction trans = Lorlelor.App.Connection.BeginTransaction())
            {
                // The adapter runs the insert, update or delete command for each row according to
                // whether it was added, modified or deleted.
                sqLiteDataAdapter.Update(transformedTable);
                // If Update throws, Commit is not reached and disposing the transaction rolls it back.
                trans.Commit();
            }
            // Runs after the commit, so the freshly saved rows are covered and later ReadNext
            // calls can read every C cell as a string.
            BlankNullFields();
        }
        public int DeleteHouse(int houseID)
        {
            string s = "delete from tb_house_basic where houseid=" + houseID.ToString();
            DbCommand com = new SQLiteCommand(Lorlelor.App.Connection);
            com.CommandText = s;
            // Returns the number of rows removed, 0 when no record has that houseid.
            return com.ExecuteNonQuery();
        }

        public DataTable FetchHouses(int houseID, bool houseIDWithoutKeyColumnOrder)
        {
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection);
            if (!houseIDWithoutKeyColumnOrder)
            {
                sqLiteCommand.CommandText = "SELECT* FROM tb_house_basic where  houseid =" + houseID.ToString() + " ;";
            }
            else
            {
                // Builds the condition from Lorlelor.App.KeyColumnFieldNameHouse as text, prefixed
                // with "c", without a comparison value.
                sqLiteCommand.CommandText = "SELECT* FROM tb_house_basic where  houseid =" + houseID.ToString() + " or c" + Lorlelor.App.KeyColumnFieldNameHouse + " ;";
            }
            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter(sqLiteCommand);
            DataTable htable = new DataTable("tb_house_basic");
            // Fill builds the DataTable's columns from the query result, so the table holds
            // whatever columns tb_house_basic has.
            sqLiteDataAdapter.Fill(htable);
            return htable;
        }

        /// appID查找某个栏位中的内嵌表格htableID
        public DataTable FetchHouseTable(int houseID,int htableID, bool houseIDWithoutKeyColumnOrder)
        {
            SQLiteCommand sqLiteCommand = new SQLiteCommand(Lorlelor.App.Connection);

            if (houseIDWithoutKeyColumnOrder)
            {
                // In this branch the rows must match both the house and the referencetable value.
                sqLiteCommand.CommandText = "SELECT* FROM tb_house_basic where  houseid =" + houseID.ToString() + " and referencetable=" + htableID.ToString();
            }
            else
            {
                // Here htableID is the number of rooms wanted, as the callers pass it.
                sqLiteCommand.CommandText = "SELECT* FROM tb_house_basic where  houseid =" + houseID.ToString() + " LIMIT " + htableID.ToString();
            }
            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter(sqLiteCommand);
            DataTable htable = new DataTable("tb_house_basic");
            sqLiteDataAdapter.Fill(htable);
            return htable;
        }

        public DataTable FetchTableByName(string tableName, int appID)
        {
            string sql = "select * from "+tableName;
            // For tableName "t" and appID 5 this reads "select * from t left join tb_house_basic
            // on t.houseid = tb_house_basic.houseid where appid = 5 or t.appidadd=t.appid".
            sql += " left join tb_house_basic on "+tableName+".houseid = tb_house_basic.houseid where appid = " + appID.ToString() + " or "+tableName+".appidadd=" + tableName + ".appid";

            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection) { CommandText = sql });
            DataTable dTable = new DataTable("tb_house_basic");
            sqLiteDataAdapter.Fill(dTable);

            return dTable;
        }
        /// <summary>
        /// Issues one UPDATE per C column, each run on its own outside any transaction; a field
        /// count of 0 issues none.
        /// </summary>
        public void BlankNullFields()
        {
            string sql = "";
            string column = "";
            for (int i = 0; i < _houseColumnCount; i++)
            {
                column = "C" + i.ToString();
                sql = "UPDATE tb_house_basic SET " + column + " = '' where " + column + " is null";

                DbCommand com = new SQLiteCommand(Lorlelor.App.Connection);
                com.CommandText = sql;
                com.ExecuteNonQuery();
            }
        }
    }
}
