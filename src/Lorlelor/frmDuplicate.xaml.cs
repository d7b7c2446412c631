/*
 * Shows, for one group, the rows returned for the configured key column of either the customer
 * data or the house data. DoInit must run first: it stores the data kind and group ID that
 * cmdDuplicate_Click later reads. It also finds the key column's display name from the settings
 * and column records and builds the grid's two columns. The Duplicate button then runs the query
 * for that kind and group and binds the result to the grid.
 */
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ColumnModels;
using DataAccess;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using HouseData;
using RollModels;
using DataBlockStore;

namespace Lorlelor
{
    /// <summary>
    /// frmDuplicate.xaml 的交互逻辑
    /// </summary>
    public partial class frmDuplicate : Window
    {
        /// <summary>
        /// Chooses which data set both DoInit and the query use; it keeps its default until DoInit
        /// assigns it.
        /// </summary>
        private ActiveWindow activeWindow;

        /// <summary>
        /// Group passed to the query; stays 0 unless DoInit sets it.
        /// </summary>
        private int intGroupID = 0;

        public frmDuplicate()
        {
            this.InitializeComponent();
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public void DoInit(ActiveWindow activeWindow, int intGroupID)
        {
            this.intGroupID = intGroupID;
            this.activeWindow = activeWindow;
            SettingsRecord settingsRecord = new SettingsRecord();
            settingsRecord.OpenReader();
            // Only the first settings row is read; with no row the label keeps its current text,
            // and the first grid header then uses that text.
            if (settingsRecord.ReadNextRow())
            {
                int customerKeyColumnIndex = settingsRecord.CustomerKeyColumnIndex;
                int houseKeyColumnIndex = settingsRecord.HouseKeyColumnIndex;
                if (activeWindow == ActiveWindow.Customer)
                {
                    // A negative index means no key column is configured, so a localized string
                    // stands in for a column name.
                    if (customerKeyColumnIndex < 0)
                    {
                        this.txtKeyColumn.Text = Localization2.StringTable.GetString(61064);
                    }
                    else
                    {
                        ColumnInfo customerColumnSetting = new ColumnInfo();
                        customerColumnSetting.OpenReaderByType((int)CustomerHouseColumn.Customer);
                        while (customerColumnSetting.ReadNext())
                        {
                            // The stored key index is compared with ColumnOrder plus one, so an
                            // index of 2 matches the column whose order is 3; if nothing matches,
                            // the label keeps its previous text.
                            if (customerColumnSetting.ColumnOrder == customerKeyColumnIndex + 1)
                            {
                                this.txtKeyColumn.Text = customerColumnSetting.ColumnName;
                                break;
                            }
                        }
                        // The reader is closed after the loop whether it ended by a match or by
                        // running out of rows.
                        customerColumnSetting.CloseReader();
                        customerColumnSetting = null;
                    }
                }
                if (activeWindow == ActiveWindow.House)
                {
                    if (houseKeyColumnIndex < 0)
                    {
                        this.txtKeyColumn.Text = Localization2.StringTable.GetString(61064);
                    }
                    else
                    {
                        ColumnInfo houseColumnSetting = new ColumnInfo();
                        houseColumnSetting.OpenReaderByType((int)CustomerHouseColumn.House);
                        while (houseColumnSetting.ReadNext())
                        {
                            if (houseColumnSetting.ColumnOrder == houseKeyColumnIndex + 1)
                            {
                                this.txtKeyColumn.Text = houseColumnSetting.ColumnName;
                                break;
                            }
                        }
                        houseColumnSetting.CloseReader();
                        houseColumnSetting = null;
                    }
                }
            }
            settingsRecord.CloseReader();
            settingsRecord = null;
            // Clearing first keeps repeated DoInit calls from adding columns on top of old ones.
            this.gridData.Columns.Clear();
            GridColumn gridColumn = new GridColumn();
            // The header copies the label text set above, so this must come after the settings
            // lookup.
            gridColumn.Header = this.txtKeyColumn.Text;
            gridColumn.Width = 50.0;
            if (activeWindow == ActiveWindow.Customer)
            {
                gridColumn.FieldName = App.KeyColumnFieldNameCustomer;
            }
            if (activeWindow == ActiveWindow.House)
            {
                gridColumn.FieldName = App.KeyColumnFieldNameHouse;
            }
            this.gridData.Columns.Add(gridColumn);

            gridColumn = new GridColumn();
            gridColumn.Header = Localization2.StringTable.GetString(61076);
            gridColumn.Width = 50.0;
            gridColumn.FieldName = Localization2.StringTable.GetString(17684);
            this.gridData.Columns.Add(gridColumn);
        }

        private void cmdDuplicate_Click(object sender, RoutedEventArgs e)
        {
            DataTable result = null;
            if (this.activeWindow == ActiveWindow.Customer)
            {
                CustomerTable customerTable = new CustomerTable();
                result = customerTable.CountByField(App.KeyColumnFieldNameCustomer, this.intGroupID);
                this.gridData.ItemsSource = result;
            }
            if (this.activeWindow == ActiveWindow.House)
            {
                HouseDataAccess houseDataAccess = new HouseDataAccess();
                result = houseDataAccess.FetchTableByName(App.KeyColumnFieldNameHouse, this.intGroupID);
                this.gridData.ItemsSource = result;
            }
            // An empty result is still bound, which clears earlier rows from the grid before the
            // message appears.
            if (result.Rows.Count == 0)
            {
                MessageBox.Show(Localization2.StringTable.GetString(61086), App.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
