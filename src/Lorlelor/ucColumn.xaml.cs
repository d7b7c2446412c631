/*
 * User control for renaming customer and house columns, each shown as a header-only column of its
 * grid with its ColumnInfo record kept in Tag. DoGetColumn must run first: it fills both grids and
 * shows each first name in its title box. The navigation buttons move a per-grid index kept in
 * range by ShowColumn, the apply buttons copy the title-box text into the selected header and
 * raise DataChanged, and DoSaveColumn writes every header back as its record's name. The house
 * grid is loaded and saved even when its group is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using ColumnModels;
using DataBlockStore;

namespace Lorlelor
{
    /// <summary>
    /// ucColumn.xaml 的交互逻辑
    /// 客户资料和楼盘资料的栏目名称维护，布局与新建项目向导的 NewProjectPage2 相同：
    /// 每个栏目是表格中的一列，列标题即栏目名称。
    /// </summary>
    public partial class ucColumn : UserControl
    {
        /// <summary>
        /// Bubbling event raised after a header is renamed, so containing elements can react to the
        /// unsaved change.
        /// </summary>
        public static RoutedEvent DataChangedEvent;

        /// <summary>
        /// 标题框中显示的客户资料栏目的索引
        /// </summary>
        int selectedCustomerColumn = 0;
        /// <summary>
        /// 标题框中显示的楼盘资料栏目的索引
        /// </summary>
        int selectedHouseColumn = 0;

        static ucColumn()
        {
            // Registered once in the static constructor, before any instance exists, because a
            // routed event name can be registered only once per owner type.
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucColumn));
        }

        public ucColumn()
        {
            InitializeComponent();

            // 不使用楼盘资料时，不显示楼盘资料的栏目
            if (!App.UseHouseData)
            {
                lgHouse.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// CLR wrapper so handlers can be attached to the routed event with += or in XAML.
        /// </summary>
        public event RoutedEventHandler DataChanged
        {
            add { this.AddHandler(DataChangedEvent, value); }
            remove { this.RemoveHandler(DataChangedEvent, value); }
        }

        public void DoGetColumn()
        {
            LoadColumns(gridCustomer, (int)CustomerHouseColumn.Customer);
            LoadColumns(gridHouse, (int)CustomerHouseColumn.House);
            // Passing null works because the handlers ignore their arguments; this resets both
            // indexes to 0 and shows the first names.
            First_Customer(null, null);
            First_House(null, null);
        }

        /// <summary>
        /// 栏目的编号、顺序和类型不变，只改写列名
        /// </summary>
        public void DoSaveColumn()
        {
            SaveColumns(gridCustomer);
            SaveColumns(gridHouse);
        }

        /// <summary>
        /// 类型 0 为客户资料，1 为楼盘资料
        /// </summary>
        void LoadColumns(GridControl grid, int columnType)
        {
            // Clearing first lets DoGetColumn run again without duplicating columns.
            grid.Columns.Clear();
            var columns = new ColumnInfo();
            columns.OpenReaderByType(columnType);
            while (columns.ReadNext())
            {
                // The reading object is reused for every row, so each column gets its own
                // ColumnInfo copy of the current values.
                GridColumn gc = new GridColumn();
                gc.Header = columns.ColumnName;
                gc.Width = 50;     //GridColumnWidth
                // 栏目记录保存在 Tag 中，保存时写回
                gc.Tag = new ColumnInfo() { ColumnID = columns.ColumnID, ColumnOrder = columns.ColumnOrder, ColumnType = columns.ColumnType, ColumnName = columns.ColumnName };
                grid.Columns.Add(gc);
            }
            columns.CloseReader();
        }

        void SaveColumns(GridControl grid)
        {
            // Each header is read back into the record kept in Tag, so renames made through
            // ApplyColumn reach the database only here.
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                var column = (ColumnInfo)grid.Columns[i].Tag;
                column.ColumnName = grid.Columns[i].Header.ToString();
                column.Save();
            }
        }

        /// <summary>
        /// 把索引限制在列的范围内，并在标题框中显示该列的列名；返回限制后的索引
        /// </summary>
        int ShowColumn(GridControl grid, TextEdit title, int idx)
        {
            // With 5 columns, 7 becomes 4 and -1 becomes 0. An empty grid first gives -1, then 0,
            // and the last check leaves the title unchanged, so 0 comes back.
            if (idx > grid.Columns.Count - 1)
                idx = grid.Columns.Count - 1;
            if (idx < 0)
                idx = 0;
            if (idx < grid.Columns.Count)
                title.Text = grid.Columns[idx].Header.ToString();
            return idx;
        }

        /// <summary>
        /// 列名反映
        /// </summary>
        void ApplyColumn(GridControl grid, TextEdit title, int idx)
        {
            string columnTitle = title.Text.Trim();
            // A blank or whitespace-only name is refused with a warning, and the header keeps its
            // old text.
            if (columnTitle.Length == 0)
            {
                MessageBox.Show("请输入栏目名称", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Guards an empty grid, where the index is 0 but there is no column.
            if (idx < grid.Columns.Count)
            {
                grid.Columns[idx].Header = columnTitle;
                RaiseEvent(new RoutedEventArgs(DataChangedEvent));
            }
        }

        private void First_Customer(object sender, RoutedEventArgs e)
        {
            // Each handler stores the clamped index ShowColumn returns, so Previous at the first
            // column and Next at the last stay where they are.
            selectedCustomerColumn = ShowColumn(gridCustomer, columnTitleCustomer, 0);
        }

        private void Previous_Customer(object sender, RoutedEventArgs e)
        {
            selectedCustomerColumn = ShowColumn(gridCustomer, columnTitleCustomer, selectedCustomerColumn - 1);
        }

        private void Next_Customer(object sender, RoutedEventArgs e)
        {
            selectedCustomerColumn = ShowColumn(gridCustomer, columnTitleCustomer, selectedCustomerColumn + 1);
        }

        private void Last_Customer(object sender, RoutedEventArgs e)
        {
            selectedCustomerColumn = ShowColumn(gridCustomer, columnTitleCustomer, gridCustomer.Columns.Count - 1);
        }

        private void cmdApplyColumnCustomer_Click(object sender, RoutedEventArgs e)
        {
            ApplyColumn(gridCustomer, columnTitleCustomer, selectedCustomerColumn);
        }

        private void First_House(object sender, RoutedEventArgs e)
        {
            selectedHouseColumn = ShowColumn(gridHouse, columnTitleHouse, 0);
        }

        private void Previous_House(object sender, RoutedEventArgs e)
        {
            selectedHouseColumn = ShowColumn(gridHouse, columnTitleHouse, selectedHouseColumn - 1);
        }

        private void Next_House(object sender, RoutedEventArgs e)
        {
            selectedHouseColumn = ShowColumn(gridHouse, columnTitleHouse, selectedHouseColumn + 1);
        }

        private void Last_House(object sender, RoutedEventArgs e)
        {
            // Last on an empty grid passes -1, which ShowColumn turns into 0.
            selectedHouseColumn = ShowColumn(gridHouse, columnTitleHouse, gridHouse.Columns.Count - 1);
        }

        private void cmdApplyColumnHouse_Click(object sender, RoutedEventArgs e)
        {
            ApplyColumn(gridHouse, columnTitleHouse, selectedHouseColumn);
        }
    }
}
