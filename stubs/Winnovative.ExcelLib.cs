// Replacement for Winnovative.ExcelLib, the commercial Excel library the imports used, with only
// the members the program calls. It reads on NPOI: .xls (HSSF) and .xlsx (XSSF) files through
// WorkbookFactory, and CSV text split with the given encoding and separator. Every cell is kept
// as text, and every failure is thrown as ExcelLibException.

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using NPOI.SS.UserModel;

namespace Winnovative.ExcelLib
{
    public enum ExcelWorkbookFormat
    {
        Xls_2003
    }

    public class ExcelWorkbookDefaultSettings
    {
        // Cells are kept as text whatever this says; the program always sets it to false.
        public bool ParseCSVStrings { get; set; }
    }

    public class ExcelLibException : Exception
    {
        public ExcelLibException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class ExcelWorkbook
    {
        private List<ExcelWorksheet> worksheets = new List<ExcelWorksheet>();

        private ExcelWorkbook()
        {
        }

        // Reads every sheet of a .xls or .xlsx file as text; the file is closed again here.
        public ExcelWorkbook(string path)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    IWorkbook book = WorkbookFactory.Create(stream);
                    DataFormatter formatter = new DataFormatter();
                    IFormulaEvaluator evaluator = book.GetCreationHelper().CreateFormulaEvaluator();
                    for (int i = 0; i < book.NumberOfSheets; i++)
                    {
                        ISheet sheet = book.GetSheetAt(i);
                        List<string[]> rows = new List<string[]>();
                        for (int r = 0; r <= sheet.LastRowNum; r++)
                        {
                            IRow row = sheet.GetRow(r);
                            string[] cells = new string[row == null || row.LastCellNum < 0 ? 0 : row.LastCellNum];
                            for (int c = 0; c < cells.Length; c++)
                            {
                                cells[c] = formatter.FormatCellValue(row.GetCell(c), evaluator);
                            }
                            rows.Add(cells);
                        }
                        worksheets.Add(new ExcelWorksheet(rows));
                    }
                    book.Close();
                }
            }
            catch (Exception ex)
            {
                throw new ExcelLibException(ex.Message, ex);
            }
        }

        // The library's own licence key: accepted and not checked.
        public string LicenseKey { get; set; }

        public List<ExcelWorksheet> Worksheets
        {
            get { return worksheets; }
        }

        // Everything was read when the workbook was made, so there is nothing left to release.
        public void Close()
        {
        }

        public static ExcelWorkbook LoadFromCsv(string path, Encoding encoding, string separator, int startRow, int startColumn, ExcelWorkbookFormat format, ExcelWorkbookDefaultSettings settings)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return LoadFromCsv(stream, encoding, separator, startRow, startColumn, format, settings);
                }
            }
            catch (ExcelLibException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ExcelLibException(ex.Message, ex);
            }
        }

        // The stream is read to its end here and left open; the caller closes it right after.
        // The text lands in one sheet with its first cell at (startRow, startColumn), 1-based.
        public static ExcelWorkbook LoadFromCsv(Stream stream, Encoding encoding, string separator, int startRow, int startColumn, ExcelWorkbookFormat format, ExcelWorkbookDefaultSettings settings)
        {
            try
            {
                string text;
                using (StreamReader reader = new StreamReader(stream, encoding, true, 4096, true))
                {
                    text = reader.ReadToEnd();
                }
                List<string[]> rows = SplitCsv(text, separator ?? "");
                for (int r = 0; r < rows.Count && startColumn > 1; r++)
                {
                    string[] cells = new string[rows[r].Length + startColumn - 1];
                    rows[r].CopyTo(cells, startColumn - 1);
                    rows[r] = cells;
                }
                for (int r = 1; r < startRow; r++)
                {
                    rows.Insert(0, new string[0]);
                }
                ExcelWorkbook book = new ExcelWorkbook();
                book.worksheets.Add(new ExcelWorksheet(rows));
                return book;
            }
            catch (Exception ex)
            {
                throw new ExcelLibException(ex.Message, ex);
            }
        }

        // Splits CSV text into rows of cells. A field that starts with a double quote runs to the
        // closing quote and may hold separators, line breaks and doubled quotes ("").
        private static List<string[]> SplitCsv(string text, string separator)
        {
            List<string[]> rows = new List<string[]>();
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            int i = 0;
            while (i < text.Length)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i += 2;
                    }
                    else
                    {
                        if (ch == '"')
                        {
                            quoted = false;
                        }
                        else
                        {
                            cell.Append(ch);
                        }
                        i++;
                    }
                }
                else if (ch == '"' && cell.Length == 0)
                {
                    quoted = true;
                    i++;
                }
                else if (separator.Length > 0 && string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
                {
                    cells.Add(cell.ToString());
                    cell.Length = 0;
                    i += separator.Length;
                }
                else if (ch == '\r' || ch == '\n')
                {
                    cells.Add(cell.ToString());
                    cell.Length = 0;
                    rows.Add(cells.ToArray());
                    cells.Clear();
                    i += (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ? 2 : 1;
                }
                else
                {
                    cell.Append(ch);
                    i++;
                }
            }
            if (cell.Length > 0 || cells.Count > 0)
            {
                cells.Add(cell.ToString());
                rows.Add(cells.ToArray());
            }
            return rows;
        }
    }

    public class ExcelWorksheet
    {
        // Row r, column c (1-based) is rows[r - 1][c - 1]; cells past a row's end are empty.
        private List<string[]> rows;

        internal ExcelWorksheet(List<string[]> rows)
        {
            this.rows = rows;
        }

        // The smallest range holding every non-empty cell; an empty sheet gives an empty range.
        public ExcelRange UsedRange
        {
            get
            {
                int firstRow = 0, firstColumn = 0, lastRow = 0, lastColumn = 0;
                for (int r = 1; r <= rows.Count; r++)
                {
                    for (int c = 1; c <= rows[r - 1].Length; c++)
                    {
                        if (!string.IsNullOrEmpty(rows[r - 1][c - 1]))
                        {
                            if (firstRow == 0)
                            {
                                firstRow = r;
                            }
                            lastRow = r;
                            if (firstColumn == 0 || c < firstColumn)
                            {
                                firstColumn = c;
                            }
                            if (c > lastColumn)
                            {
                                lastColumn = c;
                            }
                        }
                    }
                }
                if (firstRow == 0)
                {
                    return new ExcelRange(1, 1, 0, 0);
                }
                return new ExcelRange(firstRow, firstColumn, lastRow, lastColumn);
            }
        }

        public ExcelRange this[int firstRow, int firstColumn, int lastRow, int lastColumn]
        {
            get { return new ExcelRange(firstRow, firstColumn, lastRow, lastColumn); }
        }

        // One text column per column of the range. Rows of the range past the sheet's last row
        // are left out. Header texts that are empty or repeated get the default ColumnN names.
        public DataTable GetDataTable(ExcelRange range, bool firstRowIsColumnNames)
        {
            DataTable table = new DataTable();
            int lastRow = Math.Min(range.LastRow, rows.Count);
            int row = range.FirstRow;
            for (int c = range.FirstColumn; c <= range.LastColumn; c++)
            {
                string name = firstRowIsColumnNames && row <= lastRow ? GetText(row, c) : "";
                if (name.Length == 0 || table.Columns.Contains(name))
                {
                    table.Columns.Add();
                }
                else
                {
                    table.Columns.Add(name);
                }
            }
            if (firstRowIsColumnNames)
            {
                row++;
            }
            for (; row <= lastRow; row++)
            {
                DataRow dataRow = table.NewRow();
                for (int c = range.FirstColumn; c <= range.LastColumn; c++)
                {
                    dataRow[c - range.FirstColumn] = GetText(row, c);
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }

        private string GetText(int row, int column)
        {
            if (row < 1 || row > rows.Count || column < 1 || column > rows[row - 1].Length)
            {
                return "";
            }
            return rows[row - 1][column - 1] ?? "";
        }
    }

    public class ExcelRange
    {
        internal ExcelRange(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            FirstRow = firstRow;
            FirstColumn = firstColumn;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        internal int FirstRow { get; private set; }
        internal int FirstColumn { get; private set; }
        internal int LastRow { get; private set; }
        internal int LastColumn { get; private set; }
    }
}
