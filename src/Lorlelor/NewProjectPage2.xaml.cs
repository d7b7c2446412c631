/*
 * Lets the user edit the column sets of two DevExpress grids, a customer grid and a house grid, by
 * stepping through their columns, renaming the selected one, adding columns and deleting them.
 * Each grid has its own selected-column index, which the navigation methods move and which the
 * rename, delete and CanExecute handlers all read. Every move copies the selected column's header
 * into a text box, and the apply handler writes the edited text back to that same column. When the
 * page loads, it reads the owning NewProject window's mode and either collapses the house section
 * or sizes it like the customer section.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace Lorlelor
{
    /// <summary>
    /// NewProjectPage2.xaml の相互作用ロジック
    /// </summary>
    public partial class NewProjectPage2 : Page
    {
        /// <summary>
        /// Index into gridCustomer.Columns of the column shown in columnTitleCustomer. It starts at
        /// 0 to match the constructor, which shows the first header.
        /// </summary>
        int selectedCustomerColumn = 0;
        /// <summary>
        /// Same role as selectedCustomerColumn, but for gridHouse and columnTitleHouse.
        /// </summary>
        int selectedHouseColumn = 0;

        /// <summary>
        /// Routed commands for customer column navigation. Whether each is enabled comes from the
        /// matching CanExecute handler below.
        /// </summary>
        public static RoutedCommand ColumnFirstCustomerCmd = new RoutedCommand();
        public static RoutedCommand ColumnPreviousCustomerCmd = new RoutedCommand();
        public static RoutedCommand ColumnNextCustomerCmd = new RoutedCommand();
        public static RoutedCommand ColumnLastCustomerCmd = new RoutedCommand();

        /// <summary>
        /// The house counterparts of the customer navigation commands, gated by
        /// selectedHouseColumn.
        /// </summary>
        public static RoutedCommand ColumnFirstHouseCmd = new RoutedCommand();
        public static RoutedCommand ColumnPreviousHouseCmd = new RoutedCommand();
        public static RoutedCommand ColumnNextHouseCmd = new RoutedCommand();
        public static RoutedCommand ColumnLastHouseCmd = new RoutedCommand();

        private void ColumnFirstCustomerCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // First and Previous are disabled while the first column is selected. For example,
            // index 0 gives false and index 1 gives true.
            e.CanExecute = (selectedCustomerColumn > 0);
        }
        private void ColumnPreviousCustomerCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (selectedCustomerColumn > 0);
        }
        private void ColumnNextCustomerCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Next and Last are enabled only below the last index. With 3 columns, index 2 gives 2
            // < 2, which is false. With a single column, Count - 1 is 0, so they stay disabled.
            e.CanExecute = (selectedCustomerColumn < gridCustomer.Columns.Count - 1);
        }
        private void ColumnLastCustomerCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (selectedCustomerColumn < gridCustomer.Columns.Count - 1);
        }

        private void ColumnFirstHouseCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same rule as the customer handlers, applied to selectedHouseColumn.
            e.CanExecute = (selectedHouseColumn > 0);
        }
        private void ColumnPreviousHouseCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (selectedHouseColumn > 0);
        }
        private void ColumnNextHouseCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same upper bound as the customer handlers, using gridHouse's column count.
            e.CanExecute = (selectedHouseColumn < gridHouse.Columns.Count - 1);
        }
        private void ColumnLastHouseCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (selectedHouseColumn < gridHouse.Columns.Count - 1);
        }

        public NewProjectPage2()
        {
            InitializeComponent();

            // The theme is set after InitializeComponent, so it covers the controls the call has
            // just built.
            ThemeManager.SetThemeName(this, App.Theme);

            // 先頭の項目を選択
            GridColumn gc = gridCustomer.Columns.ElementAtOrDefault(0);
            // This expects each grid to define at least one column with a header, because the
            // header of column 0 is read directly.
            columnTitleCustomer.Text = gc.Header.ToString();
            gc = gridHouse.Columns.ElementAtOrDefault(0);
            columnTitleHouse.Text = gc.Header.ToString();
        }


        /// <summary>
        /// Window.GetWindow needs the page to be hosted in a window, which is why the mode is
        /// checked on Loaded rather than in the constructor.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // 薬価モードのときは、ハウスを表示しない
            if (((NewProject)(Window.GetWindow(this))).lorlelorMode == 0)
            {
                // Mode 0 collapses the house layout group by setting its height to zero. Any other
                // mode gives it the customer group's height.
                lgHouse.Height = 0;
            }
            // ハウスを表示する
            else
            {
                lgHouse.Height = lgCustomer.Height;
            }
        }

        /// <summary>
        /// 列追加
        /// </summary>
        private void cmdAddColumnCustomer_Click(object sender, RoutedEventArgs e)
        {
            // A new column gets the header "列" and a width of 50.
            GridColumn gc = new GridColumn();
            gc.Header = "列";
            gc.Width = 50;     //GridColumnWidth
            gridCustomer.Columns.Add(gc);

            // This selects the new last column, so its placeholder header shows up in the text box
            // ready for renaming.
            Last_Customer(null, null);
        }

        /// <summary>
        /// 列削除
        /// </summary>
        private void cmdDeleteColumnCustomer_Click(object sender, RoutedEventArgs e)
        {
            // 最後の列は削除させない
            if (gridCustomer.Columns.Count > 1)
            {
                // This removes the selected column. The selection is then reset to 0, because the
                // old index can fall past the end. For example, deleting index 2 out of 3 columns
                // leaves only indexes 0 and 1.
                gridCustomer.Columns.RemoveAt(selectedCustomerColumn);
                First_Customer(null, null);
            }
            else
            {
                // A grid always keeps at least one column, so the navigation methods can always
                // read a header.
                MessageBox.Show("最後の列は削除できません", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        ///  先頭の列を選択
        /// </summary>
        private void First_Customer(object sender, RoutedEventArgs e)
        {
            // This resets the selection and refreshes the text box from column 0.
            selectedCustomerColumn = 0;
            GridColumn gc = gridCustomer.Columns.ElementAtOrDefault(selectedCustomerColumn);
            columnTitleCustomer.Text = gc.Header.ToString();
        }

        /// <summary>
        /// 前の項目を選択
        /// </summary>
        private void Previous_Customer(object sender, RoutedEventArgs e)
        {
            if (selectedCustomerColumn == 0)
            {
                // At index 0, a message is shown instead of letting the index go negative.
                MessageBox.Show("それ以上前の列はありません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            selectedCustomerColumn--;
            GridColumn gc = gridCustomer.Columns.ElementAtOrDefault(selectedCustomerColumn);
            columnTitleCustomer.Text = gc.Header.ToString();
        }

        /// <summary>
        /// 次の項目を選択
        /// </summary>
        private void Next_Customer(object sender, RoutedEventArgs e)
        {
            if (selectedCustomerColumn == gridCustomer.Columns.Count - 1)
            {
                // At the last index, a message is shown instead of stepping past Count - 1.
                MessageBox.Show("それ以上後の列はありません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            selectedCustomerColumn++;
            GridColumn gc = gridCustomer.Columns.ElementAtOrDefault(selectedCustomerColumn);
            columnTitleCustomer.Text = gc.Header.ToString();
        }

        /// <summary>
        /// 列名反映
        /// </summary>
        private void cmdApplyColumnCustomer_Click(object sender, RoutedEventArgs e)
        {
            // The text is trimmed, so input made only of spaces counts as empty. In that case a
            // warning is shown and the header is left unchanged.
            string columnTitle = columnTitleCustomer.Text.Trim();
            if (columnTitle.Length == 0)
            {
                MessageBox.Show("列名が入力されていません", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Text box edits reach the grid only here, and only for the column at the current
            // index. Navigating away first discards the edit.
            GridColumn gc = gridCustomer.Columns.ElementAtOrDefault(selectedCustomerColumn);
            gc.Header = columnTitle;
        }

        /// <summary>
        ///  最後の列を選択
        /// </summary>
        private void Last_Customer(object sender, RoutedEventArgs e)
        {
            // This selects the last column. For example, after adding a third column, the index
            // becomes 2.
            selectedCustomerColumn = gridCustomer.Columns.Count - 1;
            GridColumn gc = gridCustomer.Columns.ElementAtOrDefault(selectedCustomerColumn);
            columnTitleCustomer.Text = gc.Header.ToString();
        }



        /// <summary>
        /// 先頭の列を選択
        /// </summary>
        private void First_House(object sender, RoutedEventArgs e)
        {
            // The house navigation methods mirror the customer ones, using gridHouse and
            // selectedHouseColumn.
            selectedHouseColumn = 0;
            GridColumn gc = gridHouse.Columns.ElementAtOrDefault(selectedHouseColumn);
            columnTitleHouse.Text = gc.Header.ToString();
        }

        /// <summary>
        /// 前の項目を選択
        /// </summary>
        private void Previous_House(object sender, RoutedEventArgs e)
        {
            // This guard keeps the house index from going below 0.
            if (selectedHouseColumn == 0)
            {
                MessageBox.Show("それ以上前の列はありません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            selectedHouseColumn--;
            GridColumn gc = gridHouse.Columns.ElementAtOrDefault(selectedHouseColumn);
            columnTitleHouse.Text = gc.Header.ToString();
        }

        /// <summary>
        /// 次の項目を選択
        /// </summary>
        private void Next_House(object sender, RoutedEventArgs e)
        {
            // This guard keeps the house index from going past the last column.
            if (selectedHouseColumn == gridHouse.Columns.Count - 1)
            {
                MessageBox.Show("それ以上後の列はありません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            selectedHouseColumn++;
            GridColumn gc = gridHouse.Columns.ElementAtOrDefault(selectedHouseColumn);
            columnTitleHouse.Text = gc.Header.ToString();
        }

        /// <summary>
        ///  最後の列を選択
        /// </summary>
        private void Last_House(object sender, RoutedEventArgs e)
        {
            // This selects the last house column, which the add handler relies on.
            selectedHouseColumn = gridHouse.Columns.Count - 1;
            GridColumn gc = gridHouse.Columns.ElementAtOrDefault(selectedHouseColumn);
            columnTitleHouse.Text = gc.Header.ToString();
        }

        /// <summary>
        /// 列追加
        /// </summary>
        private void cmdAddColumnHouse_Click(object sender, RoutedEventArgs e)
        {
            GridColumn gc = new GridColumn();
            gc.Header = "列";
            // New house columns get the same header and width of 50 as new customer columns.
            gc.Width = 50;     //GridColumnWidth
            gridHouse.Columns.Add(gc);

            Last_House(null, null);
        }

        /// <summary>
        /// 列削除
        /// </summary>
        private void cmdDeleteColumnHouse_Click(object sender, RoutedEventArgs e)
        {
            // 最後の列は削除させない
            if (gridHouse.Columns.Count > 1)
            {
                // After deleting, the selection moves back to the first house column, for the same
                // out-of-range reason as in the customer delete.
                gridHouse.Columns.RemoveAt(selectedHouseColumn);
                First_House(null, null);
            }
            else
            {
                // The last remaining house column cannot be deleted.
                MessageBox.Show("最後の列は削除できません", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// 列名反映
        /// </summary>
        private void cmdApplyColumnHouse_Click(object sender, RoutedEventArgs e)
        {
            // Blank or space-only names are rejected, just as they are for customer columns.
            string columnTitle = columnTitleHouse.Text.Trim();
            if (columnTitle.Length == 0)
            {
                MessageBox.Show("列名が入力されていません", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            GridColumn gc = gridHouse.Columns.ElementAtOrDefault(selectedHouseColumn);
            gc.Header = columnTitle;

        }


        /// <summary>
        /// An editor value is invalid when it is null or converts to an empty string. Unlike the
        /// apply handlers, this check does no trimming, so a value made only of spaces passes here.
        /// </summary>
        private void Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            if (e.Value == null)
            {
                e.IsValid = false;
                e.ErrorContent = "文字入力が必要です";
                return;
            }

            // For a non-null value, the string form is checked, and an empty result gets the same
            // error message as null.
            if (e.Value.ToString().Length == 0)
            {
                e.IsValid = false;
                e.ErrorContent = "文字入力が必要です";
            }
        }
    }
}
