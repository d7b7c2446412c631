/*
 * Themed window that shows a waiting message; callers can change the text at any time through
 * SetPrompt, which replaces whatever txtPrompt showed before.
 */
using System.Windows;

namespace Lorlelor
{
    /// <summary>
    /// frmLoadingIndicator.xaml 的交互逻辑
    /// </summary>
    public partial class frmLoadingIndicator : Window
    {
        public frmLoadingIndicator()
        {
            this.InitializeComponent();
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, App.Theme);
        }

        public void SetPrompt(string strPrompt)
        {
            this.txtPrompt.Text = strPrompt;
        }
    }
}
