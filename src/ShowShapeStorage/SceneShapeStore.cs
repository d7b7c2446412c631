/*
 * Maps the records of the showshape table onto a shape with size, fill, border, position and
 * angle, keyed by its own id together with its scene's parentid. Save inserts or updates the
 * current field values through a data adapter, chosen by the flag set with SetIsNew. Reading
 * follows a fixed order: DoRead opens a reader for a scene, MoveNext fills the fields from each
 * row until it returns false, and DoClose ends it. DoDeleteBySceneID removes a whole scene's
 * shapes at once.
 */
using System.Data;
using System.Data.SQLite;
using Lorlelor;

namespace ShowShapeStorage
{
	class SceneShapeStore
	{

		/// <summary>
		/// Chooses both the select in Save and whether Save adds a new row or edits the loaded one.
		/// </summary>
		private bool mbOfNew = false;
		private int mnID = 0;
		private int mnParentSceneID = 0;
		private int mnShapeType = 0;
		private double mnWidth = 0;
		private double mnHeight = 0;
		private string mnColor = string.Empty;
		private double mnBndrWidth = 0;
		private string mnBndrColor = string.Empty;
		private double mnLeft = 0;
		private double mnTop = 0;
		private double mnAngle = 0;
		/// <summary>
		/// Opened by DoRead, advanced by MoveNext and closed by DoClose; MoveNext and DoClose need
		/// DoRead to have been called first.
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
		/// 广告图形ID
		/// </summary>
		public int ShowShapeID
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
		/// 图形类型(矩形，椭圆。。。)
		/// </summary>
		public int ShapeType
		{
			get { return this.mnShapeType; }
			set { this.mnShapeType = value; }
		}
		/// <summary>
		/// 宽度
		/// </summary>
		public double Width
		{
			get { return this.mnWidth; }
			set { this.mnWidth = value; }
		}
		/// <summary>
		/// 高度
		/// </summary>
		public double Height
		{
			get { return this.mnHeight; }
			set { this.mnHeight = value; }
		}
		/// <summary>
		/// 填充色
		/// </summary>
		public string Color
		{
			get { return this.mnColor; }
			set { this.mnColor = value; }
		}

		/// <summary>
		/// 边框宽度
		/// </summary>
		public double BorderWidth
		{
			get { return this.mnBndrWidth; }
			set { this.mnBndrWidth = value; }
		}
		/// <summary>
		/// 边框颜色
		/// </summary>
		public string BorderColor
		{
			get { return this.mnBndrColor; }
			set { this.mnBndrColor = value; }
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
		/// 旋转角度
		/// </summary>
		public double Angle
		{
			get { return this.mnAngle; }
			set { this.mnAngle = value; }
		}

		/// <summary>
		/// 保存图形
		/// </summary>
		/// <returns>true:保存成功 false:保存失败</returns>
		public bool Save()
		{
			string lstrSql = "";
			if (mbOfNew == true)
				lstrSql = "SELECT * FROM showshape WHERE 1=2";
			else
				lstrSql = "SELECT * FROM showshape WHERE id=@id AND parentid=@parentid";

			SQLiteDataAdapter lrAdapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = lstrSql });
			if (mbOfNew == false)
			{
				lrAdapter.SelectCommand.Parameters.AddWithValue("@id", mnID);
				lrAdapter.SelectCommand.Parameters.AddWithValue("@parentid", mnParentSceneID);
			}

			// Each parameter is tied to a DataTable column by name, and Update fills it from the
			// changed row.
			lrAdapter.InsertCommand = new SQLiteCommand("INSERT INTO showshape(id,parentid,ShapeType,Width,Height,Color,BorderWidth,BorderColor,Left,Top,Angle) VALUES(@id,@parentid,@ShapeType,@Width,@Height,@Color,@BorderWidth,@BorderColor,@Left,@Top,@Angle)", App.Connection);
			lrAdapter.InsertCommand.Parameters.Add("@id", System.Data.DbType.Int32, 4, "id");
			lrAdapter.InsertCommand.Parameters.Add("@parentid", System.Data.DbType.Int32, 4, "parentid");
			lrAdapter.InsertCommand.Parameters.Add("@ShapeType", System.Data.DbType.Int32, 4, "ShapeType");
			lrAdapter.InsertCommand.Parameters.Add("@Width", System.Data.DbType.Double, 8, "Width");
			lrAdapter.InsertCommand.Parameters.Add("@Height", System.Data.DbType.Double, 8, "Height");
			lrAdapter.InsertCommand.Parameters.Add("@Color", System.Data.DbType.String, 16, "Color");
			lrAdapter.InsertCommand.Parameters.Add("@BorderWidth", System.Data.DbType.Double, 8, "BorderWidth");
			lrAdapter.InsertCommand.Parameters.Add("@BorderColor", System.Data.DbType.String, 16, "BorderColor");
			lrAdapter.InsertCommand.Parameters.Add("@Left", System.Data.DbType.Double, 8, "Left");
			lrAdapter.InsertCommand.Parameters.Add("@Top", System.Data.DbType.Double, 8, "Top");
			lrAdapter.InsertCommand.Parameters.Add("@Angle", System.Data.DbType.Double, 8, "Angle");

			// The WHERE clause takes id and parentid from the row, so an update can only change
			// the record it loaded.
			lrAdapter.UpdateCommand = new SQLiteCommand("UPDATE showshape SET ShapeType=@ShapeType, Width=@Width, Height=@Height, Color=@Color, BorderWidth=@BorderWidth, BorderColor=@BorderColor, Left=@Left, Top=@Top, Angle=@Angle WHERE id=@id AND parentid=@parentid", App.Connection);
			lrAdapter.UpdateCommand.Parameters.Add("@id", System.Data.DbType.Int32, 4, "id");
			lrAdapter.UpdateCommand.Parameters.Add("@parentid", System.Data.DbType.Int32, 4, "parentid");
			lrAdapter.UpdateCommand.Parameters.Add("@ShapeType", System.Data.DbType.Int32, 4, "ShapeType");
			lrAdapter.UpdateCommand.Parameters.Add("@Width", System.Data.DbType.Double, 8, "Width");
			lrAdapter.UpdateCommand.Parameters.Add("@Height", System.Data.DbType.Double, 8, "Height");
			lrAdapter.UpdateCommand.Parameters.Add("@Color", System.Data.DbType.String, 16, "Color");
			lrAdapter.UpdateCommand.Parameters.Add("@BorderWidth", System.Data.DbType.Double, 8, "BorderWidth");
			lrAdapter.UpdateCommand.Parameters.Add("@BorderColor", System.Data.DbType.String, 16, "BorderColor");
			lrAdapter.UpdateCommand.Parameters.Add("@Left", System.Data.DbType.Double, 8, "Left");
			lrAdapter.UpdateCommand.Parameters.Add("@Top", System.Data.DbType.Double, 8, "Top");
			lrAdapter.UpdateCommand.Parameters.Add("@Angle", System.Data.DbType.Double, 8, "Angle");

			DataSet lrSet = new DataSet("showshape");
			lrAdapter.Fill(lrSet);
			DataTable lrTable = lrSet.Tables[0];
			DataRow lrRow;
			if (mbOfNew == true)
			{
				lrRow = lrTable.NewRow();
				lrTable.Rows.Add(lrRow);
			}
			else
				lrRow = lrTable.Rows[0];

			// Every column is written in both modes; on an edit the key columns get the same
			// values they were loaded with.
			lrRow["id"] = mnID;
			lrRow["parentid"] = mnParentSceneID;
			lrRow["ShapeType"] = mnShapeType;
			lrRow["Width"] = mnWidth;
			lrRow["Height"] = mnHeight;
			lrRow["Color"] = mnColor;
			lrRow["BorderWidth"] = mnBndrWidth;
			lrRow["BorderColor"] = mnBndrColor;
			lrRow["Left"] = mnLeft;
			lrRow["Top"] = mnTop;
			lrRow["Angle"] = mnAngle;

			// Update sends an added row through InsertCommand and a modified row through
			// UpdateCommand.
			lrAdapter.Update(lrSet);

			// Always returns true; a failure shows up only as an exception.
			return true;
		}

		/// <summary>
		/// 取得广告图形
		/// </summary>
		/// <param name="pnSceneID">广告场景ID</param>
		/// <param name="pbIsEdit">是否编辑器</param>
		public void DoRead(int pnSceneID, bool pbIsEdit)
		{
			// Rows come back in ascending id order, so shapes are read in the order of their ids.
			string lstrSql = "SELECT * FROM showshape WHERE parentid=@parentid" + " ORDER BY id ASC";
			SQLiteCommand lrCmd = new SQLiteCommand(App.Connection);
			lrCmd.CommandText = lstrSql;
			lrCmd.Parameters.AddWithValue("@parentid", pnSceneID);
			mrReader = lrCmd.ExecuteReader();
		}
		/// <summary>
		/// 读取图形
		/// </summary>
		/// <returns>true:有记录 false:无记录</returns>
		public bool MoveNext()
		{
			int lnOrdinal = 0;
			// Every column is read with a typed getter, so each read column must hold a value of
			// that type.
			if (mrReader.Read() == true)
			{
				lnOrdinal = mrReader.GetOrdinal("id");
				this.mnID = mrReader.GetInt32(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("parentid");
				this.mnParentSceneID = mrReader.GetInt32(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("ShapeType");
				this.mnShapeType = mrReader.GetInt32(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Width");
				this.mnWidth = mrReader.GetDouble(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Height");
				this.mnHeight = mrReader.GetDouble(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Color");
				this.mnColor = mrReader.GetString(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("BorderWidth");
				this.mnBndrWidth = mrReader.GetDouble(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("BorderColor");
				this.mnBndrColor = mrReader.GetString(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Left");
				this.mnLeft = mrReader.GetDouble(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Top");
				this.mnTop = mrReader.GetDouble(lnOrdinal);

				lnOrdinal = mrReader.GetOrdinal("Angle");
				this.mnAngle = mrReader.GetDouble(lnOrdinal);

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
			// Does nothing if the reader is already closed, so calling it twice is harmless.
			if (!mrReader.IsClosed)
			{
				mrReader.Close();
			}
		}
		/// <summary>
		/// 删除广告场景的全部图形
		/// </summary>
		/// <param name="pnSceneID">广告场景ID</param>
		/// <returns>删除的记录数</returns>
		public int DoDeleteBySceneID(int pnSceneID)
		{
			string lstrSql = "DELETE FROM showshape WHERE parentid=@parentid";

			SQLiteCommand lrCmd = new SQLiteCommand(App.Connection);
			lrCmd.CommandText = lstrSql;
			lrCmd.Parameters.AddWithValue("@parentid", pnSceneID);
			// Returns the number of shapes deleted, which is 0 for a scene with none.
			return lrCmd.ExecuteNonQuery();
		}
	}
}
