/*
 * Manages the main window's docked workspace. Choosing a left navigation item clears every dock
 * panel and stops any running show preview, then stores the item's Tag as the matching ID and
 * opens that page. Saving checks the licence, calls the Save method that matches currentWindow,
 * and clears mblnDataChanged. The file also draws the horizontal and vertical rulers, and builds
 * scene and show previews by layering drawings taken from dock panels at fixed positions into
 * imgPreview. It adds, resets or removes the round-winner control registered on cvPreview under a
 * string-table name. Dock panels are cast by index, so each method depends on the layout of the
 * page that is currently open.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.NavBar;
using Display.Settings.Storage;
using DisplayModels;
using Draws;
using Localization2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Lorlelor
{
    public partial class MainWindow : System.Windows.Window
    {
        #region 报表
        /// <summary>
        /// 保存打印模板并更新名称
        /// </summary>
        private void SavePrintTemplate()
        {
            // PrintTemplateId holds the template ID taken from the selected nav item's Tag.
            // The template editor is expected to be the first dock item. A different layout makes
            // this cast throw InvalidCastException.
            ucPrintTemplate ucPrint = (ucPrintTemplate)((LayoutPanel)dgMain.Items.ElementAt(0)).Control;

            //保存打印模板名称
            ucPrint.DoSavePrintTemplate(PrintTemplateId);

            //修改导航栏和Tabs显示的打印模板名称
            dgMain.Items.ElementAt(0).Caption = ucPrint.txtPrintTemplateName.Text;
            // The caption of the first dock item has already been renamed and DoSavePrintTemplate
            // has already run, so only the navigation entry depends on a current selection.
            if (navGroupPrintTemplate.SelectedItem != null)
            {
                navGroupPrintTemplate.SelectedItem.Content = ucPrint.txtPrintTemplateName.Text;
            }
            else
            {
                // Reached when no print template navigation item is selected. The save above is
                // not undone, and only the navigation text stays unchanged.
                ShowOperationError();
            }
        }

        /// <summary>
        /// 提示操作错误
        /// </summary>
        private void ShowOperationError()
        {
            // The caption is App.Title and the only button is OK. The text is a fixed literal
            // rather than a StringTable lookup.
            System.Windows.MessageBox.Show("操作时发生错误.", App.Title,
                             System.Windows.MessageBoxButton.OK,
                             System.Windows.MessageBoxImage.Exclamation);
        }

        #endregion

        #region 界面操作
        /// <summary>
        /// 如果数据有修改，先保存编辑的数据
        /// </summary>
        private void ConfirmSaveChanges()
        {
            // Does nothing when no unsaved change is flagged, so the user is not asked needlessly.
            if (mblnDataChanged)
            {
                // On Yes, SaveActiveWindow is called with null arguments, which it never reads.
                // That method clears mblnDataChanged itself, except when a hire-licence check
                // returns early, in which case the flag stays set.
                if (System.Windows.MessageBox.Show(StringTable.GetString(85814), App.Title,
                                 System.Windows.MessageBoxButton.YesNo,
                                 System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                {
                    SaveActiveWindow(null, null);
                }
                else
                {
                    // 将数据变化标记修改为否
                    mblnDataChanged = false;
                }
            }
        }

        /// <summary>
        /// 切换左侧导航菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNavItemSelected(object sender, NavBarItemSelectedEventArgs e)
        {
            // 按钮操作状态
            toolBar.IsEnabled = false;

            // Runs from the last index down so that RemoveAt never shifts an item the loop has not
            // reached yet. Every item is cast to DocumentPanel, so any other panel type throws
            // InvalidCastException.
            for (int intI = dgMain.Items.Count - 1; intI >= 0; intI--)
            {
                // 防止 打印预览ucPrintPreview控件 无法关闭，虽然并没有执行Dispose方法
                ((DocumentPanel)dgMain.Items[intI]).Content = null;

                // 移除Dock的每一个Item
                dgMain.Items.RemoveAt(intI);
            }
            // ShowTimer is created only in StartShowPreview, so it is null until a show has been
            // previewed.
            if (ShowTimer != null)
            {
                ShowTimer.Stop();
            }
            // Resets the show animation counters and the cached bitmap, so the next preview starts
            // from its first frame.
            ShowTick = 0;
            ShowStep = 0;
            ShowCounter = 0;
            IsShowRunning = false;
            previewBitmap = null;
            panPreview.Visibility = Visibility.Hidden;
            // Until a page opener changes currentWindow, it is None, and SaveActiveWindow has no
            // branch for None, so no page data is saved.
            currentWindow = ActiveWindow.None;
            // 场景
            if (navGroupScene.IsActive && navGroupScene.SelectedItem != null)
            {
                // Each branch shows a modeless loading indicator owned by this window, runs the
                // page opener on the UI thread, and then closes the indicator. Tag must hold a
                // boxed int; otherwise the cast throws InvalidCastException.
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                // SceneId is stored in a field because RenderScenePreview later reads it to look
                // up the round-winner settings.
                SceneId = (int)navGroupScene.SelectedItem.Tag;
                OpenSceneDocuments(SceneId);
                frm.Close();
            }

            // 盘号
            if (navGroupDataBlock.IsActive && navGroupDataBlock.SelectedItem != null)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                DataBlockId = (int)navGroupDataBlock.SelectedItem.Tag;
                ShowDataBlocks(DataBlockId);
                frm.Close();
            }

            // 客户组
            if (navGroupCustomer.IsActive && navGroupCustomer.SelectedItem != null)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                CustomerGroupId = (int)navGroupCustomer.SelectedItem.Tag;
                ShowCustomerGroup(CustomerGroupId);
                frm.Close();
            }

            // 单位组
            if (navGroupHouse.IsActive && navGroupHouse.SelectedItem != null)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                HouseGroupId = (int)navGroupHouse.SelectedItem.Tag;
                ShowHouseGroup(HouseGroupId);
                frm.Close();
            }

            // 规则
            if (navGroupRule.IsActive && navGroupRule.SelectedItem != null)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                RuleGroupId = (int)navGroupRule.SelectedItem.Tag;
                ShowRule(RuleGroupId);
                frm.Close();
            }

            // 打印
            if (navGroupPrintTemplate.IsActive && navGroupPrintTemplate.SelectedItem != null)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                // PrintTemplateId is the ID that SavePrintTemplate later passes to
                // DoSavePrintTemplate.
                PrintTemplateId = (int)navGroupPrintTemplate.SelectedItem.Tag;
                ShowPrintTemplate(PrintTemplateId);
                frm.Close();
            }

            // 显示
            if (navGroupShow.IsActive && navGroupShow.SelectedItem != null)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                ShowSceneId = (int)navGroupShow.SelectedItem.Tag;
                ShowScene(ShowSceneId);
                frm.Close();
            }

            // 中奖
            if (navGroupWinner.IsActive && navGroupWinner.SelectedItem != null)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                // Unlike the other groups, the winner Tag is passed on directly and is not kept in
                // a field.
                ShowWinner((int)navGroupWinner.SelectedItem.Tag);
                frm.Close();
            }

            // 声音
            if (navGroupOther.IsActive && nbMusic.IsSelected)
            {
                // Items in the other group are matched by the item itself rather than by Tag,
                // because each one opens a fixed page with no ID.
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                ShowMusic();
                frm.Close();
            }
            if (navGroupOther.IsActive && nbSound.IsSelected)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                OpenSoundPage();
                frm.Close();
            }
            if (navGroupOther.IsActive && nbWindow.IsSelected)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                OpenWindowPage();
                frm.Close();
            }
            if (navGroupOther.IsActive && nbRollSpeed.IsSelected)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                OpenRollSpeedPage();
                frm.Close();
            }
            if (navGroupOther.IsActive && nbColumn.IsSelected)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                OpenColumnPage();
                frm.Close();
            }
            if (navGroupOther.IsActive && nbPipeline.IsSelected)
            {
                var frm = new frmLoadingIndicator { Owner = this };
                frm.Show();
                OpenPipelinePage();
                frm.Close();
            }

            // 按钮操作状态
            toolBar.IsEnabled = true;
        }

        /// <summary>
        /// LED色阶坐标尺
        /// </summary>
        private void DrawHorizontalRuler()
        {
            //图形
            double tickSize = 3;
            // Each tick runs from its start value down to thickness (20), so tickSize 3 gives a
            // 17-unit line, middleTickSize 10 a 10-unit line, and largeTickSize 14 a 6-unit line.
            double middleTickSize = 10;
            double largeTickSize = 14;
            double thickness = 20;

            //值
            double v;
            // One unit per step along the image width. If Width is NaN, the comparison v < Maximum
            // is false, so the loop draws no ticks.
            double Maximum = imgChiH.Width;

            Pen pen = new Pen(Brushes.Black, 1);
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                //边框
                drawingContext.DrawRectangle(System.Windows.Media.Brushes.White, new Pen(System.Windows.Media.Brushes.White, 1), new Rect(new System.Windows.Point(0, 0), new System.Windows.Point(Maximum, thickness)));
                // Traced values: v=5 gives a 6-unit tick; v=25 gives a 10-unit tick; v=50 and v=0
                // give a 17-unit tick plus a label; v=3 draws nothing because it is not a multiple
                // of 5.
                for (v = 0; v < Maximum; v += 1)
                {
                    // Order matters. Multiples of 50 are also multiples of 5 and 25, so the first
                    // two tests exclude them to let the last branch handle them.
                    if (v % 5 == 0 && v % (25) != 0)
                    {
                        //刻度
                        drawingContext.DrawLine(pen, new System.Windows.Point(v, largeTickSize), new System.Windows.Point(v, thickness));
                    }
                    else if (v % (25) == 0 && v % (50) != 0)
                    {
                        //刻度
                        drawingContext.DrawLine(pen, new System.Windows.Point(v, middleTickSize), new System.Windows.Point(v, thickness));
                    }
                    else if (v % (50) == 0)
                    {
                        //刻度
                        drawingContext.DrawLine(pen, new System.Windows.Point(v, tickSize), new System.Windows.Point(v, thickness));

                        //绘制文字
                        FormattedText fText = new FormattedText(v.ToString(), System.Globalization.CultureInfo.GetCultureInfo(StringTable.GetString(62586)), System.Windows.FlowDirection.LeftToRight, new Typeface(StringTable.GetString(62720)), 9, System.Windows.Media.Brushes.Black);
                        // The label sits 2 units right of the tick and starts at the top of the
                        // long tick. Its culture and typeface names come from the string table.
                        drawingContext.DrawText(fText, new System.Windows.Point(v + 2, tickSize));
                    }
                }
            }

            // Freezing makes the finished drawing immutable before the DrawingImage wraps it.
            drawingVisual.Drawing.Freeze();

            var dr = new DrawingImage(drawingVisual.Drawing);
            imgChiH.Source = dr;
        }

        /// <summary>
        /// LED色阶竖直坐标尺
        /// </summary>
        private void DrawVerticalRuler()
        {
            //图形
            double tickSize = 3;
            double middleTickSize = 10;
            double largeTickSize = 14;
            double thickness = 20;
            
            //值
            double v;
            // Mirrors DrawHorizontalRuler, but steps along the image height with the x and y
            // coordinates swapped.
            double Maximum = imgChiV.Height;

            Pen pen = new Pen(Brushes.Black, 1);
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                //边框
                drawingContext.DrawRectangle(System.Windows.Media.Brushes.White, new Pen(System.Windows.Media.Brushes.White, 1), new Rect(new System.Windows.Point(0, 0), new System.Windows.Point(thickness, Maximum)));
                for (v = 0; v < Maximum; v += 1)
                {
                    if (v % 5 == 0 && v % (25) != 0)
                    {
                        //刻度
                        drawingContext.DrawLine(pen, new System.Windows.Point(largeTickSize, v), new System.Windows.Point(thickness, v));
                    }
                    else if (v % (25) == 0 && v % (50) != 0)
                    {
                        //刻度
                        drawingContext.DrawLine(pen, new System.Windows.Point(middleTickSize, v), new System.Windows.Point(thickness, v));
                    }
                    else if (v % (50) == 0)
                    {
                        //刻度
                        drawingContext.DrawLine(pen, new System.Windows.Point(tickSize, v), new System.Windows.Point(thickness, v));

                        //绘制文字
                        FormattedText fText = new FormattedText(SpaceOutText(v.ToString()), System.Globalization.CultureInfo.GetCultureInfo(StringTable.GetString(62586)), System.Windows.FlowDirection.LeftToRight, new Typeface(StringTable.GetString(62720)), 9, System.Windows.Media.Brushes.Black);
                        // The label starts at x=3 and 3 units below its tick, and is passed
                        // through SpaceOutText before drawing.
                        drawingContext.DrawText(fText, new System.Windows.Point(tickSize, v + 3));
                    }
                }
            }

            drawingVisual.Drawing.Freeze();

            var dr = new DrawingImage(drawingVisual.Drawing);
            imgChiV.Source = dr;
        }

        /// <summary>
        /// LED色阶文本换行
        /// </summary>
        /// <param name="vText"></param>
        /// <returns></returns>
        private string SpaceOutText(string vText)
        {
            // Builds the result by appending the string-table separator after every character, so
            // "50" becomes '5', separator, '0', separator. Empty input returns an empty string.
            string spacedText = string.Empty;
            for (int i = 0; i < vText.Length; i++)
            {
                spacedText += vText.Substring(i, 1) + StringTable.GetString(63428);
            }
            return spacedText;
        }
        #endregion

        /// <summary>
        /// 关闭所有Tabs页
        /// </summary>
        private void ResetWorkspace()
        {
            object vntFind = null;
            ucRoundWinner objucRoundWinner = null;

            // Removes dock items from the end, the same way OnNavItemSelected does, but without
            // setting each panel's Content to null first.
            for (int intI = dgMain.Items.Count - 1; intI >= 0; intI--)
            {
                // 移除Dock的每一个Item
                dgMain.Items.RemoveAt(intI);
            }

            //清除左侧导航栏中场景列表
            for (int intI = navGroupScene.Items.Count - 1; intI >= 0; intI--)
            {
                // Six navigation groups are emptied here: scene, customer, house, data block, show
                // and winner. The rule and print template groups keep their items.
                navGroupScene.Items.RemoveAt(intI);
            }

            //清除左侧导航栏中客户组的列表
            for (int intI = navGroupCustomer.Items.Count - 1; intI >= 0; intI--)
            {
                navGroupCustomer.Items.RemoveAt(intI);
            }

            //清除左侧导航栏中单位组的列表
            for (int intI = navGroupHouse.Items.Count - 1; intI >= 0; intI--)
            {
                navGroupHouse.Items.RemoveAt(intI);
            }

            //清除左侧导航栏中盘号的列表
            for (int intI = navGroupDataBlock.Items.Count - 1; intI >= 0; intI--)
            {
                navGroupDataBlock.Items.RemoveAt(intI);
            }

            //清除左侧导航栏中显示的列表
            for (int intI = navGroupShow.Items.Count - 1; intI >= 0; intI--)
            {
                navGroupShow.Items.RemoveAt(intI);
            }

            //清除左侧导航栏中中奖的列表
            for (int intI = navGroupWinner.Items.Count - 1; intI >= 0; intI--)
            {
                navGroupWinner.Items.RemoveAt(intI);
            }

            //停止预览
            vntFind = cvPreview.FindName(StringTable.GetString(63052));
            // Unregistering the name matters because RenderScenePreview registers the same name
            // again, and WPF's RegisterName throws ArgumentException for a name that is still
            // registered.
            if (vntFind is ucRoundWinner)
            {
                objucRoundWinner = (ucRoundWinner)vntFind;
                cvPreview.UnregisterName(StringTable.GetString(63052));
                cvPreview.Children.Remove(objucRoundWinner);
            }

            currentWindow = ActiveWindow.None;
            // Leaves the other group active with no selected item (index -1), so none of its pages
            // is chosen.
            navBar.ActiveGroup = navGroupOther;
            navGroupOther.SelectedItemIndex = -1;
            mblnDataChanged = false;
        }

        #region 保存

        /// <summary>
        /// 保存当前界面的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveActiveWindow(object sender, ItemClickEventArgs e)
        {
            // The hire-licence checks apply only to LicenseType.Hire. Any early return skips every
            // save and leaves mblnDataChanged unchanged.
            if (App.License() == LicenseType.Hire)
            {
                //开始日期
                int intStartDate = License.Status.GetStartDate();
                // 到期日期
                int intExpireDate = License.Status.GetExpireDate();

                // Ensures the string is long enough for the Substring(28, 1) call below.
                if (App.ActivationLicense.Length < 30)
                {
                    return;
                }

                //是否是租赁版
                if (App.ActivationLicense.Substring(28, 1) != StringTable.GetString(62580) || App.LicenseHardwareID != License.Status.GetHardwareID(true, true, false, false) || intExpireDate == 0)
                {
                    // Reached when the character at index 28 differs from the string-table value,
                    // the stored hardware ID differs from the one computed now, or the expire date
                    // is 0.
                    return;
                }

                //是否过期
                if (intExpireDate > intStartDate)
                {
                    // A hire licence reaches the save calls only when intExpireDate is not greater
                    // than intStartDate.
                    return;
                }
            }

            // 如果是场景界面则保存场景
            if (currentWindow == ActiveWindow.Scene)
            {
                // Each check compares currentWindow with one ActiveWindow value and calls that
                // page's save method. The value None matches no branch.
                SaveScene();
            }

            // 如果是盘号界面则保存盘号
            if (currentWindow == ActiveWindow.DataBlock)
            {
                SaveDataBlock();
            }

            // 如果是客户组界面则保存客户组
            if (currentWindow == ActiveWindow.Customer)
            {
                SaveCustomerGroup();
            }

            // 如果是单位组界面则保存单位组
            if (currentWindow == ActiveWindow.House)
            {
                SaveHouseGroup();
            }

            // 如果是规则界面则保存规则
            if (currentWindow == ActiveWindow.Rule)
            {
                SaveRuleGroup();
            }

            // 如果是报表模板界面则保存报表模板
            if (currentWindow == ActiveWindow.PrintTemplate)
            {
                SavePrintTemplate();
            }

            // 如果是显示方式界面则保存显示方式
            if (currentWindow == ActiveWindow.Show)
            {
                SaveShowScene();
            }

            // 如果是音乐界面则保存音乐
            if (currentWindow == ActiveWindow.Music)
            {
                SaveMusic();
            }

            // 如果是声音界面则保存播音效果
            if (currentWindow == ActiveWindow.Sound)
            {
                SaveSound();
            }

            // 如果是停窗界面则保存停窗效果
            if (currentWindow == ActiveWindow.Window)
            {
                SaveWindow();
            }

            // 如果是滚球速度则保存滚球速度
            if (currentWindow == ActiveWindow.RollSpeed)
            {
                SaveRollSpeed();
            }

            // 如果窗列界面则保存窗列
            if (currentWindow == ActiveWindow.Column)
            {
                SaveColumn();
            }

            // 如果是通道界面则保存通道
            if (currentWindow == ActiveWindow.Pipeline)
            {
                SavePipeline();
            }

            // Runs after the dispatch even when no branch matched, for example when currentWindow
            // is None.
            mblnDataChanged = false;
        }

        #endregion

        #region 预览控制
        /// <summary>
        /// Loads the scene with intSceneID and, only if LoadScene succeeds, layers the background,
        /// shape, text and data-block drawings into imgPreview. It expects the scene page's dock
        /// layout: data block at index 1, text at 2, shape at 3 and round-winner options at 4.
        /// </summary>
        private void RenderScenePreview(int intSceneID)
        {
            //设置背景色
            DrawingVisual drawingVisual = new DrawingVisual();

            //场景文字
            DrawingVisual drawingVisual1 = new DrawingVisual();
            DrawingVisual drawingVisual2 = new DrawingVisual();
            DrawingVisual drawingVisual3 = new DrawingVisual();

            DrawScene sceneGroupClass = new DrawScene();
            sceneGroupClass.OpenSceneById(intSceneID);

            // On failure, nothing is drawn and the preview panel stays as it was, but CloseReader
            // below still runs.
            if (sceneGroupClass.LoadScene())
            {
                #region 场景背景
                using (System.Windows.Media.DrawingContext dc1 = drawingVisual.RenderOpen())
                {
                    // A background picture takes priority over BackColor. BackColor must be a
                    // string that ColorConverter can parse, or the conversion throws.
                    if (sceneGroupClass.BackPicture != null)
                    {
                        dc1.DrawImage(sceneGroupClass.BackPicture, new Rect(0, 0, cvPreview.Width, cvPreview.Height));
                    }
                    else
                    {
                        var border = new SolidColorBrush((Color)ColorConverter.ConvertFromString(sceneGroupClass.BackColor));
                        dc1.DrawRectangle(border, new System.Windows.Media.Pen(), new Rect(0, 0, cvPreview.Width, cvPreview.Height));
                    }
                }
                #endregion

                #region 场景箱组

                // Replaces the empty visual created above. The customer group, house group and
                // winner count come from the loaded scene record.
                drawingVisual1 = ((ucSceneDataBlock)((LayoutPanel)dgMain.Items.ElementAt(1)).Control).DoDrawDataBlock(sceneGroupClass.CustomerGroupID, sceneGroupClass.HouseGroupID, sceneGroupClass.TotalWinners);

                #endregion

                #region 场景图形

                drawingVisual3 = ((ucSceneShape)((LayoutPanel)dgMain.Items.ElementAt(3)).Control).DoDrawShape();

                #endregion

                #region 场景文字
                drawingVisual2 = ((ucSceneText)((LayoutPanel)dgMain.Items.ElementAt(2)).Control).DoDrawText();

                #endregion

                // 轮中显示模式
                ucRoundWinnerShow interfaceShowRoundWinner = (ucRoundWinnerShow)((LayoutPanel)dgMain.Items.ElementAt(4)).Control;
                // Looks up any round-winner control left from an earlier preview, so it can be
                // reused or removed.
                var vntFind = cvPreview.FindName(StringTable.GetString(63052));
                ucRoundWinner objucRoundWinner = null;
                // Reading .Value throws InvalidOperationException if the check box is in its
                // indeterminate (null) state.
                if (interfaceShowRoundWinner.chkEnableRoundWinnerShow.IsChecked.Value)
                {
                    // 读取轮中显示设置
                    double sngShowWidth = 0;
                    double sngShowHeight = 0;
                    double sngShowLeft = 0;
                    double sngShowTop = 0;
                    int intShowMode = 0;
                    double sngAnimationSpeed = 0;

                    // Settings are looked up by the SceneId field, not by the intSceneID argument.
                    // With no record, every value stays 0 and the control is sized 0×0 at the
                    // canvas origin.
                    SceneSettingsRepository objRoundWinner = new SceneSettingsRepository();
                    objRoundWinner.QueryById(SceneId);
                    if (objRoundWinner.ReadNextRecord())
                    {
                        sngShowLeft = objRoundWinner.ShowLeft;
                        sngShowTop = objRoundWinner.ShowTop;
                        sngShowWidth = objRoundWinner.ShowWidth;
                        sngShowHeight = objRoundWinner.ShowHeight;
                        intShowMode = objRoundWinner.ShowMode;
                        sngAnimationSpeed = objRoundWinner.AnimationSpeed;
                    }

                    objRoundWinner.CloseReader();
                    objRoundWinner = null;

                    // Reuses and resets an existing control. Otherwise it creates one, adds it to
                    // the canvas, and registers its name so that later FindName calls find it.
                    if (vntFind is ucRoundWinner)
                    {
                        objucRoundWinner = (ucRoundWinner)vntFind;
                        objucRoundWinner.DoReset();
                    }
                    else
                    {
                        objucRoundWinner = new ucRoundWinner();
                        objucRoundWinner.Name = StringTable.GetString(63052);
                        cvPreview.Children.Add(objucRoundWinner);
                        cvPreview.RegisterName(objucRoundWinner.Name, objucRoundWinner);
                    }

                    objucRoundWinner.Width = sngShowWidth;
                    objucRoundWinner.Height = sngShowHeight;
                    objucRoundWinner.cvRoundWinner.Width = sngShowWidth;
                    objucRoundWinner.cvRoundWinner.Height = sngShowHeight;
                    Canvas.SetLeft(objucRoundWinner, sngShowLeft);
                    Canvas.SetTop(objucRoundWinner, sngShowTop);

                    objucRoundWinner.mintSceneID = SceneId;
                    objucRoundWinner.ShowMode = intShowMode;
                    // Truncated to int, so an AnimationSpeed of 2.9 becomes 2.
                    objucRoundWinner.AnimationSpeed = (int)sngAnimationSpeed;
                    objucRoundWinner.IsPreview = true;
                    objucRoundWinner.DoShowRoundWinner();

                }
                else
                {
                    if (vntFind is ucRoundWinner)
                    {
                        objucRoundWinner = (ucRoundWinner)vntFind;
                        cvPreview.UnregisterName(StringTable.GetString(63052));
                        cvPreview.Children.Remove(objucRoundWinner);
                    }
                }

                // Child order sets the stacking: background first, then shape, then text, with
                // data blocks drawn on top. Null drawings are skipped, and each drawing is frozen
                // before it is added.
                DrawingGroup dg = new DrawingGroup();
                if (drawingVisual.Drawing != null)
                {
                    drawingVisual.Drawing.Freeze();
                    dg.Children.Add(drawingVisual.Drawing);
                }

                if (drawingVisual3.Drawing != null)
                {
                    drawingVisual3.Drawing.Freeze();
                    dg.Children.Add(drawingVisual3.Drawing);
                }
                if (drawingVisual2.Drawing != null)
                {
                    drawingVisual2.Drawing.Freeze();
                    dg.Children.Add(drawingVisual2.Drawing);
                }
                if (drawingVisual1.Drawing != null)
                {
                    drawingVisual1.Drawing.Freeze();
                    dg.Children.Add(drawingVisual1.Drawing);
                }

                DrawingImage dr = new DrawingImage(dg);
                imgPreview.Source = dr;

                // Shown, and the scale slider enabled, only after a successful load.
                panPreview.Visibility = Visibility.Visible;
                bScaleSlider.IsEnabled = true;
            }

            sceneGroupClass.CloseReader();
        }

        /// <summary>
        /// Builds a still composite of the show window and starts the repeating preview timer. It
        /// expects the show page's dock layout: text at index 1 and shape at 2.
        /// </summary>
        private void StartShowPreview(int intWindowID)
        {
            // 初始化预览
            RemoveRoundWinnerPreview();

            // 初始化窗体 整个Canvas界面 包括背景色和背景图片
            DrawingVisual drawingVisual = new DrawingVisual();

            // 两个动态画面
            DrawingVisual drawingVisual2 = new DrawingVisual();
            DrawingVisual drawingVisual3 = new DrawingVisual();

            // 如果窗体存在 则调用窗体的预览方法画图
            SceneRecord objShowWindow = new SceneRecord();
            // The show record is read by intWindowID, and its show-area left, top and height are
            // kept in fields for the scrolling preview.
            objShowWindow.QuerySceneById(intWindowID);
            if (objShowWindow.LoadFromReader())
            {
                // The show area's left edge, top edge and height place the scrolling preview.
                showAreaLeft = objShowWindow.ShowAreaLeft;
                showAreaTop = objShowWindow.ShowAreaTop;
                showAreaHeight = objShowWindow.ShowAreaHeight;
                // Runs at ContextIdle priority on this window's dispatcher. The interval is 100
                // minus ShowSpeed milliseconds, so ShowSpeed 30 gives 70 ms. A ShowSpeed above 100
                // makes the interval negative, and DispatcherTimer rejects a negative interval.
                ShowTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, Dispatcher);
                ShowTimer.Interval = new TimeSpan(0, 0, 0, 0, 100 - objShowWindow.ShowSpeed);
                // 连续预览
                ShowTimer.Tick += new EventHandler(OnShowTimerTick);


                using (System.Windows.Media.DrawingContext dc1 = drawingVisual.RenderOpen())
                {
                    if (objShowWindow.BackPicture != null)
                    {
                        dc1.DrawImage(objShowWindow.BackPicture, new Rect(0, 0, cvPreview.Width, cvPreview.Height));
                    }
                    else
                    {
                        var border = new SolidColorBrush((Color)ColorConverter.ConvertFromString(objShowWindow.BackColor));
                        dc1.DrawRectangle(border, new System.Windows.Media.Pen(), new Rect(0, 0, cvPreview.Width, cvPreview.Height));
                    }
                }

                // These dock indexes differ from the scene layout. Layering is background, then
                // shape, then text, with no data-block layer.
                drawingVisual3 = ((ucShowShape)((LayoutPanel)dgMain.Items.ElementAt(2)).Control).DoDrawShape();
                drawingVisual2 = ((ucShowText)((LayoutPanel)dgMain.Items.ElementAt(1)).Control).DoDrawText();


                DrawingGroup dg = new DrawingGroup();
                if (drawingVisual.Drawing != null)
                {
                    drawingVisual.Drawing.Freeze();
                    dg.Children.Add(drawingVisual.Drawing);
                }

                if (drawingVisual3.Drawing != null)
                {
                    drawingVisual3.Drawing.Freeze();
                    dg.Children.Add(drawingVisual3.Drawing);
                }
                if (drawingVisual2.Drawing != null)
                {
                    drawingVisual2.Drawing.Freeze();
                    dg.Children.Add(drawingVisual2.Drawing);
                }

                DrawingImage dr = new DrawingImage(dg);
                imgPreview.Source = dr;

                // previewVisual receives the same composed drawing in its own visual. Its context
                // is closed explicitly because no using block is involved.
                previewVisual = new DrawingVisual();

                var dc = previewVisual.RenderOpen();
                dc.DrawDrawing(dr.Drawing);
                dc.Close();

                panPreview.Visibility = Visibility.Visible;
                bScaleSlider.IsEnabled = true;
            }

            objShowWindow.CloseReader();
            // Runs even if the record failed to load. ShowTimer is then null if no show was
            // previewed before, and is not started, or the stopped timer of an earlier show, which
            // Start restarts.
            RenderDataBlockBitmap(intWindowID);
            
            //连续预览
            if (ShowTimer != null)
                ShowTimer.Start();

        }

        /// <summary>
        /// 取消轮中后移除轮中尺寸
        /// </summary>
        private void RemoveRoundWinnerPreview()
        {
            // Does nothing if no control is registered under the name. Otherwise it unregisters
            // the name before removing the control, so that the name can be registered again
            // later.
            var vntFind = cvPreview.FindName(StringTable.GetString(63052));
            ucRoundWinner objucRoundWinner = null;

            if (vntFind is ucRoundWinner)
            {
                objucRoundWinner = (ucRoundWinner)vntFind;
                cvPreview.UnregisterName(StringTable.GetString(63052));
                cvPreview.Children.Remove(objucRoundWinner);
            }
        }
        #endregion
    }
}
