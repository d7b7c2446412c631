/*
 * Edits one customer group: its name in a text editor and its customer rows in a DevExpress grid
 * whose columns come from the configured customer column list. The grid's data is a DataTable set
 * by DoGetCustomers; Excel or CSV import, batch number generation, adding rows and deleting rows
 * all work on that table, so it must be loaded first, and DoSaveCustomers writes it back and then
 * reloads it. Grid field names are clmPre plus the column's position, and imported or generated
 * columns are renamed to the same scheme so that they line up with the grid by position. Name
 * edits, cell edits, imports, batch generation and confirmed deletions raise the bubbling
 * DataChanged event through the name editor's handler, which is called with null arguments.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Data;
using DevExpress.Xpf.Data;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Printing;
using System.IO;
using System.Windows.Threading;
using System.IO.Packaging;
using System.Windows.Documents.Serialization;
using System.Drawing.Imaging;
using ColumnModels;
using CustomerData;
using DataAccess;
using DataBlockStore;

namespace Lorlelor
{
    /// <summary>
    /// ucCustomerGroup.xaml 的交互逻辑
    /// </summary>
    public partial class ucCustomerGroup : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Bubbling routed event, so a parent element can listen for any change in this control
        /// without holding a reference to it.
        /// </summary>
        public static RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged",
                                                                                RoutingStrategy.Bubble,
                                                                                typeof(RoutedEventHandler),
                                                                                typeof(ucCustomerGroup));

        public event RoutedEventHandler DataChanged
        {
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }
        }

        /// <summary>
        /// Number of configured customer columns, counted while the grid columns are built. Field
        /// names clmPre + 0 to clmPre + (intMaxColumn - 1) exist, and the count is passed to the
        /// save and used to build the delete confirmation.
        /// </summary>
        int intMaxColumn = 0;

        /// <summary>
        /// Carries the group ID from the public DoGetCustomers(int) to the parameterless overload
        /// that the dispatcher runs, since that delegate takes no arguments.
        /// </summary>
        int intCurrentGetCustomersID = 0;

        public ucCustomerGroup()
        {
            InitializeComponent();

            // Columns must exist before any data is bound, because the imports, the save and the
            // delete confirmation rely on intMaxColumn.
            doAddGridColumn();
        }

        /// <summary>
        /// Also the shared way to raise DataChanged: other methods call it with null sender and
        /// args, which it never reads.
        /// </summary>
        private void txtCustomerGroupName_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = ucCustomerGroup.DataChangedEvent;
            RaiseEvent(args);
        }

        /// <summary>
        /// Builds one visible column for each row the column reader returns, in reader order, then
        /// a hidden customer-ID column last. Because the configured columns come first, Columns[i]
        /// for i below intMaxColumn is the column whose field is clmPre + i. Example: three
        /// configured columns give fields clmPre0, clmPre1 and clmPre2, then the ID column.
        /// </summary>
        private void doAddGridColumn()
        {
            gridData.Columns.Clear();
            
            DevExpress.Xpf.Grid.GridColumn col;
            ColumnInfo columnInfo = new ColumnInfo();
            columnInfo.OpenReaderByType((int)CustomerHouseColumn.Customer);
            while (columnInfo.ReadNext())
            {
                col = new DevExpress.Xpf.Grid.GridColumn();
                col.Header = columnInfo.ColumnName;
                col.Width = 50;
                col.FieldName = App.clmPre + intMaxColumn++.ToString();
                col.EditTemplate = gridData.Resources["TEMPLATE_EDIT_TEXTBOX"] as System.Windows.Controls.ControlTemplate;
                gridData.Columns.Add(col);
            }
            // The reader is closed only after the loop has read every row.
            columnInfo.CloseReader();

            col = new DevExpress.Xpf.Grid.GridColumn();
            col.Header = App.clmcustomerID;
            col.Width = 50;
            col.FieldName = App.clmcustomerID;
            col.Visible = false;
            gridData.Columns.Add(col);
        }

        /// <summary>
        /// Reads the used range of the first worksheet into a table, drops blank rows and renames
        /// the columns by position so that spreadsheet column i feeds grid field clmPre + i,
        /// whatever the header row says. With preserveOldData the rows are appended; otherwise the
        /// current rows are deleted and the new ones imported into the same table. An empty sheet
        /// returns without raising DataChanged, and any failure shows a warning instead.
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

                // The loading panel must be hidden on this early exit, because the shared hide at
                // the end is skipped.
                if (excelData.Rows.Count == 0)
                {
                    gridData.ShowLoadingPanel = false;
                    return;
                }

                for (int i = 0; i < excelData.Columns.Count; i++)
                {
                    // Renaming is what lines the data up with the grid: DataTable.Merge matches
                    // columns by name.
                    excelData.Columns[i].ColumnName = App.clmPre + i.ToString();
                }

                if (preserveOldData)
                {
                    ((DataTable)gridData.ItemsSource).Merge(excelData);
                }
                else
                {
                    DataTable dt = ((DataTable)gridData.ItemsSource);
                    // Deleting backwards keeps the loop's indexes valid, because rows that were
                    // only added and never accepted leave the collection at once when they are
                    // deleted.
                    for (int i = dt.Rows.Count - 1; i >= 0; i--)
                    {
                        // Delete marks loaded rows as deleted instead of removing them, so the
                        // later save can see which rows were removed.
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

            txtCustomerGroupName_EditValueChanged(null, null);
        }

        /// <summary>
        /// Same flow as DoLoadExcelData, but the workbook is built from a delimited text file.
        /// charSeparate is the separator, and encodingName must be a name that Encoding.GetEncoding
        /// accepts; an unknown name throws and lands in the warning message.
        /// </summary>
        public void DoLoadCSVData(String strFile, bool firstRowIsName, bool preserveOldData, string charSeparate, string encodingName)
        {
            gridData.ShowLoadingPanel = true;

            try
            {
                Winnovative.ExcelLib.ExcelWorkbookDefaultSettings settings = new Winnovative.ExcelLib.ExcelWorkbookDefaultSettings();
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
                    excelData.Columns[i].ColumnName = App.clmPre + i.ToString();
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

            txtCustomerGroupName_EditValueChanged(null, null);
        }

        /// <summary>
        /// Shows the stored name of the given group. If no record is read, the editor keeps its
        /// current text.
        /// </summary>
        public void DoGetCustomerGroup(int customerGroupID)
        {
            CustomerGroup customerGroup = new CustomerGroup();

            customerGroup.LoadById(customerGroupID);

            if (customerGroup.ReadNext())
            {
                txtCustomerGroupName.Text = customerGroup.CustomerGroupName;
            }

            customerGroup.CloseReader();
        }

        /// <summary>
        /// Shows the loading panel, then runs the real load through the dispatcher at Background
        /// priority. Dispatcher.Invoke waits for the delegate, but because that priority is lower
        /// than rendering, the panel can be drawn before the load blocks the UI thread.
        /// </summary>
        public void DoGetCustomers(int customerGroupID)
        {
            intCurrentGetCustomersID = customerGroupID;

            // Picks the parameterless overload, which reads the ID from intCurrentGetCustomersID.
            ucCustomerGroup.Process process = new Process(DoGetCustomers);

            gridData.ShowLoadingPanel = true;

            this.Dispatcher.Invoke(DispatcherPriority.Background, process);
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            
        }

        public delegate void Process();

        /// <summary>
        /// Replaces the grid's table with a fresh one from the data store, so any unsaved edits,
        /// imports or deletions in the old table are dropped.
        /// </summary>
        private void DoGetCustomers()
        {
            CustomerTable customers = new CustomerTable();
            gridData.ItemsSource = customers.GetCustomerTable(intCurrentGetCustomersID);
            gridData.ShowLoadingPanel = false;
        }

        /// <summary>
        /// Writes the editor's name back to the group's record. If the ID matches no record,
        /// nothing is saved.
        /// </summary>
        public void DoSaveCustomerGroup(int customerGroupID)
        {
            CustomerGroup customerGroup = new CustomerGroup();

            customerGroup.LoadById(customerGroupID);

            if (customerGroup.ReadNext())
            {
                customerGroup.CustomerGroupName = txtCustomerGroupName.Text;
                customerGroup.Save();
            }

            customerGroup.CloseReader();
        }

        /// <summary>
        /// Saves the grid table for the group, then reloads it so that the grid reflects what was
        /// stored.
        /// </summary>
        public void DoSaveCustomers(int customerGroupID)
        {
            // Pushes a cell that is still being edited into the DataTable first; without this the
            // last edit would be missing from the save.
            tvData.CommitEditing();

            CustomerTable customers = new CustomerTable();

            // Tells the table how many clmPre columns to store, matching the grid's configured
            // columns.
            customers.SetColumnCount(intMaxColumn);

            customers.SaveTable(customerGroupID, ((DataTable)gridData.ItemsSource));

            DoGetCustomers(customerGroupID);
        }

        /// <summary>
        /// Rejects a null or zero-length name. A name made only of spaces has a length above zero,
        /// so it passes.
        /// </summary>
        private void txtCustomerGroupName_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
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
            // Drops the table when the grid is unloaded. After that, the methods that cast
            // ItemsSource to a DataTable need DoGetCustomers to run again.
            gridData.ItemsSource = null;
        }

        /// <summary>
        /// Appends an empty row and focuses it. Unlike the other edits, this does not raise
        /// DataChanged by itself.
        /// </summary>
        public void DoAddRow()
        {
            DataTable dt = ((DataTable)gridData.ItemsSource);
            DataRow documentrow = dt.NewRow();
            dt.Rows.Add(documentrow);
            // A new row is last in the table's default view, which the grid shows, and focus is
            // set by the row handle of that list index.
            tvData.FocusedRowHandle = gridData.GetRowHandleByListIndex(dt.DefaultView.Count - 1);
        }

        public void DoDeleteRow()
        {
            // A negative handle means no data row is focused.
            if (tvData.FocusedRowHandle < 0)
            {
                MessageBox.Show("请选择要删除的行", App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            DataTable dt = ((DataTable)gridData.ItemsSource);
            // Rows.Count also counts rows that are already marked deleted, so this catches only a
            // table with no rows at all.
            if (dt.Rows.Count == 0)
            {
                MessageBox.Show("没有数据可删除", App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            DataRow documentrow = ((DataRowView)gridData.GetRow(tvData.FocusedRowHandle)).Row;
            String strMessage = "";
            // The confirmation lists every configured column as header and value, using the fact
            // that the first intMaxColumn grid columns are the configured ones in field order.
            // Example: with two columns the text is the question followed by one line for each
            // column.
            for (int i = 0; i < intMaxColumn; i++)
            {
                strMessage = strMessage + "\n" + gridData.Columns[i].Header + ": " + documentrow[App.clmPre + i.ToString()];
            }
            if (
                MessageBox.Show("确定要删除？" + strMessage, App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes
                )
            {
                // The row is only marked deleted, and it is sent to the store on the next
                // DoSaveCustomers.
                documentrow.Delete();

                txtCustomerGroupName_EditValueChanged(null, null);
            }
        }

        /// <summary>
        /// strFormat must equal one of these labels exactly, which are the texts of the export file
        /// filters; any other value exports nothing and reports nothing. The export is taken from
        /// the view, so it follows the grid's current layout.
        /// </summary>
        public void DoExport(string strFile, string strFormat)
        {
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
                    tvData.ExportToImage(strFile, new ImageExportOptions(ImageFormat.Jpeg));
                    break;
            }
        }

        /// <summary>
        /// Opens a maximized modal print preview of the grid on A4. owner must be a MainWindow,
        /// because its resources are copied to the preview; any other window makes the cast throw.
        /// The wait cursor covers the document build and is cleared just before the dialog opens,
        /// and the method returns only when the preview is closed.
        /// </summary>
        public void DoPrint(Window owner)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            tvData.PrintTotalSummary = false;
            PrintableControlLink link = new PrintableControlLink(tvData, App.Title);
            DocumentPreviewWindow window = new DocumentPreviewWindow();
            window.PreviewControl.DocumentSource = link;
            link.PaperKind = System.Drawing.Printing.PaperKind.A4;
            // The true argument lets the library build pages in the background, so the preview can
            // open before every page is ready.
            link.CreateDocument(true);
            link.PrintingSystem.ExportOptions.PrintPreview.DefaultExportFormat = PrintingSystemCommand.ExportMht;
            window.Title = MainWindow.licenseeCompany;
            window.WindowState = System.Windows.WindowState.Maximized;
            window.ShowInTaskbar = false;
            window.PreviewControl.CommandBarStyle = DevExpress.Xpf.DocumentViewer.CommandBarStyle.Ribbon;
            MainWindow mainWindow = (MainWindow)owner;
            window.Owner = owner;
            // Each RemoveAction removes the preview toolbar element with the given name once it is
            // added to the command provider below.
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
            // The preview shares the main window's resources, so styles defined there also apply
            // in the preview.
            window.Resources = mainWindow.Resources;
            window.PreviewControl.FontSize = 12;
            window.PreviewControl.FontFamily = new System.Windows.Media.FontFamily("宋体,SimSun");
            window.PreviewControl.ShowPageMargins = false;
            window.PreviewControl.CommandProvider = commandProvider;

            window.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("logo.ico", UriKind.Relative));

            // Cleared before ShowDialog, because ShowDialog blocks and the wait cursor would
            // otherwise stay for as long as the preview is open.
            System.Windows.Input.Mouse.OverrideCursor = null;
            window.ShowDialog();
        }

        /// <summary>
        /// Appends one generated number for each value from intFrom to intTo, both ends included,
        /// in either direction.
        /// </summary>
        public void DoBatchGenerate(String strNumber, int intFrom,
                                    int intTo, int intWildcardLength)
        {
            // The first "***" (the batch dialog's wildcard) is replaced by the running number. If
            // the pattern has no "***", nothing is generated and nothing is raised.
            int pos = strNumber.IndexOf("***");

            if (pos < 0) return;

            gridData.ShowLoadingPanel = true;

            DataTable dt = new DataTable();
            // The column name must match a grid table column, or Merge adds it as a new column:
            // the numbers go into the first configured column, as an import's first column does.
            dt.Columns.Add(App.clmPre + "0", typeof(string));

            // Only the first "***" is replaced; any later "***" in the pattern stays as literal
            // text inside after.
            String before = strNumber.Substring(0, pos);
            String after = strNumber.Substring(pos + 3);
            // The zero-padding width comes from intWildcardLength. Example: pattern "A-***-B" with
            // 1 to 3 and width 4 gives A-0001-B, A-0002-B and A-0003-B. Numbers with more digits
            // than the width are not cut.
            String Format = new string('0', intWildcardLength);
            DataRow row = null;
            // Equal ends take the else branch and give one row. Example: from 5 to 3 gives 5, 4
            // and 3 in that order.
            if (intFrom < intTo)
            {
                for (int i = intFrom; i <= intTo; i++)
                {
                    row = dt.NewRow();
                    row[App.clmPre + "0"] = before + i.ToString(Format) + after;
                    dt.Rows.Add(row);
                }
            }
            else
            {
                for (int i = intFrom; i >= intTo; i--)
                {
                    row = dt.NewRow();
                    row[App.clmPre + "0"] = before + i.ToString(Format) + after;
                    dt.Rows.Add(row);
                }
            }

            ((DataTable)gridData.ItemsSource).Merge(dt);

            gridData.ShowLoadingPanel = false;

            // DataChanged is raised only when some rows were generated, since a pattern without
            // the wildcard returns early.
            txtCustomerGroupName_EditValueChanged(null, null);
        }

        /// <summary>
        /// Any committed cell edit raises DataChanged.
        /// </summary>
        private void tvData_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            txtCustomerGroupName_EditValueChanged(null, null);
        }
    }
}
