/*
 * Handles the main window's toolbar clicks for deleting a row in the docked group view, adding and
 * removing house groups, clearing winners and running a draw. The draw handler first checks the
 * license, then the scene data status, and may ask through frmContinue whether to continue. It
 * then pauses the show timer and any preview round timer and opens frmLorlelor as a modal dialog,
 * placed and sized from the stored settings row. When that dialog closes it reloads the winner
 * group and restarts the timers. The shared currentWindow value decides which docked control is
 * cast and whether the document group must be emptied first.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.NavBar;
using HouseData;
using HouseGroupData;
using PipelineData;
using RollModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
namespace Lorlelor
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Forwards the delete to the control in the first docked panel, cast to the group control
        /// that matches currentWindow; for any other window value nothing happens.
        /// </summary>
        private void DeleteRowClick(object sender, ItemClickEventArgs e)
        {
            if (this.currentWindow == ActiveWindow.Customer)
            { 
                ucCustomerGroup grp = (ucCustomerGroup)((DocumentPanel)this.dgMain.Items.ElementAt(0)).Control;
                grp.DoDeleteRow();
            }
            if (this.currentWindow == ActiveWindow.House)
            {
                ucHouseGroup grp = (ucHouseGroup)((DocumentPanel)this.dgMain.Items.ElementAt(0)).Control;
                grp.DoDeleteRow();
            }
        }
        private void AddHouseGroupClick(object sender, ItemClickEventArgs e)
        {
            int intGid = 0;
            HouseGroupRepository grp = new HouseGroupRepository();
            // The new group id is the highest stored group id plus one, e.g. 7 becomes 8; the
            // reader is closed before saving.
            intGid = grp.QueryMaxId();

            grp.CloseReader();
            intGid += 1;
            grp.SetIsNew(true);
            grp.HouseGroupID = intGid;
            grp.KeyColumn = 0;
            grp.HouseGroupName = "新貨樓";
            grp.Save();

            // The item's Tag holds the new group id, which DeleteHouseGroupClick casts back to int
            // to choose the rows to delete.
            NavBarItem item = new NavBarItem()
            {
                Content = "新貨樓",
                Tag = intGid,
                ImageSource = new BitmapImage(new Uri("/Images/Images/Releaser_Group2.png", UriKind.Relative))
            };
            this.navGroupHouse.Items.Add(item);
        }

        private void DeleteHouseGroupClick(object sender, ItemClickEventArgs e)
        {
            // Pending edits are settled before the confirmation, so they are handled even when the
            // user answers No.
            this.ConfirmSaveChanges();
            if (MessageBox.Show("確定要刪除！！", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                HouseGroupRepository houseGroupRepository = new HouseGroupRepository();
                // The id comes from the Tag set when the nav item was added; the group record and
                // that group's houses are both deleted by it.
                int GrpId = (int)this.navGroupHouse.SelectedItem.Tag;
                houseGroupRepository.DeleteById(GrpId);

                HouseDataAccess houseDataAccess = new HouseDataAccess();
                houseDataAccess.DeleteHouse(GrpId);
                this.navGroupHouse.Items.Remove(this.navGroupHouse.SelectedItem);
                // After removal the first remaining group is selected; with none left, no view
                // counts as active.
                if (this.navGroupHouse.Items.Count > 0)
                {
                    this.navGroupHouse.SelectedItemIndex = 0;
                }
                else
                    this.currentWindow = ActiveWindow.None;
            }
        }

        private void StartLorlelorClick(object sender, ItemClickEventArgs e)
        {
            // For a hire license the stored group count is compared with the allowed count; when
            // the condition holds, a message is shown, the start button is disabled and the
            // handler returns before anything else runs.
            if (App.License() == LicenseType.Hire)
            {
                int db_cnt = License.Status.GetHouseGroupCount();
                int allow_cnt = License.Status.GetAllowHouseGroupCount();
                if (allow_cnt > db_cnt || allow_cnt == 0)
                {
                    System.Windows.MessageBox.Show("授權貨樓數量已達到上限，不能再開新貨樓。", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                    this.bLorlelorStart.IsEnabled = false;
                    return;
                }
            }
            

            this.ConfirmSaveChanges();
            // Reset here so that only the choice made in frmContinue during this call is passed on
            // to frmLorlelor.
            this.mblnContinue = false;

            // Status 1 stops with a message. Status 2 opens frmContinue, and closing it without a
            // true result ends the handler. Any other status goes straight on to the draw.
            if (this.GetSceneDataStatus() == 1)
            {
                System.Windows.MessageBox.Show("此貨樓沒有發售資料檔。", App.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (this.GetSceneDataStatus() == 2)
            {
                frmContinue f1 = new frmContinue() { Owner = this };
                if (f1.ShowDialog() != true) return;
                // If mblnContinue is still false after the dialog, the earlier winners are cleared
                // before the new draw.
                if (this.mblnContinue == false)
                {
                    // ClearWinners returns the result of InitializeSceneTables; -1, a failed
                    // drop, stops the draw.
                    if (this.ClearWinners() != 0)
                    {
                        System.Windows.MessageBox.Show("此次期別已開過儀，假如沿用貸號之前的開儀，須點選上方[刪凍結檔]。", App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                }
            }

            // Panels are removed from the last index down, so each RemoveAt leaves the indexes
            // still to be visited valid.
            if(this.currentWindow == ActiveWindow.Winner)
            {
                for (int i = this.dgMain.Items.Count - 1; i >= 0; i--)
                    this.dgMain.Items.RemoveAt(i);
                this.currentWindow = ActiveWindow.None;  
            }
            // The timers paused here are restarted after the modal draw window closes.
            if(this.ShowTimer != null)
                this.ShowTimer.Stop();
            // In the scene view, the preview's round winner control is found by name and its timer
            // is stopped only if the lookup returns that type.
            if (currentWindow == ActiveWindow.Scene)
            {
                ucRoundWinnerShow grp = (ucRoundWinnerShow)((DocumentPanel)this.dgMain.Items.ElementAt(4)).Control;

                object value = this.cvPreview.FindName("ucRoundWinner");
                if (value is ucRoundWinner)
                    (value as ucRoundWinner).DoStopTimer();
            }
            
            frmLorlelor f = new frmLorlelor()
            {
                Owner = this,
                mblnContinue = this.mblnContinue
            };
            // The draw window takes its position and size from the first settings row, and its
            // canvas is sized to match. The reader is closed once the values and the roll speed
            // have been copied.
            SettingsRecord settings = new SettingsRecord();
            settings.OpenReader();
            settings.ReadNextRow();
            f.Left = settings.BackLeft;
            f.Top = settings.BackTop;
            f.Width = settings.BackWidth;
            f.Height = settings.BackHeight;
            f.cvLorlelor.Width = settings.BackWidth;
            f.cvLorlelor.Height = settings.BackHeight;

            f.mintRollSpeed = this.rollSpeed;
            settings.CloseReader();
            settings = null;

            // Deleting results stays disabled while the draw window is open and is re-enabled
            // after ShowDialog returns.
            this.bLorlelorResultDelete.IsEnabled = false;

            f.ShowDialog();

            // Reloads the winner list so it shows the results of the draw that just finished.
            LoadWinnerGroup();
            if (this.ShowTimer != null)
                this.ShowTimer.Start();
            if (this.currentWindow == ActiveWindow.Scene)
            {
                ucRoundWinnerShow grp = (ucRoundWinnerShow)((DocumentPanel)this.dgMain.Items.ElementAt(4)).Control;

                object value = this.cvPreview.FindName("ucRoundWinner");
                if (value is ucRoundWinner)
                    (value as ucRoundWinner).DoStartTimer();
            }

            this.bLorlelorResultDelete.IsEnabled = true;
        }

        /// <summary>
        /// Closes any winner view, reinitialises the scene tables and runs the pipeline cleanup.
        /// Returns the result of InitializeSceneTables: 0 on success, -1 on a SQLite error.
        /// </summary>
        int ClearWinners()
        {
            if (this.currentWindow == ActiveWindow.Winner)
            {
                for (int i = this.dgMain.Items.Count - 1; i >= 0; i--)
                    this.dgMain.Items.RemoveAt(i);
                this.currentWindow = ActiveWindow.None;
            }

            // The pipeline cleanup runs and the winner nav list is cleared whatever
            // InitializeSceneTables returned; only the returned value reports a failure.
            int result = InitializeSceneTables();
            PipelineRecord pipeline = new PipelineRecord();
            pipeline.RunCleanupCommand();
            this.navGroupWinner.Items.Clear();

            return result;
        }

        /// <summary>
        /// Unlike StartLorlelorClick, this handler ignores the result of ClearWinners.
        /// </summary>
        private void ConfirmClearWinners(object sender, ItemClickEventArgs e)
        {
            if (MessageBox.Show("確定要刪除！！此貨樓期別的資料", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                ClearWinners();
            }
        }
    }
}
