/*
 * Lets the user place data blocks on a scene, keeps those placements in one static list, and
 * renders them as text into a DrawingVisual. The grid, the block combo and the Left/Top spinners
 * all read and write the shared BlockList. DoGetSceneDataBlocks and DoSaveSceneDataBlock move that
 * list to and from SceneDataBlock records. DoDrawDataBlock walks the list and fills each placement
 * with header text plus consecutive customer and house rows. Edits to the list raise the bubbling
 * DataChanged event so that containing elements can react.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Collections.Generic;
using ColumnStorage;
using DataAccess;
using DataBlockStore;
using HouseData;

namespace Lorlelor
{
	public partial class ucSceneDataBlock : UserControl
	{
		public event RoutedEventHandler DataChanged
		{
			add => AddHandler(DataChangedEvent, value);
			remove => RemoveHandler(DataChangedEvent, value);
		}

		/// <summary>
		/// Bubble routing means handlers on any ancestor element receive the event raised by this
		/// control.
		/// </summary>
		public static RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucSceneDataBlock));
		/// <summary>
		/// Static, so every instance of this control and every static caller works on the same
		/// list; loading a scene in one instance replaces what the others show.
		/// </summary>
		public static BindingList<SceneBlockData> BlockList = new BindingList<SceneBlockData>();
		public static RoutedCommand AddCmd = new RoutedCommand();
		public static RoutedCommand DeleteCmd = new RoutedCommand();
		public static RoutedCommand ApplyCmd = new RoutedCommand();

		public ucSceneDataBlock()
		{
			InitializeComponent();
			// The grid is bound to the shared list, and the handlers below call RefreshData after
			// editing it.
			gridDataBlock.ItemsSource = BlockList;
			GetAllDataBlocks();
		}

		/// <summary>
		/// Also called directly with null arguments after list edits; both arguments are ignored,
		/// so only the raise of DataChanged matters.
		/// </summary>
		private void cmbDataBlock_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			RoutedEventArgs newEventArgs = new RoutedEventArgs();
			newEventArgs.RoutedEvent = DataChangedEvent;
			RaiseEvent(newEventArgs);
		}


		/// <summary>
		/// Adding needs a chosen block in the combo because cmdAdd_Click reads its Tag.
		/// </summary>
		private void CanExecuteAddCmd(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = cmbDataBlock.SelectedIndex >= 0;
		}
		private void CanExecuteDeleteCmd(object sender, CanExecuteRoutedEventArgs e)
		{
			// A negative handle means no focused data row, so there is nothing to delete or apply
			// to.
			e.CanExecute = tvDataBlock.FocusedRowHandle >= 0;
		}

		private void CanExecuteApplyCmd(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = tvDataBlock.FocusedRowHandle >= 0;
		}

		/// <summary>
		/// Copies the focused placement's position into the spinners so that Apply starts from its
		/// current values; the bounds check skips handles outside the list.
		/// </summary>
		private void gridDataBlock_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
		{
			int focusedRowHandle = tvDataBlock.FocusedRowHandle;
			if (focusedRowHandle >= 0 && focusedRowHandle < BlockList.Count)
			{
				sptLeft.Value = (decimal)BlockList[focusedRowHandle].Left;
				sptTop.Value = (decimal)BlockList[focusedRowHandle].Top;
			}
		}

		/// <summary>
		/// Replaces rather than merges: all of the scene's stored rows are deleted first, then one
		/// row is written per list entry in list order. An empty list therefore leaves the scene
		/// with no blocks.
		/// </summary>
		public void DoSaveSceneDataBlock(int sceneID)
		{

			SceneDataBlock objSceneBlocks = new SceneDataBlock();
			objSceneBlocks.DoDeleteBySceneID(sceneID);

			for (int i = 0; i < BlockList.Count; i++)
			{
				SceneDataBlock objSceneBlock = new SceneDataBlock();
				// Each row is flagged as new before Save, because its predecessor was removed by
				// the delete above.
				objSceneBlock.SetIsNew(true);
				objSceneBlock.SceneID = sceneID;
				objSceneBlock.DataBlockID = BlockList[i].BlockID;
				objSceneBlock.Left = BlockList[i].Left;
				objSceneBlock.Top = BlockList[i].Top;
				objSceneBlock.Save();
			}
		}

		/// <summary>
		/// Rebuilds the shared list from the stored rows for the scene, numbering them 1, 2, 3 in
		/// reading order, then points the combo at the first entry's block.
		/// </summary>
		public void DoGetSceneDataBlocks(int sceneID)
		{

			BlockList.Clear();
			SceneDataBlock objSceneBlocks = new SceneDataBlock();
			objSceneBlocks.OpenBySceneId(sceneID);
			while (objSceneBlocks.ReadNext())
			{
				BlockList.Add(new SceneBlockData()
				{
					Serial = BlockList.Count + 1,
					BlockID = objSceneBlocks.DataBlockID,
					Left = objSceneBlocks.Left,
					Top = objSceneBlocks.Top,
				});
			}
			objSceneBlocks.CloseReader();

			// With no stored rows the combo keeps its current selection.
			if (BlockList.Count > 0)
			{
				for (int i = 0; i < cmbDataBlock.Items.Count; i++)
				{
					// Tags hold the DataBlockID values set in GetAllDataBlocks, so the cast to int
					// matches them against BlockID.
					if ((int)((ComboBoxEditItem)cmbDataBlock.Items[i]).Tag == BlockList[0].BlockID)
					{
						cmbDataBlock.SelectedIndex = i;
						break;
					}
				}
			}
			gridDataBlock.RefreshData();
		}

		/// <summary>
		/// Fills the combo once per instance with every data block, using the ID as Tag and the
		/// name as shown content.
		/// </summary>
		private void GetAllDataBlocks()
		{
			DataBlock objBlock = new DataBlock();
			objBlock.OpenReader();
			while (objBlock.ReadRecord())
			{
				ComboBoxEditItem item = new ComboBoxEditItem();
				item.Tag = objBlock.DataBlockID;
				item.Content = objBlock.DataBlockName;
				cmbDataBlock.Items.Add(item);
			}
			objBlock.CloseReader();
		}

		private void cmdAdd_Click(object sender, RoutedEventArgs e)
		{
			BlockList.Add(new SceneBlockData()
			{
				Serial = BlockList.Count + 1,
				BlockID = (int)((ComboBoxEditItem)cmbDataBlock.SelectedItem).Tag,
				Left = (double)sptLeft.Value,
				Top = (double)sptTop.Value
			});
			// Renumbering keeps Serial equal to position plus one, even if earlier edits left
			// gaps.
			DoRenumberingSerial();
			gridDataBlock.RefreshData();
			// Focuses the new last row, which fires CurrentItemChanged and loads its position back
			// into the spinners.
			tvDataBlock.FocusedRowHandle = BlockList.Count - 1;
			cmbDataBlock_EditValueChanged(null, null);
		}

		private void cmdDelete_Click(object sender, RoutedEventArgs e)
		{
			if (tvDataBlock.FocusedRowHandle < 0)
			{
				MessageBox.Show("pleaseselectadatablock", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
			if (MessageBox.Show("confirmtodeletedatablock", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				// Removing the middle of serials 1, 2, 3 leaves 1, 3; the renumber below turns
				// that into 1, 2.
				BlockList.RemoveAt(tvDataBlock.FocusedRowHandle);
				DoRenumberingSerial();
				gridDataBlock.RefreshData();
				cmbDataBlock_EditValueChanged(null, null);
			}

		}

		private void cmdApply_Click(object sender, RoutedEventArgs e)
		{
			int focusedRowHandle = tvDataBlock.FocusedRowHandle;
			BlockList[focusedRowHandle].Left = (double)sptLeft.Value;
			BlockList[focusedRowHandle].Top = (double)sptTop.Value;
			if (cmbDataBlock.SelectedIndex >= 0)
			{
				for (int i = 0; i < BlockList.Count; i++)
				{
					// Apply stamps the combo's current block, when one is chosen, onto every placed
					// position, not only the focused one. All entries in a scene share one data block.
					BlockList[i].BlockID = (int)((ComboBoxEditItem)cmbDataBlock.SelectedItem).Tag;
				}
			}
			gridDataBlock.RefreshData();
			cmbDataBlock_EditValueChanged(null, null);
		}

		private void DoRenumberingSerial()
		{
			for (int i = 0; i < BlockList.Count; i++)
			{
				BlockList[i].Serial = i + 1;
			}
		}

		/// <summary>
		/// Choosing a block rewrites BlockID on every placement, as Apply does; a cleared selection
		/// (index -1) changes nothing.
		/// </summary>
		private void cmbDataBlock_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			if (cmbDataBlock.SelectedIndex >= 0)
			{
				for (int i = 0; i < BlockList.Count; i++)
				{
					BlockList[i].BlockID = (int)((ComboBoxEditItem)cmbDataBlock.SelectedItem).Tag;
				}

			}
		}

		/// <summary>
		/// Renders every placement: header texts at the placement's Top, then up to DataRows data
		/// lines under them. Placement i shows records i*DataRows through i*DataRows+DataRows-1,
		/// cut off at intTotalWinners.
		/// </summary>
		public DrawingVisual DoDrawDataBlock(int customerGroupID, int houseGroupID, int intTotalWinners)
		{
			List<CustomerColumn> customerColumnList = new List<CustomerColumn>();
			List<HouseColumn> houseColumnList = new List<HouseColumn>();

			// Shared across placements and columns: each header or data text drawn overwrites
			// these, so row offsets use the height of the most recently measured text.
			double headerHeight = 0;
			double dataHeight = 0;

			DataTable dtCustomer = null;
			DataTable dtHouse = null;
			// These flags make the customer and house tables load once per draw, on the first
			// placement whose block record is read.
			bool blnGetCustomer = false;
			bool blnGetHouse = false;
			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext dc = drawingVisual.RenderOpen())
			{
				for (int i = 0; i < BlockList.Count; i++)
				{
					DataBlock objBlock = new DataBlock();
					// A BlockID with no matching record draws nothing for that placement.
					objBlock.OpenReaderByBlockId(BlockList[i].BlockID);
					if (objBlock.ReadRecord())
					{
						if (objBlock.ShowSerial)
						{
							double serialWidth = 0;
							FormattedText serialText = new FormattedText(objBlock.SerialHeader, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(objBlock.ColumnHeaderFontName), objBlock.ColumnHeaderFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(objBlock.SerialHeaderColor)));
							if (objBlock.ColumnHeaderFontBold)
							{
								serialText.SetFontWeight(FontWeights.Bold);
							}
							if (objBlock.ColumnHeaderFontItalic)
							{
								serialText.SetFontStyle(FontStyles.Italic);
							}
							dc.DrawText(serialText, new Point(BlockList[i].Left + objBlock.SerialColumnLeft, BlockList[i].Top));
							headerHeight = serialText.Height;
							serialWidth = serialText.Width;

							// Example: DataRows 10 and placement i = 1 give winner numbers 11 to
							// 20, shown as serials 10+StartSerial to 19+StartSerial.
							for (int j = 0; j < objBlock.DataRows; j++)
							{
								if ((i * objBlock.DataRows) + j + 1 > intTotalWinners)
								{
									break;
								}
								serialText = new FormattedText(App.DoParseSerial((i * objBlock.DataRows) + j + objBlock.StartSerial, objBlock.SerialFormatIndex), System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(objBlock.ColumnDataFontName), objBlock.ColumnDataFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(objBlock.SerialDataColor)));
								if (objBlock.ColumnDataFontBold)
								{
									serialText.SetFontWeight(FontWeights.Bold);
								}
								if (objBlock.ColumnDataFontItalic)
								{
									serialText.SetFontStyle(FontStyles.Italic);
								}
								double offset = 0;
								if (objBlock.SerialCenterHorizontal)
								{
									// Centers under the header; a header 80 wide and text 50 wide
									// give an offset of 15.
									offset = (serialWidth - serialText.Width) / 2;
								}

								dataHeight = serialText.Height;
								// Y = Top + headerHeight + (j+1)*RowInterval + j*dataHeight; with
								// Top 100, header 20, interval 5, height 18 and j = 2 this is
								// 100+20+15+36 = 171.
								dc.DrawText(serialText, new Point(BlockList[i].Left + objBlock.SerialColumnLeft + offset, BlockList[i].Top + headerHeight + ((j + 1) * objBlock.RowInterval) + (j * dataHeight)));
							}
						}

						// Columns are reloaded for each placement because placements can use
						// different blocks.
						customerColumnList.Clear();
						houseColumnList.Clear();
						ColumnConfig objColumn = new ColumnConfig();
						objColumn.QueryByBlock(objBlock.DataBlockID);
						while (objColumn.ReadNext())
						{
							FormattedText columnText = new FormattedText(objColumn.ColumnHeader, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(objBlock.ColumnHeaderFontName), objBlock.ColumnHeaderFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(objColumn.ColumnHeaderColor)));
							if (objBlock.ColumnHeaderFontBold)
							{
								columnText.SetFontWeight(FontWeights.Bold);
							}
							if (objBlock.ColumnHeaderFontItalic)
							{
								columnText.SetFontStyle(FontStyles.Italic);
							}
							dc.DrawText(columnText, new Point(BlockList[i].Left + objColumn.ColumnLeft, BlockList[i].Top));
							// With several columns, the last header drawn sets the header height
							// used for the data rows.
							headerHeight = columnText.Height;

							// A column whose type matches neither Customer nor House gets its
							// header drawn but no data.
							if (objColumn.ColumnType == (int)CustomerHouseColumn.Customer)
							{
								customerColumnList.Add(new CustomerColumn()
								{
									FieldName = App.DoGetColumnFieldName(objColumn.ColumnID),
									DataColor = objColumn.ColumnDataColor,
									DataFontBold = objBlock.ColumnDataFontBold,
									DataFontItalic = objBlock.ColumnDataFontItalic,
									DataFontName = objBlock.ColumnDataFontName,
									DataFontSize = objBlock.ColumnDataFontSize,
									Left = objColumn.ColumnLeft,
									ColumnDataCenterHorizontal = objColumn.ColumnDataCenterHorizontal,
									ColumnHeaderWidth = columnText.Width,
									ReplaceFrom = objColumn.ReplaceFrom,
									ReplaceString = objColumn.ReplaceString
								});
							}
							if (objColumn.ColumnType == (int)CustomerHouseColumn.House)
							{
								houseColumnList.Add(new HouseColumn()
								{
									FieldName = App.DoGetColumnFieldName(objColumn.ColumnID),
									DataColor = objColumn.ColumnDataColor,
									DataFontBold = objBlock.ColumnDataFontBold,
									DataFontItalic = objBlock.ColumnDataFontItalic,
									DataFontName = objBlock.ColumnDataFontName,
									DataFontSize = objBlock.ColumnDataFontSize,
									Left = objColumn.ColumnLeft,
									ColumnDataCenterHorizontal = objColumn.ColumnDataCenterHorizontal,
									ColumnHeaderWidth = columnText.Width,
									ReplaceFrom = objColumn.ReplaceFrom,
									ReplaceString = objColumn.ReplaceString
								});
							}
						}
						objColumn.CloseReader();

						if (!blnGetCustomer)
						{
							CustomerTable customers = new CustomerTable();
							// The row count requested is the DataRows of the first readable block
							// times the number of placements, and later placements index into this
							// same table.
							dtCustomer = customers.QueryRange(customerGroupID, objBlock.DataRows * BlockList.Count, true);
							blnGetCustomer = true;
						}
						for (int j = 0; j < objBlock.DataRows; j++)
						{
							int recordIndex = (i * objBlock.DataRows) + j;
							// Stops at whichever comes first: the end of the fetched rows or the
							// winner total.
							if (recordIndex >= dtCustomer.Rows.Count || recordIndex >= intTotalWinners)
							{
								break;
							}
							DataRow row = dtCustomer.Rows[recordIndex];
							for (int k = 0; k < customerColumnList.Count; k++)
							{
								string strCellValue = row[customerColumnList[k].FieldName].ToString();
								// Substitution only runs when both a replacement string and a
								// start position greater than zero are configured.
								if (customerColumnList[k].ReplaceString.Length > 0 && customerColumnList[k].ReplaceFrom > 0)
								{
									strCellValue = App.DoReplaceString(strCellValue, customerColumnList[k].ReplaceString, customerColumnList[k].ReplaceFrom);
								}
								FormattedText dataText = new FormattedText(strCellValue, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(customerColumnList[k].DataFontName), customerColumnList[k].DataFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(customerColumnList[k].DataColor)));
								if (customerColumnList[k].DataFontBold)
								{
									dataText.SetFontWeight(FontWeights.Bold);
								}
								if (customerColumnList[k].DataFontItalic)
								{
									dataText.SetFontStyle(FontStyles.Italic);
								}
								double offset = 0;
								if (customerColumnList[k].ColumnDataCenterHorizontal)
								{
									offset = (customerColumnList[k].ColumnHeaderWidth - dataText.Width) / 2;
								}
								dataHeight = dataText.Height;
								dc.DrawText(dataText, new Point(BlockList[i].Left + customerColumnList[k].Left + offset, BlockList[i].Top + headerHeight + ((j + 1) * objBlock.RowInterval) + (j * dataHeight)));
							}
						}

						// When house data is off, dtHouse stays null and these columns draw
						// headers only.
						if (App.UseHouseData)
						{
							if (!blnGetHouse)
							{
								HouseDataAccess houses = new HouseDataAccess();
								// Fetched once, sized the same way as the customer table, so the
								// house rows line up by index with the customer rows.
								dtHouse = houses.FetchHouseTable(houseGroupID, objBlock.DataRows * BlockList.Count, false);
								blnGetHouse = true;
							}
							for (int j = 0; j < objBlock.DataRows; j++)
							{
								int recordIndex = (i * objBlock.DataRows) + j;
								if (recordIndex >= dtHouse.Rows.Count || recordIndex >= intTotalWinners)
								{
									break;
								}
								DataRow row = dtHouse.Rows[recordIndex];
								for (int k = 0; k < houseColumnList.Count; k++)
								{
									string strCellValue = row[houseColumnList[k].FieldName].ToString();
									if (houseColumnList[k].ReplaceString.Length > 0 && houseColumnList[k].ReplaceFrom > 0)
									{
										strCellValue = App.DoReplaceString(strCellValue, houseColumnList[k].ReplaceString, houseColumnList[k].ReplaceFrom);
									}
									FormattedText dataText = new FormattedText(strCellValue, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(houseColumnList[k].DataFontName), houseColumnList[k].DataFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(houseColumnList[k].DataColor)));
									if (houseColumnList[k].DataFontBold)
									{
										dataText.SetFontWeight(FontWeights.Bold);
									}
									if (houseColumnList[k].DataFontItalic)
									{
										dataText.SetFontStyle(FontStyles.Italic);
									}

									double offset = 0;
									if (houseColumnList[k].ColumnDataCenterHorizontal)
									{
										offset = (houseColumnList[k].ColumnHeaderWidth - dataText.Width) / 2;
									}
									dataHeight = dataText.Height;
									dc.DrawText(dataText, new Point(BlockList[i].Left + houseColumnList[k].Left + offset, BlockList[i].Top + headerHeight + ((j + 1) * objBlock.RowInterval) + (j * dataHeight)));
								}
							}
						}
					}
					// Each placement's block reader is closed before the next placement opens a
					// new one.
					objBlock.CloseReader();
				}
			}
			return drawingVisual;
		}
	}

	/// <summary>
	/// One placed block in a scene: a 1-based display number, the block it shows, and its drawing
	/// origin.
	/// </summary>
	public class SceneBlockData
	{
		public int Serial { get; set; }
		public int BlockID { get; set; }
		public double Left { get; set; }
		public double Top { get; set; }
	}
}
