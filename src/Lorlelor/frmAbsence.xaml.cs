/*
 * Lets the user tick rows of a database table in a grid and passes the ticked rows to the owning
 * window. DoGetWinnerHeaders builds the columns. DoGetWinners then stores the table name and has
 * the dispatcher run OnProcessLoadData behind a loading panel. The checkbox column and the boolean
 * column added to the loaded table share one field name, which is how ticks reach the rows that
 * cmdOK_Click filters.
 */
namespace Lorlelor {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Data;
	using DevExpress.Xpf.Grid;
	using ColumnHeaders;
	using Database;
	using System.Collections.Generic;
	using System.Windows.Threading;
	using Localization2;

	public partial class frmAbsence : Window {
		private string m_strTableName;

		public delegate void Process();

		public frmAbsence() {

			m_strTableName = "";

			this.InitializeComponent();
		}

		public void DoGetWinnerHeaders(string strTableName) {
			int intIndex = 0;
			GridColumn bndItem;
			ReportHeader objWinnerColumnHelper;

			//--- 首列是选择 ---------
			gridData.Columns.Clear();
			// Earlier columns are cleared first, so a second call rebuilds the column set rather
			// than appending to it.
			bndItem = new GridColumn() {
				Header = StringTable.kiC3SpZwr3(59478),
				Width = 40,
				AllowEditing = DevExpress.Utils.DefaultBoolean.True,
				FieldName = StringTable.kiC3SpZwr3(59486)
			};

			gridData.Columns.Add(bndItem);

			//--- 得到中奖列的头部 -------
			objWinnerColumnHelper = new ReportHeader();
			objWinnerColumnHelper.SetTableName(strTableName);
			objWinnerColumnHelper.OpenReader();

			while (objWinnerColumnHelper.ReadHeader() == true) {
				// Field names take a running suffix, so the first header read gets index 0, the
				// second 1, and so on.
				bndItem = new GridColumn() {
					Header = objWinnerColumnHelper.Header,
					ReadOnly = true, // 只读
					FieldName = StringTable.kiC3SpZwr3(678) + intIndex++.ToString()
				};
				gridData.Columns.Add(bndItem);
			}

			objWinnerColumnHelper.CloseReader();

			//--- 行尾 -------------
			bndItem = new GridColumn() {
				Header = StringTable.kiC3SpZwr3(57666),
				FieldName = StringTable.kiC3SpZwr3(57666),
				Visible = false, // 不可见
			};
			gridData.Columns.Add(bndItem);

		}

		public void DoGetWinners(string strTableName) {
			//--- 记录参数
			m_strTableName = strTableName;

			// --- 流程: 屏幕显示加载状态
			Process objProcess = new Process(OnProcessLoadData);
			gridData.ShowLoadingPanel = true;
			// Runs the load at Background priority once the loading panel flag is on; the load
			// turns the flag off again.
			Dispatcher.Invoke(DispatcherPriority.Background, objProcess);
		}

		private void OnProcessLoadData() {
			TableRecord objInvokeHelper = new TableRecord();
			objInvokeHelper.SetTableName(m_strTableName);
			// The added boolean column starts as DBNull in every row, which cmdOK_Click treats
			// like an unticked row.
			DataTable tblData = objInvokeHelper.LoadTable();


			//--- 加入选择
			tblData.Columns.Add(StringTable.kiC3SpZwr3(59486), typeof(System.Boolean));

			//--- 在这里挂表记录 ---------
			gridData.ItemsSource = tblData;

			// --- 流程: 屏幕显示停止状态
			gridData.ShowLoadingPanel = false;
			tvData.BestFitColumns();

		}


		private void Window_Closed(object sender, EventArgs e) {

			// --- 清脏
			gridData.ItemsSource = null;
		}


		private void cmdOK_Click(object sender, RoutedEventArgs e) {
			//--- 更新数据
			DataTable tblData = (DataTable)gridData.ItemsSource;

			//--- 复制内存表
			DataTable clonedDataTable = new DataTable();
			// Filtering works on a copy, so rows removed here stay in the grid's own table. The
			// loop runs backwards so a removal never shifts a row not yet visited. With ticks
			// true, DBNull, false, rows 2 and 1 are removed and only row 0 is passed on.
			clonedDataTable = tblData.Copy();


			//--- 去除未选择的数据 -----------
			for (int intIndex = clonedDataTable.Rows.Count - 1; intIndex >= 0; intIndex--) {
				DataRow rowData = clonedDataTable.Rows[intIndex];

				//--- 空数据不要
				if (rowData[StringTable.kiC3SpZwr3(59486)] == DBNull.Value) {
					clonedDataTable.Rows.Remove(rowData);
				}
				//--- FALSE数据不要
				else if ((bool)rowData[StringTable.kiC3SpZwr3(59486)] == false) {
					clonedDataTable.Rows.Remove(rowData);
				}
			}


			// The owner is only called when at least one row is ticked, and it must be a frmLorlelor
			// or the cast throws.
			if (clonedDataTable.Rows.Count > 0) {
				frmLorlelor lorlelorForm = (frmLorlelor)this.Owner;
				lorlelorForm.DoRemoveAbsenceWinner(clonedDataTable);
			}

			this.Close();
		}

		private void cmdCancel_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}

	}
}
