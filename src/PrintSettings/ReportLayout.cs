/*
 * Holds one grid print layout and moves it to and from the GridExternal table over App.Connection.
 * The layout covers orientation, row height, the data font, and the text, alignment and font of
 * the header, footer and page number. SaveToDatabase copies the current values into one DataRow
 * and lets a data adapter insert it when the new flag is set, or otherwise update the row whose
 * Sexternal matches the layout id. Reading follows a cursor pattern on the shared _Reader field:
 * open it with OpenAllReader or OpenReaderById, call ReadNext until it returns false, then call
 * CloseReader. Each ReadNext call overwrites this object's fields with the next row. QueryMaxId
 * also replaces and closes _Reader, so calling it inside a read loop ends that loop's reader.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using Lorlelor;

namespace PrintSettings
{
    /// <summary>
    /// Holds one layout's settings and also acts as a cursor over GridExternal rows. An instance
    /// used for a read loop therefore holds only the last row read.
    /// </summary>
    class ReportLayout
    {
        /// <summary>
        /// Chooses between insert and update in SaveToDatabase. The constructor does not set it and
        /// ReadNext never changes it, so it stays false until SetIsNew(true) is called.
        /// </summary>
        Boolean _IsNew;
        public Boolean GetIsNew()
        {
            return this._IsNew;
        }
        public void SetIsNew(Boolean b)
        {
            this._IsNew = b;
        }

        /// <summary>
        /// The layout id and the key column of GridExternal. SaveToDatabase uses it to select and
        /// update the row and writes it into a new row on insert; ReadNext fills it from each row
        /// read.
        /// </summary>
        int _Sexternal;
        public int GetLayoutId()
        {
            return this._Sexternal;
        }
        public void SetLayoutId(int n)
        {
            this._Sexternal = n;
        }

        /// <summary>
        /// Stored in the GridName column; the constructor starts it as "New Grid".
        /// </summary>
        String _GridName;
        public String GetLayoutName()
        {
            return this._GridName;
        }
        public void SetLayoutName(String s)
        {
            this._GridName = s;
        }

        /// <summary>
        /// Each Boolean setting is written as a Boolean and read back by ReadNext as an integer,
        /// where only a stored 1 becomes true.
        /// </summary>
        public Boolean LandScape { get; set; }
        public Boolean CustomGridPrint { get; set; }

        public double RowHeight { get; set; }

        public String GridDataFontName { get; set; }
        public double GridDataFontSize { get; set; }
        public Boolean GridDataFontBold { get; set; }
        public Boolean GridDataFontItalic { get; set; }

        public Boolean ShowHeader { get; set; }
        /// <summary>
        /// Align and format values pass through unchanged as plain integers to and from their
        /// columns; nothing in this class checks their range.
        /// </summary>
        public int HeaderAlign { get; set; }
        public String HeaderText { get; set; }
        public String HeaderFontName { get; set; }
        public double HeaderFontSize { get; set; }
        public Boolean HeaderFontBold { get; set; }
        public Boolean HeaderFontItalic { get; set; }

        public Boolean ShowFooter { get; set; }
        public int FooterAlign { get; set; }
        public String FooterText { get; set; }
        public String FooterFontName { get; set; }
        public double FooterFontSize { get; set; }
        public Boolean FooterFontBold { get; set; }
        public Boolean FooterFontItalic { get; set; }

        public Boolean ShowPageNumber { get; set; }
        public int PageNumberAlign { get; set; }
        public int PageNumberFormat { get; set; }
        public String PageNumberFontName { get; set; }
        public double PageNumberFontSize { get; set; }
        public Boolean PageNumberFontBold { get; set; }
        public Boolean PageNumberFontItalic { get; set; }

        /// <summary>
        /// Loads either no rows (new layout) or the existing row, copies every setting into one
        /// DataRow, and calls Update, which sends an INSERT for an added row or an UPDATE for a
        /// modified one. It returns true whenever it finishes; a database error surfaces as an
        /// exception, not as a false result.
        /// </summary>
        public Boolean SaveToDatabase()
        {
            String SQL = "";
            // In SQL, a comparison with = NULL is never true, so the new-layout query returns no
            // rows, while Fill still builds a table with the GridExternal columns for the new row.
            // The other query is built from an int, so its text holds only digits and perhaps a
            // minus sign.
            if (this._IsNew)
                SQL = "SELECT * FROM GridExternal WHERE EmptyField=NULL";
            else
                SQL = "SELECT * FROM GridExternal WHERE Sexternal=" + this._Sexternal.ToString();

            // The select command only lets Fill build the table and load the row; the insert and
            // update commands below are set by hand.
            SQLiteDataAdapter daPrintMain = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = SQL });

            daPrintMain.InsertCommand = new SQLiteCommand("INSERT INTO GridExternal (Sexternal, GridName, LandScape, CustomGridPrint, RowHeight, GridDataFontName, GridDataFontSize, GridDataFontBold, GridDataFontItalic, " +
                                                                                "ShowHeader, HeaderAlign, HeaderText, HeaderFontName, HeaderFontSize, HeaderFontBold, HeaderFontItalic, " +
                                                                                "ShowFooter, FooterAlign, FooterText, FooterFontName, FooterFontSize, FooterFontBold, FooterFontItalic, " +
                                                                                "ShowPageNumber, PageNumberAlign, PageNumberFormat, PageNumberFontName, PageNumberFontSize, PageNumberFontBold, PageNumberFontItalic) " +
                                                       "VALUES (@Sexternal, @GridName, @LandScape, @CustomGridPrint, @RowHeight, @GridDataFontName, @GridDataFontSize, @GridDataFontBold, @GridDataFontItalic, " +
                                                       "@ShowHeader, @HeaderAlign, @HeaderText, @HeaderFontName, @HeaderFontSize, @HeaderFontBold, @HeaderFontItalic, " +
                                                       "@ShowFooter, @FooterAlign, @FooterText, @FooterFontName, @FooterFontSize, @FooterFontBold, @FooterFontItalic, " +
                                                       "@ShowPageNumber, @PageNumberAlign, @PageNumberFormat, @PageNumberFontName, @PageNumberFontSize, @PageNumberFontBold, @PageNumberFontItalic)",
                                                       App.Connection);

            // The last argument of each parameter names the DataRow column that Update reads the
            // value from when it runs this command. Boolean settings are declared Int32 here, the
            // same integer form ReadNext reads back.
            daPrintMain.InsertCommand.Parameters.Add("@Sexternal", DbType.Int32, 4, "Sexternal");
            daPrintMain.InsertCommand.Parameters.Add("@GridName", DbType.String, 255, "GridName");
            daPrintMain.InsertCommand.Parameters.Add("@LandScape", DbType.Int32, 4, "LandScape");
            daPrintMain.InsertCommand.Parameters.Add("@CustomGridPrint", DbType.Int32, 4, "CustomGridPrint");
            daPrintMain.InsertCommand.Parameters.Add("@RowHeight", DbType.Double, 8, "RowHeight");
            daPrintMain.InsertCommand.Parameters.Add("@GridDataFontName", DbType.String, 255, "GridDataFontName");
            daPrintMain.InsertCommand.Parameters.Add("@GridDataFontSize", DbType.Double, 8, "GridDataFontSize");
            daPrintMain.InsertCommand.Parameters.Add("@GridDataFontBold", DbType.Int32, 4, "GridDataFontBold");
            daPrintMain.InsertCommand.Parameters.Add("@GridDataFontItalic", DbType.Int32, 4, "GridDataFontItalic");

            daPrintMain.InsertCommand.Parameters.Add("@ShowHeader", DbType.Int32, 4, "ShowHeader");
            daPrintMain.InsertCommand.Parameters.Add("@HeaderAlign", DbType.Int32, 4, "HeaderAlign");
            daPrintMain.InsertCommand.Parameters.Add("@HeaderText", DbType.String, 255, "HeaderText");
            daPrintMain.InsertCommand.Parameters.Add("@HeaderFontName", DbType.String, 255, "HeaderFontName");
            daPrintMain.InsertCommand.Parameters.Add("@HeaderFontSize", DbType.Double, 8, "HeaderFontSize");
            daPrintMain.InsertCommand.Parameters.Add("@HeaderFontItalic", DbType.Int32, 4, "HeaderFontItalic");
            daPrintMain.InsertCommand.Parameters.Add("@HeaderFontBold", DbType.Int32, 4, "HeaderFontBold");

            daPrintMain.InsertCommand.Parameters.Add("@ShowFooter", DbType.Int32, 4, "ShowFooter");
            daPrintMain.InsertCommand.Parameters.Add("@FooterAlign", DbType.Int32, 4, "FooterAlign");
            daPrintMain.InsertCommand.Parameters.Add("@FooterText", DbType.String, 255, "FooterText");
            daPrintMain.InsertCommand.Parameters.Add("@FooterFontName", DbType.String, 255, "FooterFontName");
            daPrintMain.InsertCommand.Parameters.Add("@FooterFontSize", DbType.Double, 8, "FooterFontSize");
            daPrintMain.InsertCommand.Parameters.Add("@FooterFontItalic", DbType.Int32, 4, "FooterFontItalic");
            daPrintMain.InsertCommand.Parameters.Add("@FooterFontBold", DbType.Int32, 4, "FooterFontBold");

            daPrintMain.InsertCommand.Parameters.Add("@ShowPageNumber", DbType.Int32, 4, "ShowPageNumber");
            daPrintMain.InsertCommand.Parameters.Add("@PageNumberAlign", DbType.Int32, 4, "PageNumberAlign");
            daPrintMain.InsertCommand.Parameters.Add("@PageNumberFormat", DbType.Int32, 4, "PageNumberFormat");
            daPrintMain.InsertCommand.Parameters.Add("@PageNumberFontName", DbType.String, 255, "PageNumberFontName");
            daPrintMain.InsertCommand.Parameters.Add("@PageNumberFontSize", DbType.Double, 8, "PageNumberFontSize");
            daPrintMain.InsertCommand.Parameters.Add("@PageNumberFontItalic", DbType.Int32, 4, "PageNumberFontItalic");
            daPrintMain.InsertCommand.Parameters.Add("@PageNumberFontBold", DbType.Int32, 4, "PageNumberFontBold");

            // The WHERE clause takes @Sexternal from the same row as the SET list. SaveToDatabase
            // never assigns Sexternal on an existing row, so the row updated is the one the select
            // query loaded, and setting Sexternal to itself leaves the key unchanged.
            daPrintMain.UpdateCommand = new SQLiteCommand("UPDATE GridExternal SET " +
                                                                                "Sexternal=@Sexternal, " +
                                                                                "GridName=@GridName, " +
                                                                                "LandScape=@LandScape, " +
                                                                                "CustomGridPrint=@CustomGridPrint, " +
                                                                                "RowHeight=@RowHeight, " +
                                                                                "GridDataFontName=@GridDataFontName, " +
                                                                                "GridDataFontSize=@GridDataFontSize, " +
                                                                                "GridDataFontBold=@GridDataFontBold, " +
                                                                                "GridDataFontItalic=@GridDataFontItalic, " +
                                                                                "ShowHeader=@ShowHeader, " +
                                                                                "HeaderAlign=@HeaderAlign, " +
                                                                                "HeaderText=@HeaderText, " +
                                                                                "HeaderFontName=@HeaderFontName, " +
                                                                                "HeaderFontSize=@HeaderFontSize, " +
                                                                                "HeaderFontBold=@HeaderFontBold, " +
                                                                                "HeaderFontItalic=@HeaderFontItalic, " +
                                                                                "ShowFooter=@ShowFooter, " +
                                                                                "FooterAlign=@FooterAlign, " +
                                                                                "FooterText=@FooterText, " +
                                                                                "FooterFontName=@FooterFontName, " +
                                                                                "FooterFontSize=@FooterFontSize, " +
                                                                                "FooterFontBold=@FooterFontBold, " +
                                                                                "FooterFontItalic=@FooterFontItalic, " +
                                                                                "ShowPageNumber=@ShowPageNumber, " +
                                                                                "PageNumberAlign=@PageNumberAlign, " +
                                                                                "PageNumberFormat=@PageNumberFormat, " +
                                                                                "PageNumberFontName=@PageNumberFontName, " +
                                                                                "PageNumberFontSize=@PageNumberFontSize, " +
                                                                                "PageNumberFontBold=@PageNumberFontBold, " +
                                                                                "PageNumberFontItalic=@PageNumberFontItalic WHERE Sexternal=@Sexternal",
                                                        App.Connection);

            // These mirror the insert parameters one for one. A new column needs entries in both
            // command texts, a parameter for each command, a DataRow assignment below and a read
            // in ReadNext.
            daPrintMain.UpdateCommand.Parameters.Add("@Sexternal", DbType.Int32, 4, "Sexternal");
            daPrintMain.UpdateCommand.Parameters.Add("@GridName", DbType.String, 255, "GridName");
            daPrintMain.UpdateCommand.Parameters.Add("@LandScape", DbType.Int32, 4, "LandScape");
            daPrintMain.UpdateCommand.Parameters.Add("@CustomGridPrint", DbType.Int32, 4, "CustomGridPrint");
            daPrintMain.UpdateCommand.Parameters.Add("@RowHeight", DbType.Double, 8, "RowHeight");
            daPrintMain.UpdateCommand.Parameters.Add("@GridDataFontName", DbType.String, 255, "GridDataFontName");
            daPrintMain.UpdateCommand.Parameters.Add("@GridDataFontSize", DbType.Double, 8, "GridDataFontSize");
            daPrintMain.UpdateCommand.Parameters.Add("@GridDataFontBold", DbType.Int32, 4, "GridDataFontBold");
            daPrintMain.UpdateCommand.Parameters.Add("@GridDataFontItalic", DbType.Int32, 4, "GridDataFontItalic");

            daPrintMain.UpdateCommand.Parameters.Add("@ShowHeader", DbType.Int32, 4, "ShowHeader");
            daPrintMain.UpdateCommand.Parameters.Add("@HeaderAlign", DbType.Int32, 4, "HeaderAlign");
            daPrintMain.UpdateCommand.Parameters.Add("@HeaderText", DbType.String, 255, "HeaderText");
            daPrintMain.UpdateCommand.Parameters.Add("@HeaderFontName", DbType.String, 255, "HeaderFontName");
            daPrintMain.UpdateCommand.Parameters.Add("@HeaderFontSize", DbType.Double, 8, "HeaderFontSize");
            daPrintMain.UpdateCommand.Parameters.Add("@HeaderFontItalic", DbType.Int32, 4, "HeaderFontItalic");
            daPrintMain.UpdateCommand.Parameters.Add("@HeaderFontBold", DbType.Int32, 4, "HeaderFontBold");

            daPrintMain.UpdateCommand.Parameters.Add("@ShowFooter", DbType.Int32, 4, "ShowFooter");
            daPrintMain.UpdateCommand.Parameters.Add("@FooterAlign", DbType.Int32, 4, "FooterAlign");
            daPrintMain.UpdateCommand.Parameters.Add("@FooterText", DbType.String, 255, "FooterText");
            daPrintMain.UpdateCommand.Parameters.Add("@FooterFontName", DbType.String, 255, "FooterFontName");
            daPrintMain.UpdateCommand.Parameters.Add("@FooterFontSize", DbType.Double, 8, "FooterFontSize");
            daPrintMain.UpdateCommand.Parameters.Add("@FooterFontItalic", DbType.Int32, 4, "FooterFontItalic");
            daPrintMain.UpdateCommand.Parameters.Add("@FooterFontBold", DbType.Int32, 4, "FooterFontBold");

            daPrintMain.UpdateCommand.Parameters.Add("@ShowPageNumber", DbType.Int32, 4, "ShowPageNumber");
            daPrintMain.UpdateCommand.Parameters.Add("@PageNumberAlign", DbType.Int32, 4, "PageNumberAlign");
            daPrintMain.UpdateCommand.Parameters.Add("@PageNumberFormat", DbType.Int32, 4, "PageNumberFormat");
            daPrintMain.UpdateCommand.Parameters.Add("@PageNumberFontName", DbType.String, 255, "PageNumberFontName");
            daPrintMain.UpdateCommand.Parameters.Add("@PageNumberFontSize", DbType.Double, 8, "PageNumberFontSize");
            daPrintMain.UpdateCommand.Parameters.Add("@PageNumberFontItalic", DbType.Int32, 4, "PageNumberFontItalic");
            daPrintMain.UpdateCommand.Parameters.Add("@PageNumberFontBold", DbType.Int32, 4, "PageNumberFontBold");

            System.Data.DataSet ds = new DataSet("GridExternal");

            // Fill with a DataSet puts the rows into the adapter's default table, which is the
            // table Update(ds) writes back. That is why Tables[0] is also the update target.
            daPrintMain.Fill(ds);

            // Holds either no rows or the rows matching the id.
            DataTable DT = ds.Tables[0];
            
            DataRow DR;
            // An added row takes its key from _Sexternal, which must already hold an id not used
            // in the table; QueryMaxId plus 1 is one such id. For an existing layout, Rows[0]
            // throws if no row had that id, for example after DeleteById removed it.
            if (this._IsNew)
            {
                DR = DT.NewRow();
                DT.Rows.Add(DR);
                // Only a new row gets its key assigned; an existing row keeps the key it was
                // loaded with, which the update's WHERE clause relies on.
                DR["Sexternal"] = this._Sexternal;
            }
            else
            {
                DR = DT.Rows[0];
            }
            // Values are copied by column name, so a name missing from the loaded table throws
            // ArgumentException before anything is written.
            DR["GridName"] = this._GridName;
            DR["LandScape"] = this.LandScape;
            DR["CustomGridPrint"] = this.CustomGridPrint;
            DR["RowHeight"] = this.RowHeight;
            DR["GridDataFontName"] = this.GridDataFontName;
            DR["GridDataFontSize"] = this.GridDataFontSize;
            DR["GridDataFontBold"] = this.GridDataFontBold;
            DR["GridDataFontItalic"] = this.GridDataFontItalic;
            DR["ShowHeader"] = this.ShowHeader;
            DR["HeaderAlign"] = this.HeaderAlign;
            DR["HeaderText"] = this.HeaderText;
            DR["HeaderFontName"] = this.HeaderFontName;
            DR["HeaderFontSize"] = this.HeaderFontSize;
            DR["HeaderFontBold"] = this.HeaderFontBold;
            DR["HeaderFontItalic"] = this.HeaderFontItalic;
            DR["ShowFooter"] = this.ShowFooter;
            DR["FooterAlign"] = this.FooterAlign;
            DR["FooterText"] = this.FooterText;
            DR["FooterFontName"] = this.FooterFontName;
            DR["FooterFontSize"] = this.FooterFontSize;
            DR["FooterFontBold"] = this.FooterFontBold;
            DR["FooterFontItalic"] = this.FooterFontItalic;
            DR["ShowPageNumber"] = this.ShowPageNumber;
            DR["PageNumberAlign"] = this.PageNumberAlign;
            DR["PageNumberFormat"] = this.PageNumberFormat;
            DR["PageNumberFontName"] = this.PageNumberFontName;
            DR["PageNumberFontSize"] = this.PageNumberFontSize;
            DR["PageNumberFontBold"] = this.PageNumberFontBold;
            DR["PageNumberFontItalic"] = this.PageNumberFontItalic;
           
            // Sends one command for the single row, chosen by its RowState: Added gives the INSERT
            // and Modified gives the UPDATE.
            daPrintMain.Update(ds);

            return true;
        }

        /// <summary>
        /// Starts a read over every layout, in whatever order SQLite returns the rows, since the
        /// query has no ORDER BY. This only overwrites _Reader, so any reader still open there
        /// should be closed first with CloseReader.
        /// </summary>
        public void OpenAllReader()
        {
            String SQL = "SELECT * FROM GridExternal";

            SQLiteCommand cmd = new SQLiteCommand(App.Connection);
            cmd.CommandText = SQL;
            this._Reader = cmd.ExecuteReader();
        }

        /// <summary>
        /// Works like OpenAllReader but is limited to one id. With no match, the first ReadNext
        /// returns false and the fields keep their previous values.
        /// </summary>
        public void OpenReaderById(int Sexternal)
        {
            String SQL = "SELECT * FROM GridExternal WHERE Sexternal=" + Sexternal.ToString();

            SQLiteCommand cmd = new SQLiteCommand(App.Connection);
            cmd.CommandText = SQL;
            this._Reader = cmd.ExecuteReader();
        }

        /// <summary>
        /// Cursor shared by the Open methods, ReadNext, QueryMaxId and CloseReader. It is null
        /// until one of them runs, so ReadNext before any Open call throws.
        /// </summary>
        private SQLiteDataReader _Reader;
        /// <summary>
        /// Advances the reader and, when a row exists, overwrites the id, the name and every
        /// property from it, then returns true. At the end it returns false and leaves the fields
        /// as they were. Columns are found by name on each call, so column order does not matter,
        /// but no read checks for NULL, so each column must hold a value of the type read.
        /// </summary>
        public Boolean ReadNext()
        {
            int ord;
            if (this._Reader.Read() == true)
            {
                ord = this._Reader.GetOrdinal("Sexternal");
                this._Sexternal = this._Reader.GetInt32(ord);

                ord = this._Reader.GetOrdinal("GridName");
                this._GridName = this._Reader.GetString(ord);

                ord = this._Reader.GetOrdinal("LandScape");
                // Example: a stored 1 gives true, while 0 or 2 both give false.
                this.LandScape = (this._Reader.GetInt32(ord) == 1) ? true : false;

                ord = this._Reader.GetOrdinal("CustomGridPrint");
                this.CustomGridPrint = (this._Reader.GetInt32(ord) == 1) ? true : false;

                ord = this._Reader.GetOrdinal("RowHeight");
                this.RowHeight = this._Reader.GetDouble(ord);

                ord = this._Reader.GetOrdinal("GridDataFontName");
                this.GridDataFontName = this._Reader.GetString(ord);
                
                ord = this._Reader.GetOrdinal("GridDataFontSize");
                this.GridDataFontSize = this._Reader.GetDouble(ord);

                ord = this._Reader.GetOrdinal("GridDataFontBold");
                this.GridDataFontBold = (this._Reader.GetInt32(ord) == 1) ? true : false;

                ord = this._Reader.GetOrdinal("GridDataFontItalic");
                this.GridDataFontItalic = (this._Reader.GetInt32(ord) == 1) ? true : false;

                ord = this._Reader.GetOrdinal("ShowHeader");
                this.ShowHeader = (this._Reader.GetInt32(ord) == 1) ? true : false;

                ord = this._Reader.GetOrdinal("HeaderAlign");
                this.HeaderAlign = this._Reader.GetInt32(ord);

                ord = this._Reader.GetOrdinal("HeaderText");
                this.HeaderText = this._Reader.GetString(ord);

                ord = this._Reader.GetOrdinal("HeaderFontName");
                this.HeaderFontName = this._Reader.GetString(ord);

                ord = this._Reader.GetOrdinal("HeaderFontSize");
                this.HeaderFontSize = this._Reader.GetDouble(ord);

                ord = this._Reader.GetOrdinal("HeaderFontBold");
                this.HeaderFontBold = (this._Reader.GetInt32(ord) == 1) ? true : false;
                
                ord = this._Reader.GetOrdinal("HeaderFontItalic");
                this.HeaderFontItalic = (this._Reader.GetInt32(ord) == 1) ? true : false;

                ord = this._Reader.GetOrdinal("ShowFooter");
                this.ShowFooter = (this._Reader.GetInt32(ord) == 1) ? true : false;
                
                ord = this._Reader.GetOrdinal("FooterAlign");
                this.FooterAlign = this._Reader.GetInt32(ord);
                
                ord = this._Reader.GetOrdinal("FooterText");
                this.FooterText = this._Reader.GetString(ord);

                ord = this._Reader.GetOrdinal("FooterFontName");
                this.FooterFontName = this._Reader.GetString(ord);
                
                ord = this._Reader.GetOrdinal("FooterFontSize");
                this.FooterFontSize = this._Reader.GetDouble(ord);

                ord = this._Reader.GetOrdinal("FooterFontBold");
                this.FooterFontBold = (this._Reader.GetInt32(ord) == 1) ? true : false;

                ord = this._Reader.GetOrdinal("FooterFontItalic");
                this.FooterFontItalic = (this._Reader.GetInt32(ord) == 1) ? true : false;
                
                ord = this._Reader.GetOrdinal("ShowPageNumber");
                this.ShowPageNumber = (this._Reader.GetInt32(ord) == 1) ? true : false;
                
                ord = this._Reader.GetOrdinal("PageNumberAlign");
                this.PageNumberAlign = this._Reader.GetInt32(ord);
                
                ord = this._Reader.GetOrdinal("PageNumberFormat");
                this.PageNumberFormat = this._Reader.GetInt32(ord);
                
                ord = this._Reader.GetOrdinal("PageNumberFontName");
                this.PageNumberFontName = this._Reader.GetString(ord);

                ord = this._Reader.GetOrdinal("PageNumberFontSize");
                this.PageNumberFontSize = this._Reader.GetDouble(ord);

                ord = this._Reader.GetOrdinal("PageNumberFontBold");
                this.PageNumberFontBold = (this._Reader.GetInt32(ord) == 1) ? true : false;

                ord = this._Reader.GetOrdinal("PageNumberFontItalic");
                this.PageNumberFontItalic = (this._Reader.GetInt32(ord) == 1) ? true : false;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the largest Sexternal in the table, or 0 when the table is empty. With ids 3 and
        /// 7 it returns 7, and 8 is then an id not yet in the table.
        /// </summary>
        public int QueryMaxId()
        {
            int ord, nMax = 0;
            String SQL = "SELECT max(Sexternal) as MaxSexternal FROM GridExternal";
            SQLiteCommand cmd = new SQLiteCommand(App.Connection);
            cmd.CommandText = SQL;
            // This replaces whatever reader an Open method left in _Reader, so a read loop started
            // before this call loses its reader.
            this._Reader = cmd.ExecuteReader();
            if (this._Reader.Read() == true)
            {
                ord = this._Reader.GetOrdinal("MaxSexternal");
                // max over no rows still yields one row, holding NULL; this check turns that case
                // into the initial 0 instead of letting GetInt32 fail.
                if (!(this._Reader.IsDBNull(ord)))
                    nMax = this._Reader.GetInt32(ord);
            }

            // Closed here because only the single aggregate row is needed. A later CloseReader
            // sees the reader already closed and does nothing.
            this._Reader.Close();

            return nMax;
        }

        /// <summary>
        /// _Reader must have been set by an earlier Open call or QueryMaxId. Calling this first
        /// throws on null. Calling it on a reader that is already closed does nothing.
        /// </summary>
        public void CloseReader()
        {
            if (!(this._Reader.IsClosed))
                this._Reader.Close();
        }

        /// <summary>
        /// Removes every row whose Sexternal equals the id and returns how many were deleted, 0
        /// when none matched. It leaves this object's fields, _IsNew and _Reader untouched.
        /// </summary>
        public int DeleteById(int Sexternal)
        {
            String SQL = "DELETE FROM GridExternal WHERE Sexternal=" + Sexternal.ToString();

            DbCommand cmd = new SQLiteCommand(App.Connection);
            cmd.CommandText = SQL;
            // The count comes straight from SQLite's changes for this statement.
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Sets only the name, row height and font defaults: Arial everywhere, data, footer and
        /// page number at size 12, header at 18, row height 28. Booleans stay false and the align,
        /// format and id values stay 0. SaveToDatabase inserts only after SetIsNew(true), and
        /// inserts with id 0 unless SetLayoutId is called first.
        /// </summary>
        public ReportLayout()
        {
            this._GridName = "New Grid";
            this.RowHeight = 28;
            this.GridDataFontName = "Arial";
            this.GridDataFontSize = 12;

            // Empty strings rather than null, so a saved layout stores text that ReadNext's
            // GetString can read back.
            this.HeaderText = "";
            this.HeaderFontName = "Arial";
            this.HeaderFontSize = 18;

            this.FooterText = "";
            this.FooterFontName = "Arial";
            this.FooterFontSize = 12;

            this.PageNumberFontName = "Arial";
            this.PageNumberFontSize = 12;
        }
    };
}
