// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: DevExpress.Xpf.Bars (bar items, links, bar manager, popup menu, tool bar, preview actions).
// The bar manager shows its bars through WPF's Menu and ToolBar, and a popup menu as a ContextMenu.

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
    }

    public abstract class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(BarItem), new PropertyMetadata(true));

        // The bar manager whose Items hold this item.
        internal BarManager Manager;

        public object Content { get; set; }

        public ICommand Command { get; set; }

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public event ItemClickEventHandler ItemClick;

        internal void RaiseItemClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs());
        }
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
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem), new PropertyMetadata(false, OnIsCheckedChanged));

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        // Items of one bar manager that share a group index (-1: none) are checked one at a time.
        public int GroupIndex { get; set; } = -1;

        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BarCheckItem item = (BarCheckItem)d;
            if (item.IsChecked != true || item.GroupIndex == -1 || item.Manager == null)
            {
                return;
            }
            foreach (BarCheckItem other in item.Manager.Items.OfType<BarCheckItem>())
            {
                if (other != item && other.GroupIndex == item.GroupIndex)
                {
                    other.IsChecked = false;
                }
            }
        }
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
            DependencyProperty.RegisterAttached("DXContextMenu", typeof(PopupMenu), typeof(BarManager), new PropertyMetadata(OnDXContextMenuChanged));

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

        // Shows the bars above the content: the main menu as a Menu, the other bars as tool bars.
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            foreach (BarItem item in Items)
            {
                item.Manager = this;
            }
            if (Bars.Count == 0)
            {
                return;
            }
            DockPanel panel = new DockPanel();
            foreach (Bar bar in Bars)
            {
                ItemsControl control = bar.IsMainMenu ? new Menu() : (ItemsControl)new ToolBar();
                AddLinks(control, bar.ItemLinks, bar.IsMainMenu);
                control.SetBinding(IsEnabledProperty, new Binding("IsEnabled") { Source = bar });
                DockPanel.SetDock(control, Dock.Top);
                panel.Children.Add(control);
            }
            UIElement content = Content as UIElement;
            Content = null;
            if (content != null)
            {
                panel.Children.Add(content);
            }
            Content = panel;
        }

        // Once the element is loaded, the popup menu's links, looked up in the bar manager around the
        // element, become its context menu.
        private static void OnDXContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)d;
            element.Loaded += (sender, args) =>
            {
                DependencyObject parent = VisualTreeHelper.GetParent(element);
                while (parent != null && !(parent is BarManager))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
                if (parent != null)
                {
                    ContextMenu menu = new ContextMenu();
                    ((BarManager)parent).AddLinks(menu, ((PopupMenu)e.NewValue).ItemLinks, true);
                    element.ContextMenu = menu;
                }
            };
        }

        // Adds a control for each link whose item is found in Items by its BarItemName.
        private void AddLinks(ItemsControl target, BarItemLinkCollection links, bool inMenu)
        {
            foreach (BarItemLink link in links.OfType<BarItemLink>())
            {
                BarItem item = Items.FirstOrDefault(i => i.Name == link.BarItemName);
                if (item != null)
                {
                    target.Items.Add(CreateControl(item, inMenu));
                }
            }
        }

        // A sub item is a sub menu of its links, an edit item shows its content and value, and the
        // other items are menu items or, in a tool bar, buttons (toggle buttons for check items) whose
        // click raises ItemClick. An item's command enables its control through CanExecute.
        private Control CreateControl(BarItem item, bool inMenu)
        {
            Control control;
            BarCheckItem checkItem = item as BarCheckItem;
            Binding isChecked = new Binding("IsChecked") { Source = item, Mode = BindingMode.TwoWay };
            if (item is BarSubItem subItem)
            {
                MenuItem menuItem = new MenuItem { Header = item.Content };
                AddLinks(menuItem, subItem.ItemLinks, true);
                control = inMenu ? (Control)menuItem : new Menu { Items = { menuItem } };
            }
            else if (item is BarEditItem editItem)
            {
                control = new Label { Content = item.Content + " " + editItem.EditValue };
            }
            else if (inMenu)
            {
                MenuItem menuItem = new MenuItem { Header = item.Content, Command = item.Command, IsCheckable = checkItem != null };
                menuItem.Click += (sender, e) => item.RaiseItemClick();
                if (checkItem != null)
                {
                    menuItem.SetBinding(MenuItem.IsCheckedProperty, isChecked);
                }
                control = menuItem;
            }
            else
            {
                ButtonBase button = checkItem != null ? new ToggleButton() : (ButtonBase)new Button();
                button.Content = item.Content;
                button.Command = item.Command;
                button.Click += (sender, e) => item.RaiseItemClick();
                if (checkItem != null)
                {
                    button.SetBinding(ToggleButton.IsCheckedProperty, isChecked);
                }
                control = button;
            }
            control.SetBinding(VisibilityProperty, new Binding("IsVisible") { Source = item, Converter = new BooleanToVisibilityConverter() });
            control.SetBinding(IsEnabledProperty, new Binding("IsEnabled") { Source = item });
            return control;
        }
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
