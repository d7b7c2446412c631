/*
 * Edits the list of text items shown on a scene, shows it in a DevExpress grid, saves and loads it
 * per scene through ShowTextStorage, and draws it into a DrawingVisual. The list is static, so
 * every instance of the panel reads and writes the same items. Add and apply copy the editor
 * controls into a list item, and a change of focused row copies the item back into the editors.
 * The grid's focused row handle is used directly as the list index throughout. Each change to the
 * list raises the bubbling DataChanged event so a containing element can react.
 */
using DevExpress.Xpf.Grid;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lorlelor
{
    public partial class ucShowText : UserControl
    {
        /// <summary>
        /// Registered once in the static constructor and raised only from DataChanged_Event;
        /// because it bubbles, any ancestor in the element tree can handle it.
        /// </summary>
        public static RoutedEvent DataChangedEvent;         //数据变更事件

        /// <summary>
        /// One static list shared by every instance of this panel, and each grid shows this same
        /// list.
        /// </summary>
        public static BindingList<TextData> TextList = new BindingList<TextData>();

        //移到上方
        public static RoutedCommand MoveUpCmd = new RoutedCommand();
        //移到下方
        public static RoutedCommand MoveDownCmd = new RoutedCommand();
        //删除
        public static RoutedCommand DeleteCmd = new RoutedCommand();
        //发布
        public static RoutedCommand ApplyCmd = new RoutedCommand();
        //复制
        public static RoutedCommand CopyCmd = new RoutedCommand();

        static ucShowText()
        {
            // A routed event name can be registered only once per owner type, which is why this
            // runs in the static constructor and not per instance.
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucShowText));
        }

        public ucShowText()
        {
            InitializeComponent();

            // The grid binds straight to the shared static list, so an item added or moved in one
            // instance also appears in every other instance.
            this.gridText.ItemsSource = ucShowText.TextList;
        }

        /// <summary>
        /// Handlers are stored with the routed event system through AddHandler, so they receive the
        /// bubbled event and not a plain CLR delegate call.
        /// </summary>
        public event RoutedEventHandler DataChanged
        {
            add
            {
                this.AddHandler(DataChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(DataChangedEvent, value);
            }
        }

        //数据变化事件
        private void DataChanged_Event(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Neither sender nor e is read, which is why the click handlers can call this method
            // with (null, null).
            RoutedEventArgs newEventArgs = new RoutedEventArgs();
            newEventArgs.RoutedEvent = DataChangedEvent;
            RaiseEvent(newEventArgs);
        }

        //上移权限验证，非第一行
        private void MoveUpCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Row handle 0 is the first row and a negative handle means no row is focused, so
            // moving up needs a handle of at least 1.
            e.CanExecute = this.tvText.FocusedRowHandle > 0;
        }

        //下移权限验证，非最后一行
        private void MoveDownCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With three items, handles 0 and 1 can move down while handle 2, the last, cannot.
            e.CanExecute = (this.tvText.FocusedRowHandle >= 0) && (this.tvText.FocusedRowHandle < ucShowText.TextList.Count - 1);
        }

        //删除权限验证，当前行有效
        private void DeleteCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete, apply and copy need only a focused row that really exists, so they share the
            // same test.
            e.CanExecute = this.tvText.FocusedRowHandle >= 0;
        }

        //发布权限验证，当前行有效
        private void ApplyCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.tvText.FocusedRowHandle >= 0;
        }
        //复制权限验证，当前行有效
        private void CopyCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.tvText.FocusedRowHandle >= 0;
        }

        //保存广告文字数据
        public void DoSaveShowText(int sceneID)
        {
            // This instance is used only for the delete; each row is written through its own new
            // element.
            ShowTextStorage.ShowTextElement showText = new ShowTextStorage.ShowTextElement();
            // A save always replaces the whole scene: every stored text for the scene is removed
            // first and the current list is written back.
            showText.DoDeleteBySceneID(sceneID);


            for (int i = 0; i < ucShowText.TextList.Count; i++)
            {

                // SetIsNew(true) is needed for every row, because the delete has already removed
                // the scene's rows and each one must be inserted again.
                ShowTextStorage.ShowTextElement item = new ShowTextStorage.ShowTextElement();
                item.SetIsNew(true);


                item.ShowSceneID = sceneID;
                // The stored ID is the list position plus one, so the saved order matches the grid.
                item.ShowTextID = i + 1;
                item.Content = ucShowText.TextList[i].Content;
                item.FontName = ucShowText.TextList[i].FontName;
                item.FontSize = ucShowText.TextList[i].FontSize;
                item.FontBold = ucShowText.TextList[i].FontBold;
                item.FontItalic = ucShowText.TextList[i].FontItalic;
                item.Color = ucShowText.TextList[i].Color;
                item.Angle = ucShowText.TextList[i].Angle;
                item.Left = ucShowText.TextList[i].Left;
                item.Top = ucShowText.TextList[i].Top;
                item.Direction = ucShowText.TextList[i].Direction;
                // The wildcard flag is not kept in the list; it is worked out from the content
                // each time the scene is saved.
                item.HasWildcard = App.DoWildcardExist(ucShowText.TextList[i].Content);

                item.Save();
            }

        }

        //获取广告文字数据
        public void DoGetShowText(int sceneID)
        {
            // Clearing first makes a load replace the list rather than append to it.
            ucShowText.TextList.Clear();
            ShowTextStorage.ShowTextElement showText = new ShowTextStorage.ShowTextElement();
            // DoRead opens a reader for the scene; each Reading call moves to the next row and
            // fills the element's properties until it returns false, and DoClose then releases the
            // reader.
            showText.DoRead(sceneID);
            while (showText.Reading())
            {
                // DirectionText is rebuilt from Direction, since only the number is read back: 1
                // gets the vertical label and any other value gets the horizontal one.
                ucShowText.TextList.Add(new TextData
                {
                    TextID = showText.ShowTextID,
                    Content = showText.Content,
                    FontName = showText.FontName,
                    FontSize = showText.FontSize,
                    FontBold = showText.FontBold,
                    FontItalic = showText.FontItalic,
                    Color = showText.Color,
                    Angle = showText.Angle,
                    Left = showText.Left,
                    Top = showText.Top,
                    Direction = showText.Direction,
                    DirectionText = showText.Direction == 1 ? "竖排" : "横排"
                });
            }
            showText.DoClose();

            // The grid is refreshed after the whole load rather than once for each added row.
            this.gridText.RefreshData();
            showText = null;
        }


        //刷新序号
        private void RefreshTextID()
        {
            // Renumbers TextID to position plus one after a delete or swap. For example, deleting
            // the second of three items leaves IDs 1 and 3, and this turns them into 1 and 2.
            for (int i = 0; i < ucShowText.TextList.Count; i++)
            {
                ucShowText.TextList[i].TextID = i + 1;
            }
        }


        //添加
        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {

            // TextID is Count + 1, worked out before Add, so it equals the new item's position
            // plus one. The (bool) and (double) casts need the check boxes and spin editors to
            // hold a value.
            ucShowText.TextList.Add(new TextData
            {
                TextID = ucShowText.TextList.Count + 1,
                Content = this.txtContent.Text,
                FontName = this.cmbFontName.Text,
                FontSize = (double)this.sptFontSize.Value,
                FontBold = (bool)this.chkFontBold.IsChecked,
                FontItalic = (bool)this.chkFontItalic.IsChecked,
                Color = this.pupColor.Color.ToString(),
                Angle = (double)this.sptAngle.Value,
                Left = (double)this.sptLeft.Value,
                Top = (double)this.sptTop.Value,
                Direction = this.cmbDirection.SelectedIndex,
                DirectionText = this.cmbDirection.Text

            });

            this.gridText.RefreshData();

            // Focuses the row just added, which is now the last index.
            this.tvText.FocusedRowHandle = ucShowText.TextList.Count - 1;

            this.DataChanged_Event(null, null);
        }

        //删除
        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            // The message-box guard repeats the DeleteCmdCanExecute test for when the handler is
            // reached with no focused row.
            if (this.tvText.FocusedRowHandle < 0)
            {
                MessageBox.Show("请选择一个项目", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (MessageBox.Show("确定要删除吗?", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Removing the row leaves a gap in TextID, and RefreshTextID closes it.
                ucShowText.TextList.RemoveAt(this.tvText.FocusedRowHandle);
                this.RefreshTextID();
                this.gridText.RefreshData();

                this.DataChanged_Event(null, null);
            }
        }

        //往上移
        private void cmdUp_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = this.tvText.FocusedRowHandle;
            if (selectIndex < 0)
            {
                MessageBox.Show("请选择一个项目", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Row 0 has no row above it to swap with, so it stops here with a message.
            if (selectIndex == 0)
            {
                MessageBox.Show("已经最上部！", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Swaps the focused item with the one above it through a temporary variable; the item
            // objects move between slots and keep their own contents.
            TextData itm = ucShowText.TextList[selectIndex - 1];
            ucShowText.TextList[selectIndex - 1] = ucShowText.TextList[selectIndex];
            ucShowText.TextList[selectIndex] = itm;

            // Once the items have swapped slots their TextIDs are out of order, so they are
            // renumbered to match the new positions.
            this.RefreshTextID();

            this.gridText.RefreshData();

            this.DataChanged_Event(null, null);

        }

        //往下移
        private void cmdDown_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = this.tvText.FocusedRowHandle;
            if (selectIndex < 0)
            {
                MessageBox.Show("请选择一个项目", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The last index has nothing below it, so it stops here; the CanExecute test above
            // checks the same bound.
            if (selectIndex == ucShowText.TextList.Count - 1)
            {
                MessageBox.Show("已经最下部，不能下移！", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Mirror of the move up: the focused item trades places with the one below.
            TextData itm = ucShowText.TextList[selectIndex + 1];
            ucShowText.TextList[selectIndex + 1] = ucShowText.TextList[selectIndex];
            ucShowText.TextList[selectIndex] = itm;

            this.RefreshTextID();

            this.gridText.RefreshData();

            this.DataChanged_Event(null, null);

        }

        //复制
        private void cmdCopy_Click(object sender, RoutedEventArgs e)
        {
            // The copy is added at the end of the list and not next to the source row, with the
            // next TextID, and focus stays on the source row.
            int selectIndex = this.tvText.FocusedRowHandle;

            ucShowText.TextList.Add(new TextData
            {
                TextID = ucShowText.TextList.Count + 1,
                Content = ucShowText.TextList[selectIndex].Content,
                FontName = ucShowText.TextList[selectIndex].FontName,
                FontSize = ucShowText.TextList[selectIndex].FontSize,
                FontBold = ucShowText.TextList[selectIndex].FontBold,
                FontItalic = ucShowText.TextList[selectIndex].FontItalic,
                Color = ucShowText.TextList[selectIndex].Color,
                Angle = ucShowText.TextList[selectIndex].Angle,
                Left = ucShowText.TextList[selectIndex].Left,
                Top = ucShowText.TextList[selectIndex].Top,
                Direction = ucShowText.TextList[selectIndex].Direction,
                DirectionText = ucShowText.TextList[selectIndex].DirectionText

            });

            this.gridText.RefreshData();

            this.DataChanged_Event(null, null);
        }

        //发布
        private void cmdApply_Click(object sender, RoutedEventArgs e)
        {
            // Writes the editor values over the focused item's style and position fields and
            // leaves its TextID and list position unchanged.
            int selectIndex = this.tvText.FocusedRowHandle;

            ucShowText.TextList[selectIndex].Content = this.txtContent.Text;
            ucShowText.TextList[selectIndex].FontName = this.cmbFontName.Text;
            ucShowText.TextList[selectIndex].FontSize = (double)this.sptFontSize.Value;
            ucShowText.TextList[selectIndex].FontBold = (bool)this.chkFontBold.IsChecked;
            ucShowText.TextList[selectIndex].FontItalic = (bool)this.chkFontItalic.IsChecked;
            ucShowText.TextList[selectIndex].Color = this.pupColor.Color.ToString();
            ucShowText.TextList[selectIndex].Angle = (double)this.sptAngle.Value;
            ucShowText.TextList[selectIndex].Left = (double)this.sptLeft.Value;
            ucShowText.TextList[selectIndex].Top = (double)this.sptTop.Value;
            ucShowText.TextList[selectIndex].Direction = this.cmbDirection.SelectedIndex;
            ucShowText.TextList[selectIndex].DirectionText = this.cmbDirection.Text;

            this.gridText.RefreshData();
            this.DataChanged_Event(null, null);
        }

        //当前行改变
        private void gridText_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            int selectIndex = this.tvText.FocusedRowHandle;
            // The handle is checked against both ends, because focus can be negative or can point
            // past the end while the list shrinks.
            if (selectIndex >= 0 && selectIndex < ucShowText.TextList.Count)
            {
                this.txtContent.Text = ucShowText.TextList[selectIndex].Content;
                this.cmbFontName.EditValue = ucShowText.TextList[selectIndex].FontName;
                this.sptFontSize.Value = (decimal)ucShowText.TextList[selectIndex].FontSize;
                this.chkFontBold.IsChecked = ucShowText.TextList[selectIndex].FontBold;
                this.chkFontItalic.IsChecked = ucShowText.TextList[selectIndex].FontItalic;
                // The stored colour string comes from Color.ToString() in add and apply, a
                // #AARRGGBB form that ColorConverter can parse back.
                this.pupColor.Color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(ucShowText.TextList[selectIndex].Color);
                this.sptAngle.Value = (decimal)ucShowText.TextList[selectIndex].Angle;
                this.sptLeft.Value = (decimal)ucShowText.TextList[selectIndex].Left;
                this.sptTop.Value = (decimal)ucShowText.TextList[selectIndex].Top;
                this.cmbDirection.SelectedIndex = ucShowText.TextList[selectIndex].Direction;
            }
        }


        //画文字
        public DrawingVisual DoDrawText()
        {
            // Drawn as frmShow draws the show texts.
            DrawingVisual drawingVisual = new DrawingVisual();
            // Items are drawn in list order, so a later item is painted over an earlier one where
            // they overlap.
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                for (int i = 0; i < ucShowText.TextList.Count; i++)
                {
                    string _text = ucShowText.TextList[i].Content;
                    //竖排
                    if (ucShowText.TextList[i].Direction == 1)
                    {
                        // Vertical items are rewritten by App.DoVerticalText before layout, and
                        // the result is then drawn left to right like any other text.
                        _text = App.DoVerticalText(_text);
                    }
                    // The font size of 32 given here is replaced straight away by SetFontSize,
                    // which applies the item's own size to the whole text.
                    FormattedText ftext = new FormattedText(_text, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(ucShowText.TextList[i].FontName), 32, new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(ucShowText.TextList[i].Color)));
                    ftext.SetFontSize(ucShowText.TextList[i].FontSize);
                    if (ucShowText.TextList[i].FontBold)
                    {
                        ftext.SetFontWeight(FontWeights.Bold);
                    }

                    if (ucShowText.TextList[i].FontItalic)
                    {
                        ftext.SetFontStyle(FontStyles.Italic);
                    }
                    // The rotation centre is the text's own origin (Left, Top), so each item turns
                    // about its top-left point and keeps its position.
                    RotateTransform rtText = new RotateTransform(ucShowText.TextList[i].Angle, ucShowText.TextList[i].Left, ucShowText.TextList[i].Top);
                    dc.PushTransform(rtText);
                    dc.DrawText(ftext, new Point(ucShowText.TextList[i].Left, ucShowText.TextList[i].Top));
                    // Pop undoes this item's rotation so that it does not carry over into the next
                    // item.
                    dc.Pop();
                }
            }
            return drawingVisual;
        }

        //右键菜单，复制，粘贴
        private void ContextMenu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Only commands coming from the TableView are disabled and marked handled, which keeps
            // them from routing further; other senders are left as they are.
            if (sender is TableView)
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }
    }
}
