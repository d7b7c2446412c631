// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: DevExpress.Xpf.NavBar (nav bar control, groups, items, view events, nav bar localizer).

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Utils.Localization;

namespace DevExpress.Xpf.NavBar
{
    public delegate void NavBarItemSelectingEventHandler(object sender, NavBarItemSelectingEventArgs e);

    public class NavBarItemSelectingEventArgs : RoutedEventArgs
    {
    }

    public delegate void NavBarItemSelectedEventHandler(object sender, NavBarItemSelectedEventArgs e);

    public class NavBarItemSelectedEventArgs : RoutedEventArgs
    {
    }

    public class NavBarItem : FrameworkContentElement
    {
        public object Content { get; set; }

        public ImageSource ImageSource { get; set; }

        public bool IsSelected { get; set; }
    }

    public class NavBarItemCollection : ObservableCollection<object>
    {
    }

    [ContentProperty("Items")]
    public class NavBarGroup : FrameworkContentElement
    {
        public NavBarItemCollection Items { get; } = new NavBarItemCollection();

        public object Header { get; set; }

        // Set by NavBarControl.ActiveGroup.
        public bool IsActive { get; internal set; }

        public bool IsVisible { get; set; } = true;

        public int SelectedItemIndex { get; set; } = -1;

        public NavBarItem SelectedItem
        {
            get { return SelectedItemIndex >= 0 && SelectedItemIndex < Items.Count ? Items[SelectedItemIndex] as NavBarItem : null; }
            set { SelectedItemIndex = Items.IndexOf(value); }
        }
    }

    public class NavBarGroupCollection : ObservableCollection<NavBarGroup>
    {
    }

    public abstract class NavBarViewBase : Control
    {
        /// <summary>
        /// Neither event is ever raised in this stub, unlike DevExpress, which raises them when the
        /// user selects an item.
        /// </summary>
        public event NavBarItemSelectingEventHandler ItemSelecting;

        public event NavBarItemSelectedEventHandler ItemSelected;
    }

    public class ExplorerBarView : NavBarViewBase
    {
    }

    [ContentProperty("Groups")]
    public class NavBarControl : Control
    {
        private NavBarGroup activeGroup;

        public NavBarGroupCollection Groups { get; } = new NavBarGroupCollection();

        public NavBarGroup ActiveGroup
        {
            get { return activeGroup; }
            set
            {
                if (activeGroup != null)
                {
                    activeGroup.IsActive = false;
                }
                activeGroup = value;
                if (activeGroup != null)
                {
                    activeGroup.IsActive = true;
                }
            }
        }

        public NavBarViewBase View { get; set; }
    }

    public enum NavBarStringId
    {
    }

    public class NavBarLocalizer : XtraLocalizer<NavBarStringId>
    {
    }
}
