// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: DevExpress.Xpf.LayoutControl (layout control, groups and labelled items).

using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.LayoutControl
{
    public enum LayoutGroupView
    {
        Group,
        GroupBox,
        Tabs
    }

    public class LayoutControlBase : Panel
    {
        public Thickness Padding { get; set; }
    }

    public class LayoutGroup : LayoutControlBase
    {
        public object Header { get; set; }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;

        public LayoutGroupView View { get; set; }
    }

    public class LayoutControl : LayoutGroup
    {
    }

    [ContentProperty("Content")]
    public class LayoutItem : Control
    {
        public object Label { get; set; }

        public UIElement Content { get; set; }
    }
}
