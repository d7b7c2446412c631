/*
 * Maps pipeline rows of six integer columns to and from fields, using the connection in
 * App.Connection. Reads follow a cursor pattern: OpenAllRecords or OpenById stores a reader,
 * LoadNextRecord copies one row per call into the fields, and CloseReader ends it. SaveRecord
 * writes all six fields back through a data adapter, inserting or updating according to IsNew. The
 * delete and Run methods execute fixed command text, some with a pipeline ID appended, and return
 * the affected row count.
 */
using Lorlelor;
using Localization2;
using DevExpress.XtraPrinting;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using DevExpress.Xpf.DocumentViewer;
using System.Windows.Forms;

namespace PipelineData
{
    class PipelineRecord
    {
        /// <summary>
        /// Selects insert versus update in SaveRecord; loading a record does not change it.
        /// </summary>
        bool _addNew;

        public bool IsNew
        {
            get { return _addNew; }
            set { _addNew = value; }
        }

        int _pipelineID;
        int _sourceSceneID;
        int _customerGroupID;
        int _fromColumn;
        int _status;
        int _recordCount;        

        public int PipelineID
        {
            get { return _pipelineID; }
            set { _pipelineID = value; }
        }
        public int SourceSceneID
        {
            get { return _sourceSceneID; }
            set { _sourceSceneID = value; }
        }
        public int CustomerGroupID
        {
            get { return _customerGroupID; }
            set { _customerGroupID = value; }
        }
        public int FromColumn
        {
            get { return _fromColumn; }
            set { _fromColumn = value; }
        }
        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }
        public int RecordCount
        {
            get { return _recordCount; }
            set { _recordCount = value; }
        }

        /// <summary>
        /// Shared cursor set by the open methods, advanced by LoadNextRecord and closed by
        /// CloseReader; null until an open method has run.
        /// </summary>
        SQLiteDataReader reader;


        public PipelineRecord()
        {
        }

       
        /// <summary>
        /// Writes the six fields through a SQLiteDataAdapter: the select fills a DataSet, a row is
        /// added or the first loaded row is edited, and Update sends the matching command. Returns
        /// true whenever no exception is thrown.
        /// </summary>
        public bool SaveRecord()
        {
            String sqlGetSelect = "";
            if (_addNew)
            {
                // For a new record this select provides the table shape for the DataSet.
                sqlGetSelect = StringTable.kiC3SpZwr3(17028);
            }
            else
                sqlGetSelect = StringTable.kiC3SpZwr3(17082) + _pipelineID.ToString();
            SQLiteCommand cmdSelect = new SQLiteCommand();
            cmdSelect.Connection = App.Connection;
            cmdSelect.CommandText = sqlGetSelect;
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmdSelect);

            // The insert binds five parameters, each drawn from a DataRow column at Update time;
            // the pipeline ID column has no parameter here, so the value assigned to it below is
            // not sent by the insert.
            adapter.InsertCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(17172), App.Connection);
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(17510), DbType.Int32, 4, StringTable.kiC3SpZwr3(17542));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(688), DbType.Int32, 4, StringTable.kiC3SpZwr3(3374));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(17572), DbType.Int32, 4, StringTable.kiC3SpZwr3(17598));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(17622), DbType.Int32, 4, StringTable.kiC3SpZwr3(17640));
            adapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(17656), DbType.Int32, 4, StringTable.kiC3SpZwr3(17684));

            adapter.UpdateCommand = new SQLiteCommand(StringTable.kiC3SpZwr3(17710), App.Connection);
            // The update binds a sixth parameter, mapped to the pipeline ID column, ahead of the
            // five it shares with the insert.
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(18074), DbType.Int32, 4, StringTable.kiC3SpZwr3(18100));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(17510), DbType.Int32, 4, StringTable.kiC3SpZwr3(17542));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(688), DbType.Int32, 4, StringTable.kiC3SpZwr3(3374));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(17572), DbType.Int32, 4, StringTable.kiC3SpZwr3(17598));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(17622), DbType.Int32, 4, StringTable.kiC3SpZwr3(17640));
            adapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(17656), DbType.Int32, 4, StringTable.kiC3SpZwr3(17684));

            DataSet dataSet = new DataSet(StringTable.kiC3SpZwr3(18124));
            adapter.Fill(dataSet);
            DataTable table = dataSet.Tables[0];
            DataRow row;
            // When IsNew is false the first loaded row is edited; Rows[0] throws
            // IndexOutOfRangeException if the select returned no row for PipelineID.
            if (_addNew)
            {
                row = table.NewRow();
                table.Rows.Add(row);
            }
            else
                row = table.Rows[0];

            // Column names match those LoadNextRecord reads, so fields and row columns pair
            // one-to-one.
            row[StringTable.kiC3SpZwr3(18100)] = _pipelineID;
            row[StringTable.kiC3SpZwr3(17542)] = _sourceSceneID;
            row[StringTable.kiC3SpZwr3(3374)] = _customerGroupID;
            row[StringTable.kiC3SpZwr3(17598)] = _fromColumn;
            row[StringTable.kiC3SpZwr3(17640)] = _status;
            row[StringTable.kiC3SpZwr3(17684)] = _recordCount;

            // The added row goes through the insert command and an edited row through the update
            // command.
            adapter.Update(dataSet);

            return true;
        }

        /// <summary>
        /// The ID is appended to the command text as its decimal string; rows are then read with
        /// LoadNextRecord.
        /// </summary>
        public void OpenById(int pipelineID)
        {
            String sqlGetSelect = StringTable.kiC3SpZwr3(18142) + pipelineID.ToString();
            SQLiteCommand cmdSelect = new SQLiteCommand(App.Connection);
            cmdSelect.CommandText = sqlGetSelect;
            this.reader = cmdSelect.ExecuteReader();
        }

        /// <summary>
        /// Neither open method closes an earlier reader before replacing the field, so CloseReader
        /// should come first when reopening.
        /// </summary>
        public void OpenAllRecords()
        {
            String sqlGetSelect = StringTable.kiC3SpZwr3(18238);
            SQLiteCommand cmdSelect = new SQLiteCommand(App.Connection);
            cmdSelect.CommandText = sqlGetSelect;
            this.reader = cmdSelect.ExecuteReader();
        }

        /// <summary>
        /// Copies the next row's six integers into the fields by column name and returns true, or
        /// returns false at the end without changing them.
        /// </summary>
        public bool LoadNextRecord()
        {
            int ordinal = 0;
            if (this.reader.Read())
            {
                ordinal = this.reader.GetOrdinal(StringTable.kiC3SpZwr3(18100));
                _pipelineID = this.reader.GetInt32(ordinal);

                ordinal = this.reader.GetOrdinal(StringTable.kiC3SpZwr3(17542));
                _sourceSceneID = this.reader.GetInt32(ordinal);

                ordinal = this.reader.GetOrdinal(StringTable.kiC3SpZwr3(3374));
                _customerGroupID = this.reader.GetInt32(ordinal);

                ordinal = this.reader.GetOrdinal(StringTable.kiC3SpZwr3(17598));
                _fromColumn = this.reader.GetInt32(ordinal);

                ordinal = this.reader.GetOrdinal(StringTable.kiC3SpZwr3(17640));
                _status = this.reader.GetInt32(ordinal);

                ordinal = this.reader.GetOrdinal(StringTable.kiC3SpZwr3(17684));
                _recordCount = this.reader.GetInt32(ordinal);
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks IsClosed so a second call does nothing; with no open method run first, reader is
        /// null and this throws.
        /// </summary>
        public void CloseReader()
        {
            if (!this.reader.IsClosed) { this.reader.Close(); }
        }
                


        /// <summary>
        /// Returns ExecuteNonQuery's count of affected rows; the shared reader is not touched.
        /// </summary>
        public int DeleteById(int pipelineID)
        {
            string deleteString = StringTable.kiC3SpZwr3(18332) + pipelineID.ToString();
            DbCommand myCommand = new SQLiteCommand(App.Connection);
            myCommand.CommandText = deleteString;
            // execute the command
            return myCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Executes fixed command text with no parameters and returns the affected row count; it
        /// does not use the reader.
        /// </summary>
        public int RunMaintenanceCommand()
        {
            string deleteString = StringTable.kiC3SpZwr3(18418);
            DbCommand myCommand = new SQLiteCommand(App.Connection);
            myCommand.CommandText = deleteString;
            // execute the command
            return myCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Same pattern as RunMaintenanceCommand with different command text.
        /// </summary>
        public int RunCleanupCommand()
        {
            string deleteString = StringTable.kiC3SpZwr3(18468);
            DbCommand myCommand = new SQLiteCommand(App.Connection);
            myCommand.CommandText = deleteString;
            // execute the command
            return myCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Appends the pipeline ID to fixed command text as its decimal string and returns the
        /// affected row count.
        /// </summary>
        public int RunCommandById(int pipelineID)
        {
            string deleteString = StringTable.kiC3SpZwr3(18534) + pipelineID.ToString();
            DbCommand myCommand = new SQLiteCommand(App.Connection);
            myCommand.CommandText = deleteString;
            // execute the command
            return myCommand.ExecuteNonQuery();
        }
    }
}
