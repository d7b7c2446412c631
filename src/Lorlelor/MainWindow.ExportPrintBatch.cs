/*
 * Handles three menu commands on the main window: export to Excel, print, and batch generation.
 * Each handler picks the control inside the first DocumentPanel of dgMain and casts it to the type
 * that matches currentWindow. It then hands the work to that control's DoExport, DoPrint or
 * DoBatchGenerate method. So currentWindow and the content of dgMain must agree, or the cast
 * throws. Batch generation also relies on batch fields on this window being filled in before
 * DoBatchGenerate is called.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using System.Data.SQLite;
using DevExpress.Xpf.Core;

namespace Lorlelor
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Asks for a target path and passes it, with a format string, to the active control's
        /// DoExport. For example, "Report.XLSX" becomes ".xlsx", which becomes "Excel (*.xlsx)" for
        /// the customer and house controls.
        /// </summary>
        private void ExportItemClick(object sender, ItemClickEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = ".xls";
            dlg.Filter = "Excel File (.xls)|*.xls|Excel File (.xlsx)|*.xlsx";
            dlg.AddExtension = true;
            dlg.ValidateNames = true;
            dlg.FileName = "";
            // The dialog asks before replacing a file, so an existing path can still reach
            // DoExport once the user confirms.
            dlg.OverwritePrompt = true;
            dlg.Title = "中文跑馬燈";

            Nullable<bool> result = dlg.ShowDialog();
            // Only an explicit false (cancel) returns early here.
            if (result == false)
            {
                return;
            }
            string filename = dlg.FileName;
            string ext = System.IO.Path.GetExtension(filename);
            // Lowercasing lets "Data.XLS" match the ".xls" case.
            ext = ext.ToLower();
            // Both Excel extensions take the same path; DoExport gets the format it switches on,
            // built from the chosen extension. Any other extension (for example ".csv") is
            // ignored silently and nothing is written.
            switch (ext)
            {
                case ".xls":
                    // These are separate if checks, not else-if, but currentWindow holds one
                    // value, so at most one runs. Any other window state exports nothing.
                    if (currentWindow == ActiveWindow.Customer)
                    {
                        ((ucCustomerGroup)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoExport(filename, "Excel (*" + ext + ")");
                    }
                    if (currentWindow == ActiveWindow.House)
                    {
                        ((ucHouseGroup)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoExport(filename, "Excel (*" + ext + ")");
                    }
                    if (currentWindow == ActiveWindow.Winner)
                    {
                        ((ucWinner)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoExport(filename, ext);
                    }
                    break;
                case ".xlsx":
                    if (currentWindow == ActiveWindow.Customer)
                    {
                        ((ucCustomerGroup)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoExport(filename, "Excel (*" + ext + ")");
                    }
                    if (currentWindow == ActiveWindow.House)
                    {
                        ((ucHouseGroup)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoExport(filename, "Excel (*" + ext + ")");
                    }
                    if (currentWindow == ActiveWindow.Winner)
                    {
                        ((ucWinner)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoExport(filename, ext);
                    }
                    break;
                default:

                    break;
            }
        }
        
        /// <summary>
        /// Prints through the active control and passes this window to it. Window states other than
        /// the three listed print nothing.
        /// </summary>
        private void PrintItemClick(object sender, ItemClickEventArgs e)
        {
            if (currentWindow == ActiveWindow.Customer)
            {
                ((ucCustomerGroup)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoPrint(this);
            }
            if (currentWindow == ActiveWindow.House)
            {
                ((ucHouseGroup)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoPrint(this);
            }
            if (currentWindow == ActiveWindow.Winner)
            {
                ((ucWinner)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoPrint(this);
            }
        }

        /// <summary>
        /// Opens the batch dialog as a modal owned by this window, then runs generation only when
        /// it returns true.
        /// </summary>
        private void BatchGenerateItemClick(object sender, ItemClickEventArgs e)
        {
            frmBatchGenerate dlg = new frmBatchGenerate();
            dlg.Owner = this;
            // The batch dialog is expected to set the mstrBatchGenerateNumber and mintBatchGenerate
            // fields on this window before it returns true, since they are read below.
            Nullable<bool> result = dlg.ShowDialog();                
            if (result == true)
            {
                // Only the customer and house views support batch generation; in the winner view,
                // a confirmed dialog has no effect.
                if (currentWindow == ActiveWindow.Customer)
                {
                    frmLoadingIndicator loading = new frmLoadingIndicator();
                    loading.Owner = this;
                    // Show is non-modal, so execution goes straight on to DoBatchGenerate. The
                    // indicator is closed as soon as that call returns.
                    loading.Show();
                    ((ucCustomerGroup)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoBatchGenerate(this.mstrBatchGenerateNumber, this.mintBatchGenerateFrom, this.mintBatchGenerateTo, this.mintBatchGenerateWildcardLength);
                    loading.Close();
                    
                }
                if (currentWindow == ActiveWindow.House)
                {
                    frmLoadingIndicator loading = new frmLoadingIndicator();
                    loading.Owner = this;
                    loading.Show();
                    ((ucHouseGroup)((DocumentPanel)dgMain.Items.ElementAt(0)).Control).DoBatchGenerate(this.mstrBatchGenerateNumber, this.mintBatchGenerateFrom, this.mintBatchGenerateTo, this.mintBatchGenerateWildcardLength);
                    loading.Close();
                    
                }
            }
        }
    }
}
