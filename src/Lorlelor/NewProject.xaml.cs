/*
 * Drives a two-page wizard that creates a new lottery project file as a SQLite database and seeds
 * it with defaults. Next on page 1 reads the customer-plus-house option into lorlelorMode and
 * moves to NewProjectPage2; on page 2 the same button finishes. Finishing runs NewProjectOk, which
 * asks for a file name, replaces any existing file, creates the tables, stores grid layouts and an
 * initial scene, and leaves App.Connection open on the new file. SetDefaultValue and
 * CreateResource then write settings, column records and bundled audio through that connection.
 * CreateGridFormat and SetDefaultValue cast PageFrame.Content to NewProjectPage2, so page 2 must
 * be showing.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Data.SqlTypes;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Draws;
using DisplayModels;
using RollModels;
using ColumnModels;
using Audio;
using SoundModels;
using DataBlockStore;

namespace Lorlelor
{
    /// <summary>
    /// NewProject.xaml の相互作用ロジック
    /// </summary>
    public partial class NewProject : Window
    {
        /// <summary>
        /// Set in cmdNext_Click from page 1's option. CreateGridFormat reads it to decide whether
        /// house columns go into GridFormatHouse, and SetDefaultValue reads it to set UseHouseData.
        /// </summary>
        public int lorlelorMode; // 0 = 顧客情報のみ, 1 = 顧客情報＋棟情報
        public NewProject()
        {
            InitializeComponent();
            ThemeManager.SetThemeName(this, App.Theme); // Xtraテーマを反映する 
        }
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes the caller's ShowDialog return false.
            this.Close();
        }
        private void cmdNext_Click(object sender, RoutedEventArgs e)
        {
            // The button text carries the wizard state: "終了" means page 2 is shown, and
            // cmdPrevious_Click restores "項目選択へ" on returning to page 1.
            if (cmdNext.Content.ToString() == "終了")
            {

                if (NewProjectOk())
                {
                    // These run only after NewProjectOk has reopened App.Connection on the new
                    // file, so the defaults and resources are written into it.
                    SetDefaultValue();
                    CreateResource();
                    // Tells the caller of ShowDialog that a project was created. On failure the
                    // method returns false, and the dialog stays open.
                    this.DialogResult = true;
                    this.Close();
                }
            }
            else
            {
                // This branch runs only while page 1 is shown, so the cast to NewProjectPage1
                // matches the current page.
                if (((NewProjectPage1)PageFrame.Content).optCustomerHouse.IsChecked == true)
                {
                    lorlelorMode = 1;
                }
                else
                {
                    lorlelorMode = 0;
                }
                // After Previous, the journal holds a forward entry for page 2, so GoForward is
                // used instead of adding another navigation entry.
                if (PageFrame.NavigationService.CanGoForward)
                {
                    PageFrame.NavigationService.GoForward();
                }
                else
                {
                    PageFrame.NavigationService.Navigate(new Uri("NewProjectPage2.xaml", UriKind.Relative));
                }
                cmdNext.Content = "終了";
                // Previous is enabled only while page 2 is shown.
                cmdPrevious.IsEnabled = true;
            }
        }
        private void cmdPrevious_Click(object sender, RoutedEventArgs e)
        {
            // Returns from page 2 to page 1, the only back step in the wizard.
            PageFrame.NavigationService.GoBack();
            cmdPrevious.IsEnabled = false;
            cmdNext.Content = "項目選択へ";
        }

        // プロジェクトを新規作成する
        private bool NewProjectOk()
        {
            // Returns false if the dialog is cancelled, the old file can't be deleted, or any
            // creation step throws. It returns true only after every table and the initial scene
            // are written and App.ProjectFile is set.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            string fileName;

            dlg.DefaultExt = ".wyh";                // 既定の拡張子
            dlg.Filter = "抽選プロジェクトファイル (*.wyh)|*.wyh";      // フィルタ
            dlg.AddExtension = true;                // 拡張子自動付加
            dlg.ValidateNames = true;               // ファイル名を検証
            dlg.FileName = "抽選プロジェクト";       // 初期表示のファイル名
            dlg.OverwritePrompt = true;             // 上書き時に警告する
            dlg.Title = "新規抽選プロジェクトファイル名を入力";
            if (dlg.ShowDialog() == false)
            {
                return false;
            }

            fileName = dlg.FileName;

            // 接続を解除してから以下の処理を行う
            try
            {
                // The current connection is closed first so that its file can be deleted if it is
                // the one chosen. Any exception here, including one from a null App.Connection, is
                // ignored.
                if (App.Connection.State == System.Data.ConnectionState.Open)
                {
                    App.Connection.Close();
                }
            }
            catch
            {
            }

            //プロジェクトファイルが存在したら削除する
            FileInfo fInfo = new FileInfo(fileName);
            // OverwritePrompt has already confirmed replacement. Deleting the file means the
            // connection opened below starts from an empty database instead of an existing one.
            if (fInfo.Exists)
            {
                try
                {
                    fInfo.Delete();
                }
                catch (Exception ex)
                {
                    // The delete can fail when the file is still in use, and then no project is
                    // created.
                    MessageBox.Show("プロジェクトファイル「" + fileName + "」を削除できませんでした。次の抽選会プロジェクトと関連付けられている場合は、作成できません。" + Environment.NewLine + "エラーメッセージ：" + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            //プロジェクトファイルを作成する
            try
            {
                // Setting is created on its own command object; every later table reuses the
                // single command built after the connection opens.
                const string createSettingTable = "CREATE TABLE Setting "
                    + "("
                        + "PrimaryKey INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,"
                        + "ItemName TEXT NOT NULL,"
                        + "StringValue TEXT,"
                        + "DateTimeValue BLOB,"
                        + "IntegerValue BLOB,"
                        + "ValueType TEXT NOT NULL,"
                        + "DefaultStringValue TEXT,"
                        + "DefaultDateTimeValue BLOB,"
                        + "DefaultIntegerValue BLOB"
                    + ");";

                // Opening a SQLite connection on a path with no file creates a new database there,
                // and App.Connection now points to it for the rest of the wizard.
                App.Connection = new SQLiteConnection("Data Source=" + fileName);
                App.Connection.Open();
                SQLiteCommand command = new SQLiteCommand(App.Connection);

                //Settingを作る
                string sql = createSettingTable;
                SQLiteCommand settingCommand = new SQLiteCommand(App.Connection);
                settingCommand.CommandText = sql;
                settingCommand.ExecuteNonQuery();

                //・ルールで使用する棟テーブルのレイアウト格納テーブルを作る
                sql = "CREATE TABLE GridFormatHouse"
                    + "("
                        + "HouseFormatID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, "
                        + "ColumnID INTEGER NOT NULL, "
                        + "ColumnOrder INTEGER NOT NULL, "
                        + "ColumnType INTEGER NOT NULL, "
                        + "ColumnName TEXT NOT NULL "
                    + ");";
                // The three GridFormat tables share one layout. In this dialog only
                // GridFormatHouse receives rows, in CreateGridFormat.
                command.CommandText = sql;
                command.ExecuteNonQuery();

                //・ルールで使用する落選テーブルのレイアウト格納テーブルを作る
                sql  = "CREATE TABLE GridFormatRakusen"
                    + "("
                        + "RakusenFormatID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, "
                        + "ColumnID INTEGER NOT NULL, "
                        + "ColumnOrder INTEGER NOT NULL, "
                        + "ColumnType INTEGER NOT NULL, "
                        + "ColumnName TEXT NOT NULL "
                    + ");";
                command.CommandText = sql;
                command.ExecuteNonQuery();

                //・ルールで使用する進行テーブルのレイアウト格納テーブルを作る
                sql = "CREATE TABLE GridFormatShinko"
                    + "("
                        + "ShinkoFormatID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, "
                        + "ColumnID INTEGER NOT NULL, "
                        + "ColumnOrder INTEGER NOT NULL, "
                        + "ColumnType INTEGER NOT NULL, "
                        + "ColumnName TEXT NOT NULL "
                    + ");";
                command.CommandText = sql;
                command.ExecuteNonQuery();

                //シーン管理テーブルを作る
                sql = "CREATE TABLE Scene "
                    + "(SceneID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,"
                    + "SceneName TEXT NOT NULL UNIQUE,"
                    + "SceneOrder INTEGER,"
                    + "RollSoundID INTEGER,"
                    + "RollSoundLoop INTEGER,"
                    + "DrawSoundID INTEGER,"
                    + "DrawSoundLoop INTEGER,"
                    + "BackMusicLoop INTEGER"
                    + ")";

                // The Scene table holds the scene that is seeded further down.
                command.CommandText = sql;
                command.ExecuteNonQuery();

                sql = "CREATE TABLE RenkeiFunou"
                 + "("
                     + "SessionID TEXT, "
                     + "SchemeName TEXT, "
                     + "PostDateTime TEXT, "
                     + "DrawingMode INTEGER, "
                     + "DrawingRank INTEGER, "
                     + "DrawingDate TEXT, "
                     + "DrawingNo INTEGER, "
                     + "Kumiai TEXT, "
                     + "FutoName TEXT, "
                     + "Lorlelor1 TEXT, "
                     + "Lorlelor2 TEXT, "
                     + "Lorlelor3 TEXT, "
                     + "DrawingResult INTEGER, "
                     + "BusinessNo INTEGER, "
                     + "Speed INTEGER, "
                     + "DrawTotal INTEGER, "
                     + "Memo TEXT "
                 + ")";
                // RenkeiFunou, RenkeiKekka, UnyouForm and UnyouKekka are created empty; nothing in
                // this dialog inserts rows into them.
                command.CommandText = sql;
                command.ExecuteNonQuery();

                sql = "CREATE TABLE RenkeiKekka "
                    + "("
                        + "SessionID TEXT, "
                        + "PostDateTime TEXT, "
                        + "Lorlelor TEXT, "
                        + "TotalWinners INTEGER, "
                        + "Kumiai TEXT, "
                        + "FutoName TEXT, "
                        + "SchemeName TEXT, "
                        + "DateTimeStart TEXT, "
                        + "DateTimeEnd TEXT, "
                        + "Memo TEXT "
                    + ")";
                command.CommandText = sql;
                command.ExecuteNonQuery();

                sql = "CREATE TABLE UnyouForm"
                    + "("
                        + "ProjectName TEXT, "
                        + "StaffName TEXT, "
                        + "PostalCode TEXT, "
                        + "Address1 TEXT, "
                        + "Address2 TEXT, "
                        + "Tel TEXT, "
                        + "Fax TEXT, "
                        + "Mail TEXT, "
                        + "Logo BLOB, "
                        + "Procedure TEXT, "
                        + "LogIsActive INTEGER, "
                        + "ProcedureIsActive INTEGER "
                    + ");";
                command.CommandText = sql;
                command.ExecuteNonQuery();

                sql = "CREATE TABLE UnyouKekka"
                    + "("
                        + "DrawingOrder INTEGER, "
                        + "DrawingDateTime TEXT, "
                        + "DrawingMode INTEGER, "
                        + "DrawingName TEXT, "
                        + "Lorlelor TEXT, "
                        + "TotalWinners INTEGER);";
                command.CommandText = sql;
                command.ExecuteNonQuery();

                // Reads page 2's grids and writes their layout rows before the initial scene is
                // seeded.
                CreateGridFormat();

                // 初期シーンを作成する
                DrawScene drawScene = new DrawScene();
                // SceneID is QueryCount() + 1, so a count of 0 gives ID 1. The same value is
                // reused for the display record below so both records describe one scene.
                int sceneCount = 0;
                drawScene.SetIsNewRecord(true);
                sceneCount = drawScene.QueryCount();
                drawScene.SceneID = sceneCount + 1;
                drawScene.SceneName = "シーン1";
                drawScene.SceneOrder = 1;
                drawScene.RollSoundID = 0;
                drawScene.RollSoundLoop = true;
                drawScene.DrawSoundID = 0;
                drawScene.DrawSoundLoop = false;
                drawScene.BackMusicLoop = true;
                drawScene.TotalWinners = 1;
                drawScene.DrawQuantity = 1;
                drawScene.BackColor = "#FF000000";
                drawScene.SaveScene();

                // 初期シーンの表示設定を作成する
                SceneRecord sceneRecord = new SceneRecord();
                // The display record repeats the scene's ID, name, order, loop flag and colour,
                // then adds the show area and speed.
                sceneRecord.SetIsNew(true);
                sceneRecord.SceneID = sceneCount + 1;
                sceneRecord.SceneName = "シーン1";
                sceneRecord.SceneOrder = 1;
                sceneRecord.BackMusicLoop = true;
                sceneRecord.BackColor = "#FF000000";
                sceneRecord.ShowAreaLeft = 0;
                sceneRecord.ShowAreaTop = 0;
                sceneRecord.ShowAreaHeight = 768;
                sceneRecord.ShowAreaWidth = 0;
                sceneRecord.ShowSpeed = 50;
                sceneRecord.SaveScene();

                // After this the connection stays open on the new file for SetDefaultValue and
                // CreateResource, which cmdNext_Click calls next.
                App.Connection.Close();
                App.Connection.Open();
                // ProjectFile is set only after every creation step has succeeded.
                App.ProjectFile = fileName;
            }
            catch(Exception ex)
            {
                // Any failure while creating the tables or the scene ends up here and returns
                // false, so cmdNext_Click skips the remaining finish steps.
                MessageBox.Show("抽選会プロジェクトを新規作成できませんでした。エラーメッセージ：" + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            ((MainWindow)this.Owner).Title = App.Title + " -- " + fileName + " --";

            return true;
        }

        // 棟用データグリッドの表示レイアウトを保存する
        private void CreateGridFormat()
        {
            // All columns go into one multi-row INSERT, with each header bound as a parameter.
            // With two columns, values becomes ", (0, 0, 0, @ColumnName0), (1, 1, 0,
            // @ColumnName1)", and Substring(2) removes the leading ", ". That needs at least one
            // column.
            NewProjectPage2 newProjectPage2 = (NewProjectPage2)this.PageFrame.Content;
            int columnNum = newProjectPage2.gridCustomer.Columns.Count;
            string values = "";
            SQLiteCommand command = new SQLiteCommand(App.Connection);
            for (int idxNum = 0; idxNum < columnNum; idxNum++)
            {
                // One row per column: (ID, order, type 0 = customer, name); the name is a parameter.
                values = values + ", (" + idxNum.ToString() + ", " + idxNum.ToString() + ", 0, @ColumnName" + idxNum.ToString() + ")";
                // The header text is passed through a parameter, not placed in the SQL string.
                command.Parameters.AddWithValue("@ColumnName" + idxNum.ToString(), newProjectPage2.gridCustomer.Columns[idxNum].Header.ToString());
            }
            string sql = "INSERT INTO GridFormatHouse (ColumnID, ColumnOrder, ColumnType, ColumnName) VALUES "
                + values.Substring(2) + ";";

            command.CommandText = sql;
            command.ExecuteNonQuery();

            // House layout rows are added only in mode 1. They go into the same table as the
            // customer rows, told apart by ColumnType 1, and their IDs and order restart at 0.
            if (lorlelorMode == 1)
            {
                columnNum = newProjectPage2.gridHouse.Columns.Count;
                values = "";
                // The command and the @ColumnName0… names are reused, so the customer parameters
                // must be cleared before the house ones are added.
                command.Parameters.Clear();
                for (int idxNum = 0; idxNum < columnNum; idxNum++)
                {
                    // The same rows for the house columns, with type 1 = house.
                    values = values + ", (" + idxNum.ToString() + ", " + idxNum.ToString() + ", 1, @ColumnName" + idxNum.ToString() + ")";
                    command.Parameters.AddWithValue("@ColumnName" + idxNum.ToString(), newProjectPage2.gridHouse.Columns[idxNum].Header.ToString());
                }
                sql = "INSERT INTO GridFormatHouse (ColumnID, ColumnOrder, ColumnType, ColumnName) VALUES "
                   + values.Substring(2) + ";";

                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        // プロジェクトデータベースにデフォルト値を投入する
        private void SetDefaultValue()
        {
            // Also reads page 2's grids, so it must run while that page is shown, as it does from
            // cmdNext_Click.
            NewProjectPage2 newProjectPage2 = (NewProjectPage2)this.PageFrame.Content;
            SettingsRecord setDefaultProject = new SettingsRecord();
            setDefaultProject.SetIsNew(true);
            setDefaultProject.Password = "";
            // Defaults are a 1366×768 back area at 0,0, roll speed 50, windowed mode, no password,
            // key column indexes of -1 and no duplicate removal.
            setDefaultProject.BackWidth = 1366;
            setDefaultProject.BackHeight = 768;
            setDefaultProject.BackLeft = 0;
            setDefaultProject.BackTop = 0;
            setDefaultProject.RollSpeed = 50;
            setDefaultProject.FullScreen = false;

            if (this.lorlelorMode == 1)
            {
                setDefaultProject.UseHouseData = true;
                // App.UseHouseData is set together with the stored setting, so the running app
                // agrees with the new file.
                App.UseHouseData = true;
            }
            else
            {
                setDefaultProject.UseHouseData = false;
                App.UseHouseData = false;
            }
            setDefaultProject.CustomerKeyColumnIndex = -1;
            setDefaultProject.HouseKeyColumnIndex = -1;
            setDefaultProject.RemoveDuplicateCustomer = false;
            setDefaultProject.RemoveDuplicateHouse = false;
            setDefaultProject.SaveSettings();

            // 顧客表示フィールドに初期値をセットする
            int columnNum = newProjectPage2.gridCustomer.Columns.Count;
            // Column IDs are 1-based and continue across both grids, while ColumnOrder restarts at
            // 1 for each type. With 3 customer and 2 house columns, the customer IDs are 1–3 and
            // the house IDs are 4–5, each with orders 1–2.
            int columnID = 1;
            for(int idxNum = 0;idxNum < columnNum; idxNum++)
            {
                ColumnInfo setDefaultCustomerColumn = new ColumnInfo();
                // The record is marked as new, so Save inserts it.
                setDefaultCustomerColumn.SetIsNew(true);
                setDefaultCustomerColumn.ColumnID = columnID++;
                setDefaultCustomerColumn.ColumnOrder = idxNum + 1;
                setDefaultCustomerColumn.ColumnType = (int)CustomerHouseColumn.Customer;
                GridColumn gridColumn = newProjectPage2.gridCustomer.Columns.ElementAtOrDefault(idxNum);
                // A null header would throw here and abort the remaining defaults.
                setDefaultCustomerColumn.ColumnName = gridColumn.Header.ToString();
                setDefaultCustomerColumn.Save();
            }
            // 棟表示フィールドに初期値をセットする
            columnNum = newProjectPage2.gridHouse.Columns.Count;
            // House IDs start right after the last customer ID, so the two sets never overlap.
            columnID = newProjectPage2.gridCustomer.Columns.Count + 1;
            // House columns are always written here, whatever lorlelorMode is.
            for (int idxNum = 0; idxNum < columnNum; idxNum++)
            {
                ColumnInfo setDefaultHouseColumn = new ColumnInfo();
                setDefaultHouseColumn.SetIsNew(true);
                setDefaultHouseColumn.ColumnID = columnID++;
                setDefaultHouseColumn.ColumnOrder = idxNum + 1;
                setDefaultHouseColumn.ColumnType = (int)CustomerHouseColumn.House;
                GridColumn gridColumn = newProjectPage2.gridHouse.Columns.ElementAtOrDefault(idxNum);
                setDefaultHouseColumn.ColumnName = gridColumn.Header.ToString();
                setDefaultHouseColumn.Save();
            }
        }

        // 標準リソースを作成する。
        private void CreateResource()
        {
            // 指定されたオブジェクトが定義されたアセンブリの完全パス＆ファイル名を取得します
            string exePath = Assembly.GetExecutingAssembly().Location;
            // ファイル名のないパス名を取得する
            exePath = System.IO.Path.GetDirectoryName(exePath);
            // パス名の最後にスラッシュがついていれば何もしないが、なければスラッシュをつける
            if (exePath.Substring(exePath.Length - 1) != "\\")
            {
                exePath = exePath + "\\";
            }
            
            // BGM_OPENING.mp3
            string filePath = exePath + "BGM_OPENING.mp3";
            // Each bundled file is registered only if it exists. A missing file is skipped without
            // a message, and the project is still created.
            if (System.IO.File.Exists(filePath))
            {
                MusicRecord setDefaultMusic = new MusicRecord();
                setDefaultMusic.IsNew = true;
                setDefaultMusic.SourcePath = filePath;
                setDefaultMusic.MusicFileName = "BGM_OPENING.mp3";
                setDefaultMusic.SaveMusic();
            }
            // 抽選開始 && 抽選終了
            filePath = exePath + "SE_DRAW_START_AND_DRAW_END.wav";
            // The start/end effect and the drum roll are stored as sound records, while the
            // opening BGM above is a music record.
            if (System.IO.File.Exists(filePath))
            {
                SoundRecord setDefaultSound = new SoundRecord();
                setDefaultSound.SetIsNew(true);
                setDefaultSound.SetSourcePath(filePath);
                setDefaultSound.SoundFileName = "SE_DRAW_START_AND_DRAW_END.wav";
                setDefaultSound.Save();
            }
            // ドラムロール
            filePath = exePath + "SE_DRUM_ROLL.wav";
            if (System.IO.File.Exists(filePath))
            {
                SoundRecord setDefaultSound = new SoundRecord();
                setDefaultSound.SetIsNew(true);
                setDefaultSound.SetSourcePath(filePath);
                setDefaultSound.SoundFileName = "SE_DRUM_ROLL.wav";
                setDefaultSound.Save();
            }
        }
    }
}
