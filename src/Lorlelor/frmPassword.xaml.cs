/*
 * Themed dialog that asks for the program password and hands the typed text back through
 * App.PasswordEntered, closing with DialogResult true on OK and false on Cancel.
 */
using System.Windows;

namespace Lorlelor
{
    public partial class frmPassword : Window
    {
        public frmPassword()
        {
            InitializeComponent();
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, App.Theme);
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Only hands the text back; CheckPassword compares it with App.Password.
        /// </summary>
        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            App.PasswordEntered = txtPassword.Text;
            DialogResult = true;
            Close();
        }
    }
}
