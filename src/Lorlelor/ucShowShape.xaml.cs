/*
 * A WPF user control for editing an ordered list of rectangles and ellipses, stored in one static
 * list that backs a DevExpress grid and is shared by every instance of the control. Toolbar
 * handlers add, copy, delete, reorder or overwrite rows from the editor controls, then renumber as
 * needed, refresh the grid and raise a bubbling DataChanged event so a parent can react. Selecting
 * a row copies its values back into the editors. DoGetSceneShape loads a scene's rows from storage
 * and DoSaveShowShape replaces them, while DoDrawShape renders the current list into a
 * DrawingVisual.
 */
using DevExpress.Xpf.Grid;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ShowShapeStorage;

namespace Lorlelor
{
    public partial class ucShowShape : UserControl
    {
        /// <summary>
        /// Registered once in the static constructor with bubble routing, so handlers attached on
        /// any ancestor element receive it.
        /// </summary>
        public static RoutedEvent DataChangedEvent;         //数据变更事件

        /// <summary>
        /// Static, so every instance of this control and every caller reads and edits the same
        /// list; the list order is the display order and the drawing order.
        /// </summary>
        public static BindingList<ShapeData> ShapeList = new BindingList<ShapeData>();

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

        static ucShowShape()
        {
            // Registration must happen before any instance exists, because the DataChanged
            // accessors pass this field to AddHandler and RemoveHandler.
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucShowShape));
        }

        public ucShowShape()
        {
            InitializeComponent();

            // The grid binds straight to the shared list, and the handlers below still call
            // RefreshData after each edit.
            this.gridShape.ItemsSource = ucShowShape.ShapeList;
        }

        /// <summary>
        /// Wraps the routed event as a CLR event so XAML or code can attach handlers with
        /// DataChanged.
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
            // Neither argument is read, which is why the toolbar handlers can call this with null,
            // null to raise the event.
            RoutedEventArgs newEventArgs = new RoutedEventArgs();
            newEventArgs.RoutedEvent = DataChangedEvent;
            RaiseEvent(newEventArgs);
        }

        //上移权限验证，非第一行
        private void MoveUpCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Any negative handle disables the command; handle 0 is the first row, which has
            // nothing above it.
            e.CanExecute = this.tvShape.FocusedRowHandle > 0;
        }

        //下移权限验证，非最后一行
        private void MoveDownCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With three rows, handles 0 and 1 enable moving down, while handle 2, the last row,
            // does not.
            e.CanExecute = (this.tvShape.FocusedRowHandle >= 0) && (this.tvShape.FocusedRowHandle < ucShowShape.ShapeList.Count - 1);
        }

        //删除权限验证，当前行有效
        private void DeleteCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.tvShape.FocusedRowHandle >= 0;
        }

        //发布权限验证，当前行有效
        private void ApplyCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.tvShape.FocusedRowHandle >= 0;
        }
        //复制权限验证，当前行有效
        private void CopyCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.tvShape.FocusedRowHandle >= 0;
        }

        //保存广告图形数据
        public void DoSaveShowShape(int sceneID)
        {
            SceneShapeStore sceneShape = new SceneShapeStore();
            // All stored rows for the scene are deleted first, so the loop below rewrites the
            // whole scene from the list instead of updating rows.
            sceneShape.DoDeleteBySceneID(sceneID);


            for (int i = 0; i < ucShowShape.ShapeList.Count; i++)
            {

                SceneShapeStore item = new SceneShapeStore();
                // Each row is flagged new before its fields are set and saved, so Save inserts it.
                item.SetIsNew(true);


                item.ShowSceneID = sceneID;
                // The stored ID comes from the list position, not from the row's ShapeID, so saved
                // numbering is always 1 to Count in display order.
                item.ShowShapeID = i + 1;
                item.ShapeType = ucShowShape.ShapeList[i].ShapeType;
                item.Width = ucShowShape.ShapeList[i].Width;
                item.Height = ucShowShape.ShapeList[i].Height;
                item.Color = ucShowShape.ShapeList[i].Color;
                item.BorderWidth = ucShowShape.ShapeList[i].BorderWidth;
                item.BorderColor = ucShowShape.ShapeList[i].BorderColor;
                item.Left = ucShowShape.ShapeList[i].Left;
                item.Top = ucShowShape.ShapeList[i].Top;
                item.Angle = ucShowShape.ShapeList[i].Angle;

                item.Save();
            }

        }

        //获取广告图形数据
        public void DoGetSceneShape(int sceneID)
        {
            // Clearing first means a scene with no stored rows leaves an empty list rather than
            // the previous scene's shapes.
            ucShowShape.ShapeList.Clear();
            SceneShapeStore sceneShape = new SceneShapeStore();
            sceneShape.DoRead(sceneID, true);
            while (sceneShape.MoveNext())
            {
                ucShowShape.ShapeList.Add(new ShapeData
                {
                    ShapeID = sceneShape.ShowShapeID,
                    ShapeType = sceneShape.ShapeType,
                    ShapeTypeText = sceneShape.ShapeType == 0 ? "矩形" : "圆",
                    Width = sceneShape.Width,
                    Height = sceneShape.Height,
                    Color = sceneShape.Color,
                    BorderWidth = sceneShape.BorderWidth,
                    BorderColor = sceneShape.BorderColor,
                    Left = sceneShape.Left,
                    Top = sceneShape.Top,
                    Angle = sceneShape.Angle
                });
            }
            // The reader is closed only after the loop has copied every row into the list.
            sceneShape.DoClose();

            this.gridShape.RefreshData();
            sceneShape = null;
        }


        //刷新序号
        private void RefreshShapeID()
        {
            // After a delete or a swap, numbers are rewritten from list positions; deleting the
            // second of three rows turns the old third row's ShapeID from 3 into 2.
            for (int i = 0; i < ucShowShape.ShapeList.Count; i++)
            {
                ucShowShape.ShapeList[i].ShapeID = i + 1;
            }
        }


        //添加
        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {

            ucShowShape.ShapeList.Add(new ShapeData
            {
                ShapeID = ucShowShape.ShapeList.Count + 1,
                ShapeType = this.cmbType.SelectedIndex,
                ShapeTypeText = this.cmbType.Text,
                Width = (double)this.sptWidth.Value,
                Height = (double)this.sptHeight.Value,
                Color = this.pupColor.Color.ToString(),
                BorderWidth = (double)this.sptBorderWidth.Value,
                BorderColor = this.pupBorderColor.Color.ToString(),
                Left = (double)this.sptLeft.Value,
                Top = (double)this.sptTop.Value,
                Angle = 0

            });

            this.gridShape.RefreshData();

            // Focus moves to the row just appended, which is the last index.
            this.tvShape.FocusedRowHandle = ucShowShape.ShapeList.Count - 1;

            this.DataChanged_Event(null, null);
        }

        //删除
        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            if (this.tvShape.FocusedRowHandle < 0)
            {
                MessageBox.Show("请选择一个项目", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The row is removed only when the user confirms; answering No leaves the list and
            // grid unchanged.
            if (MessageBox.Show("确定要删除吗?", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The focused handle is used directly as the list index, so rows are renumbered
                // immediately afterwards to close the gap.
                ucShowShape.ShapeList.RemoveAt(this.tvShape.FocusedRowHandle);
                this.RefreshShapeID();
                this.gridShape.RefreshData();

                this.DataChanged_Event(null, null);
            }
        }

        //往上移
        private void cmdUp_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = this.tvShape.FocusedRowHandle;
            if (selectIndex < 0)
            {
                MessageBox.Show("请选择一个项目", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (selectIndex == 0)
            {
                MessageBox.Show("已经最上部！", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            ShapeData itm = new ShapeData();
            // The row above is held in itm so the two entries can be swapped; with selectIndex 2,
            // rows 1 and 2 trade places.
            itm = ucShowShape.ShapeList[selectIndex - 1];
            ucShowShape.ShapeList[selectIndex - 1] = ucShowShape.ShapeList[selectIndex];
            ucShowShape.ShapeList[selectIndex] = itm;

            this.RefreshShapeID();

            this.gridShape.RefreshData();

            this.DataChanged_Event(null, null);

        }

        //往下移
        private void cmdDown_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = this.tvShape.FocusedRowHandle;
            if (selectIndex < 0)
            {
                MessageBox.Show("请选择一个项目", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // For a three-row list, index 2 is the last row and is rejected here.
            if (selectIndex == ucShowShape.ShapeList.Count - 1)
            {
                MessageBox.Show("已经最下部，不能下移！", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            ShapeData itm = new ShapeData();
            // Same swap as moving up, but with the row below.
            itm = ucShowShape.ShapeList[selectIndex + 1];
            ucShowShape.ShapeList[selectIndex + 1] = ucShowShape.ShapeList[selectIndex];
            ucShowShape.ShapeList[selectIndex] = itm;

            this.RefreshShapeID();

            this.gridShape.RefreshData();

            this.DataChanged_Event(null, null);

        }

        //复制
        private void cmdCopy_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = this.tvShape.FocusedRowHandle;

            // The copy is appended to the end of the list rather than inserted next to its source,
            // and it takes the next number after the current last row.
            ucShowShape.ShapeList.Add(new ShapeData
            {
                ShapeID = ucShowShape.ShapeList.Count + 1,
                ShapeType = ucShowShape.ShapeList[selectIndex].ShapeType,
                ShapeTypeText = ucShowShape.ShapeList[selectIndex].ShapeTypeText,
                Width = ucShowShape.ShapeList[selectIndex].Width,
                Height = ucShowShape.ShapeList[selectIndex].Height,
                Color = ucShowShape.ShapeList[selectIndex].Color,
                BorderWidth = ucShowShape.ShapeList[selectIndex].BorderWidth,
                BorderColor = ucShowShape.ShapeList[selectIndex].BorderColor,
                Left = ucShowShape.ShapeList[selectIndex].Left,
                Top = ucShowShape.ShapeList[selectIndex].Top,
                Angle = 0

            });

            this.gridShape.RefreshData();

            this.DataChanged_Event(null, null);
        }

        //发布
        private void cmdApply_Click(object sender, RoutedEventArgs e)
        {
            // This overwrites the focused row in place with the current editor values; the row
            // keeps its ShapeID and position.
            int selectIndex = this.tvShape.FocusedRowHandle;

            ucShowShape.ShapeList[selectIndex].ShapeType = this.cmbType.SelectedIndex;
            ucShowShape.ShapeList[selectIndex].ShapeTypeText = this.cmbType.Text;
            ucShowShape.ShapeList[selectIndex].Width = (double)this.sptWidth.Value;
            ucShowShape.ShapeList[selectIndex].Height = (double)this.sptHeight.Value;
            ucShowShape.ShapeList[selectIndex].Color = this.pupColor.Color.ToString();
            ucShowShape.ShapeList[selectIndex].BorderWidth = (double)this.sptBorderWidth.Value;
            ucShowShape.ShapeList[selectIndex].BorderColor = this.pupBorderColor.Color.ToString();
            ucShowShape.ShapeList[selectIndex].Left = (double)this.sptLeft.Value;
            ucShowShape.ShapeList[selectIndex].Top = (double)this.sptTop.Value;
            ucShowShape.ShapeList[selectIndex].Angle = 0;

            this.gridShape.RefreshData();
            this.DataChanged_Event(null, null);
        }

        //当前行改变
        private void gridShape_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            int selectIndex = this.tvShape.FocusedRowHandle;
            // The bounds check skips filling the editors when no data row is focused or the handle
            // lies beyond the list.
            if (selectIndex >= 0 && selectIndex < ucShowShape.ShapeList.Count)
            {
                this.cmbType.SelectedIndex = ucShowShape.ShapeList[selectIndex].ShapeType;
                // The row values are doubles while the spin editors hold decimals, so each value
                // is cast on the way in; the save paths cast it back to double.
                this.sptWidth.Value = (decimal)ucShowShape.ShapeList[selectIndex].Width;
                this.sptHeight.Value = (decimal)ucShowShape.ShapeList[selectIndex].Height;
                // The stored color strings are parsed back into Color values for the two color
                // editors.
                this.pupColor.Color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(ucShowShape.ShapeList[selectIndex].Color);
                this.sptBorderWidth.Value = (decimal)ucShowShape.ShapeList[selectIndex].BorderWidth;
                this.pupBorderColor.Color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(ucShowShape.ShapeList[selectIndex].BorderColor);

                // Angle has no editor here, so it is not loaded.
                this.sptLeft.Value = (decimal)ucShowShape.ShapeList[selectIndex].Left;
                this.sptTop.Value = (decimal)ucShowShape.ShapeList[selectIndex].Top;
            }
        }


        //2018-10-18  画形状
        public DrawingVisual DoDrawShape()
        {
            // The returned visual holds one drawing of the whole list; callers need to call this
            // again after an edit to see the change.
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                //数据库的值，小的显示在顶部，从后到前排序
                for (int i = ucShowShape.ShapeList.Count - 1; i >= 0; i--)
                {
                    // Each shape gets its own fill brush and border pen built from its stored
                    // color strings and border width.
                    SolidColorBrush brush = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(ucShowShape.ShapeList[i].Color));
                    Pen pen = new Pen(new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(ucShowShape.ShapeList[i].BorderColor)), ucShowShape.ShapeList[i].BorderWidth);


                    // Type 0 draws a rectangle whose top-left corner is at Left, Top; type 1 draws
                    // an ellipse below; any other type draws nothing.
                    if (ucShowShape.ShapeList[i].ShapeType == 0)
                    {
                        dc.DrawRectangle(brush, pen, new Rect(ucShowShape.ShapeList[i].Left, ucShowShape.ShapeList[i].Top, ucShowShape.ShapeList[i].Width, ucShowShape.ShapeList[i].Height));
                    }

                    if (ucShowShape.ShapeList[i].ShapeType == 1)
                    {
                        // The ellipse fits the same box as the rectangle would: Left 10, Top 20,
                        // Width 100, Height 50 gives center (60, 45) with radii 50 and 25.
                        Point center = new Point(ucShowShape.ShapeList[i].Left + ucShowShape.ShapeList[i].Width / 2, ucShowShape.ShapeList[i].Top + ucShowShape.ShapeList[i].Height / 2);
                        dc.DrawEllipse(brush, pen, center, ucShowShape.ShapeList[i].Width / 2, ucShowShape.ShapeList[i].Height / 2);
                    }


                }
            }
            // Because the loop runs from the end to index 0, the first list row is drawn last and
            // appears on top.
            return drawingVisual;
        }

        //2018-10-19  shape右键菜单，复制，粘贴 
        private void ContextMenu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Only when the command comes from a TableView is it disabled and marked handled,
            // which stops the query from routing further; any other sender is left untouched.
            if (sender is TableView)
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }
    }
}
