/*
 * Stores and loads a scene's text items in the SQLite table showtext, one row per item keyed by id
 * and parentid. Each row's columns are mirrored in private fields exposed as properties. Save
 * writes those fields back as an insert when SetIsNew(true) was called, and as an update of the
 * existing row otherwise. Reading a scene takes three calls in order: DoRead opens a reader over
 * the scene's rows, each Reading call copies the next row into the same fields, and DoClose closes
 * the reader. DoDeleteBySceneID removes every row of a scene at once, and all commands run on
 * App.Connection.
 */
using System.Data;
using System.Data.SQLite;
using Lorlelor;

namespace ShowTextStorage
{
	class ShowTextElement
	{

		/// <summary>
		/// Chooses the path Save takes; if left false, Save looks for an existing row to update
		/// instead of adding one.
		/// </summary>
		private bool mbOfNew = false;
		/// <summary>
		/// Written into the id column as it is, so an insert needs the caller to set ShowTextID
		/// first; together with parentid it selects the row to update.
		/// </summary>
		private int mnID = 0;
		private int mnParentSceneID = 0;
		private int mnDirection = 0;
		private string mnContent = string.Empty;
		private string mnFontName = string.Empty;
		private string mnColor = string.Empty;
		private double mnFontSize = 0;
		private double mnAngle = 0;
		private double mnLeft = 0;
		private double mnTop = 0;
		private bool mbFontItalic = false;
		private bool mbFontBold = false;
		private bool mbHasWildcard = false;
		/// <summary>
		/// Null until DoRead runs, so calling Reading or DoClose before that throws a
		/// NullReferenceException; the reader stays open between Reading calls.
		/// </summary>
		private SQLiteDataReader mrReader;
		/// <summary>
		/// 是否添加
		/// </summary>
		public void SetIsNew(bool pbOfNew)
		{
			this.mbOfNew = pbOfNew;
		}
		/// <summary>
		/// 广告文本ID
		/// </summary>
		public int ShowTextID
		{
			get { return this.mnID; }
			set { this.mnID = value; }
		}
		/// <summary>
		/// 广告场景ID
		/// </summary>
		public int ShowSceneID
		{
			get { return this.mnParentSceneID; }
			set { this.mnParentSceneID = value; }
		}
		/// <summary>
		/// 方向(0:横排 1:竖排)
		/// </summary>
		public int Direction
		{
			get { return this.mnDirection; }
			set { this.mnDirection = value; }
		}
		/// <summary>
		/// 文本内容
		/// </summary>
		public string Content
		{
			get { return this.mnContent; }
			set { this.mnContent = value; }
		}
		/// <summary>
		/// 字体
		/// </summary>
		public string FontName
		{
			get { return this.mnFontName; }
			set { this.mnFontName = value; }
		}
		/// <summary>
		/// 颜色
		/// </summary>
		public string Color
		{
			get { return this.mnColor; }
			set { this.mnColor = value; }
		}
		/// <summary>
		/// 字号
		/// </summary>
		public double FontSize
		{
			get { return this.mnFontSize; }
			set { this.mnFontSize = value; }
		}
		/// <summary>
		/// 旋转角度
		/// </summary>
		public double Angle
		{
			get { return this.mnAngle; }
			set { this.mnAngle = value; }
		}
		/// <summary>
		/// 左上角X坐标
		/// </summary>
		public double Left
		{
			get { return this.mnLeft; }
			set { this.mnLeft = value; }
		}
		/// <summary>
		/// 左上角Y坐标
		/// </summary>
		public double Top
		{
			get { return this.mnTop; }
			set { this.mnTop = value; }
		}
		/// <summary>
		/// 斜体
		/// </summary>
		public bool FontItalic
		{
			get { return this.mbFontItalic; }
			set { this.mbFontItalic = value; }
		}
		/// <summary>
		/// 粗体
		/// </summary>
		public bool FontBold
		{
			get { return this.mbFontBold; }
			set { this.mbFontBold = value; }
		}
		/// <summary>
		/// 是否包含通配符
		/// </summary>
		public bool HasWildcard
		{
			get { return this.mbHasWildcard; }
			set { this.mbHasWildcard = value; }
		}

		/// <summary>
		/// 保存文本
		/// </summary>
		/// <returns>true:保存成功 false:保存失败</returns>
		public bool Save()
		{
			string lstrSql = "";
			// A condition that is never true returns no rows but still gives Fill the table's
			// columns, so a blank row with the right schema can be added.
			if (mbOfNew == true)
				lstrSql = "SELECT * FROM showtext WHERE 1=2";
			else
				lstrSql = "SELECT * FROM showtext WHERE id=@id AND parentid=@parentid";

			// The select command decides which rows Fill brings in; Update later runs the insert
			// and update commands set below against whatever rows changed.
			SQLiteDataAdapter lrAdapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = lstrSql });
			if (mbOfNew == false)
			{
				// These values pick the one row an update will change, for example id 4 in scene
				// 2.
				lrAdapter.SelectCommand.Parameters.AddWithValue("@id", mnID);
				lrAdapter.SelectCommand.Parameters.AddWithValue("@parentid", mnParentSceneID);
			}

			// Each parameter names a source column of the DataRow, so Update fills it from that
			// row's value rather than from a fixed value.
			lrAdapter.InsertCommand = new SQLiteCommand("INSERT INTO showtext(id,parentid,Direction,Content,FontName,Color,FontSize,Angle,Left,Top,FontItalic,FontBold,HasWildcard) VALUES(@id,@parentid,@Direction,@Content,@FontName,@Color,@FontSize,@Angle,@Left,@Top,@FontItalic,@FontBold,@HasWildcard)", App.Connection);
			lrAdapter.InsertCommand.Parameters.Add("@id", System.Data.DbType.Int32, 4, "id");
			lrAdapter.InsertCommand.Parameters.Add("@parentid", System.Data.DbType.Int32, 4, "parentid");
			lrAdapter.InsertCommand.Parameters.Add("@Direction", System.Data.DbType.Int32, 4, "Direction");
			lrAdapter.InsertCommand.Parameters.Add("@Content", System.Data.DbType.String, 255, "Content");
			lrAdapter.InsertCommand.Parameters.Add("@FontName", System.Data.DbType.String, 255, "FontName");
			lrAdapter.InsertCommand.Parameters.Add("@Color", System.Data.DbType.String, 16, "Color");
			lrAdapter.InsertCommand.Parameters.Add("@FontSize", System.Data.DbType.Double, 8, "FontSize");
			lrAdapter.InsertCommand.Parameters.Add("@Angle", System.Data.DbType.Double, 8, "Angle");
			lrAdapter.InsertCommand.Parameters.Add("@Left", System.Data.DbType.Double, 8, "Left");
			lrAdapter.InsertCommand.Parameters.Add("@Top", System.Data.DbType.Double, 8, "Top");
			lrAdapter.InsertCommand.Parameters.Add("@FontItalic", System.Data.DbType.Boolean, 1, "FontItalic");
			lrAdapter.InsertCommand.Parameters.Add("@FontBold", System.Data.DbType.Boolean, 1, "FontBold");
			lrAdapter.InsertCommand.Parameters.Add("@HasWildcard", System.Data.DbType.Boolean, 1, "HasWildcard");

			// The WHERE clause takes id and parentid from the row, which Save sets to the same
			// values it selected with, so only that row changes.
			lrAdapter.UpdateCommand = new SQLiteCommand("UPDATE showtext SET Direction=@Direction, Content=@Content, FontName=@FontName, Color=@Color, FontSize=@FontSize, Angle=@Angle, Left=@Left, Top=@Top, FontItalic=@FontItalic, FontBold=@FontBold, HasWildcard=@HasWildcard WHERE id=@id AND parentid=@parentid", App.Connection);
			lrAdapter.UpdateCommand.Parameters.Add("@id", System.Data.DbType.Int32, 4, "id");
			lrAdapter.UpdateCommand.Parameters.Add("@parentid", System.Data.DbType.Int32, 4, "parentid");
			lrAdapter.UpdateCommand.Parameters.Add("@Direction", System.Data.DbType.Int32, 4, "Direction");
			lrAdapter.UpdateCommand.Parameters.Add("@Content", System.Data.DbType.String, 255, "Content");
			lrAdapter.UpdateCommand.Parameters.Add("@FontName", System.Data.DbType.String, 255, "FontName");
			lrAdapter.UpdateCommand.Parameters.Add("@Color", System.Data.DbType.String, 16, "Color");
			lrAdapter.UpdateCommand.Parameters.Add("@FontSize", System.Data.DbType.Double, 8, "FontSize");
			lrAdapter.UpdateCommand.Parameters.Add("@Angle", System.Data.DbType.Double, 8, "Angle");
			lrAdapter.UpdateCommand.Parameters.Add("@Left", System.Data.DbType.Double, 8, "Left");
			lrAdapter.UpdateCommand.Parameters.Add("@Top", System.Data.DbType.Double, 8, "Top");
			lrAdapter.UpdateCommand.Parameters.Add("@FontItalic", System.Data.DbType.Boolean, 1, "FontItalic");
			lrAdapter.UpdateCommand.Parameters.Add("@FontBold", System.Data.DbType.Boolean, 1, "FontBold");
			lrAdapter.UpdateCommand.Parameters.Add("@HasWildcard", System.Data.DbType.Boolean, 1, "HasWildcard");

			DataSet lrSet = new DataSet("showtext");
			// Brings in no rows for a new item and the matching row otherwise; the result is read
			// back as the first table of the set.
			lrAdapter.Fill(lrSet);
			DataTable lrTable = lrSet.Tables[0];
			DataRow lrRow;
			// A row added through Rows.Add is marked as added, so Update sends it through the
			// insert command; in the update case Rows[0] throws IndexOutOfRangeException when no
			// row matched id and parentid.
			if (mbOfNew == true)
			{
				lrRow = lrTable.NewRow();
				lrTable.Rows.Add(lrRow);
			}
			else
				lrRow = lrTable.Rows[0];

			// All thirteen columns are set from the fields, so the saved row takes every current
			// value of the object.
			lrRow["id"] = mnID;
			lrRow["parentid"] = mnParentSceneID;
			lrRow["Direction"] = mnDirection;
			lrRow["Content"] = mnContent;
			lrRow["FontName"] = mnFontName;
			lrRow["Color"] = mnColor;
			lrRow["FontSize"] = mnFontSize;
			lrRow["Angle"] = mnAngle;
			lrRow["Left"] = mnLeft;
			lrRow["Top"] = mnTop;
			lrRow["FontItalic"] = mbFontItalic;
			lrRow["FontBold"] = mbFontBold;
			lrRow["HasWildcard"] = mbHasWildcard;

			// Runs the insert or update command for the changed row; an error from the database
			// surfaces here as an exception, not as a false result.
			lrAdapter.Update(lrSet);

			// Reached only when Fill and Update did not throw, so a caller sees a failure as an
			// exception and never as false.
			return true;
		}

		/// <summary>
		/// 取得广告场景的文本
		/// </summary>
		/// <param name="pnSceneID">广告场景ID</param>
		public void DoRead(int pnSceneID)
		{
			// Sorting by id makes Reading return the scene's texts in ascending id order, for
			// example ids 1, 2 and then 5.
			string lstrSql = "SELECT * FROM showtext WHERE parentid=@parentid" + " ORDER BY id ASC";
			SQLiteCommand lrCmd = new SQLiteCommand(App.Connection);
			lrCmd.CommandText = lstrSql;
			lrCmd.Parameters.AddWithValue("@parentid", pnSceneID);
			// The reader is kept in a field instead of being read here, so Reading consumes the
			// rows one at a time until DoClose.
			mrReader = lrCmd.ExecuteReader();
		}
		/// <summary>
		/// 读取文本
		/// </summary>
		/// <returns>true:有记录 false:无记录</returns>
		public bool Reading()
		{
			int lnOrdinal = 0;
			// Read moves to the next row and gives false after the last one; for a scene with
			// three texts, Reading returns true three times and then false, leaving the fields at
			// the third row's values.
			if (mrReader.Read() == true)
			{
				// Columns are found by name, not by position, so the column order in the table
				// doesn't matter; each call overwrites the fields, so callers copy values out
				// before the next call.
				lnOrdinal = mrReader.GetOrdinal("id");
				this.mnID = mrReader.GetInt32(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("parentid");
				this.mnParentSceneID = mrReader.GetInt32(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Direction");
				this.mnDirection = mrReader.GetInt32(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Content");
				this.mnContent = mrReader.GetString(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("FontName");
				this.mnFontName = mrReader.GetString(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Color");
				this.mnColor = mrReader.GetString(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("FontSize");
				this.mnFontSize = mrReader.GetDouble(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Angle");
				this.mnAngle = mrReader.GetDouble(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Left");
				this.mnLeft = mrReader.GetDouble(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Top");
				this.mnTop = mrReader.GetDouble(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("FontItalic");
				this.mbFontItalic = mrReader.GetBoolean(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("FontBold");
				this.mbFontBold = mrReader.GetBoolean(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("HasWildcard");
				this.mbHasWildcard = mrReader.GetBoolean(lnOrdinal);

				return true;
			}
			else
				return false;

		}
		/// <summary>
		/// 关闭reader
		/// </summary>
		public void DoClose()
		{
			// The IsClosed check lets DoClose be called more than once without error.
			if (!mrReader.IsClosed)
			{
				mrReader.Close();
			}
		}
		/// <summary>
		/// 删除广告场景的全部文本
		/// </summary>
		/// <param name="pnSceneID">广告场景ID</param>
		/// <returns>删除的记录数</returns>
		public int DoDeleteBySceneID(int pnSceneID)
		{
			// Returns how many rows were removed, for example 3 for a scene with three texts and 0
			// for a scene with none.
			string lstrSql = "DELETE FROM showtext WHERE parentid=@parentid";

			SQLiteCommand lrCmd = new SQLiteCommand(App.Connection);
			lrCmd.CommandText = lstrSql;
			lrCmd.Parameters.AddWithValue("@parentid", pnSceneID);
			return lrCmd.ExecuteNonQuery();
		}
	}
}
