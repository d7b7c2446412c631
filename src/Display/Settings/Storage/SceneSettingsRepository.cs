/*
 * Holds one scene's display settings in memory and moves them to and from a SQLite table through
 * the shared App.Connection, keyed by SceneID. Reading takes three steps: QueryById opens a data
 * reader kept in a field, each ReadNextRecord call copies the current row into the fields and
 * returns false once rows run out, and CloseReader or Dispose releases that reader. Writing goes
 * through SaveSettings, which uses the new-record flag to decide between adding a row (sent as an
 * INSERT) and editing the row already stored for SceneID (sent as an UPDATE). DeleteById removes
 * rows by ID on its own and does not use any loaded state. Boolean settings are bound as integers
 * on save and read back as true only when the stored value is 1.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SQLite;
using Lorlelor;

namespace Display.Settings.Storage
{
    /// <summary>
    /// Instances are plain mutable holders: each property reads and writes its backing field
    /// directly, with no validation, so any value the caller sets reaches the database as given.
    /// The field initializers are the values a new record is saved with when the caller changes
    /// nothing.
    /// </summary>
    class SceneSettingsRepository : IDisposable
    {
        /// <summary>
        /// Selects the save path: true makes SaveSettings add a fresh row, and false makes it edit
        /// the row already stored under SceneID. Only SetIsNewRecord changes it, so it stays false
        /// after construction, after ReadNextRecord and after a save.
        /// </summary>
        private bool mIsNew = false;
        public bool GetIsNewRecord()
        {
            return mIsNew;
        }

        /// <summary>
        /// Call with true before SaveSettings to store a scene that has no row yet; with false,
        /// SaveSettings expects a row with this SceneID to exist already.
        /// </summary>
        public void SetIsNewRecord(bool value)
        {
            mIsNew = value;
        }

        /// <summary>
        /// Key of the record. SaveSettings uses it both to find the existing row and as the value
        /// written into it, and ReadNextRecord overwrites it with the stored ID.
        /// </summary>
        private int mSceneID = 0;
        public int SceneID
        {
            get { return mSceneID; }
            set { mSceneID = value; }
        }

        /// <summary>
        /// The property name differs from its column: the value is written to and read from
        /// EnableRoundWinner.
        /// </summary>
        private bool mEnableRoundWinnerShow = false;
        public bool EnableRoundWinnerShow
        {
            get { return mEnableRoundWinnerShow; }
            set { mEnableRoundWinnerShow = value; }
        }

        /// <summary>
        /// Position and size are plain ints with no range check, and all four start at 0.
        /// </summary>
        private int mShowLeft = 0;
        public int ShowLeft
        {
            get { return mShowLeft; }
            set { mShowLeft = value; }
        }

        private int mShowTop = 0;
        public int ShowTop
        {
            get { return mShowTop; }
            set { mShowTop = value; }
        }

        private int mShowWidth = 0;
        public int ShowWidth
        {
            get { return mShowWidth; }
            set { mShowWidth = value; }
        }

        private int mShowHeight = 0;
        public int ShowHeight
        {
            get { return mShowHeight; }
            set { mShowHeight = value; }
        }

        private int mShowMode = 0;
        public int ShowMode
        {
            get { return mShowMode; }
            set { mShowMode = value; }
        }

        private double mAnimationSpeed = 0;
        public double AnimationSpeed
        {
            get { return mAnimationSpeed; }
            set { mAnimationSpeed = value; }
        }

        /// <summary>
        /// Block, column and spacing settings start at 1 rather than 0, so a record saved without
        /// setting them stores 1.
        /// </summary>
        private int mBlockCount = 1;
        public int BlockCount
        {
            get { return mBlockCount; }
            set { mBlockCount = value; }
        }

        private int mBlockSpacing = 1;
        public int BlockSpacing
        {
            get { return mBlockSpacing; }
            set { mBlockSpacing = value; }
        }

        private int mFromColumn = 1;
        public int FromColumn
        {
            get { return mFromColumn; }
            set { mFromColumn = value; }
        }

        private int mToColumn = 1;
        public int ToColumn
        {
            get { return mToColumn; }
            set { mToColumn = value; }
        }

        private int mRowSpacing = 1;
        public int RowSpacing
        {
            get { return mRowSpacing; }
            set { mRowSpacing = value; }
        }

        /// <summary>
        /// Header visibility and round-title visibility both default to true, unlike the other
        /// flags.
        /// </summary>
        private bool mShowColumnHeader = true;
        public bool ShowColumnHeader
        {
            get { return mShowColumnHeader; }
            set { mShowColumnHeader = value; }
        }

        /// <summary>
        /// Colour strings start empty; the insert and update parameters declare a size of 16 for
        /// them.
        /// </summary>
        private string mColumnHeaderColor = "";
        public string ColumnHeaderColor
        {
            get { return mColumnHeaderColor; }
            set { mColumnHeaderColor = value; }
        }

        /// <summary>
        /// Font names default to a fixed face name rather than empty, and all three font-name
        /// fields share that default.
        /// </summary>
        private string mColumnHeaderFontName = "微软雅黑";
        public string ColumnHeaderFontName
        {
            get { return mColumnHeaderFontName; }
            set { mColumnHeaderFontName = value; }
        }

        /// <summary>
        /// Font sizes default to 0, so a new record saved without setting them stores a size of 0.
        /// </summary>
        private double mColumnHeaderFontSize = 0;
        public double ColumnHeaderFontSize
        {
            get { return mColumnHeaderFontSize; }
            set { mColumnHeaderFontSize = value; }
        }

        private bool mColumnHeaderFontBold = false;
        public bool ColumnHeaderFontBold
        {
            get { return mColumnHeaderFontBold; }
            set { mColumnHeaderFontBold = value; }
        }

        private bool mColumnHeaderFontItalic = false;
        public bool ColumnHeaderFontItalic
        {
            get { return mColumnHeaderFontItalic; }
            set { mColumnHeaderFontItalic = value; }
        }

        private string mColumnDataColor = "";
        public string ColumnDataColor
        {
            get { return mColumnDataColor; }
            set { mColumnDataColor = value; }
        }

        private string mColumnDataFontName = "微软雅黑";
        public string ColumnDataFontName
        {
            get { return mColumnDataFontName; }
            set { mColumnDataFontName = value; }
        }

        private double mColumnDataFontSize = 0;
        public double ColumnDataFontSize
        {
            get { return mColumnDataFontSize; }
            set { mColumnDataFontSize = value; }
        }

        private bool mColumnDataFontBold = false;
        public bool ColumnDataFontBold
        {
            get { return mColumnDataFontBold; }
            set { mColumnDataFontBold = value; }
        }

        private bool mColumnDataFontItalic = false;
        public bool ColumnDataFontItalic
        {
            get { return mColumnDataFontItalic; }
            set { mColumnDataFontItalic = value; }
        }

        private bool mShowRoundTitle = true;
        public bool ShowRoundTitle
        {
            get { return mShowRoundTitle; }
            set { mShowRoundTitle = value; }
        }

        /// <summary>
        /// The round title text starts empty and is bound with a size of 255, like the font names.
        /// </summary>
        private string mRoundTitle = "";
        public string RoundTitle
        {
            get { return mRoundTitle; }
            set { mRoundTitle = value; }
        }

        private string mRoundTitleColor = "";
        public string RoundTitleColor
        {
            get { return mRoundTitleColor; }
            set { mRoundTitleColor = value; }
        }

        private string mRoundTitleFontName = "微软雅黑";
        public string RoundTitleFontName
        {
            get { return mRoundTitleFontName; }
            set { mRoundTitleFontName = value; }
        }

        private double mRoundTitleFontSize = 0;
        public double RoundTitleFontSize
        {
            get { return mRoundTitleFontSize; }
            set { mRoundTitleFontSize = value; }
        }

        private bool mRoundTitleFontBold = false;
        public bool RoundTitleFontBold
        {
            get { return mRoundTitleFontBold; }
            set { mRoundTitleFontBold = value; }
        }

        private bool mRoundTitleFontItalic = false;
        public bool RoundTitleFontItalic
        {
            get { return mRoundTitleFontItalic; }
            set { mRoundTitleFontItalic = value; }
        }

        #region SQLite Database
        /// <summary>
        /// Writes the fields through a DataSet and SQLiteDataAdapter rather than running SQL
        /// directly. The adapter loads either no row or the existing one, the fields are copied
        /// into a DataRow, and Update sends an INSERT for an added row or an UPDATE for a changed
        /// one. It returns true whenever it finishes, and database errors surface as exceptions.
        /// Example: with the flag true and SceneID 7, the schema-only query yields an empty table,
        /// a new row receives 7 and the field values, and the insert command runs once.
        /// </summary>
        public bool SaveSettings()
        {
            string sql;
            // WHERE 1 = 2 matches nothing, so Fill still builds the table's columns from the
            // SELECT list but loads no rows, which leaves an empty table for the new row to be
            // added to.
            if (mIsNew)
                sql = "SELECT SceneID,EnableRoundWinner,ShowMode,ShowLeft,ShowTop,ShowWidth,ShowHeight,AnimationSpeed,BlockCount,BlockSpacing,FromColumn,ToColumn,RowSpacing,ShowColumnHeader,ColumnHeaderColor,ColumnHeaderFontName,ColumnHeaderFontSize,ColumnHeaderFontBold,ColumnHeaderFontItalic,ColumnDataColor,ColumnDataFontName,ColumnDataFontSize,ColumnDataFontBold,ColumnDataFontItalic,ShowRoundTitle,RoundTitle,RoundTitleColor,RoundTitleFontName,RoundTitleFontSize,RoundTitleFontBold,RoundTitleFontItalic,BorderColor,BorderWidth,BorderPadding,BorderCornerRadius FROM 题目界面布局表 WHERE 1 = 2";
            else
                sql = "SELECT SceneID,EnableRoundWinner,ShowMode,ShowLeft,ShowTop,ShowWidth,ShowHeight,AnimationSpeed,BlockCount,BlockSpacing,FromColumn,ToColumn,RowSpacing,ShowColumnHeader,ColumnHeaderColor,ColumnHeaderFontName,ColumnHeaderFontSize,ColumnHeaderFontBold,ColumnHeaderFontItalic,ColumnDataColor,ColumnDataFontName,ColumnDataFontSize,ColumnDataFontBold,ColumnDataFontItalic,ShowRoundTitle,RoundTitle,RoundTitleColor,RoundTitleFontName,RoundTitleFontSize,RoundTitleFontBold,RoundTitleFontItalic,BorderColor,BorderWidth,BorderPadding,BorderCornerRadius FROM 题目界面布局表 WHERE SceneID = " + mSceneID.ToString();
            // The select command only drives Fill; Update runs the insert and update commands set
            // up below. SceneID is an int, so the concatenated text is just its digits.
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = sql });
            // Each parameter below names a source column, so at Update time the adapter fills it
            // from the matching column of the row being saved. The parameter source columns must
            // therefore keep matching the column names in the SELECT. Flags are bound with
            // DbType.Int32.
            adapter.InsertCommand = new SQLiteCommand("INSERT INTO 题目界面布局表(SceneID,EnableRoundWinner,ShowMode,ShowLeft,ShowTop,ShowWidth,ShowHeight,AnimationSpeed,BlockCount,BlockSpacing,FromColumn,ToColumn,RowSpacing,ShowColumnHeader,ColumnHeaderColor,ColumnHeaderFontName,ColumnHeaderFontSize,ColumnHeaderFontBold,ColumnHeaderFontItalic,ColumnDataColor,ColumnDataFontName,ColumnDataFontSize,ColumnDataFontBold,ColumnDataFontItalic,ShowRoundTitle,RoundTitle,RoundTitleColor,RoundTitleFontName,RoundTitleFontSize,RoundTitleFontBold,RoundTitleFontItalic,BorderColor,BorderWidth,BorderPadding,BorderCornerRadius) VALUES(@SceneID,@EnableRoundWinner,@ShowMode,@ShowLeft,@ShowTop,@ShowWidth,@ShowHeight,@AnimationSpeed,@BlockCount,@BlockSpacing,@FromColumn,@ToColumn,@RowSpacing,@ShowColumnHeader,@ColumnHeaderColor,@ColumnHeaderFontName,@ColumnHeaderFontSize,@ColumnHeaderFontBold,@ColumnHeaderFontItalic,@ColumnDataColor,@ColumnDataFontName,@ColumnDataFontSize,@ColumnDataFontBold,@ColumnDataFontItalic,@ShowRoundTitle,@RoundTitle,@RoundTitleColor,@RoundTitleFontName,@RoundTitleFontSize,@RoundTitleFontBold,@RoundTitleFontItalic,@BorderColor,@BorderWidth,@BorderPadding,@BorderCornerRadius)", App.Connection);
            adapter.InsertCommand.Parameters.Add("@SceneID", DbType.Int32, 4, "SceneID");
            adapter.InsertCommand.Parameters.Add("@EnableRoundWinner", DbType.Int32, 4, "EnableRoundWinner");
            adapter.InsertCommand.Parameters.Add("@ShowMode", DbType.Int32, 4, "ShowMode");
            adapter.InsertCommand.Parameters.Add("@ShowLeft", DbType.Int32, 4, "ShowLeft");
            adapter.InsertCommand.Parameters.Add("@ShowTop", DbType.Int32, 4, "ShowTop");
            adapter.InsertCommand.Parameters.Add("@ShowWidth", DbType.Int32, 4, "ShowWidth");
            adapter.InsertCommand.Parameters.Add("@ShowHeight", DbType.Int32, 4, "ShowHeight");
            adapter.InsertCommand.Parameters.Add("@AnimationSpeed", DbType.Double, 8, "AnimationSpeed");
            adapter.InsertCommand.Parameters.Add("@BlockCount", DbType.Int32, 4, "BlockCount");
            adapter.InsertCommand.Parameters.Add("@BlockSpacing", DbType.Int32, 4, "BlockSpacing");
            adapter.InsertCommand.Parameters.Add("@FromColumn", DbType.Int32, 4, "FromColumn");
            adapter.InsertCommand.Parameters.Add("@ToColumn", DbType.Int32, 4, "ToColumn");
            adapter.InsertCommand.Parameters.Add("@RowSpacing", DbType.Int32, 4, "RowSpacing");
            adapter.InsertCommand.Parameters.Add("@ShowColumnHeader", DbType.Int32, 4, "ShowColumnHeader");
            adapter.InsertCommand.Parameters.Add("@ColumnHeaderColor", DbType.String, 16, "ColumnHeaderColor");
            adapter.InsertCommand.Parameters.Add("@ColumnHeaderFontName", DbType.String, 255, "ColumnHeaderFontName");
            adapter.InsertCommand.Parameters.Add("@ColumnHeaderFontSize", DbType.Double, 8, "ColumnHeaderFontSize");
            adapter.InsertCommand.Parameters.Add("@ColumnHeaderFontBold", DbType.Int32, 4, "ColumnHeaderFontBold");
            adapter.InsertCommand.Parameters.Add("@ColumnHeaderFontItalic", DbType.Int32, 4, "ColumnHeaderFontItalic");
            adapter.InsertCommand.Parameters.Add("@ColumnDataColor", DbType.String, 16, "ColumnDataColor");
            adapter.InsertCommand.Parameters.Add("@ColumnDataFontName", DbType.String, 255, "ColumnDataFontName");
            adapter.InsertCommand.Parameters.Add("@ColumnDataFontSize", DbType.Double, 8, "ColumnDataFontSize");
            adapter.InsertCommand.Parameters.Add("@ColumnDataFontBold", DbType.Int32, 4, "ColumnDataFontBold");
            adapter.InsertCommand.Parameters.Add("@ColumnDataFontItalic", DbType.Int32, 4, "ColumnDataFontItalic");
            adapter.InsertCommand.Parameters.Add("@ShowRoundTitle", DbType.Int32, 4, "ShowRoundTitle");
            adapter.InsertCommand.Parameters.Add("@RoundTitle", DbType.String, 255, "RoundTitle");
            adapter.InsertCommand.Parameters.Add("@RoundTitleColor", DbType.String, 16, "RoundTitleColor");
            adapter.InsertCommand.Parameters.Add("@RoundTitleFontName", DbType.String, 255, "RoundTitleFontName");
            adapter.InsertCommand.Parameters.Add("@RoundTitleFontSize", DbType.Double, 8, "RoundTitleFontSize");
            adapter.InsertCommand.Parameters.Add("@RoundTitleFontBold", DbType.Int32, 4, "RoundTitleFontBold");
            adapter.InsertCommand.Parameters.Add("@RoundTitleFontItalic", DbType.Int32, 4, "RoundTitleFontItalic");
            adapter.InsertCommand.Parameters.Add("@BorderColor", DbType.String, 16, "BorderColor");
            adapter.InsertCommand.Parameters.Add("@BorderWidth", DbType.Double, 8, "BorderWidth");
            adapter.InsertCommand.Parameters.Add("@BorderPadding", DbType.Double, 8, "BorderPadding");
            adapter.InsertCommand.Parameters.Add("@BorderCornerRadius", DbType.Double, 8, "BorderCornerRadius");
            // The WHERE clause reuses @SceneID, which takes the row's current SceneID. That equals
            // the ID the row was loaded by, because the select filtered on mSceneID and the same
            // value is written back below.
            adapter.UpdateCommand = new SQLiteCommand("UPDATE 题目界面布局表 SET SceneID = @SceneID,EnableRoundWinner = @EnableRoundWinner,ShowMode = @ShowMode,ShowLeft = @ShowLeft,ShowTop = @ShowTop,ShowWidth = @ShowWidth,ShowHeight = @ShowHeight,AnimationSpeed = @AnimationSpeed,BlockCount = @BlockCount,BlockSpacing = @BlockSpacing,FromColumn = @FromColumn,ToColumn = @ToColumn,RowSpacing = @RowSpacing,ShowColumnHeader = @ShowColumnHeader,ColumnHeaderColor = @ColumnHeaderColor,ColumnHeaderFontName = @ColumnHeaderFontName,ColumnHeaderFontSize = @ColumnHeaderFontSize,ColumnHeaderFontBold = @ColumnHeaderFontBold,ColumnHeaderFontItalic = @ColumnHeaderFontItalic,ColumnDataColor = @ColumnDataColor,ColumnDataFontName = @ColumnDataFontName,ColumnDataFontSize = @ColumnDataFontSize,ColumnDataFontBold = @ColumnDataFontBold,ColumnDataFontItalic = @ColumnDataFontItalic,ShowRoundTitle = @ShowRoundTitle,RoundTitle = @RoundTitle,RoundTitleColor = @RoundTitleColor,RoundTitleFontName = @RoundTitleFontName,RoundTitleFontSize = @RoundTitleFontSize,RoundTitleFontBold = @RoundTitleFontBold,RoundTitleFontItalic = @RoundTitleFontItalic,BorderColor = @BorderColor,BorderWidth = @BorderWidth,BorderPadding = @BorderPadding,BorderCornerRadius = @BorderCornerRadius WHERE SceneID = @SceneID", App.Connection);
            adapter.UpdateCommand.Parameters.Add("@SceneID", DbType.Int32, 4, "SceneID");
            adapter.UpdateCommand.Parameters.Add("@EnableRoundWinner", DbType.Int32, 4, "EnableRoundWinner");
            adapter.UpdateCommand.Parameters.Add("@ShowMode", DbType.Int32, 4, "ShowMode");
            adapter.UpdateCommand.Parameters.Add("@ShowLeft", DbType.Int32, 4, "ShowLeft");
            adapter.UpdateCommand.Parameters.Add("@ShowTop", DbType.Int32, 4, "ShowTop");
            adapter.UpdateCommand.Parameters.Add("@ShowWidth", DbType.Int32, 4, "ShowWidth");
            adapter.UpdateCommand.Parameters.Add("@ShowHeight", DbType.Int32, 4, "ShowHeight");
            adapter.UpdateCommand.Parameters.Add("@AnimationSpeed", DbType.Double, 8, "AnimationSpeed");
            adapter.UpdateCommand.Parameters.Add("@BlockCount", DbType.Int32, 4, "BlockCount");
            adapter.UpdateCommand.Parameters.Add("@BlockSpacing", DbType.Int32, 4, "BlockSpacing");
            adapter.UpdateCommand.Parameters.Add("@FromColumn", DbType.Int32, 4, "FromColumn");
            adapter.UpdateCommand.Parameters.Add("@ToColumn", DbType.Int32, 4, "ToColumn");
            adapter.UpdateCommand.Parameters.Add("@RowSpacing", DbType.Int32, 4, "RowSpacing");
            adapter.UpdateCommand.Parameters.Add("@ShowColumnHeader", DbType.Int32, 4, "ShowColumnHeader");
            adapter.UpdateCommand.Parameters.Add("@ColumnHeaderColor", DbType.String, 16, "ColumnHeaderColor");
            adapter.UpdateCommand.Parameters.Add("@ColumnHeaderFontName", DbType.String, 255, "ColumnHeaderFontName");
            adapter.UpdateCommand.Parameters.Add("@ColumnHeaderFontSize", DbType.Double, 8, "ColumnHeaderFontSize");
            adapter.UpdateCommand.Parameters.Add("@ColumnHeaderFontBold", DbType.Int32, 4, "ColumnHeaderFontBold");
            adapter.UpdateCommand.Parameters.Add("@ColumnHeaderFontItalic", DbType.Int32, 4, "ColumnHeaderFontItalic");
            adapter.UpdateCommand.Parameters.Add("@ColumnDataColor", DbType.String, 16, "ColumnDataColor");
            adapter.UpdateCommand.Parameters.Add("@ColumnDataFontName", DbType.String, 255, "ColumnDataFontName");
            adapter.UpdateCommand.Parameters.Add("@ColumnDataFontSize", DbType.Double, 8, "ColumnDataFontSize");
            adapter.UpdateCommand.Parameters.Add("@ColumnDataFontBold", DbType.Int32, 4, "ColumnDataFontBold");
            adapter.UpdateCommand.Parameters.Add("@ColumnDataFontItalic", DbType.Int32, 4, "ColumnDataFontItalic");
            adapter.UpdateCommand.Parameters.Add("@ShowRoundTitle", DbType.Int32, 4, "ShowRoundTitle");
            adapter.UpdateCommand.Parameters.Add("@RoundTitle", DbType.String, 255, "RoundTitle");
            adapter.UpdateCommand.Parameters.Add("@RoundTitleColor", DbType.String, 16, "RoundTitleColor");
            adapter.UpdateCommand.Parameters.Add("@RoundTitleFontName", DbType.String, 255, "RoundTitleFontName");
            adapter.UpdateCommand.Parameters.Add("@RoundTitleFontSize", DbType.Double, 8, "RoundTitleFontSize");
            adapter.UpdateCommand.Parameters.Add("@RoundTitleFontBold", DbType.Int32, 4, "RoundTitleFontBold");
            adapter.UpdateCommand.Parameters.Add("@RoundTitleFontItalic", DbType.Int32, 4, "RoundTitleFontItalic");
            adapter.UpdateCommand.Parameters.Add("@BorderColor", DbType.String, 16, "BorderColor");
            adapter.UpdateCommand.Parameters.Add("@BorderWidth", DbType.Double, 8, "BorderWidth");
            adapter.UpdateCommand.Parameters.Add("@BorderPadding", DbType.Double, 8, "BorderPadding");
            adapter.UpdateCommand.Parameters.Add("@BorderCornerRadius", DbType.Double, 8, "BorderCornerRadius");
            // Fill puts the result into the set's first table, which Tables[0] picks up, and
            // Update(ds) later works on that same table.
            DataSet ds = new DataSet("题目界面布局表");
            adapter.Fill(ds);
            DataTable dt = ds.Tables[0];
            DataRow dr;
            // A new row is added to the table so that its state is Added and Update inserts it.
            // Otherwise the first loaded row is edited, which requires a row with this SceneID to
            // be stored already. If none is stored, Rows[0] throws before anything is written.
            if (mIsNew)
            {
                dr = dt.NewRow();
                dt.Rows.Add(dr);
            }
            else
                dr = dt.Rows[0];

            // Assigning the cells marks an existing row as Modified, which is what makes Update
            // choose the update command. The order of these assignments has no effect.
            dr["SceneID"] = mSceneID;
            dr["EnableRoundWinner"] = mEnableRoundWinnerShow;
            dr["ShowLeft"] = mShowLeft;
            dr["ShowTop"] = mShowTop;
            dr["ShowWidth"] = mShowWidth;
            dr["ShowHeight"] = mShowHeight;
            dr["ShowMode"] = mShowMode;
            dr["AnimationSpeed"] = mAnimationSpeed;
            dr["BlockCount"] = mBlockCount;
            dr["BlockSpacing"] = mBlockSpacing;
            dr["FromColumn"] = mFromColumn;
            dr["ToColumn"] = mToColumn;
            dr["RowSpacing"] = mRowSpacing;
            dr["ShowColumnHeader"] = mShowColumnHeader;
            dr["ColumnHeaderColor"] = mColumnHeaderColor;
            dr["ColumnHeaderFontName"] = mColumnHeaderFontName;
            dr["ColumnHeaderFontSize"] = mColumnHeaderFontSize;
            dr["ColumnHeaderFontItalic"] = mColumnHeaderFontItalic;
            dr["ColumnHeaderFontBold"] = mColumnHeaderFontBold;
            dr["ColumnDataColor"] = mColumnDataColor;
            dr["ColumnDataFontName"] = mColumnDataFontName;
            dr["ColumnDataFontSize"] = mColumnDataFontSize;
            dr["ColumnDataFontBold"] = mColumnDataFontBold;
            dr["ColumnDataFontItalic"] = mColumnDataFontItalic;
            dr["ShowRoundTitle"] = mShowRoundTitle;
            dr["RoundTitle"] = mRoundTitle;
            dr["RoundTitleColor"] = mRoundTitleColor;
            dr["RoundTitleFontName"] = mRoundTitleFontName;
            dr["RoundTitleFontSize"] = mRoundTitleFontSize;
            dr["RoundTitleFontBold"] = mRoundTitleFontBold;
            dr["RoundTitleFontItalic"] = mRoundTitleFontItalic;
            // Update runs the command that matches the row's state. Nothing here resets the
            // new-record flag, so a second save with the flag still true adds another row.
            adapter.Update(ds);
            return true;
        }

        /// <summary>
        /// Reader left open by QueryById and consumed by ReadNextRecord. It stays null until the
        /// first query, so calling ReadNextRecord or CloseReader before QueryById fails with a null
        /// reference.
        /// </summary>
        SQLiteDataReader result;
        /// <summary>
        /// Only starts the query: it executes the SELECT and stores the reader without reading a
        /// row or changing any field. Callers follow it with ReadNextRecord and release the reader
        /// afterwards. The ID is an int concatenated into the text as digits.
        /// </summary>
        public void QueryById(int SceneID)
        {
            string sql;
            sql = "SELECT SceneID,EnableRoundWinner,ShowMode,ShowLeft,ShowTop,ShowWidth,ShowHeight,AnimationSpeed,BlockCount,BlockSpacing,FromColumn,ToColumn,RowSpacing,ShowColumnHeader,ColumnHeaderColor,ColumnHeaderFontName,ColumnHeaderFontSize,ColumnHeaderFontBold,ColumnHeaderFontItalic,ColumnDataColor,ColumnDataFontName,ColumnDataFontSize,ColumnDataFontBold,ColumnDataFontItalic,ShowRoundTitle,RoundTitle,RoundTitleColor,RoundTitleFontName,RoundTitleFontSize,RoundTitleFontBold,RoundTitleFontItalic FROM 题目界面布局表 WHERE SceneID = " + SceneID.ToString();
            SQLiteCommand sqlCommand = new SQLiteCommand(App.Connection);
            sqlCommand.CommandText = sql;
            result = sqlCommand.ExecuteReader();
        }
        /// <summary>
        /// Advances the reader by one row, copies each selected column into its field and returns
        /// true. Once the rows are used up, it returns false and leaves every field as it was.
        /// Columns are looked up by name, so their order in the SELECT does not matter. Example: a
        /// stored row with ShowColumnHeader 1 and RoundTitleFontBold 0 sets those flags to true and
        /// false.
        /// </summary>
        public bool ReadNextRecord()
        {
            int ordinal = 0;

            if (result.Read())
            {
                ordinal = result.GetOrdinal("SceneID");
                // No column is checked for NULL before its typed getter runs, so every selected
                // column needs a stored value of the expected type for the read to succeed.
                mSceneID = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("EnableRoundWinner");
                // Flags count as true only when the stored integer is exactly 1; 0, 2 and -1 all
                // read as false.
                mEnableRoundWinnerShow = (result.GetInt32(ordinal) == 1);

                ordinal = result.GetOrdinal("ShowLeft");
                mShowLeft = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("ShowTop");
                mShowTop = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("ShowWidth");
                mShowWidth = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("ShowHeight");
                mShowHeight = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("ShowMode");
                mShowMode = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("AnimationSpeed");
                // Speed and the font sizes come back through GetDouble, matching the Double
                // parameters they are saved with.
                mAnimationSpeed = result.GetDouble(ordinal);

                ordinal = result.GetOrdinal("BlockCount");
                mBlockCount = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("BlockSpacing");
                mBlockSpacing = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("FromColumn");
                mFromColumn = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("ToColumn");
                mToColumn = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("RowSpacing");
                mRowSpacing = result.GetInt32(ordinal);

                ordinal = result.GetOrdinal("ShowColumnHeader");
                mShowColumnHeader = (result.GetInt32(ordinal) == 1);

                ordinal = result.GetOrdinal("ColumnHeaderColor");
                // Stored strings replace the defaults completely, so an empty stored font name
                // yields an empty name rather than the default face.
                mColumnHeaderColor = result.GetString(ordinal);

                ordinal = result.GetOrdinal("ColumnHeaderFontName");
                mColumnHeaderFontName = result.GetString(ordinal);

                ordinal = result.GetOrdinal("ColumnHeaderFontSize");
                mColumnHeaderFontSize = result.GetDouble(ordinal);

                ordinal = result.GetOrdinal("ColumnHeaderFontBold");
                mColumnHeaderFontBold = (result.GetInt32(ordinal) == 1);

                ordinal = result.GetOrdinal("ColumnHeaderFontItalic");
                mColumnHeaderFontItalic = (result.GetInt32(ordinal) == 1);

                ordinal = result.GetOrdinal("ColumnDataColor");
                mColumnDataColor = result.GetString(ordinal);

                ordinal = result.GetOrdinal("ColumnDataFontName");
                mColumnDataFontName = result.GetString(ordinal);

                ordinal = result.GetOrdinal("ColumnDataFontSize");
                mColumnDataFontSize = result.GetDouble(ordinal);

                ordinal = result.GetOrdinal("ColumnDataFontBold");
                mColumnDataFontBold = (result.GetInt32(ordinal) == 1);

                ordinal = result.GetOrdinal("ColumnDataFontItalic");
                mColumnDataFontItalic = (result.GetInt32(ordinal) == 1);

                ordinal = result.GetOrdinal("ShowRoundTitle");
                mShowRoundTitle = (result.GetInt32(ordinal) == 1);

                ordinal = result.GetOrdinal("RoundTitle");
                mRoundTitle = result.GetString(ordinal);

                ordinal = result.GetOrdinal("RoundTitleColor");
                mRoundTitleColor = result.GetString(ordinal);

                ordinal = result.GetOrdinal("RoundTitleFontName");
                mRoundTitleFontName = result.GetString(ordinal);

                ordinal = result.GetOrdinal("RoundTitleFontSize");
                mRoundTitleFontSize = result.GetDouble(ordinal);

                ordinal = result.GetOrdinal("RoundTitleFontBold");
                mRoundTitleFontBold = (result.GetInt32(ordinal) == 1);

                ordinal = result.GetOrdinal("RoundTitleFontItalic");
                mRoundTitleFontItalic = (result.GetInt32(ordinal) == 1);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes the reader opened by QueryById and skips the call if it is already closed. The
        /// field keeps the reader object, which Dispose later disposes.
        /// </summary>
        public void CloseReader()
        {
            if (!result.IsClosed) result.Close();
        }

        /// <summary>
        /// Removes every row stored under the ID, whatever the fields hold, and returns the number
        /// of rows removed, which is 0 when none matched.
        /// </summary>
        public int DeleteById(int SceneID)
        {
            string sql = "DELETE FROM 题目界面布局表 WHERE SceneID = " + SceneID.ToString();
            return new SQLiteCommand(App.Connection) { CommandText = sql }.ExecuteNonQuery();
        }
        #endregion

        /// <summary>
        /// Releases only the reader and clears the field, so a second Dispose does nothing.
        /// App.Connection is not closed here, and this class never opens it.
        /// </summary>
        public void Dispose()
        {
            if (result != null)
            {
                result.Dispose();
                result = null;
            }
        }

        /// <summary>
        /// The constructor does nothing, so every default comes from the field initializers.
        /// </summary>
        public SceneSettingsRepository()
        {
        }
    }
}
