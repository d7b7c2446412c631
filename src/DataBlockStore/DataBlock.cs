/*
 * Maps one row of the SQLite table AT_DataBlock to an in-memory object: each column has a private
 * field and a get/set property, and every command runs on the shared App.Connection. Writing goes
 * through Save, which loads either an empty result or the existing row into a DataSet, copies the
 * fields into it and lets a data adapter send an INSERT or an UPDATE. Reading uses a cursor kept
 * in one field: OpenReader or OpenReaderByBlockId opens it, each ReadRecord call copies the next
 * row into the fields, and CloseReader ends it. ReadMaxId and DeleteById are one-shot queries, and
 * ReadMaxId reuses the same reader field.
 */
using System;
using System.Data.SQLite;
using Lorlelor;

namespace DataBlockStore
{
/// <summary>
/// One instance is both a record and a cursor over the table, so each successful ReadRecord
/// replaces every field with the next row's values, and Save always writes whatever the fields hold
/// at that moment.
/// </summary>
class DataBlock
{
    /// <summary>
    /// Chooses the command Save sends: true inserts a new row, false updates the row matching
    /// mintDataBlockID. It starts false and ReadRecord never sets it, so a record loaded from the
    /// table is saved as an update unless a caller changes it.
    /// </summary>
    private bool mboIsNew;

    /// <summary>
    /// Key of the row. Save writes it as a column value and also concatenates it into the WHERE
    /// clauses of its select and update, so it must be set before Save is called.
    /// </summary>
    private int mintDataBlockID;
    private string mstrDataBlockName;

    private int mintDataRows;
    private int mintRowInterval;

    private string mstrColumnHeaderFontName;
    private double mdblColumnHeaderFontSize;
    /// <summary>
    /// The bold, italic and serial flags are bools here but are bound as Int32 when saved;
    /// ReadRecord turns them back into bools by comparing the stored integer with 1.
    /// </summary>
    private bool mboColumnHeaderFontBold;
    private bool mboColumnHeaderFontItalic;

    private string mstrColumnDataFontName;
    private double mdblColumnDataFontSize;
    private bool mboColumnDataFontBold;
    private bool mboColumnDataFontItalic;

    private bool mboShowSerial;
    private bool mboSerialCenterHorizontal;
    private int mintStartSerial;
    private int mintSerialFormatIndex;
    private string mstrSerialHeader;
    private string mstrSerialHeaderColor;
    private string mstrSerialDataColor;
    private double mdblSerialColumnLeft;

    private string mstrPreviewBackColor;
    private int mintPreviewCustomerGroupID;
    private int mintPreviewHouseGroupID;

    /// <summary>
    /// The single reader shared by OpenReader, OpenReaderByBlockId, ReadRecord, CloseReader and
    /// ReadMaxId; opening a new one replaces the reference held here.
    /// </summary>
    private SQLiteDataReader mobjDataReader;

    /// <summary>
    /// A fresh record has one data row, a row interval of 1, a visible serial starting at 1 and
    /// empty color strings. The font names and SerialHeader stay null, font sizes and
    /// SerialColumnLeft stay 0, and IsNew stays false.
    /// </summary>
    public DataBlock()
    {
        mstrDataBlockName = "";
        mintDataRows = 1;
        mintRowInterval = 1;
        mboShowSerial = true;
        mintStartSerial = 1;
        mstrSerialHeaderColor = "";
        mstrSerialDataColor = "";
        mstrPreviewBackColor = "";
    }

    public bool IsNew
    {
        get { return mboIsNew; }
        set { mboIsNew = value; }
    }
    public int DataBlockID
    {
        get { return mintDataBlockID; }
        set { mintDataBlockID = value; }
    }
    public string DataBlockName
    {
        get { return mstrDataBlockName; }
        set { mstrDataBlockName = value; }
    }

    public int DataRows
    {
        get { return mintDataRows; }
        set { mintDataRows = value; }
    }
    public int RowInterval
    {
        get { return mintRowInterval; }
        set { mintRowInterval = value; }
    }

    public string ColumnHeaderFontName
    {
        get { return mstrColumnHeaderFontName; }
        set { mstrColumnHeaderFontName = value; }
    }
    public double ColumnHeaderFontSize
    {
        get { return mdblColumnHeaderFontSize; }
        set { mdblColumnHeaderFontSize = value; }
    }
    public bool ColumnHeaderFontBold
    {
        get { return mboColumnHeaderFontBold; }
        set { mboColumnHeaderFontBold = value; }
    }
    public bool ColumnHeaderFontItalic
    {
        get { return mboColumnHeaderFontItalic; }
        set { mboColumnHeaderFontItalic = value; }
    }

    public string ColumnDataFontName
    {
        get { return mstrColumnDataFontName; }
        set { mstrColumnDataFontName = value; }
    }
    public double ColumnDataFontSize
    {
        get { return mdblColumnDataFontSize; }
        set { mdblColumnDataFontSize = value; }
    }
    public bool ColumnDataFontBold
    {
        get { return mboColumnDataFontBold; }
        set { mboColumnDataFontBold = value; }
    }
    public bool ColumnDataFontItalic
    {
        get { return mboColumnDataFontItalic; }
        set { mboColumnDataFontItalic = value; }
    }

    public bool ShowSerial
    {
        get { return mboShowSerial; }
        set { mboShowSerial = value; }
    }
    public bool SerialCenterHorizontal
    {
        get { return mboSerialCenterHorizontal; }
        set { mboSerialCenterHorizontal = value; }
    }
    public int StartSerial
    {
        get { return mintStartSerial; }
        set { mintStartSerial = value; }
    }
    public int SerialFormatIndex
    {
        get { return mintSerialFormatIndex; }
        set { mintSerialFormatIndex = value; }
    }  
    public string SerialHeader
    {
        get { return mstrSerialHeader; }
        set { mstrSerialHeader = value; }
    }
    public string SerialHeaderColor
    {
        get { return mstrSerialHeaderColor; }
        set { mstrSerialHeaderColor = value; }
    }
    public string SerialDataColor
    {
        get { return mstrSerialDataColor; }
        set { mstrSerialDataColor = value; }
    }
    public double SerialColumnLeft
    {
        get { return mdblSerialColumnLeft; }
        set { mdblSerialColumnLeft = value; }
    }

    public string PreviewBackColor
    {
        get { return mstrPreviewBackColor; }
        set { mstrPreviewBackColor = value; }
    }
    public int PreviewCustomerGroupID
    {
        get { return mintPreviewCustomerGroupID; }
        set { mintPreviewCustomerGroupID = value; }
    }
    public int PreviewHouseGroupID
    {
        get { return mintPreviewHouseGroupID; }
        set { mintPreviewHouseGroupID = value; }
    }
    
    /// <summary>
    /// Saves the current field values as one row. When IsNew is true a new row is inserted with the
    /// DataBlockID already set, so the caller must pick the ID first, for example ReadMaxId() +
    /// 1. Otherwise the row with that DataBlockID is overwritten. Returns true on every path that
    /// ends without an exception.
    /// </summary>
    public bool Save()
    {
        string strSQLCommandText;
        // The two queries differ only in which rows they return. The condition 0=1 matches no row,
        // so Fill still builds the table's columns from the query but adds no rows, which gives a
        // place to add the new row; the other query fetches the single row that will be changed.
        if (mboIsNew)
        {
            strSQLCommandText = "SELECT * FROM AT_DataBlock WHERE 0=1";
        }
        else
        {
            strSQLCommandText = "SELECT * FROM AT_DataBlock WHERE DataBlockID=" + mintDataBlockID.ToString();
        }
        using SQLiteDataAdapter objDataAdapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = strSQLCommandText });
        // The adapter disposes its insert and update commands, but not a select command it was given.
        using SQLiteCommand objSelectCommand = objDataAdapter.SelectCommand;

        #region Insert命令

        // The VALUES list names no columns, so its 23 parameters must follow the table's own
        // column order; a column added to or moved in AT_DataBlock has to be matched by a
        // parameter at the same position here.
        objDataAdapter.InsertCommand = new SQLiteCommand("INSERT INTO  AT_DataBlock VALUES (" +
                                                                "   @DataBlockID" + 
                                                                " , @DataBlockName" +
                                                                " , @DataRows" +
                                                                " , @RowInterval" +
                                                                " , @ColumnHeaderFontName" +
                                                                " , @ColumnHeaderFontSize" +
                                                                " , @ColumnHeaderFontBold" +
                                                                " , @ColumnHeaderFontItalic" +
                                                                " , @ColumnDataFontName" +
                                                                " , @ColumnDataFontSize" +
                                                                " , @ColumnDataFontBold" +
                                                                " , @ColumnDataFontItalic" +
                                                                " , @ShowSerial" +
                                                                " , @SerialCenterHorizontal" +
                                                                " , @StartSerial" +
                                                                " , @SerialFormatIndex" +
                                                                " , @SerialHeader" +
                                                                " , @SerialHeaderColor" +
                                                                " , @SerialDataColor" +
                                                                " , @SerialColumnLeft" +
                                                                " , @PreviewBackColor" +
                                                                " , @PreviewCustomerGroupID" +
                                                                " , @PreviewHouseGroupID" +
                                                                " )", App.Connection);
        // The last argument of each parameter is a source column name, so when the adapter runs
        // the command it takes each value from that column of the changed DataRow rather than from
        // the fields. Sizes are 4 for Int32, 8 for Double, and 255 or 16 for strings.
        objDataAdapter.InsertCommand.Parameters.Add("@DataBlockID",System.Data.DbType.Int32,4,"DataBlockID");
        objDataAdapter.InsertCommand.Parameters.Add("@DataBlockName", System.Data.DbType.String, 255, "DataBlockName");
        objDataAdapter.InsertCommand.Parameters.Add("@DataRows", System.Data.DbType.Int32, 4, "DataRows");
        objDataAdapter.InsertCommand.Parameters.Add("@RowInterval", System.Data.DbType.Int32, 4, "RowInterval");
        objDataAdapter.InsertCommand.Parameters.Add("@ColumnHeaderFontName", System.Data.DbType.String, 255, "ColumnHeaderFontName");
        objDataAdapter.InsertCommand.Parameters.Add("@ColumnHeaderFontSize", System.Data.DbType.Double, 8, "ColumnHeaderFontSize");
        objDataAdapter.InsertCommand.Parameters.Add("@ColumnHeaderFontBold", System.Data.DbType.Int32, 4, "ColumnHeaderFontBold");
        objDataAdapter.InsertCommand.Parameters.Add("@ColumnHeaderFontItalic", System.Data.DbType.Int32, 4, "ColumnHeaderFontItalic");
        objDataAdapter.InsertCommand.Parameters.Add("@ColumnDataFontName", System.Data.DbType.String, 255, "ColumnDataFontName");
        objDataAdapter.InsertCommand.Parameters.Add("@ColumnDataFontSize", System.Data.DbType.Double, 8, "ColumnDataFontSize");
        objDataAdapter.InsertCommand.Parameters.Add("@ColumnDataFontBold", System.Data.DbType.Int32, 4, "ColumnDataFontBold");
        objDataAdapter.InsertCommand.Parameters.Add("@ColumnDataFontItalic", System.Data.DbType.Int32, 4, "ColumnDataFontItalic");
        objDataAdapter.InsertCommand.Parameters.Add("@ShowSerial", System.Data.DbType.Int32, 4, "ShowSerial");
        objDataAdapter.InsertCommand.Parameters.Add("@SerialCenterHorizontal", System.Data.DbType.Int32, 4, "SerialCenterHorizontal");
        objDataAdapter.InsertCommand.Parameters.Add("@StartSerial", System.Data.DbType.Int32, 4, "StartSerial");
        objDataAdapter.InsertCommand.Parameters.Add("@SerialFormatIndex", System.Data.DbType.Int32, 4, "SerialFormatIndex");
        objDataAdapter.InsertCommand.Parameters.Add("@SerialHeader", System.Data.DbType.String, 255, "SerialHeader");
        objDataAdapter.InsertCommand.Parameters.Add("@SerialHeaderColor", System.Data.DbType.String, 16, "SerialHeaderColor");
        objDataAdapter.InsertCommand.Parameters.Add("@SerialDataColor", System.Data.DbType.String, 16, "SerialDataColor");
        objDataAdapter.InsertCommand.Parameters.Add("@SerialColumnLeft", System.Data.DbType.Double, 8, "SerialColumnLeft");
        objDataAdapter.InsertCommand.Parameters.Add("@PreviewBackColor", System.Data.DbType.String, 16, "PreviewBackColor");
        objDataAdapter.InsertCommand.Parameters.Add("@PreviewCustomerGroupID", System.Data.DbType.Int32, 4, "PreviewCustomerGroupID");
        objDataAdapter.InsertCommand.Parameters.Add("@PreviewHouseGroupID", System.Data.DbType.Int32, 4, "PreviewHouseGroupID");
        #endregion

        #region Update命令
        // SET writes DataBlockID from the row while WHERE uses the ID as it stands when Save runs;
        // both come from mintDataBlockID, so the key does not change. For example, with an ID of 5
        // the command ends in WHERE DataBlockID=5.
        objDataAdapter.UpdateCommand = new SQLiteCommand("UPDATE  AT_DataBlock SET "+
                                                                "   DataBlockName = @DataBlockName" +
                                                                " , DataBlockID = @DataBlockID" +
                                                                " , DataRows = @DataRows" +
                                                                " , RowInterval=@RowInterval" +
                                                                " , ColumnHeaderFontName=@ColumnHeaderFontName" +
                                                                " , ColumnHeaderFontSize=@ColumnHeaderFontSize" +
                                                                " , ColumnHeaderFontBold=@ColumnHeaderFontBold" +
                                                                " , ColumnHeaderFontItalic=@ColumnHeaderFontItalic" +
                                                                " , ColumnDataFontName=@ColumnDataFontName" +
                                                                " , ColumnDataFontSize=@ColumnDataFontSize" +
                                                                " , ColumnDataFontBold=@ColumnDataFontBold" +
                                                                " , ColumnDataFontItalic=@ColumnDataFontItalic" +
                                                                " , ShowSerial=@ShowSerial" +
                                                                " , SerialCenterHorizontal=@SerialCenterHorizontal" +
                                                                " , StartSerial=@StartSerial" +
                                                                " , SerialFormatIndex=@SerialFormatIndex" +
                                                                " , SerialHeader= @SerialHeader"+
                                                                " , SerialHeaderColor= @SerialHeaderColor"+
                                                                " , SerialDataColor= @SerialDataColor"+
                                                                " , SerialColumnLeft= @SerialColumnLeft"+
                                                                " , PreviewBackColor= @PreviewBackColor"+
                                                                " , PreviewCustomerGroupID= @PreviewCustomerGroupID"+
                                                                " , PreviewHouseGroupID= @PreviewHouseGroupID"+
                                                                "  WHERE DataBlockID=" + mintDataBlockID.ToString(), App.Connection);
        // Same mappings as the insert, listed in the order of the SET clause; the update refers to
        // its values by parameter name in SET, not by position as the insert does.
        objDataAdapter.UpdateCommand.Parameters.Add("@DataBlockName", System.Data.DbType.String, 255, "DataBlockName");
        objDataAdapter.UpdateCommand.Parameters.Add("@DataBlockID",System.Data.DbType.Int32,4, "DataBlockID");
        objDataAdapter.UpdateCommand.Parameters.Add("@DataRows", System.Data.DbType.Int32, 4, "DataRows");
        objDataAdapter.UpdateCommand.Parameters.Add("@RowInterval", System.Data.DbType.Int32, 4, "RowInterval");
        objDataAdapter.UpdateCommand.Parameters.Add("@ColumnHeaderFontName", System.Data.DbType.String, 255, "ColumnHeaderFontName");
        objDataAdapter.UpdateCommand.Parameters.Add("@ColumnHeaderFontSize", System.Data.DbType.Double, 8, "ColumnHeaderFontSize");
        objDataAdapter.UpdateCommand.Parameters.Add("@ColumnHeaderFontBold", System.Data.DbType.Int32, 4, "ColumnHeaderFontBold");
        objDataAdapter.UpdateCommand.Parameters.Add("@ColumnHeaderFontItalic", System.Data.DbType.Int32, 4, "ColumnHeaderFontItalic");
        objDataAdapter.UpdateCommand.Parameters.Add("@ColumnDataFontName", System.Data.DbType.String, 255, "ColumnDataFontName");
        objDataAdapter.UpdateCommand.Parameters.Add("@ColumnDataFontSize", System.Data.DbType.Double, 8, "ColumnDataFontSize");
        objDataAdapter.UpdateCommand.Parameters.Add("@ColumnDataFontBold", System.Data.DbType.Int32, 4, "ColumnDataFontBold");
        objDataAdapter.UpdateCommand.Parameters.Add("@ColumnDataFontItalic", System.Data.DbType.Int32, 4, "ColumnDataFontItalic");
        objDataAdapter.UpdateCommand.Parameters.Add("@ShowSerial", System.Data.DbType.Int32, 4, "ShowSerial");
        objDataAdapter.UpdateCommand.Parameters.Add("@SerialCenterHorizontal", System.Data.DbType.Int32, 4, "SerialCenterHorizontal");
        objDataAdapter.UpdateCommand.Parameters.Add("@StartSerial", System.Data.DbType.Int32, 4, "StartSerial");
        objDataAdapter.UpdateCommand.Parameters.Add("@SerialFormatIndex", System.Data.DbType.Int32, 4, "SerialFormatIndex");
        objDataAdapter.UpdateCommand.Parameters.Add("@SerialHeader", System.Data.DbType.String, 255, "SerialHeader");
        objDataAdapter.UpdateCommand.Parameters.Add("@SerialHeaderColor", System.Data.DbType.String, 16, "SerialHeaderColor");
        objDataAdapter.UpdateCommand.Parameters.Add("@SerialDataColor", System.Data.DbType.String, 16, "SerialDataColor");
        objDataAdapter.UpdateCommand.Parameters.Add("@SerialColumnLeft", System.Data.DbType.Double, 8, "SerialColumnLeft");
        objDataAdapter.UpdateCommand.Parameters.Add("@PreviewBackColor", System.Data.DbType.String, 16, "PreviewBackColor");
        objDataAdapter.UpdateCommand.Parameters.Add("@PreviewCustomerGroupID", System.Data.DbType.Int32, 4, "PreviewCustomerGroupID");
        objDataAdapter.UpdateCommand.Parameters.Add("@PreviewHouseGroupID", System.Data.DbType.Int32, 4, "PreviewHouseGroupID");
        #endregion

        System.Data.DataSet ds = new System.Data.DataSet("P_DataBlock");
        // Fill runs the select and creates a table named Table, which is the name Update(ds) looks
        // for later, so Tables[0] is the table the adapter will write back.
        objDataAdapter.Fill(ds);
        System.Data.DataTable dt = ds.Tables[0];
        System.Data.DataRow r;
        // A row created with NewRow and added to the table has the Added state, which is what
        // makes the adapter run InsertCommand for it.
        if (mboIsNew)
        {
            r = dt.NewRow();
            dt.Rows.Add(r);
        }
        else
        {
            // The existing row is taken by position. If no row has mintDataBlockID the table is
            // empty, this index throws, and nothing is written.
            r = dt.Rows[0];
        }
        // Every column is overwritten from the fields, so the saved row always reflects the whole
        // object, not just the properties changed since the last read.
        r["DataBlockID"] = mintDataBlockID;
        r["DataBlockName"] = mstrDataBlockName;
        r["DataRows"] = mintDataRows;
        r["RowInterval"] = mintRowInterval;
        r["ColumnHeaderFontName"] = mstrColumnHeaderFontName;
        r["ColumnHeaderFontSize"] = mdblColumnHeaderFontSize;
        r["ColumnHeaderFontBold"] = mboColumnHeaderFontBold;
        r["ColumnHeaderFontItalic"] = mboColumnHeaderFontItalic;
        r["ColumnDataFontName"] = mstrColumnDataFontName;
        r["ColumnDataFontSize"] = mdblColumnDataFontSize;
        r["ColumnDataFontBold"] = mboColumnDataFontBold;
        r["ColumnDataFontItalic"] = mboColumnDataFontItalic;
        r["ShowSerial"] = mboShowSerial;
        r["SerialCenterHorizontal"] = mboSerialCenterHorizontal;
        r["StartSerial"] = mintStartSerial;
        r["SerialFormatIndex"] = mintSerialFormatIndex;
        r["SerialHeader"] = mstrSerialHeader;
        r["SerialHeaderColor"] = mstrSerialHeaderColor;
        r["SerialDataColor"] = mstrSerialDataColor;
        r["SerialColumnLeft"] = mdblSerialColumnLeft;
        r["PreviewBackColor"] = mstrPreviewBackColor;
        r["PreviewCustomerGroupID"] = mintPreviewCustomerGroupID;
        r["PreviewHouseGroupID"] = mintPreviewHouseGroupID;
        // Update sends each changed row once: an added row through InsertCommand, a modified one
        // through UpdateCommand. A database error here is not caught and leaves Save as an
        // exception.
        objDataAdapter.Update(ds);

        // The result carries no information beyond the lack of an exception, so callers have to
        // catch exceptions to detect a failed save.
        return true;
    }

    /// <summary>
    /// Opens a cursor over all rows, in whatever order SQLite returns them since there is no ORDER
    /// BY. Call ReadRecord in a loop until it returns false, then call CloseReader.
    /// </summary>
    public void OpenReader()
    {
        string strSQLCommandText = "SELECT * FROM AT_DataBlock";
        SQLiteCommand objCommand = new SQLiteCommand(App.Connection);
        objCommand.CommandText = strSQLCommandText;
        mobjDataReader = objCommand.ExecuteReader();
    }

    /// <summary>
    /// Like OpenReader but for one ID. If no row has that ID, the first ReadRecord returns false
    /// and the fields keep their earlier values.
    /// </summary>
    public void OpenReaderByBlockId(int intDataBlockID)
    {
        string strSQLCommandText = "SELECT * FROM AT_DataBlock WHERE DataBlockID=" + intDataBlockID.ToString();
        SQLiteCommand objCommand = new SQLiteCommand(App.Connection);
        objCommand.CommandText = strSQLCommandText;
        mobjDataReader = objCommand.ExecuteReader();
    }

    /// <summary>
    /// Needs a reader opened by OpenReader or OpenReaderByBlockId; before any reader has been
    /// opened the field is null and this call throws.
    /// </summary>
    public bool ReadRecord()
    {
        int intOrdinal = 0;
        // Advances the cursor one row. When no rows are left it returns false and leaves every
        // field unchanged.
        if (mobjDataReader.Read())
        {
            // Columns are found by name, so their position in the table does not matter here,
            // unlike in the insert in Save. No column is tested for NULL before it is read, unlike
            // the one in ReadMaxId.
            intOrdinal = mobjDataReader.GetOrdinal("DataBlockID");
            mintDataBlockID = mobjDataReader.GetInt32(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("DataBlockName");
            mstrDataBlockName = mobjDataReader.GetString(intOrdinal);

            intOrdinal = mobjDataReader.GetOrdinal("DataRows");
            mintDataRows= mobjDataReader.GetInt32(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("RowInterval");
            mintRowInterval= mobjDataReader.GetInt32(intOrdinal);

            intOrdinal = mobjDataReader.GetOrdinal("ColumnHeaderFontName");
            mstrColumnHeaderFontName = mobjDataReader.GetString(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("ColumnHeaderFontSize");
            mdblColumnHeaderFontSize = mobjDataReader.GetDouble(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("ColumnHeaderFontBold");
            // Only the integer 1 counts as true: a stored 0 gives false, and so would 2 or -1.
            mboColumnHeaderFontBold = mobjDataReader.GetInt32(intOrdinal) == 1;
            intOrdinal = mobjDataReader.GetOrdinal("ColumnHeaderFontItalic");
            mboColumnHeaderFontItalic = mobjDataReader.GetInt32(intOrdinal) == 1;

            intOrdinal = mobjDataReader.GetOrdinal("ColumnDataFontName");
            mstrColumnDataFontName = mobjDataReader.GetString(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("ColumnDataFontSize");
            mdblColumnDataFontSize = mobjDataReader.GetDouble(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("ColumnDataFontBold");
            mboColumnDataFontBold = mobjDataReader.GetInt32(intOrdinal) == 1;
            intOrdinal = mobjDataReader.GetOrdinal("ColumnDataFontItalic");
            mboColumnDataFontItalic = mobjDataReader.GetInt32(intOrdinal) == 1;

            intOrdinal = mobjDataReader.GetOrdinal("ShowSerial");
            mboShowSerial = mobjDataReader.GetInt32(intOrdinal) == 1;
            intOrdinal = mobjDataReader.GetOrdinal("SerialCenterHorizontal");
            mboSerialCenterHorizontal = mobjDataReader.GetInt32(intOrdinal) == 1;
            intOrdinal = mobjDataReader.GetOrdinal("StartSerial");
            mintStartSerial= mobjDataReader.GetInt32(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("SerialFormatIndex");
            mintSerialFormatIndex = mobjDataReader.GetInt32(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("SerialHeader");
            mstrSerialHeader= mobjDataReader.GetString(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("SerialHeaderColor");
            mstrSerialHeaderColor= mobjDataReader.GetString(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("SerialDataColor");
            mstrSerialDataColor= mobjDataReader.GetString(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("SerialColumnLeft");
            mdblSerialColumnLeft= mobjDataReader.GetDouble(intOrdinal);

            intOrdinal = mobjDataReader.GetOrdinal("PreviewBackColor");
            mstrPreviewBackColor= mobjDataReader.GetString(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("PreviewCustomerGroupID");
            mintPreviewCustomerGroupID= mobjDataReader.GetInt32(intOrdinal);
            intOrdinal = mobjDataReader.GetOrdinal("PreviewHouseGroupID");
            mintPreviewHouseGroupID= mobjDataReader.GetInt32(intOrdinal);

            // IsNew is not touched, so a caller that saves this record right after reading it gets
            // whatever IsNew already held.
            return true;
        }
        return false;
    }
    /// <summary>
    /// Closes the reader but keeps the reference. Because of the IsClosed check, a second call or a
    /// call after ReadMaxId does nothing, while a call before any reader has been opened throws
    /// since the field is null.
    /// </summary>
    public void CloseReader()
    {
        if (!mobjDataReader.IsClosed)
        {
            mobjDataReader.Close();
        }
    }


    /// <summary>
    /// Returns the highest DataBlockID. It returns 0 when
    /// the table is empty, because MAX gives NULL then. For example, if the stored IDs are 1, 3 and
    /// 7, it returns 7. This method also reuses mobjDataReader, so it must not be called while a
    /// read from OpenReader is still running.
    /// </summary>
    public int ReadMaxId()
    {
        // Stays 0 unless the query returns a non-NULL maximum, which is how the empty-table case
        // ends up as 0.
        int intMaxDataID = 0;
        int intOrdinal = 0;
        string strSQLCommandText = "SELECT MAX(DataBlockID) AS MAXDataBlockID FROM AT_DataBlock";
        SQLiteCommand command = new SQLiteCommand(App.Connection);
        command.CommandText = strSQLCommandText;
        // Replaces the shared reader field, so any cursor opened earlier by OpenReader is no
        // longer reachable through ReadRecord.
        mobjDataReader = command.ExecuteReader();

        if (mobjDataReader.Read())
        {
            intOrdinal = mobjDataReader.GetOrdinal("MAXDataBlockID");
            if (!mobjDataReader.IsDBNull(intOrdinal))
            {
                // MAX is read as Int32, matching how the ID column is bound in Save.
                intMaxDataID = mobjDataReader.GetInt32(intOrdinal);
            }
        }
        // Closing here means a later OpenReader starts with no open query left over, and a later
        // CloseReader finds the reader already closed.
        mobjDataReader.Close();

        return intMaxDataID;
    }

    /// <summary>
    /// Deletes the row for one ID and returns the count from ExecuteNonQuery, so 0 means no row had
    /// that ID and 1 means one row was removed. It does not touch the fields or the shared reader.
    /// </summary>
    public int DeleteById(int intDataBlockID)
    {
        string strSQLCommandText = "DELETE FROM AT_DataBlock WHERE DataBlockID=" + intDataBlockID.ToString();
        System.Data.Common.DbCommand objCommand = new SQLiteCommand(App.Connection);
        objCommand.CommandText = strSQLCommandText;
        return objCommand.ExecuteNonQuery();
    }
}
}
