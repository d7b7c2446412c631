/*
 * Holds one scene record (ID, order, name, winner count) in fields and moves it to and from SQLite
 * over App.Connection. Reading is a three-step sequence on the shared m_objSQLiteDataReader:
 * OpenReader runs the query, each LoadFromReader call copies the next row into the fields, and
 * CloseReader ends it. Save writes the fields back as an insert or an update, chosen by the
 * SetIsNew flag. ExistsById checks for a row with a given ID, but it replaces and then nulls the
 * shared reader, so it should not be called between OpenReader and CloseReader.
 */
namespace WinnerScenes {
	using System;
	using System.Data;
	using System.Data.SQLite;
	using Localization2;
	using Lorlelor;

	/// <summary>
	/// 中奖信息类
	/// </summary>
	class WinnerScene {
		public WinnerScene() {

			m_strSceneName = "";

		}

		/// <summary>
		/// 流程用，判读是否是新增数据
		/// </summary>
		private bool m_blNew;
		/// <summary>
		/// 流程用，判读是否是新增数据
		/// </summary>
		public bool GetIsNew() {
			return m_blNew;
		}
		/// <summary>
		/// 流程用，判读是否是新增数据
		/// </summary>
		public void SetIsNew(bool blNew) {
			m_blNew = blNew;
		}

		/// <summary>
		/// 中奖场次的标识
		/// </summary>
		private int m_intWinnerSceneID;
		/// <summary>
		/// 中奖场次的标识
		/// </summary>
		public int WinnerSceneID {
			get { return m_intWinnerSceneID; }
			set { m_intWinnerSceneID = value; }
		}

		/// <summary>
		/// 顺序号
		/// </summary>
		private int m_intSceneOrder;
		/// <summary>
		/// 顺序号
		/// </summary>
		public int SceneOrder {
			get { return m_intSceneOrder; }
			set { m_intSceneOrder = value; }
		}

		/// <summary>
		/// 文字描述
		/// </summary>
		private string m_strSceneName;
		/// <summary>
		/// 文字描述
		/// </summary>
		public string SceneName {
			get { return m_strSceneName; }
			set { m_strSceneName = value; }
		}

		/// <summary>
		/// 中奖人数
		/// </summary>
		private int m_intTotalWinners;
		/// <summary>
		/// 中奖人数
		/// </summary>
		public int TotalWinners {
			get { return m_intTotalWinners; }
			set { m_intTotalWinners = value; }
		}

		/// <summary>
		/// Columns are found by name on each call, so their position in the query result does not
		/// matter. Returns false once the reader has no more rows, and the fields keep the last row
		/// read.
		/// </summary>
		public bool LoadFromReader() {

			int intIndex = 0;

			if (m_objSQLiteDataReader.Read() == true) {
				intIndex = m_objSQLiteDataReader.GetOrdinal(StringTable.kiC3SpZwr3(58560));
				m_intWinnerSceneID = m_objSQLiteDataReader.GetInt32(intIndex);

				intIndex = m_objSQLiteDataReader.GetOrdinal(StringTable.kiC3SpZwr3(37742));
				m_intSceneOrder = m_objSQLiteDataReader.GetInt32(intIndex);

				intIndex = m_objSQLiteDataReader.GetOrdinal(StringTable.kiC3SpZwr3(37766));
				m_strSceneName = m_objSQLiteDataReader.GetString(intIndex);

				intIndex = m_objSQLiteDataReader.GetOrdinal(StringTable.kiC3SpZwr3(37978));
				m_intTotalWinners = m_objSQLiteDataReader.GetInt32(intIndex);

				return true;
			}

			//--- 返回 ---------
			return false;
		}

		public void CloseReader() {
			// Needs a reader from OpenReader; after ExistsById the field is null.
			if (m_objSQLiteDataReader.IsClosed == false) {
				m_objSQLiteDataReader.Close();
			}
		}

		public void OpenReader() {

			string strSQL = StringTable.kiC3SpZwr3(58590);

			SQLiteCommand objCommand = new SQLiteCommand(App.Connection);
			objCommand.CommandText = strSQL;
			m_objSQLiteDataReader = objCommand.ExecuteReader();
		}

		/// <summary>
		/// Fills a DataSet with the select for this record, then edits or adds one row from the
		/// fields and lets the adapter write it. An added row goes through InsertCommand and a
		/// changed row through UpdateCommand. An insert does not change WinnerSceneID. Returns true
		/// whenever no exception is thrown.
		/// </summary>
		public bool Save() {

			string strSQL = "";
			if (m_blNew == true) {
				strSQL = StringTable.kiC3SpZwr3(58690);
			}
			else {
				// For an existing record the ID is appended to the select, so only that row is
				// loaded.
				strSQL = StringTable.kiC3SpZwr3(58750) +
					m_intWinnerSceneID.ToString();
			}

			SQLiteCommand objCommand = new SQLiteCommand(App.Connection);

			objCommand.CommandText = strSQL;
			SQLiteDataAdapter objDataAdapter = new SQLiteDataAdapter(objCommand);


			//--- 正确的方式 ------------
			objDataAdapter.InsertCommand = new SQLiteCommand(
				StringTable.kiC3SpZwr3(58852), App.Connection);

			// Each parameter names a source column, so the adapter reads its value from that
			// column of the row being written.
			objDataAdapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39416), DbType.Int32, 4, StringTable.kiC3SpZwr3(37742)); // 顺序号
			objDataAdapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39442), DbType.String, 255, StringTable.kiC3SpZwr3(37766)); // 文字描述
			objDataAdapter.InsertCommand.Parameters.Add(StringTable.kiC3SpZwr3(39706), DbType.Int32, 4, StringTable.kiC3SpZwr3(37978)); // 中奖人数

			//--- 正确的方式 ------------
			objDataAdapter.UpdateCommand = new SQLiteCommand(
				StringTable.kiC3SpZwr3(59080), App.Connection);

			// Unlike the insert, the update also takes the ID column.
			objDataAdapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(59350), DbType.Int32, 4, StringTable.kiC3SpZwr3(58560)); // 中奖场次的标识
			objDataAdapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39416), DbType.Int32, 4, StringTable.kiC3SpZwr3(37742)); // 顺序号
			objDataAdapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39442), DbType.String, 255, StringTable.kiC3SpZwr3(37766)); // 文字描述
			objDataAdapter.UpdateCommand.Parameters.Add(StringTable.kiC3SpZwr3(39706), DbType.Int32, 4, StringTable.kiC3SpZwr3(37978)); // 中奖人数


			DataSet objDataSet = new DataSet(StringTable.kiC3SpZwr3(40886));
			objDataAdapter.Fill(objDataSet);
			DataTable tblData = objDataSet.Tables[0];

			DataRow rowData;
			if (m_blNew == true) {
				rowData = tblData.NewRow();
				tblData.Rows.Add(rowData);
			}
			else {
				// Assumes the select found the row; with no rows, this index throws.
				rowData = tblData.Rows[0];
			}

			rowData[StringTable.kiC3SpZwr3(37742)] = m_intSceneOrder; // 顺序号
			rowData[StringTable.kiC3SpZwr3(37766)] = m_strSceneName; // 文字描述
			rowData[StringTable.kiC3SpZwr3(37978)] = m_intTotalWinners; // 中奖人数

			objDataAdapter.Update(objDataSet);

			objCommand.Dispose();
			objDataAdapter.Dispose();

			//--- 返回 ---------
			return true;
		}

		public bool ExistsById(int intSceneID) {
			bool blDataReturned = false;

			string strSQL = StringTable.kiC3SpZwr3(59382) +
				intSceneID.ToString();

			SQLiteCommand objCommand = new SQLiteCommand(App.Connection);
			objCommand.CommandText = strSQL;
			m_objSQLiteDataReader = objCommand.ExecuteReader();

			if (m_objSQLiteDataReader.Read() == true) {
				blDataReturned = true;
			}

			m_objSQLiteDataReader.Close();
			m_objSQLiteDataReader = null;

			//--- 返回 ---------
			return blDataReturned;
		}

		private SQLiteDataReader m_objSQLiteDataReader;
	}
}
