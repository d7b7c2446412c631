/*
 * Lets a user view and edit one stored print layout: page orientation, grid row height and font,
 * and the header, footer and page-number blocks with their text, alignment and fonts.
 * DoGetPrintTemplate copies a ReportLayout record into the controls, and DoSavePrintTemplate
 * copies the same controls back into the record and saves it. Edits in the editors become a
 * bubbling DataChanged routed event. Two validation handlers check the template name and the
 * numeric inputs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Data.SQLite;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using PrintSettings;

namespace Lorlelor
{
    /// <summary>
    /// ucPrintTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class ucPrintTemplate : UserControl
    {
        public ucPrintTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered as a bubbling routed event so any ancestor element can handle DataChanged
        /// from this panel without holding a reference to it.
        /// </summary>
        public static readonly RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucPrintTemplate));
        public event RoutedEventHandler DataChanged
        {
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }
        }

        private void usrData_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shared EditValueChanged handler that drops the editor's details and raises one
        /// DataChanged event, so a parent learns only that something changed, not which field.
        /// </summary>
        private void DataChanged_Event(object sender, EditValueChangedEventArgs e)
        {
            RoutedEventArgs routedEventArgs = new RoutedEventArgs();
            routedEventArgs.RoutedEvent = DataChangedEvent;
            RaiseEvent(routedEventArgs);
        }

        /// <summary>
        /// 
        /// 获取打印模板信息
        /// 
        /// </summary>
        public void DoGetPrintTemplate(int winnerPrintTemplateID)
        {
            // The layout object is used as a reader here: it is opened by ID, one row is read, and
            // then it is closed.
            ReportLayout o = new ReportLayout();
            o.OpenReaderById(winnerPrintTemplateID);

            // When no row matches the ID, the controls keep whatever they showed before, and the
            // reader is still closed below.
            if (o.ReadNext())
            {
                this.txtPrintTemplateName.Text = o.GetLayoutName();
                // Index 0 of the direction list means portrait and index 1 means landscape, and
                // the save method maps them back the same way.
                this.cmbPaperDirection.SelectedIndex = o.LandScape ? 1 : 0;
                this.chkCustomGridPrint.IsChecked = o.CustomGridPrint;
                this.sptRowHeight.Value = (decimal)o.RowHeight;
                this.cmbGridDataFontName.EditValue = o.GridDataFontName;
                // Font sizes are numbers in the record but go into the combo boxes as text, so
                // 10.5 becomes "10.5". Saving parses that text back with double.Parse.
                this.cmbGridDataFontSize.EditValue = o.GridDataFontSize.ToString();
                this.chkGridDataFontBold.IsChecked = o.GridDataFontBold;
                this.chkGridDataFontItalic.IsChecked = o.GridDataFontItalic;

                this.chkHeader.IsChecked = o.ShowHeader;
                // Stored alignment values are used directly as list indexes, so their numbering
                // must match the item order of the combo box.
                this.cmbAlignHeader.SelectedIndex = o.HeaderAlign;
                this.txtHeader.Text = o.HeaderText;
                this.cmbHeaderFontName.EditValue = o.HeaderFontName;
                this.cmbHeaderFontSize.EditValue = o.HeaderFontSize.ToString();
                this.chkHeaderFontBold.IsChecked = o.HeaderFontBold;
                this.chkHeaderFontItalic.IsChecked = o.HeaderFontItalic;

                this.chkFooter.IsChecked = o.ShowFooter;
                this.cmbAlignFooter.SelectedIndex = o.FooterAlign;
                this.txtFooter.Text = o.FooterText;
                this.cmbFooterFontName.EditValue = o.FooterFontName;
                this.cmbFooterFontSize.EditValue = o.FooterFontSize.ToString();
                this.chkFooterFontBold.IsChecked = o.FooterFontBold;
                this.chkFooterFontItalic.IsChecked = o.FooterFontItalic;

                this.chkPageNumber.IsChecked = o.ShowPageNumber;
                this.cmbAlignPageNumber.SelectedIndex = o.PageNumberAlign;
                this.cmbPageNumberFormat.SelectedIndex = o.PageNumberFormat;
                this.cmbPageNumberFontName.EditValue = o.PageNumberFontName;
                this.cmbPageNumberFontSize.EditValue = o.PageNumberFontSize.ToString();
                this.chkPageNumberFontBold.IsChecked = o.PageNumberFontBold;
                this.chkPageNumberFontItalic.IsChecked = o.PageNumberFontItalic;
            }

            o.CloseReader();
        }

        /// <summary>
        /// Reads the stored record first so that any fields this panel does not edit keep their
        /// stored values when SaveToDatabase writes it back. The result of ReadNext is ignored, so an
        /// unknown ID still reaches the save call.
        /// </summary>
        public void DoSavePrintTemplate(int winnerPrintTemplateID)
        {
            ReportLayout o = new ReportLayout();

            o.OpenReaderById(winnerPrintTemplateID);
            o.ReadNext();

            o.SetLayoutName(this.txtPrintTemplateName.Text);
            // Any index other than 1, including -1 when nothing is selected, is saved as portrait.
            o.LandScape = this.cmbPaperDirection.SelectedIndex == 1 ? true : false;
            o.CustomGridPrint = (bool)this.chkCustomGridPrint.IsChecked;
            o.RowHeight = (double)this.sptRowHeight.Value;
            // The font name is read from the combo's Text, while loading set it through EditValue.
            o.GridDataFontName = this.cmbGridDataFontName.Text;
            o.GridDataFontSize = double.Parse(this.cmbGridDataFontSize.EditValue.ToString());
            o.GridDataFontBold = (bool)this.chkGridDataFontBold.IsChecked;
            o.GridDataFontItalic = (bool)this.chkGridDataFontItalic.IsChecked;

            o.ShowHeader = (bool)this.chkHeader.IsChecked;
            o.HeaderAlign = this.cmbAlignHeader.SelectedIndex;
            o.HeaderText = this.txtHeader.Text;
            o.HeaderFontName = this.cmbHeaderFontName.Text;
            o.HeaderFontSize = double.Parse(this.cmbHeaderFontSize.EditValue.ToString());
            o.HeaderFontBold = (bool)this.chkHeaderFontBold.IsChecked;
            o.HeaderFontItalic = (bool)this.chkHeaderFontItalic.IsChecked;

            o.ShowFooter = (bool)this.chkFooter.IsChecked;
            o.FooterAlign = this.cmbAlignFooter.SelectedIndex;
            o.FooterText = this.txtFooter.Text;
            o.FooterFontName = this.cmbFooterFontName.Text;
            o.FooterFontSize = double.Parse(this.cmbFooterFontSize.EditValue.ToString());
            o.FooterFontBold = (bool)this.chkFooterFontBold.IsChecked;
            o.FooterFontItalic = (bool)this.chkFooterFontItalic.IsChecked;

            o.ShowPageNumber = (bool)this.chkPageNumber.IsChecked;
            o.PageNumberAlign = this.cmbAlignPageNumber.SelectedIndex;
            o.PageNumberFormat = this.cmbPageNumberFormat.SelectedIndex;
            o.PageNumberFontName = this.cmbPageNumberFontName.Text;
            o.PageNumberFontSize = double.Parse(this.cmbPageNumberFontSize.EditValue.ToString());
            o.PageNumberFontBold = (bool)this.chkPageNumberFontBold.IsChecked;
            o.PageNumberFontItalic = (bool)this.chkPageNumberFontItalic.IsChecked;

            // The reader is closed before SaveToDatabase is called, so the write is issued only
            // after the read has finished.
            o.CloseReader();
            o.SaveToDatabase();
        }

        /// <summary>
        /// Rejects a missing or zero-length name with the same message in both cases. A name made
        /// only of spaces has a length above zero, so it passes.
        /// </summary>
        private void RequireTextEdit_Validate(object sender, ValidationEventArgs e)
        {
            if (e.Value == null)
            {
                e.IsValid = false;
                e.ErrorContent = "请输入打印模板名称！";
                return;
            }

            if (e.Value.ToString().Length == 0)
            {
                e.IsValid = false;
                e.ErrorContent = "请输入打印模板名称！";
            }
        }

        /// <summary>
        /// Accepts only a value that parses as a number of at least 1. For example, "0.5" fails the
        /// comparison and "abc" throws from double.Parse and lands in the catch. A null value
        /// becomes an empty string through Convert.ToString, which also fails to parse. Every
        /// failure shows the same message.
        /// </summary>
        private void MaxEdit2_Validate(object sender, ValidationEventArgs e)
        {
            string s;

            s = Convert.ToString(e.Value);
            try
            {
                if (double.Parse(s) < 1)
                {
                    e.IsValid = false;
                    e.ErrorContent = "请输入正确的数值类型！";
                }
            }
            catch
            {
                e.IsValid = false;
                e.ErrorContent = "请输入正确的数值类型！";
            }
        }
    }
}
