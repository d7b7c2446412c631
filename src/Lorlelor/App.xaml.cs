/*
 * Holds the application's shared static state and helper routines, and opens the main window at
 * startup. OnStartup may take a project file from the command line before it shows MainWindow. The
 * database helpers run against the single static Connection, which must be open before any of them
 * is called. DoAlterTables uses DoTableExist and DoColumnExist to add missing columns and tables
 * to the connected database. The remaining helpers format serial numbers, fill placeholders in
 * text, tidy DataTables, read a stored activation license through DecryptString, and name the
 * Windows release.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Management;
using System.Runtime.CompilerServices;
using System.Data.SQLite;
using System.Xml;
using ColumnModels;
using DataBlockStore;

namespace Lorlelor
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public partial class App : Application
    {
        #region Variables

        /// <summary>
        /// Title is used as the expected project-file extension in OnStartup, as the license file
        /// name in DoLoadLicense and as the caption of its warning box. It has no initializer, so
        /// it must be set before those run.
        /// </summary>
        public static string Title;

        public static string Theme = "";

        /// <summary>
        /// Every database helper below builds its command on this one connection, so it must be
        /// open before DoAlterTables or the existence checks are called.
        /// </summary>
        public static SQLiteConnection Connection;

        /// <summary>
        /// OnStartup sets this to the full path of the command-line file, but only when the file
        /// exists and its extension matches Title. Otherwise it stays empty.
        /// </summary>
        public static string ProjectFile = "";

        public static string Password = "";

        public static string PasswordEntered = "";

        public static bool RulesVisible = true;

        public static bool UseHouseData = false;

        public static string KeyColumnFieldNameCustomer = "";

        public static string KeyColumnFieldNameHouse = "";

        public static bool RemoveDuplicateCustomer = false;

        public static bool RemoveDuplicateHouse = false;

        /// <summary>
        /// DoLoadLicense fills this from the decoded EL entry of the license file.
        /// </summary>
        public static string ActivationLicense = "";

        /// <summary>
        /// This takes the current time when the class is first initialized. Nothing in this class
        /// reads it from a file.
        /// </summary>
        public static DateTime ActivationDate = DateTime.Now;

        /// <summary>
        /// DoLoadLicense fills this from the decoded ND entry of the license file.
        /// </summary>
        public static string LicenseHardwareID = "";

        public static bool PrintDirect = false;

        /// <summary>
        /// DoGetColumnFieldName uses this as the prefix for customer column field names, as in
        /// ColumnValue0.
        /// </summary>
        public static string clmPre = "ColumnValue";

        public static string clmcustomerID = "CustomerID";

        // Prefixes of the per-round result and header tables (prefix + scene order). The trailing
        // 0 makes rounds 1 to 9 match the two-digit WinnerNN and WinnerShowNN names that the
        // engine status check and the result delete in MainWindow use.
        public static string Table_Scene = "Winner0";

        public static string Table_Winner = "WinnerShow0";

        public static string KeyColumnFieldNameAbs = "ID";

        #endregion

        #region Events

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LicenseType License()
        {
            // This always reports Trial. The activation fields that DoLoadLicense loads are not
            // consulted.
            return LicenseType.Trial;
        }

        private void OnStartup(object sender, StartupEventArgs e)
        {
            // Only the first argument is considered, and any others are ignored.
            if (e.Args.Length != 0)
            {
                string strFile = e.Args[0];
                if (System.IO.File.Exists(strFile))
                {
                    // The last four characters, upper-cased, are compared with a dot plus Title,
                    // so a match needs Title to be three upper-case characters. With Title "XYZ",
                    // a file ending in .xyz passes.
                    if (strFile.Substring(strFile.Length - 4, 4).ToUpper() == "." + Title)
                    {
                        ProjectFile = strFile;
                    }
                }
            }
                
            // By this point ProjectFile has been set, or left empty, before the main window is
            // created.
            MainWindow objWindow = new MainWindow();
            objWindow.Show();
        }

        #endregion

        #region Events

        /// <summary>
        /// Overwrites the text from the 1-based position intReplaceFrom with strReplace, keeping
        /// the total length when the replacement fits. For "ABCDEF", "xy" and 3, the result is "AB"
        /// + "xy" + "EF" = "ABxyEF".
        /// </summary>
        public static string DoReplaceString(string strText, string strReplace, int intReplaceFrom)
        {
            string strResult = "";

            int intLenText = strText.Length;
            int intLenReplace = strReplace.Length;

            // A start position past the end of the text returns the text unchanged.
            if (intLenText < intReplaceFrom)
            {
                strResult = strText;
            }
            else
            {
                // When the replacement runs past the end, the old tail is dropped and the result
                // grows. For "ABCD", "xyz" and 3, the result is "AB" + "xyz" = "ABxyz".
                if (intReplaceFrom + intLenReplace > intLenText)
                {
                    strResult = strText.Substring(0, intReplaceFrom - 1) + strReplace;
                }
                else
                {
                    // The kept tail starts just after the overwritten span. Its length is
                    // intLenText - intLenReplace - intReplaceFrom + 1, which is 6 - 2 - 3 + 1 = 2
                    // in the "ABCDEF" example.
                    strResult = strText.Substring(0, intReplaceFrom - 1) + strReplace + strText.Substring((intReplaceFrom + intLenReplace) - 1, intLenText - intLenReplace - intReplaceFrom + 1);
                }
            }

            return strResult;
        }

        /// <summary>
        /// Indexes 0 to 19 form four blocks of five, one block for each minimum digit count of 1,
        /// 3, 4 and 5. Within a block the five styles are plain, .00, .00%, $, and $ with .00.
        /// Serial 7 at index 7 gives "007.00%". Any other index returns an empty string.
        /// </summary>
        public static string DoParseSerial(int serial, int formatIndex)
        {
            string resultString = "";

            switch (formatIndex)
            {
                case 0:
                    resultString = "" + serial.ToString("0");
                    break;
                case 1:
                    resultString = "" + serial.ToString("0") + ".00";
                    break;
                case 2:
                    resultString = "" + serial.ToString("0") + ".00%";
                    break;
                case 3:
                    resultString = "$" + serial.ToString("0") + "";
                    break;
                case 4:
                    resultString = "$" + serial.ToString("0") + ".00";
                    break;
                case 5:
                    resultString = "" + serial.ToString("000");
                    break;
                case 6:
                    resultString = "" + serial.ToString("000") + ".00";
                    break;
                case 7:
                    resultString = "" + serial.ToString("000") + ".00%";
                    break;
                case 8:
                    resultString = "$" + serial.ToString("000") + "";
                    break;
                case 9:
                    resultString = "$" + serial.ToString("000") + ".00";
                    break;
                case 10:
                    resultString = "" + serial.ToString("0000");
                    break;
                case 11:
                    resultString = "" + serial.ToString("0000") + ".00";
                    break;
                case 12:
                    resultString = "" + serial.ToString("0000") + ".00%";
                    break;
                case 13:
                    resultString = "$" + serial.ToString("0000") + "";
                    break;
                case 14:
                    resultString = "$" + serial.ToString("0000") + ".00";
                    break;
                case 15:
                    resultString = "" + serial.ToString("00000");
                    break;
                case 16:
                    resultString = "" + serial.ToString("00000") + ".00";
                    break;
                case 17:
                    resultString = "" + serial.ToString("00000") + ".00%";
                    break;
                case 18:
                    resultString = "$" + serial.ToString("00000") + "";
                    break;
                case 19:
                    resultString = "$" + serial.ToString("00000") + ".00";
                    break;
            }

            return resultString;
        }

        public static bool DoTableExist(string tableName)
        {
            // table_info returns one row per column and no rows for a missing table, so HasRows
            // alone shows whether the table exists. The name is placed inside brackets in the SQL
            // text.
            string sql = "PRAGMA table_info([" + tableName + "])";
            SQLiteDataReader reader = new SQLiteCommand(Connection) { CommandText = sql }.ExecuteReader();

            if (reader.HasRows)
            {
                reader.Close();
                reader = null;
                return true;
            }

            reader.Close();
            reader = null;
            return false;
        }

        public static bool DoColumnExist(string tableName, string columnName, string dataType)
        {
            SQLiteCommand cmd = new SQLiteCommand(Connection);
            // The table-valued form of table_info lets both names be passed as parameters. LIMIT 1
            // is enough because only presence matters.
            cmd.CommandText = "SELECT * FROM pragma_table_info(@tableName) WHERE name = @columnName LIMIT 1";
            cmd.Parameters.AddWithValue("@tableName", tableName);
            cmd.Parameters.AddWithValue("@columnName", columnName);
            SQLiteDataReader reader = cmd.ExecuteReader();

            if (reader.HasRows)
            {
                reader.Close();
                reader = null;
                return true;
            }

            reader.Close();
            reader = null;
            return false;
        }

        /// <summary>
        /// Adds whatever columns and tables are missing, checking first at each step, so repeated
        /// runs change nothing further. TicketHouse and Settings are altered without a table check,
        /// so they must already exist.
        /// </summary>
        public static void DoAlterTables()
        {
            string sql = "";

            // The loop stops at the first missing Round_N. Tables are visited from Round_1 upward
            // with no gaps, so a round table after a gap is not reached.
            for (int i = 1; i <= 9999; i++)
            {
                string tableName = "Round_" + i.ToString("0");
                if (!DoTableExist(tableName)) break;

                if (!DoColumnExist(tableName, "DateTimeCreated", "TEXT"))
                {
                    DbCommand cmd = new SQLiteCommand(Connection);
                    cmd.CommandText = "ALTER TABLE [" + tableName + "] ADD COLUMN DateTimeCreated TEXT DEFAULT ''";
                    cmd.ExecuteNonQuery();
                }
            }

            // IsConsolation is seeded from IsWinner only when the column is first added. Later
            // runs find the column and leave its values alone.
            if (!DoColumnExist("TicketHouse", "IsConsolation", "INTEGER"))
            {
                DbCommand cmd1 = new SQLiteCommand(Connection);
                cmd1.CommandText = "ALTER TABLE TicketHouse ADD COLUMN IsConsolation INTEGER DEFAULT 0";
                cmd1.ExecuteNonQuery();

                DbCommand cmd2 = new SQLiteCommand(Connection);
                cmd2.CommandText = "UPDATE TicketHouse SET [IsConsolation] = [IsWinner]";
                cmd2.ExecuteNonQuery();
            }

            // These column upgrades run before the CREATE TABLE steps below. A table that does not
            // exist yet is skipped by the DoTableExist guard, and the same call then creates it
            // with the column already included.
            if (DoTableExist("ColumnConfig") && !DoColumnExist("ColumnConfig", "Visible", "INTEGER"))
            {
                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = "ALTER TABLE ColumnConfig ADD COLUMN Visible BOOLEAN DEFAULT 1";
                cmd.ExecuteNonQuery();
            }

            if (DoTableExist("PrintOption") && !DoColumnExist("PrintOption", "TextSpacing", "INTEGER"))
            {
                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = "ALTER TABLE PrintOption ADD COLUMN TextSpacing INTEGER DEFAULT 20";
                cmd.ExecuteNonQuery();
            }

            if (DoTableExist("PrintOption") && !DoColumnExist("PrintOption", "DrawSoundEnabled", "INTEGER"))
            {
                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = "ALTER TABLE PrintOption ADD COLUMN DrawSoundEnabled INTEGER DEFAULT 1";
                cmd.ExecuteNonQuery();
            }

            if (DoTableExist("PrintOption") && !DoColumnExist("PrintOption", "ReceiptExpireEnabled", "INTEGER"))
            {
                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = "ALTER TABLE PrintOption ADD COLUMN ReceiptExpireEnabled INTEGER DEFAULT 1";
                cmd.ExecuteNonQuery();
            }

            if (!DoColumnExist("Settings", "ColumnCustomerReceiptSpacingEnabled", "INTEGER"))
            {
                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = "ALTER TABLE [Settings] ADD COLUMN ColumnCustomerReceiptSpacingEnabled INTEGER DEFAULT 1";
                cmd.ExecuteNonQuery();
            }

            if (!DoColumnExist("Settings", "ColumngHouseReceiptSpacingEnabled", "INTEGER"))
            {
                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = "ALTER TABLE [Settings] ADD COLUMN ColumngHouseReceiptSpacingEnabled INTEGER DEFAULT 1";
                cmd.ExecuteNonQuery();
            }

            if (!DoTableExist("ColumnConfig"))
            {
                sql = @"CREATE TABLE [ColumnConfig] (
					  [ColumnID] INTEGER,
					  [ColumnName] TEXT,
                      [VerticalEnabled] BOOLEAN,
                      [CustomerColumnEnabled] BOOLEAN,
                      [HouseColumnEnabled] BOOLEAN,
					  [ColumnOrder] INTEGER,
                      [SerialFormat] INT,
                      [Visible] BOOL);";

                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }

            // A newly created PrintOption table has no rows, unlike WinningGalleryPosition below,
            // which is seeded.
            if (!DoTableExist("PrintOption"))
            {
                sql = @"CREATE TABLE [PrintOption] (
				    [Copies] INTEGER,
                    [LeftMargin] REAL,
                    [RightMargin] REAL,
                    [TopMargin] REAL,
                    [BottomMargin] REAL,
                    [TicketHouseNoDrawEnabled] BOOLEAN,
                    [TicketHouseNoPrint] BOOLEAN,
                    [DirectPrintEnabled] BOOLEAN,
                    [PrintSettingEnabled] BOOLEAN,
                    [OverallPreviewEnabled] BOOLEAN,
                    [ReceiptScaleHeightEnabled] BOOLEAN,
                    [LineColor] TEXT,
                    [LineThickness] REAL,
                    [TextSpacing] INTEGER,
                    [ColumnCustomerReceiptSpacingEnabled] BOOLEAN,
                    [ColumngHouseReceiptSpacingEnabled] BOOLEAN,
                    [DrawSoundEnabled] BOOLEAN,
                    [ReceiptExpireEnabled] BOOLEAN);";

                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }

            if (!DoTableExist("Winner"))
            {
                sql = @"CREATE TABLE [Winner] (
					[WinnerPrizeID] INTEGER,
                    [WinnerName] TEXT,
                    [WinnerPrizeName] TEXT,
                    [WinnerImageFile] TEXT)";

                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }

            if (!DoTableExist("WinningGalleryPosition"))
            {
                sql = @"CREATE TABLE [WinningGalleryPosition] (
	                [WinningGalleryPositionID] INTEGER,
                    [WindowTitle] TEXT,
                    [WindowBackgroundColor] TEXT,
                    [WindowWidth] REAL,
                    [WindowHeight] REAL)";

                DbCommand cmd = new SQLiteCommand(Connection);
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                // The gallery table gets its single row with ID 1 only when the table is created
                // here. An existing table keeps whatever rows it has.
                sql = "INSERT INTO WinningGalleryPosition(WinningGalleryPositionID, WindowTitle, WindowBackgroundColor, WindowWidth, WindowHeight)" +
                    " VALUES(1, 'WINNING GALLERY', '#FFFAF8C0', 800, 600)";

                cmd = new SQLiteCommand(Connection);
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds the field name for a configured column: customer columns get the clmPre prefix
        /// and any other column type gets "C", followed by the zero-based position ColumnOrder - 1.
        /// A customer column with ColumnOrder 3 gives "ColumnValue2", and another type with order 1
        /// gives "C0". When no record matches, the result is an empty string.
        /// </summary>
        public static string DoGetColumnFieldName(int columnID)
        {
            string result = "";

            ColumnInfo objColumnConfig = new ColumnInfo();
            objColumnConfig.OpenReaderByKey(columnID);
            if (objColumnConfig.ReadNext())
            {
                result = (objColumnConfig.ColumnType == (int)CustomerHouseColumn.Customer ? clmPre : "C") + (objColumnConfig.ColumnOrder - 1).ToString();
            }
            // The reader is closed whether or not a record was read.
            objColumnConfig.CloseReader();
            objColumnConfig = null;

            return result;
        }

        /// <summary>
        /// Puts a line break after every character, so "AB" becomes A, newline, B, newline. An
        /// empty string gives an empty result.
        /// </summary>
        public static string DoVerticalText(string txtSrc)
        {
            string verticalText = string.Empty;
            for (int i = 0; i < txtSrc.Length; i++)
            {
                verticalText += txtSrc.Substring(i, 1) + Environment.NewLine;
            }

            return verticalText;
        }

        /// <summary>
        /// Returns true when the text holds at least one of the five draw placeholders that the
        /// DoReplace methods below fill in.
        /// </summary>
        public static bool DoWildcardExist(string strText)
        {
            bool result = false;

            if (strText.Contains("#TotalWinners")) result = true;
            if (strText.Contains("#DrawProcessFrom")) result = true;
            if (strText.Contains("#DrawProcessTo")) result = true;
            if (strText.Contains("#DrawQuantity")) result = true;
            if (strText.Contains("#DrawGroupNumber")) result = true;

            return result;
        }

        /// <summary>
        /// Each DoReplace method swaps every occurrence of its placeholder for the decimal value
        /// and returns text without the placeholder unchanged.
        /// </summary>
        public static string DoReplaceTotalWinners(string strText, int intValue)
        {
            return strText.Replace("#TotalWinners", intValue.ToString());
        }

        public static string DoReplaceDrawQuantity(string strText, int intValue)
        {
            return strText.Replace("#DrawQuantity", intValue.ToString());
        }

        public static string DoReplaceDrawProcessFrom(string strText, int intValue)
        {
            // #DrawProcessFrom and #DrawProcessTo share the #DrawProcess start but differ after
            // it, so each replacement touches only its own placeholder.
            return strText.Replace("#DrawProcessFrom", intValue.ToString());
        }

        public static string DoReplaceDrawProcessTo(string strText, int intValue)
        {
            return strText.Replace("#DrawProcessTo", intValue.ToString());
        }

        public static string DoReplaceDrawGroupNumber(string strText, int intValue)
        {
            return strText.Replace("#DrawGroupNumber", intValue.ToString());
        }

        /// <summary>
        /// Trims every non-empty cell in place and removes rows whose cells all convert to empty
        /// strings. A cell holding only spaces counts as non-empty, so its row is kept and that
        /// cell becomes empty after trimming.
        /// </summary>
        public static void DoRemoveBlankRows(ref DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                bool isBlankRow = true;

                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    if (!String.IsNullOrEmpty(dt.Rows[i][j].ToString()))
                    {
                        isBlankRow = false;
                        dt.Rows[i][j] = dt.Rows[i][j].ToString().Trim();
                    }
                }

                if (isBlankRow)
                {
                    // Stepping i back re-checks the position that the next row has just moved
                    // into. Without this, that row would be skipped.
                    dt.Rows.RemoveAt(i); i -= 1;
                }
            }
        }

        /// <summary>
        /// Multiplies each character code by 3 and writes the product as three decimal digits. "A"
        /// (65) becomes "195", so "AB" becomes "195198".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptString(string strData)
        {
            string sOut = "";

            for (int i = 0; i < strData.Length; i++)
            {
                int ascii = char.Parse(strData.Substring(i, 1));
                ascii = ascii * 3;
                string ret = ascii.ToString("000");
                sOut += ret;
            }

            return sOut;
        }

        /// <summary>
        /// Reverses EncryptString by reading the text in three-digit groups and dividing each group
        /// by 3. "195198" gives "AB".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecryptString(string strData)
        {
            string sOut = "";

            for (int i = 0; i < strData.Length; i = i + 3)
            {
                // A trailing group shorter than three digits is ignored.
                if (i + 3 <= strData.Length)
                {
                    int ascii = int.Parse(strData.Substring(i, 3)) / 3;
                    sOut += Convert.ToChar(ascii);
                }
            }

            return sOut;
        }

        /// <summary>
        /// Reads the license store from the user's roaming application data folder: a file named
        /// after Title with an .xls extension, parsed as XML. Each history/data node carries a name
        /// and a value. Values under EL and ND are decoded with DecryptString into
        /// ActivationLicense and LicenseHardwareID, and other names are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DoLoadLicense()
        {
            string fileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Ensures a trailing backslash before the file name is appended.
            if (fileName.Substring(fileName.Length - 1) != @"\") fileName = fileName + @"\";
            fileName = fileName + Title + ".xls";
            // If the file is missing, no license is loaded and no message is shown.
            if (!System.IO.File.Exists(fileName)) return;
            XmlDocument xdoc = new XmlDocument();

            try
            {
                xdoc.Load(fileName);
                foreach (XmlNode node in xdoc.SelectNodes("history/data"))
                {
                    string nodeName = node["name"].InnerText;
                    string nodeValue = node["value"].InnerText;
                    if (nodeName == "EL") ActivationLicense = DecryptString(nodeValue);
                    if (nodeName == "ND") LicenseHardwareID = DecryptString(nodeValue);
                }
            }
            catch (Exception ex)
            {
                // Any load or parse failure is shown as a warning instead of being thrown,
                // including a data node that lacks a name or value child. Values read before the
                // failure stay assigned.
                MessageBox.Show("Error load activation license:" + ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Maps the Windows major and minor version and the server flag from clsComputerInfo to a
        /// product name. Version 6.1 with IsServer 0 gives Windows 7, and with any other IsServer
        /// value gives Windows Server 2008 R2. Major version 10 always gives Windows 10, and any
        /// combination not listed returns an empty string.
        /// </summary>
        public static string GetOSVersion()
        {
            string productName = "";
            if (clsComputerInfo.WinMajorVersion == 5)
            {
                if (clsComputerInfo.WinMinorVersion == 1)
                {
                    productName = "Windows XP";
                }
                else if (clsComputerInfo.WinMinorVersion == 2)
                {
                    if (clsComputerInfo.IsServer == 0)
                    {
                        productName = "Windows XP";
                    }
                    else
                    {
                        productName = "Server 2003 family";
                    }
                }
            }
            else if (clsComputerInfo.WinMajorVersion == 6)
            {
                if (clsComputerInfo.WinMinorVersion == 0)
                {
                    if (clsComputerInfo.IsServer == 0)
                    {
                        productName = "Windows Vista";
                    }
                    else
                    {
                        productName = "Windows Server 2008";
                    }
                }
                else if (clsComputerInfo.WinMinorVersion == 1)
                {
                    if (clsComputerInfo.IsServer == 0)
                    {
                        productName = "Windows 7";
                    }
                    else
                    {
                        productName = "Windows Server 2008 R2";
                    }
                }
                else if (clsComputerInfo.WinMinorVersion == 2)
                {
                    if (clsComputerInfo.IsServer == 0)
                    {
                        productName = "Windows 8";
                    }
                    else
                    {
                        productName = "Windows Server 2012";
                    }
                }
                else if (clsComputerInfo.WinMinorVersion == 3)
                {
                    if (clsComputerInfo.IsServer == 0)
                    {
                        productName = "Windows 8.1";
                    }
                    else
                    {
                        productName = "Windows Server 2012 R2";
                    }
                }
            }
            else if (clsComputerInfo.WinMajorVersion == 10)
            {
                productName = "Windows 10";
            }

            return productName;
        }

        #endregion
    }
}
