/*
 * Loads and saves one scene's round-winner display settings between a SceneSettingsRepository
 * record and the editors on this control, and raises a bubbling DataChanged event when an editor
 * value changes. DoGetRoundWinnerShow stores the scene ID and fills the editors only when a record
 * exists, so otherwise the editors keep the defaults set in XAML. DoSaveRoundWinnerShow first
 * checks whether a record exists to choose between update and insert, then copies every editor
 * value back. Colours are saved with Color.ToString and read back with ColorConverter, and
 * spin-edit decimals are cast to int or double on save. The column button opens a dialog for the
 * scene ID stored by the last load.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using Display.Settings.Storage;

namespace Lorlelor
{
    /// <summary>
    /// ucRoundWinnerShow.xaml 的交互逻辑
    /// </summary>
    public partial class ucRoundWinnerShow : UserControl
    {
        /// <summary>
        /// Registered once in the static constructor as a bubbling event, so any ancestor element
        /// can handle DataChanged without holding a reference to this control.
        /// </summary>
        public static RoutedEvent DataChangedEvent;

        // 当前场次，显示列设置窗口按此保存
        private int mintSceneID;

        static ucRoundWinnerShow()
        {
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucRoundWinnerShow));
        }

        public ucRoundWinnerShow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exposes the routed event as an ordinary C# event. Subscribing here is the same as
        /// calling AddHandler with DataChangedEvent on this control.
        /// </summary>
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
        /// Every editor shares this handler. The main window attaches to DataChanged only after
        /// DoGetRoundWinnerShow, so loading does not count as an edit.
        /// </summary>
        private void DataChanged_Event(object sender, EditValueChangedEventArgs e)
        {
            // A new RoutedEventArgs is raised from this control each time. The editor's old and
            // new values are not passed on, so listeners learn only that something changed.
            RoutedEventArgs newEventArgs = new RoutedEventArgs();
            newEventArgs.RoutedEvent = DataChangedEvent;
            this.RaiseEvent(newEventArgs);
        }

        // 读取轮中显示设置
        public void DoGetRoundWinnerShow(int sceneID)
        {
            // Stored before the query, so the column dialog opened by
            // cmdRoundWinnerShowColumn_Click uses this scene even when no settings record exists
            // yet.
            mintSceneID = sceneID;

            SceneSettingsRepository settings = new SceneSettingsRepository();
            // Only the first returned record is read, and the reader stays open until CloseReader
            // below.
            settings.QueryById(sceneID);
            // 无记录时保持画面上的默认值
            if (settings.ReadNextRecord())
            {
                chkEnableRoundWinnerShow.IsChecked = settings.EnableRoundWinnerShow;
                cmbShowMode.SelectedIndex = settings.ShowMode;
                tbeAnimationSpeed.Value = settings.AnimationSpeed;
                sptShowLeft.Value = settings.ShowLeft;
                sptShowTop.Value = settings.ShowTop;
                sptShowWidth.Value = settings.ShowWidth;
                sptShowHeight.Value = settings.ShowHeight;
                sptBlockCount.Value = settings.BlockCount;
                sptBlockSpacing.Value = settings.BlockSpacing;
                sptRowSpacing.Value = settings.RowSpacing;
                sptFromColumn.Value = settings.FromColumn;
                sptToColumn.Value = settings.ToColumn;

                chkShowColumnHeader.IsChecked = settings.ShowColumnHeader;
                // Colours are stored in the string form Color.ToString gives, e.g. "#FF000000".
                pupColumnHeaderColor.Color = (Color)ColorConverter.ConvertFromString(settings.ColumnHeaderColor);
                cmbColumnHeaderFontName.EditValue = settings.ColumnHeaderFontName;
                // The spin editors hold decimals while the repository keeps font sizes as double,
                // hence these casts here and the reverse casts in DoSaveRoundWinnerShow.
                sptColumnHeaderFontSize.Value = (decimal)settings.ColumnHeaderFontSize;
                chkColumnHeaderFontBold.IsChecked = settings.ColumnHeaderFontBold;
                chkColumnHeaderFontItalic.IsChecked = settings.ColumnHeaderFontItalic;

                pupColumnDataColor.Color = (Color)ColorConverter.ConvertFromString(settings.ColumnDataColor);
                cmbColumnDataFontName.EditValue = settings.ColumnDataFontName;
                sptColumnDataFontSize.Value = (decimal)settings.ColumnDataFontSize;
                chkColumnDataFontBold.IsChecked = settings.ColumnDataFontBold;
                chkColumnDataFontItalic.IsChecked = settings.ColumnDataFontItalic;

                chkShowRoundTitle.IsChecked = settings.ShowRoundTitle;
                txtRoundTitle.Text = settings.RoundTitle;
                pupRoundTitleColor.Color = (Color)ColorConverter.ConvertFromString(settings.RoundTitleColor);
                cmbRoundTitleFontName.EditValue = settings.RoundTitleFontName;
                sptRoundTitleFontSize.Value = (decimal)settings.RoundTitleFontSize;
                chkRoundTitleFontBold.IsChecked = settings.RoundTitleFontBold;
                chkRoundTitleFontItalic.IsChecked = settings.RoundTitleFontItalic;
            }
            // Reached on both branches, so the reader is closed even when no record matched.
            settings.CloseReader();
            settings = null;
        }

        // 保存轮中显示设置
        public void DoSaveRoundWinnerShow(int sceneID)
        {
            SceneSettingsRepository settings = new SceneSettingsRepository();
            settings.QueryById(sceneID);
            // 有记录则更新，无记录则新增
            settings.SetIsNewRecord(!settings.ReadNextRecord());
            settings.CloseReader();

            // Set explicitly so a new record gets its key. For an existing record this is the same
            // value.
            settings.SceneID = sceneID;
            // IsChecked is a nullable bool; the cast expects true or false.
            settings.EnableRoundWinnerShow = (bool)chkEnableRoundWinnerShow.IsChecked;
            settings.ShowMode = cmbShowMode.SelectedIndex;
            settings.AnimationSpeed = tbeAnimationSpeed.Value;
            // The spin-edit Value is a decimal, and the int cast drops any fraction toward zero,
            // so 12.7 is saved as 12.
            settings.ShowLeft = (int)sptShowLeft.Value;
            settings.ShowTop = (int)sptShowTop.Value;
            settings.ShowWidth = (int)sptShowWidth.Value;
            settings.ShowHeight = (int)sptShowHeight.Value;
            settings.BlockCount = (int)sptBlockCount.Value;
            settings.BlockSpacing = (int)sptBlockSpacing.Value;
            settings.RowSpacing = (int)sptRowSpacing.Value;
            settings.FromColumn = (int)sptFromColumn.Value;
            settings.ToColumn = (int)sptToColumn.Value;

            settings.ShowColumnHeader = (bool)chkShowColumnHeader.IsChecked;
            settings.ColumnHeaderColor = pupColumnHeaderColor.Color.ToString();
            // The font name is read from Text here but loaded into EditValue, so a name typed into
            // the combo box is saved exactly as it is shown.
            settings.ColumnHeaderFontName = cmbColumnHeaderFontName.Text;
            settings.ColumnHeaderFontSize = (double)sptColumnHeaderFontSize.Value;
            settings.ColumnHeaderFontBold = (bool)chkColumnHeaderFontBold.IsChecked;
            settings.ColumnHeaderFontItalic = (bool)chkColumnHeaderFontItalic.IsChecked;

            settings.ColumnDataColor = pupColumnDataColor.Color.ToString();
            settings.ColumnDataFontName = cmbColumnDataFontName.Text;
            settings.ColumnDataFontSize = (double)sptColumnDataFontSize.Value;
            settings.ColumnDataFontBold = (bool)chkColumnDataFontBold.IsChecked;
            settings.ColumnDataFontItalic = (bool)chkColumnDataFontItalic.IsChecked;

            settings.ShowRoundTitle = (bool)chkShowRoundTitle.IsChecked;
            settings.RoundTitle = txtRoundTitle.Text;
            settings.RoundTitleColor = pupRoundTitleColor.Color.ToString();
            settings.RoundTitleFontName = cmbRoundTitleFontName.Text;
            settings.RoundTitleFontSize = (double)sptRoundTitleFontSize.Value;
            settings.RoundTitleFontBold = (bool)chkRoundTitleFontBold.IsChecked;
            settings.RoundTitleFontItalic = (bool)chkRoundTitleFontItalic.IsChecked;

            // Inserts or updates depending on the flag set by SetIsNewRecord above.
            settings.SaveSettings();
            settings = null;
        }

        // 显示列设置：列数为 从 到 之间的列数，与轮中显示的计算相同
        private void cmdRoundWinnerShowColumn_Click(object sender, RoutedEventArgs e)
        {
            frmRoundWinnerShowColumn frm = new frmRoundWinnerShowColumn();
            // The hosting window owns the dialog, so it stays above that window while ShowDialog
            // blocks.
            frm.Owner = Window.GetWindow(this);
            // The column count includes both ends: with FromColumn 2 and ToColumn 5 the dialog
            // gets 5 - 2 + 1 = 4 columns. The scene ID is the one kept by the last
            // DoGetRoundWinnerShow call, and it is 0 if no load has happened yet.
            frm.DoGetRoundWinnerShowColumn(mintSceneID, (int)sptToColumn.Value - (int)sptFromColumn.Value + 1);
            // The dialog saves the columns itself when OK is pressed.
            frm.ShowDialog();
        }
    }
}
