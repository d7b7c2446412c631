/*
 * Asks the user whether to continue and, on OK, stores the choice in the owning MainWindow's
 * mblnContinue field; Cancel leaves that field unchanged.
 */
using System.Windows;

namespace Lorlelor
{
    /// <summary>
    /// Interaction logic for frmContinue.xaml
    /// </summary>
    public partial class frmContinue : Window
    {
        public frmContinue()
        {
            InitializeComponent();
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            MainWindow objMainWindow = (MainWindow)Owner;
            // IsChecked is nullable, and .Value throws if the radio button is in its indeterminate
            // state.
            if (optCintinue.IsChecked.Value)
            {
                objMainWindow.mblnContinue = true;
            }
            else
            {
                objMainWindow.mblnContinue = false;
            }

            // OK returns true for either choice; the caller reads mblnContinue for the answer.
            DialogResult = true;
            Close();
        }
    }
}
