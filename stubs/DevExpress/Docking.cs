// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: DevExpress.Xpf.Docking (dock layout manager, layout groups, document panels).

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : Control
    {
        public LayoutGroup LayoutRoot { get; set; }
    }

    public abstract class BaseLayoutItem : Control
    {
        public object Caption { get; set; }

        public ImageSource CaptionImage { get; set; }

        public bool AllowClose { get; set; } = true;

        public bool AllowContextMenu { get; set; } = true;

        public bool AllowDrag { get; set; } = true;

        public bool AllowFloat { get; set; } = true;

        public bool AllowHide { get; set; } = true;

        public bool AllowMove { get; set; } = true;

        public bool ShowCloseButton { get; set; } = true;
    }

    public class BaseLayoutItemCollection : ObservableCollection<BaseLayoutItem>
    {
    }

    [ContentProperty("Content")]
    public abstract class ContentItem : BaseLayoutItem
    {
        public object Content { get; set; }
    }

    public class LayoutPanel : ContentItem
    {
        public UIElement Control
        {
            get { return Content as UIElement; }
        }
    }

    public class DocumentPanel : LayoutPanel
    {
    }

    [ContentProperty("Items")]
    public class LayoutGroup : BaseLayoutItem
    {
        public BaseLayoutItemCollection Items { get; } = new BaseLayoutItemCollection();

        public Orientation Orientation { get; set; } = Orientation.Horizontal;
    }

    public class DocumentGroup : LayoutGroup
    {
    }
}
