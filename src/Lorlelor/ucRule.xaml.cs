/*
 * Edits one rule group: its name, a grid of filter conditions (Action 0) and a grid of preset
 * winners (Action 1), each bound to a BindingList of display rows. Loading fills the lists from
 * RuleRepository and turns stored column IDs and relation codes into readable names. Saving
 * deletes the group's rules and inserts every row again in grid order, mapping names back to IDs
 * and codes, then reloads both lists. Preset winners can also be exported to Excel and imported
 * from it. Name edits, cell edits and successful imports all raise the same bubbling DataChanged
 * event.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using ColumnModels;
using RuleConfig;
using DataBlockStore;

namespace Lorlelor
{
    /// <summary>
    /// ucRule.xaml 的交互逻辑
    /// 常用规定：规定名称、筛选条件（Action 0）和预设中奖（Action 1），都保存在RuleRepository中
    /// </summary>
    public partial class ucRule : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised by txtRuleGroupName_EditValueChanged. The cell-edit handler and the import call
        /// that method directly.
        /// </summary>
        public static RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged",
                                                                                RoutingStrategy.Bubble,
                                                                                typeof(RoutedEventHandler),
                                                                                typeof(ucRule));

        public event RoutedEventHandler DataChanged
        {
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }
        }

        /// <summary>
        /// 关系的名称，顺序与CustomerTable.QueryCustomersFiltered中Relation的0到3一致
        /// </summary>
        static string[] strRelationNames = { "等于", "包含", "开头是", "结尾是" };

        /// <summary>
        /// Rows shown in the filter grid. DoGetFilters rebuilds them and DoSaveRules writes them
        /// back.
        /// </summary>
        BindingList<Filter> filterList = new BindingList<Filter>();
        /// <summary>
        /// Rows shown in the preset-winner grid, filled by DoGetPreDefs or DoLoadExcelData.
        /// </summary>
        BindingList<ColumnPreset> preDefList = new BindingList<ColumnPreset>();

        public ucRule()
        {
            InitializeComponent();

            // The grids are bound to these same list instances, so later Clear and Add calls
            // appear in the grids without resetting ItemsSource.
            gridFilter.ItemsSource = filterList;
            gridPreDef.ItemsSource = preDefList;
        }

        private void txtRuleGroupName_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Sender and arguments are unused, which lets other handlers call this method with
            // nulls just to raise DataChanged.
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = ucRule.DataChangedEvent;
            RaiseEvent(args);
        }

        private void txtRuleGroupName_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // A null value and an empty string fail with the same message. Any other value is
            // accepted, including one made only of spaces.
            if (e.Value == null)
            {
                e.IsValid = false;
                e.ErrorContent = "数据不能为空";
            }
            else
            {
                if (e.Value.ToString().Length == 0)
                {
                    e.IsValid = false;
                    e.ErrorContent = "数据不能为空";
                }
            }
        }

        private void tvRules_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            // Reuses the name-change handler, so a grid cell edit raises the same DataChanged
            // event.
            txtRuleGroupName_EditValueChanged(null, null);
        }

        public void DoGetRuleGroup(int ruleGroupID)
        {
            RuleGroup ruleGroup = new RuleGroup();

            ruleGroup.LoadById(ruleGroupID);

            // If no group has this ID, the name box keeps its current text.
            if (ruleGroup.ReadNext())
            {
                txtRuleGroupName.Text = ruleGroup.RuleGroupName;
            }

            ruleGroup.CloseReader();
        }

        public void DoGetFilters(int ruleGroupID)
        {
            filterList.Clear();

            RuleRepository rules = new RuleRepository();
            // The second argument selects the action: 0 reads filter conditions, and DoGetPreDefs
            // passes 1 to read preset winners.
            rules.OpenRuleReaderByGroup(ruleGroupID, 0);
            while (rules.ReadNextRule())
            {
                Filter filter = new Filter();
                filter.CustomerColumnID = rules.CustomerColumnID;
                // Each row runs one ColumnInfo query. A column ID with no match gives an empty
                // name, not an error.
                filter.CustomerColumnName = doGetColumnName(rules.CustomerColumnID);
                filter.Relation = rules.Relation;
                // Relation codes outside 0 to 3 show as an empty name.
                filter.RelationName = doGetRelationName(rules.Relation);
                filter.Value = rules.Value;
                filterList.Add(filter);
            }
            rules.CloseReader();
        }

        public void DoGetPreDefs(int ruleGroupID)
        {
            preDefList.Clear();

            RuleRepository rules = new RuleRepository();
            rules.OpenRuleReaderByGroup(ruleGroupID, 1);
            while (rules.ReadNextRule())
            {
                ColumnPreset preDef = new ColumnPreset();
                preDef.CustomerColumnID = rules.CustomerColumnID;
                preDef.CustomerColumnName = doGetColumnName(rules.CustomerColumnID);
                preDef.Relation = rules.Relation;
                preDef.RelationName = doGetRelationName(rules.Relation);
                preDef.Value = rules.Value;
                preDef.RangeStart = rules.RangeStart;
                preDef.RangeEnd = rules.RangeEnd;
                preDefList.Add(preDef);
            }
            rules.CloseReader();
        }

        public void DoSaveRuleGroup(int ruleGroupID)
        {
            RuleGroup ruleGroup = new RuleGroup();

            ruleGroup.LoadById(ruleGroupID);

            // The name is saved only when the group row already exists. An unknown ID saves
            // nothing.
            if (ruleGroup.ReadNext())
            {
                ruleGroup.RuleGroupName = txtRuleGroupName.Text;
                ruleGroup.Save();
            }

            ruleGroup.CloseReader();
        }

        /// <summary>
        /// 删除这个分类原有的规定，再按表格的顺序重新写入筛选条件和预设中奖
        /// </summary>
        public void DoSaveRules(int ruleGroupID)
        {
            // Committing both views first moves any cell still being edited into the lists, so the
            // last edit is included in the save.
            tvFilter.CommitEditing();
            tvPreDef.CommitEditing();

            RuleRepository rules = new RuleRepository();
            // 与MainWindow.DeleteRuleClick一样，按分类ID删除规定
            rules.DeleteRulesByGroup(ruleGroupID);

            // RuleOrder starts again at 1 for each action, so filters and presets are each
            // numbered 1, 2, 3 and so on in grid order.
            for (int i = 0; i < filterList.Count; i++)
            {
                // A new repository for each row, marked as new, makes every SaveRule an insert.
                // The delete above has already removed the group's old rows.
                rules = new RuleRepository();
                rules.SetIsNew(true);
                rules.RuleOrder = i + 1;
                rules.RuleGroupID = ruleGroupID;
                rules.Action = 0;
                // The name takes priority over the stored ID. Imported rows carry only a name, so
                // their ID comes from this lookup, and a name that matches no customer column
                // keeps the row's existing ID.
                rules.CustomerColumnID = doGetColumnID(filterList[i].CustomerColumnName, filterList[i].CustomerColumnID);
                // Same rule for the relation: a known name gives its index, and an unknown name
                // keeps the row's code.
                rules.Relation = doGetRelation(filterList[i].RelationName, filterList[i].Relation);
                rules.Value = filterList[i].Value;
                rules.SaveRule();
            }

            for (int i = 0; i < preDefList.Count; i++)
            {
                rules = new RuleRepository();
                rules.SetIsNew(true);
                rules.RuleOrder = i + 1;
                rules.RuleGroupID = ruleGroupID;
                rules.Action = 1;
                rules.CustomerColumnID = doGetColumnID(preDefList[i].CustomerColumnName, preDefList[i].CustomerColumnID);
                rules.Relation = doGetRelation(preDefList[i].RelationName, preDefList[i].Relation);
                rules.Value = preDefList[i].Value;
                rules.RangeStart = preDefList[i].RangeStart;
                rules.RangeEnd = preDefList[i].RangeEnd;
                rules.SaveRule();
            }

            // Reloading rebuilds both lists from the stored rows, so the grids show names and IDs
            // as the lookups resolved them.
            DoGetFilters(ruleGroupID);
            DoGetPreDefs(ruleGroupID);
        }

        /// <summary>
        /// 导出预设中奖
        /// </summary>
        public void DoExport(string strFile, string strFormat)
        {
            // Only the preset-winner view is exported. Any extension other than .xls or .xlsx does
            // nothing.
            switch (strFormat)
            {
                case ".xls":
                    tvPreDef.ExportToXls(strFile);
                    break;
                case ".xlsx":
                    tvPreDef.ExportToXlsx(strFile);
                    break;
            }
        }

        /// <summary>
        /// 导入预设中奖：各栏依次是栏位、关系、值、起始、结束，与DoExport导出的表格相同
        /// </summary>
        public void DoLoadExcelData(String strFile, bool firstRowIsName, bool preserveOldData)
        {
            gridPreDef.ShowLoadingPanel = true;

            try
            {
                // Uses the Winnovative Excel library. Only the first worksheet is read.
                Winnovative.ExcelLib.ExcelWorkbook book = new Winnovative.ExcelLib.ExcelWorkbook(strFile);
                book.LicenseKey = MainWindow.strLicenseKey;
                Winnovative.ExcelLib.ExcelWorksheet sheet = book.Worksheets[0];

                // UsedRange limits the table to the filled area. When firstRowIsName is true, the
                // first row becomes the column headers instead of data.
                DataTable excelData = sheet.GetDataTable(sheet.UsedRange, firstRowIsName);
                App.DoRemoveBlankRows(ref excelData);

                // An empty sheet leaves the current rows in place even when preserveOldData is
                // false, and raises no DataChanged.
                if (excelData.Rows.Count == 0)
                {
                    gridPreDef.ShowLoadingPanel = false;
                    return;
                }

                // Clearing happens only after the sheet has opened and has rows, so a file that
                // fails to open or has no data does not empty the grid.
                if (!preserveOldData)
                {
                    preDefList.Clear();
                }

                // Cells are read by position, so each row needs at least five columns. Column ID
                // and relation code stay unset; DoSaveRules resolves them from the names.
                foreach (DataRow row in excelData.Rows)
                {
                    ColumnPreset preDef = new ColumnPreset();
                    preDef.CustomerColumnName = row[0].ToString();
                    preDef.RelationName = row[1].ToString();
                    preDef.Value = row[2].ToString();
                    // Convert.ToInt32 accepts numeric cells or numeric text. A non-numeric cell
                    // throws and goes to the catch, and the rows already added stay in the list.
                    preDef.RangeStart = Convert.ToInt32(row[3]);
                    preDef.RangeEnd = Convert.ToInt32(row[4]);
                    preDefList.Add(preDef);
                }
            }
            catch
            {
                // Any failure, from opening the file to converting a cell, ends the import here.
                // The loading panel is hidden and no DataChanged is raised.
                gridPreDef.ShowLoadingPanel = false;
                return;
            }

            gridPreDef.ShowLoadingPanel = false;

            // The control is marked as changed only after an import finishes without an exception.
            txtRuleGroupName_EditValueChanged(null, null);
        }

        private string doGetColumnName(int columnID)
        {
            // Stays empty when no column has this ID.
            string columnName = "";
            ColumnInfo columnInfo = new ColumnInfo();
            columnInfo.OpenReaderByKey(columnID);
            if (columnInfo.ReadNext())
            {
                columnName = columnInfo.ColumnName;
            }
            columnInfo.CloseReader();
            return columnName;
        }

        /// <summary>
        /// 按名称在客户栏位中找栏位ID，找不到时保留原来的ID
        /// </summary>
        private int doGetColumnID(string columnName, int columnID)
        {
            ColumnInfo columnInfo = new ColumnInfo();
            // Only customer-type columns are searched, and the first name that matches exactly
            // (case-sensitive) wins.
            columnInfo.OpenReaderByType((int)CustomerHouseColumn.Customer);
            while (columnInfo.ReadNext())
            {
                if (columnInfo.ColumnName == columnName)
                {
                    columnID = columnInfo.ColumnID;
                    break;
                }
            }
            columnInfo.CloseReader();
            return columnID;
        }

        private string doGetRelationName(int relation)
        {
            // Any code outside the array, including a negative one, maps to an empty name.
            if (relation >= 0 && relation < strRelationNames.Length) return strRelationNames[relation];
            return "";
        }

        /// <summary>
        /// 按名称找关系，找不到时保留原来的关系
        /// </summary>
        private int doGetRelation(string relationName, int relation)
        {
            // Looks for an exact match among the four names. For example, 包含 gives 1, while an
            // empty or unknown name returns the code passed in.
            int index = Array.IndexOf(strRelationNames, relationName);
            if (index < 0) return relation;
            return index;
        }
    }
}
