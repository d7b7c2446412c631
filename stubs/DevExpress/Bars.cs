// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: DevExpress.Xpf.Bars (bar items, links, bar manager, popup menu, tool bar, preview actions).

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
    }

    public abstract class BarItem : FrameworkContentElement
    {
        public object Content { get; set; }

        public ICommand Command { get; set; }

        public bool IsVisible { get; set; } = true;

        public event ItemClickEventHandler ItemClick;
    }

    public class BarButtonItem : BarItem
    {
    }

    [ContentProperty("ItemLinks")]
    public class BarSubItem : BarItem
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class BarCheckItem : BarItem
    {
        public bool? IsChecked { get; set; } = false;
    }

    public class BarEditItem : BarItem
    {
        public object EditValue { get; set; }
    }

    public class BarItemCollection : ObservableCollection<BarItem>
    {
    }

    public abstract class BarItemLinkBase : FrameworkContentElement
    {
    }

    public abstract class BarItemLink : BarItemLinkBase
    {
        public string BarItemName { get; set; }
    }

    public class BarButtonItemLink : BarItemLink
    {
    }

    public class BarSubItemLink : BarItemLink
    {
    }

    public class BarCheckItemLink : BarItemLink
    {
    }

    public class BarEditItemLink : BarItemLink
    {
    }

    public class BarItemLinkCollection : ObservableCollection<BarItemLinkBase>
    {
    }

    [ContentProperty("ItemLinks")]
    public class Bar : FrameworkContentElement
    {
        public string Caption { get; set; }

        public bool IsMainMenu { get; set; }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class BarCollection : ObservableCollection<Bar>
    {
    }

    [ContentProperty("Content")]
    public class BarManager : ContentControl
    {
        public static readonly DependencyProperty DXContextMenuProperty =
            DependencyProperty.RegisterAttached("DXContextMenu", typeof(PopupMenu), typeof(BarManager));

        public static PopupMenu GetDXContextMenu(UIElement element)
        {
            return (PopupMenu)element.GetValue(DXContextMenuProperty);
        }

        public static void SetDXContextMenu(UIElement element, PopupMenu value)
        {
            element.SetValue(DXContextMenuProperty, value);
        }

        public BarItemCollection Items { get; } = new BarItemCollection();

        public BarCollection Bars { get; } = new BarCollection();
    }

    [ContentProperty("Items")]
    public class PopupMenu : FrameworkElement
    {
        public BarItemCollection Items { get; } = new BarItemCollection();

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    [ContentProperty("Items")]
    public class ToolBarControl : Control
    {
        public BarItemCollection Items { get; } = new BarItemCollection();
    }

    public interface IControllerAction
    {
    }

    public class RemoveAction : DependencyObject, IControllerAction
    {
        public string ElementName { get; set; }
    }
}
