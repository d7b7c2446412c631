/*
 * Edits and renders the columns laid out in one data block. A static BindingList of
 * DataBlockColumnData rows holds the shared state. DoGetDataBlockColumn fills it from a block's
 * stored column config, and the add, delete, move and apply handlers change it from the editor
 * controls. DoSaveSceneoDataBlockColumn writes it back by replacing the block's stored rows.
 * Selecting a grid row copies that row into the editors, and each edit raises the bubbling
 * DataChanged routed event so a parent can react. DoDrawColumn reads the same list to draw headers
 * and sample customer rows, plus house rows when enabled, into a DrawingVisual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Data.SQLite;
using DevExpress.Xpf.Editors;
using System.Windows.Threading;
using DataBlockStore;



namespace Lorlelor
{
    /// <summary>
    /// ucDataBlockColumn.xaml 的交互逻辑
    /// </summary>
    public partial class ucDataBlockColumn : UserControl
    {
        /// <summary>
        /// Registered once in the static constructor with a bubbling strategy, so handlers on any
        /// ancestor element receive it after the control raises it.
        /// </summary>
        public static RoutedEvent DataChangedEvent;
        /// <summary>
        /// Static, so every instance of this control binds to and edits the same list. Row position
        /// is the display order, and UpdateGridOrder keeps each row's 1-based ColumnOrder equal to
        /// that position.
        /// </summary>
        public static BindingList<DataBlockColumnData> DataBlockColumnList = new BindingList<DataBlockColumnData>();

        /// <summary>
        /// Static routed commands shared by all instances; the CanExecute handlers below enable
        /// them from the grid's focused row.
        /// </summary>
        public static RoutedCommand MoveUpCmd = new RoutedCommand();
        public static RoutedCommand MoveDownCmd = new RoutedCommand();
        public static RoutedCommand DeleteCmd = new RoutedCommand();
        public static RoutedCommand ApplyCmd = new RoutedCommand();

        static ucDataBlockColumn()
        {
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucDataBlockColumn));
        }

        /// <summary>
        /// The grid is bound to the shared list before the type combo is filled. Index 0 of
        /// cmbColumnType is always the customer type, and index 1 (house) exists only when
        /// App.UseHouseData is set. That selected index is what is stored as ColumnType.
        /// </summary>
        public ucDataBlockColumn()
        {
            this.InitializeComponent();

            gridDataBlockColumn.ItemsSource = DataBlockColumnList;
            var item = new ComboBoxEditItem() { Content = "客户资料" };
            cmbColumnType.Items.Add(item);
            if (App.UseHouseData)
            {
                item = new ComboBoxEditItem() { Content = "楼盘资料" };
                cmbColumnType.Items.Add(item);
            }
            cmbColumnType.SelectedIndex = 0;
            // Fills cmbColumn with the columns of the type selected just above, so the editor
            // starts with a valid column choice.
            loadColumnList(null, null);
        }

        public event RoutedEventHandler DataChanged
        {
            add { this.AddHandler(DataChangedEvent, value); }
            remove { this.RemoveHandler(DataChangedEvent, value); }
        }
        /// <summary>
        /// The sender and event args are ignored; the handlers in this file call it with nulls. It
        /// only raises DataChanged from this control.
        /// </summary>
        private void RaiseDataChanged(object sender,EditValueChangedEventArgs e)
        {
            var args = new RoutedEventArgs()
            {
                RoutedEvent = DataChangedEvent
            };
            this.RaiseEvent(args);
        }

        private void cmdMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Move up needs a row above the focused one, so row 0 and no focus (a negative handle)
            // are both disabled.
            e.CanExecute = tvDataBlockColumn.FocusedRowHandle > 0;
        }

        private void cmdMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when a row is focused and it is not the last row. Example: with 3 rows,
            // handles 0 and 1 qualify and 2 does not.
            e.CanExecute = tvDataBlockColumn.FocusedRowHandle >= 0 && tvDataBlockColumn.FocusedRowHandle < DataBlockColumnList.Count - 1;
        }

        private void cmdDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = tvDataBlockColumn.FocusedRowHandle >= 0;
        }

        private void cmdApply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = tvDataBlockColumn.FocusedRowHandle >= 0;
        }

        private void cmdCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = tvDataBlockColumn.FocusedRowHandle >= 0;
        }
   
        /// <summary>
        /// Rebuilds the shared list from storage for one block, in the order the config reader
        /// returns its rows. Any unsaved edits in the list are discarded first.
        /// </summary>
        public void DoGetDataBlockColumn(int dataBlockID)
        {
            DataBlockColumnList.Clear();


            var blockColumns = new ColumnStorage.ColumnConfig();
            blockColumns.QueryByBlock(dataBlockID);
            while (blockColumns.ReadNext())
            {
                // Stays empty when the column id has no matching column info record.
                string colName = "";
                var columnInfo = new ColumnModels.ColumnInfo();
                columnInfo.OpenReaderByKey(blockColumns.ColumnID);
                if (columnInfo.ReadNext())
                {
                    colName = columnInfo.ColumnName;
                }
                columnInfo.CloseReader();
                // ColumnIndex is the position later used as cmbColumn.SelectedIndex when the row
                // is focused. It is taken from the column's stored order rather than read from the
                // combo.
                int idx = GetColumnIndexFromID(blockColumns.ColumnID);
                DataBlockColumnList.Add(new DataBlockColumnData()
                {
                    ColumnID = blockColumns.ColumnID,
                    ColumnOrder = blockColumns.ColumnOrder,
                    ColumnName = colName,
                    ColumnIndex = idx,
                    ColumnType = blockColumns.ColumnType,
                    ColumnTypeText = blockColumns.ColumnType == (int)CustomerHouseColumn.Customer ? "客户资料" : "楼盘资料",
                    ColumnHeader = blockColumns.ColumnHeader,
                    ColumnHeaderColor = blockColumns.ColumnHeaderColor,
                    ColumnDataColor = blockColumns.ColumnDataColor,
                    ReplaceString = blockColumns.ReplaceString,
                    ReplaceFrom = blockColumns.ReplaceFrom,
                    ColumnLeft = blockColumns.ColumnLeft,
                    ColumnDataCenterHorizontal = blockColumns.ColumnDataCenterHorizontal
                });
            }
            blockColumns.CloseReader();

            gridDataBlockColumn.RefreshData();
        }

        /// <summary>
        /// Converts a stored 1-based column order into a 0-based index. Example: ColumnOrder 3
        /// gives 2. An id with no record gives 0.
        /// </summary>
        int GetColumnIndexFromID(int columnID)
        {
            int idx = 0;
            var columnInfo = new ColumnModels.ColumnInfo();
            columnInfo.OpenReaderByKey(columnID);
            if (columnInfo.ReadNext())
            {
                idx = columnInfo.ColumnOrder - 1;
            }
            columnInfo.CloseReader();
            return idx;
        }

        /// <summary>
        /// Renumbers ColumnOrder as position + 1 after a removal or swap. Example: deleting the
        /// middle of orders 1,2,3 leaves 1,2.
        /// </summary>
        void UpdateGridOrder()
        {
            for(int i=0;i<DataBlockColumnList.Count;i++)
            {
                DataBlockColumnList[i].ColumnOrder = i + 1;
            }
        }

        /// <summary>
        /// Requires a selected cmbColumn item whose Tag holds an int column id, as loadColumnList
        /// sets it. A column id may appear only once in the list.
        /// </summary>
        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {
            int colID = (int)(cmbColumn.SelectedItem as ComboBoxEditItem).Tag;
            if (hasColumnId(colID))
            {
                MessageBox.Show("此列已在列表内!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The new row goes last, so its ColumnOrder is the count before adding plus one.
            // Colours are stored as Color.ToString() strings and parsed back with ColorConverter
            // when shown or drawn.
            DataBlockColumnList.Add(new DataBlockColumnData()
            {
                ColumnID = colID,
                ColumnIndex = cmbColumn.SelectedIndex,
                ColumnName = cmbColumn.Text,
                ColumnType = cmbColumnType.SelectedIndex,
                ColumnTypeText = cmbColumnType.Text,
                ColumnOrder = DataBlockColumnList.Count + 1,
                ColumnHeader = txtColumnHeader.Text,
                ColumnHeaderColor = pupColumnHeaderColor.Color.ToString(),
                ColumnDataColor = pupColumnDataColor.Color.ToString(),
                ColumnLeft = (double)sptColumnLeft.Value,
                ColumnDataCenterHorizontal = chkCenterHorizontal.IsChecked.Value,
                ReplaceString = txtReplaceString.Text,
                ReplaceFrom = (int)sptReplaceFrom.Value
            });
            gridDataBlockColumn.RefreshData();

            // Focusing the new last row makes the grid's current-item handler load it back into
            // the editors.
            tvDataBlockColumn.FocusedRowHandle = DataBlockColumnList.Count-1;
            RaiseDataChanged(null, null);
        }

        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            if (tvDataBlockColumn.FocusedRowHandle < 0)
            {
                MessageBox.Show("请先选择要删除的列!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            string strMsg = "删除后无法恢复，是否确定?";
            if (MessageBox.Show(strMsg, App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Removes by the focused handle, treating the grid row handle as the list index,
                // then closes the order gap.
                DataBlockColumnList.RemoveAt(tvDataBlockColumn.FocusedRowHandle);
                UpdateGridOrder();
                gridDataBlockColumn.RefreshData();
                RaiseDataChanged(null, null);
            }
        }

        private void cmdUp_Click(object sender, RoutedEventArgs e)
        {
            int idx = tvDataBlockColumn.FocusedRowHandle;
            if (idx < 0)
            {
                MessageBox.Show("请先选择要删除的列!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if( idx == 0 )
            {
                MessageBox.Show("已经是第一列，无法上移!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Swaps the focused row with the one above it; UpdateGridOrder then rewrites both
            // ColumnOrder values to match their new positions.
            var tmpData = new DataBlockColumnData();
            tmpData = DataBlockColumnList[idx - 1];
            DataBlockColumnList[idx - 1] = DataBlockColumnList[idx];
            DataBlockColumnList[idx] = tmpData;
            UpdateGridOrder();
            gridDataBlockColumn.RefreshData();
            RaiseDataChanged(null, null);
        }

        private void cmdDown_Click(object sender, RoutedEventArgs e)
        {
            int idx = tvDataBlockColumn.FocusedRowHandle;
            if (idx < 0)
            {
                MessageBox.Show("请先选择要删除的列!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if( idx == DataBlockColumnList.Count-1 )
            {
                MessageBox.Show("已经是最后一列，无法下移!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Mirror of the move-up swap, exchanging the focused row with the one below.
            var tmpData = new DataBlockColumnData();
            tmpData = DataBlockColumnList[idx + 1];
            DataBlockColumnList[idx + 1] = DataBlockColumnList[idx];
            DataBlockColumnList[idx] = tmpData;
            UpdateGridOrder();
            gridDataBlockColumn.RefreshData();
            RaiseDataChanged(null, null);
        }

        /// <summary>
        /// Overwrites the focused row with the current editor values. The index comes from
        /// FocusedRowHandle, which cmdApply_CanExecute only enables when it is 0 or more.
        /// </summary>
        private void cmdApply_Click(object sender, RoutedEventArgs e)
        {
            int idx = tvDataBlockColumn.FocusedRowHandle;
            int colID = (int)(cmbColumn.SelectedItem as ComboBoxEditItem).Tag;
            // The row being edited is skipped, so re-applying its own column id is allowed, while
            // taking a column already used by another row is refused.
            if (hasColumnIdExcludeSelf(colID, idx))
            {
                MessageBox.Show("此列已在列表内!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            DataBlockColumnList[idx].ColumnID = (int)(cmbColumn.SelectedItem as ComboBoxEditItem).Tag;
            DataBlockColumnList[idx].ColumnName = cmbColumn.Text;
            DataBlockColumnList[idx].ColumnIndex = cmbColumn.SelectedIndex;
            DataBlockColumnList[idx].ColumnType = cmbColumnType.SelectedIndex;
            DataBlockColumnList[idx].ColumnTypeText = cmbColumnType.Text;
            DataBlockColumnList[idx].ColumnHeader = txtColumnHeader.Text;
            DataBlockColumnList[idx].ColumnHeaderColor = pupColumnHeaderColor.Color.ToString();
            DataBlockColumnList[idx].ColumnDataColor = pupColumnDataColor.Color.ToString();
            DataBlockColumnList[idx].ColumnLeft = (double)sptColumnLeft.Value;
            DataBlockColumnList[idx].ColumnDataCenterHorizontal = chkCenterHorizontal.IsChecked.Value;
            DataBlockColumnList[idx].ReplaceString = txtReplaceString.Text;
            DataBlockColumnList[idx].ReplaceFrom = (int)sptReplaceFrom.Value;
            gridDataBlockColumn.RefreshData();
            RaiseDataChanged(null, null);
        }

            
        /// <summary>
        /// Linear scan of the shared list; true as soon as any row already uses the id.
        /// </summary>
        bool hasColumnId(int colID)
        {
            for (int i = 0; i < DataBlockColumnList.Count; i++)
            {
                if (DataBlockColumnList[i].ColumnID == colID)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Same scan, but the row at idx does not count as a match.
        /// </summary>
        bool hasColumnIdExcludeSelf(int colID,int idx)
        {
            for (int i = 0; i < DataBlockColumnList.Count; i++)
            {
                if (DataBlockColumnList[i].ColumnID == colID && i != idx)
                    return true;
            }
            return false;
        }
   
        /// <summary>
        /// Loads the focused row into the editors; out-of-range handles, such as none focused,
        /// leave the editors unchanged.
        /// </summary>
        private void tvDataBlockColumn_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            int idx = tvDataBlockColumn.FocusedRowHandle;
            if ( idx >= 0 && idx < DataBlockColumnList.Count )
            {
                // The type is set before cmbColumn's index because ColumnIndex is a position
                // within cmbColumn, whose items loadColumnList fills per column type.
                cmbColumnType.SelectedIndex = DataBlockColumnList[idx].ColumnType;
                cmbColumn.SelectedIndex = DataBlockColumnList[idx].ColumnIndex;
                txtColumnHeader.Text = DataBlockColumnList[idx].ColumnHeader;
                // The stored strings must be in a form ColorConverter accepts, such as those
                // Color.ToString() produced in add or apply; otherwise the conversion throws.
                pupColumnHeaderColor.Color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(DataBlockColumnList[idx].ColumnHeaderColor);
                pupColumnDataColor.Color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(DataBlockColumnList[idx].ColumnDataColor);
                txtReplaceString.Text = DataBlockColumnList[idx].ReplaceString;
                sptReplaceFrom.Value = DataBlockColumnList[idx].ReplaceFrom;
                sptColumnLeft.Value = (decimal)DataBlockColumnList[idx].ColumnLeft;
                chkCenterHorizontal.IsChecked = DataBlockColumnList[idx].ColumnDataCenterHorizontal;
            }
        }

        /// <summary>
        /// Saves by replacement: every stored config row of the block is deleted, then each list
        /// row is inserted as new. An empty list therefore leaves the block with no columns.
        /// </summary>
        public void DoSaveSceneoDataBlockColumn(int dataBlockID)
        {
            var blockColumns = new ColumnStorage.ColumnConfig();
            blockColumns.DeleteByBlock(dataBlockID);

            for (int i=0;i<DataBlockColumnList.Count;i++)
            {
                var blockColumn = new ColumnStorage.ColumnConfig();
                // Marks the record for insert; the earlier DeleteByBlock has removed any row it
                // could have updated.
                blockColumn.SetIsNew(true);
                blockColumn.DataBlockID = dataBlockID;
                blockColumn.ColumnID = DataBlockColumnList[i].ColumnID;
                // Only stored fields are written. ColumnName, ColumnIndex and ColumnTypeText are
                // rebuilt from the column info on the next DoGetDataBlockColumn.
                blockColumn.ColumnOrder = DataBlockColumnList[i].ColumnOrder;
                blockColumn.ColumnType = DataBlockColumnList[i].ColumnType;
                blockColumn.ColumnHeader = DataBlockColumnList[i].ColumnHeader;
                blockColumn.ColumnHeaderColor = DataBlockColumnList[i].ColumnHeaderColor;
                blockColumn.ColumnDataColor = DataBlockColumnList[i].ColumnDataColor;
                blockColumn.ColumnLeft = DataBlockColumnList[i].ColumnLeft;
                blockColumn.ColumnDataCenterHorizontal = DataBlockColumnList[i].ColumnDataCenterHorizontal;
                blockColumn.ReplaceString = DataBlockColumnList[i].ReplaceString;
                blockColumn.ReplaceFrom = DataBlockColumnList[i].ReplaceFrom;
                blockColumn.Save();
            }
        }

        /// <summary>
        /// Rebuilds cmbColumn from the column info records whose type matches cmbColumnType's
        /// selected index. Each item's Tag holds the ColumnID that the add and apply handlers read
        /// back.
        /// </summary>
        private void loadColumnList(object sender, RoutedEventArgs e)
        {
            var columnInfo = new ColumnModels.ColumnInfo();
            columnInfo.OpenReaderByType(cmbColumnType.SelectedIndex);
   
            // Clearing the items and the text first stops entries of the previous type from
            // staying in the list.
            cmbColumn.Items.Clear();
            cmbColumn.Text = "";
            while (columnInfo.ReadNext())
            {
                var item = new ComboBoxEditItem()
                {
                    Content = columnInfo.ColumnName,
                    Tag = columnInfo.ColumnID
                };
                cmbColumn.Items.Add(item);
            }
            columnInfo.CloseReader();
            cmbColumn.SelectedIndex = 0;
        }

        /// <summary>
        /// Lays out one sample block. Headers are drawn at y = 0, each at its ColumnLeft. Up to
        /// dataRows customer rows follow, and house rows too when App.UseHouseData is set, each
        /// cell placed at its column's Left. All drawing happens inside the RenderOpen scope, which
        /// commits the content when disposed, before the visual is returned.
        /// </summary>
        public DrawingVisual DoDrawColumn(string columnHeaderFontName
            , double columnHeaderFontSize, bool columnHeaderFontBold, bool columnHeaderFontItalic
            , string columnDataFontName, double columnDataFontSize, bool columnDataFontBold, bool columnDataFontItalic
            , int dataRows, int rowInterval, int customerGroupID, int houseGroupID)
        {
            var customerColumnList = new List<CustomerColumn>();
            var houseColumnList = new List<HouseColumn>();
            DrawingVisual dv = new DrawingVisual();
            double maxHeaderHeight = 0, maxDataHeight = 0;
            using (var dc = dv.RenderOpen())
            {
                // Headers are measured and drawn last to first. The widths stored here must exist
                // before the data loops below read ColumnHeaderWidth for centring.
                for( int i=DataBlockColumnList.Count-1;i>=0;i-- )
                {
                    var formattedText = new FormattedText(
                        DataBlockColumnList[i].ColumnHeader,
                        System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                        FlowDirection.LeftToRight,
                        new Typeface(columnHeaderFontName),
                        columnHeaderFontSize,
                        new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(DataBlockColumnList[i].ColumnHeaderColor)));
                    if (columnHeaderFontBold)
                        formattedText.SetFontWeight(FontWeights.Bold);
                    if (columnHeaderFontItalic)
                        formattedText.SetFontStyle(FontStyles.Italic);

                    dc.DrawText(formattedText, new System.Windows.Point(DataBlockColumnList[i].ColumnLeft, 0));
                    // maxHeaderHeight ends up holding the tallest header's height, so data rows start
                    // below every header. Each header's measured width is kept on its row and later
                    // used to centre that column's data.
                    maxHeaderHeight = Math.Max(maxHeaderHeight, formattedText.Height);
                    DataBlockColumnList[i].ColumnHeaderWidth = formattedText.Width;
                }

                customerColumnList.Clear();
                // Collects the customer-type rows in list order, turning each column id into a
                // field name for the customer query. The data font settings from the parameters
                // are copied onto every entry.
                for (int i=0;i< DataBlockColumnList.Count;i++)
                {
                    if(DataBlockColumnList[i].ColumnType ==(int)CustomerHouseColumn.Customer )
                    {
                        customerColumnList.Add(new CustomerColumn()
                        {
                            FieldName = App.DoGetColumnFieldName(DataBlockColumnList[i].ColumnID),
                            DataColor = DataBlockColumnList[i].ColumnDataColor,
                            DataFontBold = columnDataFontBold,
                            DataFontItalic = columnDataFontItalic,
                            DataFontName = columnDataFontName,
                            DataFontSize = columnDataFontSize,
                            Left = DataBlockColumnList[i].ColumnLeft,
                            ColumnDataCenterHorizontal = DataBlockColumnList[i].ColumnDataCenterHorizontal,
                            ColumnHeaderWidth = DataBlockColumnList[i].ColumnHeaderWidth,
                            ReplaceFrom = DataBlockColumnList[i].ReplaceFrom,
                            ReplaceString = DataBlockColumnList[i].ReplaceString
                        });
                    }
                }

                var customerTable = new DataAccess.CustomerTable();
                // Fetches at most dataRows customer records of the given group; each returned row
                // becomes one drawn line.
                var dt = customerTable.QueryRange(customerGroupID,dataRows, true );
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var row = dt.Rows[i];
                    for(int j=0;j<customerColumnList.Count;j++)
                    {
                        string tmp = row[customerColumnList[j].FieldName].ToString();
                        // Replacement runs only when a replace string is set and ReplaceFrom is
                        // positive; otherwise the raw field text is drawn.
                        if(customerColumnList[j].ReplaceString.Length>0 && customerColumnList[j].ReplaceFrom>0 )
                        {
                            tmp = App.DoReplaceString(tmp, customerColumnList[j].ReplaceString, customerColumnList[j].ReplaceFrom);
                        }
                        var formattedText = new FormattedText(
                            tmp,
                            System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                            FlowDirection.LeftToRight,
                            new Typeface(customerColumnList[j].DataFontName),
                            customerColumnList[j].DataFontSize,
                            new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(customerColumnList[j].DataColor)));
                        if (customerColumnList[j].DataFontBold)
                            formattedText.SetFontWeight(FontWeights.Bold);
                        if (customerColumnList[j].DataFontItalic)
                            formattedText.SetFontStyle(FontStyles.Italic);
                        double offset = 0;
                        if(customerColumnList[j].ColumnDataCenterHorizontal )
                        {
                            // Centres the data under its header. Example: header width 80 and text
                            // width 50 give offset 15. Text wider than its header gets a negative
                            // offset and starts left of ColumnLeft.
                            offset = (customerColumnList[j].ColumnHeaderWidth - formattedText.Width) / 2;
                        }
                        // Holds the height of the cell just measured, so each row's y uses the
                        // latest cell height.
                        maxDataHeight = formattedText.Height;
                        // Row i's y is header height + (i+1) rowInterval + i cell heights.
                        // Example: header height 20, interval 5 and cell height 16 put row 0 at 25
                        // and row 1 at 46.
                        dc.DrawText(formattedText, new System.Windows.Point(customerColumnList[j].Left+offset
                            , maxHeaderHeight+(i+1)*rowInterval+i*maxDataHeight));
                    }
                }

                // House columns are drawn only when house data is enabled, the same condition that
                // adds the house entry to the type combo.
                if( App.UseHouseData )
                {
                    houseColumnList.Clear();
                    for (int i = 0; i < DataBlockColumnList.Count; i++)
                    {
                        if (DataBlockColumnList[i].ColumnType == (int)CustomerHouseColumn.House)
                        {
                            houseColumnList.Add(new HouseColumn()
                            {
                                FieldName = App.DoGetColumnFieldName(DataBlockColumnList[i].ColumnID),
                                DataColor = DataBlockColumnList[i].ColumnDataColor,
                                DataFontBold = columnDataFontBold,
                                DataFontItalic = columnDataFontItalic,
                                DataFontName = columnDataFontName,
                                DataFontSize = columnDataFontSize,
                                Left = DataBlockColumnList[i].ColumnLeft,
                                ColumnDataCenterHorizontal = DataBlockColumnList[i].ColumnDataCenterHorizontal,
                                ColumnHeaderWidth = DataBlockColumnList[i].ColumnHeaderWidth,
                                ReplaceFrom = DataBlockColumnList[i].ReplaceFrom,
                                ReplaceString = DataBlockColumnList[i].ReplaceString
                            });
                        }
                    }

                    var houseTable = new HouseData.HouseDataAccess();
                    dt = houseTable.FetchHouseTable(houseGroupID, dataRows, false );
                    // The row index restarts at 0, so house rows share the customer rows' vertical
                    // bands. They are told apart only by each column's Left.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var row = dt.Rows[i];

        

                        for (int j = 0; j < houseColumnList.Count; j++)
                        {
                            string tmp = row[houseColumnList[j].FieldName].ToString();
                            if (houseColumnList[j].ReplaceString.Length > 0 && houseColumnList[j].ReplaceFrom > 0)
                            {
                                tmp = App.DoReplaceString(tmp, houseColumnList[j].ReplaceString, houseColumnList[j].ReplaceFrom);
                            }
                            var formattedText = new FormattedText(
                            tmp,
                            System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                            FlowDirection.LeftToRight,
                            new Typeface(houseColumnList[j].DataFontName),
                            houseColumnList[j].DataFontSize,
                            new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(houseColumnList[j].DataColor)));
                            if (houseColumnList[j].DataFontBold)
                                formattedText.SetFontWeight(FontWeights.Bold);
                            if (houseColumnList[j].DataFontItalic)
                                formattedText.SetFontStyle(FontStyles.Italic);
                            double offset = 0;
                            if (houseColumnList[j].ColumnDataCenterHorizontal)
                            {
                                offset = (houseColumnList[j].ColumnHeaderWidth - formattedText.Width) / 2;
                            }
                            maxDataHeight = formattedText.Height;
                            dc.DrawText(formattedText, new System.Windows.Point(houseColumnList[j].Left+offset
                                , maxHeaderHeight + (i + 1) * rowInterval + i * maxDataHeight));
                        }
                    }
                }
            }

            return dv;
        }

        /// <summary>
        /// Copies the selected column's display name into the header box as a starting header text.
        /// </summary>
        private void cmdCopyColumnName_Click(object sender, RoutedEventArgs e)
        {
            txtColumnHeader.Text = cmbColumn.Text;
        }

        private void BarButtonItem_Cut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disables Cut only when the request comes from a grid TableView and marks it handled.
            // Other senders are left as the event arrived.
            if (sender is DevExpress.Xpf.Grid.TableView)
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

    }









}
