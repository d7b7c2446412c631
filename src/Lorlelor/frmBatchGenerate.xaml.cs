/*
 * Gathers settings for generating a batch of numbers from a pattern and shows a preview of the
 * first and last result. Preview runs on load and whenever a spin editor changes. It replaces the
 * first "***" in the pattern with the From and To values, zero-padded to the wildcard length.
 * cmdOK_Click copies the pattern and the three spinner values into fields on the owner, so the
 * window must be shown with a MainWindow as its Owner.
 */
using System;
using System.Windows;

namespace Lorlelor
{
    /// <summary>
    /// Interaction logic for frmBatchGenerate.xaml
    /// </summary>
    public partial class frmBatchGenerate : Window
    {
        public frmBatchGenerate()
        {
            InitializeComponent();
            txtPrompt.Text = "Making the '*' as part of wild numbers, and it will be repalced to the number";
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            // A null Owner causes a NullReferenceException on the next line, and an Owner of
            // another type causes an InvalidCastException here.
            MainWindow objMainWindow = (MainWindow)Owner;
            objMainWindow.mstrBatchGenerateNumber = txtNumber.Text;
            objMainWindow.mintBatchGenerateFrom = (int)sptFrom.Value;
            objMainWindow.mintBatchGenerateTo = (int)sptTo.Value;
            objMainWindow.mintBatchGenerateWildcardLength = (int)sptWildcardLength.Value;
            DialogResult = true;
            Close();
        }

        private void Preview()
        {
            txtPreview.Text = "";
            // Only the first "***" is replaced; any later one stays as literal text in strRight.
            int intIndex = txtNumber.Text.IndexOf("***");
            if (intIndex < 0)
            {
                txtPreview.Text = "Not found wild number.";
                return;
            }
            string strLeft = txtNumber.Text.Substring(0, intIndex);
            string strRight = txtNumber.Text.Substring(intIndex + 3);
            string strLorlelor = "";
            // The mask is made of zeros. For example, pattern "AB***X" with length 4 and From 7
            // gives "AB0007X"; a value wider than the mask, such as 12345, is not cut.
            string strWildcard = new string('0', (int)sptWildcardLength.Value);
            strLorlelor = strLeft + sptFrom.Value.ToString(strWildcard) + strRight;
            txtPreview.Text = strLorlelor;
            string strLorleLorTo = "";
            // If From equals To, a single value is shown; otherwise the first and last values are
            // shown with dots between them.
            if (sptFrom.Value != sptTo.Value)
            {
                txtPreview.Text = txtPreview.Text + " ........ ";
                strLorleLorTo = strLeft + sptTo.Value.ToString(strWildcard) + strRight;
                txtPreview.Text = txtPreview.Text + strLorleLorTo;
            }
        }

        /// <summary>
        /// Shared handler for the spin editors, so the preview follows each change.
        /// </summary>
        private void sptEdit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Preview();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Preview();
        }
    }
}
