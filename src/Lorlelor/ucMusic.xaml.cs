/*
 * A WPF user control maintains a list of sound clips shown in a DevExpress grid. Users add files
 * through an open dialog, delete the focused row from both the database and the list, and play or
 * stop the focused clip through one MediaPlayer. The static MusicList is shared by every instance:
 * the constructor binds the grid to it, DoGetAllMusic refills it from MusicRecord, and
 * DoSaveMusics writes only the entries picked from the dialog. Edits, adds and deletes raise the
 * bubbling DataChanged routed event so containing elements can react.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Windows.Media;
using Audio;

namespace Lorlelor
{
    /// <summary>
    /// 声音文件状态码维护
    /// </summary>
    public partial class ucMusic : UserControl
    {

        /// <summary>
        /// 声音文件数据集 在声音界面代码中声明的数据集
        /// 在声音维护界面中将数据集绑定到MusicList
        /// </summary>
        public static BindingList<Music> MusicList = new BindingList<Music>();
        /// <summary>
        /// 创建媒体播放系统
        /// </summary>
        private MediaPlayer mpPlayer = new MediaPlayer();
        /// <summary>
        /// 创建删除的命令
        /// </summary>
        public static RoutedCommand DeleteCmd = new RoutedCommand();
        /// <summary>
        /// 创建播放的命令
        /// </summary>
        public static RoutedCommand PlayCmd = new RoutedCommand();
        /// <summary>
        /// 创建停止的命令
        /// </summary>
        public static RoutedCommand StopCmd = new RoutedCommand();
        /// <summary>
        /// Registered once in the static constructor with bubbling routing, so an ancestor element
        /// can handle DataChanged from any ucMusic inside it.
        /// </summary>
        public static readonly RoutedEvent DataChangedEvent;

        static ucMusic()
        {
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucMusic));
        }
        public ucMusic()
        {
            InitializeComponent();
            // Every instance binds the same static list, so rows loaded or added in one control
            // appear in all of them.
            gridMusic.ItemsSource = MusicList;
        }
        public event RoutedEventHandler DataChanged
        {
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }
        }
        private void RaiseDataChangedEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = DataChangedEvent;
            RaiseEvent(args);
        }
        /// <summary>
        /// Grid editor value changes are forwarded as DataChanged; the editor's own arguments are
        /// not passed on.
        /// </summary>
        private void OnDataChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            RaiseDataChangedEvent();
        }

        private void DeleteCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // A negative focused row handle disables Delete, and the same test gates Play and Stop
            // below.
            e.CanExecute = tvMusic.FocusedRowHandle >= 0;
        }

        private void PlayCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = tvMusic.FocusedRowHandle >= 0;
        }

        private void StopCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = tvMusic.FocusedRowHandle >= 0;
        }

        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            // Repeats the CanExecute test so the handler also refuses to act when no row is
            // focused.
            if (tvMusic.FocusedRowHandle < 0)
            {
                MessageBox.Show("请先选择声音项目再删除！", App.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if(MessageBox.Show("确认要删除声音记录吗？",App.Title,MessageBoxButton.YesNo,MessageBoxImage.Question)==MessageBoxResult.Yes)
            {
                // Row handles follow the view order, not the list index, so the focused clip is
                // taken from the grid and then deleted from the database and the list.
                Music music = (Music)gridMusic.GetRow(tvMusic.FocusedRowHandle);
                MusicRecord theTable = new MusicRecord();
                theTable.DeleteById(music.MusicID);
                MusicList.Remove(music);
                // Renumbers serials to 1..Count with no gap, for example deleting the second of
                // three rows leaves serials 1 and 2.
                ReSetSerial();
                // Music raises no property-change notifications, so the grid must be refreshed to
                // show the new serials.
                gridMusic.RefreshData();
                RaiseDataChangedEvent();
            }
        }

        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog odlg = new Microsoft.Win32.OpenFileDialog();
            odlg.Title = "打开声音文件";
            odlg.DefaultExt = ".wav";
            odlg.Filter = "波形文件(*.wav)|*.wav|语音文件(*.mp3)|*.mp3|所有文件(*.*)|*.*";
            // Cancelling the dialog returns without adding anything or raising DataChanged.
            if (odlg.ShowDialog() == false) return;
            string filepath = odlg.FileName;
            // Appends with the next serial (three rows give serial 4), an empty temp path and the
            // default MusicID; the non-empty full path is what marks the entry for DoSaveMusics.
            MusicList.Add(new Music { MusicSerial = MusicList.Count + 1, MusicFileFullPath = filepath, MusicFileName = System.IO.Path.GetFileName(filepath), MusicFileTempFullPath = "" });
            RaiseDataChangedEvent();
        }
        /// <summary>
        /// 从数据库获取到声音文件数据集
        /// </summary>
        public void DoGetAllMusic()
        {
            // Clearing first keeps a reload from duplicating rows, and serials restart at 1.
            MusicList.Clear();
            MusicRecord theTable = new MusicRecord();
            theTable.OpenAllRecords();
            int sno = 0;
            while (theTable.LoadNextRecord())
            {
                // Loaded rows get an empty full path, so DoSaveMusics skips them and playback uses
                // their TempPath.
                MusicList.Add(new Music {MusicID=theTable.MusicID, MusicFileName=theTable.MusicFileName, MusicFileTempFullPath=theTable.TempPath, MusicFileFullPath="",MusicSerial=++sno });
            }
            theTable.CloseReader();
        }

        public void DoSaveMusics()
        {

            // Only entries with a source file path are written, each through a fresh MusicRecord
            // flagged IsNew.
            for (int i = 0; i < MusicList.Count; i++)
            {
                if (MusicList[i].MusicFileFullPath.Length > 0)
                {
                    MusicRecord theTable = new MusicRecord();
                    theTable.IsNew = true;
                    theTable.SourcePath = MusicList[i].MusicFileFullPath;
                    theTable.MusicFileName = MusicList[i].MusicFileName;
                    theTable.SaveMusic();
                }
            }
        }


        private void cmdStop_Click(object sender, RoutedEventArgs e)
        {
            mpPlayer.Stop();
        }
        private void cmdPlay_Click(object sender, RoutedEventArgs e)
        {
            string filepath = "";
            // Relies on PlayCmdCanExecute having ensured a focused row exists.
            Music music = (Music)gridMusic.GetRow(tvMusic.FocusedRowHandle);
            // Database rows play from their stored temp path; entries not yet saved fall back to
            // the file chosen in the dialog.
            if (music.MusicFileTempFullPath.Length > 0)
            {
                filepath = music.MusicFileTempFullPath;
            }
            else
            {
                filepath = music.MusicFileFullPath;
            }
            try
            {
                // Exceptions raised here, such as Uri rejecting an empty or relative path, are
                // shown as a warning instead of propagating.
                mpPlayer.Open(new Uri(filepath));
                mpPlayer.Play();
            }
            catch (Exception exp)
            {
                MessageBox.Show("播放声音文件时出错：" + exp.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
           private void ReSetSerial()
        {
            // Sets each serial to its list position plus one.
            for (int i = 0; i < MusicList.Count; i++)
            {
                MusicList[i].MusicSerial = i + 1; 
            }        
        }

           private void UserControl_Unloaded(object sender, RoutedEventArgs e)
           {
               // Stopping and closing the shared player when the control unloads releases the
               // opened media.
               mpPlayer.Stop();
               mpPlayer.Close();   
           }
    }

    /// <summary>
    /// 声音文件基本信息
    /// </summary>
    public class Music
    {
        /// <summary>
        /// Plain data holder for one grid row; its properties raise no change notifications.
        /// </summary>
        private int _MusicSerial;
        public int MusicSerial
        {
            get { return _MusicSerial; }
            set { _MusicSerial = value; }
        }
        private string _MusicFileName;
        public string MusicFileName
        {
            get { return _MusicFileName; }
            set { _MusicFileName = value; }
        }
        private string _MusicFileFullPath;
        public string MusicFileFullPath
        {
            get { return _MusicFileFullPath; }
            set { _MusicFileFullPath = value; }
        }
        /// <summary>
        /// Database key used by delete; it keeps its default for entries added from the dialog.
        /// </summary>
        private int _MusicID;
        public int MusicID
        {
            get { return _MusicID; }
            set { _MusicID = value; }
        }
        /// <summary>
        /// Empty for entries added from the dialog; filled from the record's TempPath when loaded.
        /// </summary>
        private string _MusicFileTempFullPath;
        public string MusicFileTempFullPath
        {
            get { return _MusicFileTempFullPath; }
            set { _MusicFileTempFullPath = value; }
        }
    }
}
