// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: printing and preview (DevExpress.Xpf.Printing, DevExpress.Xpf.DocumentViewer,
// DevExpress.XtraPrinting and its localizer); nothing is printed or exported.

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Utils.Localization;

namespace DevExpress.XtraPrinting
{
    public enum PrintingSystemCommand
    {
        None,
        ExportPdf,
        ExportXlsx,
        ExportMht
    }

    public class PrintPreviewOptions
    {
        public PrintingSystemCommand DefaultExportFormat { get; set; }
    }

    public class ExportOptions
    {
        public PrintPreviewOptions PrintPreview { get; } = new PrintPreviewOptions();
    }

    public class PrintingSystemBase
    {
        public ExportOptions ExportOptions { get; } = new ExportOptions();
    }

    public class ExportOptionsBase
    {
    }

    public class ImageExportOptions : ExportOptionsBase
    {
        /// <summary>
        /// The format is ignored here. DevExpress stores it as the image format for the export.
        /// </summary>
        public ImageExportOptions(System.Drawing.Imaging.ImageFormat format)
        {
        }
    }
}

namespace DevExpress.XtraPrinting.Localization
{
    public enum PreviewStringId
    {
    }

    public class PreviewLocalizer : XtraLocalizer<PreviewStringId>
    {
    }
}

// Namespace the program imports without using a type from it.
namespace DevExpress.XtraPrinting.BarCode
{
    public class QRCodeGenerator
    {
    }
}

namespace DevExpress.Xpf.DocumentViewer
{
    public enum CommandBarStyle
    {
        Bars,
        Ribbon
    }

    public class CommandProvider
    {
        public ObservableCollection<DevExpress.Xpf.Bars.IControllerAction> Actions { get; } = new ObservableCollection<DevExpress.Xpf.Bars.IControllerAction>();
    }

    public class DocumentViewerControl : Control
    {
        public object DocumentSource { get; set; }

        public CommandBarStyle CommandBarStyle { get; set; }

        public CommandProvider CommandProvider { get; set; }
    }
}

namespace DevExpress.Xpf.Printing
{
    public interface IPrintableControl
    {
    }

    public class PrintingSystem : DevExpress.XtraPrinting.PrintingSystemBase
    {
    }

    public abstract class LinkBase
    {
        public PrintingSystem PrintingSystem { get; } = new PrintingSystem();

        public System.Drawing.Printing.PaperKind PaperKind { get; set; }

        public bool Landscape { get; set; }

        /// <summary>
        /// In this stub the body is empty and no pages are built. In DevExpress this call builds
        /// the link's document pages.
        /// </summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
        }

        public void PrintDirect()
        {
        }
    }

    public abstract class TemplatedLink : LinkBase
    {
        public DataTemplate PageHeaderTemplate { get; set; }

        public DataTemplate PageFooterTemplate { get; set; }
    }

    public class PrintableControlLink : TemplatedLink
    {
        /// <summary>
        /// This stub drops both arguments. The DevExpress link keeps the control it builds pages
        /// from and uses the name as the document's name.
        /// </summary>
        public PrintableControlLink(IPrintableControl printableControl, string documentName)
        {
        }
    }

    public class DocumentCommandProvider : DevExpress.Xpf.DocumentViewer.CommandProvider
    {
    }

    public class DocumentPreviewControl : DevExpress.Xpf.DocumentViewer.DocumentViewerControl
    {
        public bool ShowPageMargins { get; set; } = true;
    }

    public class DocumentPreviewWindow : Window
    {
        public DocumentPreviewWindow()
        {
            PreviewControl = new DocumentPreviewControl();
            Content = PreviewControl;
        }

        public DocumentPreviewControl PreviewControl { get; }
    }

    public enum PrintingStringId
    {
    }

    public class PrintingLocalizer : XtraLocalizer<PrintingStringId>
    {
    }
}

// Printing namespace the program imports without using a type from it.
namespace DevExpress.Xpf.Printing.Native
{
    public static class PrintHelper
    {
    }
}
