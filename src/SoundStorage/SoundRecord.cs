using System;
using System.IO;
using System.Data;
using System.Data.SQLite;
namespace SoundStorage
{
	/// <summary>
	/// Wraps one row of the Sounds table: its ID, its description (also used as the file name) and
	/// the audio bytes, which are written out to a temporary file when loaded.
	/// </summary>
	internal class SoundRecord
	{
		private bool mCreatenewSound = false;
		private int miSoundID = 0;
		private string mcSoundFile = "";
		private string mcDBSoundPath = "";
		private string mcTempFile = "";
		private SQLiteDataReader moSoundReader;

		public bool IsNew()
		{
			return mCreatenewSound;
		}
		public void SetIsNew(bool value)
		{
			mCreatenewSound = value;
		}
		public int SoundID
		{
			get { return miSoundID; }
			set { miSoundID = value; }
		}
		public string SoundFileName 
		{
			get { return mcSoundFile; }
			set { mcSoundFile = value; }
		}
		public string GetSoundFilePath()
		{
			return mcDBSoundPath;
		}
		public void SetSoundFilePath(string value)
		{
			mcDBSoundPath = value;
		}
		public string GetTempPath()
		{
			return mcTempFile;
		}
		public void SetTempPath(string value)
		{
			mcTempFile = value;
		}

		public static byte[] ReadFileBytes(string path)
		{
			byte[] buffer;
			// The file is opened read-only, so other readers are not blocked.
			FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
			try 
			{
				//Figure out how big a buffer to create.
				//Get Length of file.
				int length = (int)stream.Length;
				//Create a byte array to read data.
				buffer = new byte[length];
				//Read data from file.
				int offset = 0;
				// Read can return fewer bytes than asked for, so the loop keeps reading until it
				// returns 0. The cast above limits files to int.MaxValue bytes.
				while ((length = stream.Read(buffer, offset, buffer.Length-offset)) > 0) 
					offset+=length;
			}
			finally 
			{
				//Close the File Stream.
				stream.Close();
			}
			return buffer;
		}
		private void SaveFile(byte[] data)
		{
			BinaryWriter writer = null;
			// The description is appended to the temp folder as a file name, so it must be a valid
			// file name. Loading a record with the same description overwrites the earlier file.
			mcTempFile = Path.GetTempPath()+mcSoundFile;
			try
			{
				//write the file
				writer = new BinaryWriter(File.Open(mcTempFile, FileMode.Create));
				writer.Write(data);
			}
			catch
			{
				// If writing straight into the temp folder throws, the write is tried once more in
				// a WaveFiles subfolder. A second failure is not caught. A first file that opened
				// but failed to write is closed first.
				if (writer != null)
					writer.Close();
				Directory.CreateDirectory(Path.GetTempPath()+"WaveFiles");
				mcTempFile = Path.GetTempPath()+@"WaveFiles\"+mcSoundFile;
				//write the file
				writer = new BinaryWriter(File.Open(mcTempFile, FileMode.Create));
				writer.Write(data);
			}
			finally
			{
				// If File.Open threw in both attempts, writer is still null here.
				if (writer != null)
				{
					writer.Close();
					writer.Dispose();
				}
			}
		}
		/// <summary>
		/// Call QueryAll or QueryById first, because the reader is only set there. Returns false
		/// once no rows remain. A null SoundFile clears the temp path.
		/// </summary>
		public bool LoadFromReader()
		{
			int ordinal=0;
			if (moSoundReader.Read())
			{	
				ordinal = moSoundReader.GetOrdinal("ID");
				miSoundID = moSoundReader.GetInt32(ordinal);

				ordinal = moSoundReader.GetOrdinal("Description");//Description
				mcSoundFile = moSoundReader.GetString(ordinal);
            
				ordinal = moSoundReader.GetOrdinal("SoundFile");
				if (moSoundReader.GetValue(ordinal) != DBNull.Value)
				{
					byte[] data =  (byte[])(moSoundReader.GetValue(ordinal));
					SaveFile(data);
				}
				else
					mcTempFile = "";
			
				return true;
			}
			else
				return false;
		}

		public bool SaveSound()
		{
			string query="";
			if (mCreatenewSound)	
			{
				// In new mode the whole table is filled only to get its schema, and one row is
				// then added.
				query = "Select * From Sounds Order By Description Asc";
			}
			else
			{
				query = "Select * From Sounds Where ID = " + miSoundID.ToString();
			}
			SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);
			Command.CommandText = query;
			SQLiteDataAdapter DA = new SQLiteDataAdapter(Command);

			byte[] fileData = null;

			// This one parameter object is shared by both the insert and the update commands. It
			// has no source column, so its value comes from the file read below, not from the row.
			// An empty path stores null on insert; the update then keeps the stored SoundFile.
			SQLiteParameter soundParameter = new SQLiteParameter("@SoundFile");

			if (mcDBSoundPath.Length > 0)
			{
				fileData = ReadFileBytes(mcDBSoundPath);
			}
			soundParameter.Value = fileData;
			DA.InsertCommand = new SQLiteCommand("INSERT INTO Sounds (ID, Description, SoundFile) VALUES(@ID,@Description,@SoundFile)", Lorlelor.App.Connection);
			// The new row's ID is never set, so the insert depends on the table assigning one.
			DA.InsertCommand.Parameters.Add("@ID", DbType.Int32, 4,"ID");
			DA.InsertCommand.Parameters.Add("@Description", DbType.String, 255,"Description");
			DA.InsertCommand.Parameters.Add(soundParameter);

			DA.UpdateCommand = new SQLiteCommand("UPDATE Sounds Set Description = @Description, SoundFile = IFNULL(@SoundFile,SoundFile) WHERE ID = @ID", Lorlelor.App.Connection);
			DA.UpdateCommand.Parameters.Add("@ID", DbType.Int32, 4,"ID");
			DA.UpdateCommand.Parameters.Add("@Description", DbType.String, 255,"Description");
			DA.UpdateCommand.Parameters.Add(soundParameter);

			DataSet DS = new DataSet("Sound");
			DA.Fill(DS);
			DataTable DT = DS.Tables[0];

			DataRow soundRow;
			
			if (mCreatenewSound) 
			{
				//Add a new row
				soundRow = DT.NewRow();
				DT.Rows.Add(soundRow);
			}
			else
			{
				// In update mode this throws if no row matches miSoundID.
				soundRow = DT.Rows[0];
			}
			soundRow["Description"] = mcSoundFile;
			// Only the added row, or the edited row, has a changed state, so Update runs a single
			// insert or update.
			DA.Update(DS);
			return true;
		}
		public void CloseReader()
		{
			if (!moSoundReader.IsClosed )
				moSoundReader.Close();
		}
		public void QueryAll()
		{
			string query="";
			query = "Select * From Sounds Order By Description Asc";
			SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);
			Command.CommandText = query;
			moSoundReader = Command.ExecuteReader();
		}
		public void QueryById(int id)
		{
			string query="";
			query = "Select * From Sounds Where ID = " +id.ToString();
			SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);
			Command.CommandText = query;
			moSoundReader = Command.ExecuteReader();
		}
		public int DeleteById(int id)
		{
			string query="";
			query = "Delete from Sounds Where ID=" + id.ToString();
			SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);  
			Command.CommandText = query;
			return Command.ExecuteNonQuery(); 
		}
	}
}
