/*
 * Maps one row of the SQLite shape table, keyed by id together with parentid (the scene), onto
 * fields, and moves it between those fields and the database. Save writes the fields back through
 * a DataAdapter, inserting or updating as the new-flag says. Reading is a three-step sequence on
 * one shared reader: LoadShape or LoadShapes opens it, repeated ReadRecord calls copy each row
 * into the same fields, and CloseReader ends it. The delete methods run single statements that
 * match by id, by scene, or the whole table. Every command uses the shared App.Connection.
 */
using System.Windows;
using System.Data;
using System.Data.SQLite;
using System;
using System.Windows.Controls;
using Lorlelor;

namespace ShapeStorage
{
	class ShapeRecord
	{

		/// <summary>
		/// Chooses Save's path: true inserts a new row, false updates an existing one. It starts
		/// false, so Save updates unless SetIsNew(true) is called first. Save never resets it, so
		/// saving twice with it true runs the insert twice.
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
		/// The open reader shared by the load methods, ReadRecord and CloseReader; it stays null
		/// until a load method runs.
		/// </summary>
		private SQLiteDataReader mrReader;
		/// <summary>
		/// 是否添加
		/// </summary>
		public bool GetIsNew()
		{
			return this.mbOfNew;
		}
		/// <summary>
		/// 是否添加
		/// </summary>
		public void SetIsNew(bool pbOfNew)
		{
			this.mbOfNew = pbOfNew;
		}
		/// <summary>
		/// 图形ID
		/// </summary>
		public int ShapeID
		{
			get { return this.mnID; }
			set { this.mnID = value; }
		}
		/// <summary>
		/// 场景ID
		/// </summary>
		public int SceneID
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
			// For a new shape, WHERE 1=2 matches nothing, so Fill loads only the table's columns,
			// giving an empty table to add the new row to.
			string lstrSql = "";
			if (mbOfNew == true)
				lstrSql = "SELECT * FROM shape WHERE 1=2";
			else
				lstrSql = "SELECT * FROM shape WHERE id=@id AND parentid=@parentid";

			// The adapter only reads through this select; the row changes are written by the
			// insert and update commands set below.
			SQLiteDataAdapter lrAdapter = new SQLiteDataAdapter(new SQLiteCommand(App.Connection) { CommandText = lstrSql });
			if (mbOfNew == false)
			{
				lrAdapter.SelectCommand.Parameters.AddWithValue("@id", mnID);
				lrAdapter.SelectCommand.Parameters.AddWithValue("@parentid", mnParentSceneID);
			}

			// The markers are positional, so the order of the Add calls below must match the
			// column order in the SQL. Each parameter takes its value from the DataRow column
			// named by its last argument.
			lrAdapter.InsertCommand = new SQLiteCommand("INSERT INTO shape(id,parentid,ShapeType,Width,Height,Color,BorderWidth,BorderColor,Left,Top,Angle) VALUES(?,?,?,?,?,?,?,?,?,?,?)", App.Connection);
			lrAdapter.InsertCommand.Parameters.Add("id", System.Data.DbType.Int32, 4, "id");
			lrAdapter.InsertCommand.Parameters.Add("parentid", System.Data.DbType.Int32, 4, "parentid");
			lrAdapter.InsertCommand.Parameters.Add("ShapeType", System.Data.DbType.Int32, 4, "ShapeType");
			lrAdapter.InsertCommand.Parameters.Add("Width", System.Data.DbType.Double, 8, "Width");
			lrAdapter.InsertCommand.Parameters.Add("Height", System.Data.DbType.Double, 8, "Height");
			lrAdapter.InsertCommand.Parameters.Add("Color", System.Data.DbType.String, 16, "Color");
			lrAdapter.InsertCommand.Parameters.Add("BorderWidth", System.Data.DbType.Double, 8, "BorderWidth");
			lrAdapter.InsertCommand.Parameters.Add("BorderColor", System.Data.DbType.String, 16, "BorderColor");
			lrAdapter.InsertCommand.Parameters.Add("Left", System.Data.DbType.Double, 8, "Left");
			lrAdapter.InsertCommand.Parameters.Add("Top", System.Data.DbType.Double, 8, "Top");
			lrAdapter.InsertCommand.Parameters.Add("Angle", System.Data.DbType.Double, 8, "Angle");


			// The WHERE clause matches on id and parentid like the select, because shape ids repeat
			// from scene to scene; its two markers take the last two parameters.
			lrAdapter.UpdateCommand = new SQLiteCommand("UPDATE shape SET id=? , parentid=? , ShapeType=?, Width=?, Height=?, Color=?, BorderWidth=?, BorderColor=?,Left=?,Top=?,Angle=? WHERE id=? AND parentid=?", App.Connection);
			lrAdapter.UpdateCommand.Parameters.Add("id", System.Data.DbType.Int32, 4, "id");
			lrAdapter.UpdateCommand.Parameters.Add("parentid", System.Data.DbType.Int32, 4, "parentid");
			lrAdapter.UpdateCommand.Parameters.Add("ShapeType", System.Data.DbType.Int32, 4, "ShapeType");
			lrAdapter.UpdateCommand.Parameters.Add("Width", System.Data.DbType.Double, 8, "Width");
			lrAdapter.UpdateCommand.Parameters.Add("Height", System.Data.DbType.Double, 8, "Height");
			lrAdapter.UpdateCommand.Parameters.Add("Color", System.Data.DbType.String, 16, "Color");
			lrAdapter.UpdateCommand.Parameters.Add("BorderWidth", System.Data.DbType.Double, 8, "BorderWidth");
			lrAdapter.UpdateCommand.Parameters.Add("BorderColor", System.Data.DbType.String, 16, "BorderColor");
			lrAdapter.UpdateCommand.Parameters.Add("Left", System.Data.DbType.Double, 8, "Left");
			lrAdapter.UpdateCommand.Parameters.Add("Top", System.Data.DbType.Double, 8, "Top");
			lrAdapter.UpdateCommand.Parameters.Add("Angle", System.Data.DbType.Double, 8, "Angle");
			// These two bind to the WHERE markers; they read the same row columns as the first
			// two, and the select found the row by those values, so the update targets that row.
			lrAdapter.UpdateCommand.Parameters.Add("id", System.Data.DbType.Int32, 4, "id");
			lrAdapter.UpdateCommand.Parameters.Add("parentid", System.Data.DbType.Int32, 4, "parentid");

			DataSet lrSet = new DataSet("shape");
			// Fill creates an unnamed table inside the set, so it is reached by index rather than
			// by the set's name.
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

			// Copies every field into the row. A row added above is marked Added, and a filled row
			// changed here is marked Modified. Update uses that state to choose between the insert
			// and the update command.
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


			lrAdapter.Update(lrSet);

			// Returns true once Update finishes; a failed write raises an exception instead of
			// returning false.
			return true;
		}

		/// <summary>
		/// 取得图形库
		/// </summary>
		/// <param name="pnSceneID">场景ID</param>
		public void LoadShape(int pnSceneID)
		{
			string lstrSql = "SELECT * FROM shape WHERE parentid=@parentid" + " ORDER BY id ASC";

			SQLiteCommand lrCmd = new  SQLiteCommand(App.Connection);
			lrCmd.CommandText = lstrSql;
			lrCmd.Parameters.AddWithValue("@parentid", pnSceneID);
			// Stores the reader for ReadRecord, which walks the scene's shapes in ascending id
			// order. The reader holds the result open until CloseReader is called.
			mrReader = lrCmd.ExecuteReader();
		}
		/// <summary>
		/// 取得图形库
		/// </summary>
		/// <param name="pnSceneID">场景ID</param>
		/// <param name="pbIsEdit">是否编辑器</param>
		public void LoadShapes(int pnSceneID,bool pbIsEdit)
		{
			string lstrSql = "";
			// Both branches build the same query, so pbIsEdit does not change which rows are read.
			if (pbIsEdit)
			{
				lstrSql = "SELECT * FROM shape WHERE parentid=@parentid" + " ORDER BY id ASC";
			}
			else
			{
				lstrSql = "SELECT * FROM shape WHERE parentid=@parentid" + " ORDER BY id ASC";
			}
			SQLiteCommand lrCmd = new SQLiteCommand(App.Connection);
			lrCmd.CommandText = lstrSql;
			lrCmd.Parameters.AddWithValue("@parentid", pnSceneID);
			mrReader = lrCmd.ExecuteReader();
		}
		/// <summary>
		/// 读取图形
		/// </summary>
		/// <returns>true:有记录 false:无记录</returns>
		public bool ReadRecord()
		{
			int lnOrdinal=0;
			// Each call moves to the next row and overwrites all the fields, so the values from
			// the previous row must be used before calling again. At the end of the rows it
			// returns false and leaves the fields as the last row set them.
			if (mrReader.Read() == true)
			{

				// Columns are found by name rather than by position, so the order of the table's
				// columns does not matter here.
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
		public void CloseReader()
		{
			// Needs a load method to have run first; with no reader yet, mrReader is null and this
			// check throws.
			if (!mrReader.IsClosed)
			{
				mrReader.Close();
			}
		}
		/// <summary>
		/// 删除图形
		/// </summary>
		/// <param name="pnID">图形ID</param>
		/// <returns>1:成功 失败:other</returns>
		public int DeleteById(int pnID)
		{
			// Matches on id alone, not parentid, so a shape with this id is removed from every
			// scene that has one. The return value is the number of rows deleted, which is 0 when
			// nothing matched.
			string lstrSql = "DELETE FROM shape WHERE id=@id";

			 SQLiteCommand lrCmd = new  SQLiteCommand(App.Connection);
			 lrCmd.CommandText = lstrSql;
			 lrCmd.Parameters.AddWithValue("@id", pnID);
			 return lrCmd.ExecuteNonQuery();

		}
		/// <summary>
		/// 删除场景的全部图形
		/// </summary>
		/// <param name="pnSceneID">场景ID</param>
		/// <returns>删除的行数</returns>
		public int DoDeleteBySceneID(int pnSceneID)
		{
			// Removes all shapes of one scene and returns how many rows went, 0 for a scene with
			// no shapes.
			SQLiteCommand lrCmd = new SQLiteCommand(App.Connection);
			lrCmd.CommandText = "DELETE FROM shape WHERE parentid=@parentid";
			lrCmd.Parameters.AddWithValue("@parentid", pnSceneID);
			return lrCmd.ExecuteNonQuery();
		}
		/// <summary>
		/// 删除图形
		/// </summary>
		/// <returns>1:成功 失败:other</returns>
		public int DeleteAll()
		{
			// Deletes every shape from every scene and
			// returns the number of rows removed.
			string lstrSql = "DELETE FROM shape";

			SQLiteCommand lrCmd = new SQLiteCommand(App.Connection);
			lrCmd.CommandText = lstrSql;
			return lrCmd.ExecuteNonQuery();

		}
	}
}
