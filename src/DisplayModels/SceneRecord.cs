/*
 * Maps rows of the Scene table in SQLite to a mutable in-memory record and writes them back. A
 * caller first runs one of the Query methods, which stores an open data reader in the shared
 * reader field. It then calls LoadFromReader repeatedly to copy one row at a time into the fields,
 * and finally calls CloseReader. SaveScene goes the other way, building a one-row DataSet from the
 * fields and letting a data adapter insert or update it, while LoadAllScenesTable and
 * SaveSceneTable move whole tables. Background pictures travel between a file on disk, a WPF
 * BitmapImage and PNG bytes in the BackPictureData column.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Data.SQLite;
using System.Data;
using System.Data.Common;
using System.Windows;
using Lorlelor;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Grid;
namespace DisplayModels {
    /// <summary>
    /// One instance can be reused as a cursor: each successful LoadFromReader call overwrites every
    /// column-backed field with the next row, so values from earlier rows do not survive.
    /// </summary>
    class SceneRecord {
        /// <summary>
        /// Chooses the path in SaveScene: true inserts a new row, false updates the row whose
        /// SceneID equals showSceneId. LoadFromReader never sets it, so a caller must set it before
        /// saving.
        /// </summary>
        bool isNew;
        /// <summary>
        /// Holds the SceneID column, the value that SaveScene matches on when updating.
        /// </summary>
        int showSceneId;
        /// <summary>
        /// Holds the GameID column, not the SceneID column; LoadFromReader and SaveScene both map
        /// it that way.
        /// </summary>
        int sceneId;
        int sceneOrder;
        string sceneName;
        string backColor;
        int backMusicId;
        bool backMusicLoop;
        int showAreaTop;
        int showAreaLeft;
        int showAreaHeight;
        int showAreaWidth;
        int showSpeed;
        bool noWinner;
        /// <summary>
        /// Stored in the row as text; SaveScene uses its emptiness to decide whether the scene
        /// keeps a picture at all.
        /// </summary>
        string backPictureFile;
        /// <summary>
        /// Kept only in memory: LoadFromReader never fills it, and SaveScene reads it to reload the
        /// image from disk.
        /// </summary>
        string backPictureFullPath;
        /// <summary>
        /// Decoded from BackPictureData when loading and re-encoded as PNG when saving.
        /// </summary>
        BitmapImage backPicture;
        /// <summary>
        /// Shared by every Query method, LoadFromReader, CloseReader and QueryMaxOrder; each query
        /// replaces it with a new reader.
        /// </summary>
        SQLiteDataReader reader;

        public bool GetIsNew() { return isNew; }
        public void SetIsNew(bool value) { this.isNew = value; }
        public bool NoWinner { 
            get { return noWinner; }
            set { noWinner = value; }
        }

        public int ShowSpeed { 
            get { return showSpeed; }
            set { showSpeed = value; }
        }

        public int ShowSceneID { 
            get { return showSceneId; }
            set { showSceneId = value; }
        }
        public int SceneID { 
            get { return sceneId; } 
            set { sceneId = value; }
        }
        public int SceneOrder{ 
            get { return sceneOrder; }
            set { sceneOrder = value; }
        }
        public string SceneName { 
            get { return sceneName; }
            set { sceneName = value; }
        }
        public string BackColor { 
            get { return backColor; }
            set { backColor = value; }
        }
        public int BackMusicID{ 
            get { return backMusicId; }
            set { backMusicId = value; }
        }
        public bool BackMusicLoop { 
            get { return backMusicLoop; }
            set { backMusicLoop = value; }
        }
        public int ShowAreaTop { 
            get { return showAreaTop; }
            set { showAreaTop = value; }
        }
        public int ShowAreaLeft { 
            get { return showAreaLeft; }
            set { showAreaLeft = value; }
        }
        public int ShowAreaHeight { 
            get { return showAreaHeight; }
            set { showAreaHeight = value; }
        }
        public int ShowAreaWidth{ 
            get { return showAreaWidth; }
            set { showAreaWidth = value; }
        }
        public BitmapImage BackPicture { 
            get { return backPicture; }
            set { backPicture = value; }
        }
        public string BackPictureFile { 
            get { return backPictureFile; }
            set { backPictureFile = value; }
        }
        public string GetBackPictureFullPath() { return backPictureFullPath; }
        public void SetBackPictureFullPath(string value) { this.backPictureFullPath = value; }

        /// <summary>
        /// Re-encodes the image as PNG whatever format it was loaded from, so the bytes SaveScene
        /// stores in BackPictureData are PNG.
        /// </summary>
        byte[] ImageToBytes(BitmapImage image) {
            MemoryStream stream = new MemoryStream();
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(stream);
            return stream.ToArray();
        }

        /// <summary>
        /// Turns BackPictureData bytes back into an image; the MemoryStream is handed to the image
        /// as its source and is not closed here.
        /// </summary>
        BitmapImage BytesToImage(byte[] data) {
            MemoryStream stream = new MemoryStream(data);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.EndInit();
            return image;
        }

        /// <summary>
        /// Reads a whole file into a new array; FileShare.ReadWrite lets the file be opened while
        /// another process holds it open for writing.
        /// </summary>
        public static byte[] ReadFileBytes(String path) {
            byte[] buffer;
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try {
                int length = (int)fileStream.Length;
                buffer = new byte[length];
                int read, offset = 0;
                // Read may return fewer bytes than asked, so the loop continues from offset. For a
                // 10-byte file, a first read of 10 makes the next call ask for 0 bytes, which
                // returns 0 and ends the loop.
                while ((read = fileStream.Read(buffer, offset, length - offset)) > 0) 
                    offset += read;
            }
            finally { fileStream.Close(); }
            return buffer;
        }

        /// <summary>
        /// Copies the reader's next row into the fields and returns true, or returns false once the
        /// rows are used up, leaving the fields as they were. A Query method must have set reader
        /// first, and since columns are found by name the result must hold all of them, as the
        /// SELECT * queries here do.
        /// </summary>
        public bool LoadFromReader() {
            int ordinal = 0;
            if (reader.Read()) {
                // The SceneID column fills showSceneId (exposed as ShowSceneID), while the GameID
                // column below fills sceneId (exposed as SceneID).
                ordinal = reader.GetOrdinal("SceneID");
                showSceneId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("GameID");
                sceneId= reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("Order");
                sceneOrder= reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("Name");
                sceneName = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal("BackColor");
                backColor = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal("BackMusicID");
                backMusicId = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("BackMusicLoop");
                // Flags are stored as integers and only 1 reads as true, so 0, 2 or -1 all read as
                // false; NoWinner follows the same rule.
                backMusicLoop = (reader.GetInt32(ordinal) == 1 ? true : false);
                ordinal = reader.GetOrdinal("ShowAreaTop");
                showAreaTop = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("ShowAreaLeft");
                showAreaLeft = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("ShowAreaHeight");
                showAreaHeight = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("ShowAreaWidth");
                showAreaWidth = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("NoWinner");
                noWinner= (reader.GetInt32(ordinal) == 1 ? true : false);
                ordinal = reader.GetOrdinal("ShowSpeed");
                showSpeed = reader.GetInt32(ordinal);
                ordinal = reader.GetOrdinal("BackPictureFile");
                backPictureFile = reader.GetString(ordinal);
                ordinal = reader.GetOrdinal("BackPictureData");
                // A NULL picture column clears BackPicture, so a reused record does not keep the
                // picture from an earlier row.
                if (reader.GetValue(ordinal) != DBNull.Value) {
                    // The BLOB arrives as a byte array, which BytesToImage decodes.
                    byte[] data = (byte[])reader.GetValue(ordinal);
                    backPicture = BytesToImage(data);
                }
                else {
                    backPicture = null;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the fields as one Scene row and returns true; any database failure surfaces as an
        /// exception rather than a false result.
        /// </summary>
        public bool SaveScene() {
            // Picture rules: an empty BackPictureFile clears the picture; a non-empty one reloads
            // it from the full path only when that file exists, otherwise the picture already
            // held, for example one read by LoadFromReader, is saved unchanged.
            if (backPictureFile.Length > 0) {
                if (backPictureFullPath.Length > 0 && File.Exists(backPictureFullPath)) {
                    backPicture = new BitmapImage(new Uri(backPictureFullPath));
                }
            }
            else {
                backPicture = null;
            }
            string sql = "";
            if (isNew) {
                // WHERE 0=1 matches nothing, so Fill yields an empty table that still has the
                // Scene columns, which NewRow needs.
                sql = "SELECT * FROM Scene WHERE 0=1";
            }
            else {
                // For an existing scene the row is fetched by showSceneId; if none matches,
                // table.Rows[0] below throws.
                sql = "SELECT * FROM Scene WHERE SceneID = @SceneID";
            }
            SQLiteCommand command = new SQLiteCommand(sql, App.Connection);
            if (!isNew) command.Parameters.AddWithValue("@SceneID", showSceneId);
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);
            
            // This parameter has no source column, so its value is fixed here from the field
            // instead of coming from the DataRow; the same instance is added to both the insert
            // and the update command.
            SQLiteParameter pictureParameter = new SQLiteParameter("@BackPictureData");
            byte[] pictureData = null;
            if (backPicture != null) {
                pictureData = ImageToBytes(backPicture);
            }
            // With no picture, the value stays null.
            pictureParameter.Value = pictureData;

            // Order is bracketed because ORDER is an SQL keyword. Parameters are matched by name,
            // so the order in which they are added need not follow the column list.
            adapter.InsertCommand = new SQLiteCommand("INSERT INTO Scene(SceneID,GameID,[Order],[Name],[BackColor],BackMusicID,BackMusicLoop,ShowAreaTop,ShowAreaLeft,ShowAreaHeight,ShowAreaWidth,BackPictureFile,NoWinner,ShowSpeed,BackPictureData) VALUES(@SceneID,@GameID,@Order,@Name,@BackColor,@BackMusicID,@BackMusicLoop,@ShowAreaTop,@ShowAreaLeft,@ShowAreaHeight,@ShowAreaWidth,@BackPictureFile,@NoWinner,@ShowSpeed,@BackPictureData)", App.Connection);
            // Each Add names the DataRow column whose value the adapter copies in when it runs the
            // command.
            adapter.InsertCommand.Parameters.Add("@SceneID", DbType.Int32, 4, "SceneID");
            adapter.InsertCommand.Parameters.Add("@GameID", DbType.Int32, 4, "GameID");
            adapter.InsertCommand.Parameters.Add("@Order", DbType.Int32, 4, "Order");
            adapter.InsertCommand.Parameters.Add("@Name", DbType.String, 255, "Name");
            adapter.InsertCommand.Parameters.Add("@BackColor", DbType.String, 16, "BackColor");
            adapter.InsertCommand.Parameters.Add("@BackPictureFile", DbType.String, 255, "BackPictureFile");
            adapter.InsertCommand.Parameters.Add("@BackMusicID", DbType.Int32, 4, "BackMusicID");
            adapter.InsertCommand.Parameters.Add("@BackMusicLoop", DbType.Int32, 4, "BackMusicLoop");
            adapter.InsertCommand.Parameters.Add("@ShowAreaTop", DbType.Int32, 4, "ShowAreaTop");
            adapter.InsertCommand.Parameters.Add("@ShowAreaLeft", DbType.Int32, 4, "ShowAreaLeft");
            adapter.InsertCommand.Parameters.Add("@ShowAreaHeight", DbType.Int32, 4, "ShowAreaHeight");
            adapter.InsertCommand.Parameters.Add("@ShowAreaWidth", DbType.Int32, 4, "ShowAreaWidth");
            adapter.InsertCommand.Parameters.Add("@NoWinner", DbType.Int32, 4, "NoWinner");
            adapter.InsertCommand.Parameters.Add("@ShowSpeed", DbType.Int32, 4, "ShowSpeed");
            adapter.InsertCommand.Parameters.Add(pictureParameter);
            adapter.UpdateCommand = new SQLiteCommand("UPDATE Scene SET SceneID = @SceneID,GameID =@GameID,[Order] = @Order,[Name] = @Name,[BackColor] = @BackColor,BackMusicID=@BackMusicID,BackMusicLoop=@BackMusicLoop,ShowAreaTop=@ShowAreaTop,ShowAreaLeft=@ShowAreaLeft,ShowAreaHeight=@ShowAreaHeight,ShowAreaWidth=@ShowAreaWidth,BackPictureFile=@BackPictureFile,NoWinner=@NoWinner,ShowSpeed=@ShowSpeed,BackPictureData=@BackPictureData WHERE SceneID = @Original_SceneID", App.Connection);
            // Original_SceneID and SceneID both read the SceneID column, which SaveScene never
            // changes, so the WHERE clause finds the same row the SELECT loaded.
            adapter.UpdateCommand.Parameters.Add("@Original_SceneID", DbType.Int32, 4, "SceneID");
            adapter.UpdateCommand.Parameters.Add("@SceneID", DbType.Int32, 4, "SceneID");
            adapter.UpdateCommand.Parameters.Add("@GameID", DbType.Int32, 4, "GameID");
            adapter.UpdateCommand.Parameters.Add("@Order", DbType.Int32, 4, "Order");
            adapter.UpdateCommand.Parameters.Add("@Name", DbType.String, 255, "Name");
            adapter.UpdateCommand.Parameters.Add("@BackColor", DbType.String, 16, "BackColor");
            adapter.UpdateCommand.Parameters.Add("@BackPictureFile", DbType.String, 255, "BackPictureFile");
            adapter.UpdateCommand.Parameters.Add("@BackMusicID", DbType.Int32, 4, "BackMusicID");
            adapter.UpdateCommand.Parameters.Add("@BackMusicLoop", DbType.Int32, 4, "BackMusicLoop");
            adapter.UpdateCommand.Parameters.Add("@ShowAreaTop", DbType.Int32, 4, "ShowAreaTop");
            adapter.UpdateCommand.Parameters.Add("@ShowAreaLeft", DbType.Int32, 4, "ShowAreaLeft");
            adapter.UpdateCommand.Parameters.Add("@ShowAreaHeight", DbType.Int32, 4, "ShowAreaHeight");
            adapter.UpdateCommand.Parameters.Add("@ShowAreaWidth", DbType.Int32, 4, "ShowAreaWidth");
            adapter.UpdateCommand.Parameters.Add("@NoWinner", DbType.Int32, 4, "NoWinner");
            adapter.UpdateCommand.Parameters.Add("@ShowSpeed", DbType.Int32, 4, "ShowSpeed");
            adapter.UpdateCommand.Parameters.Add(pictureParameter);
            
            DataSet dataSet = new DataSet("SceneData");
            adapter.Fill(dataSet);
            DataTable table = dataSet.Tables[0];
            DataRow row;
            // Adding a new row marks it Added, so adapter.Update runs the insert command;
            // assigning to a loaded row marks it Modified, so the update command runs instead.
            if (isNew) {
                row = table.NewRow();
                table.Rows.Add(row);
                row["GameID"] = showSceneId;
            }
            else {
                row = table.Rows[0];
            }
            // GameID is written from sceneId on both the insert and the update path.
            row["GameID"] = sceneId;
            row["Order"] = sceneOrder;
            row["Name"] = sceneName;
            row["BackPictureFile"] = backPictureFile;
            row["BackColor"] = backColor;
            row["BackMusicID"] = backMusicId;
            // Booleans go back as 1 or 0, matching the rule in LoadFromReader that only 1 reads as
            // true.
            row["BackMusicLoop"] = (backMusicLoop ? 1 : 0);
            row["ShowAreaTop"] = showAreaTop;
            row["ShowAreaLeft"] = showAreaLeft;
            row["ShowAreaHeight"] = showAreaHeight;
            row["ShowAreaWidth"] = showAreaWidth;
            row["NoWinner"] = (noWinner ? 1 : 0);
            row["ShowSpeed"] = showSpeed;

            // Sends the single changed row to the database through whichever command its row state
            // selects.
            adapter.Update(dataSet);

            return true;
        }

        /// <summary>
        /// Closes the reader left by the last Query call and does nothing if it is already closed;
        /// a Query method must have run first so that reader is set.
        /// </summary>
        public void CloseReader() {
            if (reader.IsClosed == false) {
                reader.Close();
            }
        }

        /// <summary>
        /// Opens a reader on every scene sorted by Order, for LoadFromReader to walk.
        /// </summary>
        public void QueryAllScenes() {
            string sql = "select * from scene order by [Order]";
            SQLiteCommand command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();
        }

        /// <summary>
        /// Opens a reader on the rows whose SceneID column equals the given value.
        /// </summary>
        public void QuerySceneById(int sceneId) {
            string sql = "SELECT * FROM Scene WHERE SceneID = @SceneID";
            SQLiteCommand command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            command.Parameters.AddWithValue("@SceneID", sceneId);
            reader = command.ExecuteReader();
        }

        /// <summary>
        /// Opens a reader on the rows whose GameID column equals the given value, in no stated
        /// order.
        /// </summary>
        public void QueryScenesByGameId(int gameId) {
            string sql = "select * from scene where GameID = @GameID";
            SQLiteCommand command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            command.Parameters.AddWithValue("@GameID", gameId);
            reader = command.ExecuteReader();
        }

        /// <summary>
        /// Also filters on the GameID column, with its argument bound under the name FilterID.
        /// </summary>
        public void QueryScenesByFilterId(int filterId) {
            string sql = "SELECT * FROM Scene WHERE GameID = @FilterID";
            SQLiteCommand command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            command.Parameters.AddWithValue("@FilterID", filterId);
            reader = command.ExecuteReader();
        }

        /// <summary>
        /// Returns the highest Order value: orders 1, 3 and 7 give 7, and an empty table gives 0
        /// because MAX then returns a single NULL row. It uses and closes the shared reader, so
        /// calling it while a Query result is still being read with LoadFromReader ends that
        /// reading.
        /// </summary>
        public int QueryMaxOrder() {
            int result=0;
            int ordinal=0;
            string sql = "select max([order]) as [order] from scene";
            SQLiteCommand command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();
            if (reader.Read()) {
                // The alias in the SQL is what lets the result column be found by name here.
                ordinal = reader.GetOrdinal("order");
                if (!(reader.IsDBNull(ordinal))) {
                    result = reader.GetInt32(ordinal);
                }
            }
            reader.Close();
            return result;
        }

        /// <summary>
        /// Deletes a scene together with its rows in tResultPlayer and tResult, children first so
        /// the Scene row goes last. Returns only the number of Scene rows removed, 0 when none had
        /// that SceneID.
        /// </summary>
        public int DeleteScene(int sceneId) {
            string sql ;
            sql = "delete from tResultPlayer where SceneID = @SceneID";
            DbCommand playerCommand= new SQLiteCommand(App.Connection);
            playerCommand.CommandText = sql;
            playerCommand.Parameters.Add(new SQLiteParameter("@SceneID", sceneId));
            playerCommand.ExecuteNonQuery();
            sql = "delete from tResult where SceneID = @SceneID";
            DbCommand resultCommand = new SQLiteCommand(App.Connection);
            resultCommand.CommandText = sql;
            resultCommand.Parameters.Add(new SQLiteParameter("@SceneID", sceneId));
            resultCommand.ExecuteNonQuery();
            sql = "delete from Scene where SceneID = @SceneID";
            DbCommand sceneCommand = new SQLiteCommand(App.Connection);
            sceneCommand.CommandText = sql;
            sceneCommand.Parameters.Add(new SQLiteParameter("@SceneID", sceneId));
            return sceneCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads every scene, picture bytes included, into a table named Scene sorted by Order;
        /// changes made to that table can be written back with SaveSceneTable.
        /// </summary>
        public DataTable LoadAllScenesTable() {
            string sql = "select * from scene order by [Order]";
            SQLiteCommand command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            SQLiteDataAdapter adapter =new SQLiteDataAdapter(command);
            DataTable table = new DataTable("Scene");
            adapter.Fill(table);
            return table;
        }

        /// <summary>
        /// Applies each row's state in the given table: Added rows are inserted, Modified rows
        /// updated and Deleted rows removed by SceneID, while unchanged rows are skipped.
        /// </summary>
        public void SaveSceneTable(DataTable table) {
            // The select only gives the adapter its command; no table is filled from it here.
            string sql = "SELECT * FROM Scene WHERE 0=1";
            SQLiteCommand command = new SQLiteCommand(App.Connection);
            command.CommandText = sql;
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);

            adapter.InsertCommand = new SQLiteCommand("INSERT INTO Scene(SceneID,GameID,[Order],[Name],[BackColor],BackMusicID,BackMusicLoop,ShowAreaTop,ShowAreaLeft,ShowAreaHeight,ShowAreaWidth,BackPictureFile,NoWinner,ShowSpeed,BackPictureData) VALUES(@SceneID,@GameID,@Order,@Name,@BackColor,@BackMusicID,@BackMusicLoop,@ShowAreaTop,@ShowAreaLeft,@ShowAreaHeight,@ShowAreaWidth,@BackPictureFile,@NoWinner,@ShowSpeed,@BackPictureData)", App.Connection);
            adapter.InsertCommand.Parameters.Add("@SceneID", DbType.Int32, 4, "SceneID");
            adapter.InsertCommand.Parameters.Add("@GameID", DbType.Int32, 4, "GameID");
            adapter.InsertCommand.Parameters.Add("@Order", DbType.Int32, 4, "Order");
            adapter.InsertCommand.Parameters.Add("@Name", DbType.String, 255, "Name");
            adapter.InsertCommand.Parameters.Add("@BackColor", DbType.String, 16, "BackColor");
            adapter.InsertCommand.Parameters.Add("@BackPictureFile", DbType.String, 255, "BackPictureFile");
            adapter.InsertCommand.Parameters.Add("@BackMusicID", DbType.Int32, 4, "BackMusicID");
            adapter.InsertCommand.Parameters.Add("@BackMusicLoop", DbType.Int32, 4, "BackMusicLoop");
            adapter.InsertCommand.Parameters.Add("@ShowAreaTop", DbType.Int32, 4, "ShowAreaTop");
            adapter.InsertCommand.Parameters.Add("@ShowAreaLeft", DbType.Int32, 4, "ShowAreaLeft");
            adapter.InsertCommand.Parameters.Add("@ShowAreaHeight", DbType.Int32, 4, "ShowAreaHeight");
            adapter.InsertCommand.Parameters.Add("@ShowAreaWidth", DbType.Int32, 4, "ShowAreaWidth");
            adapter.InsertCommand.Parameters.Add("@NoWinner", DbType.Int32, 4, "NoWinner");
            adapter.InsertCommand.Parameters.Add("@ShowSpeed", DbType.Int32, 4, "ShowSpeed");
            // Picture bytes for inserted rows come from the table's own BackPictureData column,
            // unlike SaveScene, which takes them from the field.
            adapter.InsertCommand.Parameters.Add("@BackPictureData", DbType.Binary, 0, "BackPictureData");
            // The update statement leaves BackPictureData out, so an updated row keeps the picture
            // already stored.
            adapter.UpdateCommand = new SQLiteCommand("UPDATE Scene SET SceneID = @SceneID,GameID =@GameID,[Order] = @Order,[Name] = @Name,[BackColor] = @BackColor,BackMusicID=@BackMusicID,BackMusicLoop=@BackMusicLoop,ShowAreaTop=@ShowAreaTop,ShowAreaLeft=@ShowAreaLeft,ShowAreaHeight=@ShowAreaHeight,ShowAreaWidth=@ShowAreaWidth,BackPictureFile=@BackPictureFile,NoWinner=@NoWinner,ShowSpeed=@ShowSpeed WHERE SceneID = @Original_SceneID", App.Connection);
            adapter.UpdateCommand.Parameters.Add("@Original_SceneID", DbType.Int32, 4, "SceneID");
            adapter.UpdateCommand.Parameters.Add("@SceneID", DbType.Int32, 4, "SceneID");
            adapter.UpdateCommand.Parameters.Add("@GameID", DbType.Int32, 4, "GameID");
            adapter.UpdateCommand.Parameters.Add("@Order", DbType.Int32, 4, "Order");
            adapter.UpdateCommand.Parameters.Add("@Name", DbType.String, 255, "Name");
            adapter.UpdateCommand.Parameters.Add("@BackColor", DbType.String, 16, "BackColor");
            adapter.UpdateCommand.Parameters.Add("@BackPictureFile", DbType.String, 255, "BackPictureFile");
            adapter.UpdateCommand.Parameters.Add("@BackMusicID", DbType.Int32, 4, "BackMusicID");
            adapter.UpdateCommand.Parameters.Add("@BackMusicLoop", DbType.Int32, 4, "BackMusicLoop");
            adapter.UpdateCommand.Parameters.Add("@ShowAreaTop", DbType.Int32, 4, "ShowAreaTop");
            adapter.UpdateCommand.Parameters.Add("@ShowAreaLeft", DbType.Int32, 4, "ShowAreaLeft");
            adapter.UpdateCommand.Parameters.Add("@ShowAreaHeight", DbType.Int32, 4, "ShowAreaHeight");
            adapter.UpdateCommand.Parameters.Add("@ShowAreaWidth", DbType.Int32, 4, "ShowAreaWidth");
            adapter.UpdateCommand.Parameters.Add("@NoWinner", DbType.Int32, 4, "NoWinner");
            adapter.UpdateCommand.Parameters.Add("@ShowSpeed", DbType.Int32, 4, "ShowSpeed");

            // Deleted rows are matched on SceneID alone.
            adapter.DeleteCommand = new SQLiteCommand("DELETE FROM Scene WHERE (SceneID = @Original_SceneID)", App.Connection);
            adapter.DeleteCommand.Parameters.Add("@Original_SceneID", DbType.Int32, 4, "SceneID");

            table.TableName = "Scene";

            // All inserts, updates and deletes from this table are committed together by this
            // transaction. If Update throws, disposing it uncommitted rolls it back.
            using (System.Data.SQLite.SQLiteTransaction transaction = App.Connection.BeginTransaction()) {
                adapter.Update(table);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Starting the strings empty keeps the Length checks in SaveScene and the string columns
        /// written there from meeting null.
        /// </summary>
        public SceneRecord() {
            sceneName = "";
            backColor = "";
            backPictureFile = "";
            backPictureFullPath = "";
        }
    }
}
