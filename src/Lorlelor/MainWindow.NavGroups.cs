/*
 * Fills the main window's navigation groups from stored records, and handles adding, deleting and
 * reordering scenes and opening a scene's editing panels. Each Load method clears one group and
 * rebuilds it from a record reader, putting a record's name in the item's Content and its ID in
 * Tag, which the delete handlers later cast back. Scenes live in two stores, Draws.DrawScene and
 * DisplayModels.SceneRecord, and the add, delete and move handlers write both with the same ID and
 * 1-based order before calling LoadShowGroup. The code treats scene nav index i as order i+1.
 * OpenSceneDocuments builds five locked panels in dgMain, loads each editor for one scene, and
 * only then subscribes the change handlers.
 */
namespace Lorlelor
{
    public partial class MainWindow
    {
        /// <summary>
        /// Rebuilds the data block group from scratch: existing items are cleared first so a
        /// repeated call does not duplicate entries, then one item is added per record read. With
        /// no records the group is left empty.
        /// </summary>
        private void LoadDataBlockGroup()
        {
            navGroupDataBlock.Items.Clear();
            // The DataBlock works as a cursor: DataBlockName and DataBlockID describe the current
            // record only after ReadRecord has returned true and before the next call.
            DataBlockStore.DataBlock mclsParameterDataBlock = new DataBlockStore.DataBlock();
            mclsParameterDataBlock.OpenReader();
            while (mclsParameterDataBlock.ReadRecord())
            {
                DevExpress.Xpf.NavBar.NavBarItem navItem = new DevExpress.Xpf.NavBar.NavBarItem();
                navItem.Content = mclsParameterDataBlock.DataBlockName;
                navItem.Tag = mclsParameterDataBlock.DataBlockID;
                // The icon path comes from the string table and is built as a relative URI, so it
                // resolves against the application's base; every item gets a new BitmapImage from
                // the same string.
                navItem.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(83036), System.UriKind.Relative));
                navGroupDataBlock.Items.Add(navItem);
            }

            // The reader opened above is released once ReadRecord returns false and the loop ends.
            mclsParameterDataBlock.CloseReader();
        }

        /// <summary>
        /// Same rebuild pattern for customer groups, read with OpenAllReader and ReadNext; the
        /// CustomerGroupID stored in Tag here is what DeleteCustomerGroup casts back to an int.
        /// </summary>
        private void LoadCustomerGroup()
        {
            navGroupCustomer.Items.Clear();
            CustomerData.CustomerGroup mclsParameterCustomerGroup = new CustomerData.CustomerGroup();
            mclsParameterCustomerGroup.OpenAllReader();
            while (mclsParameterCustomerGroup.ReadNext())
            {
                DevExpress.Xpf.NavBar.NavBarItem navItem = new DevExpress.Xpf.NavBar.NavBarItem();
                navItem.Content = mclsParameterCustomerGroup.CustomerGroupName;
                navItem.Tag = mclsParameterCustomerGroup.CustomerGroupID;
                navItem.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(82448), System.UriKind.Relative));
                navGroupCustomer.Items.Add(navItem);
            }

            mclsParameterCustomerGroup.CloseReader();
        }

        /// <summary>
        /// Same rebuild pattern for house groups: records are read after LoadAll, stepped with
        /// ReadNext and released with CloseReader.
        /// </summary>
        private void LoadHouseGroup()
        {
            navGroupHouse.Items.Clear();
            HouseGroupData.HouseGroupRepository mclsParameterHouseGroup = new HouseGroupData.HouseGroupRepository();
            mclsParameterHouseGroup.LoadAll();
            while (mclsParameterHouseGroup.ReadNext())
            {
                DevExpress.Xpf.NavBar.NavBarItem navItem = new DevExpress.Xpf.NavBar.NavBarItem();
                navItem.Content = mclsParameterHouseGroup.HouseGroupName;
                navItem.Tag = mclsParameterHouseGroup.HouseGroupID;
                navItem.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(83114), System.UriKind.Relative));
                navGroupHouse.Items.Add(navItem);
            }

            mclsParameterHouseGroup.CloseReader();
        }

        /// <summary>
        /// Same rebuild pattern for rule groups; the record variable is also set to null once its
        /// reader is closed.
        /// </summary>
        private void LoadRuleGroup()
        {
            navGroupRule.Items.Clear();
            RuleConfig.RuleGroup mclsParameterRuleGroup = new RuleConfig.RuleGroup();
            mclsParameterRuleGroup.OpenAllReader();
            while (mclsParameterRuleGroup.ReadNext())
            {
                DevExpress.Xpf.NavBar.NavBarItem navItem = new DevExpress.Xpf.NavBar.NavBarItem();
                navItem.Content = mclsParameterRuleGroup.RuleGroupName;
                navItem.Tag = mclsParameterRuleGroup.RuleGroupID;
                navItem.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(83192), System.UriKind.Relative));
                navGroupRule.Items.Add(navItem);
            }

            mclsParameterRuleGroup.CloseReader();
            mclsParameterRuleGroup = null;
        }

        /// <summary>
        /// Same rebuild pattern for print templates, except that the name and ID of each record
        /// come from the GetLayoutName and GetLayoutId methods rather than properties.
        /// </summary>
        private void LoadPrintTemplateGroup()
        {
            navGroupPrintTemplate.Items.Clear();
            PrintSettings.ReportLayout mclsParameterPrintTemplate = new PrintSettings.ReportLayout();
            mclsParameterPrintTemplate.OpenAllReader();
            while (mclsParameterPrintTemplate.ReadNext())
            {
                DevExpress.Xpf.NavBar.NavBarItem navItem = new DevExpress.Xpf.NavBar.NavBarItem();
                navItem.Content = mclsParameterPrintTemplate.GetLayoutName();
                navItem.Tag = mclsParameterPrintTemplate.GetLayoutId();
                navItem.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(83268), System.UriKind.Relative));
                navGroupPrintTemplate.Items.Add(navItem);
            }

            mclsParameterPrintTemplate.CloseReader();
        }

        /// <summary>
        /// Creates a scene in both stores and appends it to the scene group. The steps run in
        /// order: compute the ID, save the DrawScene, save the SceneRecord with the same ID and
        /// order, add the nav item, then refresh the show group.
        /// </summary>
        private void AddScene(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Starting at 0 means an empty store yields ID 1; with stored IDs 3, 7 and 5 the loop
            // leaves 7 and the increment below gives 8.
            int newSceneID = 0;

            Draws.DrawScene mclsParameterScene = new Draws.DrawScene();
            // The new ID is the highest stored scene ID plus one, so an ID freed by a delete is
            // never handed out again. The IDs are read through a second record, so that the
            // fields of the new scene keep their defaults.
            Draws.DrawScene mclsParameterSceneIds = new Draws.DrawScene();
            mclsParameterSceneIds.OpenReader();
            while (mclsParameterSceneIds.LoadScene()) newSceneID = System.Math.Max(newSceneID, mclsParameterSceneIds.SceneID);

            mclsParameterSceneIds.CloseReader();
            newSceneID++;

            mclsParameterScene.SetIsNewRecord(true);
            mclsParameterScene.SceneID = newSceneID;
            // The order is the number of scene items listed before the new one is added, plus one,
            // so with four scenes listed the new scene gets order 5 and will sit at nav index 4,
            // keeping index i matched to order i+1.
            mclsParameterScene.SceneOrder = navGroupScene.Items.Count + 1;
            mclsParameterScene.SceneName = Localization2.StringTable.GetString(83346);
            mclsParameterScene.BackColor = Localization2.StringTable.GetString(83358);
            mclsParameterScene.SceneOrder = navGroupScene.Items.Count + 1;
            // A new scene starts with one winner and one draw; the draw sound, roll sound and
            // background music IDs are 0, with the roll sound and background music set to loop and
            // the draw sound not looping.
            mclsParameterScene.TotalWinners = 1;
            mclsParameterScene.DrawQuantity = 1;
            mclsParameterScene.DrawSoundID = 0;
            mclsParameterScene.DrawSoundLoop = false;
            mclsParameterScene.RollSoundID = 0;
            mclsParameterScene.RollSoundLoop = true;
            mclsParameterScene.BackMusicID = 0;
            mclsParameterScene.BackMusicLoop = true;
            mclsParameterScene.SaveScene();

            // The display record gets the same ID, order, name and background colour string as the
            // DrawScene, so DeleteScene and the move handlers can find it by that ID and renumber
            // both stores by the same order values.
            DisplayModels.SceneRecord mclsParameterSceneText = new DisplayModels.SceneRecord();
            mclsParameterSceneText.SetIsNew(true);
            mclsParameterSceneText.SceneID = newSceneID;
            mclsParameterSceneText.SceneOrder = navGroupScene.Items.Count + 1;
            mclsParameterSceneText.SceneName = Localization2.StringTable.GetString(83346);
            mclsParameterSceneText.BackMusicLoop = true;
            mclsParameterSceneText.BackColor = Localization2.StringTable.GetString(83358);
            mclsParameterSceneText.ShowAreaLeft = 0;
            mclsParameterSceneText.ShowAreaTop = 0;
            // The show area starts at the top-left corner with zero width and the preview canvas
            // height truncated to an int; ShowSpeed starts at 50.
            mclsParameterSceneText.ShowAreaHeight = (int)cvPreview.Height;
            mclsParameterSceneText.ShowAreaWidth = 0;
            mclsParameterSceneText.ShowSpeed = 50;
            mclsParameterSceneText.SaveScene();

            // The nav text reuses the default name string and Tag holds the new ID, which
            // DeleteScene later casts back to an int to find the records.
            DevExpress.Xpf.NavBar.NavBarItem navItem = new DevExpress.Xpf.NavBar.NavBarItem();
            navItem.Content = Localization2.StringTable.GetString(83346);
            navItem.Tag = newSceneID;
            navItem.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(82782), System.UriKind.Relative));
            navGroupScene.Items.Add(navItem);

            // The show group is refreshed last, after both records are saved and the nav item is
            // in place.
            LoadShowGroup();
        }

        /// <summary>
        /// ConfirmSaveChanges runs before the question is asked, so it runs even when the user then
        /// answers No and nothing is deleted.
        /// </summary>
        private void DeleteCustomerGroup(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ConfirmSaveChanges();

            if (System.Windows.MessageBox.Show(Localization2.StringTable.GetString(83380), App.Title, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                // 删除会员分类
                // 删除大组
                CustomerData.CustomerGroup mclsParameterCustomerGroup = new CustomerData.CustomerGroup();
                // The cast reads the ID that LoadCustomerGroup stored in the Tag of the selected
                // item; the same ID is used for both deletes below.
                int customerGroupID = (int)navGroupCustomer.SelectedItem.Tag;
                mclsParameterCustomerGroup.DeleteById(customerGroupID);

                // 删除大组自动增加的子组
                DataAccess.CustomerTable mclsParameterCustomerType = new DataAccess.CustomerTable();
                // After the group record, rows in the customer table are deleted by the same group
                // ID.
                mclsParameterCustomerType.DeleteCustomer(customerGroupID);

                // 删除导航
                navGroupCustomer.Items.Remove(navGroupCustomer.SelectedItem);
                // When groups remain the first one is selected; when the group is empty
                // currentWindow falls back to None.
                if (navGroupCustomer.Items.Count > 0)
                {
                    navGroupCustomer.SelectedItemIndex = 0;
                }
                else
                {
                    currentWindow = ActiveWindow.None;
                }
            }
        }

        /// <summary>
        /// Removes the selected scene from the DrawScene store and the nav group, closes the gap in
        /// the order numbers, then does the same in the display store and refreshes the show group.
        /// </summary>
        private void DeleteScene(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (System.Windows.MessageBox.Show(Localization2.StringTable.GetString(83466), App.Title, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                // 删除方案
                Draws.DrawScene mclsParameterSceneDelete = new Draws.DrawScene();
                int deleteSceneID = (int)navGroupScene.SelectedItem.Tag;
                // The order must be read before the item is removed, because the removal and the
                // reselection below change SelectedItemIndex; with index 1 selected the deleted
                // order is 2.
                int deleteSceneOrder = navGroupScene.SelectedItemIndex + 1;

                mclsParameterSceneDelete.DeleteSceneRows(deleteSceneID);

                // 删除导航
                navGroupScene.Items.Remove(navGroupScene.SelectedItem);
                // After the removal the first remaining scene is selected, or currentWindow
                // becomes None when no scene is left.
                if (navGroupScene.Items.Count > 0)
                {
                    navGroupScene.SelectedItemIndex = 0;
                }
                else
                {
                    currentWindow = ActiveWindow.None;
                }

                // 重排方案，NO需要往前移
                System.Data.DataTable mclsParameterSceneDeleteTable = mclsParameterSceneDelete.GetSceneTable();
                // The deleted scene's rows are already gone, so only the remaining rows are
                // shifted: each order above the deleted one drops by one, and deleting order 2
                // from 1 to 4 turns 3 and 4 into 2 and 3. The order is read from a column whose
                // name comes from the string table and is parsed as text into an int.
                for (int i = 0; i < mclsParameterSceneDeleteTable.Rows.Count; i++)
                {
                    if (int.Parse(mclsParameterSceneDeleteTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) > deleteSceneOrder)
                    {
                        mclsParameterSceneDeleteTable.Rows[i][Localization2.StringTable.GetString(37742)] = int.Parse(mclsParameterSceneDeleteTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) - 1;
                    }
                }
                // The whole renumbered table is written back in one call.
                mclsParameterSceneDelete.SaveSceneTable(mclsParameterSceneDeleteTable);
                mclsParameterSceneDelete = null;

                // 删除对应的文字滚动
                DisplayModels.SceneRecord mclsParameterTextDelete = new DisplayModels.SceneRecord();

                // Finds the display record tied to the deleted scene. DeleteScene runs only when
                // such a record exists, so a scene without one skips straight to renumbering.
                mclsParameterTextDelete.QueryScenesByGameId(deleteSceneID);
                if (mclsParameterTextDelete.LoadFromReader())
                {
                    int deleteTextID = mclsParameterTextDelete.ShowSceneID;

                    mclsParameterTextDelete.DeleteScene(deleteTextID);
                }

                #region 重拍滚动内数字

                // The reader opened by QueryScenesByGameId is closed before the full table is loaded,
                // whether or not a record was found.
                mclsParameterTextDelete.CloseReader();
                // The display store gets the same shift with the same deleteSceneOrder, so the
                // order values in both stores stay equal for each scene.
                mclsParameterSceneDeleteTable = mclsParameterTextDelete.LoadAllScenesTable();
                for (int i = 0; i < mclsParameterSceneDeleteTable.Rows.Count; i++)
                {
                    if (int.Parse(mclsParameterSceneDeleteTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) > deleteSceneOrder)
                    {
                        mclsParameterSceneDeleteTable.Rows[i][Localization2.StringTable.GetString(37742)] = int.Parse(mclsParameterSceneDeleteTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) - 1;
                    }
                }
                mclsParameterTextDelete.SaveSceneTable(mclsParameterSceneDeleteTable);
                #endregion

                mclsParameterTextDelete = null;

                // The show group is refreshed only after both stores are renumbered.
                LoadShowGroup();
            }
        }

        /// <summary>
        /// Swaps the selected scene with the one above it in the nav group and in both stores. The
        /// oldIndex &gt; 0 test rules out both the first item and no selection, which gives an
        /// index of -1.
        /// </summary>
        private void MoveSceneUp(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            int oldIndex = navGroupScene.SelectedItemIndex;

            if (oldIndex > 0)
            {
                // 此操作会触发导航栏的SelectChange和方案界面重载
                navGroupScene.Items.Move(oldIndex, oldIndex - 1);

                // 让导航栏回到刚才操作的位置
                navGroupScene.SelectedItemIndex = oldIndex - 1;

                // 交换两个的方案排序
                Draws.DrawScene mclsParameterSceneChangeOrder = new Draws.DrawScene();
                // With index i matching order i+1, moving from index 2 to 1 swaps orders 3 and 2:
                // the row with order 3 gets 2 and the row with order 2 gets 3. The else-if keeps a
                // row changed by the first branch from being tested and flipped back in the same
                // pass.
                System.Data.DataTable mclsParameterSceneChangeOrderTable = mclsParameterSceneChangeOrder.GetSceneTable();

                for (int i = 0; i < mclsParameterSceneChangeOrderTable.Rows.Count; i++)
                {
                    if (int.Parse(mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) == oldIndex + 1)
                    {
                        mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)] = oldIndex;
                    }
                    else if (int.Parse(mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) == oldIndex)
                    {
                        mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)] = oldIndex + 1;
                    }
                }
                // The swapped table is saved before the display store is loaded, so each store is
                // read and written on its own.
                mclsParameterSceneChangeOrder.SaveSceneTable(mclsParameterSceneChangeOrderTable);
                mclsParameterSceneChangeOrder = null;

                // 交换两个的滚动展示方案排序
                DisplayModels.SceneRecord mclsParameterSceneTextChangeOrder = new DisplayModels.SceneRecord();
                // The display store gets the same swap of orders oldIndex+1 and oldIndex, keeping
                // it matched to the DrawScene store.
                mclsParameterSceneChangeOrderTable = mclsParameterSceneTextChangeOrder.LoadAllScenesTable();

                for (int i = 0; i < mclsParameterSceneChangeOrderTable.Rows.Count; i++)
                {
                    if (int.Parse(mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) == oldIndex + 1)
                    {
                        mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)] = oldIndex;
                    }
                    else if (int.Parse(mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) == oldIndex)
                    {
                        mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)] = oldIndex + 1;
                    }
                }
                mclsParameterSceneTextChangeOrder.SaveSceneTable(mclsParameterSceneChangeOrderTable);
                mclsParameterSceneTextChangeOrder = null;

                // After the refresh, the first panel in dgMain is cast to the ucScene host that
                // OpenSceneDocuments adds first, and its order box is set to oldIndex, which is
                // the new 1-based order: moving from index 2 shows 2. The move above comes before
                // either save, so the box is set here directly; the chain of casts throws if the
                // first panel holds anything else.
                LoadShowGroup();

                ((ucScene)((DevExpress.Xpf.Docking.LayoutPanel)((DevExpress.Xpf.Docking.DocumentPanel)System.Linq.Enumerable.ElementAt<DevExpress.Xpf.Docking.BaseLayoutItem>(((DevExpress.Xpf.Docking.LayoutGroup)dgMain).Items, 0))).Control).txtSceneOrder.Text = oldIndex.ToString();
            }
        }

        private void MoveSceneDown(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Mirror of MoveSceneUp, swapping the selected scene with the one below it.
            int oldIndex = navGroupScene.SelectedItemIndex;

            // Moving down is allowed only when a scene is selected and one exists below it, so
            // the last item cannot move.
            if (oldIndex >= 0 && oldIndex + 1 < navGroupScene.Items.Count)
            {
                // 此操作会触发导航栏的SelectChange和方案界面重载
                navGroupScene.Items.Move(oldIndex, oldIndex + 1);

                // 让导航栏回到刚才操作的位置
                navGroupScene.SelectedItemIndex = oldIndex + 1;

                // 交换两个的方案排序
                Draws.DrawScene mclsParameterSceneChangeOrder = new Draws.DrawScene();
                // Moving from index 1 to 2 swaps orders 2 and 3: the row with order 2 gets 3 and
                // the row with order 3 gets 2, with the else-if keeping a changed row from being
                // flipped back.
                System.Data.DataTable mclsParameterSceneChangeOrderTable = mclsParameterSceneChangeOrder.GetSceneTable();

                for (int i = 0; i < mclsParameterSceneChangeOrderTable.Rows.Count; i++)
                {
                    if (int.Parse(mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) == oldIndex + 1)
                    {
                        mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)] = oldIndex + 2;
                    }
                    else if (int.Parse(mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) == oldIndex + 2)
                    {
                        mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)] = oldIndex + 1;
                    }
                }
                // The DrawScene table is saved before the display table is loaded and swapped the
                // same way.
                mclsParameterSceneChangeOrder.SaveSceneTable(mclsParameterSceneChangeOrderTable);
                mclsParameterSceneChangeOrder = null;

                // 交换两个的滚动展示方案排序
                DisplayModels.SceneRecord mclsParameterSceneTextChangeOrder = new DisplayModels.SceneRecord();
                // The display store gets the same swap of orders oldIndex+1 and oldIndex+2, so
                // both stores keep equal order values.
                mclsParameterSceneChangeOrderTable = mclsParameterSceneTextChangeOrder.LoadAllScenesTable();

                for (int i = 0; i < mclsParameterSceneChangeOrderTable.Rows.Count; i++)
                {
                    if (int.Parse(mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) == oldIndex + 1)
                    {
                        mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)] = oldIndex + 2;
                    }
                    else if (int.Parse(mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)].ToString()) == oldIndex + 2)
                    {
                        mclsParameterSceneChangeOrderTable.Rows[i][Localization2.StringTable.GetString(37742)] = oldIndex + 1;
                    }
                }
                mclsParameterSceneTextChangeOrder.SaveSceneTable(mclsParameterSceneChangeOrderTable);
                mclsParameterSceneTextChangeOrder = null;

                // After the refresh the order box of the first panel is set to oldIndex+2, the new
                // 1-based order: moving from index 1 shows 3.
                LoadShowGroup();

                ((ucScene)((DevExpress.Xpf.Docking.LayoutPanel)((DevExpress.Xpf.Docking.DocumentPanel)System.Linq.Enumerable.ElementAt<DevExpress.Xpf.Docking.BaseLayoutItem>(((DevExpress.Xpf.Docking.LayoutGroup)dgMain).Items, 0))).Control).txtSceneOrder.Text = (oldIndex + 2).ToString();
            }
        }

        private void OpenSceneDocuments(int sceneID)
        {
            // Import and export are switched off while a scene is open, and the wait cursor stays
            // until the end of this method.
            bsToolsImportData.IsEnabled = false;
            bsToolsExportData.IsEnabled = false;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            // 添加方案参数项
            DevExpress.Xpf.Docking.DocumentPanel layoutsceneOption = new DevExpress.Xpf.Docking.DocumentPanel();
            // Each panel is added to dgMain before it is set up, and the order of the Add calls
            // fixes the panel order; this first one holds the ucScene that the move handlers reach
            // at index 0.
            dgMain.Items.Add(layoutsceneOption);
            // Close, float, move, drag, hide and the context menu are all turned off, so the user
            // cannot close or rearrange the five panels.
            layoutsceneOption.ShowCloseButton = false;
            layoutsceneOption.Caption = Localization2.StringTable.GetString(83494);
            layoutsceneOption.AllowFloat = false;
            layoutsceneOption.AllowMove = false;
            layoutsceneOption.AllowDrag = false;
            layoutsceneOption.AllowHide = false;
            layoutsceneOption.AllowContextMenu = false;
            layoutsceneOption.AllowClose = false;
            // Unlike the nav icons, these URIs are built without UriKind, so each string must
            // parse as an absolute URI or the constructor throws.
            layoutsceneOption.CaptionImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(83502)));

            // 添加流动参数项
            DevExpress.Xpf.Docking.DocumentPanel layoutsceneDataBlock = new DevExpress.Xpf.Docking.DocumentPanel();
            // The data block panel is added second, so it sits after the scene options and before
            // the text panel.
            dgMain.Items.Add(layoutsceneDataBlock);
            layoutsceneDataBlock.ShowCloseButton = false;
            layoutsceneDataBlock.Caption = Localization2.StringTable.GetString(83624);
            layoutsceneDataBlock.AllowFloat = false;
            layoutsceneDataBlock.AllowMove = false;
            layoutsceneDataBlock.AllowDrag = false;
            layoutsceneDataBlock.AllowHide = false;
            layoutsceneDataBlock.AllowContextMenu = false;
            layoutsceneDataBlock.AllowClose = false;
            layoutsceneDataBlock.CaptionImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(83638)));

            // 添加滚动布局参数项
            DevExpress.Xpf.Docking.DocumentPanel layoutscrollText = new DevExpress.Xpf.Docking.DocumentPanel();
            dgMain.Items.Add(layoutscrollText);
            layoutscrollText.ShowCloseButton = false;
            layoutscrollText.Caption = Localization2.StringTable.GetString(83760);
            layoutscrollText.AllowFloat = false;
            layoutscrollText.AllowMove = false;
            layoutscrollText.AllowDrag = false;
            layoutscrollText.AllowHide = false;
            layoutscrollText.AllowContextMenu = false;
            layoutscrollText.AllowClose = false;
            layoutscrollText.CaptionImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(83772)));

            // 添加流动布局形状
            DevExpress.Xpf.Docking.DocumentPanel layoutsceneShape = new DevExpress.Xpf.Docking.DocumentPanel();
            dgMain.Items.Add(layoutsceneShape);
            layoutsceneShape.ShowCloseButton = false;
            layoutsceneShape.Caption = Localization2.StringTable.GetString(83892);
            layoutsceneShape.AllowFloat = false;
            layoutsceneShape.AllowMove = false;
            layoutsceneShape.AllowDrag = false;
            layoutsceneShape.AllowHide = false;
            layoutsceneShape.AllowContextMenu = false;
            layoutsceneShape.AllowClose = false;
            layoutsceneShape.CaptionImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(83904)));

            // 添加轮巡展示布局参数项
            DevExpress.Xpf.Docking.DocumentPanel layoutroundScene = new DevExpress.Xpf.Docking.DocumentPanel();
            dgMain.Items.Add(layoutroundScene);
            layoutroundScene.ShowCloseButton = false;
            layoutroundScene.Caption = Localization2.StringTable.GetString(84026);
            layoutroundScene.AllowFloat = false;
            layoutroundScene.AllowMove = false;
            layoutroundScene.AllowDrag = false;
            layoutroundScene.AllowHide = false;
            layoutroundScene.AllowContextMenu = false;
            layoutroundScene.AllowClose = false;
            layoutroundScene.CaptionImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Localization2.StringTable.GetString(84038)));

            // 添加内容
            ucScene userControlSceneOption = new ucScene();
            // Each editor is placed into its panel and then loads its data for the same sceneID.
            layoutsceneOption.Content = userControlSceneOption;
            userControlSceneOption.DoGetScene(sceneID);
            // The caption from the string table is replaced by the scene name as the loaded
            // control shows it.
            layoutsceneOption.Caption = userControlSceneOption.txtSceneName.Text;

            ucSceneText userControlSceneText = new ucSceneText();
            layoutscrollText.Content = userControlSceneText;
            userControlSceneText.DoGetSceneText(sceneID);

            ucSceneDataBlock userControlSceneDataBlock = new ucSceneDataBlock();
            layoutsceneDataBlock.Content = userControlSceneDataBlock;
            userControlSceneDataBlock.DoGetSceneDataBlocks(sceneID);

            ucSceneShape userControlSceneShape = new ucSceneShape();
            layoutsceneShape.Content = userControlSceneShape;
            userControlSceneShape.DoGetSceneShape(sceneID);

            ucRoundWinnerShow userControlRoundWinnerShow = new ucRoundWinnerShow();
            layoutroundScene.Content = userControlRoundWinnerShow;
            userControlRoundWinnerShow.DoGetRoundWinnerShow(sceneID);

            // The preview is rendered after all five editors have loaded their data for the scene.
            RenderScenePreview(sceneID);

            // The handlers are attached only after every editor has loaded, so a DataChanged
            // raised during loading does not reach them.
            userControlSceneOption.DataChanged += new System.Windows.RoutedEventHandler(OnSceneChanged);
            userControlSceneDataBlock.DataChanged += new System.Windows.RoutedEventHandler(OnSceneDataBlockChanged);
            userControlSceneShape.DataChanged += new System.Windows.RoutedEventHandler(OnSceneShapeChanged);
            userControlSceneText.DataChanged += new System.Windows.RoutedEventHandler(OnSceneTextChanged);
            userControlRoundWinnerShow.DataChanged += new System.Windows.RoutedEventHandler(OnRoundWinnerShowChanged);

            // 切换主配置页
            currentWindow = ActiveWindow.Scene;
            // Setting OverrideCursor to null hands the cursor back to the normal per-element
            // cursors.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Marks the open scene as having unsaved edits whenever the winner show editor raises
        /// DataChanged.
        /// </summary>
        private void OnRoundWinnerShowChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }

        /// <summary>
        /// Marks the open scene as having unsaved edits whenever the scrolling text editor raises
        /// DataChanged.
        /// </summary>
        private void OnSceneTextChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }
    }
}
