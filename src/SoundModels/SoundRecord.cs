/*
 * Moves sounds between the SOUNDS table and disk. OpenAllReader or OpenReaderById stores a reader
 * in a field, and it must be opened before LoadNextRow or CloseReader, which throw on the null it
 * starts as. Each LoadNextRow copies ID and NAME into fields and writes the FILE blob to a temp
 * file whose path lands in tempPath. Save goes the other way: it reads the bytes at sourcePath and
 * inserts or updates one row, chosen by isNew.
 */
using Lorlelor;
using System;
using System.Data;
using System.IO;
using System.Data.SQLite;

namespace SoundModels
{

	class SoundRecord
	{

		private bool isNew;

		private int soundId;

		private string soundFileName;

		private string sourcePath;

		private string tempPath;

		private SQLiteDataReader reader = null;



		public bool GetIsNew()
		{
			return this.isNew;
		}


		public void SetIsNew(bool value)
		{
			this.isNew = value;
		}


		public int SoundID
		{
			get
			{
				return this.soundId;
			}
			set
			{
				this.soundId = value;
			}
		}


		public string SoundFileName
		{
			get
			{
				return this.soundFileName;
			}
			set
			{
				this.soundFileName = value;
			}
		}


		public string GetSourcePath()
		{
			return this.sourcePath;
		}


		public void SetSourcePath(string value)
		{
			this.sourcePath = value;
		}


		public string GetTempPath()
		{
			return this.tempPath;
		}


		public void SetTempPath(string value)
		{
			this.tempPath = value;
		}





		/// <summary>
		/// Reads the whole file into one array. Read may return fewer bytes than asked, so the loop
		/// keeps advancing offset until Read returns 0. FileShare.ReadWrite lets this open a file
		/// another process still has open for writing.
		/// </summary>
		public static byte[] ReadFileBytes(string filePath)
		{
			byte[] data;
			FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			try
			{
				var length = (int)stream.Length;
				data = new byte[length];
				int read;
				var offset = 0;
				while ((read = stream.Read(data, offset, length - offset)) > 0)
				{
					offset += read;
				}
			}
			finally
			{
				stream.Close();
			}
			return data;
		}

		private void WriteTempFile(byte[] data)
		{
			BinaryWriter writer = null;
			// For soundFileName "a.wav" the path is the temp folder plus "a.wav". FileMode.Create
			// overwrites an earlier file of that name, so two rows with the same NAME end up
			// sharing one temp file.
			this.tempPath = Path.GetTempPath() + this.soundFileName;
			try
			{
				writer = new BinaryWriter(File.Open(this.tempPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite));
				writer.Write(data);
				return;
			}
			catch
			{
				// If writing into the temp folder itself fails, the bytes go into a subfolder of
				// it instead. A first file that opened but failed to write is closed first.
				if (writer != null)
				{
					writer.Close();
				}
				Directory.CreateDirectory(Path.GetTempPath() + "ARTROSOUNDS");
				this.tempPath = Path.GetTempPath() + "ARTROSOUNDS\\" + this.soundFileName;
				writer = new BinaryWriter(File.Open(this.tempPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite));
				writer.Write(data);
				return;
			}
			finally
			{
				// writer is null when both opens failed.
				if (writer != null)
				{
					writer.Close();
					writer.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns false once the reader is past its last row, and the fields then keep the values
		/// of the last row read.
		/// </summary>
		public bool LoadNextRow()
		{
			int ordinal = 0;
			if (this.reader.Read())
			{
				ordinal = this.reader.GetOrdinal("ID");
				this.soundId = this.reader.GetInt32(ordinal);
				ordinal = this.reader.GetOrdinal("NAME");
				this.soundFileName = this.reader.GetString(ordinal);
				ordinal = this.reader.GetOrdinal("FILE");
				// A NULL FILE writes no temp file and clears tempPath, so no earlier row's file
				// is kept.
				if (this.reader.GetValue(ordinal) != DBNull.Value)
				{
					var fileData = (byte[])this.reader.GetValue(ordinal);
					this.WriteTempFile(fileData);
				}
				else
				{
					this.tempPath = "";
				}
				return true;
			}
			else
			{
				return false;
			}
		}


		public bool Save()
		{
			string query = "";
			if (this.isNew)
			{
				query = "SELECT * FROM SOUNDS ";
			}
			else
			{
				query = "SELECT * FROM SOUNDS WHERE ID = " + this.soundId.ToString();
			}
			// For an existing record the select matches only its ID, so the filled table holds
			// just that row. When isNew is set, every row is loaded and the new row is added
			// beside them.
			var adapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = query });
			byte[] fileData = null;
			// One parameter object is shared by the insert and update commands. It carries the
			// file's bytes, or null when sourcePath is empty; the update then keeps the stored FILE.
			var fileParameter = new SQLiteParameter("@FILE");
			if (this.sourcePath.Length > 0)
			{
				fileData = ReadFileBytes(this.sourcePath);
			}
			fileParameter.Value = fileData;
			adapter.InsertCommand = new SQLiteCommand("INSERT INTO SOUNDS (ID,NAME,FILE) VALUES(@ID,@NAME,@FILE)", App.Connection);
			adapter.InsertCommand.Parameters.Add("@ID", System.Data.DbType.Int32, 4, "ID");
			adapter.InsertCommand.Parameters.Add("@NAME", System.Data.DbType.String, 255, "NAME");
			adapter.InsertCommand.Parameters.Add(fileParameter);
			adapter.UpdateCommand = new SQLiteCommand("UPDATE SOUNDS SET ID = @ID,NAME = @NAME,FILE = IFNULL(@FILE,FILE) WHERE ID= @ID", App.Connection);
			adapter.UpdateCommand.Parameters.Add("@ID", System.Data.DbType.Int32, 4, "ID");
			adapter.UpdateCommand.Parameters.Add("@NAME", System.Data.DbType.String, 255, "NAME");
			adapter.UpdateCommand.Parameters.Add(fileParameter);
			var dataSet = new DataSet("SRVCAT");
			adapter.Fill(dataSet);
			var table = dataSet.Tables[0];
			DataRow row;
			if (this.isNew)
			{
				row = table.NewRow();
				table.Rows.Add(row);
			}
			else
			{
				// Throws when no row has soundId. Only NAME is set on the row and ID keeps its
				// loaded value, so @ID gives the same value to both the SET and the WHERE parts.
				row = table.Rows[0];
			}
			row["NAME"] = this.soundFileName;
			// Update runs InsertCommand for the added row or UpdateCommand for the edited one.
			// Returns true whenever no exception is thrown.
			adapter.Update(dataSet);
			return true;
		}

		public void CloseReader()
		{
			// The IsClosed check lets this be called more than once.
			if (!this.reader.IsClosed)
			{
				this.reader.Close();
			}
		}

		public void OpenAllReader()
		{
			string query = "SELECT * FROM SOUNDS";
			var command = new SQLiteCommand(App.Connection);
			command.CommandText = query;
			this.reader = command.ExecuteReader();
		}

		public void OpenReaderById(int id)
		{
			// The id is an int, so the text added to the query holds only digits and a possible
			// minus sign.
			var query = "SELECT * FROM SOUNDS WHERE ID = " + id.ToString();
			var command = new SQLiteCommand(App.Connection);
			command.CommandText = query;
			this.reader = command.ExecuteReader();
		}

		public int DeleteById(int id)
		{
			var query = "DELETE FROM SOUNDS WHERE ID = " + id.ToString();
			var command = new SQLiteCommand(App.Connection);
			command.CommandText = query;
			// Returns the number of rows deleted, which is 0 when no row has that ID.
			return command.ExecuteNonQuery();
		}
		public SoundRecord()
		{
			this.soundFileName = "";
			this.sourcePath = "";
			this.tempPath = "";
		}
	}
}
