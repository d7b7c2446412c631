/*
 * Handles the main window's menu and window events. These cover duplicating a scene with its
 * dependent records, adding and deleting rule groups and print templates, license activation,
 * opening help pages, and checking or dropping the numbered Winner tables. Several handlers unbox
 * the selected navigation item's Tag to an int record id, work through the data-layer classes,
 * then add or remove a NavBarItem so the side bar matches the store. Data objects follow one
 * pattern: open a reader, step rows, close the reader; new rows get the new-record flag, filled
 * fields and a save call. ConfirmSaveChanges runs before the window closes and before the selected
 * nav item changes.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;

using DevExpress.Xpf.NavBar;

namespace Lorlelor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Opens the duplicate dialog owned by this window. DoInit gets the current view and the
        /// selected id only in the Customer or House view; in any other view the dialog is shown
        /// without it. The Tag is unboxed to int, so that group must have a selection.
        /// </summary>
        private void OnDuplicateClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            frmDuplicate frm = new frmDuplicate();
            frm.Owner = this;

            if (currentWindow == ActiveWindow.Customer)
            {
                frm.DoInit(currentWindow, (int)navGroupCustomer.SelectedItem.Tag);
            }

            if (currentWindow == ActiveWindow.House)
            {
                frm.DoInit(currentWindow, (int)navGroupHouse.SelectedItem.Tag);
            }

            // ShowDialog blocks until the dialog closes; its result is not read.
            frm.ShowDialog();

        }



        /// <summary>
        /// Copies the selected scene into a new scene placed after the last one, then copies its
        /// texts, shapes, data blocks, show scene, show texts, show shapes, round settings and
        /// columns. Child rows keep their own ids and take only the new scene id or new show-scene
        /// id. Only fields listed here are copied, so a field added to any of these storage classes
        /// must be added here too.
        /// </summary>
        private void AddSceneCopy(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            int intCurrentSceneID = (int)navGroupScene.SelectedItem.Tag;
            // The copy goes after the last listed item: with 4 scenes in the group its order is 5.
            // This order is used again below to read the saved scene back.
            int intNewSceneOrder = navGroupScene.Items.Count + 1;
            int NewSceneID = 0;

            Draws.DrawScene CurrentScene = new Draws.DrawScene();
            Draws.DrawScene NewScene = null;

            // The source scene's reader stays open until CloseReader after the block.
            CurrentScene.OpenSceneById(intCurrentSceneID);
            if (CurrentScene.LoadScene())
            {
                // The new id is the highest stored scene id plus one, so an id freed by a delete
                // is never handed out again.
                Draws.DrawScene StoredScene = new Draws.DrawScene();
                // Every stored scene is read. With ids 1, 2 and 7 NewSceneID ends at 8; with no
                // stored rows it stays 0.
                StoredScene.OpenReader();
                while (StoredScene.LoadScene()) NewSceneID = Math.Max(NewSceneID, StoredScene.SceneID + 1);
                StoredScene.CloseReader();

                //插入场景数据表

                NewScene = new Draws.DrawScene();

                // The same flag-then-fill-then-save pattern is used for every copied record below.
                NewScene.SetIsNewRecord(true);
                NewScene.SceneID = NewSceneID;

                if (CurrentScene.SceneName.Length < 97)
                {
                    NewScene.SceneName = CurrentScene.SceneName + "";
                }
                else
                {
                    NewScene.SceneName = CurrentScene.SceneName;
                }

                NewScene.SceneOrder = intNewSceneOrder;
                NewScene.BackColor = CurrentScene.BackColor;
                NewScene.BackMusicID = CurrentScene.BackMusicID;
                NewScene.BackMusicLoop = CurrentScene.BackMusicLoop;
                NewScene.BackPicture = CurrentScene.BackPicture;
                NewScene.BackPictureFile = CurrentScene.BackPictureFile;

                NewScene.SetBackPicturePath(CurrentScene.GetBackPicturePath());

                NewScene.CustomerGroupID = CurrentScene.CustomerGroupID;
                NewScene.DrawSoundID = CurrentScene.DrawSoundID;
                NewScene.DrawSoundLoop = CurrentScene.DrawSoundLoop;
                NewScene.HouseGroupID = CurrentScene.HouseGroupID;
                NewScene.NoWinner = CurrentScene.NoWinner;
                NewScene.RollSoundID = CurrentScene.RollSoundID;
                NewScene.RollSoundLoop = CurrentScene.RollSoundLoop;
                NewScene.TotalWinners = CurrentScene.TotalWinners;
                NewScene.RuleGroupID = CurrentScene.RuleGroupID;

                // The print template is copied too, so the copy prints with the same layout as
                // the source.
                NewScene.SetPrintTemplateID(CurrentScene.GetPrintTemplateID());

                NewScene.SaveScene();
            }
            // Closes the source reader whether or not the scene loaded.
            CurrentScene.CloseReader();




            // The saved scene is read back by its order rather than its id, so the ids used below
            // come from the stored record.
            NewScene.OpenSceneByOrder(intNewSceneOrder);



            if (NewScene.LoadScene())
            {
                // From here on NewSceneID is the id held in the store, and every child row is
                // filed under it.
                NewSceneID = NewScene.SceneID;

                //Duplicate字段信息表
                TextStorage.SceneText SourceText = new TextStorage.SceneText();
                // Text rows of the source scene are read by the source id and each is saved as a
                // new row.
                SourceText.LoadTexts(intCurrentSceneID, true);
                while (SourceText.ReadNext())
                {
                    TextStorage.SceneText NewText = new TextStorage.SceneText();
                    NewText.SetIsNew(true);

                    NewText.Angle = SourceText.Angle;
                    NewText.Color = SourceText.Color;
                    NewText.Content = SourceText.Content;
                    NewText.Direction = SourceText.Direction;
                    NewText.FontBold = SourceText.FontBold;
                    NewText.FontItalic = SourceText.FontItalic;
                    NewText.FontName = SourceText.FontName;
                    NewText.FontSize = SourceText.FontSize;
                    NewText.HasWildcard = SourceText.HasWildcard;
                    NewText.Left = SourceText.Left;
                    NewText.SceneID = NewSceneID;
                    // TextID is copied unchanged, so source and copy rows share text ids and
                    // differ only in SceneID.
                    NewText.TextID = SourceText.TextID;
                    NewText.Top = SourceText.Top;
                    NewText.Save();
                }
                SourceText.CloseReader();


                //Shape字段信息表
                ShapeStorage.ShapeRecord SourceShape = new ShapeStorage.ShapeRecord();
                // Shape rows are copied the same way as texts: same ShapeID, new SceneID.
                SourceShape.LoadShape(intCurrentSceneID);
                while (SourceShape.ReadRecord())
                {
                    ShapeStorage.ShapeRecord NewShape = new ShapeStorage.ShapeRecord();
                    NewShape.SetIsNew(true);

                    NewShape.Angle = SourceShape.Angle;
                    NewShape.Color = SourceShape.Color;
                    NewShape.BorderColor = SourceShape.BorderColor;
                    NewShape.BorderWidth = SourceShape.BorderWidth;
                    NewShape.Height = SourceShape.Height;
                    NewShape.Width = SourceShape.Width;
                    NewShape.ShapeType = SourceShape.ShapeType;
                    NewShape.Left = SourceShape.Left;
                    NewShape.SceneID = NewSceneID;
                    NewShape.ShapeID = SourceShape.ShapeID;
                    NewShape.Top = SourceShape.Top;
                    NewShape.Save();
                }
                SourceShape.CloseReader();


                //DataBlock
                DataBlockStore.SceneDataBlock SourceBlock = new DataBlockStore.SceneDataBlock();
                // Only the block id and its position are copied, so the copy shows the same blocks
                // at the same places.
                SourceBlock.OpenBySceneId(intCurrentSceneID);
                while (SourceBlock.ReadNext())
                {
                    DataBlockStore.SceneDataBlock NewBlock = new DataBlockStore.SceneDataBlock();
                    NewBlock.SetIsNew(true);
                    NewBlock.DataBlockID = SourceBlock.DataBlockID;
                    NewBlock.Left = SourceBlock.Left;
                    NewBlock.SceneID = NewSceneID;
                    NewBlock.Top = SourceBlock.Top;
                    NewBlock.Save();

                }
                SourceBlock.CloseReader();


                DisplayModels.SceneRecord SourceShowScene = new DisplayModels.SceneRecord();
                // Created here, so that a source scene without a show scene leaves a record to
                // query below instead of null.
                DisplayModels.SceneRecord NewShowScene = new DisplayModels.SceneRecord();

                int ShowSceneID = 0;

                // The show scene is looked up by the source scene id. ShowSceneID keeps the
                // source's show-scene id, needed later to read its show texts and shapes; it stays
                // 0 if no show scene is found.
                SourceShowScene.QueryScenesByGameId(intCurrentSceneID);
                if (SourceShowScene.LoadFromReader())
                {
                    ShowSceneID = SourceShowScene.ShowSceneID;

                    NewShowScene = new DisplayModels.SceneRecord();
                    NewShowScene.SetIsNew(true);

                    NewShowScene.SceneID = NewSceneID;

                    // Order and name come from the new scene, not from the source show scene, so
                    // they match the copy.
                    NewShowScene.SceneOrder = NewScene.SceneOrder;
                    NewShowScene.SceneName = NewScene.SceneName;
                    NewShowScene.BackMusicID = SourceShowScene.BackMusicID;
                    NewShowScene.BackMusicLoop = SourceShowScene.BackMusicLoop;
                    NewShowScene.BackColor = SourceShowScene.BackColor;
                    NewShowScene.BackPicture = SourceShowScene.BackPicture;
                    NewShowScene.BackPictureFile = SourceShowScene.BackPictureFile;

                    NewShowScene.SetBackPictureFullPath(SourceShowScene.GetBackPictureFullPath());

                    NewShowScene.NoWinner = SourceShowScene.NoWinner;
                    NewShowScene.ShowAreaLeft = SourceShowScene.ShowAreaLeft;
                    NewShowScene.ShowAreaTop = SourceShowScene.ShowAreaTop;
                    NewShowScene.ShowAreaHeight = SourceShowScene.ShowAreaHeight;
                    NewShowScene.ShowAreaWidth = SourceShowScene.ShowAreaWidth;
                    NewShowScene.ShowSpeed = SourceShowScene.ShowSpeed;

                    NewShowScene.SaveScene();
                }
                SourceShowScene.CloseReader();

                // Re-queried by the new scene id to read back the ShowSceneID the store holds for
                // the saved record; the show texts and shapes are filed under that id.
                NewShowScene.QueryScenesByGameId(NewSceneID);
                if (NewShowScene.LoadFromReader())
                {
                    //复制 ShowText


                    int NewIntShowSceneID = NewShowScene.ShowSceneID;

                    ShowTextStorage.ShowTextElement SourceShowText = new ShowTextStorage.ShowTextElement();
                    // Source show texts are read by the old show-scene id saved above, not by a
                    // scene id.
                    SourceShowText.DoRead(ShowSceneID);
                    while (SourceShowText.Reading())
                    {
                        ShowTextStorage.ShowTextElement NewShowText = new ShowTextStorage.ShowTextElement();
                        NewShowText.SetIsNew(true);

                        NewShowText.Angle = SourceShowText.Angle;
                        NewShowText.Color = SourceShowText.Color;
                        NewShowText.Content = SourceShowText.Content;
                        NewShowText.Direction = SourceShowText.Direction;
                        NewShowText.FontBold = SourceShowText.FontBold;
                        NewShowText.FontItalic = SourceShowText.FontItalic;
                        NewShowText.FontName = SourceShowText.FontName;
                        NewShowText.FontSize = SourceShowText.FontSize;
                        NewShowText.HasWildcard = SourceShowText.HasWildcard;
                        NewShowText.Left = SourceShowText.Left;
                        NewShowText.ShowSceneID = NewIntShowSceneID;
                        // ShowTextID is kept; only the owning show-scene id changes.
                        NewShowText.ShowTextID = SourceShowText.ShowTextID;
                        NewShowText.Top = SourceShowText.Top;
                        NewShowText.Save();
                    }
                    SourceShowText.DoClose();


                    //复制 ShowShape

                    ShowShapeStorage.SceneShapeStore SourceShowShape = new ShowShapeStorage.SceneShapeStore();
                    // Show shapes follow the same rule: ShowShapeID kept, ShowSceneID replaced.
                    SourceShowShape.DoRead(ShowSceneID, true);
                    while (SourceShowShape.MoveNext())
                    {
                        ShowShapeStorage.SceneShapeStore NewShowShape = new ShowShapeStorage.SceneShapeStore();
                        NewShowShape.SetIsNew(true);

                        NewShowShape.Angle = SourceShowShape.Angle;
                        NewShowShape.Color = SourceShowShape.Color;
                        NewShowShape.BorderColor = SourceShowShape.BorderColor;
                        NewShowShape.BorderWidth = SourceShowShape.BorderWidth;
                        NewShowShape.Height = SourceShowShape.Height;
                        NewShowShape.Width = SourceShowShape.Width;
                        NewShowShape.ShapeType = SourceShowShape.ShapeType;
                        NewShowShape.Left = SourceShowShape.Left;
                        NewShowShape.ShowSceneID = NewIntShowSceneID;
                        NewShowShape.ShowShapeID = SourceShowShape.ShowShapeID;
                        NewShowShape.Top = SourceShowShape.Top;
                        NewShowShape.Save();
                    }
                    SourceShowShape.DoClose();


                    //复制Round

                    Display.Settings.Storage.SceneSettingsRepository SourceRound = new Display.Settings.Storage.SceneSettingsRepository();
                    // Round settings are keyed by scene id, not show-scene id, and at most one row
                    // is copied because this is an if, not a loop.
                    SourceRound.QueryById(intCurrentSceneID);
                    if (SourceRound.ReadNextRecord())
                    {
                        Display.Settings.Storage.SceneSettingsRepository NewRound = new Display.Settings.Storage.SceneSettingsRepository();
                        NewRound.SetIsNewRecord(true);


                        NewRound.SceneID = NewSceneID;
                        NewRound.EnableRoundWinnerShow = SourceRound.EnableRoundWinnerShow;
                        NewRound.ShowLeft = SourceRound.ShowLeft;
                        NewRound.ShowTop = SourceRound.ShowTop;
                        NewRound.ShowWidth = SourceRound.ShowWidth;
                        NewRound.ShowHeight = SourceRound.ShowHeight;
                        NewRound.ShowMode = SourceRound.ShowMode;
                        NewRound.AnimationSpeed = SourceRound.AnimationSpeed;
                        NewRound.BlockCount = SourceRound.BlockCount;
                        NewRound.BlockSpacing = SourceRound.BlockSpacing;
                        NewRound.FromColumn = SourceRound.FromColumn;
                        NewRound.ToColumn = SourceRound.ToColumn;
                        NewRound.RowSpacing = SourceRound.RowSpacing;
                        NewRound.ShowColumnHeader = SourceRound.ShowColumnHeader;
                        NewRound.ColumnHeaderColor = SourceRound.ColumnHeaderColor;
                        NewRound.ColumnHeaderFontName = SourceRound.ColumnHeaderFontName;
                        NewRound.ColumnHeaderFontSize = SourceRound.ColumnHeaderFontSize;
                        NewRound.ColumnHeaderFontBold = SourceRound.ColumnHeaderFontBold;
                        NewRound.ColumnHeaderFontItalic = SourceRound.ColumnHeaderFontItalic;
                        NewRound.ColumnDataColor = SourceRound.ColumnDataColor;
                        NewRound.ColumnDataFontName = SourceRound.ColumnDataFontName;
                        NewRound.ColumnDataFontSize = SourceRound.ColumnDataFontSize;
                        NewRound.ColumnDataFontBold = SourceRound.ColumnDataFontBold;
                        NewRound.ColumnDataFontItalic = SourceRound.ColumnDataFontItalic;
                        NewRound.ShowRoundTitle = SourceRound.ShowRoundTitle;
                        NewRound.RoundTitle = SourceRound.RoundTitle;
                        NewRound.RoundTitleColor = SourceRound.RoundTitleColor;
                        NewRound.RoundTitleFontName = SourceRound.RoundTitleFontName;
                        NewRound.RoundTitleFontSize = SourceRound.RoundTitleFontSize;
                        NewRound.RoundTitleFontBold = SourceRound.RoundTitleFontBold;
                        NewRound.RoundTitleFontItalic = SourceRound.RoundTitleFontItalic;


                        NewRound.SaveSettings();
                    }
                    SourceRound.CloseReader();
                    SourceRound = null;



                    //复制 ShowColumn

                    SceneLayout.SceneColumnRepository SourceColumn = new SceneLayout.SceneColumnRepository();
                    // For columns only the order and left position are copied.
                    SourceColumn.OpenSceneReader(intCurrentSceneID);
                    while (SourceColumn.ReadNextRow())
                    {
                        SceneLayout.SceneColumnRepository NewColumn = new SceneLayout.SceneColumnRepository();
                        NewColumn.SetIsNew(true);

                        NewColumn.SceneID = NewSceneID;
                        NewColumn.ColumnOrder = SourceColumn.ColumnOrder;
                        NewColumn.ColumnLeft = SourceColumn.ColumnLeft;
                        NewColumn.SaveScene();
                    }
                    SourceColumn.CloseReader();
                    SourceColumn = null;




                }
                // Closed whether or not the new show scene was found.
                NewShowScene.CloseReader();



                // The show group is reloaded only when the saved scene could be read back.
                LoadShowGroup();

            }
            NewScene.CloseReader();



            // After a successful read-back, NewScene holds the stored name and id. The Tag keeps
            // the id that other handlers unbox to int.
            NavBarItem SceneItem = new NavBarItem();
            SceneItem.Content = NewScene.SceneName;
            SceneItem.Tag = NewScene.SceneID;
            SceneItem.ImageSource = new BitmapImage(new Uri("Image/Scene.ico", UriKind.Relative));

            navGroupScene.Items.Add(SceneItem);
        }


        private void OpenWebsite(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Hands the fixed address to Process.Start.
            Process.Start("http://www.lottery-vendor.example/20190703");
        }


        /// <summary>
        /// Shows the activation dialog and, only when it returns true, reloads the license and
        /// checks it before asking for a restart.
        /// </summary>
        private void ActivateLicense(object e, DevExpress.Xpf.Bars.ItemClickEventArgs o)
        {
            frmActivate r = new frmActivate();
            r.Owner = this;
            bool? s = r.ShowDialog();

            // The dialog result is a bool?, so both false and null skip the check.
            if (s == true)
            {
                App.DoLoadLicense();

                // Both values are read only after the license is reloaded. The check below needs
                // the control code to be at least the data value: 5 and 3 pass, 2 and 3 fail.
                int StatusControlCode = License.Status.GetControlCode();
                int intStatusDataValue = License.Status.GetDataValue();

                // This length check keeps the Substring(26, 1) below in range: any string of 30 or
                // more characters has an index 26. A 29-character string goes straight to the
                // refusal message.
                if (App.ActivationLicense.Length < 30)
                {
                    MessageBox.Show("未获得授权.", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    //判断是本机，并有效
                    if (App.ActivationLicense.Substring(26, 1) == "1" && App.LicenseHardwareID == License.Status.GetHardwareID(true, true, false, false) && StatusControlCode >= intStatusDataValue)
                    {
                        MessageBox.Show("成功获得自本机的有效授权, 请重新启动程序.", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                        // After a successful activation the exit handler is called with null
                        // arguments, as the message asks for a restart.
                        OnExitClick(null, null);
                    }
                    else
                    {
                        MessageBox.Show("未获得授权.", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
        }


        /// <summary>
        /// Builds the path of Doc\AboutUs.html next to the executing assembly and hands it to
        /// Process.Start.
        /// </summary>
        private void OpenInstallFolder(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Location is the assembly's file path. The doc file is resolved beside the executing
            // assembly.
            string DocPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            DocPath += "\\Doc\\AboutUs.html";
            // The empty catch swallows every exception, so a missing file or a failed start shows
            // the user nothing.
            try
            {
                Process.Start(DocPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// e.Cancel is never set, so the window closes whatever ConfirmSaveChanges does.
        /// </summary>
        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ConfirmSaveChanges();
        }


        //0--empty   1--app or template   2--app with error template
        private int GetSceneDataStatus()
        {
            // Counts the WinnerNN tables for numbers 1 up to the value from QueryNextId, then
            // compares that count and the last table's rows with the scene data.
            int EngineStatus = 0;

            Draws.DrawScene Scene = new Draws.DrawScene();

            // The value from QueryNextId is used both as the number of scenes and as the order of
            // the last scene.
            int TotalScene = Scene.QueryNextId();
            int TotalWinners = 0;
            int TotalTables = 0;

            string TableName = "";

            for (int i = 1; i <= TotalScene; i++)
            {
                // The "00" format pads to at least two digits: 1 gives Winner01, 12 gives
                // Winner12, 100 gives Winner100.
                TableName = "Winner" + i.ToString("00");
                if (App.DoTableExist(TableName))
                {
                    TotalTables++;
                }
            }


            // Example: TotalScene 3 with only Winner01 and Winner02 present gives 2 tables, fewer
            // than 3, so status 2. No tables gives 0, and a TotalScene of 0 or less skips the loop
            // and also gives 0.
            if (TotalTables == 0)
            {
                EngineStatus = 0; //empty
            }
            else if (TotalTables < TotalScene)
            {
                EngineStatus = 2; //app with error template
            }
            else
            {
                // Reached only when every table exists. The scene is looked up by order
                // TotalScene; if none loads, TotalWinners stays 0.
                Scene.OpenSceneByOrder(TotalScene);

                if (Scene.LoadScene())
                {
                    TotalWinners = Scene.TotalWinners;
                }
                Scene.CloseReader();

                Database.TableRecord WinnerTable = new Database.TableRecord();
                // TableName still holds the name from the loop's last pass, so this is the table
                // for the highest number, e.g. Winner03 when TotalScene is 3.
                WinnerTable.SetTableName(TableName);
                // The last table counts as complete when its row count reaches the scene's
                // TotalWinners.
                if (WinnerTable.CountRows() >= TotalWinners)
                {
                    EngineStatus = 1;
                }
                else
                {
                    EngineStatus = 2; //error template
                }
            }
            return EngineStatus;
        }

        /// <summary>
        /// Drops every WinnerNN and WinnerShowNN table, 01 through 10001, inside one transaction.
        /// That is 20002 statements. Returns 0 on success and -1 on a SQLite error, in which case
        /// the transaction is rolled back.
        /// </summary>
        private int InitializeSceneTables()
        {
            int intSuccess = -1;

            string SQLString = "";

            string TableName = "";

            // Shown with Show, not ShowDialog, so this method keeps running while the form is
            // visible; it is closed at the end.
            frmLoadingIndicator LoadingForm = new frmLoadingIndicator();
            LoadingForm.Owner = this;
            LoadingForm.SetPrompt("应用程式正在创建数据表,  请耐心等待...");
            LoadingForm.Show();



            SQLiteCommand cmd = new SQLiteCommand(App.Connection);
            // All statements run on the shared App.Connection while this transaction is open.
            SQLiteTransaction transaction = App.Connection.BeginTransaction();

            try
            {
                //Delete 表
                SQLString = "-- 删除相关表" ;
                cmd.CommandText = SQLString;
                cmd.ExecuteNonQuery();

                SQLString = "-- Vacuum はデータベースを再編成して空き容量を減らすSQLコマンド" ;
                cmd.CommandText = SQLString;
                cmd.ExecuteNonQuery();


                // Index 0 to 10000 maps to numbers 1 to 10001 through i + 1. Each pass drops the
                // Winner and WinnerShow tables of one number, and "If Exists" makes a missing
                // table a no-op instead of an error.
                for (int i = 0; i <= 10000; i++)
                {
                    TableName = "Winner" + (i + 1).ToString("00");
                    SQLString = "Drop Table If Exists " + TableName;
                    cmd.CommandText = SQLString;
                    // Each statement is given a 3-second timeout.
                    cmd.CommandTimeout = 3;
                    cmd.ExecuteNonQuery();

                    TableName = "WinnerShow" + (i + 1).ToString("00");
                    SQLString = "Drop Table If Exists " + TableName;
                    cmd.CommandText = SQLString;
                    cmd.CommandTimeout = 3;
                    cmd.ExecuteNonQuery();
                }


                // Set just before Commit, so a SQLiteException thrown by Commit itself reaches the
                // catch and the result goes back to -1.
                intSuccess = 0;
                transaction.Commit();
            }
            catch (SQLiteException ex)
            {
                // Only SQLiteException is caught here; the message includes the exception text.
                MessageBox.Show("初始化程式引擎时发生系统错误: \r\n\r\n" + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                intSuccess = -1;
            }
            // Disposing a transaction that was not committed rolls it back.
            transaction.Dispose();
            cmd.Dispose();

            // The loading form is closed after the transaction and command are disposed, on both
            // the success and the caught-error path.
            LoadingForm.Close();

            return intSuccess;
        }

        /// <summary>
        /// Opened with Show, so the main window stays usable while the samples window is open.
        /// </summary>
        private void ShowSamples(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            frmSamples SamplesForm = new frmSamples();
            SamplesForm.Owner = this;
            SamplesForm.Show();
        }

        /// <summary>
        /// e is not changed, so the selection change goes ahead after ConfirmSaveChanges.
        /// </summary>
        private void OnNavItemSelecting(object sender, DevExpress.Xpf.NavBar.NavBarItemSelectingEventArgs e)
        {
            ConfirmSaveChanges();
        }


        /// <summary>
        /// The new id is the current maximum plus one: with a maximum of 4 the new group gets 5.
        /// The same RuleGroup object serves for the query and the insert, and its reader is closed
        /// before it is flagged as new.
        /// </summary>
        private void AddRuleClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            int intNewRuleGroupID = 0;

            RuleConfig.RuleGroup RuleGroup = new RuleConfig.RuleGroup();
            intNewRuleGroupID = RuleGroup.QueryMaxId();
            RuleGroup.CloseReader();

            intNewRuleGroupID++;

            RuleGroup.SetIsNew(true);
            RuleGroup.RuleGroupID = intNewRuleGroupID;
            RuleGroup.RuleGroupName = "未命名常用规定";
            RuleGroup.Save();

            NavBarItem RuleItem = new NavBarItem();
            RuleItem.Content = "未命名常用规定";
            // The Tag carries the new id, which DeleteRuleClick unboxes to find the group.
            RuleItem.Tag = intNewRuleGroupID;
            RuleItem.ImageSource = new BitmapImage(new Uri("Image/Rule.ico", UriKind.Relative));

            navGroupRule.Items.Add(RuleItem);
        }


        private void DeleteRuleClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Only a Yes answer deletes anything.
            if (MessageBox.Show("确认要删除当前选中的已有规定吗?", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                RuleConfig.RuleGroup RuleGroup = new RuleConfig.RuleGroup();
                int RuleGroupID = (int)navGroupRule.SelectedItem.Tag;

                // The group row is deleted first, then every rule filed under the same group id.
                RuleGroup.DeleteById(RuleGroupID);

                RuleConfig.RuleRepository Rules = new RuleConfig.RuleRepository();
                Rules.DeleteRulesByGroup(RuleGroupID);

                // After the selected item is removed, the first remaining item is selected; if
                // none are left, currentWindow becomes None.
                navGroupRule.Items.Remove(navGroupRule.SelectedItem);

                if (navGroupRule.Items.Count > 0)
                {
                    navGroupRule.SelectedItemIndex = 0;
                }
                else
                {
                    currentWindow = ActiveWindow.None;
                }
            }
        }


        /// <summary>
        /// Same pattern as AddRuleClick: maximum layout id plus one, saved under a default name
        /// that the new nav item also shows.
        /// </summary>
        private void AddPrintTemplateClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            int intNewPrintTemplateID = 0;

            PrintSettings.ReportLayout Layout = new PrintSettings.ReportLayout();
            intNewPrintTemplateID = Layout.QueryMaxId();
            Layout.CloseReader();

            intNewPrintTemplateID++;

            Layout.SetIsNew(true);
            Layout.SetLayoutId(intNewPrintTemplateID);
            Layout.SetLayoutName("未命名打印格式");
            Layout.SaveToDatabase();

            NavBarItem TemplateItem = new NavBarItem();
            TemplateItem.Content = "未命名打印格式";
            TemplateItem.Tag = intNewPrintTemplateID;
            TemplateItem.ImageSource = new BitmapImage(new Uri("Image/PrintPage.ico", UriKind.Relative));

            navGroupPrintTemplate.Items.Add(TemplateItem);
        }


        /// <summary>
        /// After a Yes answer, deletes only the layout row with the selected id, removes its nav
        /// item, and selects the first remaining item or sets currentWindow to None.
        /// </summary>
        private void DeletePrintTemplateClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (MessageBox.Show("确认要删除当前选中的打印格式吗?", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                PrintSettings.ReportLayout Layout = new PrintSettings.ReportLayout();
                int PrintTemplateID = (int)navGroupPrintTemplate.SelectedItem.Tag;

                Layout.DeleteById(PrintTemplateID);

                navGroupPrintTemplate.Items.Remove(navGroupPrintTemplate.SelectedItem);

                if (navGroupPrintTemplate.Items.Count > 0)
                {
                    navGroupPrintTemplate.SelectedItemIndex = 0;
                }
                else
                {
                    currentWindow = ActiveWindow.None;
                }
            }
        }
    }
}
