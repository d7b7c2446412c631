/*
 * Builds the fixed settings pages and writes each editor's content back to storage. Each Open
 * method adds one locked DocumentPanel to dgMain and places a user control in it. It then loads
 * that control's data, hides the preview, disables the scale slider and import/export, records the
 * page in currentWindow, and subscribes to DataChanged so edits set mblnDataChanged. Each Save
 * method finds its editors by position in dgMain.Items, passes the current id where one exists,
 * and then refreshes captions, navigation entries, previews or settings. The Save methods need the
 * expected control types at those fixed indices, or the casts throw InvalidCastException.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Xpf.Core;

namespace Lorlelor {
    public partial class MainWindow : Window {
        private void OpenPipelinePage() {
            // The wait cursor covers panel construction and the data load, and setting
            // OverrideCursor back to null near the end restores normal cursor handling.
            Mouse.OverrideCursor = Cursors.Wait;
            DevExpress.Xpf.Docking.DocumentPanel dpTemp = new DevExpress.Xpf.Docking.DocumentPanel();
            dgMain.Items.Add(dpTemp);
            // Every Allow flag is switched off, so the page cannot be closed, floated, moved,
            // dragged or hidden and stays a fixed docked tab.
            dpTemp.ShowCloseButton = false;
            dpTemp.Caption = "渠道管理";
            dpTemp.AllowFloat = false;
            dpTemp.AllowMove = false;
            dpTemp.AllowDrag = false;
            dpTemp.AllowHide = false;
            dpTemp.AllowContextMenu = false;
            dpTemp.AllowClose = false;
            dpTemp.CaptionImage = new BitmapImage(new Uri("/Resources/系统工具.png", UriKind.Relative));

            ucPipeline ucTemp = new ucPipeline();
            dpTemp.Content = ucTemp;
            // The data loads before DataChanged is subscribed, so any DataChanged the control
            // raises during this initial fill does not reach OnPipelineDataChanged or mark the
            // data as changed.
            ucTemp.DoGetAllPipeline();
            // This page has no preview, so the preview area collapses and the scale slider is
            // disabled along with import and export below.
            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;
            ucTemp.DataChanged += OnPipelineDataChanged;
            this.currentWindow = ActiveWindow.Pipeline;
            Mouse.OverrideCursor = null;
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = false;
        }

        private void OnGenericDataChanged(object sender, RoutedEventArgs e) {
            // Only sets the dirty flag to true; nothing in these methods clears it, so it stays
            // set until other code resets it.
            this.mblnDataChanged = true;
        }

        /// <summary>
        /// Has the same effect as OnGenericDataChanged; each page wires its own handler.
        /// </summary>
        private void OnPipelineDataChanged(object sender, RoutedEventArgs e) {
            this.mblnDataChanged = true;
        }

        /// <summary>
        /// Follows the same steps as OpenPipelinePage, but hosts ucSound and loads with
        /// DoGetAllSound.
        /// </summary>
        private void OpenSoundPage() {
            Mouse.OverrideCursor = Cursors.Wait;
            DevExpress.Xpf.Docking.DocumentPanel dpTemp = new DevExpress.Xpf.Docking.DocumentPanel();
            dgMain.Items.Add(dpTemp);
            dpTemp.ShowCloseButton = false;
            dpTemp.Caption = "音效管理";
            dpTemp.AllowFloat = false;
            dpTemp.AllowMove = false;
            dpTemp.AllowDrag = false;
            dpTemp.AllowHide = false;
            dpTemp.AllowContextMenu = false;
            dpTemp.AllowClose = false;
            dpTemp.CaptionImage = new BitmapImage(new Uri("/Resources/音乐.png", UriKind.Relative));

            ucSound ucTemp = new ucSound();
            dpTemp.Content = ucTemp;
            ucTemp.DoGetAllSound();
            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;
            ucTemp.DataChanged += OnSoundDataChanged;
            this.currentWindow = ActiveWindow.Sound;
            Mouse.OverrideCursor = null;
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = false;
        }

        private void OnSoundDataChanged(object sender, RoutedEventArgs e) {
            this.mblnDataChanged = true;
        }

        /// <summary>
        /// Follows the same steps as OpenPipelinePage, but hosts ucWindow and loads a single window
        /// setting with DoGetWindow.
        /// </summary>
        private void OpenWindowPage() {
            Mouse.OverrideCursor = Cursors.Wait;
            DevExpress.Xpf.Docking.DocumentPanel dpTemp = new DevExpress.Xpf.Docking.DocumentPanel();
            dgMain.Items.Add(dpTemp);
            dpTemp.ShowCloseButton = false;
            dpTemp.Caption = "窗口设置";
            dpTemp.AllowFloat = false;
            dpTemp.AllowMove = false;
            dpTemp.AllowDrag = false;
            dpTemp.AllowHide = false;
            dpTemp.AllowContextMenu = false;
            dpTemp.AllowClose = false;
            dpTemp.CaptionImage = new BitmapImage(new Uri("/Resources/窗口.png", UriKind.Relative));

            ucWindow ucTemp = new ucWindow();
            dpTemp.Content = ucTemp;
            ucTemp.DoGetWindow();
            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;
            ucTemp.DataChanged += OnWindowDataChanged;
            this.currentWindow = ActiveWindow.Window;
            Mouse.OverrideCursor = null;
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = false;
        }

        private void OnWindowDataChanged(object sender, RoutedEventArgs e) {
            this.mblnDataChanged = true;
        }

        /// <summary>
        /// Follows the same steps as OpenPipelinePage, but hosts ucRollSpeed.
        /// </summary>
        private void OpenRollSpeedPage() {
            Mouse.OverrideCursor = Cursors.Wait;
            DevExpress.Xpf.Docking.DocumentPanel dpTemp = new DevExpress.Xpf.Docking.DocumentPanel();
            dgMain.Items.Add(dpTemp);
            dpTemp.ShowCloseButton = false;
            dpTemp.Caption = "滚动速度";
            dpTemp.AllowFloat = false;
            dpTemp.AllowMove = false;
            dpTemp.AllowDrag = false;
            dpTemp.AllowHide = false;
            dpTemp.AllowContextMenu = false;
            dpTemp.AllowClose = false;
            dpTemp.CaptionImage = new BitmapImage(new Uri("/Resources/加速.png", UriKind.Relative));

            ucRollSpeed ucTemp = new ucRollSpeed();
            dpTemp.Content = ucTemp;
            ucTemp.DoGetRollSpeed();
            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;
            ucTemp.DataChanged += OnRollSpeedDataChanged;
            this.currentWindow = ActiveWindow.RollSpeed;
            Mouse.OverrideCursor = null;
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = false;
        }

        private void OnRollSpeedDataChanged(object sender, RoutedEventArgs e) {
            this.mblnDataChanged = true;
        }

        /// <summary>
        /// Follows the same steps as OpenPipelinePage, but hosts ucColumn.
        /// </summary>
        private void OpenColumnPage() {
            Mouse.OverrideCursor = Cursors.Wait;
            DevExpress.Xpf.Docking.DocumentPanel dpTemp = new DevExpress.Xpf.Docking.DocumentPanel();
            dgMain.Items.Add(dpTemp);
            dpTemp.ShowCloseButton = false;
            dpTemp.Caption = "栏目设置";
            dpTemp.AllowFloat = false;
            dpTemp.AllowMove = false;
            dpTemp.AllowDrag = false;
            dpTemp.AllowHide = false;
            dpTemp.AllowContextMenu = false;
            dpTemp.AllowClose = false;
            dpTemp.CaptionImage = new BitmapImage(new Uri("/Resources/重新绘制窗口.png", UriKind.Relative));

            ucColumn ucTemp = new ucColumn();
            dpTemp.Content = ucTemp;
            ucTemp.DoGetColumn();
            panPreview.Visibility = Visibility.Collapsed;
            bScaleSlider.IsEnabled = false;
            ucTemp.DataChanged += OnColumnDataChanged;
            this.currentWindow = ActiveWindow.Column;
            Mouse.OverrideCursor = null;
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = false;
        }

        private void OnColumnDataChanged(object sender, RoutedEventArgs e) {
            this.mblnDataChanged = true;
        }

        private void SaveScene() {
            // The id is read once, so all five scene editors save under the same scene id.
            int iID = SceneId;
            // The cast to LayoutPanel works for the DocumentPanel at index 0 because DocumentPanel
            // derives from it, and Control returns the hosted editor.
            ucScene ucTemp1 = (ucScene)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            ucTemp1.DoSaveScene(iID);
            ((DevExpress.Xpf.Docking.DocumentPanel)dgMain.Items.ElementAt(0)).Caption = ucTemp1.txtSceneName.Text;
            // Indices 1 through 4 must hold the data-block, text, shape and round-winner editors
            // in that order.
            ucSceneDataBlock ucTemp2 = (ucSceneDataBlock)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(1)).Control;
            ucTemp2.DoSaveSceneDataBlock(iID);
            ucSceneText ucTemp3 = (ucSceneText)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(2)).Control;
            ucTemp3.DoSaveSceneText(iID);
            ucSceneShape ucTemp4 = (ucSceneShape)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(3)).Control;
            ucTemp4.DoSaveSceneShape(iID);
            ucRoundWinnerShow ucTemp5 = (ucRoundWinnerShow)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(4)).Control;
            ucTemp5.DoSaveRoundWinnerShow(iID);

            // When a nav entry is selected, the saved scene already has an entry, so it is renamed
            // in place and only its preview is redrawn. With no selection, the whole scene group
            // reloads so the new scene appears.
            if (navGroupScene.SelectedItem != null) {
                navGroupScene.SelectedItem.Content = ucTemp1.txtSceneName.Text;
                RenderScenePreview(iID);
            } else {
                LoadSceneGroup();
            }
            // The show group reloads on both branches.
            LoadShowGroup();
        }

        private void SaveShowScene() {
            int iID = ShowSceneId;
            ucShowScene ucTemp1 = (ucShowScene)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            ucTemp1.DoSaveShowScene(iID);
            ((DevExpress.Xpf.Docking.DocumentPanel)dgMain.Items.ElementAt(0)).Caption = ucTemp1.txtSceneName.Text;
            ucShowText ucTemp2 = (ucShowText)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(1)).Control;
            ucTemp2.DoSaveShowText(iID);
            ucShowShape ucTemp3 = (ucShowShape)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(2)).Control;
            ucTemp3.DoSaveShowShape(iID);
            // The timer may not exist yet, hence the null check. It is stopped before the counters
            // reset so that no tick runs against half-reset state.
            if (ShowTimer != null) {
                ShowTimer.Stop();
            }
            // With step, tick and counter at zero and IsShowRunning false, StartShowPreview
            // replays the saved show from its first step.
            ShowStep = 0;
            ShowTick = 0;
            ShowCounter = 0;
            IsShowRunning = false;
            StartShowPreview(iID);
        }

        private void SaveDataBlock() {
            int iID = DataBlockId;
            // The block editor sits at index 0 and its column editor at index 1, and both save
            // under the same DataBlockId.
            ucDataBlock ucTemp = (ucDataBlock)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            ucTemp.DoSaveDataBlock(iID);
            ((DevExpress.Xpf.Docking.DocumentPanel)dgMain.Items.ElementAt(0)).Caption = ucTemp.txtDataBlockName.Text;
            ucDataBlockColumn ucTemp1 = (ucDataBlockColumn)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(1)).Control;
            ucTemp1.DoSaveSceneoDataBlockColumn(iID);

            // Mirrors SaveScene: a selected entry is renamed and its preview refreshed through
            // UpdatePreview, and otherwise the data-block group reloads.
            if (navGroupDataBlock.SelectedItem != null) {
                navGroupDataBlock.SelectedItem.Content = ucTemp.txtDataBlockName.Text;
                UpdatePreview(iID);
            } else {
                LoadDataBlockGroup();
            }
        }

        private void SaveCustomerGroup() {
            int iID = CustomerGroupId;
            ucCustomerGroup ucTemp = (ucCustomerGroup)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            // The group record is saved before its member customers, both under CustomerGroupId.
            // The caption and nav text then take the group name field.
            ucTemp.DoSaveCustomerGroup(iID);
            ucTemp.DoSaveCustomers(iID);
            ((DevExpress.Xpf.Docking.DocumentPanel)dgMain.Items.ElementAt(0)).Caption = ucTemp.txtCustomerGroupName.Text;

            if (navGroupCustomer.SelectedItem != null) {
                navGroupCustomer.SelectedItem.Content = ucTemp.txtCustomerGroupName.Text;
            } else {
                LoadCustomerGroup();
            }
        }

        private void SaveHouseGroup() {
            int iID = HouseGroupId;
            ucHouseGroup ucTemp = (ucHouseGroup)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            // Same order as SaveCustomerGroup: the house group record is saved first, then its
            // houses, then the caption and nav entry are refreshed.
            ucTemp.DoSaveHouseGroup(iID);
            ucTemp.DoSaveHouses(iID);
            ((DevExpress.Xpf.Docking.DocumentPanel)dgMain.Items.ElementAt(0)).Caption = ucTemp.txtHouseGroupName.Text;

            if (navGroupHouse.SelectedItem != null) {
                navGroupHouse.SelectedItem.Content = ucTemp.txtHouseGroupName.Text;
            } else {
                LoadHouseGroup();
            }
        }

        private void SaveRuleGroup() {
            int iID = RuleGroupId;
            ucRule ucTemp = (ucRule)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            // Same order again: the rule group record is saved first, then its rules, with both
            // using RuleGroupId.
            ucTemp.DoSaveRuleGroup(iID);
            ucTemp.DoSaveRules(iID);
            ((DevExpress.Xpf.Docking.DocumentPanel)dgMain.Items.ElementAt(0)).Caption = ucTemp.txtRuleGroupName.Text;

            if (navGroupRule.SelectedItem != null) {
                navGroupRule.SelectedItem.Content = ucTemp.txtRuleGroupName.Text;
            } else {
                LoadRuleGroup();
            }
        }

        /// <summary>
        /// Music and sound are saved without LoadSettings or any nav refresh.
        /// </summary>
        private void SaveMusic() {
            // The music page has a single panel at index 0, and DoSaveMusics takes no id, so the
            // whole list is saved at once.
            ucMusic ucTemp = (ucMusic)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            ucTemp.DoSaveMusics();
        }

        private void SaveSound() {
            // Like SaveMusic, saves the full sound list from the single panel at index 0.
            ucSound ucTemp = (ucSound)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            ucTemp.DoSaveSounds();
        }

        /// <summary>
        /// LoadSettings follows each save of window, roll speed, column and channel settings, so
        /// the display picks up the stored values.
        /// </summary>
        private void SaveWindow() {
            // Each of these settings pages has one editor at index 0. Saving comes first, so
            // LoadSettings reads the values just stored.
            ucWindow ucTemp = (ucWindow)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            ucTemp.DoSaveWindow();
            LoadSettings();
        }

        private void SaveRollSpeed() {
            ucRollSpeed ucTemp = (ucRollSpeed)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            ucTemp.DoSaveRollSpeed();
            LoadSettings();
        }

        private void SaveColumn() {
            ucColumn ucTemp = (ucColumn)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            ucTemp.DoSaveColumn();
            LoadSettings();
        }

        private void SavePipeline() {
            // The channel editor saves all pipelines without an id. The follow-up LoadSettings
            // call applies them just as the window, roll-speed and column saves do.
            ucPipeline ucTemp = (ucPipeline)((DevExpress.Xpf.Docking.LayoutPanel)dgMain.Items.ElementAt(0)).Control;
            ucTemp.DoSavePipeline();
            LoadSettings();
        }
    }
}
