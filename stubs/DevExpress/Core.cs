// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: the XAML namespace mapping and the shared DevExpress namespaces (Utils, Data, Core,
// localizer base) plus one public type in each namespace that the program only imports.

using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid/themekeys", "DevExpress.Xpf.Grid.Themes")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/navbar", "DevExpress.Xpf.NavBar")]

// Themes/Generic.xaml holds the print styles looked up by DevExpress.Xpf.Grid.Themes keys.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.Utils.Localization
{
    public abstract class XtraLocalizer<T> where T : struct
    {
        public static XtraLocalizer<T> Active { get; set; }

        public virtual string GetLocalizedString(T id)
        {
            return id.ToString();
        }
    }
}

namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        Sum,
        Min,
        Max,
        Count,
        Average,
        Custom,
        None
    }
}

namespace DevExpress.Xpf.Core
{
    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty =
            DependencyProperty.RegisterAttached("ThemeName", typeof(string), typeof(ThemeManager));

        public static string GetThemeName(DependencyObject d)
        {
            return (string)d.GetValue(ThemeNameProperty);
        }

        public static void SetThemeName(DependencyObject d, string value)
        {
            d.SetValue(ThemeNameProperty, value);
        }
    }

    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }
    }
}

// Namespaces the program imports without using a type from them.
namespace DevExpress.Xpf.Utils
{
    public static class ImageHelper
    {
    }
}

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonControl : System.Windows.Controls.Control
    {
    }
}

namespace DevExpress.Xpf.PropertyGrid
{
    public class PropertyGridControl : System.Windows.Controls.Control
    {
    }
}

namespace DevExpress.Xpf.Data
{
    public class PagedAsyncSource
    {
    }
}

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat
    {
        Undefined
    }
}
