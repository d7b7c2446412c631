/*
 * Manages a list of WAV sound entries shown in a grid. Entries are loaded from the sound record
 * store by DoGetAllSound, new files are added through an open-file dialog, and DoSaveSounds writes
 * only the newly added entries back. The list is static, so every instance of the control shows
 * and edits the same entries. An entry with a non-empty SoundFileFullPath is a file picked in this
 * session, while a stored entry carries only SoundFileTempFullPath; both saving and playback
 * branch on that difference. Deleting, adding and grid edits raise the bubbling DataChanged event
 * so a host can react.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Microsoft.Win32;
using DevExpress.Xpf.Printing;

namespace Lorlelor
{
    /// <summary>
    /// ucSound.xaml 的交互逻辑
    /// </summary>
    public partial class ucSound : UserControl
    {
        /// <summary>
        /// Registered once in the static constructor with bubbling routing, so handlers on any
        /// ancestor element receive it.
        /// </summary>
        public static RoutedEvent DataChangedEvent;
                               
        static ucSound()
        {
            DeleteCmd = new RoutedCommand();
            PlayCmd = new RoutedCommand();
            StopCmd = new RoutedCommand();
            // This list is shared by all instances, and each constructor binds its own grid to
            // this same list.
            SoundList = new BindingList<Sound>();

            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucSound));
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
        /// Raises DataChanged without reading its arguments, which is why the add and delete
        /// handlers can call it directly with null for both.
        /// </summary>
        private void viewSoundData_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = DataChangedEvent;
            this.RaiseEvent(args);
        }


        public static RoutedCommand DeleteCmd;
        public static RoutedCommand PlayCmd;
        public static RoutedCommand StopCmd; 
        public static BindingList<Sound> SoundList;

        private System.Windows.Media.MediaPlayer mpSound;

        public ucSound()
        {
            // The player lives as long as the control and is stopped and closed in
            // UserControl_Unloaded.
            mpSound = new System.Windows.Media.MediaPlayer();

            InitializeComponent();

            this.gridSound.ItemsSource = SoundList;
        }

        /// <summary>
        /// Delete, play and stop are enabled only while the focused row handle is zero or greater.
        /// </summary>
        void DeleteCan_Executed(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.tvSound.FocusedRowHandle >= 0);
        }

        void PlayCan_Executed(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.tvSound.FocusedRowHandle >= 0);
        }
        void StopCan_Executed(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.tvSound.FocusedRowHandle >= 0);
        }
        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            if (this.tvSound.FocusedRowHandle < 0)
                 MessageBox.Show("\x6CA1\x6709\x8981\x5220\x9664\x7684\x884C\xFF0C\x8BF7\x5148\x9009\x53D6\x4E00\x884C\xFF01", App.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            else if ( MessageBox.Show("\x771F\x7684\x8981\x5220\x9664\x5F53\x524D\x884C\x5417\xFF1F", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {    
                SoundModels.SoundRecord provider = new SoundModels.SoundRecord();
                // The row handle follows the view order, not the list index, so the focused sound
                // is taken from the grid and then deleted from the database and the list.
                Sound sound = (Sound)this.gridSound.GetRow(this.tvSound.FocusedRowHandle);
                // The record is removed from the store by its SoundID before the entry leaves the
                // list.
                provider.DeleteById(sound.SoundID);

                SoundList.Remove(sound);
                // Renumbers the serials after the removal; for example, deleting the second of
                // three entries turns serials 1 and 3 into 1 and 2.
                FillSoundSerial();
                
                // Sound raises no change notifications, so the grid is refreshed to show the new
                // serials.
                this.gridSound.RefreshData();

                viewSoundData_EditValueChanged(null,null);
            }
        }

        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofdlg = new OpenFileDialog();
            ofdlg.Title = "\x6253\x5F00\x6587\x4EF6";
            ofdlg.DefaultExt = ".wav"; 
            ofdlg.Filter = "WAV \x58F0\x97F3\x6587\x4EF6(.wav)|*.wav";

            Nullable<bool> result = ofdlg.ShowDialog();

            // Cancelling the dialog leaves the list unchanged and raises no event.
            if (result == false)
                return;

            string strWaveName = ofdlg.FileName;
            // The serial continues the count, so with three entries the new one gets 4. The set
            // full path and empty temp path mark the entry as unsaved for DoSaveSounds and make
            // playback use the picked file.
            SoundList.Add(new Sound() { SoundSerial = SoundList.Count + 1, SoundFileFullPath = strWaveName, SoundFileName = System.IO.Path.GetFileName(strWaveName), SoundFileTempFullPath="" });

            viewSoundData_EditValueChanged(null, null);
        }

        public void DoGetAllSound()
        {
            // Clearing first makes this a full reload, so any added entries that were not saved
            // are discarded.
            SoundList.Clear();

            SoundModels.SoundRecord provider = new SoundModels.SoundRecord();
            provider.OpenAllReader();

            int i = 0;

            while(provider.LoadNextRow())
            {
                // Stored entries get an empty full path, so DoSaveSounds skips them, and their
                // serials count up from 1 in reader order.
                SoundList.Add(new Sound() { SoundID = provider.SoundID, SoundFileName = provider.SoundFileName, SoundFileTempFullPath = provider.GetTempPath(), SoundFileFullPath="",SoundSerial = ++i });
            }

            provider.CloseReader();
        }

        /// <summary>
        /// Writes each entry whose full path is set as a new record, using one record object per
        /// entry; entries loaded from the store are left alone.
        /// </summary>
        public void DoSaveSounds()
        {
            for(int i = 0; i < SoundList.Count; i++)
            {
                if(SoundList[i].SoundFileFullPath.Length > 0)
                {
                    SoundModels.SoundRecord provider = new SoundModels.SoundRecord();
                    provider.SetIsNew(true);
                    provider.SetSourcePath(SoundList[i].SoundFileFullPath);
                    provider.SoundFileName=SoundList[i].SoundFileName;
                    provider.Save();
                }
            }
        }

        private void cmdStop_Click(object sender, RoutedEventArgs e)
        {
            mpSound.Stop();
        }

        private void cmdPlay_Click(object sender, RoutedEventArgs e)
        {
            string strFile="";

            Sound sound = (Sound)this.gridSound.GetRow(this.tvSound.FocusedRowHandle);
            // A stored entry plays from its temp path, and a newly added one plays from the file
            // picked in the dialog.
            if (sound.SoundFileTempFullPath.Length > 0)
            {
                strFile = sound.SoundFileTempFullPath;
            }
            else
            {
                strFile = sound.SoundFileFullPath;
            }

            try
            {
               
                // The Uri is built inside the try, so an invalid path is reported in the warning
                // box just like a failed open.
                mpSound.Open(new Uri(strFile));  
                mpSound.Play(); 
            }
            catch (Exception ex)
            {
                MessageBox.Show("\x64AD\x653E\x58F0\x97F3\x6587\x4EF6\x51FA\x9519:\x0A" + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning );
            }
        }

        /// <summary>
        /// Sets each serial to its position in list order, counting from 1.
        /// </summary>
        void FillSoundSerial()
        {
            for(int i = 0; i < SoundList.Count; i++)
            {
                SoundList[i].SoundSerial = (i + 1);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stopping and closing releases the opened media when the control is unloaded.
            mpSound.Stop();
            mpSound.Close();
        }
    }

    /// <summary>
    /// One grid row. It has no change notifications, so values changed in code need a grid refresh
    /// before they appear.
    /// </summary>
    public class Sound
    {
        public int SoundSerial { get;set; }
        public string SoundFileName { get; set; }
        public string SoundFileFullPath { get; set; }

        public int SoundID { get; set;}
        public string SoundFileTempFullPath { get; set; }        
    }
}
