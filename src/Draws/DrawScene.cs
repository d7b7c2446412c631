/*
 * Holds one scene's settings in memory and moves them between those fields and a SQLite database
 * through App.Connection. To read, a caller opens a query into the shared reader field with
 * OpenReader, OpenSceneById or OpenSceneByOrder, calls LoadScene once per row until it returns
 * false, and then calls CloseReader. SaveScene writes the fields back through a data adapter,
 * inserting a row or updating one depending on the new-record flag, and stores the background
 * picture as PNG bytes. GetSceneTable and SaveSceneTable move the whole scene list as a DataTable,
 * while QueryCount, QueryNextId and DeleteSceneRows each run plain statements. All SQL text and
 * column names are looked up through StringTable.kiC3SpZwr3 keys.
 */
using Localization2;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows.Media.Imaging;
using Lorlelor;

namespace Draws
{
    /// <summary>
    /// One instance is one scene record plus a reader cursor. LoadScene refills every column field
    /// from the current row, so one instance can be reused while walking a multi-row query, and
    /// SaveScene reads those same fields back out.
    /// </summary>
    class DrawScene
    {
        #region - Class Variables -

        /// <summary>
        /// Picks the branch SaveScene takes: true adds a new row and inserts it, false loads the
        /// row with sceneId and updates it. Nothing in this class sets it from the database, so a
        /// caller must set it through SetIsNewRecord before saving.
        /// </summary>
        bool isNew = false;
        /// <summary>
        /// Key used by OpenSceneById, by SaveScene's update select and by DeleteSceneRows. For a
        /// new record, SaveScene writes this value into the new row as given, so it has to be set
        /// before saving.
        /// </summary>
        int sceneId;
        int sceneOrder;
        string sceneName;
        string backColor;
        int backMusicId;
        /// <summary>
        /// The three loop flags and noWinner are kept as bools here but stored as integers:
        /// SaveScene writes 1 or 0, and LoadScene treats only 1 as true, so a stored 2 reads back
        /// as false.
        /// </summary>
        bool backMusicLoop;
        int drawSoundId;
        bool drawSoundLoop;
        int rollSoundId;
        bool rollSoundLoop;
        int totalWinners;
        int drawQuantity;
        int customerGroupId;
        int ruleGroupId;
        int printTemplateId;
        int houseGroupId;
        bool noWinner;
        /// <summary>
        /// File name saved in its own column. SaveScene also checks whether it is empty: an empty
        /// name clears backPicture, so the picture column is written as null.
        /// </summary>
        string backPictureFile;
        /// <summary>
        /// Not read by LoadScene or written as a column. SaveScene uses it only to reload
        /// backPicture from disk when both it and backPictureFile are non-empty and the file
        /// exists.
        /// </summary>
        string backPicturePath;
        /// <summary>
        /// Decoded picture. LoadScene fills it from the stored bytes, and SaveScene re-encodes it
        /// to PNG and passes it to the database through a separate parameter.
        /// </summary>
        BitmapImage backPicture;
        /// <summary>
        /// Set by OpenReader, OpenSceneById, OpenSceneByOrder, QueryCount and QueryNextId. Each
        /// call replaces the earlier reader without closing it, so a QueryCount or QueryNextId call
        /// made while scenes are being read ends the scene read.
        /// </summary>
        SQLiteDataReader reader;

        #endregion

        /// <summary>
        /// The strings start as empty rather than null because SaveScene reads
        /// backPictureFile.Length and backPicturePath.Length, which would throw on null for a fresh
        /// instance. Numeric fields start at 0, flags at false, and backPicture at null.
        /// </summary>
        public DrawScene()
        {
            sceneName = "";
            backColor = "";
            backPictureFile = "";
            backPicturePath = "";
        }

        #region - Class Properties -

        public bool IsNewRecord()
        {
            return isNew;
        }

        public void SetIsNewRecord(bool value)
        {
            isNew = value;
        }

        public bool NoWinner
        {
            get
            {
                return noWinner;
            }
            set
            {
                noWinner = value;
            }
        }

        public int SceneID
        {
            get
            {
                return sceneId;
            }
            set
            {
                sceneId = value;
            }
        }

        public int SceneOrder
        {
            get
            {
                return sceneOrder;
            }
            set
            {
                sceneOrder = value;
            }
        }

        public string SceneName
        {
            get
            {
                return sceneName;
            }
            set
            {
                sceneName = value;
            }
        }

        public string BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        public int DrawSoundID
        {
            get
            {
                return drawSoundId;
            }
            set
            {
                drawSoundId = value;
            }
        }

        public bool DrawSoundLoop
        {
            get
            {
                return drawSoundLoop;
            }
            set
            {
                drawSoundLoop = value;
            }
        }

        public int RollSoundID
        {
            get
            {
                return rollSoundId;
            }
            set
            {
                rollSoundId = value;
            }
        }

        public bool RollSoundLoop
        {
            get
            {
                return rollSoundLoop;
            }
            set
            {
                rollSoundLoop = value;
            }
        }

        public int BackMusicID
        {
            get
            {
                return backMusicId;
            }
            set
            {
                backMusicId = value;
            }
        }

        public bool BackMusicLoop
        {
            get
            {
                return backMusicLoop;
            }
            set
            {
                backMusicLoop = value;
            }
        }

        /// <summary>
        /// A picture set here is what SaveScene stores, unless SaveScene first replaces it from
        /// backPicturePath or clears it because backPictureFile is empty.
        /// </summary>
        public BitmapImage BackPicture
        {
            get
            {
                return backPicture;
            }
            set
            {
                backPicture = value;
            }
        }

        public int TotalWinners
        {
            get
            {
                return totalWinners;
            }
            set
            {
                totalWinners = value;
            }
        }

        public int DrawQuantity
        {
            get
            {
                return drawQuantity;
            }
            set
            {
                drawQuantity = value;
            }
        }

        public int CustomerGroupID
        {
            get
            {
                return customerGroupId;
            }
            set
            {
                customerGroupId = value;
            }
        }

        public int HouseGroupID
        {
            get
            {
                return houseGroupId;
            }
            set
            {
                houseGroupId = value;
            }
        }

        public int RuleGroupID
        {
            get
            {
                return ruleGroupId;
            }
            set
            {
                ruleGroupId = value;
            }
        }

        public int GetPrintTemplateID()
        {
            return printTemplateId;
        }

        public void SetPrintTemplateID(int value)
        {
            printTemplateId = value;
        }

        public string BackPictureFile
        {
            get
            {
                return backPictureFile;
            }
            set
            {
                backPictureFile = value;
            }
        }

        public string GetBackPicturePath()
        {
            return backPicturePath;
        }

        public void SetBackPicturePath(string value)
        {
            backPicturePath = value;
        }
        #endregion

        #region - Class methods -
        /// <summary>
        /// Whatever format the source image had, the bytes returned are a single-frame PNG, so the
        /// picture column always receives PNG data from this class.
        /// </summary>
        private byte[] ImageToBytes(BitmapImage image)
        {
            MemoryStream stream = new MemoryStream();
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(stream);
            // ToArray returns only the written bytes, not the stream's whole backing array.
            return stream.ToArray();
        }

        /// <summary>
        /// Turns stored picture bytes back into an image for LoadScene. The bytes are used as they
        /// are, with no format check.
        /// </summary>
        private BitmapImage BytesToImage(byte[] data)
        {
            // The stream is not closed after EndInit. The image keeps it as its StreamSource, and
            // with the default cache option WPF may read from it later.
            MemoryStream stream = new MemoryStream(data);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.EndInit();
            return image;
        }

        /// <summary>
        /// Reads a whole file into one array sized from the file length. It opens the file with
        /// FileShare.ReadWrite so a file another process has open for writing can still be read.
        /// </summary>
        public static byte[] ReadAllBytes(string path)
        {
            byte[] buffer;
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                int length;
                // The long length is cast to int, so the buffer size and the read counts below
                // rely on the file fitting in an int.
                length = (int)stream.Length;
                buffer = new byte[length];
                int read;
                int offset;
                offset = 0;
                // Read may return fewer bytes than asked, so the loop keeps going until it returns
                // 0. For a 10-byte file read as 6 and then 4, offset goes 6, 10; the next call
                // asks for 0 bytes, gets 0, and the loop stops.
                while ((read = stream.Read(buffer, offset, length - offset)) > 0)
                {
                    offset += read;
                }
            }
            finally
            {
                // The finally block closes the file even when Read throws, and in that case the
                // exception still propagates to the caller.
                stream.Close();
            }
            return buffer;
        }

        /// <summary>
        /// Moves the shared reader forward one row and copies every column into the fields. It
        /// returns false when no row is left, so a caller loops with while (LoadScene()). It needs
        /// one of the Open methods to have run first, because reader is null until then.
        /// </summary>
        public bool LoadScene()
        {
            int ordinal;
            if (reader.Read())
            {
                // Each column is found by name with GetOrdinal, so the order of columns in the
                // query does not matter. Apart from the picture column, the values are read
                // without a null check, and a null in any of those columns throws.
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(30970));
                sceneId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37742));
                sceneOrder = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37766));
                sceneName = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37788));
                backColor = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37810));
                backMusicId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37836));
                // Stored as an integer: 1 becomes true and any other value becomes false.
                // SaveScene writes the flag back as 1 or 0.
                backMusicLoop = (reader.GetInt32(ordinal) == 1);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37866));
                drawSoundId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37892));
                drawSoundLoop = (reader.GetInt32(ordinal) == 1);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37922));
                rollSoundId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37948));
                rollSoundLoop = (reader.GetInt32(ordinal) == 1);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(37978));
                totalWinners = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(38006));
                drawQuantity = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(3374));
                customerGroupId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(15786));
                houseGroupId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(35996));
                ruleGroupId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(21050));
                printTemplateId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(38034));
                noWinner = (reader.GetInt32(ordinal) == 1);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(38054));
                backPictureFile = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(38088));
                // A null picture column clears backPicture, so reusing one instance across rows
                // does not carry a picture over from an earlier row.
                if ((reader.GetValue(ordinal) != DBNull.Value))
                {
                    byte[] imageData;
                    // A non-null picture value is cast straight to a byte array, so the column is
                    // expected to hold binary data such as SaveScene writes.
                    imageData = (byte[])reader.GetValue(ordinal);
                    backPicture = BytesToImage(imageData);
                }
                else
                {
                    backPicture = null;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        #region GameScene Edit Functions - SQLLite
        // UPDATE SCENE PROPERTIES
        public bool SaveScene()
        {
            // Writes the fields to the database. It first settles backPicture, then uses a select
            // of the table as the adapter's source, fills a DataSet, adds or picks the one row,
            // copies the fields into it, and lets adapter.Update run the insert or update command
            // that fits the row's state. It returns true whenever no exception occurs.
            SQLiteDataAdapter adapter;
            SQLiteParameter pictureParameter;
            string selectSql;
            DataSet dataSet;
            DataTable table;
            DataRow row;

            // With a file name set, an existing file at backPicturePath replaces backPicture. If
            // the path is empty or missing, the current backPicture, for example the one LoadScene
            // decoded, is kept. An empty file name always clears it.
            if (backPictureFile.Length > 0)
            {
                // try to use the image url field to update.
                if (backPicturePath.Length > 0)
                {
                    if (System.IO.File.Exists(backPicturePath))
                    {
                        // Uri(string) needs an absolute path here. A relative path throws
                        // UriFormatException before anything is written.
                        backPicture = new BitmapImage(new Uri(backPicturePath));
                    }
                }
            }
            else
            {
                backPicture = null;
            }

            if (isNew)
            {
                selectSql = StringTable.kiC3SpZwr3(38114);
            }
            else
            {
                // Uses the same query prefix as OpenSceneById, so the row being updated is the one
                // OpenSceneById would read for this sceneId.
                selectSql = StringTable.kiC3SpZwr3(38162) + sceneId.ToString();
            }
            adapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = selectSql });
            // This parameter has no source column, so the adapter does not copy it from the row.
            // The PNG bytes, or null, put into its Value below are what the insert and the update
            // send for the picture.
            pictureParameter = new SQLiteParameter(StringTable.kiC3SpZwr3(38240));

            byte[] pictureData = null;
            if (backPicture != null)
            {
                pictureData = ImageToBytes(backPicture);
            }
            pictureParameter.Value = pictureData;

            // INSERT THE NEW RECORD
            adapter.InsertCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(38268), App.Connection);
            // Each parameter is bound to a row column through its source column name, so
            // adapter.Update copies the row values set further down into the command. The picture
            // is the only value not taken from the row.
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(30950), DbType.Int32, 4, StringTable.kiC3SpZwr3(30970));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39416), DbType.Int32, 4, StringTable.kiC3SpZwr3(37742));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39442), DbType.String, 255, StringTable.kiC3SpZwr3(37766));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39466), DbType.String, 16, StringTable.kiC3SpZwr3(37788));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39490), DbType.String, 255, StringTable.kiC3SpZwr3(38054));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39526), DbType.Int32, 4, StringTable.kiC3SpZwr3(37810));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39554), DbType.Int32, 4, StringTable.kiC3SpZwr3(37836));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39586), DbType.Int32, 4, StringTable.kiC3SpZwr3(37866));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39614), DbType.Int32, 4, StringTable.kiC3SpZwr3(37892));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39646), DbType.Int32, 4, StringTable.kiC3SpZwr3(37922));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39674), DbType.Int32, 4, StringTable.kiC3SpZwr3(37948));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39706), DbType.Int32, 4, StringTable.kiC3SpZwr3(37978));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39736), DbType.Int32, 4, StringTable.kiC3SpZwr3(38006));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(688), DbType.Int32, 4, StringTable.kiC3SpZwr3(3374));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(14582), DbType.Int32, 4, StringTable.kiC3SpZwr3(15786));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(35968), DbType.Int32, 4, StringTable.kiC3SpZwr3(35996));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(21002), DbType.Int32, 4, StringTable.kiC3SpZwr3(21050));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39766), DbType.Int32, 4, StringTable.kiC3SpZwr3(38034));
            // The same picture parameter object is added to both the insert and the update
            // command, so the one Value set above serves whichever command runs.
            adapter.InsertCommand.Parameters.Add(pictureParameter);

            // UPDATE THE EXISTING RECORD
            adapter.UpdateCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(39788), App.Connection);
            // These bindings are the same as the insert command's list. Whatever value one command
            // reads from a column, the other reads the same way.
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(30950), DbType.Int32, 4, StringTable.kiC3SpZwr3(30970));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39416), DbType.Int32, 4, StringTable.kiC3SpZwr3(37742));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39442), DbType.String, 255, StringTable.kiC3SpZwr3(37766));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39466), DbType.String, 16, StringTable.kiC3SpZwr3(37788));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39490), DbType.String, 255, StringTable.kiC3SpZwr3(38054));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39526), DbType.Int32, 4, StringTable.kiC3SpZwr3(37810));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39554), DbType.Int32, 4, StringTable.kiC3SpZwr3(37836));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39586), DbType.Int32, 4, StringTable.kiC3SpZwr3(37866));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39614), DbType.Int32, 4, StringTable.kiC3SpZwr3(37892));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39646), DbType.Int32, 4, StringTable.kiC3SpZwr3(37922));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39674), DbType.Int32, 4, StringTable.kiC3SpZwr3(37948));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39706), DbType.Int32, 4, StringTable.kiC3SpZwr3(37978));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39736), DbType.Int32, 4, StringTable.kiC3SpZwr3(38006));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(688), DbType.Int32, 4, StringTable.kiC3SpZwr3(3374));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(14582), DbType.Int32, 4, StringTable.kiC3SpZwr3(15786));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(35968), DbType.Int32, 4, StringTable.kiC3SpZwr3(35996));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(21002), DbType.Int32, 4, StringTable.kiC3SpZwr3(21050));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39766), DbType.Int32, 4, StringTable.kiC3SpZwr3(38034));
            adapter.UpdateCommand.Parameters.Add(pictureParameter);

            dataSet = new DataSet(StringTable.kiC3SpZwr3(40886));
            // Filling the DataSet gives the adapter a table shaped like the select result, so the
            // new or existing row below has the same columns as the parameter bindings.
            adapter.Fill(dataSet);

            table = dataSet.Tables[0];

            if (isNew)
            {
                // A row added this way is in the Added state, so adapter.Update runs the insert
                // command for it. Only this branch writes sceneId into the row.
                row = table.NewRow();
                table.Rows.Add(row);
                row[StringTable.kiC3SpZwr3(30970)] = sceneId;
            }
            else
            {
                // The existing row is taken as the first row returned for sceneId. If no row
                // matched, Rows[0] throws and nothing is written. Changing its columns below marks
                // it Modified, which makes adapter.Update run the update command.
                row = table.Rows[0];
            }
            row[StringTable.kiC3SpZwr3(37742)] = sceneOrder;
            row[StringTable.kiC3SpZwr3(37766)] = sceneName;
            row[StringTable.kiC3SpZwr3(37788)] = backColor;
            row[StringTable.kiC3SpZwr3(38054)] = backPictureFile;
            row[StringTable.kiC3SpZwr3(37810)] = backMusicId;
            // Bools go in as 1 or 0 to match the integer check in LoadScene.
            row[StringTable.kiC3SpZwr3(37836)] = backMusicLoop ? 1 : 0;
            row[StringTable.kiC3SpZwr3(37866)] = drawSoundId;
            row[StringTable.kiC3SpZwr3(37892)] = drawSoundLoop ? 1 : 0;
            row[StringTable.kiC3SpZwr3(37922)] = rollSoundId;
            row[StringTable.kiC3SpZwr3(37948)] = rollSoundLoop ? 1 : 0;
            row[StringTable.kiC3SpZwr3(37978)] = totalWinners;
            row[StringTable.kiC3SpZwr3(38006)] = drawQuantity;
            row[StringTable.kiC3SpZwr3(3374)] = customerGroupId;
            row[StringTable.kiC3SpZwr3(15786)] = houseGroupId;
            row[StringTable.kiC3SpZwr3(35996)] = ruleGroupId;
            row[StringTable.kiC3SpZwr3(21050)] = printTemplateId;
            row[StringTable.kiC3SpZwr3(38034)] = noWinner ? 1 : 0;

            // Update sends only the rows that changed, which here is the single row. The picture
            // goes along through its parameter, even though the row has no picture column set.
            adapter.Update(dataSet);

            return true;
        }

        // CLEAN UP ANY RESOURCES
        public void CloseReader()
        {
            // reader is null until an Open or Query method has run, so calling this first throws.
            // A reader that QueryCount or QueryNextId has already closed is skipped.
            if (!(reader.IsClosed))
            {
                reader.Close();
            }
        }

        // LOAD THE SCENE PROPERTIES RECORD
        public void OpenReader()
        {
            // Opens a query over the scene table into the shared reader; LoadScene then steps
            // through its rows. It uses the same SQL key as GetSceneTable.
            string sql;
            SQLiteCommand command;
            sql = StringTable.kiC3SpZwr3(40904);
            command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();
        }

        // LOAD THE SCENE PROPERTIES RECORD
        public void OpenSceneById(int id)
        {
            string sql;
            SQLiteCommand command;
            // The id is an int, so its text is only digits and an optional minus sign, and that is
            // added straight onto the query text.
            sql = StringTable.kiC3SpZwr3(38162) + id.ToString();
            command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();
        }

        // LOAD THE SCENE PROPERTIES RECORD
        public void OpenSceneByOrder(int order)
        {
            string sql;
            SQLiteCommand command;
            // Same pattern as OpenSceneById, but this query prefix is followed by an order number.
            // LoadScene then reads whatever rows it returns.
            sql = StringTable.kiC3SpZwr3(40992) + order.ToString();
            command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();
        }

        /// <summary>
        /// Returns the value of one named column from the first row of the query, or 0 when there
        /// is no row or the value is null. It closes its reader before returning, so the shared
        /// reader is closed afterwards.
        /// </summary>
        public int QueryCount()
        {
            int result;
            int ordinal;
            string sql;
            SQLiteCommand command;
            result = 0;
            ordinal = 0;
            sql = StringTable.kiC3SpZwr3(41076);
            command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();

            if (reader.Read())
            {
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(3088));
                if (!(reader.IsDBNull(ordinal)))
                {
                    result = reader.GetInt32(ordinal);
                }
            }

            reader.Close();

            return result;
        }

        /// <summary>
        /// Works like QueryCount with a different query and column. It returns 0 when there is no
        /// row or the value is null, and it also leaves the shared reader closed.
        /// </summary>
        public int QueryNextId()
        {
            int result;
            int ordinal;
            string sql;
            SQLiteCommand command;
            result = 0;
            ordinal = 0;
            sql = StringTable.kiC3SpZwr3(41164);
            command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();

            if (reader.Read())
            {
                ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(41266));
                if (!(reader.IsDBNull(ordinal)))
                {
                    result = reader.GetInt32(ordinal);
                }
            }

            reader.Close();

            return result;
        }

        // DELETE A SCENE FROM THE DATABASE.  
        public int DeleteSceneRows(int id)
        {
            string sql;
            SQLiteCommand command;
            // Runs six statements one after another, each built from its own key plus the id. They
            // are separate commands outside any transaction, so if one throws, the statements
            // before it stay applied and the ones after it do not run.
            sql = StringTable.kiC3SpZwr3(41290) + id.ToString();
            command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            command.ExecuteNonQuery();

            sql = StringTable.kiC3SpZwr3(41362) + id.ToString();
            SQLiteCommand command2;
            command2 = new SQLiteCommand(App.Connection);
            command2.CommandText = sql;
            command2.ExecuteNonQuery();

            sql = StringTable.kiC3SpZwr3(41436) + id.ToString();
            SQLiteCommand command3;
            command3 = new SQLiteCommand(App.Connection);
            command3.CommandText = sql;
            command3.ExecuteNonQuery();

            sql = StringTable.kiC3SpZwr3(34322) + id.ToString();
            SQLiteCommand command4;
            command4 = new SQLiteCommand(App.Connection);
            command4.CommandText = sql;
            command4.ExecuteNonQuery();

            sql = StringTable.kiC3SpZwr3(35110) + id.ToString();
            SQLiteCommand command5;
            command5 = new SQLiteCommand(App.Connection);
            command5.CommandText = sql;
            command5.ExecuteNonQuery();

            sql = StringTable.kiC3SpZwr3(41530) + id.ToString();
            SQLiteCommand command6;
            command6 = new SQLiteCommand(App.Connection);
            command6.CommandText = sql;
            // The return value is the number of rows affected by this last statement only. The
            // counts from the five earlier statements are not returned.
            return command6.ExecuteNonQuery();
        }

        // RETRIEVE ALL SCENE RECORDS
        public DataTable GetSceneTable()
        {
            // Loads every row of the scene query into a new DataTable, using the same SQL key as
            // OpenReader. The table's name matches the one SaveSceneTable sets before saving.
            SQLiteDataAdapter adapter;
            adapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = StringTable.kiC3SpZwr3(40904) });
            DataTable table = new DataTable(StringTable.kiC3SpZwr3(41604));
            adapter.Fill(table);
            return table;
        }

        // RECORD CHANGES TO THE ORDER OF SCENES IN THE LIST.
        public void SaveSceneTable(DataTable table)
        {
            // Saves a whole table of scene rows in one pass: Added rows go through the insert
            // command, Modified rows through the update command, Deleted rows through the delete
            // command, and Unchanged rows are skipped. For example, reordering three scenes by
            // editing their order column sends one update per changed row.
            SQLiteDataAdapter adapter;
            SQLiteTransaction transaction;
            string selectSql;
            selectSql = StringTable.kiC3SpZwr3(38114);
            adapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = selectSql });
            // INSERT NEW
            adapter.InsertCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(41624), App.Connection);
            // These bindings match SaveScene's list without the picture parameter, and this insert
            // uses its own SQL key. Rows saved through this method therefore send no picture
            // value.
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(30950), DbType.Int32, 4, StringTable.kiC3SpZwr3(30970));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39416), DbType.Int32, 4, StringTable.kiC3SpZwr3(37742));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39442), DbType.String, 255, StringTable.kiC3SpZwr3(37766));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39466), DbType.String, 16, StringTable.kiC3SpZwr3(37788));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39490), DbType.String, 255, StringTable.kiC3SpZwr3(38054));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39526), DbType.Int32, 4, StringTable.kiC3SpZwr3(37810));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39554), DbType.Int32, 4, StringTable.kiC3SpZwr3(37836));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39586), DbType.Int32, 4, StringTable.kiC3SpZwr3(37866));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39614), DbType.Int32, 4, StringTable.kiC3SpZwr3(37892));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39646), DbType.Int32, 4, StringTable.kiC3SpZwr3(37922));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39674), DbType.Int32, 4, StringTable.kiC3SpZwr3(37948));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39706), DbType.Int32, 4, StringTable.kiC3SpZwr3(37978));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39736), DbType.Int32, 4, StringTable.kiC3SpZwr3(38006));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(688), DbType.Int32, 4, StringTable.kiC3SpZwr3(3374));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(14582), DbType.Int32, 4, StringTable.kiC3SpZwr3(15786));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(35968), DbType.Int32, 4, StringTable.kiC3SpZwr3(35996));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(21002), DbType.Int32, 4, StringTable.kiC3SpZwr3(21050));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39766), DbType.Int32, 4, StringTable.kiC3SpZwr3(38034));
            adapter.UpdateCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(42718), App.Connection);
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(30950), DbType.Int32, 4, StringTable.kiC3SpZwr3(30970));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39416), DbType.Int32, 4, StringTable.kiC3SpZwr3(37742));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39442), DbType.String, 255, StringTable.kiC3SpZwr3(37766));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39466), DbType.String, 16, StringTable.kiC3SpZwr3(37788));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39490), DbType.String, 255, StringTable.kiC3SpZwr3(38054));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39526), DbType.Int32, 4, StringTable.kiC3SpZwr3(37810));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39554), DbType.Int32, 4, StringTable.kiC3SpZwr3(37836));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39586), DbType.Int32, 4, StringTable.kiC3SpZwr3(37866));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39614), DbType.Int32, 4, StringTable.kiC3SpZwr3(37892));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39646), DbType.Int32, 4, StringTable.kiC3SpZwr3(37922));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39674), DbType.Int32, 4, StringTable.kiC3SpZwr3(37948));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39706), DbType.Int32, 4, StringTable.kiC3SpZwr3(37978));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39736), DbType.Int32, 4, StringTable.kiC3SpZwr3(38006));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(688), DbType.Int32, 4, StringTable.kiC3SpZwr3(3374));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(14582), DbType.Int32, 4, StringTable.kiC3SpZwr3(15786));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(35968), DbType.Int32, 4, StringTable.kiC3SpZwr3(35996));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(21002), DbType.Int32, 4, StringTable.kiC3SpZwr3(21050));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39766), DbType.Int32, 4, StringTable.kiC3SpZwr3(38034));
            // The delete command binds only the id column. A row deleted from the table removes
            // the record whose id that row held.
            adapter.DeleteCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(43764), App.Connection);
            adapter.DeleteCommand.Parameters.Add(StringTable.kiC3SpZwr3(30950), DbType.Int32, 4, StringTable.kiC3SpZwr3(30970));
            // Gives the table the same name GetSceneTable uses for the tables it fills.
            table.TableName = StringTable.kiC3SpZwr3(41604);
            // The transaction groups all row changes into one commit. If Update throws, Commit is
            // skipped and disposing the transaction rolls it back.
            using (transaction = App.Connection.BeginTransaction())
            {
                // With the transaction open, every insert, update and delete for the table commits
                // together or not at all.
                adapter.Update(table);
                transaction.Commit();
            }
        }
        #endregion

        #endregion

    }
}
