/*
 * Loads, saves and deletes scene column records in the SQLite database on Lorlelor.App.Connection
 * through three fields holding one row. OpenSceneReader stores a reader in the shared field,
 * ReadNextRow copies each row into the fields, and CloseReader or Dispose ends it. SaveScene fills
 * a DataSet, adds or edits its first row from the fields, and lets the adapter insert or update
 * depending on the SetIsNew flag.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace SceneLayout
{
    class SceneColumnRepository :
        IDisposable
    {
        // Fields...
        private bool isNew;
        /// <summary>
        /// sceneId is both the value used to select rows and a column written by SaveScene, so
        /// changing it on an existing record moves that record to another scene.
        /// </summary>
        private int sceneId;
        private int columnOrder;
        private int columnLeft;

        private SQLiteDataReader reader;

        public SceneColumnRepository()
        {
            Bootstrap.EmptyHolder.Warmup();
        }

        /// <summary>
        /// Setting the field to null makes a second Dispose harmless, but a later CloseReader then
        /// throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (this.reader != null)
            {
                this.reader.Dispose();
                this.reader = null;
            }
        }

        public bool GetIsNew()
        {
            return isNew;
        }

        public void SetIsNew(bool value)
        {
            isNew = value;
        }

        public int SceneID
        {
            get { return sceneId; }
            set { sceneId = value; }
        }
        public int ColumnOrder
        {
            get { return columnOrder; }
            set { columnOrder = value; }
        }
        public int ColumnLeft
        {
            get { return columnLeft; }
            set { columnLeft = value; }
        }

        /// <summary>
        /// Returns true whenever it finishes, with errors surfacing as exceptions; isNew defaults
        /// to false, so without SetIsNew(true) it edits an existing row.
        /// </summary>
        public bool SaveScene()
        {
            string szSQL = "";

            // The existing-record query adds a second text piece after the id, which
            // OpenSceneReader's query does not.
            if (this.isNew)
                szSQL = Localization2.StringTable.kiC3SpZwr3(34416);
            else
                szSQL = Localization2.StringTable.kiC3SpZwr3(34496) + sceneId.ToString() + Localization2.StringTable.kiC3SpZwr3(12380);

            SQLiteDataAdapter Adapter = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection) { CommandText = szSQL });

            Adapter.InsertCommand = new SQLiteCommand(Localization2.StringTable.kiC3SpZwr3(34606), Lorlelor.App.Connection);
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(30950), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(30970));
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(10876), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(10904));
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(10980), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(11006));

            // The update binds the same three columns as the insert, with no separate key
            // parameter.
            Adapter.UpdateCommand = new SQLiteCommand(Localization2.StringTable.kiC3SpZwr3(34842), Lorlelor.App.Connection);
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(30950), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(30970));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(10876), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(10904));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(10980), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(11006));

            DataSet Data = new DataSet(Localization2.StringTable.kiC3SpZwr3(35060));
            Adapter.Fill(Data);
            DataTable Table = Data.Tables[0];

            DataRow Row;
            // A new row is Added and runs the insert; otherwise only Rows[0] is edited, and that
            // throws when nothing matched.
            if (this.isNew)
            {
                Row = Table.NewRow();
                Table.Rows.Add(Row);
            }
            else
                Row = Table.Rows[0];

            // These keys match the parameter source columns and the names read in ReadNextRow.
            Row[Localization2.StringTable.kiC3SpZwr3(30970)] = sceneId;
            Row[Localization2.StringTable.kiC3SpZwr3(10904)] = columnOrder;
            Row[Localization2.StringTable.kiC3SpZwr3(11006)] = columnLeft;

            Adapter.Update(Data);
            return true;
        }
        public void OpenSceneReader(int SceneID)
        {
            string szSQL = Localization2.StringTable.kiC3SpZwr3(34496) + SceneID.ToString();
            SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);
            Command.CommandText = szSQL;

            // Replaces any earlier reader in the field without closing it.
            reader = Command.ExecuteReader();
        }
        /// <summary>
        /// Returns false at the end of the rows, leaving the fields at the last row read.
        /// </summary>
        public bool ReadNextRow()
        {
            int nOrdinal = 0;
            if (reader.Read())
            {
                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(30970));
                sceneId = reader.GetInt32(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(10904));
                columnOrder = reader.GetInt32(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(11006));
                columnLeft = reader.GetInt32(nOrdinal);

                return true;
            }
            return false;
        }
        public void CloseReader()
        {
            if (!reader.IsClosed)
                reader.Close();
        }
        /// <summary>
        /// Returns the number of rows deleted, 0 when the scene has none.
        /// </summary>
        public int DeleteScene(int SceneID)
        {
            string szSQL = Localization2.StringTable.kiC3SpZwr3(35110) + SceneID.ToString();
            SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);
            Command.CommandText = szSQL;
            return Command.ExecuteNonQuery();
        }
    }
}
