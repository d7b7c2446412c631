/*
 * Runs the main window's project and application commands. It handles theme switching, licence
 * gating at startup, exit cleanup, creating and opening SQLite project files with an optional
 * password, and rebuilding the navigation bar groups from the opened database. All database work
 * goes through the shared App.Connection. DoOpenProject replaces that connection and then refills
 * every navigation group, so the other loaders assume a project is already open. OnShowTimerTick
 * is a separate animation loop. It reveals previewBitmap row by row over the static previewVisual
 * drawing and relies on the ShowTick, ShowStep, ShowCounter and IsShowRunning fields carrying over
 * between ticks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Themes;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Printing;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Utils;
using CustomerData;
using Draws;
using DisplayModels;
using RollModels;
using WinnerScenes;

namespace Lorlelor
{
public partial class MainWindow : Window
{
private void ApplyTheme(string themeName)
{
// The wait cursor covers the theme change and the settings save, and it is cleared at the end. An
// exception in between would leave it set.
Mouse.OverrideCursor = Cursors.Wait;
App.Theme = themeName;
ApplicationThemeHelper.ApplicationThemeName = themeName;
if (themeName == "LightGray")
{
bToolsThemesBlack.IsChecked = true;
}
else if (themeName == "Office2019White")
{
bToolsThemesBlue.IsChecked = true;
}
else if (themeName == "Office2019Black")
{
bToolsThemesSilver.IsChecked = true;
}
// Persisting the theme name lets it be restored on the next launch.
Properties.Settings.Default.AppTheme = themeName;
Properties.Settings.Default.Save();
Mouse.OverrideCursor = null;
}
private void OnExitClick(object sender, ItemClickEventArgs e)
{
// Clearing TableImport on exit keeps staged import rows out of the project file. Any failure is
// ignored so the window still closes.
if (App.Connection != null && App.Connection.State == ConnectionState.Open)
{
using (SQLiteCommand sqLiteCommand = App.Connection.CreateCommand())
{
try
{
sqLiteCommand.CommandText = "DELETE FROM TableImport";
sqLiteCommand.ExecuteNonQuery();
}
catch
{
}
}
}
Close();
}
private void OnDownloadClick(object sender, ItemClickEventArgs e)
{
Process.Start("http://www.vendor-downloads.example/lorlelor#download");
}
private void OnNewProjectClick(object sender, ItemClickEventArgs e)
{
// Any pending changes are offered for saving before the dialog replaces the current project. A
// confirmed dialog leaves the new file's path in App.ProjectFile.
ConfirmSaveChanges();
if (new NewProject{ Owner = this }.ShowDialog() == true)
{
DoOpenProject(App.ProjectFile);
dockLayoutManager.Visibility = Visibility.Visible;
}
}
private void OnThemeLightGrayClick(object sender, ItemClickEventArgs e)
{
ApplyTheme("LightGray");
}
private void OnThemeWhiteClick(object sender, ItemClickEventArgs e)
{
ApplyTheme("Office2019White");
}
private void OnThemeBlackClick(object sender, ItemClickEventArgs e)
{
ApplyTheme("Office2019Black");
}
private void DeleteIconCache()
{
string iconCachePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
// Adds a trailing separator only when the folder path lacks one, so the file name is never glued
// to the last folder name.
if (iconCachePath.Substring(iconCachePath.Length - 1) != "\\")
{
iconCachePath += "\\";
}
iconCachePath += "IconCache.bin";
FileInfo fileInfo = new FileInfo(iconCachePath);
if (fileInfo.Exists)
{
try
{
fileInfo.Delete();
}
catch
{
}
}
fileInfo = null;
}
private void OnWindowClosed(object sender, EventArgs e)
{
Properties.Settings.Default.RulesVisible = App.RulesVisible;
Properties.Settings.Default.Save();
// The preview timer may never have been created, so it is stopped only when present.
if (ShowTimer != null)
{
ShowTimer.Stop();
}
if (App.Connection != null)
{
try
{
App.Connection.Close();
}
catch
{
}
}
}
[MethodImpl(MethodImplOptions.NoInlining)]
private void OnWindowLoaded(object e, RoutedEventArgs o)
{
// The activation button stays visible only for the Hire licence type.
bool flag = App.License() != LicenseType.Hire;
if (flag)
{
bHelpActivate.IsVisible = false;
}
navBar.ActiveGroup = navGroupOther;
DrawHorizontalRuler();
DrawVerticalRuler();
// For a HASP licence, a dongle config byte at offset 23 other than 83 stops the application here.
// The rest of the startup is then skipped.
bool flag2 = App.License() == LicenseType.HASP && new LicenseGuard.DongleLicense().ReadConfigByte(23) - 83 != 0;
if (flag2)
{
MessageBox.Show("This application need HASP key to be used", App.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
Close();
}
else
{
bool flag3 = App.License() == LicenseType.Hire;
if (flag3)
{
// Example: with a limit of 5, a serial value from 1 to 5 activates the licence. A value of 0 or 6
// shows the registration message and leaves only Help usable.
int num = License.Status.GetSerialLimit();
int num2 = License.Status.GetSerialValue();
bool isVisible = bHelpActivate.IsVisible;
if (isVisible)
{
// Commands are disabled first and re-enabled only if ActivateLicense succeeds.
BanAllButHelp();
bool flag4 = num2 <= num && num2 != 0;
if (flag4)
{
ActivateLicense(null, null);
}
}
bool flag5 = num2 > num || num2 == 0;
if (flag5)
{
MessageBox.Show("ส่งเมล์ข้อมูลเพื่อลงทะเบียน แล้วรอรับ Serial No. ไม่เกิน 1 ชั่วโมง", App.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
bHelpActivate.IsVisible = false;
BanAllButHelp();
}
}
App.PrintDirect = (Properties.Settings.Default.PrintDirect == "Yes");
App.RulesVisible = Properties.Settings.Default.RulesVisible;
UpdateRulesVisibility();
// Hidden Open button blocks the auto-open, so a banned licence state also prevents the last
// project from loading. The length test skips empty or too short paths.
if (App.ProjectFile.Length > 4 && bLorlelorOpen.IsVisible)
{
DoOpenProject(App.ProjectFile);
}
else
{
if (Properties.Settings.Default.ShowSamples && bLorlelorSamples.IsVisible)
{
new frmSamples{ Owner = this }.Show();
}
}
}
}
/// <summary>
/// Hides every project, data and tool command so that only the Help menu stays usable.
/// </summary>
private void BanAllButHelp()
{
bLorlelorNew.IsVisible = false;
bLorlelorOpen.IsVisible = false;
bLorlelorSave.IsVisible = false;
bLorlelorStart.IsVisible = false;
bLorlelorSamples.IsVisible = false;
bLorlelorResultDelete.IsVisible = false;
bLorlelorPassword.IsVisible = false;
bsToolsExportData.IsVisible = false;
bsToolsImportData.IsVisible = false;
bsTools.IsVisible = false;
bsCustomer.IsVisible = false;
bsDataBlock.IsVisible = false;
bsHouse.IsVisible = false;
bsPrintTemplate.IsVisible = false;
bsRule.IsVisible = false;
bsScene.IsVisible = false;
}
private void OnShowTimerTick(object sender, EventArgs e)
{
if (previewBitmap == null)
{
ShowTimer.Stop();
}
else
{
DrawingImage drawingImage = null;
DrawingVisual drawingVisual = null;
// Tall bitmap, meaning at least the area height. Example: area 100 and bitmap 300. Ticks 1 to 100
// grow the visible strip from the bottom of the area. Then ShowStep scrolls the crop from rows 1
// to 200. After that ShowTick shrinks from 99 down to 0, which resets the animation.
if (previewBitmap.PixelHeight >= showAreaHeight)
{
if (ShowTick < showAreaHeight && !IsShowRunning)
{
ShowTick++;
}
if (IsShowRunning)
{
ShowStep++;
}
// Limits the strip to the rows left below ShowStep. When no rows remain, only the static drawing
// is shown and the state is reset for the next run.
if (ShowTick > previewBitmap.PixelHeight - ShowStep)
{
ShowTick = previewBitmap.PixelHeight - ShowStep;
if (ShowTick == 0)
{
drawingImage = new DrawingImage(previewVisual.Drawing);
imgPreview.Source = drawingImage;
ShowTick = 0;
ShowStep = 0;
IsShowRunning = false;
return;
}
}
// Ensures the first frame crops at least one row.
if (ShowTick == 0)
{
ShowTick = 1;
}
CroppedBitmap croppedBitmap = new CroppedBitmap(previewBitmap, new Int32Rect(0, ShowStep, previewBitmap.PixelWidth, ShowTick));
drawingVisual = new DrawingVisual();
using (DrawingContext drawingContext = drawingVisual.RenderOpen())
{
if (!IsShowRunning)
{
// Before scrolling starts, the strip is anchored to the bottom edge of the show area, so it
// appears to rise as ShowTick grows.
drawingContext.DrawImage(croppedBitmap, new Rect(showAreaLeft, showAreaTop + showAreaHeight - ShowTick, croppedBitmap.Width, ShowTick));
}
else
{
drawingContext.DrawImage(croppedBitmap, new Rect(showAreaLeft, showAreaTop, croppedBitmap.Width, ShowTick));
}
}
if (ShowTick == showAreaHeight)
{
IsShowRunning = true;
}
}
else
{
// Short bitmap. Example: area 100 and bitmap 60. ShowTick stops at 60, so each later tick raises
// ShowCounter instead. The strip keeps rising until 60 + 40 = 100, and then it scrolls off the top
// as ShowTick falls back to 0.
int previousTick = ShowTick;
if (ShowTick < showAreaHeight && !IsShowRunning)
{
ShowTick++;
}
if (IsShowRunning)
{
ShowStep++;
}
if (ShowTick > previewBitmap.PixelHeight - ShowStep)
{
ShowTick = previewBitmap.PixelHeight - ShowStep;
if (ShowTick == 0)
{
drawingImage = new DrawingImage(previewVisual.Drawing);
imgPreview.Source = drawingImage;
ShowTick = 0;
ShowStep = 0;
ShowCounter = 0;
IsShowRunning = false;
return;
}
}
// An unchanged ShowTick means growth has hit the bitmap height, so the extra offset moves the
// image upward instead.
if (previousTick == ShowTick)
{
ShowCounter++;
}
CroppedBitmap croppedBitmap2 = new CroppedBitmap(previewBitmap, new Int32Rect(0, ShowStep, previewBitmap.PixelWidth, ShowTick));
drawingVisual = new DrawingVisual();
using (DrawingContext drawingContext2 = drawingVisual.RenderOpen())
{
if (!IsShowRunning)
{
drawingContext2.DrawImage(croppedBitmap2, new Rect(showAreaLeft, showAreaTop + showAreaHeight - ShowTick - ShowCounter, croppedBitmap2.Width, ShowTick));
}
else
{
drawingContext2.DrawImage(croppedBitmap2, new Rect(showAreaLeft, showAreaTop, croppedBitmap2.Width, ShowTick));
}
}
if (ShowCounter + ShowTick == showAreaHeight)
{
IsShowRunning = true;
}
}
// Each frame rebuilds the image as the static preview plus the frozen strip. Freezing lets the
// drawing be shared safely as an image source.
DrawingGroup drawingGroup = new DrawingGroup();
drawingGroup.Children.Add(previewVisual.Drawing);
if (drawingVisual.Drawing != null)
{
drawingVisual.Drawing.Freeze();
drawingGroup.Children.Add(drawingVisual.Drawing);
}
else
{
return;
}
drawingImage = new DrawingImage(drawingGroup);
imgPreview.Source = drawingImage;
}
}
private void OnAboutClick(object sender, ItemClickEventArgs e)
{
new AboutWindow{ Owner = this }.ShowDialog();
}
private void OnNewCustomerGroupClick(object sender, ItemClickEventArgs e)
{
int groupID = 0;
CustomerGroup customerGroup = new CustomerGroup();
// The new group takes the current maximum ID plus one. The reader is closed before Save writes the
// new row on the same connection.
groupID = customerGroup.QueryMaxId();
customerGroup.CloseReader();
groupID++;
customerGroup.SetIsNew(true);
customerGroup.CustomerGroupID = groupID;
customerGroup.KeyColumn = 0;
customerGroup.CustomerGroupName = "ใหม่";
customerGroup.Save();
NavBarItem navBarItem = new NavBarItem();
navBarItem.Content = "ใหม่";
// The Tag holds the group ID so the navigation item can be matched back to its database row.
navBarItem.Tag = groupID;
navBarItem.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/Customers1.png", UriKind.Absolute));
navGroupCustomer.Items.Add(navBarItem);
}
private void OnOpenProjectClick(object sender, ItemClickEventArgs e)
{
ConfirmSaveChanges();
string projectFileName = "";
Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
openFileDialog.Title = "โปรดเลือกชื่อไฟล์ โครงการ ที่ต้องการเปิด";
openFileDialog.DefaultExt = ".thal";
openFileDialog.Filter = "โครงการ ธัยหัว (.thal)|*.thal";
// ShowDialog returns a nullable bool, so only an explicit false, meaning cancel, skips opening.
if (openFileDialog.ShowDialog() != false)
{
projectFileName = openFileDialog.FileName;
DoOpenProject(projectFileName);
}
}
public void DoOpenProject(string strFile)
{
if (!File.Exists(strFile))
{
MessageBox.Show("ไม่พบไฟล์โครงการ " + strFile, App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
return;
}
// A read-only file is rejected before the current workspace is reset, so the open project stays
// intact.
if ((File.GetAttributes(strFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
{
MessageBox.Show("Project File is Read Only + " + strFile + ". Must be Read+Write", App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
}
else
{
ResetWorkspace();
try
{
// Closing the previous connection is best effort. Errors, including a connection that was never
// created, are ignored so the new file can still be opened.
if (App.Connection.State == ConnectionState.Open)
{
App.Connection.Close();
}
}
catch
{
}
try
{
App.Connection = new SQLiteConnection("Data Source=" + strFile);
App.Connection.Open();
bScaleSlider.EditValue = "100";
// Table alterations run before the password check, so the schema has been brought up to date even
// if the password is then refused.
App.DoAlterTables();
if (!this.CheckPassword())
{
MessageBox.Show("รหัสผ่านไม่ถูกต้อง", App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
// On a wrong password the project path is cleared and the connection closed, leaving no project
// open.
App.ProjectFile = "";
try
{
App.Connection.Close();
}
catch
{
}
}
else
{
Mouse.OverrideCursor = Cursors.Wait;
// Settings load first because they set the canvas size, the key column names and the visibility of
// the house group that the following loaders populate.
this.LoadSettings();
LoadSceneGroup();
LoadCustomerGroup();
LoadHouseGroup();
LoadDataBlockGroup();
LoadRuleGroup();
LoadPrintTemplateGroup();
LoadShowGroup();
LoadWinnerGroup();
// The path is stored only after every group has loaded. An exception in any loader leaves the
// previous value in place.
App.ProjectFile = strFile;
Title = App.Title + " : ไฟล์โครงการ " + strFile;
soundPlayer.Stop();
navBar.ActiveGroup = navGroupScene;
dockLayoutManager.Visibility = Visibility.Visible;
}
}
catch (Exception ex)
{
MessageBox.Show("ไม่พบตาราง ที่ต้องการใช้งาน " + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
}
finally
{
// Restores the cursor on every path, including the password failure and exceptions.
Mouse.OverrideCursor = null;
}
}
}
private bool CheckPassword()
{
// Only the first settings row is read. An empty password opens the project without a prompt. A
// cancelled dialog or a mismatch refuses access.
bool result = true;
SettingsRecord settingsRecord = new SettingsRecord();
settingsRecord.OpenReader();
settingsRecord.ReadNextRow();
App.Password = settingsRecord.Password;
settingsRecord.CloseReader();
if (App.Password.Length > 0)
{
if (new frmPassword{ Owner = this }.ShowDialog() == true)
{
if (App.PasswordEntered != App.Password)
{
result = false;
}
}
else
{
result = false;
}
}
return result;
}
private void LoadSettings()
{
SettingsRecord settingsRecord = new SettingsRecord();
settingsRecord.OpenReader();
settingsRecord.ReadNextRow();
cvPreview.Width = settingsRecord.BackWidth;
cvPreview.Height = settingsRecord.BackHeight;
App.UseHouseData = settingsRecord.UseHouseData;
App.RemoveDuplicateCustomer = settingsRecord.RemoveDuplicateCustomer;
App.RemoveDuplicateHouse = settingsRecord.RemoveDuplicateHouse;
// A negative key column index falls back to column 0. Example: index 3 gives App.clmPre + "3" for
// customers and "C3" for houses.
if (settingsRecord.CustomerKeyColumnIndex < 0)
{
App.KeyColumnFieldNameCustomer = App.clmPre + "0";
}
else
{
App.KeyColumnFieldNameCustomer = App.clmPre + settingsRecord.CustomerKeyColumnIndex.ToString();
}
if (settingsRecord.HouseKeyColumnIndex < 0)
{
App.KeyColumnFieldNameHouse = "C0";
}
else
{
App.KeyColumnFieldNameHouse = "C" + settingsRecord.HouseKeyColumnIndex.ToString();
}
rollSpeed = settingsRecord.RollSpeed;
// With house data off, the group is removed from the nav bar. It is re-added only if it is
// missing, which avoids adding a duplicate group.
if (!App.UseHouseData)
{
navGroupHouse.IsVisible = false;
navBar.Groups.Remove(navGroupHouse);
bsHouse.IsVisible = false;
}
else
{
if (!navBar.Groups.Contains(navGroupHouse))
{
navBar.Groups.Add(navGroupHouse);
}
navGroupHouse.IsVisible = true;
bsHouse.IsVisible = true;
}
settingsRecord.CloseReader();
}
private void LoadSceneGroup()
{
// Each loader clears its group first, so reopening a project never duplicates items.
navGroupScene.Items.Clear();
DrawScene drawScene = new DrawScene();
drawScene.OpenReader();
while (drawScene.LoadScene())
{
NavBarItem navBarItem = new NavBarItem();
navBarItem.Content = drawScene.SceneName;
navBarItem.Tag = drawScene.SceneID;
navBarItem.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/Scene.png", UriKind.Absolute));
navGroupScene.Items.Add(navBarItem);
}
drawScene.CloseReader();
}
private void LoadShowGroup()
{
navGroupShow.Items.Clear();
SceneRecord sceneRecord = new SceneRecord();
sceneRecord.QueryAllScenes();
while (sceneRecord.LoadFromReader())
{
NavBarItem navBarItem = new NavBarItem();
navBarItem.Content = sceneRecord.SceneName;
// Tag is ShowSceneID rather than the scene's own ID, which is what show handlers receive when an
// item is selected.
navBarItem.Tag = sceneRecord.ShowSceneID;
navBarItem.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/Register.png", UriKind.Absolute));
navGroupShow.Items.Add(navBarItem);
}
sceneRecord.CloseReader();
}
private void LoadWinnerGroup()
{
navGroupWinner.Items.Clear();
WinnerScene winnerScene = new WinnerScene();
winnerScene.OpenReader();
while (winnerScene.LoadFromReader())
{
NavBarItem navBarItem = new NavBarItem();
// Winner items show and tag the scene order. Example: order 2 of "Final" displays as "Final  (2)"
// with Tag 2.
navBarItem.Content = winnerScene.SceneName + "  (" + winnerScene.SceneOrder.ToString() + ")";
navBarItem.Tag = winnerScene.SceneOrder;
navBarItem.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/Registered.png", UriKind.Absolute));
navGroupWinner.Items.Add(navBarItem);
}
winnerScene.CloseReader();
winnerScene = null;
}
}
}
