using System.Windows;
using Microsoft.Win32;

namespace Lorlelor
{
    /// <summary>
    /// frmImportExcel.xaml 的交互逻辑
    /// </summary>
    public partial class frmImportExcel : Window
    {
        /// <summary>
        /// Set by the caller: 0 for customers, 1 for houses. The caller itself picks the editor
        /// that loads the file, so the dialog only carries it.
        /// </summary>
        public int columnType = 0;

        public frmImportExcel()
        {
            this.InitializeComponent();
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, App.Theme);
        }

        private void cmdOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "打开 Excel 文件";
            openFileDialog.Filter = "Excel 文件 (*.xls;*.xlsx)|*.xls;*.xlsx";
            bool? result = openFileDialog.ShowDialog();
            if (result == false)
            {
                return;
            }
            this.txtFile.Text = openFileDialog.FileName;
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = new bool?(false);
            base.Close();
        }

        /// <summary>
        /// Hands the chosen options back through public fields on the owner, as frmImportCSV
        /// does, so the owner must be a MainWindow.
        /// </summary>
        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)base.Owner;
            mainWindow.mstrDataFile = this.txtFile.Text;
            mainWindow.mblnFirstRowIsName = this.chkFirstRowIsName.IsChecked.Value;
            mainWindow.mblnPreserveOldData = this.chkPreserveOldData.IsChecked.Value;
            base.DialogResult = new bool?(true);
            base.Close();
        }
    }
}
