/*
 * A WPF user control that edits one scene record and tells its parents when anything changes. The
 * constructor fills the background music list with a placeholder tagged 0 and then one item per
 * music record. DoGetShowScene loads a scene by ID into the editors. DoSaveShowScene reloads the
 * same record, copies the editor values into it and saves it. Any editor change raises a bubbling
 * DataChanged routed event.
 */
using System;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using System.Windows.Controls;
using Audio;
using DisplayModels;

namespace Lorlelor
{
    /// <summary>
    /// ucShowScene.xaml 的交互逻辑
    /// </summary>
    public partial class ucShowScene : UserControl
    {
        /// <summary>
        /// Full path of a picture picked since the last load. It is empty when none was picked or
        /// it was cleared. Save passes it on, while txtBackPicture shows only the file name.
        /// </summary>
        private string strPicture = "";

        static ucShowScene()
        {
            // The static constructor registers this once for the type, so every instance shares
            // it. Bubble routing lets ancestor elements handle it.
            DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucShowScene));
        }

        public ucShowScene()
        {
            InitializeComponent();


            //----------------
            cmbBackMusic.Items.Clear();
            // The placeholder sits at index 0. GetMusicSelectIndex falls back to that index for an
            // ID that matches no item.
            ComboBoxEditItem cbo = new ComboBoxEditItem();
            cbo.Content = "<请选择>";
            cbo.Tag = 0;
            cmbBackMusic.Items.Add(cbo);

            MusicRecord music = new MusicRecord();
            music.OpenAllRecords();
            // Adds items until LoadNextRecord returns false. Each Tag holds the MusicID that save
            // reads back.
            while (music.LoadNextRecord() == true)
            {
                cbo = new ComboBoxEditItem();
                cbo.Content = music.MusicFileName;
                cbo.Tag = music.MusicID;
                cmbBackMusic.Items.Add(cbo);
            }
            music.CloseReader();
        }



        //定义一个Routed事件的定义
        public static RoutedEvent DataChangedEvent;
        public event RoutedEventHandler DataChanged
        {
            add { this.AddHandler(DataChangedEvent, value); }
            remove { this.RemoveHandler(DataChangedEvent, value); }
        }


        #region "catalog界面 Event"



        private void cmdBrowseBackPicture_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();

            dialog.Title = "请选择要导入的文件";
            dialog.DefaultExt = ".jpg"; // Default file extension
            dialog.Filter = "jpg Picture Files (*.jpg) |*.jpg"; // Filter files by extension 

            Nullable<bool> result = dialog.ShowDialog();
            // Cancelling leaves the earlier path and text as they were.
            if (result == false)
            {
                return;
            }
            // FileName is the full path kept for save. SafeFileName is only the name, shown to the
            // user.
            this.strPicture = dialog.FileName;
            this.txtBackPicture.Text = dialog.SafeFileName;

        }

        private void cmdDeleteBackPicture_Click(object sender, RoutedEventArgs e)
        {
            this.strPicture = "";
            this.txtBackPicture.Text = "";
        }

        #endregion



        //DoGetShowScene函数
        public void DoGetShowScene(int showSceneID)
        {
            SceneRecord showScene = new SceneRecord();
            showScene.QuerySceneById(showSceneID);
            // The editors change only when a record loads. For an unknown ID they keep their
            // previous values.
            if (showScene.LoadFromReader() == true)
            {
                txtSceneName.Text = showScene.SceneName;
                txtSceneOrder.Text = showScene.SceneOrder.ToString();

                // ConvertFromString reads strings of the form "#AARRGGBB". Save writes that same
                // form through Color.ToString, so opaque red round-trips as "#FFFF0000".
                pupBackColor.Color = (Color)ColorConverter.ConvertFromString(showScene.BackColor);
                txtBackPicture.Text = showScene.BackPictureFile;
                // A picture chosen for the scene shown before is not this scene's.
                this.strPicture = "";
                pupBackColor.Color = (Color)ColorConverter.ConvertFromString(showScene.BackColor);
                cmbBackMusic.SelectedIndex = GetMusicSelectIndex(showScene.BackMusicID);
                chkBackMusicLoop.IsChecked = showScene.BackMusicLoop;

                sptShoeAreaTop.Value = showScene.ShowAreaTop;
                sptShoeAreaLeft.Value = showScene.ShowAreaLeft;
                sptShoeAreaHeight.Value = showScene.ShowAreaHeight;

                tbeSpeed.Value = showScene.ShowSpeed;

            }
            showScene.CloseReader();

            showScene = null;
        }

        //GetMusicSelectIndex函数
        private int GetMusicSelectIndex(int pMusicID)
        {
            // A result of 0 selects the placeholder when no Tag matches. For example, ID 7 with no
            // music 7 gives index 0. If IDs repeat, the first match wins.
            int Result = 0;
            for (int i = 0; i < cmbBackMusic.Items.Count; i++)
            {
                if ((int)(cmbBackMusic.Items[i] as ComboBoxEditItem).Tag == pMusicID)
                {
                    Result = i;
                    break;
                }
            }
            return Result;
        }

        //DoSaveShowScene函数
        public void DoSaveShowScene(int showSceneID)
        {
            SceneRecord showScene = new SceneRecord();
            showScene.QuerySceneById(showSceneID);
            // Nothing is saved when no scene with this ID loads.
            if (showScene.LoadFromReader() == true)
            {
                showScene.SceneName = txtSceneName.Text;
                showScene.BackColor = pupBackColor.Color.ToString();
                showScene.BackPictureFile = txtBackPicture.Text;

                // This is empty unless a picture was browsed after the last load and not deleted.
                showScene.SetBackPictureFullPath(this.strPicture);

                showScene.BackMusicID = (int)(cmbBackMusic.SelectedItem as ComboBoxEditItem).Tag;
                showScene.BackMusicLoop = (bool)chkBackMusicLoop.IsChecked;
                // The (int) casts drop any fraction, so 12.7 is stored as 12.
                showScene.ShowAreaTop = (int)sptShoeAreaTop.Value;
                showScene.ShowAreaLeft = (int)sptShoeAreaLeft.Value;
                showScene.ShowAreaHeight = (int)sptShoeAreaHeight.Value;

                showScene.ShowSpeed = (int)tbeSpeed.Value;

                showScene.SaveScene();
            }
            // The reader is closed whether or not a record loaded.
            showScene.CloseReader();

            showScene = null;
        }


        private void ValueChangedEvent(object sender, EditValueChangedEventArgs e)
        {

            // The args carry only the event and this control as source, not the changed value.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ucShowScene.DataChangedEvent);
            RaiseEvent(newEventArgs);
        }

    }
}
