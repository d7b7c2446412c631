/*
 * Sets up the main window of a partial class and holds the state its command handlers read. The
 * constructor fixes the thread culture to zh-CN, installs custom DevExpress localizers and carries
 * user settings forward. It then builds the XAML, applies the saved theme and, for a hire licence,
 * checks trial date, user counts and activation data to decide whether most features are locked
 * and whether the activation button shows. The current editor, unsaved-change flag, nav bar
 * groups' active state and selection index feed the CanExecute handlers that enable or disable the
 * routed commands. UpdateRulesVisibility switches every rule-related menu item and nav group
 * together and tells an open scene editor.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Docking;
using System.Globalization;
using DevExpress.Xpf.Core;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using DevExpress.Xpf.NavBar;
using System.ComponentModel;
using DevExpress.Xpf.Editors;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using System.Security.AccessControl;
using System.Windows.Media.Effects;
using DevExpress.Xpf.Ribbon;
using DevExpress.XtraRichEdit;
using System.Media;
using System.Security.Cryptography;
using System.Windows.Input;
using DevExpress.XtraPrinting.BarCode;
using System.Drawing.Printing;
using DevExpress.Xpf.PropertyGrid;
using Printer = System.Drawing.Printing.PrinterSettings;
using Graphics = System.Drawing.Graphics;

namespace Lorlelor {
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window {
        public static int intFocusedRowText, intFocusedLorlelorColumn;
        // Winnovative licence key; the replacement Excel library does not check it.
        public static string strLicenseKey = "";
        // Title of the print preview window.
        public static string licenseeCompany = "Lorlelor";

        public MainWindow() {
            // CurrentCulture governs number and date formatting, while CurrentUICulture on the
            // next line governs which resources are looked up; both are set before any control
            // exists.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("zh-CN");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN");
            // The custom localizers are installed before InitializeComponent, so DevExpress
            // controls created from the XAML already use the replaced strings.
            DevExpress.Utils.Localization.XtraLocalizer<DevExpress.Xpf.Printing.PrintingStringId>.Active = new CustomDXPrintingLocalizer();
            DevExpress.XtraPrinting.Localization.PreviewLocalizer.Active = new CustomDXPreviewLocalizer();
            DevExpress.Utils.Localization.XtraLocalizer<DevExpress.Xpf.Grid.GridControlStringId>.Active = new CustomDXGridLocalizer();
            DevExpress.Xpf.Editors.EditorLocalizer.Active = new CustomDXEditorLocalizer();
            DevExpress.Utils.Localization.XtraLocalizer<DevExpress.Xpf.NavBar.NavBarStringId>.Active = new CustomDXNavbarLocalizer();
            // Settings.Upgrade copies user settings saved under an earlier application version;
            // clearing the flag and saving straight away makes this happen on one start only.
            if (Properties.Settings.Default.UpgradeRequired) {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false; // signal that we have been upgraded
                Properties.Settings.Default.Save();
            };
            // The named elements used below, such as bHelpActivate, only exist after this call, so
            // the theme and licence steps must follow it.
            InitializeComponent();


            // If the saved theme name cannot be applied, the window falls back to "LightGray" so it
            // still opens with a usable theme.
            string savedTheme = Properties.Settings.Default.AppTheme;
            // ApplyTheme may throw for a stored name that is not a known theme, which is why the
            // call is wrapped.
            try {
                ApplyTheme(savedTheme);
            }
            catch {
                ApplyTheme("LightGray");
            }

            // Only the hire licence type goes through the trial and activation checks; any other
            // type simply hides the activation button.
            if (App.License() == LicenseType.Hire) {
                // The licence must be loaded before any License.Status query below, since those
                // answers come from it.
                App.DoLoadLicense();
                // A trial has expired when the current time is later than the trial date; then
                // everything but help is locked and the activation button is hidden.
                if (License.Status.TrialVersion() && (DateTime.Compare(DateTime.Now, License.Status.TrialDate()) > 0)) {
                    this.BanAllButHelp();
                    bHelpActivate.IsVisible = false;
                }
                // This is the exact complement of the test above (no trial, or a trial still on or
                // before its date), so only one of the two blocks runs.
                if (License.Status.TrialVersion() == false || (License.Status.TrialVersion() && (DateTime.Compare(DateTime.Now, License.Status.TrialDate()) <= 0))) {
                    int intTargetUserCount = License.Status.TargetUserCount();
                    int intCurrentUserCount = License.Status.CurrentUserCount();
                    // Example: target 3, current 5 clears the stored activation string and
                    // hardware ID and locks the window; the empty activation string then fails the
                    // length test below, so the button shows.
                    if (intCurrentUserCount == 0 || intCurrentUserCount > intTargetUserCount) {
                        App.ActivationLicense = "";
                        App.LicenseHardwareID = "";
                        this.BanAllButHelp();
                    }

                    // The activation button stays hidden only when all four checks pass in order:
                    // string longer than 30 characters, which also keeps Substring(27, 1) in
                    // range, a "D" at index 27, matching hardware ID and a user count within
                    // target.
                    if (App.ActivationLicense.Length <= 30) {
                        bHelpActivate.IsVisible = true;
                    } else if (App.ActivationLicense.Substring(27, 1) != "D") {
                        bHelpActivate.IsVisible = true;
                    } else if (App.LicenseHardwareID != License.Status.GetHardwareID(true, true, false, false)) {
                        bHelpActivate.IsVisible = true;
                    } else if (intTargetUserCount < intCurrentUserCount) {
                        bHelpActivate.IsVisible = true;
                    } else {
                        bHelpActivate.IsVisible = false;
                    }

                }
            }
            else {
                bHelpActivate.IsVisible = false;
            }

        }

        /// <summary>
        /// Records which editor is showing; the CanExecute handlers and UpdateRulesVisibility read
        /// it to decide what applies.
        /// </summary>
        private ActiveWindow currentWindow;
        /// <summary>
        /// Static lists, so every instance and any other class reach the same column and block
        /// data; BindingList raises change events for bound grids.
        /// </summary>
        public static System.ComponentModel.BindingList<DataBlockColumnData> LorlelorColumnList;
        public static System.ComponentModel.BindingList<SceneBlockData> BlockList;
        public SoundPlayer soundPlayer = new SoundPlayer();
        #region 定义命令
        /// <summary>
        /// Static RoutedCommand objects have no logic of their own; whether each is enabled comes
        /// from the CanExecute handlers further down.
        /// </summary>
        public static RoutedCommand CustomerGroupAddCmd = new RoutedCommand();
        public static RoutedCommand CustomerGroupDeleteCmd = new RoutedCommand();
        public static RoutedCommand HouseGroupAddCmd = new RoutedCommand();
        public static RoutedCommand HouseGroupDeleteCmd = new RoutedCommand();
        public static RoutedCommand SceneAddCmd = new RoutedCommand();
        public static RoutedCommand SceneDeleteCmd = new RoutedCommand();
        public static RoutedCommand SceneUpCmd = new RoutedCommand();
        public static RoutedCommand SceneDownCmd = new RoutedCommand();
        public static RoutedCommand SceneCopyCmd = new RoutedCommand();
        public static RoutedCommand DataBlockAddCmd = new RoutedCommand();
        public static RoutedCommand DataBlockDeleteCmd = new RoutedCommand();
        public static RoutedCommand DataBlockCopyCmd = new RoutedCommand();
        public static RoutedCommand RuleGroupAddCmd = new RoutedCommand();
        public static RoutedCommand RuleGroupDeleteCmd = new RoutedCommand();

        public static RoutedCommand PrintTemplateAddCmd = new RoutedCommand();
        public static RoutedCommand PrintTemplateDeleteCmd = new RoutedCommand();
        public static RoutedCommand PrintTemplateCopyCmd = new RoutedCommand();

        public static RoutedCommand ColumnDeleteCmd = new RoutedCommand();
        public static RoutedCommand ColumnMoveUpCmd = new RoutedCommand();
        public static RoutedCommand ColumnMoveDownCmd = new RoutedCommand();
        public static RoutedCommand ColumnAddCmd = new RoutedCommand();

        public static RoutedCommand BlockDeleteCmd = new RoutedCommand();
        public static RoutedCommand BlockMoveUpCmd = new RoutedCommand();
        public static RoutedCommand BlockMoveDownCmd = new RoutedCommand();
        public static RoutedCommand BlockAddCmd = new RoutedCommand();
        public static RoutedCommand ImportExcelCmd = new RoutedCommand();
        public static RoutedCommand ImportCSVCmd = new RoutedCommand();
        public static RoutedCommand ImportExcelPreDefCmd = new RoutedCommand();
        public static RoutedCommand ExportCmd = new RoutedCommand();
        public static RoutedCommand ExportExcelPreDefCmd = new RoutedCommand();

        public static RoutedCommand AddRowCmd = new RoutedCommand();
        public static RoutedCommand DeleteRowCmd = new RoutedCommand();
        public static RoutedCommand DuplicateCmd = new RoutedCommand();
        public static RoutedCommand StartCmd = new RoutedCommand();
        public static RoutedCommand SaveCmd = new RoutedCommand();
        public static RoutedCommand SetPasswordCmd = new RoutedCommand();
        #endregion

        /// <summary>
        /// Import and batch-numbering options kept as public fields so other windows can set them
        /// before an import or a generation runs.
        /// </summary>
        public bool mblnFirstRowIsName;
        public string mstrDataFile = "";
        public bool mblnPreserveOldData;
        public string mstrCharSeparate = "", mstrEncodingName = "";
        public string mstrBatchGenerateNumber = "";
        public int mintBatchGenerateFrom, mintBatchGenerateTo, mintBatchGenerateWildcardLength;
        /// <summary>
        /// Marks unsaved edits; CanExecuteWhenDataChanged enables commands only while it is true,
        /// and CanExecuteCustomerOrHouseUnchanged only while it is false.
        /// </summary>
        public bool mblnDataChanged;
        private int rollSpeed;
        public bool mblnContinue;

        #region 声明抽奖过程中需要使用的变量
        /// <summary>
        /// Timer, step counters and drawing targets for the running draw show; IsShowRunning tracks
        /// whether the show is active.
        /// </summary>
        private DispatcherTimer ShowTimer;
        /// <summary>
        /// The preview bitmap starts at 1x1 pixel and 96 DPI.
        /// </summary>
        private RenderTargetBitmap previewBitmap = new RenderTargetBitmap(1, 1, 96d, 96d, PixelFormats.Default);
        private int ShowStep, ShowTick, ShowCounter;
        private int showAreaTop, showAreaLeft, showAreaHeight;
        private DrawingVisual previewVisual;
        private bool IsShowRunning;
        #endregion

        /// <summary>
        /// Ids of the item currently selected in each nav group, plus the scene used by the show.
        /// </summary>
        private int SceneId, HouseGroupId, CustomerGroupId, RuleGroupId, PrintTemplateId, DataBlockId, ShowSceneId;

        /// <summary>
        /// 根据规则是否可见,显示或隐藏与规则相关的菜单项和导航组
        /// </summary>
        private void UpdateRulesVisibility() {
            // All seven items are switched as one set, so the rule menu, rule nav group,
            // predefined Excel import and export, and help contents appear or vanish together.
            if (!App.RulesVisible) {
                bsRule.IsVisible = false;
                bRuleGroupAdd.IsEnabled = false;
                bRuleGroupDelete.IsEnabled = false;
                navGroupRule.IsVisible = false;
                bToolsImportExcelPreDef.IsVisible = false;
                bToolsExportExcelPreDef.IsVisible = false;
                bHelpContents.IsVisible = false;
            }
            else {
                bsRule.IsVisible = true;
                bRuleGroupAdd.IsEnabled = true;
                bRuleGroupDelete.IsEnabled = true;
                navGroupRule.IsVisible = true;
                bToolsImportExcelPreDef.IsVisible = true;
                bToolsExportExcelPreDef.IsVisible = true;
                bHelpContents.IsVisible = true;
            }
            // Only when the scene editor is open is it told; the code takes the first item in
            // dgMain as the scene panel and casts its control to ucScene, and ElementAt(0) throws
            // if dgMain has no items.
            if (currentWindow == ActiveWindow.Scene) {
                DocumentPanel scenePanel = (DocumentPanel)dgMain.Items.ElementAt(0);
                ((ucScene)scenePanel.Control).DoIfRulesVisible();
            }
        }

        #region  命令处理方法
        /// <summary>
        /// Each nav-group command needs its group active and dockLayoutManager visible, so hiding
        /// the dock layout disables all of them at once.
        /// </summary>
        private void CanExecuteSceneAdd(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = (navGroupScene.IsActive && dockLayoutManager.Visibility == Visibility.Visible);
        }

        private void CanExecuteSceneDelete(object sender, CanExecuteRoutedEventArgs e) {
            // More than one scene is required, so deleting can never remove the last one.
            e.CanExecute = (navGroupScene.IsActive && navGroupScene.Items.Count > 1 && navGroupScene.SelectedItemIndex >= 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }

        private void CanExecuteSceneUp(object sender, CanExecuteRoutedEventArgs e) {
            // Moving up needs an index above 0, since the first scene has nothing above it.
            e.CanExecute = (navGroupScene.IsActive && navGroupScene.SelectedItemIndex > 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }
        private void CanExecuteSceneDown(object sender, CanExecuteRoutedEventArgs e) {
            // Example: with 3 scenes, only indexes 0 and 1 can move down; index 2 is already last
            // and -1 means no selection.
            e.CanExecute = (navGroupScene.IsActive && navGroupScene.SelectedItemIndex >= 0 && navGroupScene.SelectedItemIndex < navGroupScene.Items.Count - 1 && dockLayoutManager.Visibility == Visibility.Visible);
        }

        private void CanExecuteSceneCopy(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = (navGroupScene.IsActive && navGroupScene.SelectedItemIndex >= 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }

        private void CanExecuteDataBlockAdd(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = (navGroupDataBlock.IsActive && dockLayoutManager.Visibility == Visibility.Visible);
        }

        private void CanExecuteDataBlockDelete(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = navGroupDataBlock.IsActive && (navGroupDataBlock.SelectedItemIndex >= 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }
        private void CanExecuteDataBlockCopy(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = navGroupDataBlock.IsActive && (navGroupDataBlock.SelectedItemIndex >= 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }

        private void CanExecuteRuleGroupAdd(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = (navGroupRule.IsActive && dockLayoutManager.Visibility == Visibility.Visible);
        }
        private void CanExecuteRuleGroupDelete(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = (navGroupRule.IsActive && navGroupRule.SelectedItemIndex >= 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }

        private void CanExecutePrintTemplateAdd(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = navGroupPrintTemplate.IsActive && (dockLayoutManager.Visibility == Visibility.Visible);
        }
        /// <summary>
        /// Same rule as the other delete handlers: the print template group is active, has a
        /// selection and the dock layout is visible.
        /// </summary>
        private void CommandPrintTemplateDelete(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = (navGroupPrintTemplate.IsActive && navGroupPrintTemplate.SelectedItemIndex >= 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }
        private void CanExecutePrintTemplateCopy(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = (navGroupPrintTemplate.IsActive && navGroupPrintTemplate.SelectedItemIndex >= 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }

        private void CommandCustomerGroupAdd(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = navGroupCustomer.IsActive && (dockLayoutManager.Visibility == Visibility.Visible);
        }
        private void CanExecuteCustomerGroupDelete(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = navGroupCustomer.IsActive && (navGroupCustomer.SelectedItemIndex >= 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }

        private void CanExecuteHouseGroupAdd(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = navGroupHouse.IsActive && (dockLayoutManager.Visibility == Visibility.Visible);
        }
        private void CanExecuteHouseGroupDelete(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = navGroupHouse.IsActive && (navGroupHouse.SelectedItemIndex >= 0 && dockLayoutManager.Visibility == Visibility.Visible);
        }

        /// <summary>
        /// Start and save follow the Start button's IsEnabled, so both commands switch together
        /// with that button.
        /// </summary>
        private void CanExecuteStart(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = bLorlelorStart.IsEnabled;
        }

        private void CanExecuteSave(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = bLorlelorStart.IsEnabled;
        }

        private void CanExecuteCustomerOrHouse(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = currentWindow == ActiveWindow.Customer || currentWindow == ActiveWindow.House;
        }
        private void CanExecuteRuleWindow(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = currentWindow == ActiveWindow.Rule;
        }
        private void CanExecuteCustomerHouseOrWinner(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = currentWindow == ActiveWindow.Customer || currentWindow == ActiveWindow.House || currentWindow == ActiveWindow.Winner;
        }
        private void CanExecuteRuleEdit(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = currentWindow == ActiveWindow.Rule;
        }
        private void CanExecuteCustomerOrHouseEdit(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = currentWindow == ActiveWindow.Customer || currentWindow == ActiveWindow.House;
        }
        private void CanExecuteCustomerOrHouseUnchanged(object sender, CanExecuteRoutedEventArgs e) {
            // Only allowed on the customer or house window while no edits are unsaved.
            e.CanExecute = (currentWindow == ActiveWindow.Customer || currentWindow == ActiveWindow.House) && !mblnDataChanged;
        }
        private void CanExecuteCustomerOrHouseDelete(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = currentWindow == ActiveWindow.Customer || currentWindow == ActiveWindow.House;
        }
        private void CanExecuteSceneExists(object sender, CanExecuteRoutedEventArgs e) {
            // Needs at least one scene in the nav group, whatever window is active.
            e.CanExecute = navGroupScene.Items.Count > 0;
        }
        private void CanExecuteWhenDataChanged(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = mblnDataChanged;
        }
        #endregion

        private void CommandHasSelectedProjectFile(object sender, CanExecuteRoutedEventArgs e) {
            // The project file path must be longer than four characters; a four-character path is
            // rejected and a five-character one accepted.
            e.CanExecute = (App.ProjectFile.Length > 4);
        }
    }
}
