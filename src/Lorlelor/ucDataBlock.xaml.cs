/*
 * Holds the editors for one data block's layout and draws a preview of its serial column. The
 * constructor fills the serial-format, customer-group and house-group pickers, and each group item
 * keeps its int ID in Tag. DoGetDataBlock copies a stored block into the editors and
 * DoSaveDataBlock writes them back under the same ID. DoDrawSerial renders straight from the
 * current editor values, so a preview shows unsaved edits. OnEditValueChanged raises the bubbling
 * DataChanged event so a parent can react to edits. DoGetDataBlock relies on the pickers already
 * being filled, which the constructor guarantees.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DataBlockStore;
using CustomerData;
using HouseGroupData;

namespace Lorlelor
{
    /// <summary>
    /// ucDataBlock.xaml 的交互逻辑
    /// </summary>
    public partial class ucDataBlock : UserControl
    {
        /// <summary>
        /// Registered once in the static constructor. It bubbles, so any ancestor element can
        /// handle it.
        /// </summary>
        public static RoutedEvent DataChangedEvent;

        static ucDataBlock()
        {
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucDataBlock));
        }

        public ucDataBlock()
        {
            this.InitializeComponent();

            // 序号格式列表的显示文字取自 App.DoParseSerial 对序号1的格式化结果
            for (int i = 0; i < 20; i++)
            {
                // Item position i is the format index passed to App.DoParseSerial. SelectedIndex
                // is stored as SerialFormatIndex and fed back to DoParseSerial, so list order and
                // format index must stay aligned.
                cmbSerialFormat.Items.Add(new ComboBoxEditItem() { Content = App.DoParseSerial(1, i) });
            }

            var customerGroup = new CustomerGroup();
            // Reader pattern: open, call ReadNext until it returns false, then close.
            customerGroup.OpenAllReader();
            while (customerGroup.ReadNext())
            {
                // Tag holds the int group ID; GetItemIndex and GetSelectedId cast it back to int.
                cmbPreviewCustomerGroup.Items.Add(new ComboBoxEditItem() { Content = customerGroup.CustomerGroupName, Tag = customerGroup.CustomerGroupID });
            }
            customerGroup.CloseReader();

            // 不使用楼盘资料时，预览楼盘资料的选择隐藏，列表留空
            if (App.UseHouseData)
            {
                var houseGroup = new HouseGroupRepository();
                houseGroup.LoadAll();
                while (houseGroup.ReadNext())
                {
                    cmbPreviewHouseGroup.Items.Add(new ComboBoxEditItem() { Content = houseGroup.HouseGroupName, Tag = houseGroup.HouseGroupID });
                }
                houseGroup.CloseReader();
            }
            else
            {
                // The list stays empty here, so DoGetDataBlock finds no match (-1) and
                // DoSaveDataBlock stores 0 as the preview house group.
                lblPreviewHouseGroup.Visibility = Visibility.Collapsed;
                cmbPreviewHouseGroup.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A CLR event wrapper over the routed event, so handlers can use += and -=.
        /// </summary>
        public event RoutedEventHandler DataChanged
        {
            add { this.AddHandler(DataChangedEvent, value); }
            remove { this.RemoveHandler(DataChangedEvent, value); }
        }

        /// <summary>
        /// The event carries no details of what changed, so a handler must re-read the editors.
        /// </summary>
        private void OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var args = new RoutedEventArgs()
            {
                RoutedEvent = DataChangedEvent
            };
            this.RaiseEvent(args);
        }

        /// <summary>
        /// 没有项目带有该ID时返回 -1，不选中任何项目
        /// </summary>
        int GetItemIndex(ComboBoxEdit combo, int id)
        {
            for (int i = 0; i < combo.Items.Count; i++)
            {
                // A linear scan comparing each item's int Tag. Example: Tags 3, 7, 9 and id 7 give
                // 1.
                if ((int)((ComboBoxEditItem)combo.Items[i]).Tag == id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 未选中时返回 0，即新建数据块时的默认值
        /// </summary>
        int GetSelectedId(ComboBoxEdit combo)
        {
            if (combo.SelectedIndex < 0)
                return 0;
            // Reached only when something is selected, so SelectedItem is a ComboBoxEditItem with
            // an int Tag.
            return (int)((ComboBoxEditItem)combo.SelectedItem).Tag;
        }

        /// <summary>
        /// When no record matches the ID, the editors keep their current values. The reader is
        /// closed in both cases.
        /// </summary>
        public void DoGetDataBlock(int dataBlockID)
        {
            var block = new DataBlock();
            block.OpenReaderByBlockId(dataBlockID);
            if (block.ReadRecord())
            {
                txtDataBlockName.Text = block.DataBlockName;
                sptDataRows.Value = block.DataRows;
                sptRowInterval.Value = block.RowInterval;
                cmbColumnHeaderFontName.EditValue = block.ColumnHeaderFontName;
                // Stored sizes are double and the spin editors take decimal, hence the casts here
                // and back to double on save.
                sptColumnHeaderFontSize.Value = (decimal)block.ColumnHeaderFontSize;
                chkColumnHeaderFontBold.IsChecked = block.ColumnHeaderFontBold;
                chkColumnHeaderFontItalic.IsChecked = block.ColumnHeaderFontItalic;
                cmbColumnDataFontName.EditValue = block.ColumnDataFontName;
                sptColumnDataFontSize.Value = (decimal)block.ColumnDataFontSize;
                chkColumnDataFontBold.IsChecked = block.ColumnDataFontBold;
                chkColumnDataFontItalic.IsChecked = block.ColumnDataFontItalic;
                chkShowSerial.IsChecked = block.ShowSerial;
                chkSerialCenterHorizontal.IsChecked = block.SerialCenterHorizontal;
                sptStartSerial.Value = block.StartSerial;
                cmbSerialFormat.SelectedIndex = block.SerialFormatIndex;
                txtSerialHeader.Text = block.SerialHeader;
                // Color strings use the "#AARRGGBB" form that Color.ToString writes in
                // DoSaveDataBlock.
                pupSerialHeaderColor.Color = (Color)ColorConverter.ConvertFromString(block.SerialHeaderColor);
                pupSerialDataColor.Color = (Color)ColorConverter.ConvertFromString(block.SerialDataColor);
                sptSerialColumnLeft.Value = (decimal)block.SerialColumnLeft;
                pupPreviewBackColor.Color = (Color)ColorConverter.ConvertFromString(block.PreviewBackColor);
                // An ID not present in the list gives -1, which leaves the picker with no
                // selection.
                cmbPreviewCustomerGroup.SelectedIndex = GetItemIndex(cmbPreviewCustomerGroup, block.PreviewCustomerGroupID);
                cmbPreviewHouseGroup.SelectedIndex = GetItemIndex(cmbPreviewHouseGroup, block.PreviewHouseGroupID);
            }
            block.CloseReader();
        }

        /// <summary>
        /// 数据块记录在添加时已经写入，这里只更新该记录的全部设置
        /// </summary>
        public void DoSaveDataBlock(int dataBlockID)
        {
            var block = new DataBlock();
            // IsNew false together with DataBlockID points Save at the existing record.
            block.IsNew = false;
            block.DataBlockID = dataBlockID;
            block.DataBlockName = txtDataBlockName.Text;
            block.DataRows = (int)sptDataRows.Value;
            block.RowInterval = (int)sptRowInterval.Value;
            // Font names are taken from the combo's Text, but they are loaded through EditValue.
            block.ColumnHeaderFontName = cmbColumnHeaderFontName.Text;
            block.ColumnHeaderFontSize = (double)sptColumnHeaderFontSize.Value;
            // IsChecked is bool?, and .Value requires it to be non-null, so the check boxes must
            // stay two-state.
            block.ColumnHeaderFontBold = chkColumnHeaderFontBold.IsChecked.Value;
            block.ColumnHeaderFontItalic = chkColumnHeaderFontItalic.IsChecked.Value;
            block.ColumnDataFontName = cmbColumnDataFontName.Text;
            block.ColumnDataFontSize = (double)sptColumnDataFontSize.Value;
            block.ColumnDataFontBold = chkColumnDataFontBold.IsChecked.Value;
            block.ColumnDataFontItalic = chkColumnDataFontItalic.IsChecked.Value;
            block.ShowSerial = chkShowSerial.IsChecked.Value;
            block.SerialCenterHorizontal = chkSerialCenterHorizontal.IsChecked.Value;
            block.StartSerial = (int)sptStartSerial.Value;
            block.SerialFormatIndex = cmbSerialFormat.SelectedIndex;
            block.SerialHeader = txtSerialHeader.Text;
            // Color.ToString gives "#AARRGGBB", which ColorConverter parses back in
            // DoGetDataBlock.
            block.SerialHeaderColor = pupSerialHeaderColor.Color.ToString();
            block.SerialDataColor = pupSerialDataColor.Color.ToString();
            block.SerialColumnLeft = (double)sptSerialColumnLeft.Value;
            block.PreviewBackColor = pupPreviewBackColor.Color.ToString();
            // No selection saves 0.
            block.PreviewCustomerGroupID = GetSelectedId(cmbPreviewCustomerGroup);
            block.PreviewHouseGroupID = GetSelectedId(cmbPreviewHouseGroup);
            block.Save();
        }

        /// <summary>
        /// 按编辑中的设置绘制序号列：标题用列标题字体，序号用列数据字体，共 DataRows 行，
        /// 从起始序号开始。行位置与 ucDataBlockColumn.DoDrawColumn 的数据行相同。
        /// </summary>
        public DrawingVisual DoDrawSerial()
        {
            DrawingVisual dv = new DrawingVisual();
            // With the serial column hidden, an empty visual is returned and nothing is drawn.
            if (!chkShowSerial.IsChecked.Value)
                return dv;

            double headerHeight = 0, dataHeight = 0;
            double serialLeft = (double)sptSerialColumnLeft.Value;
            int rowInterval = (int)sptRowInterval.Value;
            using (var dc = dv.RenderOpen())
            {
                // The header uses the serial header text with the column-header font, size and
                // style.
                var formattedText = new FormattedText(
                    txtSerialHeader.Text,
                    System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                    FlowDirection.LeftToRight,
                    new Typeface(cmbColumnHeaderFontName.Text),
                    (double)sptColumnHeaderFontSize.Value,
                    new SolidColorBrush(pupSerialHeaderColor.Color));
                if (chkColumnHeaderFontBold.IsChecked.Value)
                    formattedText.SetFontWeight(FontWeights.Bold);
                if (chkColumnHeaderFontItalic.IsChecked.Value)
                    formattedText.SetFontStyle(FontStyles.Italic);

                dc.DrawText(formattedText, new System.Windows.Point(serialLeft, 0));
                // The header height pushes every serial row down.
                headerHeight = formattedText.Height;
                // 序号以标题宽度为框居中
                double headerWidth = formattedText.Width;

                // Row i shows serial StartSerial + i. Example: start 5 with 3 rows gives 5, 6, 7.
                for (int i = 0; i < (int)sptDataRows.Value; i++)
                {
                    formattedText = new FormattedText(
                        App.DoParseSerial(i + (int)sptStartSerial.Value, cmbSerialFormat.SelectedIndex),
                        System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                        FlowDirection.LeftToRight,
                        new Typeface(cmbColumnDataFontName.Text),
                        (double)sptColumnDataFontSize.Value,
                        new SolidColorBrush(pupSerialDataColor.Color));
                    if (chkColumnDataFontBold.IsChecked.Value)
                        formattedText.SetFontWeight(FontWeights.Bold);
                    if (chkColumnDataFontItalic.IsChecked.Value)
                        formattedText.SetFontStyle(FontStyles.Italic);
                    double offset = 0;
                    if (chkSerialCenterHorizontal.IsChecked.Value)
                    {
                        // Centres each serial inside the header width. Example: header 60 wide and
                        // serial 20 wide gives offset 20. A serial wider than the header gets a
                        // negative offset and shifts left.
                        offset = (headerWidth - formattedText.Width) / 2;
                    }
                    dataHeight = formattedText.Height;
                    // y = headerHeight + (i+1)*rowInterval + i*dataHeight. Example: header 20,
                    // interval 5, row height 16 gives row 0 at 25 and row 1 at 20+10+16 = 46.
                    dc.DrawText(formattedText, new System.Windows.Point(serialLeft + offset
                        , headerHeight + (i + 1) * rowInterval + i * dataHeight));
                }
            }

            return dv;
        }
    }
}
