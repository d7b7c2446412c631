/*
 * Event handlers for the main window's tools bar. One copies the selected print template into a
 * new database row and adds a navigation item for it. Others open the options and password
 * dialogs, toggle rule visibility, and reset the stored rules. The Excel export and import
 * handlers both cast the first item of dgMain to a LayoutPanel whose control is a ucRule, so they
 * depend on the rule grid sitting in that position.
 */
using System.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.NavBar;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using Microsoft.Win32;
using System.IO;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Printing;
using PrintSettings;
using RuleConfig;


namespace Lorlelor
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// The selected item's Tag must hold an int layout id; a template row is copied only if a
		/// row with that id is read.
		/// </summary>
		private void AddPrintTemplateItem(object sender, ItemClickEventArgs e)
		{
			int intTemplateID = (int)navGroupPrintTemplate.SelectedItem.Tag;

			int intNewTemplateID = 0;

			ReportLayout objTemplateD = new ReportLayout();
			ReportLayout objTemplate = null;
			objTemplateD.OpenReaderById(intTemplateID);
			if (objTemplateD.ReadNext())
			{
				// The new id is one above the current maximum, so a maximum of 12 gives 13; it is
				// queried while the source reader is still open.
				intNewTemplateID = objTemplateD.QueryMaxId() + 1;

				objTemplate = new ReportLayout();
				objTemplate.SetIsNew(true);
				objTemplate.SetLayoutId(intNewTemplateID);
				// The suffix is added only to names shorter than 97 characters, so a 96-character
				// name grows to 99, while a 97-character name is copied unchanged.
				if (objTemplateD.GetLayoutName().Length < 97)
				{
					objTemplate.SetLayoutName(objTemplateD.GetLayoutName() + "模板-");
				}
				else
				{
					objTemplate.SetLayoutName(objTemplateD.GetLayoutName());
				}
				// Settings are copied one by one, so any ReportLayout setting not listed here
				// keeps its default value in the copy.
				objTemplate.CustomGridPrint = objTemplateD.CustomGridPrint;
				objTemplate.FooterAlign = objTemplateD.FooterAlign;
				objTemplate.FooterFontBold = objTemplateD.FooterFontBold;
				objTemplate.FooterFontItalic = objTemplateD.FooterFontItalic;
				objTemplate.FooterFontName = objTemplateD.FooterFontName;
				objTemplate.FooterFontSize = objTemplateD.FooterFontSize;
				objTemplate.FooterText = objTemplateD.FooterText;
				objTemplate.GridDataFontBold = objTemplateD.GridDataFontBold;
				objTemplate.GridDataFontItalic = objTemplateD.GridDataFontItalic;
				objTemplate.GridDataFontName = objTemplateD.GridDataFontName;
				objTemplate.GridDataFontSize = objTemplateD.GridDataFontSize;
				objTemplate.HeaderAlign = objTemplateD.HeaderAlign;
				objTemplate.HeaderFontBold = objTemplateD.HeaderFontBold;
				objTemplate.HeaderFontItalic = objTemplateD.HeaderFontItalic;
				objTemplate.HeaderFontName = objTemplateD.HeaderFontName;
				objTemplate.HeaderFontSize = objTemplateD.HeaderFontSize;
				objTemplate.HeaderText = objTemplateD.HeaderText;
				objTemplate.LandScape = objTemplateD.LandScape;
				objTemplate.PageNumberAlign = objTemplateD.PageNumberAlign;
				objTemplate.PageNumberFontBold = objTemplateD.PageNumberFontBold;
				objTemplate.PageNumberFontItalic = objTemplateD.PageNumberFontItalic;
				objTemplate.PageNumberFontName = objTemplateD.PageNumberFontName;
				objTemplate.PageNumberFontSize = objTemplateD.PageNumberFontSize;
				objTemplate.PageNumberFormat = objTemplateD.PageNumberFormat;
				objTemplate.RowHeight = objTemplateD.RowHeight;
				objTemplate.ShowFooter = objTemplateD.ShowFooter;
				objTemplate.ShowHeader = objTemplateD.ShowHeader;
				objTemplate.ShowPageNumber = objTemplateD.ShowPageNumber;

				objTemplate.SaveToDatabase();
			}

			// The reader is closed whether or not a row was found.
			objTemplateD.CloseReader();
			// When no row was read nothing was copied, so no item is added.
			if (objTemplate == null) return;

			//Add new Template Item
			NavBarItem objTemplateNav = new NavBarItem();
			objTemplateNav.Content = objTemplate.GetLayoutName();
			// The Tag holds the new id, so selecting this item and running this handler again
			// copies the new template rather than the original.
			objTemplateNav.Tag = objTemplate.GetLayoutId();

			objTemplateNav.ImageSource =
			new BitmapImage(new Uri("/Lorlelor;Component/image/ico_print.png", UriKind.Relative));

			navGroupPrintTemplate.Items.Add(objTemplateNav);
		}

		private void ShowOptions(object sender, ItemClickEventArgs e)
		{
			frmOptions objOptions = new frmOptions();
			objOptions.ShowDialog();
		}

		private void ShowSetPasswordDialog(object sender, ItemClickEventArgs e)
		{
			frmSetPassword objSetPassword = new frmSetPassword();
			objSetPassword.Owner = this;
			objSetPassword.ShowDialog();
		}

		private void ToggleRulesVisible(object sender, ItemClickEventArgs e)
		{
			// Flips the application-wide flag; UpdateRulesVisibility then applies the new value to
			// the window.
			App.RulesVisible = ! App.RulesVisible;
			UpdateRulesVisibility();
		}

		private void ResetRules(object sender, ItemClickEventArgs e)
		{
			// All stored rules are deleted first, then FillSetup runs on a fresh RuleGroup, and
			// finally the rule navigation group is emptied.
			RuleRepository rules = new RuleRepository();
			rules.DeleteAllRules();

			RuleGroup objSetup = new RuleGroup();
			objSetup.FillSetup();

			navGroupRule.Items.Clear();

			MessageBox.Show("Successfully restored Lorlelor master data.", App.Title,
				MessageBoxButton.OK, MessageBoxImage.Information);
		}

		private void ExportFile(object sender, ItemClickEventArgs e)
		{
			//Export to Excel
			//Get Save As excel file name
			SaveFileDialog saveFileDlg = new SaveFileDialog();

			saveFileDlg.DefaultExt = ".xlsx"; 
			saveFileDlg.Filter = "Excel Files (*.xlsx)|*.xlsx";

			saveFileDlg.AddExtension = true;
			saveFileDlg.ValidateNames = true;

			saveFileDlg.FileName = "export";
			saveFileDlg.OverwritePrompt = true;

			saveFileDlg.Title = "Save Excel File As...";

			if (saveFileDlg.ShowDialog() == false) return;

			string strFileName = saveFileDlg.FileName;

			string extension=Path.GetExtension(strFileName);
			// Lower-casing lets a name such as "Report.XLSX" match the checks below.
			extension=extension.ToLower();

			if (extension == ".xlsx")
			{
				// Export acts only when the rule window is active; in any other window the chosen
				// file is not written and no message is shown.
				if (currentWindow == ActiveWindow.Rule) //Rules Grid
				{
					((ucRule)((LayoutPanel)((DocumentGroup)dgMain).Items.ElementAt(0)).Control).DoExport(strFileName, ".xlsx");
				}
			}
			else if (extension == ".xls")
			{
				if (currentWindow == ActiveWindow.Rule) //Rule
				{
					((ucRule)((LayoutPanel)((DocumentGroup)dgMain).Items.ElementAt(0)).Control).DoExport(strFileName, ".xls");
				}
			}
		}

		private void ImportExcel(object sender, ItemClickEventArgs e)
		{
			frmImportExcelPreDef objImportDlg = new frmImportExcelPreDef();
			objImportDlg.Owner = this;

			// Both fields are cleared before the dialog opens, and after it returns true they are
			// passed to DoLoadExcelData, so a value left from an earlier import is not reused.
			mblnFirstRowIsName = false;
			mstrDataFile = "";

			if (objImportDlg.ShowDialog() == true)
			{
				frmLoadingIndicator objIndicator = new frmLoadingIndicator();
				objIndicator.Owner = this;
				// Show is not modal; the indicator is closed once DoLoadExcelData returns.
				objIndicator.Show();
				((ucRule)((LayoutPanel)((DocumentGroup)dgMain).Items.ElementAt(0)).Control).DoLoadExcelData(mstrDataFile, mblnFirstRowIsName, mblnPreserveOldData);
				objIndicator.Close();
			}
		}
	}
}
