/*
 * Plain settable property bag for one column: header text, header width, a centering flag, and two
 * replacement values, with no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data.SQLite;

namespace Lorlelor
{
    public class RoundWinnerShowColumnData
    {
        public string Header { get; set; }
        public double HeaderWidth { get; set; }
        public bool ColumnDataCenterHorizontal { get; set; }
        public int ReplaceFrom { get; set; }
        public string ReplaceString { get; set; }
    }
}
