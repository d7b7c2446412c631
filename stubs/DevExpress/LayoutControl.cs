// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: DevExpress.Xpf.LayoutControl (layout control, groups and labelled items). A group places
// its children one after another by Orientation, as a GroupBox for View="GroupBox"; an item shows its
// label beside its content (default styles in Themes/Generic.xaml).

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

    public class LayoutControlBase : ItemsControl
    {
    }

    public class LayoutGroup : LayoutControlBase
    {
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(LayoutGroupView), typeof(LayoutGroup));

        static LayoutGroup()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutGroup), new FrameworkPropertyMetadata(typeof(LayoutGroup)));
        }

        public object Header { get; set; }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;

        public LayoutGroupView View
        {
            get { return (LayoutGroupView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }
    }

    public class LayoutControl : LayoutGroup
    {
    }

    [ContentProperty("Content")]
    public class LayoutItem : Control
    {
        static LayoutItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutItem), new FrameworkPropertyMetadata(typeof(LayoutItem)));
        }

        public object Label { get; set; }

        public UIElement Content { get; set; }
    }
}
