// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: DevExpress.Xpf.Grid (grid control, table view, columns, summaries, grid localizer),
// the grid theme keys (DevExpress.Xpf.Grid.Themes) and DevExpress.Xpf.Grid.Printing (only imported).

using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Utils.Localization;

namespace DevExpress.Xpf.Grid
{
    public delegate void CurrentItemChangedEventHandler(object sender, CurrentItemChangedEventArgs e);

    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
    }

    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew,
        KeepOld,
        RemoveOld
    }

    public enum GridViewNavigationStyle
    {
        Row,
        Cell,
        None
    }

    public class GridColumn : FrameworkContentElement
    {
        public DevExpress.Utils.DefaultBoolean AllowEditing { get; set; } = DevExpress.Utils.DefaultBoolean.Default;

        public ControlTemplate EditTemplate { get; set; }

        public string FieldName { get; set; }

        public object Header { get; set; }

        public bool ReadOnly { get; set; }

        public bool Visible { get; set; } = true;

        public double Width { get; set; } = double.NaN;
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }

    public class GridSummaryItem : FrameworkContentElement
    {
        public DevExpress.Data.SummaryItemType SummaryType { get; set; }
    }

    public class GridSummaryItemCollection : ObservableCollection<GridSummaryItem>
    {
    }

    public class DataViewBase : Control
    {
        public bool AllowEditing { get; set; } = true;
    }

    public class TableView : DataViewBase, DevExpress.Xpf.Printing.IPrintableControl
    {
        public bool AutoWidth { get; set; }

        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowTotalSummary { get; set; }

        public bool PrintTotalSummary { get; set; } = true;

        public GridViewNavigationStyle NavigationStyle { get; set; }

        public int FocusedRowHandle { get; set; }

        public Style PrintCellStyle { get; set; }

        public Style PrintColumnHeaderStyle { get; set; }

        public Style PrintTotalSummaryStyle { get; set; }

        /// <summary>
        /// This stub never raises CellValueChanged, nor GridControl its CurrentItemChanged, unlike
        /// DevExpress, which raises them when a cell value is edited and when the focused row
        /// changes.
        /// </summary>
        public event CellValueChangedEventHandler CellValueChanged;

        /// <summary>
        /// BestFitColumns, RefreshData and every Export method in this stub do nothing, unlike
        /// DevExpress, where they size columns to their content, reload the data and write the view
        /// to the given file.
        /// </summary>
        public void BestFitColumns()
        {
        }

        public bool CommitEditing()
        {
            // Returns true without committing anything, unlike DevExpress, which posts the active
            // editor's value and reports whether that succeeded.
            return true;
        }

        public void ExportToCsv(string filePath)
        {
        }

        public void ExportToDocx(string filePath)
        {
        }

        public void ExportToHtml(string filePath)
        {
        }

        public void ExportToMht(string filePath)
        {
        }

        public void ExportToPdf(string filePath)
        {
        }

        public void ExportToRtf(string filePath)
        {
        }

        public void ExportToText(string filePath)
        {
        }

        public void ExportToXls(string filePath)
        {
        }

        public void ExportToXlsx(string filePath)
        {
        }

        public void ExportToXps(string filePath)
        {
        }

        public void ExportToImage(string filePath, DevExpress.XtraPrinting.ImageExportOptions options)
        {
        }
    }

    public class GridControl : Control
    {
        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public GridSummaryItemCollection TotalSummary { get; } = new GridSummaryItemCollection();

        public DataViewBase View { get; set; }

        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; } = AutoGenerateColumnsMode.AddNew;

        public object ItemsSource { get; set; }

        public bool ShowLoadingPanel { get; set; }

        public event CurrentItemChangedEventHandler CurrentItemChanged;

        // No sorting or filtering here, so a row handle is the row's index in the bound list; a
        // DataTable is bound through its default view, whose items are DataRowViews.
        public object GetRow(int rowHandle)
        {
            IList list = ItemsSource is IListSource source ? source.GetList() : ItemsSource as IList;
            return list != null && rowHandle >= 0 && rowHandle < list.Count ? list[rowHandle] : null;
        }

        public int GetRowHandleByListIndex(int listIndex)
        {
            return listIndex;
        }

        public void RefreshData()
        {
        }
    }

    public enum GridControlStringId
    {
    }

    public class GridControlLocalizer : XtraLocalizer<GridControlStringId>
    {
    }
}

namespace DevExpress.Xpf.Grid.Themes
{
    public enum TableViewThemeKeys
    {
        DefaultPrintHeaderStyle,
        DefaultPrintCellStyle
    }

    // Key of a grid theme resource; Themes/Generic.xaml of this assembly holds the styles.
    public class TableViewThemeKeyExtension : ResourceKey
    {
        public TableViewThemeKeys ResourceKey { get; set; }

        public override Assembly Assembly
        {
            get { return typeof(TableViewThemeKeyExtension).Assembly; }
        }

        public override bool Equals(object obj)
        {
            return obj is TableViewThemeKeyExtension other && other.ResourceKey == ResourceKey;
        }

        public override int GetHashCode()
        {
            return ResourceKey.GetHashCode();
        }
    }
}

// Grid namespace the program imports without using a type from it.
namespace DevExpress.Xpf.Grid.Printing
{
    public static class TableViewPrintingHelper
    {
    }
}
