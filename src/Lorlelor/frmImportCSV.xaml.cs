/*
 * Previews a delimited text file for import and passes the chosen options back to the main window.
 * On load, one grid column is built for each configured column of the given type, and the encoding
 * list is filled. Picking a file, changing the separator option, editing the custom separator or
 * toggling the first-row checkbox all run LoadCsvFile again. LoadCsvFile parses the file with
 * ExcelLib and shows only a small top-left block of it. OK copies the path, flags, encoding and
 * separator into fields of the owning MainWindow and returns true; Cancel returns false.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ColumnModels;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using Winnovative.ExcelLib;

namespace Lorlelor
{
    /// <summary>
    /// frmImportCSV.xaml 的交互逻辑
    /// </summary>
    public partial class frmImportCSV : Window
    {

        /// <summary>
        /// Counts the grid columns built by LoadColumnSetting and sets how many columns LoadCsvFile
        /// reads, so it has to be filled before any preview runs.
        /// </summary>
        private int intColumnCount = 0;
        /// <summary>
        /// Set by the caller before the window loads. It is passed as the column type: 0 for
        /// customers and 1 for houses.
        /// </summary>
        public int columnType = 0;

        public frmImportCSV()
        {
            this.InitializeComponent();
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, App.Theme);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //根据columnType的值，判断整理的是客户数据还是客户物件数据
            LoadColumnSetting(this.columnType);

            //初始化编码列表
            InitComboboxEncoding();
        }

        /// <summary>
        /// Field names are a string-table prefix plus a running counter, giving prefix0, prefix1
        /// and prefix2 for three configured columns. LoadCsvFile renames its DataTable columns the
        /// same way so the grid binds them by position.
        /// </summary>
        private void LoadColumnSetting(int columnType)
        {
            this.gridData.Columns.Clear();
            ColumnInfo columnSetting = new ColumnInfo();
            columnSetting.OpenReaderByType(columnType);
            while (columnSetting.ReadNext())
            {
                GridColumn gridColumn = new GridColumn();
                gridColumn.Header = columnSetting.ColumnName;
                gridColumn.Width = 50.0;
                // The post-increment gives the first column suffix 0 and leaves the counter equal
                // to the number of columns built.
                gridColumn.FieldName = Localization2.StringTable.GetString(678) + this.intColumnCount++;
                this.gridData.Columns.Add(gridColumn);
            }
            columnSetting.CloseReader();
        }

        private void cmdOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = Localization2.StringTable.GetString(61188);
            openFileDialog.DefaultExt = Localization2.StringTable.GetString(61216);
            openFileDialog.Filter = Localization2.StringTable.GetString(61226);
            bool? result = openFileDialog.ShowDialog();
            // A dismissed dialog returns here, leaving the current path and preview as they were.
            if (result == false)
            {
                return;
            }
            string fileName = openFileDialog.FileName;
            this.txtFile.Text = fileName;
            LoadCsvFile(fileName);
        }

        private void LoadCsvFile(string dataFile)
        {
            // Paths under four characters or that do not exist are skipped silently and the grid
            // keeps its contents; this also covers an option change made before any file is
            // chosen.
            if (dataFile.Length < 4)
            {
                return;
            }
            if (!System.IO.File.Exists(dataFile))
            {
                return;
            }
            // The loading panel and the indicator window are closed again on the library-error
            // path and after a successful load.
            this.gridData.ShowLoadingPanel = true;
            frmLoadingIndicator frmLoadingIndicator = new frmLoadingIndicator();
            frmLoadingIndicator.Owner = this;
            frmLoadingIndicator.Show();
            string separator = "";
            FileStream fileStream = null;
            ExcelWorkbook excelWorkbook = null;
            try
            {
                // Each checked option overwrites the separator, so the value comes from whichever
                // option is checked; with Other, the text box content is used as typed.
                if (this.optTab.IsChecked.Value)
                {
                    separator = Localization2.StringTable.GetString(61290);
                }
                if (this.optSemicolon.IsChecked.Value)
                {
                    separator = Localization2.StringTable.GetString(61296);
                }
                if (this.optComma.IsChecked.Value)
                {
                    separator = Localization2.StringTable.GetString(61302);
                }
                if (this.optSpace.IsChecked.Value)
                {
                    separator = Localization2.StringTable.GetString(61308);
                }
                if (this.optOther.IsChecked.Value)
                {
                    separator = this.txtOther.Text;
                }
                // FileShare.ReadWrite allows the file to be opened even while another program has
                // it open for writing.
                fileStream = new FileStream(dataFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                ExcelWorkbookDefaultSettings excelWorkbookDefaultSettings = new ExcelWorkbookDefaultSettings();
                excelWorkbookDefaultSettings.ParseCSVStrings = false;
                // The encoding is looked up by the name shown in the combo box, and parsing starts
                // at row 1, column 1.
                excelWorkbook = ExcelWorkbook.LoadFromCsv(fileStream, Encoding.GetEncoding(this.cmbEncoding.Text), separator, 1, 1, ExcelWorkbookFormat.Xls_2003, excelWorkbookDefaultSettings);
                // The stream is closed once the workbook is loaded; the finally block calls Close
                // again, whether or not this line was reached.
                fileStream.Close();
                excelWorkbook.LicenseKey = Localization2.StringTable.GetString(61314);
                ExcelWorksheet excelWorksheet = excelWorkbook.Worksheets[0];
                // Only rows 1 to 10 and columns 1 to intColumnCount are read, so five configured
                // columns give a 10 by 5 block for the preview.
                ExcelRange excelRange = excelWorksheet[1, 1, 10, this.intColumnCount];
                System.Data.DataTable dataTable = excelWorksheet.GetDataTable(excelRange, this.chkFirstRowIsName.IsChecked.Value);
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    // Renaming to prefix plus index makes column 0 match the grid field prefix0,
                    // and so on.
                    dataTable.Columns[i].ColumnName = Localization2.StringTable.GetString(678) + i.ToString();
                }
                for (int j = 0; j < dataTable.Rows.Count; j++)
                {
                    for (int k = 0; k < dataTable.Columns.Count; k++)
                    {
                        // Only cells with non-empty text are replaced by their trimmed text; empty
                        // and null cells stay as they are.
                        if (!string.IsNullOrEmpty(dataTable.Rows[j][k].ToString()))
                        {
                            dataTable.Rows[j][k] = dataTable.Rows[j][k].ToString().Trim();
                        }
                    }
                }
                this.gridData.ItemsSource = dataTable;
            }
            catch (ExcelLibException ex)
            {
                // On a library error the grid is cleared, the indicator closed and the error text
                // shown. The return skips the closing steps below the finally block.
                this.gridData.ItemsSource = null;
                this.gridData.ShowLoadingPanel = false;
                frmLoadingIndicator.Close();
                MessageBox.Show(Localization2.StringTable.GetString(61382) + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            finally
            {
                // The file and the workbook are released on success and on error alike.
                if (fileStream != null) fileStream.Close();
                if (excelWorkbook != null) excelWorkbook.Close();
            }
            // Reached only after a successful load.
            this.gridData.ShowLoadingPanel = false;
            frmLoadingIndicator.Close();
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = new bool?(false);
            base.Close();
        }

        /// <summary>
        /// The owner must be a MainWindow or the cast throws; its fields carry the choices to the
        /// caller once DialogResult is true.
        /// </summary>
        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)base.Owner;
            mainWindow.mstrDataFile = this.txtFile.Text;
            mainWindow.mblnFirstRowIsName = this.chkFirstRowIsName.IsChecked.Value;
            mainWindow.mblnPreserveOldData = this.optReserve.IsChecked.Value;
            mainWindow.mstrEncodingName = this.cmbEncoding.Text;
            // Same option-to-separator mapping as LoadCsvFile, so the import uses the separator
            // the preview was built with.
            if (this.optTab.IsChecked.Value)
            {
                mainWindow.mstrCharSeparate = Localization2.StringTable.GetString(61290);
            }
            if (this.optSemicolon.IsChecked.Value)
            {
                mainWindow.mstrCharSeparate = Localization2.StringTable.GetString(61296);
            }
            if (this.optComma.IsChecked.Value)
            {
                mainWindow.mstrCharSeparate = Localization2.StringTable.GetString(61302);
            }
            if (this.optSpace.IsChecked.Value)
            {
                mainWindow.mstrCharSeparate = Localization2.StringTable.GetString(61308);
            }
            if (this.optOther.IsChecked.Value)
            {
                mainWindow.mstrCharSeparate = this.txtOther.Text;
            }
            base.DialogResult = new bool?(true);
            base.Close();
        }

        private void chkFirstRowIsName_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Reloads only for an existing file, so toggling the checkbox before choosing a file
            // does nothing.
            if (System.IO.File.Exists(this.txtFile.Text))
            {
                LoadCsvFile(this.txtFile.Text);
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Every option change reparses the current file straight away.
            LoadCsvFile(this.txtFile.Text);
        }

        private void txtOther_Validate(object sender, ValidationEventArgs e)
        {
            // Both null and empty text are marked invalid with the same message.
            if (e.Value != null)
            {
                if (e.Value.ToString().Length == 0)
                {
                    e.IsValid = false;
                    e.ErrorContent = Localization2.StringTable.GetString(61404);
                    return;
                }
            }
            else
            {
                e.IsValid = false;
                e.ErrorContent = Localization2.StringTable.GetString(61404);
            }
        }

        #region 编码下拉列表处理

        /// <summary>
        /// Lists the name of every encoding returned by Encoding.GetEncodings, then preselects a
        /// name taken from the string table.
        /// </summary>
        private void InitComboboxEncoding()
        {
            this.cmbEncoding.Items.Clear();


            EncodingInfo[] encodings = Encoding.GetEncodings();
            foreach (EncodingInfo encoding in encodings)
            {
                ComboBoxEditItem comboBoxEditItem = new ComboBoxEditItem();
                comboBoxEditItem.Content = encoding.Name;
                this.cmbEncoding.Items.Add(comboBoxEditItem);
            }
            this.cmbEncoding.EditValue = Localization2.StringTable.GetString(61428);
        }

        private void txtOther_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Editing the custom separator reruns the preview through the option handler, which
            // ignores its arguments.
            this.RadioButton_Checked(null, null);
        }

        #endregion
    }
}
