/*
 * Shows and edits a single roll speed value kept in the settings record. DoGetRollSpeed reads the
 * first settings row into the editor. DoSaveRollSpeed reads the same row, overwrites only
 * RollSpeed and saves, so the other settings keep their stored values.
 */
using System.Windows;
using System.Windows.Controls;

using System.Data.SQLite;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using RollModels;

namespace Lorlelor
{
    /// <summary>
    /// ucRollSpeed.xaml 的交互逻辑
    /// </summary>
    public partial class ucRollSpeed : UserControl
    {
        public ucRollSpeed()
        {
            InitializeComponent();
        }

        public static readonly RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucRollSpeed));
        public event RoutedEventHandler DataChanged
        {
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }
        }

        /// <summary>
        /// Turns each change of the editor's value into a bubbling DataChanged event for parent
        /// elements.
        /// </summary>
        private void tbeBarCodeSpeed_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            RoutedEventArgs routedEventArgs = new RoutedEventArgs();
            routedEventArgs.RoutedEvent = DataChangedEvent;
            RaiseEvent(routedEventArgs);
        }

        public void DoGetRollSpeed()
        {
            SettingsRecord settings = new SettingsRecord();

            settings.OpenReader();
            settings.ReadNextRow();

            this.tbeSpeed.Value = settings.RollSpeed;

            settings.CloseReader();
        }

        public void DoSaveRollSpeed()
        {
            SettingsRecord settings = new SettingsRecord();

            settings.OpenReader();
            settings.ReadNextRow();

            // The cast to int drops any fractional part, so 12.7 is saved as 12.
            settings.RollSpeed = (int)this.tbeSpeed.Value;

            settings.CloseReader();
            settings.SaveSettings();
        }
    }
}
