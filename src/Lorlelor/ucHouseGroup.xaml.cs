/*
 * Edits one house group: its name plus a grid of houses whose ItemsSource is a DataTable. The
 * constructor builds grid columns C0..Cn-1 from the house column definitions, plus a hidden
 * houseid column. DoGetHouses loads the table, and it must run before any method that casts
 * ItemsSource to DataTable. Excel import, CSV import, batch generation, add and delete all change
 * that table in place. DoSaveHouses commits the pending cell edit, saves the table and reloads it.
 * Each change raises DataChanged by calling txtHouseGroupName_EditValueChanged with null
 * arguments.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Threading;
using System.Drawing.Imaging;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Printing;
using ColumnModels;
using HouseGroupData;
using HouseData;
using DataBlockStore;

namespace Lorlelor
{
    /// <summary>
    /// ucHouseGroup.xaml 的交互逻辑
    /// </summary>
    public partial class ucHouseGroup : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Registered at type initialisation as a bubbling event for parent windows.
        /// </summary>
        public static RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged",
                                                                                RoutingStrategy.Bubble,
                                                                                typeof(RoutedEventHandler),
                                                                                typeof(ucHouseGroup));

        public event RoutedEventHandler DataChanged
        {
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }
        }

        /// <summary>
        /// 房屋栏位的数量，只在doAddGridColumn中增加
        /// </summary>
        int intMaxColumn = 0;

        /// <summary>
        /// Carries the group ID from the public DoGetHouses to the parameterless overload that the
        /// dispatcher runs.
        /// </summary>
        int intCurrentGetHousesID = 0;

        public ucHouseGroup()
        {
            InitializeComponent();

            // doAddGridColumn is called only here, once, so intMaxColumn ends up equal to the
            // number of house columns.
            doAddGridColumn();
        }

        /// <summary>
        /// Also serves as the general change notifier; other methods call it with null arguments,
        /// and it ignores both.
        /// </summary>
        private void txtHouseGroupName_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = ucHouseGroup.DataChangedEvent;
            RaiseEvent(args);
        }

        private void doAddGridColumn()
        {
            gridData.Columns.Clear();

            DevExpress.Xpf.Grid.GridColumn col;
            ColumnInfo columnInfo = new ColumnInfo();
            // 1是房屋的栏位
            columnInfo.OpenReaderByType((int)CustomerHouseColumn.House);
            // Each house column takes the next C index in read order. Example: three definitions
            // give C0, C1, C2 and leave intMaxColumn at 3.
            while (columnInfo.ReadNext())
            {
                col = new DevExpress.Xpf.Grid.GridColumn();
                col.Header = columnInfo.ColumnName;
                col.Width = 50;
                // tb_house_basic的栏位名称是C0, C1 ...
                col.FieldName = "C" + intMaxColumn++.ToString();
                // Every house column uses the text-box edit template from the grid's resources.
                col.EditTemplate = gridData.Resources["TEMPLATE_EDIT_TEXTBOX"] as System.Windows.Controls.ControlTemplate;
                gridData.Columns.Add(col);
            }
            columnInfo.CloseReader();

            // A hidden column keeps each row's houseid in the grid's field set.
            col = new DevExpress.Xpf.Grid.GridColumn();
            col.Header = "houseid";
            col.Width = 50;
            col.FieldName = "houseid";
            col.Visible = false;
            gridData.Columns.Add(col);
        }

        /// <summary>
        /// Reads the first worksheet's used range into a DataTable and removes blank rows. It
        /// renames the columns by position, then either appends to or replaces the grid's rows.
        /// </summary>
        public void DoLoadExcelData(String strFile, bool firstRowIsName, bool preserveOldData)
        {
            gridData.ShowLoadingPanel = true;

            try
            {
                Winnovative.ExcelLib.ExcelWorkbook book = new Winnovative.ExcelLib.ExcelWorkbook(strFile);
                book.LicenseKey = MainWindow.strLicenseKey;
                Winnovative.ExcelLib.ExcelWorksheet sheet = book.Worksheets[0];

                DataTable excelData = sheet.GetDataTable(sheet.UsedRange, firstRowIsName);
                App.DoRemoveBlankRows(ref excelData);

                // A file with no data rows changes nothing and raises no DataChanged.
                if (excelData.Rows.Count == 0)
                {
                    gridData.ShowLoadingPanel = false;
                    return;
                }

                for (int i = 0; i < excelData.Columns.Count; i++)
                {
                    // Matching is by position only. Example: the third spreadsheet column becomes
                    // C2, the third house column, whatever its heading was.
                    excelData.Columns[i].ColumnName = "C" + i.ToString();
                }

                // Merge adds the imported rows to the current table and keeps the existing rows.
                if (preserveOldData)
                {
                    ((DataTable)gridData.ItemsSource).Merge(excelData);
                }
                else
                {
                    DataTable dt = ((DataTable)gridData.ItemsSource);
                    // Runs backwards because Delete removes Added rows from the collection at
                    // once, which would shift forward indices. Other rows are only marked Deleted
                    // and stay until DoSaveHouses.
                    for (int i = dt.Rows.Count - 1; i >= 0; i--)
                    {
                        dt.Rows[i].Delete();
                    }

                    foreach (DataRow row in excelData.Rows)
                    {
                        // ImportRow copies each row into the grid table's schema.
                        dt.ImportRow(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, from opening the file through filling the table, hides the loading
                // panel, shows a warning and returns without DataChanged.
                gridData.ShowLoadingPanel = false;
                MessageBox.Show("导入数据时出错：" + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            gridData.ShowLoadingPanel = false;

            // Reached only after a successful import.
            txtHouseGroupName_EditValueChanged(null, null);
        }

        /// <summary>
        /// Loads a delimited text file with the given separator and encoding name, then follows the
        /// same steps as DoLoadExcelData. An unknown encoding name throws inside the try and ends
        /// in the warning box.
        /// </summary>
        public void DoLoadCSVData(String strFile, bool firstRowIsName, bool preserveOldData, string charSeparate, string encodingName)
        {
            gridData.ShowLoadingPanel = true;

            try
            {
                Winnovative.ExcelLib.ExcelWorkbookDefaultSettings settings = new Winnovative.ExcelLib.ExcelWorkbookDefaultSettings();
                // ParseCSVStrings is turned off for this load.
                settings.ParseCSVStrings = false;
                Winnovative.ExcelLib.ExcelWorkbook book = Winnovative.ExcelLib.ExcelWorkbook.LoadFromCsv(strFile,
                                                System.Text.Encoding.GetEncoding(encodingName), charSeparate, 1, 1, Winnovative.ExcelLib.ExcelWorkbookFormat.Xls_2003, settings);
                book.LicenseKey = MainWindow.strLicenseKey;
                Winnovative.ExcelLib.ExcelWorksheet sheet = book.Worksheets[0];

                DataTable excelData = sheet.GetDataTable(sheet.UsedRange, firstRowIsName);
                App.DoRemoveBlankRows(ref excelData);

                if (excelData.Rows.Count == 0)
                {
                    gridData.ShowLoadingPanel = false;
                    return;
                }

                for (int i = 0; i < excelData.Columns.Count; i++)
                {
                    excelData.Columns[i].ColumnName = "C" + i.ToString();
                }

                if (preserveOldData)
                {
                    ((DataTable)gridData.ItemsSource).Merge(excelData);
                }
                else
                {
                    DataTable dt = ((DataTable)gridData.ItemsSource);
                    for (int i = dt.Rows.Count - 1; i >= 0; i--)
                    {
                        dt.Rows[i].Delete();
                    }

                    foreach (DataRow row in excelData.Rows)
                    {
                        dt.ImportRow(row);
                    }
                }
            }
            catch (Exception ex)
            {
                gridData.ShowLoadingPanel = false;
                MessageBox.Show("导入数据时出错：" + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            gridData.ShowLoadingPanel = false;

            txtHouseGroupName_EditValueChanged(null, null);
        }

        /// <summary>
        /// Loads only the name. If no record matches, the text box keeps its current value.
        /// </summary>
        public void DoGetHouseGroup(int houseGroupID)
        {
            HouseGroupRepository houseGroup = new HouseGroupRepository();

            houseGroup.LoadById(houseGroupID);

            if (houseGroup.ReadNext())
            {
                txtHouseGroupName.Text = houseGroup.HouseGroupName;
            }

            houseGroup.CloseReader();
        }

        public void DoGetHouses(int houseGroupID)
        {
            intCurrentGetHousesID = houseGroupID;

            // The delegate wraps the parameterless overload, which reads intCurrentGetHousesID.
            ucHouseGroup.Process process = new Process(DoGetHouses);

            gridData.ShowLoadingPanel = true;

            // Queued at Background priority, so pending higher-priority work such as layout and
            // rendering of the loading panel runs first. Invoke returns only after the fetch has
            // finished.
            this.Dispatcher.Invoke(DispatcherPriority.Background, process);
        }

        public delegate void Process();

        private void DoGetHouses()
        {
            HouseDataAccess houses = new HouseDataAccess();
            // Replaces ItemsSource with a fresh table, discarding any unsaved changes.
            gridData.ItemsSource = houses.FetchHouses(intCurrentGetHousesID, false);
            gridData.ShowLoadingPanel = false;
        }

        /// <summary>
        /// Updates the name only when the group record exists.
        /// </summary>
        public void DoSaveHouseGroup(int houseGroupID)
        {
            HouseGroupRepository houseGroup = new HouseGroupRepository();

            houseGroup.LoadById(houseGroupID);

            if (houseGroup.ReadNext())
            {
                houseGroup.HouseGroupName = txtHouseGroupName.Text;
                houseGroup.Save();
            }

            houseGroup.CloseReader();
        }

        public void DoSaveHouses(int houseGroupID)
        {
            // Pushes an active cell edit into the DataTable so the save includes it.
            tvData.CommitEditing();

            HouseDataAccess houses = new HouseDataAccess();

            // Tells the data access how many C fields to save, matching the columns built in
            // doAddGridColumn.
            houses.SetFieldCount(intMaxColumn);

            houses.SaveTable(houseGroupID, ((DataTable)gridData.ItemsSource));

            // Reloads so the grid shows the saved state, with rows marked Deleted gone.
            DoGetHouses(houseGroupID);
        }

        /// <summary>
        /// Rejects null and zero-length input. Whitespace-only names pass.
        /// </summary>
        private void txtHouseGroupName_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            if (e.Value == null)
            {
                e.IsValid = false;
                e.ErrorContent = "数据不能为空";
            }
            else
            {
                if (e.Value.ToString().Length == 0)
                {
                    e.IsValid = false;
                    e.ErrorContent = "数据不能为空";
                }
            }
        }

        private void Grid_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the table when the grid unloads.
            gridData.ItemsSource = null;
        }

        public void DoAddRow()
        {
            // The new row starts with every field null. Focus moves to the last entry of the
            // table's default view.
            DataTable dt = ((DataTable)gridData.ItemsSource);
            DataRow documentrow = dt.NewRow();
            dt.Rows.Add(documentrow);
            tvData.FocusedRowHandle = gridData.GetRowHandleByListIndex(dt.DefaultView.Count - 1);
        }

        public void DoDeleteRow()
        {
            if (tvData.FocusedRowHandle < 0)
            {
                MessageBox.Show("请选择要删除的行", App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            DataTable dt = ((DataTable)gridData.ItemsSource);
            if (dt.Rows.Count == 0)
            {
                MessageBox.Show("没有数据可删除", App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            DataRow documentrow = ((DataRowView)gridData.GetRow(tvData.FocusedRowHandle)).Row;
            String strMessage = "";
            // Reads the first intMaxColumn grid columns as C0..C(n-1) in order, which
            // doAddGridColumn guarantees. Example line: "\nRoom: A101".
            for (int i = 0; i < intMaxColumn; i++)
            {
                strMessage = strMessage + "\n" + gridData.Columns[i].Header + ": " + documentrow["C" + i.ToString()];
            }
            if (
                MessageBox.Show("确定要删除？" + strMessage, App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes
                )
            {
                // 只是标记删除，DoSaveHouses时才从数据库删除
                documentrow.Delete();

                txtHouseGroupName_EditValueChanged(null, null);
            }
        }

        public void DoExport(string strFile, string strFormat)
        {
            // strFormat must equal one of these labels exactly. Any other value exports nothing.
            switch (strFormat)
            {
                case "Excel (*.xls)":
                    tvData.ExportToXls(strFile);
                    break;
                case "Excel (*.xlsx)":
                    tvData.ExportToXlsx(strFile);
                    break;
                case "CSV (*.csv)":
                    tvData.ExportToCsv(strFile);
                    break;
                case "Text (*.txt)":
                    tvData.ExportToText(strFile);
                    break;
                case "Html (*.html)":
                    tvData.ExportToHtml(strFile);
                    break;
                case "Word (*.docx)":
                    tvData.ExportToDocx(strFile);
                    break;
                case "Pdf (*.pdf)":
                    tvData.ExportToPdf(strFile);
                    break;
                case "Xps (*.xps)":
                    tvData.ExportToXps(strFile);
                    break;
                case "Rtf (*.rtf)":
                    tvData.ExportToRtf(strFile);
                    break;
                case "Mht (*.mht)":
                    tvData.ExportToMht(strFile);
                    break;
                case "Image (*.jpg)":
                    // Image export is always JPEG.
                    tvData.ExportToImage(strFile, new ImageExportOptions(ImageFormat.Jpeg));
                    break;
            }
        }

        /// <summary>
        /// Opens a modal, maximised A4 preview of the grid view with the total summary left out.
        /// The listed toolbar commands are removed, and the window takes the main window's
        /// resources. owner must be a MainWindow, or the cast below throws.
        /// </summary>
        public void DoPrint(Window owner)
        {
            // The wait cursor covers document creation and is cleared before ShowDialog, which
            // blocks until the preview closes.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            tvData.PrintTotalSummary = false;
            PrintableControlLink link = new PrintableControlLink(tvData, App.Title);
            DocumentPreviewWindow window = new DocumentPreviewWindow();
            window.PreviewControl.DocumentSource = link;
            link.PaperKind = System.Drawing.Printing.PaperKind.A4;
            link.CreateDocument(true);
            link.PrintingSystem.ExportOptions.PrintPreview.DefaultExportFormat = PrintingSystemCommand.ExportMht;
            window.Title = MainWindow.licenseeCompany;
            window.WindowState = System.Windows.WindowState.Maximized;
            window.ShowInTaskbar = false;
            window.PreviewControl.CommandBarStyle = DevExpress.Xpf.DocumentViewer.CommandBarStyle.Ribbon;
            MainWindow mainWindow = (MainWindow)owner;
            window.Owner = owner;
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction8 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction8.ElementName = "PrintSetup";//页面设置
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction9 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction9.ElementName = "PrintOfficeFormat";//打印
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction14 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction14.ElementName = "ZoomOut";//缩小
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction15 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction15.ElementName = "ShowPageMargins";//页边距
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction16 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction16.ElementName = "ShowZoomSlider";//页面滚动条
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction17 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction17.ElementName = "VerticalFirstPage";//垂直滚动
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction18 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction18.ElementName = "GetModifiedDocument";//文件另存为
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction19 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction19.ElementName = "ShowWatermarkDialog";//加水印
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction20 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction20.ElementName = "HighlightEditingFields";//编辑域底色
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction21 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction21.ElementName = "SendMailSimpleMapi";//发送邮件
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction22 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction22.ElementName = "MailMergeCommand";//套打
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction23 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction23.ElementName = "SignatureCommand";//电子签名
            DevExpress.Xpf.Bars.RemoveAction printToolremoveAction25 = new DevExpress.Xpf.Bars.RemoveAction();
            printToolremoveAction25.ElementName = "AutoSelect";//SearchOption，自动选择
            // Each RemoveAction strips the preview command named by its ElementName. All thirteen
            // are added to the provider.
            DevExpress.Xpf.Printing.DocumentCommandProvider commandProvider = new DevExpress.Xpf.Printing.DocumentCommandProvider();
            commandProvider.Actions.Add(printToolremoveAction8);
            commandProvider.Actions.Add(printToolremoveAction9);
            commandProvider.Actions.Add(printToolremoveAction14);
            commandProvider.Actions.Add(printToolremoveAction15);
            commandProvider.Actions.Add(printToolremoveAction16);
            commandProvider.Actions.Add(printToolremoveAction17);
            commandProvider.Actions.Add(printToolremoveAction18);
            commandProvider.Actions.Add(printToolremoveAction19);
            commandProvider.Actions.Add(printToolremoveAction23);
            commandProvider.Actions.Add(printToolremoveAction20);
            commandProvider.Actions.Add(printToolremoveAction21);
            commandProvider.Actions.Add(printToolremoveAction22);
            commandProvider.Actions.Add(printToolremoveAction25);
            window.Resources = mainWindow.Resources;
            window.PreviewControl.FontSize = 12;
            window.PreviewControl.FontFamily = new System.Windows.Media.FontFamily("宋体,SimSun");
            window.PreviewControl.ShowPageMargins = false;
            window.PreviewControl.CommandProvider = commandProvider;

            // The icon path is relative.
            window.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("logo.ico", UriKind.Relative));

            System.Windows.Input.Mouse.OverrideCursor = null;
            window.ShowDialog();
        }

        /// <summary>
        /// Replaces the first "***" in strNumber with each number from intFrom to intTo inclusive,
        /// zero-padded to intWildcardLength. It counts down when intFrom is greater than intTo, and
        /// equal bounds give one row. Example: "A***B", 1 to 3, length 2 gives A01B, A02B, A03B.
        /// Numbers longer than the padding print in full, and length 0 prints them unpadded. The
        /// new rows fill only C0 and are merged into the grid's table.
        /// </summary>
        public void DoBatchGenerate(String strNumber, int intFrom,
                                    int intTo, int intWildcardLength)
        {
            int pos = strNumber.IndexOf("***");

            // Without the wildcard, nothing is generated and no event is raised.
            if (pos < 0) return;

            gridData.ShowLoadingPanel = true;

            DataTable dt = new DataTable();
            dt.Columns.Add("C0", typeof(string));

            String before = strNumber.Substring(0, pos);
            // pos + 3 skips the three asterisks.
            String after = strNumber.Substring(pos + 3);
            String Format = new string('0', intWildcardLength);
            DataRow row = null;
            if (intFrom < intTo)
            {
                for (int i = intFrom; i <= intTo; i++)
                {
                    row = dt.NewRow();
                    row["C0"] = before + i.ToString(Format) + after;
                    dt.Rows.Add(row);
                }
            }
            else
            {
                for (int i = intFrom; i >= intTo; i--)
                {
                    row = dt.NewRow();
                    row["C0"] = before + i.ToString(Format) + after;
                    dt.Rows.Add(row);
                }
            }

            ((DataTable)gridData.ItemsSource).Merge(dt);

            gridData.ShowLoadingPanel = false;

            txtHouseGroupName_EditValueChanged(null, null);
        }

        private void tvData_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            // Every committed cell edit marks the data as changed.
            txtHouseGroupName_EditValueChanged(null, null);
        }
    }
}
