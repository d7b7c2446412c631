/*
 * Lets the user view and edit where each round-winner display column starts, for one scene.
 * DoGetRoundWinnerShowColumn fills a static list from the scene's stored column rows, keeping at
 * most columnCount rows and padding any shortfall with defaults; the grid edits that list in
 * place. On OK, every stored row for the scene is deleted and the list is written back one row at
 * a time. Call DoGetRoundWinnerShowColumn before showing the window so the scene is known.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using SceneLayout;

namespace Lorlelor
{
    /// <summary>
    /// frmRoundWinnerShowColumn.xaml 的交互逻辑
    /// </summary>
    public partial class frmRoundWinnerShowColumn : Window
    {
        //整体赋值，只需要静态一次
        public static BindingList<RoundWinnerColumnData> RoundWinnerColumnList = new BindingList<RoundWinnerColumnData>();

        /// <summary>
        /// Set only by DoGetRoundWinnerShowColumn; if it was never called, OK saves under scene 0.
        /// </summary>
        private int scnID;
        public frmRoundWinnerShowColumn()
        {
            InitializeComponent();

            // The grid binds to the static list, so every instance of this window shows and edits
            // the same rows.
            gridData.ItemsSource = RoundWinnerColumnList;
        }



        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            // The save runs before DialogResult is set, so the caller sees true only after the
            // save has returned.
            DoSaveRoundWinnerShowColumn(scnID);
            this.DialogResult = true;
            this.Close();
        }


        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {

            this.DialogResult = false;
            this.Close();
        }

        // 指定场次 显示列数
        public void DoGetRoundWinnerShowColumn(int sceneID, int columnCount)
        {
            scnID = sceneID;

            int iCount = 0;
            // Cleared first so rows from a previously loaded scene do not carry over.
            RoundWinnerColumnList.Clear();
           
          SceneColumnRepository tbRoundWinnerColumn = new SceneColumnRepository();
                tbRoundWinnerColumn.OpenSceneReader(sceneID);
                while (tbRoundWinnerColumn.ReadNextRow())
                {                   
                    RoundWinnerColumnList.Add(new RoundWinnerColumnData
                    {
                        ColumnOrder = tbRoundWinnerColumn.ColumnOrder,   // 列号
                        ColumnLeft = tbRoundWinnerColumn.ColumnLeft
                    });
                iCount += 1;
                    // iCount is already 1 at the first check, so a columnCount of 0 or less never
                    // matches and every stored row is read.
                    if (iCount == columnCount) break;
                }
                tbRoundWinnerColumn.CloseReader();

            // 配置表内容不足 columnCount 个时
            if (RoundWinnerColumnList.Count < columnCount)
            {

                // Numbering continues from the row count, not from the stored ColumnOrder values;
                // e.g. 2 stored rows with columnCount 4 adds orders 3 and 4, each at ColumnLeft
                // 10.
                for (int iCol = RoundWinnerColumnList.Count + 1; iCol <= columnCount; iCol++)
                {
                    RoundWinnerColumnList.Add(new RoundWinnerColumnData
                    {
                        ColumnOrder = iCol,   // 列号
                        ColumnLeft = 10
                    });
                }
            }
            gridData.RefreshData();
        }

        // 保存某场次的显示列数据
        public void DoSaveRoundWinnerShowColumn(int sceneID)
        {
            SceneColumnRepository RoundWinnerColumndel = new SceneColumnRepository();
            // Deleting before reinserting means rows no longer in the list disappear from storage.
            RoundWinnerColumndel.DeleteScene(sceneID);   // 删除所有指定的场次记录在重新记录

            for (int iCol = 0; iCol < RoundWinnerColumnList.Count; iCol++)
            {
                    SceneColumnRepository tbRoundWinnerColumn = new SceneColumnRepository();
                    tbRoundWinnerColumn.SetIsNew(true);
                    tbRoundWinnerColumn.SceneID = sceneID;
                    tbRoundWinnerColumn.ColumnOrder = RoundWinnerColumnList[iCol].ColumnOrder;
                    tbRoundWinnerColumn.ColumnLeft = RoundWinnerColumnList[iCol].ColumnLeft;
                    tbRoundWinnerColumn.SaveScene();
               
            }
        }


    }
}
