/*
 * Renders a data block either as a bitmap for a scene or as a layered editor preview, and handles
 * the menu commands that add, delete and duplicate data blocks, import Excel or CSV data, and add
 * rows. The scene bitmap is built by chaining lookups: scene, then draw scene (group ids and
 * winner count), then the scene's data block link, then the block layout and its columns, and
 * finally customer and house rows. Each reader is closed before the next lookup opens one. The
 * result goes to the previewBitmap field. The editor preview instead merges a background with
 * drawings from the first two docked panels in dgMain. The command handlers share window state:
 * navGroupDataBlock items carry block ids in Tag, currentWindow picks the customer or house panel,
 * and the import fields (mstrDataFile, mblnFirstRowIsName and others) are passed to that panel
 * after the dialog closes.
 */
using ColumnStorage;
using DataAccess;
using DataBlockStore;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.NavBar;
using DisplayModels;
using Draws;
using HouseData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace Lorlelor
{
    public partial class MainWindow : Window
    {
        #region Preview
        /// <summary>
        /// Returns without touching previewBitmap if any lookup in the chain finds no record:
        /// scene, draw scene, data block link or layout. Every text item is drawn into one
        /// DrawingVisual, whose content bounds later set the bitmap size. Row count comes from the
        /// draw scene's TotalWinners for serials, and from the returned table rows for data.
        /// </summary>
        private void RenderDataBlockBitmap(int showSceneID)
        {
            DrawingVisual drawingVisual = new DrawingVisual();

            SceneRecord showScene = new SceneRecord();
            DataBlock blockLayout = new DataBlock();
            DrawScene drawScene = new DrawScene();
            SceneDataBlock dataBlock = new SceneDataBlock();

            // Both heights are overwritten each time text is measured, so data rows are positioned
            // using the height of the last header drawn and the last data text measured.
            double headerHeight = 0;
            double dataHeight = 0;

            List<CustomerColumn> customerColumns = new List<CustomerColumn>();
            List<HouseColumn> houseColumns = new List<HouseColumn>();

            // Both flags start false on every call, so each data query runs once per call when its
            // branch is reached.
            bool blnFirstGetData = false;
            bool blnFirstGetHouseData = false;

            DataTable dt_Data = null;
            DataTable dt_House = null;

            int intSceneID = 0;
            int intDataBlockID = 0;
            int intCustomerGroupID = 0;
            int intHouseGroupID = 0;

            int intTotalWinners = 0;

            //Get SceneID
            showScene.QuerySceneById(showSceneID);

            // No matching scene row ends the method; the reader is closed on both paths before the
            // next lookup opens its own.
            if (showScene.LoadFromReader())
            {
                intSceneID = showScene.SceneID;
            }
            else
            {
                showScene.CloseReader();
                return;
            }

            showScene.CloseReader();


            //Get CustomerGroupID
            drawScene.OpenSceneById(intSceneID);

            // The draw scene supplies the customer and house group ids used for the data queries,
            // and TotalWinners, which sets how many serial rows are drawn and is passed as the row
            // limit to both queries.
            if (drawScene.LoadScene())
            {
                intCustomerGroupID = drawScene.CustomerGroupID;
                intHouseGroupID = drawScene.HouseGroupID;
                intTotalWinners = drawScene.TotalWinners;
            }
            else
            {
                drawScene.CloseReader();
                return;
            }

            drawScene.CloseReader();


            // ReadNext is called once, so only the first data block linked to the scene is
            // rendered.
            dataBlock.OpenBySceneId(intSceneID);

            if (dataBlock.ReadNext())
            {
                intDataBlockID = dataBlock.DataBlockID;
            }
            else
            {
                dataBlock.CloseReader();
                return;
            }

            dataBlock.CloseReader();


            blockLayout.OpenReaderByBlockId(intDataBlockID);

            // Drawing happens only when the layout record exists; the layout reader is closed
            // after this block in either case.
            if (blockLayout.ReadRecord())
            {
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    //Serial
                    if (blockLayout.ShowSerial)
                    {
                        // Holds the serial header's width, which serves as the box that serial
                        // numbers are centred in.
                        double dblTmpX = 0;
                        // Colour strings from the layout go through ColorConverter, so they must
                        // be in a form it accepts, such as a colour name or #AARRGGBB; other
                        // strings make the conversion throw.
                        FormattedText serial = new FormattedText(blockLayout.SerialHeader, CultureInfo.GetCultureInfo(Properties.Resources.myDefaultCulture), FlowDirection.LeftToRight, new Typeface(blockLayout.ColumnHeaderFontName), blockLayout.ColumnHeaderFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(blockLayout.SerialHeaderColor)));
                        if (blockLayout.ColumnHeaderFontBold)
                        {
                            serial.SetFontWeight(FontWeights.Bold);
                        }
                        if (blockLayout.ColumnHeaderFontItalic)
                        {
                            serial.SetFontStyle(FontStyles.Italic);
                        }
                        drawingContext.DrawText(serial, new Point(blockLayout.SerialColumnLeft, 0));
                        headerHeight = serial.Height;
                        dblTmpX = serial.Width;

                        // Serials run from 1 to TotalWinners and are formatted by
                        // App.DoParseSerial with the layout's SerialFormatIndex; a TotalWinners of
                        // zero draws the header only.
                        for (int i = 0; i < intTotalWinners; i++)
                        {
                            serial = new FormattedText(App.DoParseSerial(i + 1, blockLayout.SerialFormatIndex), CultureInfo.GetCultureInfo(Properties.Resources.myDefaultCulture), FlowDirection.LeftToRight, new Typeface(blockLayout.ColumnDataFontName), blockLayout.ColumnDataFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(blockLayout.SerialDataColor)));
                            if (blockLayout.ColumnDataFontBold)
                            {
                                serial.SetFontWeight(FontWeights.Bold);
                            }
                            if (blockLayout.ColumnDataFontItalic)
                            {
                                serial.SetFontStyle(FontStyles.Italic);
                            }

                            // With centring on, the offset is half the spare width: header 40 wide
                            // and number 10 wide gives (40 - 10) / 2 = 15. A number wider than the
                            // header gives a negative offset and shifts left of SerialColumnLeft.
                            double dblRemainingSpaceToFill = 0;
                            if (blockLayout.SerialCenterHorizontal)
                                dblRemainingSpaceToFill = (dblTmpX - serial.Width) / 2;

                            dataHeight = serial.Height;
                            // Row i sits at headerHeight + (i + 1) * RowInterval + i * dataHeight.
                            // With header 21, interval 6 and data height 21, rows 0, 1 and 2 land
                            // at y 27, 54 and 81. So there is one interval below the header and
                            // one between rows.
                            drawingContext.DrawText(serial, new Point(blockLayout.SerialColumnLeft + dblRemainingSpaceToFill, headerHeight + (i + 1) * blockLayout.RowInterval + (i * dataHeight)));
                        }
                    }


                    //Columns
                    customerColumns.Clear();

                    // Every column gets its header drawn at y 0 at its ColumnLeft. Only customer
                    // and house columns are recorded for data drawing, so a column of any other
                    // type shows a header with no values.
                    ColumnConfig dataBlockColumn = new ColumnConfig();

                    dataBlockColumn.QueryByBlock(blockLayout.DataBlockID);

                    while (dataBlockColumn.ReadNext())
                    {
                        FormattedText columnHeader = new FormattedText(dataBlockColumn.ColumnHeader, CultureInfo.GetCultureInfo(Properties.Resources.myDefaultCulture), FlowDirection.LeftToRight, new Typeface(blockLayout.ColumnHeaderFontName), blockLayout.ColumnHeaderFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(dataBlockColumn.ColumnHeaderColor)));
                        if (blockLayout.ColumnHeaderFontBold)
                        {
                            columnHeader.SetFontWeight(FontWeights.Bold);
                        }
                        if (blockLayout.ColumnHeaderFontItalic)
                        {
                            columnHeader.SetFontStyle(FontStyles.Italic);
                        }
                        drawingContext.DrawText(columnHeader, new Point(dataBlockColumn.ColumnLeft, 0));
                        headerHeight = columnHeader.Height;


                        //Customer Columns
                        if (dataBlockColumn.ColumnType == (int)CustomerHouseColumn.Customer)
                        {
                            // Each entry combines the column's own colour, position, replacement
                            // settings and measured header width with the block-wide data font.
                            // Later the row loop can then draw without reading the column reader
                            // again.
                            customerColumns.Add(new CustomerColumn
                            {
                                FieldName = App.DoGetColumnFieldName(dataBlockColumn.ColumnID),
                                DataColor = dataBlockColumn.ColumnDataColor,
                                DataFontBold = blockLayout.ColumnDataFontBold,
                                DataFontItalic = blockLayout.ColumnDataFontItalic,
                                DataFontName = blockLayout.ColumnDataFontName,
                                DataFontSize = blockLayout.ColumnDataFontSize,
                                Left = dataBlockColumn.ColumnLeft,
                                ColumnDataCenterHorizontal = dataBlockColumn.ColumnDataCenterHorizontal,
                                ColumnHeaderWidth = columnHeader.Width,
                                ReplaceFrom = dataBlockColumn.ReplaceFrom,
                                ReplaceString = dataBlockColumn.ReplaceString
                            });
                        }


                        //house Columns
                        if (dataBlockColumn.ColumnType == (int)CustomerHouseColumn.House)
                        {
                            houseColumns.Add(new HouseColumn
                            {
                                FieldName = App.DoGetColumnFieldName(dataBlockColumn.ColumnID),
                                DataColor = dataBlockColumn.ColumnDataColor,
                                DataFontBold = blockLayout.ColumnDataFontBold,
                                DataFontItalic = blockLayout.ColumnDataFontItalic,
                                DataFontName = blockLayout.ColumnDataFontName,
                                DataFontSize = blockLayout.ColumnDataFontSize,
                                Left = dataBlockColumn.ColumnLeft,
                                ColumnDataCenterHorizontal = dataBlockColumn.ColumnDataCenterHorizontal,
                                ColumnHeaderWidth = columnHeader.Width,
                                ReplaceFrom = dataBlockColumn.ReplaceFrom,
                                ReplaceString = dataBlockColumn.ReplaceString
                            });
                        }
                    }

                    dataBlockColumn.CloseReader();


                    // Customer rows come from the draw scene's customer group, limited by
                    // TotalWinners; the third argument differs from the house query, which passes
                    // false.
                    if (!blnFirstGetData)
                    {
                        CustomerTable dbData_Customer = new CustomerTable();
                        dt_Data = dbData_Customer.QueryRange(intCustomerGroupID, intTotalWinners, true);

                        blnFirstGetData = true;
                    }


                    // Customer values use the same row formula as serials, so row i of the table
                    // lines up with serial i + 1 when data heights match.
                    for (int i = 0; i < dt_Data.Rows.Count; i++)
                    {
                        DataRow dataRow = dt_Data.Rows[i];

                        for (int j = 0; j < customerColumns.Count; j++)
                        {
                            // The DataRow indexer throws if FieldName is not a column of the
                            // returned table. A database null becomes an empty string through
                            // DBNull.ToString.
                            string strData = dataRow[customerColumns[j].FieldName].ToString();

                            // Replacement runs only when both a non-empty ReplaceString and a
                            // positive ReplaceFrom are set; either one alone leaves the value
                            // unchanged.
                            if (customerColumns[j].ReplaceString.Length > 0 && customerColumns[j].ReplaceFrom > 0)
                            {
                                strData = App.DoReplaceString(strData, customerColumns[j].ReplaceString, customerColumns[j].ReplaceFrom);
                            }

                            FormattedText data = new FormattedText(strData, CultureInfo.GetCultureInfo(Properties.Resources.myDefaultCulture), FlowDirection.LeftToRight, new Typeface(customerColumns[j].DataFontName), customerColumns[j].DataFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(customerColumns[j].DataColor)));
                            if (customerColumns[j].DataFontBold)
                            {
                                data.SetFontWeight(FontWeights.Bold);
                            }
                            if (customerColumns[j].DataFontItalic)
                            {
                                data.SetFontStyle(FontStyles.Italic);
                            }

                            double dblRemainingSpaceToFill = 0;
                            // Centring is measured against the column header's width, as with
                            // serials: header 60, value 20 gives an offset of 20.
                            if (customerColumns[j].ColumnDataCenterHorizontal)
                                dblRemainingSpaceToFill = (customerColumns[j].ColumnHeaderWidth - data.Width) / 2;

                            dataHeight = data.Height;
                            drawingContext.DrawText(data, new Point(customerColumns[j].Left + dblRemainingSpaceToFill, headerHeight + (i + 1) * blockLayout.RowInterval + (i * dataHeight)));
                        }
                    }


                    // House values are drawn only when App.UseHouseData is set; otherwise house
                    // columns keep their headers with no data beneath.
                    if (App.UseHouseData)
                    {
                        if (!blnFirstGetHouseData)
                        {
                            HouseDataAccess houseData = new HouseDataAccess();
                            dt_House = houseData.FetchHouseTable(intHouseGroupID, intTotalWinners, false);

                            blnFirstGetHouseData = true;
                        }


                        // House rows are indexed from 0 like customer rows. As a result, the
                        // customer and house values at the same index share a line, each in its
                        // own columns.
                        for (int i = 0; i < dt_House.Rows.Count; i++)
                        {
                            DataRow dataRow = dt_House.Rows[i];

                            for (int j = 0; j < houseColumns.Count; j++)
                            {
                                string strData = dataRow[houseColumns[j].FieldName].ToString();

                                if (houseColumns[j].ReplaceString.Length > 0 && houseColumns[j].ReplaceFrom > 0)
                                {
                                    strData = App.DoReplaceString(strData, houseColumns[j].ReplaceString, houseColumns[j].ReplaceFrom);
                                }

                                FormattedText data = new FormattedText(strData, CultureInfo.GetCultureInfo(Properties.Resources.myDefaultCulture), FlowDirection.LeftToRight, new Typeface(houseColumns[j].DataFontName), houseColumns[j].DataFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(houseColumns[j].DataColor)));
                                if (houseColumns[j].DataFontBold)
                                {
                                    data.SetFontWeight(FontWeights.Bold);
                                }
                                if (houseColumns[j].DataFontItalic)
                                {
                                    data.SetFontStyle(FontStyles.Italic);
                                }

                                double dblRemainingSpaceToFill = 0;
                                if (houseColumns[j].ColumnDataCenterHorizontal)
                                    dblRemainingSpaceToFill = (houseColumns[j].ColumnHeaderWidth - data.Width) / 2;

                                dataHeight = data.Height;
                                drawingContext.DrawText(data, new Point(houseColumns[j].Left + dblRemainingSpaceToFill, headerHeight + (i + 1) * blockLayout.RowInterval + (i * dataHeight)));
                            }
                        }
                    }


                }

                var drawingImage = new DrawingImage(drawingVisual.Drawing);

                // The bitmap covers the origin out to the right and bottom edges of the drawn
                // content at 96 dpi, with one extra pixel. For example, a right edge of 310.4
                // gives (int)310.4 + 1 = 311 pixels.
                previewBitmap = new RenderTargetBitmap((int)drawingVisual.ContentBounds.Right + 1, (int)drawingVisual.ContentBounds.Bottom + 1, 96, 96, PixelFormats.Default);
                previewBitmap.Render(drawingVisual);
            }

            blockLayout.CloseReader();
        }
        #endregion Desktop


        #region Preview Update

        //Draw Preview
        private void UpdatePreview(int DataBlockID)
        {
            // Clears the round-winner preview first, then builds a new image from three layers
            // only if the data block record exists.
            RemoveRoundWinnerPreview();

            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingVisual drawingVisualSerial = new DrawingVisual();
            DrawingVisual drawingVisualColumn = new DrawingVisual();

            DataBlock dataBlock = new DataBlock();

            dataBlock.OpenReaderByBlockId(DataBlockID);

            if (dataBlock.ReadRecord())
            {

                //Background
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    var backcolor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(dataBlock.PreviewBackColor));
                    // The background fills the full size of the cvPreview canvas with the block's
                    // stored preview colour.
                    drawingContext.DrawRectangle(backcolor, new System.Windows.Media.Pen(), new Rect(0, 0, cvPreview.Width, cvPreview.Height));
                }


                //Display Serial
                drawingVisualSerial = ((ucDataBlock)((LayoutPanel)dgMain.Items.ElementAt(0)).Control).DoDrawSerial();
                // The casts require the first docked panel to be a ucDataBlock and the second a
                // ucDataBlockColumn; any other control there throws InvalidCastException. The
                // column drawing gets the block's fonts, DataRows, RowInterval and preview group
                // ids, so it can draw sample data.
                drawingVisualColumn = ((ucDataBlockColumn)((LayoutPanel)dgMain.Items.ElementAt(1)).Control).DoDrawColumn(dataBlock.ColumnHeaderFontName, dataBlock.ColumnHeaderFontSize, dataBlock.ColumnHeaderFontBold, dataBlock.ColumnHeaderFontItalic, dataBlock.ColumnDataFontName, dataBlock.ColumnDataFontSize, dataBlock.ColumnDataFontBold, dataBlock.ColumnDataFontItalic, dataBlock.DataRows, dataBlock.RowInterval, dataBlock.PreviewCustomerGroupID, dataBlock.PreviewHouseGroupID);


                // The order children are added is the stacking order: background first, then
                // serial, then columns on top. A layer whose Drawing is null is left out. Each
                // drawing is frozen before it is placed in the group.
                DrawingGroup groupFinal = new DrawingGroup();

                if (drawingVisual.Drawing != null)
                {
                    drawingVisual.Drawing.Freeze();
                    groupFinal.Children.Add(drawingVisual.Drawing);
                }
                if (drawingVisualSerial.Drawing != null)
                {
                    drawingVisualSerial.Drawing.Freeze();
                    groupFinal.Children.Add(drawingVisualSerial.Drawing);
                }
                if (drawingVisualColumn.Drawing != null)
                {
                    drawingVisualColumn.Drawing.Freeze();
                    groupFinal.Children.Add(drawingVisualColumn.Drawing);
                }


                var drawingimageFinal = new DrawingImage(groupFinal);

                // The panel and scale slider are enabled only on this path; when the block is not
                // found the earlier preview has already been removed and nothing replaces it.
                imgPreview.Source = drawingimageFinal;

                panPreview.Visibility = Visibility.Visible;
                bScaleSlider.IsEnabled = true;
            }

            dataBlock.CloseReader();
        }
        #endregion Preview Update


        #region Menu Commands
        //Add
        private void OnAddDataBlockClick(object sender, ItemClickEventArgs e)
        {
            int intDataBlockID = 0;
            DataBlock dataBlock = new DataBlock();


            //Get Max DataBlockID
            intDataBlockID = dataBlock.ReadMaxId();
            // The new id is one more than the value ReadMaxId returns, so this relies on that
            // value being the highest existing id.
            dataBlock.CloseReader();

            intDataBlockID++;


            // New blocks start with one data row, a six-unit row interval and 16-point unbolded,
            // non-italic fonts.
            dataBlock.IsNew = true;
            dataBlock.DataBlockID = intDataBlockID;

            dataBlock.DataBlockName = Properties.Resources.myDefaultSelectCategoryName;
            dataBlock.DataRows = 1;
            dataBlock.RowInterval = 6;
            dataBlock.ColumnHeaderFontName = Properties.Resources.myDefaultFontName;
            dataBlock.ColumnHeaderFontSize = 16;
            dataBlock.ColumnHeaderFontBold = false;
            dataBlock.ColumnHeaderFontItalic = false;
            dataBlock.ColumnDataFontName = Properties.Resources.myDefaultFontName;
            dataBlock.ColumnDataFontSize = 16;
            dataBlock.ColumnDataFontBold = false;
            dataBlock.ColumnDataFontItalic = false;
            dataBlock.ShowSerial = true;
            dataBlock.SerialCenterHorizontal = false;
            dataBlock.SerialFormatIndex = 0;
            dataBlock.SerialHeader = Properties.Resources.myDefaultSerialHeader;
            dataBlock.SerialColumnLeft = 0.0;
            // Brushes.White.ToString gives "#FFFFFFFF" and Blue gives "#FF0000FF". That is the
            // same #AARRGGBB form the render code later turns back into colours with
            // ColorConverter.
            dataBlock.SerialHeaderColor = System.Windows.Media.Brushes.White.ToString();
            dataBlock.SerialDataColor = System.Windows.Media.Brushes.White.ToString();
            dataBlock.PreviewBackColor = System.Windows.Media.Brushes.Blue.ToString();

            dataBlock.Save();


            //Display categories
            NavBarItem item = new NavBarItem();
            item.Content = Properties.Resources.myDefaultSelectCategoryName;
            // The block id is kept in Tag; the delete and copy handlers read it back with an int
            // cast from the selected item.
            item.Tag = intDataBlockID;
            item.ImageSource = new BitmapImage(new Uri("Resources/Image/gridview_16x16.PNG", UriKind.Relative));
            navGroupDataBlock.Items.Add(item);
        }

        //Remove
        private void OnDeleteDataBlockClick(object sender, ItemClickEventArgs e)
        {
            // On confirmation, deletes the block record, then its column configs, then every scene
            // link to it, and only then removes the navigation item.
            if (MessageBox.Show(Properties.Resources.myMessageDeleteDataBlock, App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                DataBlock dataBlock = new DataBlock();

                int intDataBlockID = (int)navGroupDataBlock.SelectedItem.Tag;

                dataBlock.DeleteById(intDataBlockID);

                ColumnConfig dataBlockColumn = new ColumnConfig();

                dataBlockColumn.DeleteByBlock(intDataBlockID);

                SceneDataBlock dbData_DataBlock = new SceneDataBlock();

                dbData_DataBlock.DeleteByDataBlockID(intDataBlockID);

                //Remove from Display categories
                navGroupDataBlock.Items.Remove(navGroupDataBlock.SelectedItem);
                // After removal the first remaining block is selected; with no blocks left,
                // currentWindow is set to ActiveWindow.None.
                if (navGroupDataBlock.Items.Count > 0)
                {
                    navGroupDataBlock.SelectedItemIndex = 0;
                }
                else
                {
                    currentWindow = ActiveWindow.None;
                }
            }
        }

        //Duplicate
        private void OnCopyDataBlockClick(object sender, ItemClickEventArgs e)
        {
            // Duplicates the selected block: its layout record first, then every column config,
            // then adds a navigation item for the copy.
            int intSource_DataBlockID = (int)navGroupDataBlock.SelectedItem.Tag;

            int intDataBlockID = 0;
            DataBlock dataBlock = new DataBlock();
            DataBlock dataBlock1 = null;
            ColumnConfig dataBlockColumn = new ColumnConfig();
            ColumnConfig dataBlockColumn1 = null;


            //Copy from
            dataBlock.OpenReaderByBlockId(intSource_DataBlockID);

            if (dataBlock.ReadRecord())
            {
                //Get Max DataBlockID
                intDataBlockID = dataBlock.ReadMaxId();

                // The copy's id is the current maximum plus one, e.g. a maximum of 12 gives 13.
                intDataBlockID++;


                //Insert 
                dataBlock1 = new DataBlock();
                dataBlock1.IsNew = true;

                dataBlock1.DataBlockID = intDataBlockID;

                // The suffix is added only to names shorter than 97 characters. A 96-character
                // name gets it, but a 97-character name is copied unchanged, so the duplicate can
                // share its source's name.
                if (dataBlock.DataBlockName.Length < 97)
                {
                    dataBlock1.DataBlockName = dataBlock.DataBlockName + Properties.Resources.myDataBlockDuplicated;
                }
                else
                {
                    dataBlock1.DataBlockName = dataBlock.DataBlockName;
                }

                // Every layout field is copied, including StartSerial and the preview group ids,
                // so the copy previews the same sample data.
                dataBlock1.ColumnDataFontBold = dataBlock.ColumnDataFontBold;
                dataBlock1.ColumnDataFontItalic = dataBlock.ColumnDataFontItalic;
                dataBlock1.ColumnDataFontName = dataBlock.ColumnDataFontName;
                dataBlock1.ColumnDataFontSize = dataBlock.ColumnDataFontSize;
                dataBlock1.ColumnHeaderFontBold = dataBlock.ColumnHeaderFontBold;
                dataBlock1.ColumnHeaderFontItalic = dataBlock.ColumnHeaderFontItalic;
                dataBlock1.ColumnHeaderFontName = dataBlock.ColumnHeaderFontName;
                dataBlock1.ColumnHeaderFontSize = dataBlock.ColumnHeaderFontSize;
                dataBlock1.DataRows = dataBlock.DataRows;
                dataBlock1.PreviewBackColor = dataBlock.PreviewBackColor;
                dataBlock1.PreviewCustomerGroupID = dataBlock.PreviewCustomerGroupID;
                dataBlock1.PreviewHouseGroupID = dataBlock.PreviewHouseGroupID;
                dataBlock1.RowInterval = dataBlock.RowInterval;
                dataBlock1.SerialColumnLeft = dataBlock.SerialColumnLeft;
                dataBlock1.SerialDataColor = dataBlock.SerialDataColor;
                dataBlock1.SerialFormatIndex = dataBlock.SerialFormatIndex;
                dataBlock1.SerialHeader = dataBlock.SerialHeader;
                dataBlock1.SerialHeaderColor = dataBlock.SerialHeaderColor;
                dataBlock1.ShowSerial = dataBlock.ShowSerial;
                dataBlock1.SerialCenterHorizontal = dataBlock.SerialCenterHorizontal;
                dataBlock1.StartSerial = dataBlock.StartSerial;


                dataBlock1.Save();
            }

            dataBlock.CloseReader();


            // Columns keep their ColumnID, order, type, position and replacement settings; only
            // DataBlockID is changed to point at the new block.
            dataBlockColumn.QueryByBlock(intSource_DataBlockID);

            while (dataBlockColumn.ReadNext())
            {
                dataBlockColumn1 = new ColumnConfig();
                dataBlockColumn1.SetIsNew(true);

                dataBlockColumn1.ColumnDataColor = dataBlockColumn.ColumnDataColor;
                dataBlockColumn1.ColumnHeader = dataBlockColumn.ColumnHeader;
                dataBlockColumn1.ColumnHeaderColor = dataBlockColumn.ColumnHeaderColor;
                dataBlockColumn1.ColumnID = dataBlockColumn.ColumnID;
                dataBlockColumn1.ColumnLeft = dataBlockColumn.ColumnLeft;
                dataBlockColumn1.ColumnDataCenterHorizontal = dataBlockColumn.ColumnDataCenterHorizontal;
                dataBlockColumn1.ColumnOrder = dataBlockColumn.ColumnOrder;
                dataBlockColumn1.ColumnType = dataBlockColumn.ColumnType;
                dataBlockColumn1.DataBlockID = intDataBlockID;
                dataBlockColumn1.ReplaceFrom = dataBlockColumn.ReplaceFrom;
                dataBlockColumn1.ReplaceString = dataBlockColumn.ReplaceString;

                dataBlockColumn1.Save();
            }
            dataBlockColumn.CloseReader();



            //Display categories
            NavBarItem item = new NavBarItem();
            // The new navigation item shows the copy's name and carries its id in Tag, like items
            // added by the Add handler.
            item.Content = dataBlock1.DataBlockName;
            item.Tag = dataBlock1.DataBlockID;
            item.ImageSource = new BitmapImage(new Uri("Resources/Image/gridview_16x16.PNG", UriKind.Relative));
            navGroupDataBlock.Items.Add(item);
        }


        //Import - Excel
        private void OnImportExcelClick(object sender, ItemClickEventArgs e)
        {
            // The dialog's columnType follows the active window. When neither customer nor house
            // is active, it is left at the dialog's own value.
            frmImportExcel frm = new frmImportExcel();
            frm.Owner = this;

            if (currentWindow == ActiveWindow.Customer)
            {
                frm.columnType = (int)CustomerHouseColumn.Customer;
            }

            if (currentWindow == ActiveWindow.House)
            {
                frm.columnType = (int)CustomerHouseColumn.House;
            }


            // The file path and first-row flag are reset before the dialog opens, so the panel
            // receives only values set during this import.
            mblnFirstRowIsName = false;
            mstrDataFile = "";


            if (frm.ShowDialog() == true)
            {
                // The loading indicator stays open while the active group panel loads the file,
                // and closes when the load call returns. In both cases the panel is taken from the
                // first docked item in dgMain.
                if (currentWindow == ActiveWindow.Customer)
                {
                    frmLoadingIndicator frmLo = new frmLoadingIndicator();
                    frmLo.Owner = this;
                    frmLo.Show();

                    ((ucCustomerGroup)((LayoutPanel)dgMain.Items.ElementAt(0)).Control).DoLoadExcelData(mstrDataFile, mblnFirstRowIsName, mblnPreserveOldData);

                    frmLo.Close();
                }

                if (currentWindow == ActiveWindow.House)
                {
                    frmLoadingIndicator frmLo = new frmLoadingIndicator();
                    frmLo.Owner = this;
                    frmLo.Show();

                    ((ucHouseGroup)((LayoutPanel)dgMain.Items.ElementAt(0)).Control).DoLoadExcelData(mstrDataFile, mblnFirstRowIsName, mblnPreserveOldData);

                    frmLo.Close();
                }
            }
        }

        //Import - CSV
        private void OnImportCsvClick(object sender, ItemClickEventArgs e)
        {
            // Works like the Excel import, but also passes the separator and encoding name fields
            // to the panel's CSV loader.
            frmImportCSV frm = new frmImportCSV();
            frm.Owner = this;

            if (currentWindow == ActiveWindow.Customer)
            {
                frm.columnType = (int)CustomerHouseColumn.Customer;
            }

            if (currentWindow == ActiveWindow.House)
            {
                frm.columnType = (int)CustomerHouseColumn.House;
            }


            mblnFirstRowIsName = false;
            mstrDataFile = "";


            if (frm.ShowDialog() == true)
            {
                if (currentWindow == ActiveWindow.Customer)
                {
                    frmLoadingIndicator frmLo = new frmLoadingIndicator();
                    frmLo.Owner = this;
                    frmLo.Show();

                    ((ucCustomerGroup)((LayoutPanel)dgMain.Items.ElementAt(0)).Control).DoLoadCSVData(mstrDataFile, mblnFirstRowIsName, mblnPreserveOldData, mstrCharSeparate, mstrEncodingName);

                    frmLo.Close();
                }

                if (currentWindow == ActiveWindow.House)
                {
                    frmLoadingIndicator frmLo = new frmLoadingIndicator();
                    frmLo.Owner = this;
                    frmLo.Show();

                    ((ucHouseGroup)((LayoutPanel)dgMain.Items.ElementAt(0)).Control).DoLoadCSVData(mstrDataFile, mblnFirstRowIsName, mblnPreserveOldData, mstrCharSeparate, mstrEncodingName);

                    frmLo.Close();
                }
            }
        }

        //Add row
        private void OnAddRowClick(object sender, ItemClickEventArgs e)
        {
            // Adds a row to whichever group panel is active; for any other window nothing happens.
            if (currentWindow == ActiveWindow.Customer)
            {
                ((ucCustomerGroup)((LayoutPanel)dgMain.Items.ElementAt(0)).Control).DoAddRow();
            }

            if (currentWindow == ActiveWindow.House)
            {
                ((ucHouseGroup)((LayoutPanel)dgMain.Items.ElementAt(0)).Control).DoAddRow();
            }
        }

        #endregion

    }
}
