using System.Windows;

namespace Lorlelor
{
    /// <summary>
    /// frmOptions.xaml 的交互逻辑
    /// </summary>
    public partial class frmOptions : Window
    {
        public frmOptions()
        {
            this.InitializeComponent();
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, App.Theme);
            this.chkPrintDirect.IsChecked = App.PrintDirect;
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = new bool?(false);
            base.Close();
        }

        /// <summary>
        /// The setting is stored as "Yes"/"No", as the start-up code reads it; App.PrintDirect is
        /// set too, so the next print uses it without a restart.
        /// </summary>
        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            App.PrintDirect = this.chkPrintDirect.IsChecked.Value;
            Properties.Settings.Default.PrintDirect = App.PrintDirect ? "Yes" : "No";
            Properties.Settings.Default.Save();
            base.DialogResult = new bool?(true);
            base.Close();
        }
    }
}
