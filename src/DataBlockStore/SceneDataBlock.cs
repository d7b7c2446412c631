/*
 * Stores where each data block sits in a scene: rows of AT_SceneDataBlock keyed by SceneID and
 * DataBlockID, with the block's top-left Left and Top. An instance holds one row in its fields;
 * OpenBySceneId opens the shared reader, ReadNext copies each row in and CloseReader ends it,
 * while Save writes the fields back by insert or update as chosen by SetIsNew. DoGetDataRowCount
 * reuses the same reader field and closes it, so it should not be called while a read is open. The
 * two delete methods remove placements by scene or by block.
 */
using System;
using System.Data.SQLite;
using Lorlelor;

namespace DataBlockStore
{
/// <summary>
/// 场景中数据块的位置 (AT_SceneDataBlock)
/// </summary>
class SceneDataBlock
{
    /// <summary>
    /// True makes Save insert a new row; false makes it update the row found by SceneID and
    /// DataBlockID.
    /// </summary>
    private bool mboIsNew;

    private int mintSceneID;
    private int mintDataBlockID;
    private double mdblLeft;
    private double mdblTop;

    /// <summary>
    /// Null until OpenBySceneId or DoGetDataRowCount assigns it, so ReadNext and CloseReader need
    /// an open first.
    /// </summary>
    private SQLiteDataReader mobjDataReader;

    /// <summary>
    /// 是否添加
    /// </summary>
    public void SetIsNew(bool value)
    {
        mboIsNew = value;
    }

    /// <summary>
    /// 场景ID
    /// </summary>
    public int SceneID
    {
        get { return mintSceneID; }
        set { mintSceneID = value; }
    }

    /// <summary>
    /// 数据块ID
    /// </summary>
    public int DataBlockID
    {
        get { return mintDataBlockID; }
        set { mintDataBlockID = value; }
    }

    /// <summary>
    /// 左上角X坐标
    /// </summary>
    public double Left
    {
        get { return mdblLeft; }
        set { mdblLeft = value; }
    }

    /// <summary>
    /// 左上角Y坐标
    /// </summary>
    public double Top
    {
        get { return mdblTop; }
        set { mdblTop = value; }
    }

    /// <summary>
    /// 保存数据块的位置
    /// </summary>
    public bool Save()
    {
        // Save loads at most the matching row into a DataTable, edits it, and lets the adapter run
        // InsertCommand for an added row or UpdateCommand for a modified one.
        SQLiteCommand objSelectCommand = new SQLiteCommand(App.Connection);
        if (mboIsNew)
        {
            // 0=1 returns no rows, so Fill only builds the columns for the new row.
            objSelectCommand.CommandText = "SELECT * FROM AT_SceneDataBlock WHERE 0=1";
        }
        else
        {
            // SceneID and DataBlockID together find the row; if none matches, Rows[0] below
            // throws.
            objSelectCommand.CommandText = "SELECT * FROM AT_SceneDataBlock WHERE SceneID=@SceneID AND DataBlockID=@DataBlockID";
            objSelectCommand.Parameters.AddWithValue("@SceneID", mintSceneID);
            objSelectCommand.Parameters.AddWithValue("@DataBlockID", mintDataBlockID);
        }
        SQLiteDataAdapter objDataAdapter = new SQLiteDataAdapter(objSelectCommand);

        #region Insert命令
        objDataAdapter.InsertCommand = new SQLiteCommand("INSERT INTO AT_SceneDataBlock (SceneID, DataBlockID, Left, Top) VALUES (@SceneID, @DataBlockID, @Left, @Top)", App.Connection);
        objDataAdapter.InsertCommand.Parameters.Add("@SceneID", System.Data.DbType.Int32, 4, "SceneID");
        objDataAdapter.InsertCommand.Parameters.Add("@DataBlockID", System.Data.DbType.Int32, 4, "DataBlockID");
        objDataAdapter.InsertCommand.Parameters.Add("@Left", System.Data.DbType.Double, 8, "Left");
        objDataAdapter.InsertCommand.Parameters.Add("@Top", System.Data.DbType.Double, 8, "Top");
        #endregion

        #region Update命令
        // Both key columns appear only in the WHERE clause, so an update moves a block within its
        // scene but never changes which scene or block the row belongs to.
        objDataAdapter.UpdateCommand = new SQLiteCommand("UPDATE AT_SceneDataBlock SET Left=@Left, Top=@Top WHERE SceneID=@SceneID AND DataBlockID=@DataBlockID", App.Connection);
        objDataAdapter.UpdateCommand.Parameters.Add("@SceneID", System.Data.DbType.Int32, 4, "SceneID");
        objDataAdapter.UpdateCommand.Parameters.Add("@DataBlockID", System.Data.DbType.Int32, 4, "DataBlockID");
        objDataAdapter.UpdateCommand.Parameters.Add("@Left", System.Data.DbType.Double, 8, "Left");
        objDataAdapter.UpdateCommand.Parameters.Add("@Top", System.Data.DbType.Double, 8, "Top");
        #endregion

        System.Data.DataSet ds = new System.Data.DataSet("AT_SceneDataBlock");
        objDataAdapter.Fill(ds);
        System.Data.DataTable dt = ds.Tables[0];
        System.Data.DataRow r;
        if (mboIsNew)
        {
            r = dt.NewRow();
            dt.Rows.Add(r);
        }
        else
        {
            r = dt.Rows[0];
        }
        // The key columns are written in both cases; for an edited row they equal the values it
        // was selected by.
        r["SceneID"] = mintSceneID;
        r["DataBlockID"] = mintDataBlockID;
        r["Left"] = mdblLeft;
        r["Top"] = mdblTop;

        // Only the changed row is sent; a database error surfaces as an exception, so the true
        // return only means none was thrown.
        objDataAdapter.Update(ds);
        return true;
    }

    /// <summary>
    /// 查询指定场景的数据块
    /// </summary>
    public void OpenBySceneId(int intSceneID)
    {
        // Rows come back unordered; read them with ReadNext and close with CloseReader.
        string strSQLCommandText = "SELECT * FROM AT_SceneDataBlock WHERE SceneID=@SceneID";
        SQLiteCommand objCommand = new SQLiteCommand(App.Connection);
        objCommand.CommandText = strSQLCommandText;
        objCommand.Parameters.AddWithValue("@SceneID", intSceneID);
        mobjDataReader = objCommand.ExecuteReader();
    }

    /// <summary>
    /// 读取下一条记录
    /// </summary>
    public bool ReadNext()
    {
        int intOrdinal = 0;
        // Returns false once rows run out, leaving the fields at the last row read; each column is
        // looked up by name.
        if (mobjDataReader.Read())
        {
            intOrdinal = mobjDataReader.GetOrdinal("SceneID");
            mintSceneID = mobjDataReader.GetInt32(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("DataBlockID");
            mintDataBlockID = mobjDataReader.GetInt32(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("Left");
            mdblLeft = mobjDataReader.GetDouble(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("Top");
            mdblTop = mobjDataReader.GetDouble(intOrdinal);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 关闭reader
    /// </summary>
    public void CloseReader()
    {
        // Skips the close when the reader is already closed, as it is after DoGetDataRowCount.
        if (!mobjDataReader.IsClosed)
        {
            mobjDataReader.Close();
        }
    }

    /// <summary>
    /// 取得指定场景的数据块数量
    /// </summary>
    public int DoGetDataRowCount(int intSceneID)
    {
        int intRowCount = 0;
        int intOrdinal = 0;
        // COUNT(*) always yields one row, so the result is 0 for a scene with no blocks and 3 for
        // a scene holding three.
        string strSQLCommandText = "SELECT COUNT(*) AS DataRowCount FROM AT_SceneDataBlock WHERE SceneID=@SceneID";
        SQLiteCommand command = new SQLiteCommand(App.Connection);
        command.CommandText = strSQLCommandText;
        command.Parameters.AddWithValue("@SceneID", intSceneID);
        mobjDataReader = command.ExecuteReader();

        if (mobjDataReader.Read())
        {
            intOrdinal = mobjDataReader.GetOrdinal("DataRowCount");
            intRowCount = mobjDataReader.GetInt32(intOrdinal);
        }
        // Closed before returning, so this call leaves the shared reader unusable by ReadNext.
        mobjDataReader.Close();

        return intRowCount;
    }

    /// <summary>
    /// 删除指定场景的数据块
    /// </summary>
    public int DoDeleteBySceneID(int intSceneID)
    {
        string strSQLCommandText = "DELETE FROM AT_SceneDataBlock WHERE SceneID=@SceneID";
        SQLiteCommand objCommand = new SQLiteCommand(App.Connection);
        objCommand.CommandText = strSQLCommandText;
        objCommand.Parameters.AddWithValue("@SceneID", intSceneID);
        // Returns how many placements were removed, 0 if the scene had none.
        return objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// 删除所有场景中指定的数据块
    /// </summary>
    public int DeleteByDataBlockID(int intDataBlockID)
    {
        // Removes the block from every scene it is placed in and returns the number of rows
        // removed.
        string strSQLCommandText = "DELETE FROM AT_SceneDataBlock WHERE DataBlockID=@DataBlockID";
        SQLiteCommand objCommand = new SQLiteCommand(App.Connection);
        objCommand.CommandText = strSQLCommandText;
        objCommand.Parameters.AddWithValue("@DataBlockID", intDataBlockID);
        return objCommand.ExecuteNonQuery();
    }
}
}
