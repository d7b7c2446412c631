/*
 * Lets the user edit an ordered list of rectangles and ellipses for a scene in a grid, load and
 * save that list by scene ID, and render it to a DrawingVisual. Every instance shares one static
 * BindingList: the grid binds to it, and the buttons add, copy, update, delete or reorder its
 * items from the editor controls. Each edit renumbers ShapeIDs as needed, refreshes the grid and
 * raises the bubbling DataChanged event so a parent can react, for example by redrawing through
 * DoDrawShape.
 */
using DevExpress.Xpf.Editors;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lorlelor
{
    public partial class ucSceneShape : UserControl
    {
        /// <summary>
        /// CLR wrapper over the DataChanged routed event, so handlers attached with += go through
        /// AddHandler/RemoveHandler and also receive the event bubbling from this control.
        /// </summary>
        public event RoutedEventHandler DataChanged
        {
            add { this.AddHandler(DataChangedEvent, value); }
            remove { this.RemoveHandler(DataChangedEvent, value); }
        }


        //グラフィック用
        public static BindingList<ShapeData> ShapeList = new BindingList<ShapeData>();

        public static RoutedCommand MoveUpCmd = new RoutedCommand();
        public static RoutedCommand MoveDownCmd = new RoutedCommand();
        public static RoutedCommand DeleteCmd = new RoutedCommand();
        public static RoutedCommand ApplyCmd = new RoutedCommand();
        public static RoutedCommand CopyCmd = new RoutedCommand();

        /// <summary>
        /// Assigned once in the static constructor, which runs before any instance exists, so
        /// RaiseDataChanged never sees it unset.
        /// </summary>
        public static RoutedEvent DataChangedEvent;


        static ucSceneShape()
        {
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucSceneShape));
        }

        public ucSceneShape()
        {
            InitializeComponent();

            this.gridShape.ItemsSource = ShapeList;

        }


        /// <summary>
        /// Neither argument is read, which is why the button handlers call it directly with null,
        /// null; it builds fresh RoutedEventArgs that bubble up from this control.
        /// </summary>
        private void RaiseDataChanged(object sender, EditValueChangedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs();
            newEventArgs.RoutedEvent = ucSceneShape.DataChangedEvent;
            this.RaiseEvent(newEventArgs);
        }




        private void MoveUpCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The first row (handle 0) cannot move up, and a negative handle means no row is
            // focused.
            e.CanExecute = (this.tvShape.FocusedRowHandle > 0);
        }

        private void MoveDownCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With 3 shapes, handles 0 and 1 enable the command and handle 2 (the last) disables
            // it.
            e.CanExecute = ((this.tvShape.FocusedRowHandle >= 0) && (this.tvShape.FocusedRowHandle < ShapeList.Count - 1));
        }

        private void DeleteCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.tvShape.FocusedRowHandle >= 0);
        }

        private void ApplyCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.tvShape.FocusedRowHandle >= 0);
        }

        private void CopyCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.tvShape.FocusedRowHandle >= 0);
        }


        /// <summary>
        /// Replaces the scene's stored shapes wholesale: all existing records for sceneID are
        /// deleted first, then one new record is saved per list item.
        /// </summary>
        public void DoSaveSceneShape(int sceneID)
        {
            ShapeStorage.ShapeRecord tsShape = new ShapeStorage.ShapeRecord();
            // まずは削除する
            tsShape.DoDeleteBySceneID(sceneID);

            for (int i = 0; i < ShapeList.Count; i++)
            {
                ShapeStorage.ShapeRecord newShape = new ShapeStorage.ShapeRecord();
                newShape.SetIsNew(true);
                newShape.SceneID = sceneID;
                // Stored IDs come from list position, not from ShapeData.ShapeID, so saved records
                // always run 1..Count in display order.
                newShape.ShapeID = i + 1;
                newShape.ShapeType = ShapeList[i].ShapeType;
                newShape.Width = ShapeList[i].Width;
                newShape.Height = ShapeList[i].Height;
                newShape.Color = ShapeList[i].Color;
                newShape.BorderWidth = ShapeList[i].BorderWidth;
                newShape.BorderColor = ShapeList[i].BorderColor;
                newShape.Left = ShapeList[i].Left;
                newShape.Top = ShapeList[i].Top;
                newShape.Angle = ShapeList[i].Angle;
                newShape.Save();
            }
        }


        /// <summary>
        /// Discards any unsaved edits in the shared list and rebuilds it from the stored records
        /// for sceneID, in the order ReadRecord returns them.
        /// </summary>
        public void DoGetSceneShape(int sceneID)
        {
            ShapeList.Clear();
            ShapeStorage.ShapeRecord tsShape = new ShapeStorage.ShapeRecord();
            tsShape.LoadShape(sceneID);
            while (tsShape.ReadRecord())
            {
                // ShapeTypeText is derived here: type 0 gets the rectangle label and any other
                // value gets the circle label.
                ShapeList.Add(new ShapeData { ShapeID = tsShape.ShapeID, ShapeType = tsShape.ShapeType,
                    ShapeTypeText = tsShape.ShapeType == 0 ? "四角形" : "円形" , Width = tsShape.Width, Height = tsShape.Height, Color = tsShape.Color, BorderWidth = tsShape.BorderWidth,
                    BorderColor = tsShape.BorderColor, Left = tsShape.Left, Top = tsShape.Top, Angle = tsShape.Angle
                });
            }
            // The reader is closed only after the loop finishes reading every record.
            tsShape.CloseReader();
            this.gridShape.RefreshData();
        }


        // グリッド内での順番保持用
        private void UpdateShapeID()
        {
            // Keeps ShapeID equal to position plus one after a delete or swap; deleting the middle
            // of IDs 1,2,3 leaves 1,3, which this turns into 1,2.
            for (int i = 0; i < ShapeList.Count; i++)
            {
                ShapeList[i].ShapeID = i + 1;
            }
        }



        /// <summary>
        /// Builds a new shape from the editor controls and appends it to the end, so it takes the
        /// next ID before the Add; Angle is always 0.
        /// </summary>
        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {
            // SpinEdit.Value is a decimal. It must be cast explicitly when it
            // is converted to double.
            ShapeList.Add(new ShapeData { ShapeID = ShapeList.Count + 1, ShapeType = cmbType.SelectedIndex , ShapeTypeText = cmbType.Text,
                Width = (double)sptWidth.Value , Height = (double)sptHeight.Value , Color = pupColor.Color.ToString() ,
                BorderWidth = (double)sptBorderWidth.Value , BorderColor = pupBorderColor.Color.ToString() ,
                Left = (double)sptLeft.Value , Top = (double)sptTop.Value , Angle = 0 });
            this.gridShape.RefreshData();
            // Focuses the newly appended row, whose handle is Count - 1 after the Add.
            tvShape.FocusedRowHandle = ShapeList.Count - 1;

            this.RaiseDataChanged(null, null);
        }

        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            // A negative handle means no row is focused, so there is nothing to delete.
            if (tvShape.FocusedRowHandle < 0)
            {
                MessageBox.Show("削除グラフィックが指定されていません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (MessageBox.Show("選択したグラフィックデータを削除します。\r\nよろしいですか？", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Removal happens only after the Yes confirmation, and the IDs of the later rows
                // are then shifted down by UpdateShapeID.
                ShapeList.RemoveAt(tvShape.FocusedRowHandle);
                UpdateShapeID();
                this.gridShape.RefreshData();

                this.RaiseDataChanged(null, null);
            }
        }

        private void cmdUp_Click(object sender, RoutedEventArgs e)
        {
            // Moving up swaps the focused item with the one before it; with current = 2, items 1
            // and 2 trade places.
            int current = tvShape.FocusedRowHandle;
            if (current < 0)
            {
                MessageBox.Show("削除グラフィックが指定されていません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else if (current == 0)
            {
                MessageBox.Show("グラフィックはこれ以上前に移動できません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else
            {
                ShapeData tempData = new ShapeData();
                tempData = ShapeList[current - 1];
                ShapeList[current - 1] = ShapeList[current];
                ShapeList[current] = tempData;
                UpdateShapeID();
                this.gridShape.RefreshData();

                this.RaiseDataChanged(null, null);
            }
        }

        private void cmdDown_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of cmdUp_Click: swaps the focused item with the next one, and refuses on the
            // last row.
            int current = tvShape.FocusedRowHandle;
            if (current < 0)
            {
                MessageBox.Show("削除グラフィックが指定されていません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else if (current == ShapeList.Count - 1)
            {
                MessageBox.Show("グラフィックはこれ以上後に移動できません", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else
            {
                ShapeData tempData = new ShapeData();
                tempData = ShapeList[current + 1];
                ShapeList[current + 1] = ShapeList[current];
                ShapeList[current] = tempData;
                UpdateShapeID();
                this.gridShape.RefreshData();

                this.RaiseDataChanged(null, null);
            }
        }

        /// <summary>
        /// Appends a duplicate of the focused shape at the end of the list with the next ID and
        /// Angle reset to 0; the original stays where it was.
        /// </summary>
        private void cmdCopy_Click(object sender, RoutedEventArgs e)
        {
            int current = tvShape.FocusedRowHandle;
            ShapeList.Add(new ShapeData
            {
                ShapeID = ShapeList.Count + 1,
                ShapeType = ShapeList[current].ShapeType,
                ShapeTypeText = ShapeList[current].ShapeTypeText,
                Width = ShapeList[current].Width,
                Height = ShapeList[current].Height,
                Color = ShapeList[current].Color,
                BorderWidth = ShapeList[current].BorderWidth,
                BorderColor = ShapeList[current].BorderColor,
                Left = ShapeList[current].Left,
                Top = ShapeList[current].Top,
                Angle = 0
            });
            this.gridShape.RefreshData();

            this.RaiseDataChanged(null, null);
        }

        /// <summary>
        /// Overwrites the focused item in place with the current editor values, including resetting
        /// Angle to 0, rather than adding a new item.
        /// </summary>
        private void cmdApply_Click(object sender, RoutedEventArgs e)
        {
            int current = tvShape.FocusedRowHandle;
            ShapeList[current].ShapeType = cmbType.SelectedIndex;
            ShapeList[current].ShapeTypeText = cmbType.Text;
            ShapeList[current].Width = (double)sptWidth.Value;
            ShapeList[current].Height = (double)sptHeight.Value;
            // Colors are kept as strings from Color.ToString, the "#AARRGGBB" form that
            // ColorConverter parses back when the editors are filled and when shapes are drawn.
            ShapeList[current].Color = pupColor.Color.ToString();
            ShapeList[current].BorderWidth = (double)sptBorderWidth.Value;
            ShapeList[current].BorderColor = pupBorderColor.Color.ToString();
            ShapeList[current].Left = (double)sptLeft.Value;
            ShapeList[current].Top = (double)sptTop.Value;
            ShapeList[current].Angle = 0;

            this.gridShape.RefreshData();

            this.RaiseDataChanged(null, null);
        }

        /// <summary>
        /// Copies the newly focused shape back into the editor controls so Apply or Add starts from
        /// its values; Angle has no editor and is not shown.
        /// </summary>
        private void gridShape_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            var current = tvShape.FocusedRowHandle;

            // Bounds check against the list, so a negative handle or a handle past the end leaves
            // the editors unchanged.
            if ((current >= 0) && (current < ShapeList.Count))
            {
                this.cmbType.SelectedIndex = ShapeList[current].ShapeType;
                // SpinEdit values are decimal, so each stored double is cast explicitly.
                this.sptWidth.Value = (decimal)ShapeList[current].Width;
                this.sptHeight.Value = (decimal)ShapeList[current].Height;
                this.pupColor.Color = (Color)ColorConverter.ConvertFromString(ShapeList[current].Color);
                this.sptBorderWidth.Value = (decimal)ShapeList[current].BorderWidth;
                this.pupBorderColor.Color = (Color)ColorConverter.ConvertFromString(ShapeList[current].BorderColor);
                this.sptLeft.Value = (decimal)ShapeList[current].Left;
                this.sptTop.Value = (decimal)ShapeList[current].Top;
            }
        }



        //グラフィックの描画
        public DrawingVisual DoDrawShape()
        {
            // Returns a new visual on each call, holding only what was drawn inside the RenderOpen
            // block.
            DrawingVisual drawingVisual = new DrawingVisual();

            // Walks the list from last to first, so earlier items are painted over later ones: for
            // A, B, C the order is C, B, A, and A ends up on top.
            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                //描画する
                for (int i = ShapeList.Count - 1; i >= 0; i--)
                {
                    //Fill色と輪郭の色
                    SolidColorBrush fillBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ShapeList[i].Color));
                    // The border pen width comes straight from BorderWidth, and the pen is
                    // centered on the shape's outline.
                    Pen penBrush = new Pen(new SolidColorBrush((Color)ColorConverter.ConvertFromString(ShapeList[i].BorderColor)), ShapeList[i].BorderWidth);

                    //四角形を指定
                    if (ShapeList[i].ShapeType == 0)
                    {
                        context.DrawRectangle(fillBrush, penBrush, new Rect(ShapeList[i].Left, ShapeList[i].Top, ShapeList[i].Width, ShapeList[i].Height));
                    }
                    //円形を指定
                    if (ShapeList[i].ShapeType == 1)
                    {
                        // An ellipse is fitted to the same box as a rectangle: Left 10, Top 20,
                        // Width 100, Height 50 gives center (60, 45) with radii 50 and 25; a
                        // ShapeType other than 0 or 1 draws nothing.
                        Point center = new Point(ShapeList[i].Left + ShapeList[i].Width / 2, ShapeList[i].Top + ShapeList[i].Height / 2);
                        context.DrawEllipse(fillBrush, penBrush, center, ShapeList[i].Width / 2, ShapeList[i].Height / 2);
                    }
                }
            }

            return drawingVisual;
        }

        private void TableView_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // When the sender is a grid TableView, the routed command is reported as unavailable
            // and marked handled, so the handlers above are not consulted for it.
            if (sender is DevExpress.Xpf.Grid.TableView)
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

    }
}
