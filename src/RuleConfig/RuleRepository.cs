/*
 * Loads, saves and deletes rule records in the SQLite database reached through
 * Lorlelor.App.Connection, one rule at a time through the instance's own fields. Reading is a
 * three-step sequence: one of the two open methods stores a data reader in the shared reader
 * field, ReadNextRule copies the current row into the fields on each call, and CloseReader ends
 * it. SaveRule works the other way, filling a DataSet, copying the fields into one of its rows and
 * letting the adapter write that row back. Whether SaveRule inserts or updates depends only on the
 * flag set through SetIsNew.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace RuleConfig
{
    class RuleRepository
    {
        // Fields...
        private bool isNew;

        /// <summary>
        /// These fields mirror the columns of one rule row; ReadNextRule fills them and SaveRule
        /// copies all but ruleId into the adapter's row, where ruleId only selects the row and keys
        /// the update.
        /// </summary>
        private int ruleId;
        private int ruleOrder;
        private int ruleGroupId;
        private int action;
        private string value;
        private int relation;
        private int customerColumnId;
        private int rangeStart;
        private int rangeEnd;

        /// <summary>
        /// Stays null until OpenRuleReaderByGroup or OpenRuleReader runs, so ReadNextRule and
        /// CloseReader throw NullReferenceException if called first.
        /// </summary>
        private SQLiteDataReader reader;

        public RuleRepository()
        {
            Bootstrap.EmptyHolder.Warmup();

            // Value starts empty rather than null and both range bounds start at 1, so a rule
            // saved without setting them writes these values; isNew stays false, so SaveRule
            // updates unless SetIsNew(true) is called first.
            this.value = "";
            this.rangeStart = 1;
            this.rangeEnd = 1;
        }

        public bool GetIsNew()
        {
            return isNew;
        }

        public void SetIsNew(bool value)
        {
            isNew = value;
        }

        public int RuleID
        {
            get { return ruleId; }
            set { ruleId = value; }
        }
        public int RuleOrder
        {
            get { return ruleOrder; }
            set { ruleOrder = value; }
        }
        public int RuleGroupID
        {
            get { return ruleGroupId; }
            set { ruleGroupId = value; }
        }
        public int Action
        {
            get { return action; }
            set { action = value; }
        }
        public int Relation
        {
            get { return relation; }
            set { relation = value; }
        }
        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
        public int CustomerColumnID
        {
            get { return customerColumnId; }
            set { customerColumnId = value; }
        }
        public int RangeStart
        {
            get { return rangeStart; }
            set { rangeStart = value; }
        }
        public int RangeEnd
        {
            get { return rangeEnd; }
            set { rangeEnd = value; }
        }

        /// <summary>
        /// Opens a reader over the rules of one rule group with one action (0 filters, 1 preset
        /// winners); the values are written straight into the query text.
        /// </summary>
        public void OpenRuleReaderByGroup(int RuleGroupID, int Action)
        {
            // The integers are appended with ToString between three fixed pieces of text, so group
            // 7 with action 1 puts "7" after the first piece and "1" after the second.
            string szSQL = Localization2.StringTable.kiC3SpZwr3(35216) + RuleGroupID.ToString() + Localization2.StringTable.kiC3SpZwr3(35300) + Action.ToString() + Localization2.StringTable.kiC3SpZwr3(35328);
            SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);
            Command.CommandText = szSQL;

            // Each open method replaces the reader field, so any reader still open should go
            // through CloseReader before the next open.
            reader = Command.ExecuteReader();
        }
        public void OpenRuleReader(int RuleID)
        {
            // This query text is the same one SaveRule builds for an existing rule, so both select
            // the record by the same id.
            string szSQL = Localization2.StringTable.kiC3SpZwr3(35370) + RuleID.ToString();
            SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);
            Command.CommandText = szSQL;

            reader = Command.ExecuteReader();
        }
        /// <summary>
        /// Returns true whenever it finishes; a database or row error surfaces as an exception
        /// instead of false, and ruleId and isNew are left unchanged after an insert.
        /// </summary>
        public bool SaveRule()
        {
            string szSQL = "";

            if (this.isNew)
                szSQL = Localization2.StringTable.kiC3SpZwr3(35444);
            else
                szSQL = Localization2.StringTable.kiC3SpZwr3(35370) + ruleId.ToString();

            // The select command only loads the schema and, for an existing rule, the row to edit;
            // the actual write is done by the insert or update command below.
            SQLiteDataAdapter Adapter = new SQLiteDataAdapter(new SQLiteCommand(Lorlelor.App.Connection) { CommandText = szSQL });

            // The insert binds the same eight columns as the update but not the id column that
            // ReadNextRule reads into ruleId.
            Adapter.InsertCommand = new SQLiteCommand(Localization2.StringTable.kiC3SpZwr3(35490), Lorlelor.App.Connection);
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(35922), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(35946));
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(35968), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(35996));
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36022), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36040));
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36056), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36094));
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36130), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36152));
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36172), DbType.String, 255, Localization2.StringTable.kiC3SpZwr3(36188));
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36202), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36228));
            Adapter.InsertCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36252), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36274));

            // The update's extra first parameter takes its value from the id column of the row,
            // which identifies the record being changed.
            Adapter.UpdateCommand = new SQLiteCommand(Localization2.StringTable.kiC3SpZwr3(36294), Lorlelor.App.Connection);
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36730), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36748));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(35922), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(35946));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(35968), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(35996));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36022), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36040));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36056), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36094));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36130), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36152));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36172), DbType.String, 255, Localization2.StringTable.kiC3SpZwr3(36188));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36202), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36228));
            Adapter.UpdateCommand.Parameters.Add(Localization2.StringTable.kiC3SpZwr3(36252), DbType.Int32, 4, Localization2.StringTable.kiC3SpZwr3(36274));

            DataSet Data = new DataSet(Localization2.StringTable.kiC3SpZwr3(36764));
            // Fill leaves loaded rows unchanged, so only the row edited below is sent back by
            // Update.
            Adapter.Fill(Data);
            DataTable Table = Data.Tables[0];

            DataRow Row;
            // A new row gets the Added state and runs the insert command; an existing rule's row
            // becomes Modified and runs the update, and Rows[0] throws if the select matched
            // nothing.
            if (this.isNew)
            {
                Row = Table.NewRow();
                Table.Rows.Add(Row);
            }
            else
                Row = Table.Rows[0];

            // These column keys match the source columns of the parameters above and the names
            // read in ReadNextRule, so renaming one means changing all three places.
            Row[Localization2.StringTable.kiC3SpZwr3(35946)] = ruleOrder;
            Row[Localization2.StringTable.kiC3SpZwr3(35996)] = ruleGroupId;
            Row[Localization2.StringTable.kiC3SpZwr3(36040)] = action;
            Row[Localization2.StringTable.kiC3SpZwr3(36094)] = customerColumnId;
            Row[Localization2.StringTable.kiC3SpZwr3(36152)] = relation;
            Row[Localization2.StringTable.kiC3SpZwr3(36188)] = value;
            Row[Localization2.StringTable.kiC3SpZwr3(36228)] = rangeStart;
            Row[Localization2.StringTable.kiC3SpZwr3(36274)] = rangeEnd;

            Adapter.Update(Data);
            return true;
        }
        /// <summary>
        /// Returns false once the reader has no more rows, leaving the fields holding the last row
        /// read.
        /// </summary>
        public bool ReadNextRule()
        {
            int nOrdinal = 0;
            if (reader.Read())
            {
                // Each ordinal is looked up by column name on every row, so the query's column
                // order does not matter, only the names.
                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(36748));
                ruleId = reader.GetInt32(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(35946));
                ruleOrder = reader.GetInt32(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(35996));
                ruleGroupId = reader.GetInt32(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(36040));
                action = reader.GetInt32(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(36094));
                customerColumnId = reader.GetInt32(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(36152));
                relation = reader.GetInt32(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(36188));
                value = reader.GetString(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(36228));
                rangeStart = reader.GetInt32(nOrdinal);

                nOrdinal = reader.GetOrdinal(Localization2.StringTable.kiC3SpZwr3(36274));
                rangeEnd = reader.GetInt32(nOrdinal);

                return true;
            }
            return false;
        }
        /// <summary>
        /// Checking IsClosed lets this run twice harmlessly, but it still needs an open method to
        /// have run first.
        /// </summary>
        public void CloseReader()
        {
            if (!reader.IsClosed)
                reader.Close();
        }
        /// <summary>
        /// Returns the number of rows deleted, which is 0 when the group has no rules.
        /// </summary>
        public int DeleteRulesByGroup(int RuleGroupID)
        {
            string szSQL = Localization2.StringTable.kiC3SpZwr3(36780) + RuleGroupID.ToString();
            SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);
            Command.CommandText = szSQL;
            return Command.ExecuteNonQuery();
        }
        /// <summary>
        /// No condition is appended, so the whole statement runs exactly as stored.
        /// </summary>
        public int DeleteAllRules()
        {
            string szSQL = Localization2.StringTable.kiC3SpZwr3(36860);
            SQLiteCommand Command = new SQLiteCommand(Lorlelor.App.Connection);
            Command.CommandText = szSQL;

            return Command.ExecuteNonQuery();
        }
    }
}
