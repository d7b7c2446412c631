/*
 * Edits the list of pipelines, each linking a source scene to a target customer group and a
 * starting column. A BindingList of PipelineItem is bound to the grid, and the scene and
 * customer-group pickers hold IDs in Tag. DoGetAllPipeline rebuilds the list from the store and
 * resolves display names through the pickers. Add and Apply copy the picker values into the list,
 * while deleting a saved row removes it from the store at once. Other changes wait for
 * DoSavePipeline. Focusing a row copies its values back into the pickers, and each edit raises
 * DataChanged. The grid's focused row handle is used directly as the list index throughout.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using CustomerData;
using Draws;
using PipelineData;

namespace Lorlelor
{
    /// <summary>
    /// ucPipeline.xaml 的交互逻辑
    /// 渠道：抽奖时把来源场次的中奖资料从起始列开始复制到目标客户资料
    /// </summary>
    public partial class ucPipeline : UserControl
    {
        public static RoutedEvent DataChangedEvent;

        /// <summary>
        /// Each item's IsNew flag decides between insert and update when saving.
        /// </summary>
        BindingList<PipelineItem> PipelineList = new BindingList<PipelineItem>();

        /// <summary>
        /// Both commands are enabled only while a row is focused, through the CanExecute handlers
        /// below.
        /// </summary>
        public static RoutedCommand DeleteCmd = new RoutedCommand();
        public static RoutedCommand ApplyCmd = new RoutedCommand();

        static ucPipeline()
        {
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucPipeline));
        }

        public ucPipeline()
        {
            InitializeComponent();

            gridPipeline.ItemsSource = PipelineList;

            // Scenes are read until LoadScene returns false. Tag holds the int scene ID.
            var scene = new DrawScene();
            scene.OpenReader();
            while (scene.LoadScene())
            {
                cmbSourceScene.Items.Add(new ComboBoxEditItem() { Content = scene.SceneName, Tag = scene.SceneID });
            }
            scene.CloseReader();

            var customerGroup = new CustomerGroup();
            customerGroup.OpenAllReader();
            while (customerGroup.ReadNext())
            {
                cmbCustomerGroup.Items.Add(new ComboBoxEditItem() { Content = customerGroup.CustomerGroupName, Tag = customerGroup.CustomerGroupID });
            }
            customerGroup.CloseReader();
        }

        public event RoutedEventHandler DataChanged
        {
            add { this.AddHandler(DataChangedEvent, value); }
            remove { this.RemoveHandler(DataChangedEvent, value); }
        }

        private void RaiseDataChanged()
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = DataChangedEvent;
            this.RaiseEvent(args);
        }

        private void cmdDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Guarantees the Delete and Apply handlers get a row index of 0 or more.
            e.CanExecute = tvPipeline.FocusedRowHandle >= 0;
        }

        private void cmdApply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = tvPipeline.FocusedRowHandle >= 0;
        }

        /// <summary>
        /// 没有项目带有该ID时返回 -1
        /// </summary>
        int GetItemIndex(ComboBoxEdit combo, int id)
        {
            for (int i = 0; i < combo.Items.Count; i++)
            {
                if ((int)((ComboBoxEditItem)combo.Items[i]).Tag == id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 列表中显示的名称；ID 已不存在时为空
        /// </summary>
        string GetItemText(ComboBoxEdit combo, int id)
        {
            // Depends on the pickers already being filled, which the constructor does first.
            int idx = GetItemIndex(combo, id);
            if (idx < 0)
                return "";
            return ((ComboBoxEditItem)combo.Items[idx]).Content.ToString();
        }

        public void DoGetAllPipeline()
        {
            // Rebuilds from scratch, discarding unsaved rows. Status and RecordCount are copied as
            // stored.
            PipelineList.Clear();
            PipelineRecord theTable = new PipelineRecord();
            theTable.OpenAllRecords();
            while (theTable.LoadNextRecord())
            {
                PipelineList.Add(new PipelineItem()
                {
                    PipelineID = theTable.PipelineID,
                    SourceSceneID = theTable.SourceSceneID,
                    SourceSceneName = GetItemText(cmbSourceScene, theTable.SourceSceneID),
                    CustomerGroupID = theTable.CustomerGroupID,
                    CustomerGroupName = GetItemText(cmbCustomerGroup, theTable.CustomerGroupID),
                    FromColumn = theTable.FromColumn,
                    Status = theTable.Status,
                    RecordCount = theTable.RecordCount,
                    IsNew = false
                });
            }
            theTable.CloseReader();
            gridPipeline.RefreshData();
        }

        /// <summary>
        /// 新添加的行插入，其余的行按 PipelineID 更新；删除的行在删除时已从数据库中删除
        /// </summary>
        public void DoSavePipeline()
        {
            for (int i = 0; i < PipelineList.Count; i++)
            {
                PipelineRecord theTable = new PipelineRecord();
                theTable.IsNew = PipelineList[i].IsNew;
                theTable.PipelineID = PipelineList[i].PipelineID;
                theTable.SourceSceneID = PipelineList[i].SourceSceneID;
                theTable.CustomerGroupID = PipelineList[i].CustomerGroupID;
                theTable.FromColumn = PipelineList[i].FromColumn;
                theTable.Status = PipelineList[i].Status;
                theTable.RecordCount = PipelineList[i].RecordCount;
                theTable.SaveRecord();
                // Cleared after each save so the next save updates instead of inserting again.
                PipelineList[i].IsNew = false;
            }
        }

        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {
            if (cmbSourceScene.SelectedIndex < 0 || cmbCustomerGroup.SelectedIndex < 0)
            {
                MessageBox.Show("请先选择来源场次和目标客户资料!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // 新行的 PipelineID 为列表中最大的 PipelineID 加 1
            int newID = 0;
            for (int i = 0; i < PipelineList.Count; i++)
            {
                if (PipelineList[i].PipelineID > newID)
                    newID = PipelineList[i].PipelineID;
            }
            // Example: existing IDs 2 and 5 give 6. An empty list gives 1.
            newID++;

            // Names come from the pickers' text. Status and RecordCount start at 0.
            PipelineList.Add(new PipelineItem()
            {
                PipelineID = newID,
                SourceSceneID = (int)(cmbSourceScene.SelectedItem as ComboBoxEditItem).Tag,
                SourceSceneName = cmbSourceScene.Text,
                CustomerGroupID = (int)(cmbCustomerGroup.SelectedItem as ComboBoxEditItem).Tag,
                CustomerGroupName = cmbCustomerGroup.Text,
                FromColumn = (int)sptFromColumn.Value,
                Status = 0,
                RecordCount = 0,
                IsNew = true
            });
            gridPipeline.RefreshData();
            // The new row is last, so its handle is Count - 1.
            tvPipeline.FocusedRowHandle = PipelineList.Count - 1;
            RaiseDataChanged();
        }

        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            if (tvPipeline.FocusedRowHandle < 0)
            {
                MessageBox.Show("请先选择要删除的渠道!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            string strMsg = "删除后无法恢复，是否确定?";
            if (MessageBox.Show(strMsg, App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // 已保存的行立即从数据库中删除
                if (!PipelineList[tvPipeline.FocusedRowHandle].IsNew)
                {
                    // Only saved rows exist in the store, so new ones are simply dropped from the
                    // list.
                    PipelineRecord theTable = new PipelineRecord();
                    theTable.DeleteById(PipelineList[tvPipeline.FocusedRowHandle].PipelineID);
                }
                PipelineList.RemoveAt(tvPipeline.FocusedRowHandle);
                gridPipeline.RefreshData();
                RaiseDataChanged();
            }
        }

        private void cmdApply_Click(object sender, RoutedEventArgs e)
        {
            // CanExecute ensures idx is 0 or more.
            int idx = tvPipeline.FocusedRowHandle;
            if (cmbSourceScene.SelectedIndex < 0 || cmbCustomerGroup.SelectedIndex < 0)
            {
                MessageBox.Show("请先选择来源场次和目标客户资料!", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Edits the item in place and leaves IsNew, Status and RecordCount unchanged, so a
            // saved item is updated on the next DoSavePipeline.
            PipelineList[idx].SourceSceneID = (int)(cmbSourceScene.SelectedItem as ComboBoxEditItem).Tag;
            PipelineList[idx].SourceSceneName = cmbSourceScene.Text;
            PipelineList[idx].CustomerGroupID = (int)(cmbCustomerGroup.SelectedItem as ComboBoxEditItem).Tag;
            PipelineList[idx].CustomerGroupName = cmbCustomerGroup.Text;
            PipelineList[idx].FromColumn = (int)sptFromColumn.Value;
            gridPipeline.RefreshData();
            RaiseDataChanged();
        }

        private void tvPipeline_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            int idx = tvPipeline.FocusedRowHandle;
            if (idx >= 0 && idx < PipelineList.Count)
            {
                // An ID missing from a picker gives -1 and clears that picker's selection.
                cmbSourceScene.SelectedIndex = GetItemIndex(cmbSourceScene, PipelineList[idx].SourceSceneID);
                cmbCustomerGroup.SelectedIndex = GetItemIndex(cmbCustomerGroup, PipelineList[idx].CustomerGroupID);
                sptFromColumn.Value = PipelineList[idx].FromColumn;
            }
        }
    }

    /// <summary>
    /// 渠道的一行
    /// </summary>
    public class PipelineItem
    {
        /// <summary>
        /// Identifies the record for update and delete. New rows get the list maximum plus 1.
        /// </summary>
        public int PipelineID { get; set; }
        public int SourceSceneID { get; set; }
        public string SourceSceneName { get; set; }
        public int CustomerGroupID { get; set; }
        public string CustomerGroupName { get; set; }
        /// <summary>
        /// Taken from sptFromColumn on add and apply.
        /// </summary>
        public int FromColumn { get; set; }
        public int Status { get; set; }
        public int RecordCount { get; set; }
        /// <summary>
        /// True until DoSavePipeline inserts the row.
        /// </summary>
        public bool IsNew { get; set; }
    }
}
