/*
 * Dialog for changing the program password: OK checks the old password against App.Password and
 * the two new entries against each other, then stores the new one in the settings record and in
 * App.Password.
 */
using System.Windows;

namespace Lorlelor
{
    public partial class frmSetPassword : Window
    {
        public frmSetPassword()
        {
            InitializeComponent();
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            // Each failed check shows a warning and returns, leaving the dialog open for another
            // try.
            if (txtOldPassword.Text != App.Password)
            {
                MessageBox.Show("Debe suministrarse la clave para acceder al programa", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (txtNewPassword.Text != txtNewPasswordConfirm.Text)
            {
                MessageBox.Show("Las claves no coinciden", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            RollModels.SettingsRecord cGeneralParameter = new RollModels.SettingsRecord();
            cGeneralParameter.OpenReader();
            cGeneralParameter.ReadNextRow();
            cGeneralParameter.Password = txtNewPassword.Text;
            cGeneralParameter.CloseReader();
            cGeneralParameter.SaveSettings();
            // App.Password is updated as well, so the new password applies at once without
            // reloading the settings.
            App.Password = txtNewPassword.Text;
            Close();
        }
    }
}
