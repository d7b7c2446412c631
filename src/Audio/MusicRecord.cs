/*
 * Moves music rows between the database reached through App.Connection and files on disk. Reading
 * works as a cursor. OpenAllRecords or OpenById stores a SQLiteDataReader in a field, and each
 * LoadNextRecord call copies the next row into the ID and file name fields. It also writes that
 * row's blob to a temporary file whose path lands in TempPath, and CloseReader ends the cursor.
 * SaveMusic goes the other way: it reads the file at SourcePath into a blob parameter and lets a
 * data adapter insert or update the row, as IsNew selects.
 */
using Lorlelor;
using Localization2;
using DevExpress.XtraPrinting;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using DevExpress.Xpf.DocumentViewer;
using System.Windows.Forms;

namespace Audio
{
    class MusicRecord
    {
        /// <summary>
        /// Chooses the branch in SaveMusic: true adds a new row through the adapter's insert
        /// command, false loads the row for MusicID and updates it.
        /// </summary>
        bool _addNew;

        public bool IsNew
        {
            get { return _addNew; }
            set { _addNew = value; }
        }

        int _musicID;
        string _musicFileName;
        string _musicFullPath;
        /// <summary>
        /// Set by SaveBlobAsFile to where the last loaded blob was written, or emptied by
        /// LoadNextRecord when the blob is NULL.
        /// </summary>
        string _tempFullPath;
        /// <summary>
        /// Shared cursor: set by OpenAllRecords or OpenById, advanced by LoadNextRecord, closed by
        /// CloseReader; it is null until one of the open methods runs.
        /// </summary>
        SQLiteDataReader reader;
        

        public int MusicID
        {
            get { return _musicID; }
            set { _musicID = value; }
        }
    
        public string MusicFileName
        {
            get { return _musicFileName; }
            set { _musicFileName = value; }
        }

        public string SourcePath
        {
            get { return _musicFullPath; }
            set { _musicFullPath = value; }
        }

        public string TempPath
        {
            get { return _tempFullPath; }
            set { _tempFullPath = value; }
        }


        /// <summary>
        /// Paths start empty rather than null, so SaveMusic's length check skips reading a file
        /// when no SourcePath was set.
        /// </summary>
        public MusicRecord()
        {
            _musicFileName = "";
            _musicFullPath = "";
            _tempFullPath = "";
        }

        /// <summary>
        /// Reads a whole file into one array sized from the stream length; FileShare.ReadWrite lets
        /// the file be opened while other handles have it open for writing.
        /// </summary>
        public static byte[] ReadFileBytes (string sPath)
        {
            byte[] data;
            FileStream fs = new FileStream(sPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                int FileSize;
                FileSize = (int)fs.Length;
                data = new byte[FileSize];
                int count;
                int sum = 0;
                // Read may return fewer bytes than asked, so each pass continues at offset sum for
                // the remainder; for a 10000-byte file, a first read of 4096 leads to a request
                // for 5904 at offset 4096. The loop ends when Read returns 0.
                while ((count = fs.Read(data, sum, FileSize - sum)) > 0)
                    sum += count;
            }
            finally
            {
                // Runs even if reading throws, so the handle is released before the exception
                // reaches the caller.
                fs.Close();
            }
            return data;
        }
        /// <summary>
        /// Writes a blob into the system temp folder under the record's file name and records that
        /// path in _tempFullPath. FileMode.Create overwrites, so two records with the same file
        /// name share one temp file and the later load wins.
        /// </summary>
        private void SaveBlobAsFile(byte[] data)
        {
            BinaryWriter bw = null;
             // GetTempPath ends with a directory separator, so plain concatenation yields a file
             // directly in the temp folder.
             _tempFullPath = Path.GetTempPath() + _musicFileName;
            try
            {
                    //Try to write the byes into the file
                    bw = new BinaryWriter(File.Open(_tempFullPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite));
                    bw.Write(data);
            }
            catch
            {
                    // A first file that opened but failed to write is closed before the retry.
                    if (bw != null) bw.Close();
                    // On any failure of the first attempt, a subfolder of the temp folder is
                    // created and the write is retried there once; an exception from this retry is
                    // not caught and reaches LoadNextRecord's caller after the finally block runs.
                    Directory.CreateDirectory(Path.GetTempPath() + StringTable.kiC3SpZwr3(16280));
                    _tempFullPath = Path.GetTempPath() + StringTable.kiC3SpZwr3(16296) + _musicFileName;
                    bw = new BinaryWriter(File.Open(_tempFullPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite));
                    bw.Write(data);

            }
            finally
            {
                //Clear the object; bw is null when both opens failed
                if (bw != null)
                {
                    bw.Close();
                    bw.Dispose();
                }
            }
        }


       

        /// <summary>
        /// Advances the shared reader and copies the current row into the fields; returns false
        /// once rows are exhausted, leaving the fields as they were. One of the open methods must
        /// have run first.
        /// </summary>
        public bool LoadNextRecord()
        {
            int ordinal = 0;
            if (this.reader.Read())
            {
              
                // Columns are looked up by name on every call, so their order in the query does
                // not matter.
                ordinal = this.reader.GetOrdinal(StringTable.kiC3SpZwr3(16314));
                _musicID = this.reader.GetInt32(ordinal);

                ordinal = this.reader.GetOrdinal(StringTable.kiC3SpZwr3(16332));
                _musicFileName = this.reader.GetString(ordinal);

                ordinal = this.reader.GetOrdinal(StringTable.kiC3SpZwr3(16362));

                // A NULL blob writes no file and clears TempPath.
                if (this.reader.GetValue(ordinal) != DBNull.Value)
                {
                    byte[] buf = (byte[])this.reader.GetValue(ordinal);
                    // Sets TempPath as a side effect of loading.
                    SaveBlobAsFile(buf);
                }
                else
                    _tempFullPath = "";
                return true;
            }

             return false;
        }

        /// <summary>
        /// Persists MusicFileName and the bytes of the file at SourcePath through a
        /// SQLiteDataAdapter. The select fills a DataSet, one row is added or changed, and Update
        /// sends the matching insert or update command. Returns true whenever no exception is
        /// thrown.
        /// </summary>
        public bool SaveMusic()
        {
            String sqlGetSelect = ""; //query
            if (_addNew)
            {
                // For new records the select is the same one OpenAllRecords uses; it supplies the
                // table shape and rows for the adapter.
                sqlGetSelect = StringTable.kiC3SpZwr3(16376);
            }
            else
                sqlGetSelect = StringTable.kiC3SpZwr3(16424) + _musicID.ToString();
            SQLiteCommand cmdSelect = new SQLiteCommand();
            cmdSelect.Connection = App.Connection;
            cmdSelect.CommandText = sqlGetSelect;
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmdSelect);


            byte[] bytes = null;
            SQLiteParameter musicParameter = new SQLiteParameter(StringTable.kiC3SpZwr3(16502));
            // With an empty SourcePath no file is read and the parameter's Value stays null.
            if (_musicFullPath.Length > 0)
            {
                bytes = ReadFileBytes(_musicFullPath);
            }
           
            musicParameter.Value = bytes;

            adapter.InsertCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(16518), App.Connection);
            // The four-argument Add binds each parameter to a source column, so its value is taken
            // from the DataRow when Update runs; musicParameter has no source column and keeps the
            // Value set above.
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(16710), DbType.Int32, 4, StringTable.kiC3SpZwr3(16314));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(16730), DbType.String, 255, StringTable.kiC3SpZwr3(16332));
            adapter.InsertCommand.Parameters.Add(musicParameter);

            adapter.UpdateCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(16762), App.Connection);
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(16710), DbType.Int32, 4, StringTable.kiC3SpZwr3(16314));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(16730), DbType.String, 255, StringTable.kiC3SpZwr3(16332));
            adapter.UpdateCommand.Parameters.Add(musicParameter);
            DataSet dataSet = new DataSet(StringTable.kiC3SpZwr3(16936));
            adapter.Fill(dataSet);
            DataTable table = dataSet.Tables[0];
            DataRow row;
            // When IsNew is false the first loaded row is edited; Rows[0] throws
            // IndexOutOfRangeException if no row matched MusicID.
            if (_addNew)
            {
                row = table.NewRow();
                table.Rows.Add(row);
            }
            else
                row = table.Rows[0];

            row[StringTable.kiC3SpZwr3(16332)] = _musicFileName;
          
            // Update runs the insert command for the added row and the update command for a
            // modified one.
            adapter.Update(dataSet);
           
            return true;
        }

        /// <summary>
        /// Checks IsClosed so repeated calls do nothing; it throws if no open method ran first,
        /// since reader is still null.
        /// </summary>
        public void CloseReader()
        {
            if (!this.reader.IsClosed) { this.reader.Close(); }
        }
        /// <summary>
        /// Replaces the reader field without closing any earlier reader, so CloseReader should run
        /// before reopening.
        /// </summary>
        public void OpenAllRecords()
        {
            String sqlGetSelect = StringTable.kiC3SpZwr3(16376);
            SQLiteCommand cmdSelect = new SQLiteCommand(App.Connection);
            cmdSelect.CommandText = sqlGetSelect;
            this.reader = cmdSelect.ExecuteReader();
        }
        /// <summary>
        /// The ID is appended to the command text as its decimal string; the result is read row by
        /// row through LoadNextRecord.
        /// </summary>
        public void OpenById(int musicID)
        {
            String sqlGetSelect = StringTable.kiC3SpZwr3(16424) + musicID.ToString();
            SQLiteCommand cmdSelect = new SQLiteCommand(App.Connection);
            cmdSelect.CommandText = sqlGetSelect;
            this.reader = cmdSelect.ExecuteReader();
        }
        /// <summary>
        /// Returns the affected row count from ExecuteNonQuery; the shared reader is not touched.
        /// </summary>
        public int DeleteById(int musicID)
        {
            string deleteString = StringTable.kiC3SpZwr3(16954) + musicID.ToString();
            DbCommand myCommand = new SQLiteCommand(App.Connection);
            myCommand.CommandText = deleteString;
            // execute the command
            return myCommand.ExecuteNonQuery();
        }
    }
}
