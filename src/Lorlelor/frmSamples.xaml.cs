/*
 * Lists sample projects to open and holds a startup preference. On load it shows or collapses lcIM
 * depending on App.License, and copies the saved ShowSamples setting into chkStartUp. On closing
 * it writes the checkbox state back and saves the settings, so the preference is kept however the
 * window is closed. Each sample button builds a path under the shared public documents folder. If
 * that file exists, it passes the path to the owning MainWindow's DoOpenProject and closes this
 * window; otherwise it shows a warning naming the path.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;


using System.Data.SQLite;

using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;

using DevExpress.Xpf.Core;

namespace Lorlelor
{
    public partial class frmSamples : Window
    {
        public frmSamples()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void frmSamples_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if ((bool)chkStartUp.IsChecked)
            {
                Lorlelor.Properties.Settings.Default.ShowSamples = true;
            }
            else
            {
                Lorlelor.Properties.Settings.Default.ShowSamples = false;
            }
            // Without Save the new ShowSamples value would last only for the current session.
            Lorlelor.Properties.Settings.Default.Save();
        }

        private void frmSamples_Loaded(object sender, RoutedEventArgs e)
        {
            // lcIM is visible only when App.License returns 0 and is collapsed for any other
            // value.
            if (App.License() == 0)
            {
                lcIM.Visibility = Visibility.Visible;
            }
            else
            {
                lcIM.Visibility = Visibility.Collapsed;
            }


            if (Properties.Settings.Default.ShowSamples == true)
            {
                chkStartUp.IsChecked = true;
            }
            else
            {
                chkStartUp.IsChecked = false;
            }
        }

        private void cmdSample1_Click(object sender, RoutedEventArgs e)
        {
            string sPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments);
            // Ensures the folder path ends in exactly one backslash before the relative part is
            // appended; a path already ending in a backslash is left unchanged.
            if (sPath.Substring(sPath.Length - 1) != "\\") sPath = sPath + "\\";
            sPath += "EDKEP-PRO-2020//muestra.pe2";

            // DoOpenProject runs only for an existing file; otherwise the window stays open after
            // the warning, so the user can pick another sample.
            if (File.Exists(sPath))
            {
                ((MainWindow)this.Owner).DoOpenProject(sPath);
                Close();
            }
            else
            {
                MessageBox.Show("No se encuentra la siguiente ruta de archivo de proyecto: " + sPath, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void cmdSample2_Click(object sender, RoutedEventArgs e)
        {
            string sPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments);
            // Same path building as the first sample, differing only in the file name.
            if (sPath.Substring(sPath.Length - 1) != "\\") sPath = sPath + "\\";
            sPath += "EDKEP-PRO-2020//muestra_A.pe2";

            if (File.Exists(sPath))
            {
                ((MainWindow)this.Owner).DoOpenProject(sPath);
                Close();
            }
            else
            {
                MessageBox.Show("No se encuentra la siguiente ruta de archivo de proyecto: " + sPath, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void cmdSample3_Click(object sender, RoutedEventArgs e)
        {
            string sPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments);
            // Same path building as the first sample, differing only in the file name.
            if (sPath.Substring(sPath.Length - 1) != "\\") sPath = sPath + "\\";
            sPath += "EDKEP-PRO-2020//muestra_B.pe2";

            if (File.Exists(sPath))
            {
                ((MainWindow)this.Owner).DoOpenProject(sPath);
                Close();
            }
            else
            {
                MessageBox.Show("No se encuentra la siguiente ruta de archivo de proyecto: " + sPath, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's absolute URI through the shell, and marks the event handled so the
            // window does not try to navigate itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
