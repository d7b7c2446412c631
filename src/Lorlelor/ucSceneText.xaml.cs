/*
 * Keeps the list of texts placed on a scene's screen. The grid shows a static BindingList of
 * TextData, and the editors below it add a row, overwrite the focused row, copy it, delete it or
 * move it. Because TextList is static, every instance of this control shares one list. Edits that
 * change positions renumber TextID to match, refresh the grid and raise the bubbling DataChanged
 * event. DoGetSceneText and DoSaveSceneText move the list to and from TextStorage, saving by
 * deleting the scene's rows and inserting them again, and DoDrawText renders the list into a
 * DrawingVisual.
 */
using DevExpress.Xpf.Editors;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lorlelor
{
    public partial class ucSceneText : UserControl
    {
        /// <summary>
        /// Wraps the routed event as a C# event. Handlers are attached to this control with
        /// AddHandler.
        /// </summary>
        public event RoutedEventHandler DataChanged
        {
            add { this.AddHandler(DataChangedEvent, value); }
            remove { this.RemoveHandler(DataChangedEvent, value); }
        }


        //テキスト用
        public static BindingList<TextData> TextList = new BindingList<TextData>();

        /// <summary>
        /// Static commands. Each CanExecute handler below decides from the grid's focused row
        /// whether its command can run.
        /// </summary>
        public static RoutedCommand MoveUpCmd = new RoutedCommand();
        public static RoutedCommand MoveDownCmd = new RoutedCommand();
        public static RoutedCommand DeleteCmd = new RoutedCommand();
        public static RoutedCommand ApplyCmd = new RoutedCommand();
        public static RoutedCommand CopyCmd = new RoutedCommand();

        public static RoutedEvent DataChangedEvent;


        static ucSceneText()
        {
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucSceneText));
        }

        public ucSceneText()
        {
            InitializeComponent();

            // The grid is bound to the shared static list, so a load or edit made through one
            // instance shows in every instance.
            this.gridText.ItemsSource = TextList;

        }


        /// <summary>
        /// The sender and event arguments are ignored, so callers pass null. The bubbling
        /// DataChanged event tells the parent that the texts have changed.
        /// </summary>
        private void RaiseDataChanged(object sender, EditValueChangedEventArgs e)
        {
            // Raised from this control and bubbles up, with no details of which text changed.
            RoutedEventArgs newEventArgs = new RoutedEventArgs();
            newEventArgs.RoutedEvent = ucSceneText.DataChangedEvent;
            this.RaiseEvent(newEventArgs);
        }




        private void MoveUpCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Row 0 cannot move up, and a negative handle (no focused row) also disables the
            // command.
            e.CanExecute = (this.tvText.FocusedRowHandle > 0);
        }

        private void MoveDownCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With 3 rows, handles 0 and 1 can move down and handle 2 cannot.
            e.CanExecute = ((this.tvText.FocusedRowHandle >= 0) && (this.tvText.FocusedRowHandle < TextList.Count - 1));
        }

        private void DeleteCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete, Apply and Copy only need some row to be focused.
            e.CanExecute = (this.tvText.FocusedRowHandle >= 0);
        }

        private void ApplyCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.tvText.FocusedRowHandle >= 0);
        }

        private void CopyCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.tvText.FocusedRowHandle >= 0);
        }


        public void DoSaveSceneText(int sceneID)
        {
            // The scene's stored texts are removed first and then re-inserted from the list, so
            // rows deleted or reordered in the grid leave no stale records behind.
            TextStorage.SceneText tsText = new TextStorage.SceneText();
            // まずは削除する
            tsText.DoDeleteBySceneID(sceneID);

            // The loop inserts one row per list entry, so an empty list leaves the scene with no
            // texts.
            for (int i = 0; i < TextList.Count; i++)
            {
                TextStorage.SceneText newText = new TextStorage.SceneText();
                newText.SetIsNew(true);
                newText.SceneID = sceneID;
                // TextID is rebuilt from the list position, so the stored order matches the grid.
                newText.TextID = i + 1;
                newText.Content = TextList[i].Content;
                newText.FontName = TextList[i].FontName;
                newText.FontSize = TextList[i].FontSize;
                newText.FontBold = TextList[i].FontBold;
                newText.FontItalic = TextList[i].FontItalic;
                newText.Color = TextList[i].Color;
                newText.Angle = TextList[i].Angle;
                newText.Left = TextList[i].Left;
                newText.Top = TextList[i].Top;
                newText.Direction = TextList[i].Direction;
                // The draw window paints texts with a wildcard on every draw (replacing the
                // wildcards) and the others once on the background, so the flag is kept with the row.
                newText.HasWildcard = App.DoWildcardExist(TextList[i].Content);
                newText.Save();
            }
        }


        public void DoGetSceneText(int sceneID)
        {
            // The shared list is cleared first, so a scene with no stored texts leaves the grid
            // empty.
            TextList.Clear();
            TextStorage.SceneText tsText = new TextStorage.SceneText();
            tsText.LoadTexts(sceneID, true);
            while (tsText.ReadNext())
            {
                // DirectionText is derived rather than stored. Direction 1 shows as 縦書き.
                TextList.Add(new TextData { TextID = tsText.TextID, Content = tsText.Content, FontName = tsText.FontName, FontSize = tsText.FontSize,
                    FontBold = tsText.FontBold, FontItalic = tsText.FontItalic, Color = tsText.Color, Angle = tsText.Angle, Left = tsText.Left, Top = tsText.Top,
                    Direction = tsText.Direction, DirectionText = tsText.Direction == 1 ? "縦書き" : "横書き"
                });
            }
            tsText.CloseReader();
            // Refreshes the grid after the list was rebuilt.
            this.gridText.RefreshData();
        }


        // グリッド内での順番保持用
        private void UpdateTextID()
        {
            // After a delete or a move, for example removing the 2nd of 4 rows, the IDs become 1,
            // 2, 3 instead of 1, 3, 4.
            for (int i = 0; i < TextList.Count; i++)
            {
                TextList[i].TextID = i + 1;
            }
        }


        // ワイルドカードを内容の末尾に挿入する
        private void cmdWildcard_Click(object sender, RoutedEventArgs e)
        {
            // The wildcard text is added after the existing content, not at the caret position.
            this.txtContent.Text = this.txtContent.Text + this.cmbWildcard.Text;
        }

        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {
            // New rows go to the end with TextID = Count + 1, so IDs keep matching positions. Each
            // nullable IsChecked is cast to bool, which throws if a check box is in the
            // indeterminate state.
            TextList.Add(new TextData { TextID = TextList.Count + 1, Content = txtContent.Text, FontName = cmbFontName.Text,
                FontSize = (double)sptFontSize.Value, FontBold = (bool)chkFontBold.IsChecked, FontItalic = (bool)chkFontItalic.IsChecked,
                Color = pupColor.Color.ToString(), Angle = (double)sptAngle.Value,
                Left = (double)sptLeft.Value, Top = (double)sptTop.Value,
                Direction = cmbDirection.SelectedIndex, DirectionText = cmbDirection.Text });
            this.gridText.RefreshData();
            // Moves focus to the new row, so an Apply that follows acts on it.
            tvText.FocusedRowHandle = TextList.Count - 1;

            this.RaiseDataChanged(null, null);
        }

        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            if (tvText.FocusedRowHandle < 0)
            {
                MessageBox.Show("削除テキストが指定されていません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (MessageBox.Show("選択したテキストデータを削除します。\r\nよろしいですか？", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The focused row handle is used directly as the list index.
                TextList.RemoveAt(tvText.FocusedRowHandle);
                UpdateTextID();
                this.gridText.RefreshData();

                this.RaiseDataChanged(null, null);
            }
        }

        private void cmdUp_Click(object sender, RoutedEventArgs e)
        {
            int current = tvText.FocusedRowHandle;
            if (current < 0)
            {
                MessageBox.Show("テキストが指定されていません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else if (current == 0)
            {
                MessageBox.Show("テキストはこれ以上前に移動できません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else
            {
                // Swaps the row with the one above: moving row 2 up exchanges entries 1 and 2,
                // then renumbering gives each row its new position as TextID.
                TextData tempData = TextList[current - 1];
                TextList[current - 1] = TextList[current];
                TextList[current] = tempData;
                UpdateTextID();
                this.gridText.RefreshData();

                this.RaiseDataChanged(null, null);
            }
        }

        private void cmdDown_Click(object sender, RoutedEventArgs e)
        {
            int current = tvText.FocusedRowHandle;
            if (current < 0)
            {
                MessageBox.Show("テキストが指定されていません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else if (current == TextList.Count - 1)
            {
                MessageBox.Show("テキストはこれ以上後に移動できません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else
            {
                // Swaps the row with the one below it, the mirror of cmdUp_Click.
                TextData tempData = TextList[current + 1];
                TextList[current + 1] = TextList[current];
                TextList[current] = tempData;
                UpdateTextID();
                this.gridText.RefreshData();

                this.RaiseDataChanged(null, null);
            }
        }

        private void cmdCopy_Click(object sender, RoutedEventArgs e)
        {
            int current = tvText.FocusedRowHandle;
            // The copy is a new TextData with the same values, added at the end of the list rather
            // than next to its source row.
            TextList.Add(new TextData
            {
                TextID = TextList.Count + 1,
                Content = TextList[current].Content,
                FontName = TextList[current].FontName,
                FontSize = TextList[current].FontSize,
                FontBold = TextList[current].FontBold,
                FontItalic = TextList[current].FontItalic,
                Color = TextList[current].Color,
                Angle = TextList[current].Angle,
                Left = TextList[current].Left,
                Top = TextList[current].Top,
                Direction = TextList[current].Direction,
                DirectionText = TextList[current].DirectionText
            });
            this.gridText.RefreshData();

            this.RaiseDataChanged(null, null);
        }

        private void cmdApply_Click(object sender, RoutedEventArgs e)
        {
            // Overwrites every field of the focused row with the editor values. The focused handle
            // is used as the list index.
            int current = tvText.FocusedRowHandle;
            TextList[current].Content = txtContent.Text;
            TextList[current].FontName = cmbFontName.Text;
            TextList[current].FontSize = (double)sptFontSize.Value;
            TextList[current].FontBold = (bool)chkFontBold.IsChecked;
            TextList[current].FontItalic = (bool)chkFontItalic.IsChecked;
            TextList[current].Color = pupColor.Color.ToString();
            TextList[current].Angle = (double)sptAngle.Value;
            TextList[current].Left = (double)sptLeft.Value;
            TextList[current].Top = (double)sptTop.Value;
            // SelectedIndex 0 is horizontal and 1 is vertical, matching the combo box items.
            TextList[current].Direction = cmbDirection.SelectedIndex;
            // DirectionText comes from the combo box text, so the grid's direction column matches
            // what is selected.
            TextList[current].DirectionText = cmbDirection.Text;

            this.gridText.RefreshData();

            this.RaiseDataChanged(null, null);
        }

        private void gridText_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            var current = tvText.FocusedRowHandle;

            // Skips the editor update when no row is focused or the handle is outside the list.
            if ((current >= 0) && (current < TextList.Count))
            {
                this.txtContent.Text = TextList[current].Content;
                this.cmbFontName.EditValue = TextList[current].FontName;
                this.sptFontSize.Value = (decimal)TextList[current].FontSize;
                this.chkFontBold.IsChecked = TextList[current].FontBold;
                this.chkFontItalic.IsChecked = TextList[current].FontItalic;
                // Colours are stored as strings from Color.ToString, which ColorConverter parses
                // back into a Color.
                this.pupColor.Color = (Color)ColorConverter.ConvertFromString(TextList[current].Color);
                this.sptAngle.Value = (decimal)TextList[current].Angle;
                this.sptLeft.Value = (decimal)TextList[current].Left;
                this.sptTop.Value = (decimal)TextList[current].Top;
                this.cmbDirection.SelectedIndex = TextList[current].Direction;
            }
        }



        //テキストの描画
        public DrawingVisual DoDrawText()
        {
            // The wildcards are drawn as written; the draw window replaces them while drawing.
            DrawingVisual drawingVisual = new DrawingVisual();

            // All texts are drawn through one drawing context. Each rotation is pushed and popped
            // for its own text, so it does not affect the next text.
            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                for (int i = 0; i < TextList.Count; i++)
                {
                    string str = TextList[i].Content;
                    // Direction 1 is vertical: one character per line.
                    if (TextList[i].Direction == 1)
                        str = App.DoVerticalText(str);

                    // The size 32 given here is replaced by SetFontSize on the next line. The
                    // en-US culture and left-to-right flow are the same for every text.
                    FormattedText ft = new FormattedText(str, CultureInfo.GetCultureInfo("en-US"), FlowDirection.LeftToRight, new Typeface(TextList[i].FontName), 32, new SolidColorBrush((Color)ColorConverter.ConvertFromString(TextList[i].Color)));
                    ft.SetFontSize(TextList[i].FontSize);
                    if (TextList[i].FontBold)
                        ft.SetFontWeight(FontWeights.Bold);
                    if (TextList[i].FontItalic)
                        ft.SetFontStyle(FontStyles.Italic);
                    // The rotation pivots on the text's top-left corner.
                    context.PushTransform(new RotateTransform(TextList[i].Angle, TextList[i].Left, TextList[i].Top));
                    // Left and Top are both where the text starts and the centre of the rotation,
                    // so a 90-degree angle turns the text about its own corner.
                    context.DrawText(ft, new Point(TextList[i].Left, TextList[i].Top));
                    context.Pop();
                }
            }

            // The visual is returned without a parent, and the caller decides where it is used.
            return drawingVisual;
        }

        private void TableView_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy is blocked only when the command is routed from the TableView, so the grid does
            // not run its own clipboard copy.
            if (sender is DevExpress.Xpf.Grid.TableView)
            {
                // Setting Handled stops the CanExecute query from routing further, so no outer
                // handler can enable the command for a TableView sender.
                e.CanExecute = false;
                e.Handled = true;
            }
        }

    }
}
