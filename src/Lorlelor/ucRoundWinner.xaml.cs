/*
 * Renders one scene's round-winner list into a single image and can scroll that image upward on a
 * canvas. BuildRoundWinnerImage reads the scene, data-block and column settings through several
 * repositories. It then builds a DataTable, either from customer and house data (preview) or from
 * a stored per-scene table (live), and draws the title, headers and rows page after page into one
 * DrawingImage. DoShowRoundWinner is the entry point; in show mode 1 it also starts a
 * DispatcherTimer whose OnScrollTick moves the image up and wraps it. Set mintSceneID, ShowMode
 * and IsPreview before calling DoShowRoundWinner.
 */
namespace Lorlelor {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Data;
    using Display.Settings.Storage;
    using DataBlockStore;
    using ColumnStorage;
    using Database;
    using DataAccess;
    using HouseData;
    using SceneLayout;
    using Draws;

    public partial class ucRoundWinner : UserControl {
        /// <summary>
        /// Scene key passed to every settings, layout and data query in BuildRoundWinnerImage, so
        /// it must be set before any image is built.
        /// </summary>
        public int mintSceneID;
        /// <summary>
        /// Timer interval in milliseconds. It is only read when StartScrolling creates a new timer,
        /// so a change takes effect at the next start and not on a timer that is already running.
        /// </summary>
        int animationInterval = 50;
        int showMode;
        /// <summary>
        /// Set from outside and read only in OnScrollTick. In live scrolling mode it asks for the
        /// image to be rebuilt the next time the image has scrolled fully out of view, and it is
        /// cleared once that happens.
        /// </summary>
        bool refreshData;
        /// <summary>
        /// True once DoShowRoundWinner has started scrolling in mode 1. While it is set, a live
        /// (non-preview) DoShowRoundWinner call does nothing.
        /// </summary>
        bool isScrolling;
        /// <summary>
        /// Starts as true, so the control builds from preview data unless a caller switches it to
        /// the live table.
        /// </summary>
        bool isPreview = true;
        /// <summary>
        /// Recreated by each StartScrolling call. It is null until the first start, or after
        /// ShowMode is set to 0.
        /// </summary>
        DispatcherTimer scrollTimer;
        public ucRoundWinner() {
            this.InitializeComponent();
            DoStopTimer();
        }
        /// <summary>
        /// Takes a speed and stores an interval that shrinks as the speed rises. For example, 1
        /// gives 101 - 1 = 100 ms and 100 gives 1 ms. Zero or negative values are ignored, while
        /// the getter returns the stored interval rather than the speed.
        /// </summary>
        public int AnimationSpeed {
            get { return animationInterval; }
            set {
                if (value > 0) {
                    animationInterval = 101 - value;
                }
            }
        }
        public int ShowMode {
            get { return showMode; }
            set {
                showMode = value;
                // Mode 0 is static. The timer is dropped, scrolling is marked stopped and the image
                // is put back at the top.
                if (showMode == 0) {
                    DoStopTimer();
                    scrollTimer = null;
                    isScrolling = false;
                    Canvas.SetTop(imgRoundWinner, 0);
                }
            }
        }
        /// <summary>
        /// Lets the owner ask for fresh live data; see OnScrollTick for when the request is acted
        /// on.
        /// </summary>
        public bool RefreshData {
            get { return refreshData; }
            set { refreshData = value; }
        }
        public bool IsPreview {
            get { return isPreview; }
            set { isPreview = value; }
        }
        /// <summary>
        /// Replaces any existing timer rather than restarting it, so the new interval from
        /// AnimationSpeed is applied. The image is parked just below the visible canvas, so each
        /// run starts with an empty view and the list scrolls up into sight.
        /// </summary>
        void StartScrolling() {
            if (scrollTimer != null) {
                if (scrollTimer.IsEnabled) {
                    scrollTimer.Stop();
                }
                scrollTimer = null;
            }
            // Bound to this control's dispatcher, so ticks run on the UI thread and can move the
            // image directly.
            scrollTimer = new DispatcherTimer(DispatcherPriority.Normal, this.Dispatcher);
            scrollTimer.Interval = new TimeSpan(0, 0, 0, 0, this.animationInterval);
            scrollTimer.Tick += this.OnScrollTick;
            Canvas.SetTop(this.imgRoundWinner, this.cvRoundWinner.Height);
            scrollTimer.Start();
        }
        /// <summary>
        /// Moves the image up one device-independent pixel per tick. Once the image bottom has
        /// passed above the canvas top, the image is placed back at the canvas bottom.
        /// </summary>
        private void OnScrollTick(object sender, EventArgs args) {
            // When the image has been cleared, for example by DoReset, the timer stops rather than
            // moving an empty Image.
            if (this.imgRoundWinner.Source == null) {
                DoStopTimer();
                return;
            }
            double top = Canvas.GetTop(this.imgRoundWinner);
            top--;
            // Example: an image 300 high has fully left the view once top drops below -300. At
            // that moment it is moved to the bottom and the next cycle starts.
            if (top < -this.imgRoundWinner.Source.Height) {
                Canvas.SetTop(this.imgRoundWinner, this.cvRoundWinner.Height);
                // A pending refresh is applied only between cycles in live mode, so the list never
                // changes while part of it is visible. Rebuilding reads the live table, and
                // StartScrolling then creates a new timer and parks the image at the bottom again.
                if (this.showMode == 1 && !this.isPreview) {
                    if (this.refreshData) {
                        DoStopTimer();
                        this.refreshData = false;
                        BuildRoundWinnerImage(false);
                        StartScrolling();
                    }
                }
            } else {
                Canvas.SetTop(this.imgRoundWinner, top);
            }
        }
        /// <summary>
        /// Stops scrolling and clears the image and both flags, so the next DoShowRoundWinner call
        /// rebuilds from scratch even in live scrolling mode. The timer object is kept, so
        /// DoStartTimer could still restart it.
        /// </summary>
        public void DoReset() {
            DoStopTimer();
            imgRoundWinner.Source = null;
            refreshData = false;
            isScrolling = false;
        }
        /// <summary>
        /// Only pauses the timer. The image position and the timer object are kept, so DoStartTimer
        /// resumes from the same place.
        /// </summary>
        public void DoStopTimer() {
            if (scrollTimer != null) {
                if (scrollTimer.IsEnabled) {
                    scrollTimer.Stop();
                }
            }
        }
        /// <summary>
        /// Restarts the existing timer without moving the image. It has no effect before the first
        /// StartScrolling or after ShowMode 0 has dropped the timer.
        /// </summary>
        public void DoStartTimer() {
            if (scrollTimer != null) {
                scrollTimer.Start();
            }
        }
        /// <summary>
        /// Builds the image and starts scrolling in mode 1. If live scrolling is already running,
        /// the call returns at once, and new data has to come through RefreshData instead. A
        /// preview call in the same situation stops the running timer and rebuilds.
        /// </summary>
        public void DoShowRoundWinner() {
            if (this.showMode == 1 && isScrolling == true) {
                if (this.isPreview) {
                    DoStopTimer();
                } else {
                    return;
                }
            }
            if (showMode == 0) {
                DoStopTimer();
            }
            // The image is cleared first, so the null check after the build tells whether
            // BuildRoundWinnerImage returned early, for example because a settings record or the
            // live table was missing.
            this.imgRoundWinner.Source = null;
            BuildRoundWinnerImage(this.isPreview);
            if (this.imgRoundWinner.Source == null) {
                return;
            }
            // In mode 0 no timer is started. The image stays where BuildRoundWinnerImage placed
            // it: the top for preview, or bottom-aligned when a live image overflows the canvas.
            if (showMode == 1) {
                StartScrolling();
                isScrolling = true;
            }
        }
        /// <summary>
        /// Reads every setting, builds the row table and draws all pages into
        /// imgRoundWinner.Source. Any missing settings record, missing live table, or fromColumn
        /// past the table's columns returns without setting Source. `preview` selects generated
        /// data from the customer and house tables instead of the stored per-scene table.
        /// </summary>
        private void BuildRoundWinnerImage(bool preview) {
            List<CustomerColumn> customerColumns = new List<CustomerColumn>();
            List<HouseColumn> houseColumns = new List<HouseColumn>();
            List<double> columnLefts = new List<double>();
            List<RoundWinnerShowColumnData> showColumns = new List<RoundWinnerShowColumnData>();
            double titleHeight = 0;
            double headerHeight = 0;
            double dataHeight = 0;
            double rowSpacing = 0;
            double blockSpacing = 0;
            int sceneOrder = 0;
            DataTable customerTable = null;
            DataTable houseTable = null;
            DataTable winnerTable = new DataTable();
            bool customerLoaded = false;
            bool houseLoaded = false;
            int fromColumn = 0;
            int toColumn = 0;
            bool showSerial = true;
            int customerGroupId = 0;
            int houseGroupId = 0;
            int blockCount = 0;
            int rowsPerBlock = 0;
            int serialFormatIndex = 0;
            string serialHeader = "序号";
            bool serialCenterHorizontal = false;
            bool showColumnHeader = true;
            string headerColor = "";
            string headerFontName = "微软雅黑";
            double headerFontSize = 12;
            bool headerFontBold = false;
            bool headerFontItalic = false;
            string dataColor = "";
            string dataFontName = "微软雅黑";
            double dataFontSize = 12;
            bool dataFontBold = false;
            bool dataFontItalic = false;
            bool showRoundTitle = true;
            string roundTitle = "";
            string titleColor = "";
            string titleFontName = "微软雅黑";
            double titleFontSize = 12;
            bool titleFontBold = false;
            bool titleFontItalic = false;
            int dataRows = 0;
            int sceneRowCount = 0;
            int totalWinners = 0;
            int pageSize = 0;
            int pageCount = 0;
            // Each reader below is opened, its first record is copied into locals, and the reader
            // is closed before the next one is opened. A missing record at any stage ends the
            // build.
            SceneSettingsRepository settings = new SceneSettingsRepository();
            settings.QueryById(this.mintSceneID);
            if (!settings.ReadNextRecord()) {
                settings.CloseReader();
                settings = null;
                return;
            }
            blockCount = settings.BlockCount;
            fromColumn = settings.FromColumn;
            toColumn = settings.ToColumn;
            showColumnHeader = settings.ShowColumnHeader;
            headerColor = settings.ColumnHeaderColor;
            headerFontName = settings.ColumnHeaderFontName;
            headerFontSize = settings.ColumnHeaderFontSize;
            headerFontBold = settings.ColumnHeaderFontBold;
            headerFontItalic = settings.ColumnHeaderFontItalic;
            dataColor = settings.ColumnDataColor;
            dataFontName = settings.ColumnDataFontName;
            dataFontSize = settings.ColumnDataFontSize;
            dataFontBold = settings.ColumnDataFontBold;
            dataFontItalic = settings.ColumnDataFontItalic;
            showRoundTitle = settings.ShowRoundTitle;
            roundTitle = settings.RoundTitle;
            titleColor = settings.RoundTitleColor;
            titleFontName = settings.RoundTitleFontName;
            titleFontSize = settings.RoundTitleFontSize;
            titleFontBold = settings.RoundTitleFontBold;
            titleFontItalic = settings.RoundTitleFontItalic;
            rowSpacing = settings.RowSpacing;
            blockSpacing = settings.BlockSpacing;
            settings.CloseReader();
            settings = null;
            DrawScene scene = new DrawScene();
            scene.OpenSceneById(this.mintSceneID);
            if (!scene.LoadScene()) {
                scene.CloseReader();
                scene = null;
                return;
            }
            sceneOrder = scene.SceneOrder;
            customerGroupId = scene.CustomerGroupID;
            houseGroupId = scene.HouseGroupID;
            totalWinners = scene.TotalWinners;
            scene.CloseReader();
            scene = null;
            // Only the first data block linked to the scene is used. Its ID is kept to look up the
            // block's own settings and columns.
            SceneDataBlock blockReader = new SceneDataBlock();
            blockReader.OpenBySceneId(this.mintSceneID);
            if (!blockReader.ReadNext()) {
                blockReader.CloseReader();
                blockReader = null;
                return;
            }
            int dataBlockId = blockReader.DataBlockID;
            blockReader.CloseReader();
            blockReader = null;
            blockReader = new SceneDataBlock();
            // Per-scene row count. Multiplied by the block's DataRows below, it gives the number
            // of table rows shown per page.
            sceneRowCount = blockReader.DoGetDataRowCount(mintSceneID);
            blockReader = null;
            DataBlock dataBlock = new DataBlock();
            dataBlock.OpenReaderByBlockId(dataBlockId);
            if (!dataBlock.ReadRecord()) {
                dataBlock.CloseReader();
                dataBlock = null;
                return;
            }
            showSerial = dataBlock.ShowSerial;
            serialFormatIndex = dataBlock.SerialFormatIndex;
            serialHeader = dataBlock.SerialHeader;
            serialCenterHorizontal = dataBlock.SerialCenterHorizontal;
            dataRows = dataBlock.DataRows;
            dataBlock.CloseReader();
            dataBlock = null;
            // Configured columns are split by type while keeping their reader order. All house
            // columns are later placed before all customer columns, whatever order they are read
            // in.
            ColumnConfig columnConfig = new ColumnConfig();
            columnConfig.QueryByBlock(dataBlockId);
            while (columnConfig.ReadNext()) {
                if (columnConfig.ColumnType == (int)CustomerHouseColumn.House) {
                    houseColumns.Add(new HouseColumn {
                        FieldName = App.DoGetColumnFieldName(columnConfig.ColumnID),
                        ReplaceFrom = columnConfig.ReplaceFrom,
                        ReplaceString = columnConfig.ReplaceString,
                        ColumnHeader = columnConfig.ColumnHeader,
                        ColumnDataCenterHorizontal = columnConfig.ColumnDataCenterHorizontal
                    });
                }
                if (columnConfig.ColumnType == (int)CustomerHouseColumn.Customer) {
                    customerColumns.Add(new CustomerColumn {
                        FieldName = App.DoGetColumnFieldName(columnConfig.ColumnID),
                        ReplaceFrom = columnConfig.ReplaceFrom,
                        ReplaceString = columnConfig.ReplaceString,
                        ColumnHeader = columnConfig.ColumnHeader,
                        ColumnDataCenterHorizontal = columnConfig.ColumnDataCenterHorizontal
                    });
                }
            }
            columnConfig.CloseReader();
            columnConfig = null;
            // Number of displayed column positions, fromColumn to toColumn inclusive. columnLefts
            // gets exactly this many entries and is indexed by col - fromColumn.
            int columnCount = toColumn - fromColumn + 1;
            int leftCount = 0;
            int showColumnCount = 0;
            // When shown, the serial column always comes first in showColumns, so it matches table
            // column index 0. It is counted toward showColumnCount only when the display range
            // starts at column 1.
            if (showSerial) {
                showColumns.Add(new RoundWinnerShowColumnData {
                    Header = serialHeader,
                    ReplaceFrom = 0,
                    ReplaceString = "",
                    ColumnDataCenterHorizontal = serialCenterHorizontal
                });
                if (fromColumn == 1) {
                    showColumnCount++;
                }
            }
            SceneColumnRepository layout = new SceneColumnRepository();
            layout.OpenSceneReader(this.mintSceneID);
            // Left offsets are taken in reader order up to columnCount. Extra layout rows are
            // ignored and missing ones are filled with 0 below, so every displayed position has an
            // x value.
            while (layout.ReadNextRow()) {
                if (leftCount >= columnCount) {
                    break;
                }
                columnLefts.Add(layout.ColumnLeft);
                leftCount++;
            }
            if (leftCount < columnCount) {
                for (int i = leftCount; i < columnCount; i++) {
                    columnLefts.Add(0);
                }
            }
            for (int i = 0; i < houseColumns.Count; i++) {
                showColumns.Add(new RoundWinnerShowColumnData {
                    Header = houseColumns[i].ColumnHeader,
                    ColumnDataCenterHorizontal = houseColumns[i].ColumnDataCenterHorizontal,
                    ReplaceFrom = houseColumns[i].ReplaceFrom,
                    ReplaceString = houseColumns[i].ReplaceString
                });
                showColumnCount++;
            }
            for (int i = 0; i < customerColumns.Count; i++) {
                showColumns.Add(new RoundWinnerShowColumnData {
                    Header = customerColumns[i].ColumnHeader,
                    ColumnDataCenterHorizontal = customerColumns[i].ColumnDataCenterHorizontal,
                    ReplaceFrom = customerColumns[i].ReplaceFrom,
                    ReplaceString = customerColumns[i].ReplaceString
                });
                showColumnCount++;
            }
            // Pads showColumns with blank headers so it always has at least toColumn entries,
            // since it is indexed by col - 1 up to toColumn. Example: serial shown, fromColumn 1,
            // toColumn 5, two house columns and one customer column give a count of 4 and one
            // blank entry.
            if (showColumnCount < toColumn) {
                for (int i = showColumnCount; i < toColumn; i++) {
                    showColumns.Add(new RoundWinnerShowColumnData {
                        Header = "",
                        ReplaceFrom = 0,
                        ReplaceString = ""
                    });
                }
            }
            // Preview builds its own table of string columns, named with the fixed prefix plus an
            // index. The serial takes index 0 when shown, then the house fields, then the customer
            // fields, matching the showColumns order.
            if (preview) {
                int fieldCount = houseColumns.Count + customerColumns.Count;
                if (showSerial) {
                    winnerTable.Columns.Add("字段0", typeof(String));
                    for (int i = 0; i < fieldCount; i++) {
                        winnerTable.Columns.Add("字段" + (i + 1).ToString(), typeof(String));
                    }
                } else {
                    for (int i = 0; i < fieldCount; i++) {
                        winnerTable.Columns.Add("字段" + i.ToString(), typeof(String));
                    }
                }
                // Both loaded flags are locals that start false, so each source is fetched exactly
                // once per build. House data is fetched only when the application uses house data.
                if (customerLoaded == false) {
                    CustomerTable customerAccess = new CustomerTable();
                    customerTable = customerAccess.QueryRange(customerGroupId, totalWinners, true);
                    customerLoaded = true;
                }
                if (App.UseHouseData && houseLoaded == false) {
                    HouseDataAccess houseAccess = new HouseDataAccess();
                    houseTable = houseAccess.FetchHouseTable(houseGroupId, totalWinners, false);
                    houseLoaded = true;
                }
                DataRow houseRow = null;
                DataRow customerRow = null;
                // These flags mark whether real rows are still available. A null table turns its
                // side off from the start, and running past a table's row count turns it off for
                // all later rows, so those cells are filled with empty strings.
                bool hasHouseRow = true;
                bool hasCustomerRow = true;
                if (houseTable == null) {
                    hasHouseRow = false;
                }
                if (customerTable == null) {
                    hasCustomerRow = false;
                }
                // Exactly totalWinners rows are generated, pairing the house row and the customer
                // row with the same index.
                for (int rowIndex = 0; rowIndex < totalWinners; rowIndex++) {
                    if (houseTable != null) {
                        if (rowIndex >= houseTable.Rows.Count) {
                            hasHouseRow = false;
                        } else {
                            houseRow = houseTable.Rows[rowIndex];
                        }
                    }
                    if (customerTable != null) {
                        if (rowIndex >= customerTable.Rows.Count) {
                            hasCustomerRow = false;
                        } else {
                            customerRow = customerTable.Rows[rowIndex];
                        }
                    }
                    DataRow newRow = winnerTable.NewRow();
                    int columnIndex = 0;
                    if (showSerial) {
                        // The serial number is 1-based and formatted by App.DoParseSerial with the
                        // block's serial format index.
                        newRow[("字段0")] = App.DoParseSerial(rowIndex + 1, serialFormatIndex);
                        columnIndex = 0;
                        for (columnIndex = 0; columnIndex < houseColumns.Count; columnIndex++) {
                            if (hasHouseRow) {
                                newRow[("字段") + (columnIndex + 1).ToString()] = houseRow[houseColumns[columnIndex].FieldName];
                            } else {
                                newRow[("字段") + (columnIndex + 1).ToString()] = "";
                            }
                        }
                        // After the house loop, columnIndex equals houseColumns.Count, so the
                        // customer fields continue right after the house fields. Example: two
                        // house columns fill indexes 1 and 2, and the first customer field goes to
                        // index 3.
                        for (int i = 0; i < customerColumns.Count; i++) {
                            if (hasCustomerRow) {
                                newRow[("字段") + (columnIndex + i + 1).ToString()] = customerRow[customerColumns[i].FieldName];
                            } else {
                                newRow[("字段") + (columnIndex + i + 1).ToString()] = "";
                            }
                        }
                    } else {
                        columnIndex = 0;
                        for (columnIndex = 0; columnIndex < houseColumns.Count; columnIndex++) {
                            if (hasHouseRow) {
                                newRow[("字段") + columnIndex.ToString()] = houseRow[houseColumns[columnIndex].FieldName];
                            } else {
                                newRow[("字段") + columnIndex.ToString()] = "";
                            }
                        }
                        for (int i = 0; i < customerColumns.Count; i++) {
                            if (hasCustomerRow) {
                                newRow[("字段") + (columnIndex + i).ToString()] = customerRow[customerColumns[i].FieldName];
                            } else {
                                newRow[("字段") + (columnIndex + i).ToString()] = "";
                            }
                        }
                    }
                    winnerTable.Rows.Add(newRow);
                }
            } else {
                // The live data comes from a per-scene table whose name ends in the scene order
                // padded to three digits; for example, order 7 gives a 007 suffix.
                String tableName = "表格" + sceneOrder.ToString("000");
                if (!App.DoTableExist(tableName)) {
                    return;
                }
                TableRecord tableRecord = new TableRecord();
                tableRecord.SetTableName(tableName);
                winnerTable = tableRecord.LoadTable();
                if (winnerTable == null) {
                    return;
                }
                // Dropping the ID column leaves only the displayed fields. The Columns.Count
                // checks against fromColumn and col then count displayed columns only.
                winnerTable.Columns.Remove("ID");
            }
            // Example: DataRows 5 and a scene row count of 2 give 10 rows per page, and 23 table
            // rows then make 23 / 10 = 2 plus one partial page, so 3 pages.
            pageSize = dataRows * sceneRowCount;
            if (preview) {
                // In preview, the page count is based on at most totalWinners rows.
                if (winnerTable.Rows.Count > totalWinners) {
                    pageCount = totalWinners / pageSize;
                    if (totalWinners % pageSize > 0) {
                        pageCount++;
                    }
                } else {
                    pageCount = winnerTable.Rows.Count / pageSize;
                    if (winnerTable.Rows.Count % pageSize > 0) {
                        pageCount++;
                    }
                }
            } else {
                pageCount = winnerTable.Rows.Count / pageSize;
                if (winnerTable.Rows.Count % pageSize > 0) {
                    pageCount++;
                }
            }
            if (fromColumn > winnerTable.Columns.Count) {
                return;
            }
            // Each page is split across blockCount side-by-side blocks, rounding up. Example:
            // pageSize 10 with 3 blocks gives 4 rows per block, so the last block holds only 2
            // rows.
            rowsPerBlock = pageSize / blockCount;
            if (pageSize % blockCount > 0) {
                rowsPerBlock++;
            }
            {
                int drawnRows = 0;
                // Block width is the canvas width minus the gaps, shared equally. Example: width
                // 800, spacing 20 and 3 blocks give (800 - 40) / 3 ≈ 253.3. Block n is shifted
                // right by n × (width + spacing).
                double blockWidth = (this.cvRoundWinner.Width - blockSpacing * (blockCount - 1)) / blockCount;
                String text = "";
                double top = 0;
                System.Random random = new Random();
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext context = visual.RenderOpen()) {
                    // A transparent strip across the full canvas width at the origin makes the
                    // drawing's bounds start at (0,0) and span the canvas. Column positions then
                    // stay relative to the canvas instead of to the first drawn text.
                    context.DrawRectangle(Brushes.Transparent, new Pen(), new Rect(0, 0, this.cvRoundWinner.Width, 1));
                    for (int page = 0; page < pageCount; page++) {
                        // Pages are stacked vertically in one drawing. `top` is where the current
                        // page begins, and it moves down to the lowest row drawn on the page
                        // before it.
                        text = App.DoReplaceDrawGroupNumber(roundTitle, page + 1);
                        if (showRoundTitle) {
                            double titleLeft = 0;
                            FormattedText titleText = new FormattedText(text, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(titleFontName), titleFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(titleColor)));
                            if (titleFontBold) {
                                titleText.SetFontWeight(FontWeights.Bold);
                            }
                            if (titleFontItalic) {
                                titleText.SetFontStyle(FontStyles.Italic);
                            }
                            // The title is centred on the canvas. A title wider than the canvas is
                            // pinned to the left edge rather than given a negative x.
                            titleLeft = (this.cvRoundWinner.Width - titleText.Width) / 2;
                            if (titleLeft < 0) {
                                titleLeft = 0;
                            }
                            context.DrawText(titleText, new Point(titleLeft, top));
                            titleHeight = titleText.Height;
                        }
                        // Tracks the lowest row bottom drawn on this page, so the next page starts
                        // just below it. If no rows are drawn, the next page starts at the same
                        // top.
                        double pageBottom = top;
                        drawnRows = 0;
                        // Every block repeats the title offset and column headers, so each block
                        // reads as its own table.
                        for (int block = 0; block < blockCount; block++) {
                            if (showColumnHeader) {
                                double headerTop = 0;
                                if (showRoundTitle) {
                                    headerTop = titleHeight + rowSpacing;
                                }
                                for (int col = fromColumn; col <= toColumn; col++) {
                                    if (col <= winnerTable.Columns.Count) {
                                        // showColumns is indexed by col - 1 because display
                                        // columns are 1-based, while columnLefts is indexed by the
                                        // position within the displayed range.
                                        text = showColumns[col - 1].Header;
                                        FormattedText headerText = new FormattedText(text, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(headerFontName), headerFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(headerColor)));
                                        if (headerFontBold) {
                                            headerText.SetFontWeight(FontWeights.Bold);
                                        }
                                        if (headerFontItalic) {
                                            headerText.SetFontStyle(FontStyles.Italic);
                                        }
                                        context.DrawText(headerText, new Point(columnLefts[col - fromColumn] + block * (blockWidth + blockSpacing), top + headerTop));
                                        headerHeight = headerText.Height;
                                        // The measured header width is kept on the column entry.
                                        // Centred data cells later use it to line up under their
                                        // header.
                                        showColumns[col - 1].HeaderWidth = headerText.Width;
                                    }
                                }
                            }
                            // Rows start below the title and header lines, each followed by
                            // rowSpacing, measured from this page's top.
                            double dataTop = 0;
                            if (showRoundTitle) {
                                dataTop = titleHeight + rowSpacing;
                            }
                            if (showColumnHeader) {
                                dataTop = dataTop + headerHeight + rowSpacing;
                            }
                            dataTop = dataTop + top;
                            for (int row = 0; row < rowsPerBlock; row++) {
                                // table row = row + block × rowsPerBlock + page × pageSize.
                                // Example: pageSize 10, rowsPerBlock 4, page 1, block 2, row 1
                                // gives row 19. The drawnRows limit stops the rounded-up last
                                // block from taking rows that belong to the next page.
                                if (row + block * rowsPerBlock + page * pageSize >= winnerTable.Rows.Count || drawnRows == pageSize) {
                                    break;
                                }
                                for (int col = fromColumn; col <= toColumn; col++) {
                                    if (col <= winnerTable.Columns.Count) {
                                        // The display column maps to the table column named with
                                        // the prefix plus col - 1, so the serial column (col 1)
                                        // reads index 0.
                                        String fieldName = "字段" + (col - 1).ToString();
                                        text = winnerTable.Rows[row + block * rowsPerBlock + page * pageSize][fieldName].ToString();
                                        // A replacement runs only when both a replacement string
                                        // and a positive start position are configured.
                                        if (showColumns[col - 1].ReplaceString.Length > 0 && showColumns[col - 1].ReplaceFrom > 0) {
                                            text = App.DoReplaceString(text, showColumns[col - 1].ReplaceString, showColumns[col - 1].ReplaceFrom);
                                        }
                                        // When App.License() returns 0 and the control is not in
                                        // preview, one random character of each non-serial cell
                                        // longer than one character is replaced by '#'. This check
                                        // reads the IsPreview property rather than the `preview`
                                        // argument.
                                        if ((int)App.License() == 0 && !this.IsPreview) {
                                            if (showSerial && col == 1) {
                                            } else {
                                                int length = text.Length;
                                                if (length > 1) {
                                                    int pos = random.Next(length);
                                                    text = text.Substring(0, pos) + "#" + text.Substring(pos + 1, length - pos - 1);
                                                }
                                            }
                                        }
                                        FormattedText dataText = new FormattedText(text, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(dataFontName), dataFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(dataColor)));
                                        if (dataFontBold) {
                                            dataText.SetFontWeight(FontWeights.Bold);
                                        }
                                        if (dataFontItalic) {
                                            dataText.SetFontStyle(FontStyles.Italic);
                                        }
                                        // Each row's y uses the height of the most recently
                                        // measured data cell. Rows therefore assume one data font
                                        // height throughout.
                                        double rowTop = dataTop + row * (dataHeight + rowSpacing);
                                        double offset = 0;
                                        // A centred cell is offset by half the difference between
                                        // its header's measured width and its own width, so it
                                        // centres under the header text rather than within the
                                        // block.
                                        if (showColumns[col - 1].ColumnDataCenterHorizontal) {
                                            offset = (showColumns[col - 1].HeaderWidth - dataText.Width) / 2;
                                        }
                                        context.DrawText(dataText, new Point(columnLefts[col - fromColumn] + block * (blockWidth + blockSpacing) + offset, rowTop));
                                        dataHeight = dataText.Height;
                                        if ((rowTop + dataHeight + rowSpacing) > pageBottom) {
                                            pageBottom = rowTop + dataHeight + rowSpacing;
                                        }
                                    }
                                }
                                drawnRows++;
                            }
                        }
                        top = pageBottom;
                    }
                    context.Close();
                }
                // The drawing is frozen before it is wrapped in a DrawingImage, so it can no
                // longer be changed.
                visual.Drawing.Freeze();
                this.imgRoundWinner.Source = new DrawingImage(visual.Drawing);
                // A live image taller than the canvas, allowing for rowSpacing, is raised so that
                // its bottom sits rowSpacing above the canvas bottom. Example: canvas 600, image
                // 800 and spacing 10 give top -210. Otherwise it is pinned at 0.
                if (!preview) {
                    double overflow = this.cvRoundWinner.Height - (this.imgRoundWinner.Source.Height + rowSpacing);
                    if (overflow < 0) {
                        Canvas.SetTop(this.imgRoundWinner, overflow);
                    } else {
                        Canvas.SetTop(this.imgRoundWinner, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Stops the timer when the control is unloaded, so ticks no longer move an image that is
        /// off screen.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs args) {
            DoStopTimer();
        }
    }
}
