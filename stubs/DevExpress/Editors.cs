// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: DevExpress.Xpf.Editors (editors, their events, the editor localizer) and the editor
// sub-namespaces the program only imports.

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Utils.Localization;

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);

    public class ValidationEventArgs : RoutedEventArgs
    {
        public object Value { get; }

        public bool IsValid { get; set; } = true;

        public object ErrorContent { get; set; }
    }

    public class BaseEdit : Control
    {
        private object editValue;

        // Values set from XAML (before the editor is initialized) raise no event.
        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value))
                {
                    return;
                }
                editValue = value;
                if (IsInitialized)
                {
                    EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
                }
            }
        }

        public bool IsReadOnly { get; set; }

        public bool ShowBorder { get; set; } = true;

        public event EditValueChangedEventHandler EditValueChanged;

        public event ValidationEventHandler Validate;
    }

    public class TextEditBase : BaseEdit
    {
        public string Text
        {
            get { return Convert.ToString(EditValue); }
            set { EditValue = value; }
        }

        public int MaxLength { get; set; }

        public TextWrapping TextWrapping { get; set; }
    }

    public class TextEdit : TextEditBase
    {
    }

    public class ButtonEdit : TextEdit
    {
    }

    public class PopupBaseEdit : ButtonEdit
    {
    }

    public class PasswordBoxEdit : TextEditBase
    {
    }

    public class SpinEdit : ButtonEdit
    {
        public decimal Value
        {
            get { return EditValue == null ? 0m : Convert.ToDecimal(EditValue); }
            set { EditValue = value; }
        }

        public decimal? MinValue { get; set; }

        public decimal? MaxValue { get; set; }

        public bool IsFloatValue { get; set; }
    }

    public class CheckEdit : BaseEdit
    {
        public CheckEdit()
        {
            EditValue = false;
        }

        public bool? IsChecked
        {
            get { return EditValue as bool?; }
            set { EditValue = value; }
        }

        public object Content { get; set; }
    }

    public class PopupColorEdit : PopupBaseEdit
    {
        public Color Color
        {
            get { return EditValue is Color color ? color : default(Color); }
            set { EditValue = value; }
        }
    }

    public class ListItemCollection : ObservableCollection<object>
    {
    }

    [ContentProperty("Items")]
    public class LookUpEditBase : PopupBaseEdit
    {
        private int selectedIndex = -1;

        public ListItemCollection Items { get; } = new ListItemCollection();

        // Selecting an item makes it the edit value.
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                {
                    return;
                }
                selectedIndex = value;
                EditValue = SelectedItem;
                if (IsInitialized)
                {
                    SelectedIndexChanged?.Invoke(this, new RoutedEventArgs());
                }
            }
        }

        public object SelectedItem
        {
            get { return selectedIndex >= 0 && selectedIndex < Items.Count ? Items[selectedIndex] : null; }
            set { SelectedIndex = Items.IndexOf(value); }
        }

        public bool IsTextEditable { get; set; } = true;

        public event RoutedEventHandler SelectedIndexChanged;
    }

    public class ComboBoxEdit : LookUpEditBase
    {
    }

    public class FontEdit : ComboBoxEdit
    {
    }

    public class ComboBoxEditItem : ListBoxItem
    {
    }

    public class RangeBaseEdit : BaseEdit
    {
        public double Minimum { get; set; }

        public double Maximum { get; set; } = 10d;

        public double Value
        {
            get { return EditValue == null ? 0d : Convert.ToDouble(EditValue); }
            set { EditValue = value; }
        }
    }

    public class TrackBarEdit : RangeBaseEdit
    {
    }

    public enum EditorStringId
    {
    }

    public class EditorLocalizer : XtraLocalizer<EditorStringId>
    {
    }
}

// Editor namespaces the program imports without using a type from them.
namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
    }
}

namespace DevExpress.Xpf.Editors.Validation
{
    public class BaseValidationError
    {
    }
}

namespace DevExpress.Xpf.Editors.Themes
{
    public enum TextEditThemeKeys
    {
        Template
    }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    public static class EditorsHelper
    {
    }
}
