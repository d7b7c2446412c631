/*
 * Edits the settings of one draw scene in a WPF user control. The constructor fills each combo box
 * from a record reader, storing every record's id in the item's Tag; all combos except the
 * customer group one start with a "none" item tagged 0. DoGetScene copies a stored scene into the
 * controls by matching those ids, and DoSaveScene writes the control values back. Any editor
 * change raises the bubbling DataChanged routed event. The picture's full path is kept in a field
 * shared by the browse, delete and save code.
 */
#pragma warning disable 1591

using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Editors;
using Audio;
using CustomerData;
using DisplayModels;
using Draws;
using HouseGroupData;
using Localization2;
using PrintSettings;
using RuleConfig;
using SoundModels;

namespace Lorlelor {
    
    
    /// <summary>
    /// ucScene
    /// </summary>
    public partial class ucScene : System.Windows.Controls.UserControl {

        /// <summary>
        /// Registered with the Bubble strategy, so containers further up the element tree can
        /// handle DataChanged when this control raises it.
        /// </summary>
        public static RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent(StringTable.GetString(67962), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ucScene));

        /// <summary>
        /// Full path of the picture chosen in the browse dialog, which is passed to
        /// SetBackPicturePath on save. The delete button clears it and DoGetScene never sets it, so
        /// after a load it keeps whatever was last browsed or stays empty.
        /// </summary>
        private string backPicturePath = "";

        /// <summary>
        /// The combos are filled here, before any DoGetScene call, because DoGetScene can only
        /// select items that already exist.
        /// </summary>
        public ucScene() {
            InitializeComponent();
            LoadCustomerGroups();
            LoadRuleGroups();
            LoadPrintTemplates();
            LoadBackMusic();
            LoadSounds(cmbDrawSound);
            LoadSounds(cmbRollSound);
            DoIfRulesVisible();
        }

        public event RoutedEventHandler DataChanged {
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }
        }

        /// <summary>
        /// The id is stored as a boxed int in Tag. GetSelectedId and FindItemIndex cast it straight
        /// back to int.
        /// </summary>
        private static ComboBoxEditItem CreateItem(object content, int id) {
            ComboBoxEditItem item = new ComboBoxEditItem();
            item.Content = content;
            item.Tag = id;
            return item;
        }

        /// <summary>
        /// Because the "none" item uses id 0, saving it stores 0, and a stored 0 selects it again
        /// on load.
        /// </summary>
        private static ComboBoxEditItem CreateNoneItem() {
            return CreateItem(StringTable.GetString(66760), 0);
        }

        /// <summary>
        /// This needs a selected item, because a null SelectedItem makes the Tag access throw. That
        /// is why the customer and house group combos are checked with SelectedIndex before this is
        /// called.
        /// </summary>
        private static int GetSelectedId(ComboBoxEdit combo) {
            return (int)((ComboBoxEditItem)combo.SelectedItem).Tag;
        }

        /// <summary>
        /// Scans in order and returns the first matching index. For example, id 7 held by the item
        /// at index 3 returns 3. If no item matches, defaultIndex is returned: 0 selects "none",
        /// and -1 leaves nothing selected.
        /// </summary>
        private static int FindItemIndex(ComboBoxEdit combo, int id, int defaultIndex) {
            for (int i = 0; i < combo.Items.Count; i++) {
                if ((int)((ComboBoxEditItem)combo.Items[i]).Tag == id) {
                    return i;
                }
            }
            return defaultIndex;
        }

        /// <summary>
        /// The combo is cleared first so that calling this again does not duplicate items.
        /// </summary>
        private void LoadBackMusic() {
            cmbBackMusic.Items.Clear();
            cmbBackMusic.Items.Add(CreateNoneItem());
            MusicRecord music = new MusicRecord();
            music.OpenAllRecords();
            while (music.LoadNextRecord()) {
                cmbBackMusic.Items.Add(CreateItem(music.MusicFileName, music.MusicID));
            }
            music.CloseReader();
        }

        /// <summary>
        /// Shared by the draw and roll sound combos, so both offer the same list and the same
        /// "none" item.
        /// </summary>
        private void LoadSounds(ComboBoxEdit combo) {
            combo.Items.Clear();
            combo.Items.Add(CreateNoneItem());
            SoundRecord sound = new SoundRecord();
            sound.OpenAllReader();
            while (sound.LoadNextRow()) {
                combo.Items.Add(CreateItem(sound.SoundFileName, sound.SoundID));
            }
            sound.CloseReader();
        }

        /// <summary>
        /// Any editor change is turned into a DataChanged event raised from this control, so
        /// listeners do not have to subscribe to each editor.
        /// </summary>
        private void OnEditValueChanged(object sender, EditValueChangedEventArgs e) {
            RaiseEvent(new RoutedEventArgs(DataChangedEvent));
        }

        /// <summary>
        /// Two records are updated. The DrawScene found by sceneID gets every field. Then the first
        /// SceneRecord returned by QueryScenesByGameId for the same sceneID gets only the name. If
        /// either load fails, that record is left unchanged, but its reader is still closed.
        /// </summary>
        public void DoSaveScene(int sceneID) {
            DrawScene scene = new DrawScene();
            scene.OpenSceneById(sceneID);
            if (scene.LoadScene()) {
                scene.SceneName = txtSceneName.Text;
                // Color.ToString gives a "#AARRGGBB" string, which ColorConverter parses back in
                // DoGetScene.
                scene.BackColor = pupBackColor.Color.ToString();
                scene.BackPictureFile = txtBackPicture.Text;
                scene.SetBackPicturePath(backPicturePath);
                scene.BackMusicID = GetSelectedId(cmbBackMusic);
                scene.RollSoundID = GetSelectedId(cmbRollSound);
                scene.DrawSoundID = GetSelectedId(cmbDrawSound);
                // The spin edit's decimal value is truncated by the int cast.
                scene.TotalWinners = (int)sptTotalWinners.Value;
                // These two combos can have no selection, because the customer list has no "none"
                // item and the house group combo may be empty. In that case -1 is stored instead
                // of reading a Tag.
                scene.CustomerGroupID = cmbCustomerGroup.SelectedIndex < 0 ? -1 : GetSelectedId(cmbCustomerGroup);
                scene.HouseGroupID = cmbHouseGroup.SelectedIndex < 0 ? -1 : GetSelectedId(cmbHouseGroup);
                scene.RuleGroupID = GetSelectedId(cmbRuleGroup);
                scene.SetPrintTemplateID(GetSelectedId(cmbPrintTemplate));
                scene.BackMusicLoop = chkBackMusicLoop.IsChecked.Value;
                scene.RollSoundLoop = chkRollSoundLoop.IsChecked.Value;
                scene.DrawSoundLoop = chkDrawSoundLoop.IsChecked.Value;
                scene.SaveScene();
            }
            scene.CloseReader();

            SceneRecord record = new SceneRecord();
            record.QueryScenesByGameId(sceneID);
            if (record.LoadFromReader()) {
                record.SceneName = txtSceneName.Text;
                record.SaveScene();
            }
            record.CloseReader();
        }

        /// <summary>
        /// Stored ids that match no item fall back to "none", or to no selection for the customer
        /// and house groups.
        /// </summary>
        public void DoGetScene(int sceneID) {
            DrawScene scene = new DrawScene();
            scene.OpenSceneById(sceneID);
            if (scene.LoadScene()) {
                txtSceneName.Text = scene.SceneName;
                // The scene order is shown here but DoSaveScene does not write it back.
                txtSceneOrder.Text = scene.SceneOrder.ToString();
                // Parses the colour string that DoSaveScene wrote with Color.ToString.
                pupBackColor.Color = (Color)ColorConverter.ConvertFromString(scene.BackColor);
                txtBackPicture.Text = scene.BackPictureFile;
                cmbBackMusic.SelectedIndex = FindItemIndex(cmbBackMusic, scene.BackMusicID, 0);
                cmbDrawSound.SelectedIndex = FindItemIndex(cmbDrawSound, scene.DrawSoundID, 0);
                cmbRollSound.SelectedIndex = FindItemIndex(cmbRollSound, scene.RollSoundID, 0);
                chkBackMusicLoop.IsChecked = scene.BackMusicLoop;
                chkDrawSoundLoop.IsChecked = scene.DrawSoundLoop;
                chkRollSoundLoop.IsChecked = scene.RollSoundLoop;
                sptTotalWinners.Value = scene.TotalWinners;
                cmbCustomerGroup.SelectedIndex = FindItemIndex(cmbCustomerGroup, scene.CustomerGroupID, -1);
                cmbHouseGroup.SelectedIndex = FindItemIndex(cmbHouseGroup, scene.HouseGroupID, -1);
                cmbRuleGroup.SelectedIndex = FindItemIndex(cmbRuleGroup, scene.RuleGroupID, 0);
                cmbPrintTemplate.SelectedIndex = FindItemIndex(cmbPrintTemplate, scene.GetPrintTemplateID(), 0);
            }
            scene.CloseReader();
        }

        /// <summary>
        /// If the dialog is cancelled, the method returns early and the previously chosen picture
        /// is kept.
        /// </summary>
        private void cmdBrowseBackPicture_Click(object sender, RoutedEventArgs e) {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Title = StringTable.GetString(68002);
            dialog.DefaultExt = StringTable.GetString(68022);
            dialog.Filter = StringTable.GetString(68032);
            if (dialog.ShowDialog() == false) {
                return;
            }
            BitmapImage image = new BitmapImage(new Uri(dialog.FileName));
            // The picture is rejected if either side exceeds 3840x2160. For example, a 4000x2000
            // image fails on width alone. The message includes the actual size.
            if (image.PixelWidth > 3840 || image.PixelHeight > 2160) {
                MessageBox.Show(StringTable.GetString(68170) + image.PixelWidth.ToString() + StringTable.GetString(68196) + image.PixelHeight.ToString() + StringTable.GetString(68208), App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // The full path is kept for saving, while the text box shows only the file name.
            backPicturePath = dialog.FileName;
            txtBackPicture.Text = dialog.SafeFileName;
        }

        private void cmdDeleteBackPicture_Click(object sender, RoutedEventArgs e) {
            backPicturePath = "";
            txtBackPicture.Text = "";
        }

        /// <summary>
        /// A null or empty scene name is marked invalid, with a localized error message.
        /// </summary>
        private void txtSceneName_Validate(object sender, ValidationEventArgs e) {
            if (e.Value == null || e.Value.ToString().Length == 0) {
                e.IsValid = false;
                e.ErrorContent = StringTable.GetString(68256);
            }
        }

        private void LoadCustomerGroups() {
            CustomerGroup customerGroup = new CustomerGroup();
            customerGroup.OpenAllReader();
            while (customerGroup.ReadNext()) {
                cmbCustomerGroup.Items.Add(CreateItem(customerGroup.CustomerGroupName, customerGroup.CustomerGroupID));
            }
            customerGroup.CloseReader();

            // Without house data the house group is hidden and its combo stays empty, so
            // DoSaveScene stores -1 for it. The customer combo is not cleared and gets no "none"
            // item.
            if (!App.UseHouseData) {
                grpHouseGroup.Visibility = Visibility.Hidden;
                return;
            }
            cmbHouseGroup.Items.Add(CreateNoneItem());
            HouseGroupRepository houseGroup = new HouseGroupRepository();
            houseGroup.LoadAll();
            while (houseGroup.ReadNext()) {
                cmbHouseGroup.Items.Add(CreateItem(houseGroup.HouseGroupName, houseGroup.HouseGroupID));
            }
            houseGroup.CloseReader();
        }

        private void LoadRuleGroups() {
            cmbRuleGroup.Items.Clear();
            cmbRuleGroup.Items.Add(CreateNoneItem());
            RuleGroup ruleGroup = new RuleGroup();
            ruleGroup.OpenAllReader();
            while (ruleGroup.ReadNext()) {
                cmbRuleGroup.Items.Add(CreateItem(ruleGroup.RuleGroupName, ruleGroup.RuleGroupID));
            }
            ruleGroup.CloseReader();
        }

        private void LoadPrintTemplates() {
            cmbPrintTemplate.Items.Clear();
            cmbPrintTemplate.Items.Add(CreateNoneItem());
            ReportLayout layout = new ReportLayout();
            layout.OpenAllReader();
            while (layout.ReadNext()) {
                cmbPrintTemplate.Items.Add(CreateItem(layout.GetLayoutName(), layout.GetLayoutId()));
            }
            layout.CloseReader();
        }

        /// <summary>
        /// Finds a layout group by a name from the string table. If no element by that name exists,
        /// nothing changes. Otherwise the group is collapsed, not just hidden, when rules are off,
        /// so it takes no space.
        /// </summary>
        public void DoIfRulesVisible() {
            DevExpress.Xpf.LayoutControl.LayoutGroup group = FindName(StringTable.GetString(68278)) as DevExpress.Xpf.LayoutControl.LayoutGroup;
            if (group != null) {
                group.Visibility = App.RulesVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}

#pragma warning restore 1591
