/*
 * Each Show method builds one editor view in the dgMain document group. It follows the same order
 * every time: show a wait cursor, add one or more locked DocumentPanels, put a user control in
 * each, load that control's data by id, take the caption from the loaded name, attach the
 * control's DataChanged event to a handler that marks unsaved edits, record the view in
 * currentWindow, and restore the cursor. The methods differ mainly in how many panels they add,
 * whether the preview area stays visible, and how they set the import and export buttons.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Docking;
using System.Windows.Input;

namespace Lorlelor
{
    public partial class MainWindow : Window
    {
        //for datablock document
        #region Datablock
        private void ShowDataBlocks(int dataBlockID)
        {
            // Import and export are turned off for data blocks. The customer, house and rule views
            // turn them back on when they finish.
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = false;

            // The wait cursor stays in place while the panels are built and their data loads, and
            // is cleared at the end of the method.
            Mouse.OverrideCursor = Cursors.Wait;

            //Add maindocument panel at first
            DocumentPanel dpMain = new DocumentPanel();
            // The panel joins dgMain before it is configured. Panels appear in the group in the
            // order they are added, so the main panel comes before the sub panel.
            dgMain.Items.Add(dpMain);
            dpMain.ShowCloseButton = false;
            // This caption is temporary. It is replaced by the data block's name once
            // DoGetDataBlock has filled the name box.
            dpMain.Caption = Localization2.StringTable.GetString(84180);
            dpMain.AllowFloat = false;
            dpMain.AllowMove = false;
            dpMain.AllowDrag = false;
            dpMain.AllowHide = false;
            dpMain.AllowContextMenu = false;
            dpMain.AllowClose = false;
            // Uri needs an absolute string here, so a relative path coming from the string table
            // would throw a UriFormatException.
            dpMain.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(83638)));

            //Add subdocument panel
            DocumentPanel dpSub = new DocumentPanel();
            dgMain.Items.Add(dpSub);
            dpSub.ShowCloseButton = false;
            dpSub.Caption = Localization2.StringTable.GetString(84190);
            dpSub.AllowFloat = false;
            dpSub.AllowMove = false;
            dpSub.AllowDrag = false;
            dpSub.AllowHide = false;
            dpSub.AllowContextMenu = false;
            dpSub.AllowClose = false;
            dpSub.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(84200)));

            ucDataBlock ucMainDataBlock1 = new ucDataBlock();
            dpMain.Content = ucMainDataBlock1;
            ucMainDataBlock1.DoGetDataBlock(dataBlockID);
            // This must run after DoGetDataBlock, because only then does txtDataBlockName hold the
            // loaded name.
            dpMain.Caption = ucMainDataBlock1.txtDataBlockName.Text;

            ucDataBlockColumn ucSubDataBlockColumn1 = new ucDataBlockColumn();
            dpSub.Content = ucSubDataBlockColumn1;
            // The column control is loaded with the same dataBlockID as the block header, so both
            // panels show one block.
            ucSubDataBlockColumn1.DoGetDataBlockColumn(dataBlockID);

            // The data block view keeps the preview pane. The customer, house, rule, print, winner
            // and music views collapse it instead.
            UpdatePreview(dataBlockID);

            // The handlers are attached only after loading. Any DataChanged raised while the
            // controls fill themselves therefore does not mark the window as edited.
            ucMainDataBlock1.DataChanged += OnDataBlockChanged;
            ucSubDataBlockColumn1.DataChanged += OnDataBlockColumnChanged;
            // currentWindow records which kind of view is open, so code outside this method can
            // tell data blocks apart from the other views.
            currentWindow = ActiveWindow.DataBlock;
            Mouse.OverrideCursor = null;
        }
        #endregion

        #region Customer

        /// <summary>
        /// Shows one customer group, selected by the id in customerGroupID. The group header loads first so its
        /// name can become the caption, and then its customers load.
        /// </summary>
        private void ShowCustomerGroup(int customerGroupID)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            //Add maindocument panel at first
            DocumentPanel dpMain = new DocumentPanel();
            dgMain.Items.Add(dpMain);
            dpMain.ShowCloseButton = false;
            dpMain.Caption = Localization2.StringTable.GetString(84324);
            dpMain.AllowFloat = false;
            dpMain.AllowMove = false;
            dpMain.AllowDrag = false;
            dpMain.AllowHide = false;
            dpMain.AllowContextMenu = false;
            dpMain.AllowClose = false;
            dpMain.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(84338)));

            ucCustomerGroup ucCustomerGroup1 = new ucCustomerGroup();
            dpMain.Content = ucCustomerGroup1;
            ucCustomerGroup1.DoGetCustomerGroup(customerGroupID);
            // The caption is read only after DoGetCustomerGroup has loaded the group header.
            dpMain.Caption = ucCustomerGroup1.txtCustomerGroupName.Text;

            ucCustomerGroup1.DoGetCustomers(customerGroupID);

            // Customer groups have no preview, so the pane is hidden and the scale slider is
            // disabled.
            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;

            ucCustomerGroup1.DataChanged += OnCustomerGroupChanged;      //Data changed for save button enabled

            currentWindow = ActiveWindow.Customer;
            Mouse.OverrideCursor = null;
            // Import and export are enabled only after loading has finished.
            bsToolsImportData.IsEnabled = true;
            bsToolsExportData.IsEnabled = true;
        }

        #endregion

        #region House

        /// <summary>
        /// Builds the house group view in the same way as the customer view: the header load sets
        /// the caption, then the houses load, and the preview is hidden.
        /// </summary>
        private void ShowHouseGroup(int houseGroupID)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            //Add maindocument panel at first
            DocumentPanel dpMain = new DocumentPanel();
            dgMain.Items.Add(dpMain);
            dpMain.ShowCloseButton = false;
            dpMain.Caption = Localization2.StringTable.GetString(84466);
            dpMain.AllowFloat = false;
            dpMain.AllowMove = false;
            dpMain.AllowDrag = false;
            dpMain.AllowHide = false;
            dpMain.AllowContextMenu = false;
            dpMain.AllowClose = false;
            dpMain.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(84480)));

            ucHouseGroup ucHouseGroup1 = new ucHouseGroup();
            dpMain.Content = ucHouseGroup1;
            ucHouseGroup1.DoGetHouseGroup(houseGroupID);
            dpMain.Caption = ucHouseGroup1.txtHouseGroupName.Text;

            // The houses are loaded with the same houseGroupID as the header.
            ucHouseGroup1.DoGetHouses(houseGroupID);

            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;

            ucHouseGroup1.DataChanged += OnHouseGroupChanged;      //House data changed

            currentWindow = ActiveWindow.House;
            Mouse.OverrideCursor = null;
            bsToolsImportData.IsEnabled = true;
            bsToolsExportData.IsEnabled = true;
        }
        #endregion

        #region Rule
        /// <summary>
        /// Loads the rule group, then its filters and predefined entries, all keyed by the same id
        /// in ruleGroupID.
        /// </summary>
        private void ShowRule(int ruleGroupID)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            //Add maindocument panel at first
            DocumentPanel dpMain = new DocumentPanel();
            dgMain.Items.Add(dpMain);
            dpMain.ShowCloseButton = false;
            dpMain.Caption = Localization2.StringTable.GetString(84602);
            dpMain.AllowFloat = false;
            dpMain.AllowMove = false;
            dpMain.AllowDrag = false;
            dpMain.AllowHide = false;
            dpMain.AllowContextMenu = false;
            dpMain.AllowClose = false;
            dpMain.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(84610)));

            ucRule dpRule1 = new ucRule();
            dpMain.Content = dpRule1;
            dpRule1.DoGetRuleGroup(ruleGroupID);
            dpMain.Caption = dpRule1.txtRuleGroupName.Text;

            //Get all data in Tables
            dpRule1.DoGetFilters(ruleGroupID);
            // The filters and predefined entries are loaded after the header, and both use
            // ruleGroupID.
            dpRule1.DoGetPreDefs(ruleGroupID);

            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;

            dpRule1.DataChanged += OnRuleChanged;      //Rule data changed

            currentWindow = ActiveWindow.Rule;
            Mouse.OverrideCursor = null;
            bsToolsImportData.IsEnabled = true;
            bsToolsExportData.IsEnabled = true;
        }
        #endregion

        #region Print Template

        /// <summary>
        /// Builds a single panel for one print template, selected by templateID, with the preview
        /// hidden.
        /// </summary>
        private void ShowPrintTemplate(int templateID)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            //Add maindocument panel at first
            DocumentPanel dpMain = new DocumentPanel();
            dgMain.Items.Add(dpMain);
            dpMain.ShowCloseButton = false;
            dpMain.Caption = Localization2.StringTable.GetString(84730);
            dpMain.AllowFloat = false;
            dpMain.AllowMove = false;
            dpMain.AllowDrag = false;
            dpMain.AllowHide = false;
            dpMain.AllowContextMenu = false;
            dpMain.AllowClose = false;
            dpMain.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(64588)));

            ucPrintTemplate ucPrintTemplate1 = new ucPrintTemplate();
            dpMain.Content = ucPrintTemplate1;
            ucPrintTemplate1.DoGetPrintTemplate(templateID);
            // As in the other views, the caption comes from the name box only after the template
            // has loaded.
            dpMain.Caption = ucPrintTemplate1.txtPrintTemplateName.Text;

            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;

            ucPrintTemplate1.DataChanged += OnPrintTemplateChanged;      //For set data changed flag

            // This method never sets the import and export buttons, so they keep whatever state
            // the previously opened view left.
            currentWindow = ActiveWindow.PrintTemplate;
            Mouse.OverrideCursor = null;
        }
        #endregion

        #region Show Control
        /// <summary>
        /// Builds three panels for one scene: the scene header, its texts and its shapes. All three
        /// are loaded by showSceneID.
        /// </summary>
        private void ShowScene(int showSceneID)
        {
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = false;

            Mouse.OverrideCursor = Cursors.Wait;

            //Add maindocument panel at first
            DocumentPanel dpMain = new DocumentPanel();
            // The main panel gets no placeholder caption. Its caption is set only from the scene
            // name after loading.
            dgMain.Items.Add(dpMain);
            dpMain.ShowCloseButton = false;
            dpMain.AllowFloat = false;
            dpMain.AllowMove = false;
            dpMain.AllowDrag = false;
            dpMain.AllowHide = false;
            dpMain.AllowContextMenu = false;
            dpMain.AllowClose = false;
            dpMain.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(84742)));

            //Add subdocument panel
            DocumentPanel dpSub = new DocumentPanel();
            dgMain.Items.Add(dpSub);
            dpSub.ShowCloseButton = false;
            dpSub.Caption = Localization2.StringTable.GetString(83760);
            dpSub.AllowFloat = false;
            dpSub.AllowMove = false;
            dpSub.AllowDrag = false;
            dpSub.AllowHide = false;
            dpSub.AllowContextMenu = false;
            dpSub.AllowClose = false;
            dpSub.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(83772)));

            // The third panel holds the shape editor and is added last, so it follows the text
            // panel in the group.
            DocumentPanel dpThird = new DocumentPanel();
            dgMain.Items.Add(dpThird);
            dpThird.ShowCloseButton = false;
            dpThird.Caption = Localization2.StringTable.GetString(83892);
            dpThird.AllowFloat = false;
            dpThird.AllowMove = false;
            dpThird.AllowDrag = false;
            dpThird.AllowHide = false;
            dpThird.AllowContextMenu = false;
            dpThird.AllowClose = false;
            dpThird.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(83904)));

            ucShowScene ucSceneShow1 = new ucShowScene();
            dpMain.Content = ucSceneShow1;
            ucSceneShow1.DoGetShowScene(showSceneID);
            // The scene name is read after DoGetShowScene has filled txtSceneName.
            dpMain.Caption = ucSceneShow1.txtSceneName.Text;

            ucShowText ucTextShow1 = new ucShowText();
            dpSub.Content = ucTextShow1;
            ucTextShow1.DoGetShowText(showSceneID);

            ucShowShape ucShapeShow1 = new ucShowShape();
            dpThird.Content = ucShapeShow1;
            // The shapes are loaded by the same showSceneID as the scene and its texts.
            ucShapeShow1.DoGetSceneShape(showSceneID);

            // The preview starts only after all three controls have loaded.
            StartShowPreview(showSceneID);

            // Each of the three controls gets its own handler, and each handler sets the same
            // unsaved-edits flag.
            ucSceneShow1.DataChanged += OnShowSceneChanged;      //Scene data changed
            ucShapeShow1.DataChanged += OnShowShapeChanged;      //Scene data changed
            ucTextShow1.DataChanged += OnShowTextChanged;      //Scene data changed

            currentWindow = ActiveWindow.Show;
            Mouse.OverrideCursor = null;
        }
        #endregion

        #region Winner

        /// <summary>
        /// Here sceneOrder is the round number, not a record id. It is used to build the names of that
        /// round's winner and header tables.
        /// </summary>
        private void ShowWinner(int sceneOrder)
        {
            // The winner grid is read-only here, so this view attaches no DataChanged handler.
            Mouse.OverrideCursor = Cursors.Wait;

            //Add maindocument panel at first
            DocumentPanel dpMain = new DocumentPanel();
            dgMain.Items.Add(dpMain);
            dpMain.ShowCloseButton = false;
            // The caption comes from the selected winner navigation item. An item must be selected
            // when this runs, because a null SelectedItem throws.
            dpMain.Caption = navGroupWinner.SelectedItem.Content.ToString();
            dpMain.AllowFloat = false;
            dpMain.AllowMove = false;
            dpMain.AllowDrag = false;
            dpMain.AllowHide = false;
            dpMain.AllowContextMenu = false;
            dpMain.AllowClose = false;
            dpMain.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(84872)));

            ucWinner ucWinnerGrid1 = new ucWinner();
            dpMain.Content = ucWinnerGrid1;

            // Both table names use the same format string applied to sceneOrder. This means the header
            // table and the winner table for a round always share the same numeric suffix.
            string strTableName = Localization2.StringTable.GetString(62746) + sceneOrder.ToString(Localization2.StringTable.GetString(62768));
            string strHeaderTableName = Localization2.StringTable.GetString(63156) + sceneOrder.ToString(Localization2.StringTable.GetString(62768));

            // SceneOrder is set before loading, so the grid already knows its round when the
            // headers and winners are fetched.
            ucWinnerGrid1.SceneOrder = sceneOrder;

            // The headers are loaded before the winner rows, using the header table name built
            // above.
            ucWinnerGrid1.DoGetWinnerHeaders(strHeaderTableName);
            ucWinnerGrid1.DoGetWinners(strTableName);

            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;

            currentWindow = ActiveWindow.Winner;
            Mouse.OverrideCursor = null;
            // Winners can be exported but not imported.
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = true;
        }
        #endregion

        #region Music Setting

        /// <summary>
        /// Opens the music settings. It takes no id, because DoGetAllMusic loads every music entry.
        /// </summary>
        private void ShowMusic()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            //Add maindocument panel at first
            DocumentPanel dpMain = new DocumentPanel();

            dgMain.Items.Add(dpMain);
            dpMain.ShowCloseButton = false;
            dpMain.Caption = Localization2.StringTable.GetString(84996);
            dpMain.AllowFloat = false;
            dpMain.AllowMove = false;
            dpMain.AllowDrag = false;
            dpMain.AllowHide = false;
            dpMain.AllowContextMenu = false;
            dpMain.AllowClose = false;
            dpMain.CaptionImage = new BitmapImage(new Uri(Localization2.StringTable.GetString(85008)));

            ucMusic ucMusic1 = new ucMusic();
            dpMain.Content = ucMusic1;

            ucMusic1.DoGetAllMusic();

            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;

            // Unlike the other views, music subscribes OnGenericDataChanged rather than a handler
            // specific to this view.
            ucMusic1.DataChanged += OnGenericDataChanged;      //For set data changed flag

            currentWindow = ActiveWindow.Music;
            Mouse.OverrideCursor = null;
            // Both import and export stay disabled while music settings are shown.
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = false;
        }
        #endregion
    }
}
