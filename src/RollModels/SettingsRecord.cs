/*
 * Holds one row of application settings, which it loads from and saves to the SQLite database
 * behind App.Connection. Loading takes three calls in order: OpenReader runs the select query,
 * ReadNextRow copies the current row's columns into the private fields, and CloseReader releases
 * the reader. The reader field is the state those three calls share. SaveSettings reruns the same
 * select through a data adapter and writes the fields into a new row or the first existing row,
 * chosen by isNew. The adapter then sends an insert or an update.
 */
using System;
using System.Data.SQLite;
using System.Data;
using Lorlelor;
using Localization2;

namespace RollModels
{ 
  class SettingsRecord
  {
      /// <summary>
      /// Read only by SaveSettings, where it picks between adding a fresh row (sent by the insert
      /// command) and overwriting the first fetched row (sent by the update command). It starts
      /// false, and only SetIsNew changes it.
      /// </summary>
      private bool isNew;

      public bool GetIsNew() 
      {  
          return isNew;  
      }

      public void SetIsNew(bool value) 
      {  
         isNew = value;  
      }
    private string password;
    private double backWidth;
    private double backHeight;
    private double backLeft;
    private double backTop;
    private bool fullScreen;
    private bool useHouseData;
    private int rollSpeed;
    private int startKey;
    private int stopKey;
    private int customerKeyColumnIndex;
    private int houseKeyColumnIndex;
    private int customerColumnCount;
    private int houseColumnCount;
    private bool removeDuplicateCustomer;
    private bool removeDuplicateHouse;
    /// <summary>
    /// Set by OpenReader and used by ReadNextRow and CloseReader. It stays null until OpenReader
    /// runs, so calling either of the others first throws NullReferenceException.
    /// </summary>
    private SQLiteDataReader reader;

    public string Password
    {
       get { return password; }  
       set { password = value; }  
    }
    public double BackWidth
    {
       get { return backWidth; }  
       set { backWidth = value; }  
    }
    public double BackHeight
    {
       get { return backHeight; }  
       set { backHeight = value; }  
    }
    public double BackLeft
    {
       get { return backLeft; }  
       set { backLeft = value; }  
    }
    public double BackTop
    {
       get { return backTop; }  
       set { backTop = value; }  
    }
    public bool FullScreen
    {
       get { return fullScreen; }  
       set { fullScreen = value; }  
    }
    public int CustomerKeyColumnIndex
    {
       get { return customerKeyColumnIndex; }  
       set { customerKeyColumnIndex = value; }  
    }
    public int HouseKeyColumnIndex
    {
       get { return houseKeyColumnIndex; }  
       set { houseKeyColumnIndex = value; }  
    }
    public int CustomerColumnCount
    {
       get { return customerColumnCount; }  
       set { customerColumnCount = value; }  
    }
    public int HouseColumnCount
    {
       get { return houseColumnCount; }  
       set { houseColumnCount = value; }  
    }
    public bool UseHouseData
    {
       get { return useHouseData; }  
       set { useHouseData = value; }  
    }
    public int RollSpeed
    {
       get { return rollSpeed; }  
       set { rollSpeed = value; }  
    }
    public int StartKey
    {
       get { return startKey; }  
       set { startKey = value; }  
    }
    public int StopKey
    {
       get { return stopKey; }  
       set { stopKey = value; }  
    }
    public bool RemoveDuplicateCustomer
    {
       get { return removeDuplicateCustomer; }  
       set { removeDuplicateCustomer = value; }  
    }
    public bool RemoveDuplicateHouse
    {
       get { return removeDuplicateHouse; }  
       set { removeDuplicateHouse = value; }  
    }

    public void OpenReader() 
    {  
       // This is the same StringTable entry that SaveSettings uses for its select, so loading and
       // saving work on the same result columns.
       string sql = StringTable.kiC3SpZwr3(25472);
       SQLiteCommand command = new SQLiteCommand(App.Connection);  
       command.CommandText = sql;  
       reader = command.ExecuteReader();  
    }

    /// <summary>
    /// Once the reader has no more rows, it returns false and leaves every field as it was. A
    /// caller can therefore loop until false, and if the query returns several rows, the fields end
    /// up holding the last one read.
    /// </summary>
    public bool ReadNextRow() 
    {
       int ordinal = 0;
       if (reader.Read())
       {
          // Each column is found by name through GetOrdinal, not by position, so the column order
          // in the query does not matter. A column missing from the result makes this lookup fail.
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25524));  
          password = reader.GetString(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25544));  
          backWidth = reader.GetDouble(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25566));  
          backHeight = reader.GetDouble(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25590));  
          backLeft = reader.GetDouble(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25610));  
          backTop = reader.GetDouble(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25628));  
          // Flags are stored as integers, and only exactly 1 reads as true, so 0, 2 or -1 all give
          // false.
          fullScreen = reader.GetInt32(ordinal) == 1;
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25652));  
          useHouseData = reader.GetInt32(ordinal) == 1;
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25680));  
          rollSpeed = reader.GetInt32(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25702));  
          startKey = reader.GetInt32(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25722));  
          stopKey = reader.GetInt32(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25740));  
          customerKeyColumnIndex = reader.GetInt32(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25788));  
          houseKeyColumnIndex = reader.GetInt32(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25830));  
          customerColumnCount = reader.GetInt32(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25872));  
          houseColumnCount = reader.GetInt32(ordinal);
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25908));  
          removeDuplicateCustomer = reader.GetInt32(ordinal) == 1;
          ordinal = reader.GetOrdinal(StringTable.kiC3SpZwr3(25958));  
          removeDuplicateHouse = reader.GetInt32(ordinal) == 1;
          return true;
       }
       return false;
    }

    /// <summary>
    /// Returns true whenever it finishes, so database failures reach the caller as exceptions
    /// rather than as a false result. The select fills a DataSet and the chosen row is edited in
    /// memory. Update then runs InsertCommand for an added row or UpdateCommand for a modified one.
    /// </summary>
    public bool SaveSettings() 
    {
       string sql = StringTable.kiC3SpZwr3(25472);
       using SQLiteDataAdapter adapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = sql }) {
          // The fourth value of each parameter entry is its source column. When Update runs, the
          // adapter uses it to copy that column from the edited row into the parameter. The string
          // parameter gets size 255, the doubles 8 and the integers 4.
          InsertCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(26002), App.Connection) {
             Parameters = {
                   { StringTable.kiC3SpZwr3(27056), DbType.String, 255, StringTable.kiC3SpZwr3(25524) },
                   { StringTable.kiC3SpZwr3(27078), DbType.Double, 8, StringTable.kiC3SpZwr3(25544) },
                   { StringTable.kiC3SpZwr3(27102), DbType.Double, 8, StringTable.kiC3SpZwr3(25566) },
                   { StringTable.kiC3SpZwr3(27128), DbType.Double, 8, StringTable.kiC3SpZwr3(25590) },
                   { StringTable.kiC3SpZwr3(27150), DbType.Double, 8, StringTable.kiC3SpZwr3(25610) },
                   { StringTable.kiC3SpZwr3(27170), DbType.Int32, 4, StringTable.kiC3SpZwr3(25628) },
                   { StringTable.kiC3SpZwr3(27196), DbType.Int32, 4, StringTable.kiC3SpZwr3(25652) },
                   { StringTable.kiC3SpZwr3(27226), DbType.Int32, 4, StringTable.kiC3SpZwr3(25740) },
                   { StringTable.kiC3SpZwr3(27276), DbType.Int32, 4, StringTable.kiC3SpZwr3(25788) },
                   { StringTable.kiC3SpZwr3(27320), DbType.Int32, 4, StringTable.kiC3SpZwr3(25830) },
                   { StringTable.kiC3SpZwr3(27364), DbType.Int32, 4, StringTable.kiC3SpZwr3(25872) },
                   { StringTable.kiC3SpZwr3(27402), DbType.Int32, 4, StringTable.kiC3SpZwr3(25680) },
                   { StringTable.kiC3SpZwr3(27426), DbType.Int32, 4, StringTable.kiC3SpZwr3(25702) },
                   { StringTable.kiC3SpZwr3(27448), DbType.Int32, 4, StringTable.kiC3SpZwr3(25722) },
                   { StringTable.kiC3SpZwr3(27468), DbType.Int32, 4, StringTable.kiC3SpZwr3(25908) },
                   { StringTable.kiC3SpZwr3(27520), DbType.Int32, 4, StringTable.kiC3SpZwr3(25958) }
             }
          },
          UpdateCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(27566), App.Connection) {
              Parameters = {
                { StringTable.kiC3SpZwr3(27056), DbType.String, 255, StringTable.kiC3SpZwr3(25524) },
                { StringTable.kiC3SpZwr3(27078), DbType.Double, 8, StringTable.kiC3SpZwr3(25544) },
                { StringTable.kiC3SpZwr3(27102), DbType.Double, 8, StringTable.kiC3SpZwr3(25566) },
                { StringTable.kiC3SpZwr3(27128), DbType.Double, 8, StringTable.kiC3SpZwr3(25590) },
                { StringTable.kiC3SpZwr3(27150), DbType.Double, 8, StringTable.kiC3SpZwr3(25610) },
                { StringTable.kiC3SpZwr3(27170), DbType.Int32, 4, StringTable.kiC3SpZwr3(25628) },
                { StringTable.kiC3SpZwr3(27196), DbType.Int32, 4, StringTable.kiC3SpZwr3(25652) },
                { StringTable.kiC3SpZwr3(27226), DbType.Int32, 4, StringTable.kiC3SpZwr3(25740) },
                { StringTable.kiC3SpZwr3(27276), DbType.Int32, 4, StringTable.kiC3SpZwr3(25788) },
                { StringTable.kiC3SpZwr3(27320), DbType.Int32, 4, StringTable.kiC3SpZwr3(25830) },
                { StringTable.kiC3SpZwr3(27364), DbType.Int32, 4, StringTable.kiC3SpZwr3(25872) },
                { StringTable.kiC3SpZwr3(27402), DbType.Int32, 4, StringTable.kiC3SpZwr3(25680) },
                { StringTable.kiC3SpZwr3(27426), DbType.Int32, 4, StringTable.kiC3SpZwr3(25702) },
                { StringTable.kiC3SpZwr3(27448), DbType.Int32, 4, StringTable.kiC3SpZwr3(25722) },
                { StringTable.kiC3SpZwr3(27468), DbType.Int32, 4, StringTable.kiC3SpZwr3(25908) },
                { StringTable.kiC3SpZwr3(27520), DbType.Int32, 4, StringTable.kiC3SpZwr3(25958) }
        }
           }
       };
       // The adapter disposes its insert and update commands, but not a select command it was given.
       using SQLiteCommand selectCommand = adapter.SelectCommand;
       DataSet dataSet = new DataSet(StringTable.kiC3SpZwr3(28566));  
       adapter.Fill(dataSet);
       // Fill creates this table from the select result, with one DataRow per fetched row.
       DataTable table = dataSet.Tables[0];  
       DataRow row;  
       if (isNew) 
       {
          // NewRow gives the row the table's schema. Adding it marks it Added, which is what sends
          // it through InsertCommand.
          row = table.NewRow();  
          table.Rows.Add(row);  
       }
       else 
       {
          // This branch needs Fill to have returned at least one row, because Rows[0] throws on an
          // empty table. If several rows come back, only the first one is changed.
          row = table.Rows[0];  
       }
       row[StringTable.kiC3SpZwr3(25524)] = password;   
       row[StringTable.kiC3SpZwr3(25544)] = backWidth;   
       row[StringTable.kiC3SpZwr3(25566)] = backHeight;   
       row[StringTable.kiC3SpZwr3(25590)] = backLeft;   
       row[StringTable.kiC3SpZwr3(25610)] = backTop;   
       // Booleans are written back as 1 or 0 to match the == 1 test in ReadNextRow. For example,
       // fullScreen true is stored as 1 and reads back as true.
       row[StringTable.kiC3SpZwr3(25628)] = fullScreen ? 1 : 0;  
       row[StringTable.kiC3SpZwr3(25652)] = useHouseData ? 1 : 0;  
       row[StringTable.kiC3SpZwr3(25740)] = customerKeyColumnIndex;   
       row[StringTable.kiC3SpZwr3(25788)] = houseKeyColumnIndex;   
       row[StringTable.kiC3SpZwr3(25830)] = customerColumnCount;   
       row[StringTable.kiC3SpZwr3(25872)] = houseColumnCount;   
       row[StringTable.kiC3SpZwr3(25680)] = rollSpeed;   
       row[StringTable.kiC3SpZwr3(25702)] = startKey;   
       row[StringTable.kiC3SpZwr3(25722)] = stopKey;   
       row[StringTable.kiC3SpZwr3(25908)] = removeDuplicateCustomer ? 1 : 0;  
       row[StringTable.kiC3SpZwr3(25958)] = removeDuplicateHouse ? 1 : 0;  
       // Only rows whose state changed are sent. A non-new row whose values were all assigned to
       // the table produces an update that overwrites the stored settings with the current fields.
       adapter.Update(dataSet);
       return true;
    }

    /// <summary>
    /// Close is skipped when the reader is already closed, so a second call does nothing.
    /// </summary>
    public void CloseReader() 
    {  
       if (!reader.IsClosed) 
       {  
          reader.Close();  
       }  
    }

    /// <summary>
    /// These are the defaults for a record that has not been loaded: an empty password rather than
    /// null, roll speed 50, start key 13 and stop key 32. Every other number starts at 0 and every
    /// flag at false, isNew included, so SaveSettings updates an existing row unless SetIsNew(true)
    /// is called.
    /// </summary>
    public SettingsRecord() 
    {  
       password = "";  
       rollSpeed = 50;  
       startKey = 13;  
       stopKey = 32;  
    }
  }
}
