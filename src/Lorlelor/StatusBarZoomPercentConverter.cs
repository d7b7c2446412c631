/*
 * Formats a numeric zoom value as percent text for WPF bindings and parses text back into a
 * double; the converter also serves as its own markup extension.
 */
namespace Lorlelor
{
    public class StatusBarZoomPercentConverter : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        public StatusBarZoomPercentConverter()
        {
        }
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            // Returning the instance lets XAML use the converter inline as a markup extension,
            // with no resource entry.
            return this;
        }
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = "100%";
            // The unboxing cast needs a boxed double, so a null or a boxed int throws and the
            // catch returns the "100%" default.
            try
            {
                text = ((double)(value)).ToString("") + "%";
                return text;
            }
            catch
            {
                return text;
            }
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double result;
            // Because of the `as` cast, a value that is not a string fails the parse; parsing uses
            // the current culture, not the culture argument.
            if (double.TryParse(value as string, out result))
            {
                return result;
            }
            // UnsetValue tells the binding that no value was produced.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
