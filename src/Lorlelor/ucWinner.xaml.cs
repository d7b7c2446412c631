/*
 * A WPF user control shows one table of records in a DevExpress grid, exports it to files, and
 * prints it through a trimmed preview window. DoGetWinnerHeaders builds the grid columns from
 * stored header rows, and DoGetWinners then loads the rows through the dispatcher. DoPrint finds
 * the print template of the scene at SceneOrder and copies its page header, footer and page-number
 * settings into fields. The Initialized handlers read those fields, so they only reflect a print's
 * settings for elements built after DoPrint has set them. Grid fonts and row height go through the
 * shared binding object, so the print styles, which are filled only once, still follow later
 * settings.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Media.Animation;

using System.Windows.Controls.Primitives;

// DevExpress
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Printing.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Data;

namespace Lorlelor
{
    /// <summary>
    /// ucWinner.xaml 的互動邏輯
    /// </summary>
    public partial class ucWinner : UserControl
    {
        /// <summary>
        /// Chooses which scene DoPrint opens to find its print template; it stays 0 until set.
        /// </summary>
        int mSceneOrder = 0;
        public int SceneOrder
        {
            get { return mSceneOrder; }
            set { mSceneOrder = value; }
        }

        /// <summary>
        /// Parameterless delegate used to queue DoLoadWinners on the dispatcher.
        /// </summary>
        public delegate void Process();
        /// <summary>
        /// Running column counter that DoGetWinnerHeaders resets and uses to name fields, so the
        /// Nth header row becomes field cValN; the loaded rows need fields of these names for the
        /// cells to show values.
        /// </summary>
        int iColumn = 0;
        /// <summary>
        /// Set by DoGetWinners and read later by DoLoadWinners when the dispatcher runs it.
        /// </summary>
        string CurTableName = "";
        /// <summary>
        /// Set by DoGetWinnerHeaders and reused by exportWinnerHTable as the table the headers are
        /// saved under.
        /// </summary>
        string CurHeaderTableName = "";

        /// <summary>
        /// Copied from the print template in DoPrint and read by HeaderText_Initialized; for
        /// alignment, 0 is center, 1 left and 2 right. These fields are only assigned when a
        /// template row is read, so otherwise they keep the previous print's values.
        /// </summary>
        bool bShowHeader = false;
        string HeaderText = "";
        string HeaderFontName = "";
        double HeaderFontSize = 0;
        bool HeaderFontBold = false;
        bool HeaderFontItalic = false;
        int HeaderAlign = 0;

        /// <summary>
        /// Footer counterpart of the header fields, read by FooterText_Initialized and
        /// FooterItem_Initiliazed, with the same alignment codes.
        /// </summary>
        bool bShowFooter = false;
        string FooterText = "";
        string FooterFontName = "";
        double FooterFontSize = 0;
        bool FooterFontBold = false;
        bool FooterFontItalic = false;
        int FooterAlign = 0;

        /// <summary>
        /// Page-number settings; PageNumberFormat picks one of the eight date and time patterns in
        /// PageNumberText_Initialized.
        /// </summary>
        bool bShowPageNumber = false;
        int PageNumberFormat = 0;
        string PageNumberFontName = "";
        double PageNumberFontSize = 0;
        bool PageNumberFontBold = false;
        bool PageNumberFontItalic = false;
        int PageNumberAlign = 0;

        /// <summary>
        /// Source object for the print-style setters built in DoPrint; each print with a template
        /// row updates its properties, and styles that are already filled follow them through their
        /// bindings.
        /// </summary>
        MyDataBinding binding = new MyDataBinding();

        public ucWinner()
        {
            // 數字顯示千分位
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("zh-TW");
            // Both the formatting culture and the UI culture of the calling thread are replaced,
            // so this affects everything else that runs on that thread, not just this control.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-TW");

            InitializeComponent();
        }

        public void DoGetWinnerHeaders(string strTableName)
        {
            // Remembered so that exportWinnerHTable later writes back to the same header table.
            CurHeaderTableName = strTableName;

            // Clearing the columns and resetting iColumn first means a repeated call rebuilds from
            // cVal0 instead of appending after the old columns.
            gridData.Columns.Clear();
            iColumn = 0;

            GridColumn g;   // 其它欄位
            ColumnHeaders.ReportHeader header = new ColumnHeaders.ReportHeader();
            header.SetTableName(strTableName);
            header.OpenReader();
            // One column is made per header row, in read order; for example, three rows give
            // fields cVal0, cVal1 and cVal2, each with its stored width.
            while (header.ReadHeader())
            {
                g = new GridColumn();
                g.Header = header.Header;
                g.Width = header.ColumnWidth;
                g.FieldName = "cVal" + iColumn++;
                gridData.Columns.Add(g);
            }
            header.CloseReader();

            g = new GridColumn();           // 最後一定有一欄是隱藏的欄位!
            // This column is always added after all the data columns, which is why
            // exportWinnerHTable stops at Count - 1.
            g.Header = "編號";
            g.Width = 50;
            g.FieldName = "編號";
            g.Visible = false;
            gridData.Columns.Add(g);
        }

        public void DoGetWinners(string strTableName)
        {
            //這樣寫比較快
            CurTableName = strTableName;

            Process doWork = new Process(DoLoadWinners);

            // The loading panel is turned on before the load. Dispatcher.Invoke waits until
            // DoLoadWinners has finished, and at Background priority, queued work of higher
            // priority runs before it.
            gridData.ShowLoadingPanel = true;
            this.Dispatcher.Invoke(DispatcherPriority.Background, doWork);
        }    

        /// <summary>
        /// Runs on the dispatcher and reads CurTableName, so DoGetWinners must set that field
        /// before queuing this method.
        /// </summary>
        private void DoLoadWinners()
        {
            Database.TableRecord table = new Database.TableRecord();
            table.SetTableName(CurTableName);

            // The columns come from DoGetWinnerHeaders, not from this load; this only replaces the
            // rows the grid shows.
            gridData.ItemsSource = table.LoadTable();

            // Best-fit runs after the data is set, so the widths fit the loaded values and replace
            // the widths taken from the header rows.
            tvData.BestFitColumns();

            gridData.ShowLoadingPanel = false;

            table = null;
        }

        private void gridData_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void wcMain_Unloaded(object sender, RoutedEventArgs e)
        {
            // Dropping ItemsSource on unload releases the grid's reference to the loaded table.
            gridData.ItemsSource = null;
        }


        /// <summary>
        /// The exporter is chosen by the extension, including its leading dot, and the match is
        /// case-sensitive; any other value, such as ".XLS" or "pdf", writes nothing. Only the pdf
        /// case changes the print styles.
        /// </summary>
        public void DoExport(string strFile, string strFormat)
        {
            switch (strFormat)
            {
                case ".xls":
                    tvData.ExportToXls(strFile);
                    break;
                case ".xlsx":
                    tvData.ExportToXlsx(strFile);
                    break;
                case ".csv":
                    tvData.ExportToCsv(strFile);
                    break;
                case ".txt":
                    tvData.ExportToText(strFile);
                    break;
                case ".html":
                    tvData.ExportToHtml(strFile);
                    break;
                case ".docx":
                    tvData.ExportToDocx(strFile);
                    break;
                case ".pdf":
                    {
                        // The row height is shared by the header and data styles below.
                        double dHeight = 22;

                        // Print-column-header
                        Style styleColumn = (Style)Resources["cellStyle"];
                        // A style that WPF has already applied is sealed, and adding setters to it
                        // would throw. This check fills the style only on first use and keeps
                        // repeat calls from adding duplicates. Because DoPrint shares these two
                        // resources, whichever of them fills a style first fixes its setters for
                        // the life of the control.
                        if (styleColumn.Setters.Count == 0)
                        {
                            styleColumn.Setters.Add(new Setter(BackgroundProperty, Brushes.LightGray));
                            styleColumn.Setters.Add(new Setter(Control.FontFamilyProperty, new FontFamily("Tahoma")));
                            styleColumn.Setters.Add(new Setter(HeightProperty, dHeight));
                        }
                        tvData.PrintColumnHeaderStyle = styleColumn;

                        // Print-data
                        Style styleData = (Style)Resources["printdata"];
                        if (styleData.Setters.Count == 0)
                        {
                            styleData.Setters.Add(new Setter(Control.FontFamilyProperty, new FontFamily("Tahoma")));
                            styleData.Setters.Add(new Setter(HeightProperty, dHeight));
                        }
                        tvData.PrintCellStyle = styleData;
                        // Total summaries print with the same look as the data cells.
                        tvData.PrintTotalSummaryStyle = styleData;

                        tvData.ExportToPdf(strFile);
                        break;
                    }
                case ".xps":
                    tvData.ExportToXps(strFile);
                    break;
                case ".rtf":
                    tvData.ExportToRtf(strFile);
                    break;
                case ".mht":
                    tvData.ExportToMht(strFile);
                    break;
                case ".jpg":
                    // Writes the grid as a JPEG image through DevExpress image export options.
                    tvData.ExportToImage(strFile, new DevExpress.XtraPrinting.ImageExportOptions(ImageFormat.Jpeg));
                    break;
            }
        }

        /// <summary>
        /// Builds a printable link over the grid view, applies the scene's print template, and
        /// shows a modal, maximized preview. The owner is expected to be a MainWindow, because its
        /// Resources are read through the as-cast result further down.
        /// </summary>
        public void DoPrint(Window owner)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // 不列印統計資料(Auto bestfit column相關)
            tvData.PrintTotalSummary = false;

            PrintableControlLink link = new PrintableControlLink(tvData, App.Title);

            // This stays 0 when the scene at SceneOrder does not load, and the 0 is then passed to
            // OpenReaderById as it is.
            int printTemplateID = 0;
            Draws.DrawScene scene = new Draws.DrawScene();
            scene.OpenSceneByOrder(mSceneOrder);
            if (scene.LoadScene())
            {
                printTemplateID = scene.GetPrintTemplateID();
            }
            
            scene.CloseReader();
            scene = null;

            PrintSettings.ReportLayout oSet = new PrintSettings.ReportLayout();
            oSet.OpenReaderById(printTemplateID);
            // When no template row is read, none of the fields, styles or page templates change,
            // so the link gets no page header or footer and the styles from earlier calls remain.
            if (oSet.ReadNext())
            {
                bShowHeader = oSet.ShowHeader;
                HeaderText = oSet.HeaderText;
                HeaderFontName = oSet.HeaderFontName;
                HeaderFontSize = oSet.HeaderFontSize;
                HeaderFontBold = oSet.HeaderFontBold;
                HeaderFontItalic = oSet.HeaderFontItalic;
                HeaderAlign = oSet.HeaderAlign;

                bShowFooter = oSet.ShowFooter;
                FooterText = oSet.FooterText;
                FooterFontName = oSet.FooterFontName;
                FooterFontSize = oSet.FooterFontSize;
                FooterFontBold = oSet.FooterFontBold;
                FooterFontItalic = oSet.FooterFontItalic;
                FooterAlign = oSet.FooterAlign;

                bShowPageNumber = oSet.ShowPageNumber;
                PageNumberFormat = oSet.PageNumberFormat;
                PageNumberFontName = oSet.PageNumberFontName;
                PageNumberFontSize = oSet.PageNumberFontSize;
                PageNumberFontBold = oSet.PageNumberFontBold;
                PageNumberFontItalic = oSet.PageNumberFontItalic;
                PageNumberAlign = oSet.PageNumberAlign;

                // Setting the Grid Style

                binding.GridRowHeight = oSet.RowHeight;

                // These values are stored on binding every time. Because the setters below bind to
                // binding, styles that an earlier print already filled also take on the new font
                // and height.
                binding.GridDataFontFamily = new FontFamily(oSet.GridDataFontName);
                binding.GridDataFontSize = oSet.GridDataFontSize;
                binding.GridDataFontWeight = (oSet.GridDataFontBold) ? FontWeights.Bold : FontWeights.Normal;
                binding.GridDataFontStyle = (oSet.GridDataFontItalic) ? FontStyles.Italic : FontStyles.Normal;

                // The setters bind to binding instead of holding fixed values. The styles can be filled
                // only once, so later prints change their look by updating binding through these
                // bindings.
                Setter sHeight = new Setter();
                sHeight.Property = HeightProperty;
                Binding bHeight = new Binding("GridRowHeight");
                bHeight.Source = binding;
                sHeight.Value = bHeight;

                Setter sFontFamily = new Setter();
                sFontFamily.Property = FontFamilyProperty;
                Binding bFontFamily = new Binding("GridDataFontFamily");
                bFontFamily.Source = binding;
                sFontFamily.Value = bFontFamily;

                Setter sFontSize = new Setter();
                sFontSize.Property = FontSizeProperty;
                Binding bFontSize = new Binding("GridDataFontSize");
                bFontSize.Source = binding;
                sFontSize.Value = bFontSize;

                Setter sFontWeight = new Setter();
                sFontWeight.Property = FontWeightProperty;
                Binding bFontWeight = new Binding("GridDataFontWeight");
                bFontWeight.Source = binding;
                sFontWeight.Value = bFontWeight;

                Setter sFontStyle = new Setter();
                sFontStyle.Property = FontStyleProperty;
                Binding bFontStyle = new Binding("GridDataFontStyle");
                bFontStyle.Source = binding;
                sFontStyle.Value = bFontStyle;

                // The shared styles are assigned only for templates with CustomGridPrint;
                // otherwise the view keeps whatever print styles were set before, for example by a
                // pdf export.
                if (oSet.CustomGridPrint)
                {
                    Style styleColumn = (Style)Resources["cellStyle"];
                    if (styleColumn.Setters.Count == 0)
                    {
                        // The same setter instances go into both styles; only the column-header
                        // style also gets the light gray background.
                        styleColumn.Setters.Add(new Setter(BackgroundProperty, Brushes.LightGray));
                        styleColumn.Setters.Add(sHeight);
                        styleColumn.Setters.Add(sFontFamily);
                        styleColumn.Setters.Add(sFontSize);
                        styleColumn.Setters.Add(sFontWeight);
                        styleColumn.Setters.Add(sFontStyle);
                    }
                    tvData.PrintColumnHeaderStyle = styleColumn;

                    Style styleData = (Style)Resources["printdata"];
                    if (styleData.Setters.Count == 0)
                    {
                        styleData.Setters.Add(sHeight);
                        styleData.Setters.Add(sFontFamily);
                        styleData.Setters.Add(sFontSize);
                        styleData.Setters.Add(sFontWeight);
                        styleData.Setters.Add(sFontStyle);
                    }
                    tvData.PrintCellStyle = styleData;
                }
                
                if (oSet.ShowHeader)
                {
                    // The header template is used only when the header is shown;
                    // HeaderText_Initialized then fills it from the fields set above.
                    link.PageHeaderTemplate = (DataTemplate)Resources["DataHeader"];
                }

                if (oSet.ShowFooter || oSet.ShowPageNumber)
                {
                    // A single template serves both the footer text and the page number;
                    // FooterItem_Initiliazed and PageNumber_Initialized collapse whichever part
                    // has its flag off.
                    link.PageFooterTemplate = (DataTemplate)Resources["DataFooter"];
                }

                link.Landscape = oSet.LandScape;
            }
            oSet.CloseReader();
            oSet = null;

            // Preview Window            
            DocumentPreviewWindow win = new DocumentPreviewWindow();
            win.PreviewControl.DocumentSource = link;

            // The paper size is set before CreateDocument so that pages are laid out on A4. The
            // argument true asks for the pages to be built in the background.
            link.PaperKind = PaperKind.A4;
            link.CreateDocument(true);

            // Sets the default export format offered in the preview to XLSX.
            link.PrintingSystem.ExportOptions.PrintPreview.DefaultExportFormat = DevExpress.XtraPrinting.PrintingSystemCommand.ExportXlsx; // "xlsx"

            win.Title = "檢視列印";
            win.WindowState = WindowState.Maximized;
            win.ShowInTaskbar = false;
            win.PreviewControl.CommandBarStyle = CommandBarStyle.Bars;

            MainWindow mainWindow = owner as MainWindow;
            win.Owner = owner;

            // remove some command-provider
            RemoveAction ra_exportGrid = new RemoveAction();
            ra_exportGrid.ElementName = "actionExportGrid";

            RemoveAction ra_file = new RemoveAction();
            ra_file.ElementName = "stbFile";

            RemoveAction ra_edit = new RemoveAction();
            ra_edit.ElementName = "stbEdit";

            RemoveAction ra_bylink = new RemoveAction();
            ra_bylink.ElementName = "stbByLink";

            RemoveAction ra_savefile = new RemoveAction();
            ra_savefile.ElementName = "stbSaveFile";

            RemoveAction ra_export = new RemoveAction();
            ra_export.ElementName = "stbExport";

            RemoveAction ra_refresh = new RemoveAction();
            ra_refresh.ElementName = "stbRefresh";

            RemoveAction ra_zoom = new RemoveAction();
            ra_zoom.ElementName = "stbZoom";

            RemoveAction ra_pageoption = new RemoveAction();
            ra_pageoption.ElementName = "stbPageOption";

            RemoveAction ra_reduce = new RemoveAction();
            ra_reduce.ElementName = "stbReduce";

            RemoveAction ra_thumbnail = new RemoveAction();
            ra_thumbnail.ElementName = "stbActionsThumbnail";

            RemoveAction ra_find = new RemoveAction();
            ra_find.ElementName = "stbFind";

            RemoveAction ra_exportTo = new RemoveAction();
            ra_exportTo.ElementName = "actionExportTo15";
            
            DocumentCommandProvider cp = new DocumentCommandProvider();
            cp.Actions.Add(ra_exportGrid);
            cp.Actions.Add(ra_file);
            cp.Actions.Add(ra_edit);
            cp.Actions.Add(ra_bylink);
            cp.Actions.Add(ra_savefile);
            cp.Actions.Add(ra_export);
            cp.Actions.Add(ra_refresh);
            cp.Actions.Add(ra_zoom);
            cp.Actions.Add(ra_find);
            cp.Actions.Add(ra_pageoption);
            cp.Actions.Add(ra_reduce);
            cp.Actions.Add(ra_thumbnail);
            cp.Actions.Add(ra_exportTo);

            // The preview shares the main window's resource dictionary, so resources defined there
            // also apply in the preview.
            win.Resources = mainWindow.Resources;

            win.PreviewControl.FontSize = 12;
            win.PreviewControl.FontFamily = new FontFamily("Tahoma");

            
            win.PreviewControl.ShowPageMargins = false;

            win.PreviewControl.CommandProvider = cp;

            // The icon is loaded by a relative URI, which is resolved against the application's
            // base.
            win.Icon = new BitmapImage(new Uri("Velvitro.ico", UriKind.Relative));

            // The cursor is restored before ShowDialog because that call blocks until the preview
            // is closed.
            Mouse.OverrideCursor = null;
            win.ShowDialog();
        }

        /// <summary>
        /// Writes the visible column headers and widths back through ReportHeader under
        /// CurHeaderTableName.
        /// </summary>
        private void exportWinnerHTable()
        {
            DataTable dt = new DataTable();

            dt.TableName = CurHeaderTableName;

            dt.Columns.Add("header", typeof(string));
            dt.Columns.Add("width", typeof(int));

            // Count - 1 skips the hidden 編號 column that is always last. With no columns, the bound
            // is -1 and no rows are written.
            for (int i = 0; i < gridData.Columns.Count - 1; i++)
            {
                // 最後一欄是隱藏的欄位，不用寫入HTML
                DataRow r = dt.NewRow();
                r["header"] = gridData.Columns[i].Header;
                // This stores the width currently shown, which includes any change made by
                // BestFitColumns.
                r["width"] = gridData.Columns[i].Width;
                dt.Rows.Add(r);
            }

            ColumnHeaders.ReportHeader header = new ColumnHeaders.ReportHeader();
            // DeleteAll is called first, and then one row per visible column is saved, in grid
            // order.
            header.DeleteAll();
            header.SetTableName(CurHeaderTableName);
            header.SaveRows(dt);
        }

        /// <summary>
        /// Fills the page header's text box from the fields DoPrint set. When the header is off it
        /// changes nothing, and alignment codes outside 0 to 2 leave the alignment as it is.
        /// </summary>
        private void HeaderText_Initialized(object sender, EventArgs e)
        {
            if (bShowHeader)
            {
                TextEdit t = (TextEdit)sender;

                t.EditValue = HeaderText;
                t.FontFamily = new FontFamily(HeaderFontName);
                t.FontSize = HeaderFontSize;
                t.FontWeight = (HeaderFontBold) ? FontWeights.Bold : FontWeights.Normal;
                t.FontStyle = (HeaderFontItalic) ? FontStyles.Italic : FontStyles.Normal;
                switch (HeaderAlign)
                {
                    case 0: t.HorizontalContentAlignment = HorizontalAlignment.Center; break;
                    case 1: t.HorizontalContentAlignment = HorizontalAlignment.Left; break;
                    case 2: t.HorizontalContentAlignment = HorizontalAlignment.Right; break;
                }
            }
        }

        /// <summary>
        /// Same as the header handler but uses the footer fields; when the footer is off the box
        /// keeps its template values.
        /// </summary>
        private void FooterText_Initialized(object sender, EventArgs e)
        {
            if (bShowFooter)
            {
                TextEdit t = (TextEdit)sender;

                t.EditValue = FooterText;
                t.FontFamily = new FontFamily(FooterFontName);
                t.FontSize = FooterFontSize;
                t.FontWeight = (FooterFontBold) ? FontWeights.Bold : FontWeights.Normal;
                t.FontStyle = (FooterFontItalic) ? FontStyles.Italic : FontStyles.Normal;
                switch (FooterAlign)
                {
                    case 0: t.HorizontalContentAlignment = HorizontalAlignment.Center; break;
                    case 1: t.HorizontalContentAlignment = HorizontalAlignment.Left; break;
                    case 2: t.HorizontalContentAlignment = HorizontalAlignment.Right; break;
                }
            }
        }

        /// <summary>
        /// The text is the prefix followed by the current date or time, formatted with the thread
        /// culture set in the constructor. For example, at 9:05:07, format 2 (h:m:s) gives "9:5:7"
        /// and format 3 (h:mm:ss) gives "9:05:07". Formats outside 0 to 7 leave EditValue
        /// unchanged.
        /// </summary>
        private void PageNumberText_Initialized(object sender, EventArgs e)
        {
            if (bShowPageNumber)
            {
                TextEdit t = (TextEdit)sender;

                switch (PageNumberFormat)
                {
                    case 0: t.EditValue = "頁數: " + DateTime.Now.ToString("yyyy/MM/dd");
                            break;
                    case 1: t.EditValue = "頁數: " + DateTime.Now.ToString("yyyy/M/d");
                            break;
                    case 2: t.EditValue = "頁數: " + DateTime.Now.ToString("yyyy/M/d tt h:m:s");
                            break;
                    case 3: t.EditValue = "頁數: " + DateTime.Now.ToString("yyyy/M/d tt h:mm:ss");
                            break;
                    case 4: t.EditValue = "頁數: " + DateTime.Now.ToString("yyyy/M/d tt hh:mm:ss");
                            break;
                    case 5: t.EditValue = "頁數: " + DateTime.Now.ToString("yyyy/M/d HH:mm:ss");
                            break;
                    case 6: t.EditValue = "頁數: " + DateTime.Now.ToString("tt hh:mm:ss");
                            break;
                    case 7: t.EditValue = "頁數: " + DateTime.Now.ToString("HH:mm:ss");
                            break;
                }

                t.FontFamily = new FontFamily(PageNumberFontName);
                t.FontSize = PageNumberFontSize;
                t.FontWeight = (PageNumberFontBold) ? FontWeights.Bold : FontWeights.Normal;
                t.FontStyle = (PageNumberFontItalic) ? FontStyles.Italic : FontStyles.Normal;
                switch (PageNumberAlign)
                {
                    case 0: t.HorizontalContentAlignment = HorizontalAlignment.Center; break;
                    case 1: t.HorizontalContentAlignment = HorizontalAlignment.Left; break;
                    case 2: t.HorizontalContentAlignment = HorizontalAlignment.Right; break;
                }
            }
        }

        /// <summary>
        /// Collapses the footer text item when the footer is off, so the page number can still show
        /// on its own. The sender is cast with as, so it is expected to be a LayoutItem.
        /// </summary>
        private void FooterItem_Initiliazed(object sender, EventArgs e)
        {
            if (!bShowFooter)
            {
                (sender as DevExpress.Xpf.LayoutControl.LayoutItem).Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Collapses the page-number item when page numbers are off. As above, the sender is
        /// expected to be a LayoutItem.
        /// </summary>
        private void PageNumber_Initialized(object sender, EventArgs e)
        {
            if (!bShowPageNumber)
            {
                (sender as DevExpress.Xpf.LayoutControl.LayoutItem).Visibility = Visibility.Collapsed;
            }
        }
    }
}
