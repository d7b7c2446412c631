/*
 * Edits four settings values (BackWidth, BackHeight, BackLeft and BackTop) through spin editors.
 * DoGetWindow copies the stored values into the editors, and DoSaveWindow writes them back. Each
 * editor edit raises the bubbling DataChanged event for the host.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorlelor
{
    /// <summary>
    /// ucWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ucWindow : UserControl
    {
        public static RoutedEvent DataChangedEvent;

        static ucWindow()
        {      
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucWindow));
        }

        public ucWindow()
        {
            InitializeComponent();
        }

        public event RoutedEventHandler DataChanged
        {
            add
            {
                this.AddHandler(DataChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(DataChangedEvent, value);
            }
        }

        /// <summary>
        /// Serves as the handler for the editors' value changes; it ignores its arguments and only
        /// raises DataChanged.
        /// </summary>
        private void OnValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = DataChangedEvent;
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Reads the first settings row; the stored doubles are cast to decimal because the spin
        /// editors hold decimal values.
        /// </summary>
        public void DoGetWindow()
        {
            RollModels.SettingsRecord provider = new RollModels.SettingsRecord();

            provider.OpenReader();
            provider.ReadNextRow();

            sptWidth.Value = (decimal)provider.BackWidth;
            sptHeight.Value = (decimal)provider.BackHeight;
            sptLeft.Value = (decimal)provider.BackLeft;
            sptTop.Value = (decimal)provider.BackTop;

            provider.CloseReader();
        }

        /// <summary>
        /// The current row is read before the four values are overwritten, and the reader is closed
        /// before SaveSettings writes the record.
        /// </summary>
        public void DoSaveWindow()
        {
            RollModels.SettingsRecord provider = new RollModels.SettingsRecord();
            provider.OpenReader();
            provider.ReadNextRow();

            provider.BackWidth = (double)sptWidth.Value;
            provider.BackHeight = (double)sptHeight.Value;
            provider.BackLeft = (double)sptLeft.Value;
            provider.BackTop = (double)sptTop.Value;

            provider.CloseReader();

            provider.SaveSettings();
        }
    }
}
