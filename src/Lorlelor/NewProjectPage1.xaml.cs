/*
 * Shows the wizard's first page, whose optCustomerHouse option NewProject reads to set
 * lorlelorMode, and applies the app theme when it is built.
 */
using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.NavBar;

namespace Lorlelor
{
    /// <summary>
    /// NewProjectPage1.xaml の相互作用ロジック
    /// </summary>
    public partial class NewProjectPage1 : Page
    {
        public NewProjectPage1()
        {
            InitializeComponent();
            ThemeManager.SetThemeName(this, App.Theme); // Xtraテーマを反映する 
        }
    }
}
