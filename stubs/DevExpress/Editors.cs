// Compile-and-run stand-in for the DevExpress WPF controls, which can't be had here. It holds only
// the types and members the program uses, as plain WPF-derived classes with no look of their own.
// This file: DevExpress.Xpf.Editors (editors, their events, the editor localizer) and the editor
// sub-namespaces the program only imports. Each editor shows itself through the WPF control it resembles
// (default styles in Themes/Generic.xaml), kept in step with EditValue.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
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
        public ValidationEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public bool IsValid { get; set; } = true;

        public object ErrorContent { get; set; }
    }

    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit), new PropertyMetadata(null, OnEditValueChanged));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(BaseEdit));

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool ShowBorder { get; set; } = true;

        /// <summary>
        /// The arguments carry no old or new value here, unlike DevExpress, whose
        /// EditValueChangedEventArgs give both.
        /// </summary>
        public event EditValueChangedEventHandler EditValueChanged;

        public event ValidationEventHandler Validate;

        // Values set from XAML (before the editor is initialized) raise no event.
        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BaseEdit edit = (BaseEdit)d;
            edit.OnEditValueChanged();
            if (edit.IsInitialized)
            {
                edit.EditValueChanged?.Invoke(edit, new EditValueChangedEventArgs());
            }
        }

        protected virtual void OnEditValueChanged()
        {
        }

        // The entered value is validated when the focus leaves the editor.
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (!(bool)e.NewValue)
            {
                // The handler's IsValid and ErrorContent are never read back, so a failed check
                // shows nothing on the editor, unlike DevExpress, which displays the error
                // content.
                Validate?.Invoke(this, new ValidationEventArgs(EditValue));
            }
        }
    }

    public class TextEditBase : BaseEdit
    {
        public string Text
        {
            get { return Convert.ToString(EditValue); }
            set { EditValue = value; }
        }

        public int MaxLength { get; set; }

        public TextWrapping TextWrapping { get; set; } = TextWrapping.NoWrap;
    }

    public class TextEdit : TextEditBase
    {
        static TextEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextEdit), new FrameworkPropertyMetadata(typeof(TextEdit)));
        }
    }

    public class ButtonEdit : TextEdit
    {
    }

    public class PopupBaseEdit : ButtonEdit
    {
    }

    public class PasswordBoxEdit : TextEditBase
    {
        static PasswordBoxEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PasswordBoxEdit), new FrameworkPropertyMetadata(typeof(PasswordBoxEdit)));
        }

        private PasswordBox box;

        // PasswordBox.Password is no dependency property, so it is kept in step with the text here.
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            box = (PasswordBox)GetTemplateChild("PART_Editor");
            box.Password = Text;
            box.PasswordChanged += (sender, e) => Text = box.Password;
        }

        protected override void OnEditValueChanged()
        {
            if (box != null && box.Password != Text)
            {
                box.Password = Text;
            }
        }
    }

    public class SpinEdit : ButtonEdit
    {
        // The text box hands in the typed text; text that is no number counts as 0.
        public decimal Value
        {
            get { return decimal.TryParse(Convert.ToString(EditValue), out decimal value) ? value : 0m; }
            set { EditValue = value; }
        }

        /// <summary>
        /// MinValue and MaxValue are only stored and Value is not kept within them, unlike
        /// DevExpress, which limits the spin value to this range.
        /// </summary>
        public decimal? MinValue { get; set; }

        public decimal? MaxValue { get; set; }

        public bool IsFloatValue { get; set; }
    }

    public class CheckEdit : BaseEdit
    {
        static CheckEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckEdit), new FrameworkPropertyMetadata(typeof(CheckEdit)));
        }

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

    // The template's text box binds to Color, so Color reports its changes.
    public class PopupColorEdit : PopupBaseEdit, INotifyPropertyChanged
    {
        static PopupColorEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupColorEdit), new FrameworkPropertyMetadata(typeof(PopupColorEdit)));
        }

        public Color Color
        {
            get { return EditValue is Color color ? color : default(Color); }
            set { EditValue = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void OnEditValueChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Color"));
        }
    }

    public class ListItemCollection : ObservableCollection<object>
    {
    }

    [ContentProperty("Items")]
    public class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(LookUpEditBase), new PropertyMetadata(-1, OnSelectedIndexChanged));

        static LookUpEditBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LookUpEditBase), new FrameworkPropertyMetadata(typeof(LookUpEditBase)));
        }

        public ListItemCollection Items { get; } = new ListItemCollection();

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        // Selecting an item makes it the edit value.
        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LookUpEditBase edit = (LookUpEditBase)d;
            edit.EditValue = edit.SelectedItem;
            if (edit.IsInitialized)
            {
                edit.SelectedIndexChanged?.Invoke(edit, new RoutedEventArgs());
            }
        }

        // An edit value that is one of the items selects it.
        protected override void OnEditValueChanged()
        {
            if (Items.Contains(EditValue))
            {
                SelectedIndex = Items.IndexOf(EditValue);
            }
        }

        public object SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; }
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

    public class ComboBoxEditItem : ComboBoxItem
    {
    }

    public class RangeBaseEdit : BaseEdit
    {
        /// <summary>
        /// Minimum and Maximum are only stored and do not bound Value, unlike DevExpress, which
        /// keeps the value within them.
        /// </summary>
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
        static TrackBarEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TrackBarEdit), new FrameworkPropertyMetadata(typeof(TrackBarEdit)));
        }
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
