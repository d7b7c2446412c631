/*
 * Runs the live prize-draw screen for an ordered series of scenes. Window_Loaded creates the roll
 * timer, picks the first scene or the resume point, and loads it; DoLoadScene then reads the
 * scene's sounds, layout blocks and the candidate winner table dtWinners. Pressing Return reloads
 * the display pool dtDraw, draws the static layer and starts rollTimer, whose ticks repaint
 * cycling names. Space sets StopDrawing, so the next tick paints the real rows from dtWinners and
 * DoFinishRound saves them to per-scene SQLite tables. Counters such as InnerDrawStart,
 * RoundDrawCount and HouseDrawIndex are shared by the rounds, printing, absence replacement and
 * pipeline copying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Media;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Printing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Grid;
using System.Windows.Controls;
using DataBlockStore;

namespace Lorlelor
{
	public partial class frmLorlelor : Window
	{
        /// <summary>
        /// Parameterless delegate that wraps DoFinishRound so it can be passed to Dispatcher.Invoke
        /// with a chosen priority.
        /// </summary>
        public delegate void Process();

        /// <summary>
        /// House rows used when App.UseHouseData is set. Null means DoGetDrawData must fetch them
        /// again. DrawScene reads them at HouseDrawIndex, DoSaveWinners at InnerDrawStart + i, and
        /// DoRemoveAbsenceWinner reorders them in place.
        /// </summary>
        private DataTable dtHouse = new DataTable();
		
        #region "定义全局变量"
		
        /// <summary>
        /// Static routed commands for the toolbar. The CanExecute handlers below enable them from
        /// NewID, SceneComplete, InnerDrawStart and CurrentScene.
        /// </summary>
        public static RoutedCommand NextSceneCmd = new RoutedCommand();
        public static RoutedCommand ShowOnceCmd = new RoutedCommand();
        public static RoutedCommand ShowSceneCmd = new RoutedCommand();
        public static RoutedCommand ShowAllCmd = new RoutedCommand();
        public static RoutedCommand PrintCmd = new RoutedCommand();
        public static RoutedCommand AbsenceCmd = new RoutedCommand();
        public static RoutedCommand PipelineCmd = new RoutedCommand();

        /// <summary>
        /// Created in Window_Loaded on this window's dispatcher, so every Tick runs on the UI
        /// thread and may touch the visuals directly.
        /// </summary>
        private DispatcherTimer rollTimer;

        /// <summary>
        /// Static, so it is shared by every instance of the window. DoGetSceneDataBlocks fills it
        /// in read order. Its Count times DataRows is the number of rows shown in one round.
        /// </summary>
        public static List<SceneBlockData> BlockList = new List<SceneBlockData>();
        public static List<DataBlockColumnData> BlockColumnList = new List<DataBlockColumnData>();

        /// <summary>
        /// Holds the frozen background (picture or colour, shapes and fixed texts) built by
        /// DrawBackGround.
        /// </summary>
        private DrawingVisual drawBackVisual = new DrawingVisual();
        /// <summary>
        /// Holds the background plus the per-round static layer built by DrawScene. ShowWinner and
        /// ShowDrawnWinners draw names on top of this drawing.
        /// </summary>
        private DrawingVisual drawLinesVisual = new DrawingVisual();
        private DrawingVisual drawHeaderVisual = new DrawingVisual();

        /// <summary>
        /// 1-based scene order. It is appended to App.Table_Scene and App.Table_Winner to name the
        /// tables that store this scene's winners and headers.
        /// </summary>
        private int CurrentScene = 0;
        /// <summary>
        /// Database id of the loaded scene, as opposed to its order. Readers that open a scene by
        /// id, such as the one in the Return handler, use this value.
        /// </summary>
        private int SceneID = 0;
        private string strSceneName = "";
        /// <summary>
        /// Set by DoSaveWinners once InnerDrawStart reaches TotalWinners, and cleared by
        /// DoLoadScene and DoRemoveAbsenceWinner. While it is set, Return does not start a roll and
        /// the absence command is enabled.
        /// </summary>
        private bool SceneComplete = false;
        private int TotalWinners = 0;

        /// <summary>
        /// Size and 1-based start of the round saved last. DoPrint uses them to fill the header and
        /// footer wildcards.
        /// </summary>
        private int LastDrawCount = 0;
        private int LastDrawFrom = 0;
        /// <summary>
        /// Cursor into dtDraw for the rolling display. ShowWinner advances it once per painted row
        /// and wraps it at the end of the pool.
        /// </summary>
        private int InnerDrawIndex = 0;
        /// <summary>
        /// Number of winners already saved for this scene. It is also the dtWinners index of the
        /// next winner to show or save.
        /// </summary>
        private int InnerDrawStart = 0;
        /// <summary>
        /// Next dtHouse row for DrawScene to print. It carries over between rounds, so each round
        /// shows the following houses.
        /// </summary>
        private int HouseDrawIndex = 0;
        /// <summary>
        /// Index of the next dtWinners row for ShowDrawnWinners. DoRemoveAbsenceWinner moves it
        /// back by the number of removed rows.
        /// </summary>
        private int ShowIndex = 0;

        /// <summary>
        /// Set by Space while rolling; the next timer tick reads it and ends the roll.
        /// </summary>
        private bool StopDrawing = false;
        /// <summary>
        /// Master enable flag. DoLoadScene sets it only when the scene has a customer group. An
        /// empty pool, missing layout objects or a failed licence check clear it, and the key
        /// handler and most CanExecute handlers do nothing while it is false.
        /// </summary>
        private bool NewID = false;

        private DataTable dtWinners = new DataTable();
        private DataTable dtDraw = new DataTable();

        /// <summary>
        /// True from the moment Return starts rollTimer until the tick that stops it. Space acts
        /// only while it is true, and Return and next-scene act only while it is false.
        /// </summary>
        private bool AllowDrawing = false;

        /// <summary>
        /// Rows per block and the vertical gap between rows, both read from the first data block. A
        /// row's y offset is Top + HeaderHeight + (i + 1) * DataRowInterval + i * rowHeight. For
        /// example, a header of 30, a gap of 10 and rows of 20 put row i = 2 at 30 + 30 + 40 = 100
        /// below the block top.
        /// </summary>
        private int DataRows = 0;
        private int DataRowInterval = 0;

        /// <summary>
        /// Serial-number column settings from the first data block. StartSerial is added to the
        /// zero-based winner position to give the printed number.
        /// </summary>
        private bool ShowSerial = false;
        private bool SerialCenterHorizontal = false;
        private int StartSerial = 1;
        private string SerialHeader = "";
        private double SerialColumnLeft = 0;

        private string ColumnHeaderFontName = "";
        private double ColumnHeaderFontSize = 0;
        private bool ColumnHeaderFontBold = false;
        private bool ColumnHeaderFontItalic = false;
        private string ColumnDataFontName = "";
        private double ColumnDataFontSize = 0;
        private bool ColumnDataFontBold = false;
        private bool ColumnDataFontItalic = false;

        /// <summary>
        /// Height of the last header text measured in DrawScene. All data rows are offset by it.
        /// HeaderWidth is the serial header's width, which is used to centre serial numbers.
        /// </summary>
        private double HeaderHeight = 0;
        private double HeaderWidth = 0;

        int SerialFormatIndex = 0;
        SolidColorBrush SerialHeaderColor;
        SolidColorBrush SerialDataColor;

        /// <summary>
        /// Set by the caller before the window loads. The roll interval is 100 - mintRollSpeed
        /// milliseconds.
        /// </summary>
        public int mintRollSpeed = 0;

        /// <summary>
        /// Column layouts of the last block processed by DrawScene. The customer list drives the
        /// names painted and saved, and the house list drives the house fields.
        /// </summary>
        List<CustomerColumn> CustomerColumnList = new List<CustomerColumn>();
        List<HouseColumn> HouseColumnList = new List<HouseColumn>();

        /// <summary>
        /// Fixed culture that every FormattedText on the canvas is built with.
        /// </summary>
        CultureInfo ci = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// True once DoRemoveAbsenceWinner has reordered dtHouse. DoGetDrawData then keeps the
        /// reordered table instead of fetching it again. Cleared on scene load and on scene
        /// completion.
        /// </summary>
        private bool blnDrawCached = false;

        /// <summary>
        /// soundPlayer plays the roll and stop effects from temp files. bgPlayer plays the scene's
        /// background music and is paused while show dialogs are open.
        /// </summary>
        public SoundPlayer soundPlayer = new SoundPlayer();
        MediaPlayer bgPlayer = new MediaPlayer();

        /// <summary>
        /// Loop flags for background music, the stop sound and the roll sound, copied from the
        /// scene in DoLoadScene.
        /// </summary>
        private bool bgIsLoop = false;
        private bool drawLoop = false;
        private bool drawingLoop = false;

        /// <summary>
        /// Temp-file paths of the stop and roll sounds. An empty path means no sound is played for
        /// that step.
        /// </summary>
        private string drawMusic = "";
        private string drawingMusic = "";

        /// <summary>
        /// Set by the caller before Window_Loaded to resume saved progress. DoLoadScene clears it,
        /// so only the first scene loaded uses continue mode.
        /// </summary>
        public bool mblnContinue = false;
        /// <summary>
        /// One bool per dtWinners row. On resume, the first InnerDrawStart entries are set to true.
        /// </summary>
        private ArrayList DrawFlagList = new ArrayList();
         
        /// <summary>
        /// Number of winners drawn in one Return/Space round. It starts at DataRows *
        /// BlockList.Count and is capped to the winners still left in the scene.
        /// </summary>
        int RoundDrawCount = 0;
        int PrintTemplateID = 0;

        /// <summary>
        /// Print header, footer and page-number settings. DoPrint copies them from the layout
        /// record, and the *_Initialized handlers apply them to the page templates.
        /// </summary>
        bool NewPageHeaderFooter = false;
        string HeaderText = "";
        string HeaderFontName = "";
        double HeaderFontSize = 0;
        bool HeaderFontBold = false;
        bool HeaderFontItalic = false;
        int HeaderAlign;
        bool ShowFooter = false;
        string FooterText = "";
        string FooterFontName = "";
        double FooterFontSize = 0;
        bool FooterFontBold = false;
        bool FooterFontItalic = false;
        int FooterAlign;
        bool ShowPageNumber = false;
        int PageNumberFormat = 0;
        string PageNumberFontName = "";
        double PageNumberFontSize = 0;
        bool PageNumberFontBold = false;
        bool PageNumberFontItalic = false;
        int PageNumberAlign;

        /// <summary>
        /// Source object for the bindings in the print style setters. DoPrint updates its values on
        /// each print.
        /// </summary>
        MyDataBinding binding = new MyDataBinding();

        #endregion

        /// <summary>
        /// Disabling the input method on the window makes Space and Return arrive in PreviewKeyDown
        /// as plain keys instead of being taken by an input method editor.
        /// </summary>
        public frmLorlelor()
        {
            InitializeComponent();
            InputMethod.SetIsInputMethodEnabled(this, false);
        }

        #region Toolbar command events

		/// <summary>
		/// Event cmdNext_CanExecute
		/// </summary>
		private void cmdNext_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
			// Moving to the next scene needs a usable loaded scene.
			e.CanExecute = NewID;
        }

		/// <summary>
		/// Event cmdShowOnce_CanExecute
		/// </summary>
		private void cmdShowOnce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
			// Showing the last round needs a usable scene and a grid with at least one row.
			// DoSaveWinners fills the grid after each round.
			if (!NewID)
			{
			    e.CanExecute = false;
			    return;
			}
			
			// The cast expects ItemsSource to hold a DataTable or null. Any other type would throw
			// InvalidCastException.
			DataTable dt = (DataTable)gridData.ItemsSource;
			if (dt == null)
			{
			    e.CanExecute = false;
			    return;
			}
			
			if (dt.Rows.Count==0)
			{
			    e.CanExecute = false;
			    return;
			}
			
			e.CanExecute = true;
        }

		/// <summary>
		/// Event cmdPrint_CanExecute
		/// </summary>
		private void cmdPrint_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Printing needs at least one winner saved in the current scene.
            e.CanExecute = (InnerDrawStart > 0 && NewID);
        }

		/// <summary>
		/// Event cmdPipline_CanExecute
		/// </summary>
		private void cmdPipline_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The pipeline may run after any saved winner in this scene, or from scene 2 onward,
            // because earlier scenes already have saved results.
            e.CanExecute = (InnerDrawStart > 0 && NewID) || CurrentScene > 1;
        }

		/// <summary>
		/// Event cmdAbsence_CanExecute
		/// </summary>
		private void cmdAbsence_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Absentee replacement is offered only after every winner of the scene has been saved.
            e.CanExecute = SceneComplete && NewID;
        }

		/// <summary>
		/// Event cmdShowScene_CanExecute
		/// </summary>
		private void cmdShowScene_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
			if (!NewID)
			{
			    e.CanExecute = false;
			    return;
			}
			
			DataTable dt = (DataTable)gridData.ItemsSource;
			if (dt == null)
			{
			    e.CanExecute = false;
			    return;
			}
			
			if (dt.Rows.Count == 0)
			{
			    e.CanExecute = false;
			    return;
			}
			
			e.CanExecute = true;
        }

		/// <summary>
		/// Event cmdShowAll_CanExecute
		/// </summary>
		private void cmdShowAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlike the other show commands, this one does not check NewID. Any saved progress in
            // this or an earlier scene enables it.
            e.CanExecute = (InnerDrawStart > 0 || CurrentScene > 1);
        }			

        #endregion

		/// <summary>
		/// Event Window_PreviewKeyDown
		/// </summary>
		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
			
			// All keys are ignored while NewID is false, for example after a failed licence check.
			if (!NewID)
			    return;
			
			// Space does not stop the timer itself. It only sets StopDrawing, and the next tick
			// stops the timer and shows the real winners. The roll sound is switched to the stop
			// sound here.
			if (e.Key == System.Windows.Input.Key.Space && AllowDrawing)
			{
			    //space stop drawing 
			    StopDrawing = true;
			
			    // The roll sound is stopped first so it does not keep looping when no stop sound
			    // is configured.
			    soundPlayer.Stop();
			    if (drawMusic.Length > 0)
			    {
			        soundPlayer.SoundLocation = drawMusic;
			        soundPlayer.Load();
			        if (drawLoop)
			            soundPlayer.PlayLooping();
			        else
			            soundPlayer.Play();
			    }
			
			    return;
			}
			
			// Return starts a roll only when no roll is running and the scene is not already
			// complete (SceneComplete). Data is reloaded each time so InnerDrawIndex restarts at the start
			// of the pool.
			if (e.Key == System.Windows.Input.Key.Return && !AllowDrawing && !SceneComplete)
			{
			    Draws.DrawScene scene = new Draws.DrawScene();
			    // The scene is reopened by id to get its house and customer group ids for
			    // DoGetDrawData.
			    scene.OpenSceneById(SceneID);
			    if (scene.LoadScene())
			    {
			        DoGetDrawData(scene.HouseGroupID, scene.CustomerGroupID);
			        // An empty pool aborts the round and clears NewID, which disables the draw
			        // keys until another scene is loaded.
			        if (dtDraw.Rows.Count == 0)
			        {
			            NewID = false;
			            MessageBox.Show("围可能是空的，检查人员组人员的性别是否满足围的性别条件！", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
			            return;
			        }
			        InnerDrawIndex = 0;
			    }
			    scene.CloseReader();
			
			    // DrawScene also rebuilds BlockList-based column lists, so the two checks below
			    // must come after it.
			    DrawScene();
			    if (BlockList.Count == 0)
			    {
			        NewID = false;
			        MessageBox.Show("场景的页面设计中没有区域对象！", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
			        return;
			    }
			    if (CustomerColumnList.Count + HouseColumnList.Count == 0)
			    {
			        NewID = false;
			        MessageBox.Show("场景的页面设计中没有数据对象！", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
			        return;
			    }
			    // Cleared before the timer starts so that the first tick rolls instead of stopping
			    // at once.
			    StopDrawing = false;
			    // Start rolling
			    rollTimer.Start();
			    AllowDrawing = true;
			
			    // Play music
			    if (drawingMusic.Length > 0)
			    {
			        soundPlayer.SoundLocation = drawingMusic;
			        soundPlayer.Load();
			        if (drawingLoop)
			            soundPlayer.PlayLooping();
			        else
			            soundPlayer.Play();
			    }
			}
        }

		/// <summary>
		/// Event rollTimer_Tick
		/// </summary>
		private void rollTimer_Tick(object sender, EventArgs e)
        {
			// The space key sets StopDrawing. The next tick stops the timer, shows the real
			// winners and then saves them at Background priority, so the stopped frame is rendered
			// first.
			if (!StopDrawing)
			{
			    // While the roll runs, each tick paints one new frame of cycling names from the
			    // pool. Nothing is saved.
			    ShowWinner();
			}
			else
			{
			    // AllowDrawing is cleared first so a repeated Space no longer acts and Return can
			    // start the next round.
			    AllowDrawing = false;
			    rollTimer.Stop();
			    ShowDrawnWinners();
			
			    Process finishRound = new Process(DoFinishRound);
			    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, finishRound);
			}
        }

        /// <summary>
        /// Method DoFinishRound
        /// </summary>
        private void DoFinishRound()
        {
			// Saving comes first, so InnerDrawStart and the saved tables are already up to date
			// when the round-winner panel is rebuilt with RefreshData set.
			DoSaveWinners();
			subDrawRoundWinner();
        }

        /// <summary>
        /// Method DoLoadScene
        /// </summary>
        private bool DoLoadScene(int _SceneOrder)
        {
			// Loads the scene with the given order. It returns false, leaving CurrentScene
			// unchanged, when no such scene exists or the scene has no customer group. On success
			// it sets the scene fields, sounds, layout, dtWinners, DrawFlagList and
			// RoundDrawCount.
			int RuleGroupID = 0;
			int CustomerGroupID = 0;
			
			DrawFlagList.Clear();
			
			// Any round-winner panel from the previous scene is removed and unregistered, so
			// subDrawRoundWinner builds a new one for this scene.
			object cv = this.cvLorlelor.FindName("cvRoundWinner");
			ucRoundWinner roundWinner = null;
			
			if (cv is ucRoundWinner)
			{
			    roundWinner = cv as ucRoundWinner;
			    cvLorlelor.UnregisterName("cvRoundWinner");
			    cvLorlelor.Children.Remove(roundWinner);
			}
			
			// Clearing dtHouse and blnDrawCached makes DoGetDrawData fetch the house data
			// again for the new scene; a reordering cached for the previous scene is dropped.
			dtHouse = null;
			blnDrawCached = false;
			Draws.DrawScene scene = new Draws.DrawScene();
			scene.OpenSceneByOrder(_SceneOrder);
			
			// On failure the reader is closed and false is returned before any shared state
			// changes, which is how DoNextScene detects the last scene.
			if (scene.LoadScene())
			{
			    CurrentScene = _SceneOrder;
			    SceneID = scene.SceneID;
			    TotalWinners = scene.TotalWinners;
			    strSceneName = scene.SceneName;
			    CustomerGroupID = scene.CustomerGroupID;
			    RuleGroupID = scene.RuleGroupID;
			    PrintTemplateID = scene.GetPrintTemplateID();
			    SceneComplete = false;
			
			    // In continue mode InnerDrawStart keeps the saved count found by
			    // DoFindResumeScene.
			    if (!mblnContinue)
			        InnerDrawStart = 0;
			
			    int intBackID = scene.BackMusicID;
			    int intDrawID = scene.DrawSoundID;
			    int intRollID = scene.RollSoundID;
			
			    bgIsLoop = scene.BackMusicLoop;
			    drawLoop = scene.DrawSoundLoop;
			    drawingLoop = scene.RollSoundLoop;
			
			    #region "抽奖音乐"
			    // Each sound id is turned into a temp file path. A missing record gives an empty
			    // path, which the key handler treats as no sound.
			    SoundModels.SoundRecord sound = new SoundModels.SoundRecord();
			    sound.OpenReaderById(intDrawID);
			    if (sound.LoadNextRow())
			        drawMusic = sound.GetTempPath();
			    else
			        drawMusic = "";
			    sound.CloseReader();
			
			    sound.OpenReaderById(intRollID);
			    if (sound.LoadNextRow())
			        drawingMusic = sound.GetTempPath();
			    else
			        drawingMusic = "";
			    sound.CloseReader();
			    sound = null;
			
			    Audio.MusicRecord back = new Audio.MusicRecord();
			    back.OpenById(intBackID);
			    if (back.LoadNextRecord())
			    {
			        // Errors while opening or playing the background music are swallowed, so the
			        // scene loads without music.
			        try
			        {
			            bgPlayer.MediaEnded += bgPlayer_MediaEnded;
			            bgPlayer.Open(new Uri(back.TempPath));
			            bgPlayer.Play();
			        }
			        catch
			        {
			        }
			    }
			    back.CloseReader();
			    back = null;
			    #endregion
			}
			else
			{
			    scene.CloseReader();
			    return false;
			}
			scene.CloseReader();
			
			// DoGetSceneDataBlocks sets RoundDrawCount to DataRows * BlockList.Count. The cap
			// against TotalWinners below depends on that value.
			DoGetSceneDataBlocks(SceneID);
			ShowBackGround();
			subDrawRoundWinner();
			
			// A scene with a customer group id below 1 is refused with a message, and NewID is
			// cleared.
			if (DoHasCustomer())
			    NewID = true;
			else
			{
			    MessageBox.Show("当前竞赛活动 " + strSceneName  + " 属于付费版本需要付费后使用！", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
			    NewID = false;
			    return false;
			}
			
			// Example: 2 blocks of 4 rows give 8 per round; with TotalWinners 5 a round draws 5.
			if (TotalWinners < RoundDrawCount)
			    RoundDrawCount = TotalWinners;
			
			// Get winners data
			if (!mblnContinue)
			{
			    // In a fresh start, exactly TotalWinners candidates are queried for this scene's
			    // customer group and rule group.
			    DataAccess.CustomerTable customers = new DataAccess.CustomerTable();
			    dtWinners = customers.QueryCustomersFiltered(CustomerGroupID, TotalWinners, RuleGroupID);
			    customers = null;
			}
			else
			{
			    DataAccess.CustomerTable customers = new DataAccess.CustomerTable();
			    // When resuming, only the remaining winners are queried. InnerDrawStart blank rows
			    // are then inserted at the front so row indexes still line up with winner
			    // positions. For example, with 30 total and 20 saved, the 10 new rows end up at
			    // indexes 20 to 29.
			    dtWinners = customers.QueryCustomersFiltered(CustomerGroupID, TotalWinners - InnerDrawStart, RuleGroupID);
			
			    for (int i = 0; i < InnerDrawStart; i++)
			    {
			        DataRow row = dtWinners.NewRow();
			        dtWinners.Rows.InsertAt(row, 0);
			        dtWinners.AcceptChanges();
			    }
			    customers = null;
			}
			
			bool blnDrawn = false;
			// DrawFlagList gets one false entry per dtWinners row, blanks included. In continue
			// mode the first InnerDrawStart entries are then set to true.
			for (int i = 0; i < dtWinners.Rows.Count; i++)
			{
			    DrawFlagList.Add(blnDrawn);
			}
			
			if (mblnContinue)
			{
			    for (int i = 0; i < InnerDrawStart; i++)
			    {
			        DrawFlagList[i] = true;
			    }
			}
			
			// Example: 30 total, 25 saved and 8 per round leaves a last round of 5.
			if ((TotalWinners - InnerDrawStart) < RoundDrawCount)
			    RoundDrawCount = (TotalWinners - InnerDrawStart);
			
			// Continue mode applies only to the first scene loaded; later calls to DoLoadScene
			// start fresh.
			mblnContinue = false;
			
			// House rows restart from the top only when nothing has been saved yet. On resume,
			// HouseDrawIndex keeps the value set by DoFindResumeScene.
			if (InnerDrawStart == 0)
			    HouseDrawIndex = 0;
			return true;
        }

        /// <summary>
        /// Rebuilds the static BlockList for the scene, then reads the layout settings from the
        /// first block only. Every block is drawn with those settings. The first guess of
        /// RoundDrawCount is rows per block times block count; for example, 3 blocks of 5 rows give
        /// 15.
        /// </summary>
        public void DoGetSceneDataBlocks(int sceneID)
        {
			BlockList.Clear();
				
			#region 查询指定场景的数据块
			DataBlockStore.SceneDataBlock blocks = new DataBlockStore.SceneDataBlock();
			blocks.OpenBySceneId(sceneID);
			while (blocks.ReadNext())
			{
			    // Serial is 1-based and follows the order in which the reader returns the blocks.
			    BlockList.Add(new SceneBlockData()
			                  {
			                      Serial = BlockList.Count + 1,
			                      BlockID = blocks.DataBlockID,
			                      Left = blocks.Left,
			                      Top = blocks.Top
			                  }
			                 );
			}
			blocks.CloseReader();
			#endregion
			
			#region 获取数据块的设置值
			// If the first block has no settings record, DataRows becomes 0. DrawScene then
			// returns before drawing any data, and ShowWinner paints nothing.
			if (BlockList.Count > 0)
			{
			    DataBlockStore.DataBlock block = new DataBlockStore.DataBlock();
			    block.OpenReaderByBlockId(BlockList[0].BlockID);
			    if (block.ReadRecord())
			    {
			        DataRows = block.DataRows;
			        DataRowInterval = block.RowInterval;
			
			        ShowSerial = block.ShowSerial;
			        SerialCenterHorizontal = block.SerialCenterHorizontal;
			        StartSerial = block.StartSerial;
			        SerialHeader = block.SerialHeader;
			        SerialColumnLeft = block.SerialColumnLeft;
			        SerialFormatIndex = block.SerialFormatIndex;
			        // The colours are stored as strings and parsed with ColorConverter, which
			        // throws on a string it cannot parse.
			        SerialHeaderColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(block.SerialHeaderColor));
			        SerialDataColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(block.SerialDataColor));
			
			        ColumnHeaderFontName = block.ColumnHeaderFontName;
			        ColumnHeaderFontSize = block.ColumnHeaderFontSize;
			        ColumnHeaderFontBold = block.ColumnHeaderFontBold;
			        ColumnHeaderFontItalic = block.ColumnHeaderFontItalic;
			        ColumnDataFontName = block.ColumnDataFontName;
			        ColumnDataFontSize = block.ColumnDataFontSize;
			        ColumnDataFontBold = block.ColumnDataFontBold;
			        ColumnDataFontItalic = block.ColumnDataFontItalic;
			
			        // Only set when the block record is found. Otherwise RoundDrawCount keeps its
			        // previous value.
			        RoundDrawCount = DataRows * BlockList.Count;
			    }
			    else
			        DataRows = 0;
			
			    block.CloseReader();
			}		    
			#endregion
			
			blocks.CloseReader();
        }

		/// <summary>
		/// Event bgPlayer_MediaEnded
		/// </summary>
		private void bgPlayer_MediaEnded(object sender, EventArgs e)
        {
			// Looping is done by rewinding to zero and playing again each time the media ends.
			if (bgIsLoop)
			{
			    bgPlayer.Position = new TimeSpan(0, 0, 0);
			    bgPlayer.Play();
			}
        }

        /// <summary>
        /// Method DrawBackGround
        /// </summary>
        private void DrawBackGround()
        {
			// Renders the scene's fixed background into drawBackVisual and freezes it: the picture
			// stretched to the canvas or a plain colour, then the page shapes and the texts
			// without wildcards. Wildcard texts are left to DrawScene, because their values change
			// every round.
			Draws.DrawScene scene = new Draws.DrawScene();
			scene.OpenSceneById(SceneID);
			if (scene.LoadScene())
			{
			    using (DrawingContext dc = drawBackVisual.RenderOpen())
			    {
			        if (scene.BackPicture != null)
			            dc.DrawImage(scene.BackPicture, new Rect(0, 0, cvLorlelor.Width, cvLorlelor.Height));
			        else
			        {
			            SolidColorBrush br = new SolidColorBrush((Color)ColorConverter.ConvertFromString(scene.BackColor));
			            dc.DrawRectangle(br, new Pen(), new Rect(0, 0, cvLorlelor.Width, cvLorlelor.Height));
			        }
			
			        #region 背景页面
			        ShapeStorage.ShapeRecord page = new ShapeStorage.ShapeRecord();
			        page.LoadShapes(SceneID, true);
			        while (page.ReadRecord())
			        {
			            SolidColorBrush br = new SolidColorBrush((Color)ColorConverter.ConvertFromString(page.Color));
			            Pen p = new Pen(new SolidColorBrush((Color)ColorConverter.ConvertFromString(page.BorderColor)), page.BorderWidth);
			            // ShapeType 0 is drawn as a rectangle and 1 as an ellipse inscribed in the
			            // same box; any other type draws nothing. For example, left 10 and width
			            // 100 give a centre x of 60 and a radius of 50.
			            if (page.ShapeType == 0)
			            {
			                dc.DrawRectangle(br, p, new Rect(page.Left, page.Top, page.Width, page.Height));
			            }
			            if (page.ShapeType == 1)
			            {
			                Point pt = new Point(page.Left + page.Width / 2, page.Top + page.Height / 2);
			                dc.DrawEllipse(br, p, pt, page.Width / 2, page.Height / 2);
			            }
			        }
			        page.CloseReader();
			        page = null;
			        #endregion
			
			        #region 背景文本
			        TextStorage.SceneText text = new TextStorage.SceneText();
			        text.LoadTexts(SceneID, true);
			        while (text.ReadNext())
			        {
			            if (!text.HasWildcard)
			            {
			                string str = text.Content;
			                // Direction 1 spreads the characters with spaces via
			                // DoStrLeftAndRight.
			                if (text.Direction == 1)
			                    str = DoStrLeftAndRight(str);
			
			                // The text is built at size 32, and SetFontSize then applies the
			                // stored size to the whole string.
			                FormattedText ft = new FormattedText(str, ci, FlowDirection.LeftToRight, new Typeface(text.FontName), 32, new SolidColorBrush((Color)ColorConverter.ConvertFromString(text.Color)));
			                ft.SetFontSize(text.FontSize);
			                if (text.FontBold)
			                    ft.SetFontWeight(FontWeights.Bold);
			                if (text.FontItalic)
			                    ft.SetFontStyle(FontStyles.Italic);
			                dc.DrawText(ft, new Point(text.Left, text.Top));
			            }
			        }
			        text.CloseReader();
			        text = null;
			        #endregion

                    // In the unlicensed mode, two watermark lines are drawn in the top-left
                    // corner. Their colour is picked from three choices by Random().Next(100) % 3,
                    // and the second line is placed below the first using its measured height.
                    if ((int)App.License() == 0)
			        {
			            Brush ink = null;
			            int ss = new Random().Next(100) % 3;
			        
			            switch (ss)
			            {
			                case 0:
			                    {
			                        ink = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#800000"));
			                        break;
			                    }
			                case 1:
			                    {
			                        ink = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FF40"));
			                        break;
			                    }
			                default:
			                    {
			                        ink = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC0C0"));
			                        break;
			                    }
			            }
			
			            FormattedText tx = new FormattedText("演示版本水印", ci, FlowDirection.LeftToRight, new Typeface("Arial"), 30, ink);
			            tx.SetFontWeight(FontWeights.Bold);
			            dc.DrawText(tx, new Point(10, 10));
			
			            double hhhh = tx.Height;
			
			            tx = new FormattedText("抖音：示例账号", ci, FlowDirection.LeftToRight, new Typeface("黑体"), 24, ink);
			            tx.SetFontWeight(FontWeights.Bold);
			            dc.DrawText(tx, new Point(10, 12 + hhhh));
			        }
			    }
			    // Freezing makes the drawing read-only, so DrawScene and ShowBackGround can reuse
			    // it inside new drawing groups. If the scene record is not found, the previous
			    // background stays.
			    drawBackVisual.Drawing.Freeze();
			}
			scene.CloseReader();
			scene = null;
        }

        /// <summary>
        /// Method DrawScene
        /// </summary>
        private void DrawScene()
        {
			// Builds the per-round static layer and stores it, with the background, in
			// drawLinesVisual. The layer holds the wildcard texts filled with the round's numbers,
			// the column headers, the serial numbers and the house fields. ShowWinner and
			// ShowDrawnWinners paint names on top of it. The column lists are rebuilt here on
			// every call.
			DrawingVisual drawSceneVisual = new DrawingVisual();
			ColumnStorage.ColumnConfig column = new ColumnStorage.ColumnConfig();
			double dataHeight = 0;
			
			using (DrawingContext dc = drawSceneVisual.RenderOpen())
			{
			    #region 场景文本
			    TextStorage.SceneText text = new TextStorage.SceneText();
			    text.LoadTexts(SceneID, true);
			    while (text.ReadNext())
			    {
			        if (text.HasWildcard)
			        {
			            // Example: with InnerDrawStart 20, RoundDrawCount 10 and a group size of
			            // 10, the round is from 21 to 30 and the group number is 20 / 10 + 1 = 3.
			            // A group size of 0 gives group 1.
			            int intGroupSize = DataRows * BlockList.Count;
			            string str = text.Content;
			            str = App.DoReplaceTotalWinners(str, TotalWinners);
			            str = App.DoReplaceDrawQuantity(str, RoundDrawCount);
			            str = App.DoReplaceDrawProcessFrom(str, InnerDrawStart + 1);
			            str = App.DoReplaceDrawProcessTo(str, InnerDrawStart + RoundDrawCount);
			            str = App.DoReplaceDrawGroupNumber(str, (intGroupSize > 0 ? Convert.ToInt32(InnerDrawStart / intGroupSize) : 0) + 1);
			            if (text.Direction == 1)
			                str = DoStrLeftAndRight(str);
			
			            FormattedText ft = new FormattedText(str, ci, FlowDirection.LeftToRight, new Typeface(text.FontName), 32, new SolidColorBrush((Color)ColorConverter.ConvertFromString(text.Color)));
			            ft.SetFontSize(text.FontSize);
			            if (text.FontBold)
			                ft.SetFontWeight(FontWeights.Bold);
			            if (text.FontItalic)
			                ft.SetFontStyle(FontStyles.Italic);
			            dc.DrawText(ft, new Point(text.Left, text.Top));
			        }
			    }
			    text.CloseReader();
			    text = null;
			    #endregion
			
			    for (int j = 0; j < BlockList.Count; j++)
			    {
			        #region 列标题
			        if (DataRows > 0)
			        {
			            // The lists are cleared for each block, so after the loop they hold the
			            // last block's columns. ShowWinner and DoSaveWinners then use those same
			            // columns for every block.
			            HouseColumnList.Clear();
			            CustomerColumnList.Clear();
			            column.QueryByBlock(BlockList[j].BlockID);
			            while (column.ReadNext())
			            {
			                FormattedText ft = new FormattedText(column.ColumnHeader, ci, FlowDirection.LeftToRight, new Typeface(ColumnHeaderFontName), ColumnHeaderFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(column.ColumnHeaderColor)));
			                if (ColumnHeaderFontBold)
			                    ft.SetFontWeight(FontWeights.Bold);
			                if (ColumnHeaderFontItalic)
			                    ft.SetFontStyle(FontStyles.Italic);
			                dc.DrawText(ft, new Point(BlockList[j].Left + column.ColumnLeft, BlockList[j].Top));
			                // HeaderHeight is overwritten by every header drawn, so the last
			                // header's height sets the row offset.
			                HeaderHeight = ft.Height;
			
			                if (column.ColumnType == (int)CustomerHouseColumn.House)
			                {
			                    HouseColumnList.Add(new HouseColumn()
			                    {
			                        FieldName = App.DoGetColumnFieldName(column.ColumnID),
			                        DataColor = column.ColumnDataColor,
			                        DataFontBold = ColumnDataFontBold,
			                        DataFontItalic = ColumnDataFontItalic,
			                        DataFontName = ColumnDataFontName,
			                        DataFontSize = ColumnDataFontSize,
			                        Left = column.ColumnLeft,
			                        ColumnDataCenterHorizontal = column.ColumnDataCenterHorizontal,
			                        ColumnHeaderWidth = ft.Width,
			                        ReplaceFrom = column.ReplaceFrom,
			                        ReplaceString = column.ReplaceString,
			                        ColumnHeader = column.ColumnHeader
			                    });
			                }
			                if (column.ColumnType == (int)CustomerHouseColumn.Customer)
			                {
			                    // Only customer columns get a pre-built BrushDataColor, which
			                    // ShowWinner reuses on every tick instead of parsing the colour
			                    // again.
			                    CustomerColumnList.Add(new CustomerColumn()
			                    {
			                        FieldName = App.DoGetColumnFieldName(column.ColumnID),
			                        DataColor = column.ColumnDataColor,
			                        DataFontBold = ColumnDataFontBold,
			                        DataFontItalic = ColumnDataFontItalic,
			                        DataFontName = ColumnDataFontName,
			                        DataFontSize = ColumnDataFontSize,
			                        Left = column.ColumnLeft,
			                        ColumnDataCenterHorizontal = column.ColumnDataCenterHorizontal,
			                        ColumnHeaderWidth = ft.Width,
			                        ReplaceFrom = column.ReplaceFrom,
			                        ReplaceString = column.ReplaceString,
			                        ColumnHeader = column.ColumnHeader,
			                        BrushDataColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(column.ColumnDataColor))
			                    });
			                }
			            }
			            column.CloseReader();
			        }
			        else
			            return;
			        #endregion
			
			        #region 序号
			        if (ShowSerial)
			        {
			            FormattedText ft = new FormattedText(SerialHeader, ci, FlowDirection.LeftToRight, new Typeface(ColumnHeaderFontName), ColumnHeaderFontSize, SerialHeaderColor);
			            if (ColumnHeaderFontBold)
			                ft.SetFontWeight(FontWeights.Bold);
			            if (ColumnHeaderFontItalic)
			                ft.SetFontStyle(FontStyles.Italic);
			            dc.DrawText(ft, new Point(BlockList[j].Left + SerialColumnLeft, BlockList[j].Top));
			            HeaderHeight = ft.Height;
			            HeaderWidth = ft.Width;
			
			            for (int i = 0; i < DataRows; i++)
			            {
			                // j * DataRows + i is the row's position in the round. Example:
			                // DataRows 5 and RoundDrawCount 7 fill rows 0 to 4 of block 0 and rows
			                // 0 to 1 of block 1.
			                if (j * DataRows + i >= RoundDrawCount)
			                    break;
			
			                // Printed serial = InnerDrawStart + position in round + StartSerial.
			                // For example, 20 saved, block 1, row 1, DataRows 5 and StartSerial 1
			                // give 27.
			                ft = new FormattedText(App.DoParseSerial(InnerDrawStart + j * DataRows + i + StartSerial, SerialFormatIndex), ci, FlowDirection.LeftToRight, new Typeface(ColumnDataFontName), ColumnDataFontSize, SerialDataColor);
			                if (ColumnDataFontBold)
			                    ft.SetFontWeight(FontWeights.Bold);
			                if (ColumnDataFontItalic)
			                    ft.SetFontStyle(FontStyles.Italic);
			
			                // Serial - Center
			                double len = 0.0;
			                // Centring offset: a header 60 wide and a number 20 wide give (60 -
			                // 20) / 2 = 20.
			                if (SerialCenterHorizontal)
			                    len = (HeaderWidth - ft.Width) / 2;
			
			                dataHeight = ft.Height;
			                dc.DrawText(ft, new Point(BlockList[j].Left + SerialColumnLeft + len,
			                    BlockList[j].Top + HeaderHeight + (i + 1) * DataRowInterval + i * dataHeight));
			            }
			        }
			        #endregion
			
			        #region 围数据
			        if (App.UseHouseData)
			        {
			            for (int i = 0; i < DataRows; i++)
			            {
			                // House rows stop at the round size or when dtHouse runs out.
			                // HouseDrawIndex keeps advancing across rounds.
			                if (j * DataRows + i >= RoundDrawCount || HouseDrawIndex > dtHouse.Rows.Count - 1)
			                    break;
			
			                DataRow _row = dtHouse.Rows[HouseDrawIndex];
			                for (int x = 0; x < HouseColumnList.Count; x++)
			                {
			                    string strText = _row[HouseColumnList[x].FieldName].ToString();
			
			                    if ((HouseColumnList[x].ReplaceString.Length > 0) && (HouseColumnList[x].ReplaceFrom > 0))
			                    {
			                        // The replacement is applied only when there is both a
			                        // replacement string and a positive start position.
			                        strText = App.DoReplaceString(strText, HouseColumnList[x].ReplaceString, HouseColumnList[x].ReplaceFrom);
			                    }
			
			                    FormattedText ft = new FormattedText(strText, ci, FlowDirection.LeftToRight, new Typeface(HouseColumnList[x].DataFontName), HouseColumnList[x].DataFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(HouseColumnList[x].DataColor)));
			                    if (HouseColumnList[x].DataFontBold)
			                        ft.SetFontWeight(FontWeights.Bold);
			                    if (HouseColumnList[x].DataFontItalic)
			                        ft.SetFontStyle(FontStyles.Italic);
			
			                    // Column - Center
			                    double len = 0.0;
			                    if (HouseColumnList[x].ColumnDataCenterHorizontal)
			                        len = (HouseColumnList[x].ColumnHeaderWidth - ft.Width) / 2;
			
			                    dataHeight = ft.Height;
			                    dc.DrawText(ft, new Point(BlockList[j].Left + HouseColumnList[x].Left + len,
			                        BlockList[j].Top + HeaderHeight + (i + 1) * DataRowInterval + i * dataHeight));
			                }
			                HouseDrawIndex++;
			            }
			        }
			        #endregion
			    }
			}
			
			// The background and this round's layer are combined into drawLinesVisual and frozen,
			// so every roll tick can reuse the combined drawing.
			using (DrawingContext dc = drawLinesVisual.RenderOpen())
			{
			    dc.DrawDrawing(drawBackVisual.Drawing);
			    dc.DrawDrawing(drawSceneVisual.Drawing);
			}
			drawLinesVisual.Drawing.Freeze();
        }

        /// <summary>
        /// Method DoGetDrawData
        /// </summary>
        private void DoGetDrawData(int intHouseGroupID, int intCustomerGroupID)
        {
			// House data is fetched only when dtHouse is null and no reordering is cached.
			// DoLoadScene nulls it for each new scene. The customer pool is fetched again on every
			// Return.
			if (App.UseHouseData)
			{
			    if (dtHouse == null)
			    {
			        if (!blnDrawCached)
			        {
			            HouseData.HouseDataAccess houses = new HouseData.HouseDataAccess();
			            dtHouse = houses.FetchHouses(intHouseGroupID, App.RemoveDuplicateHouse);
			        }
			    }
			}
			
			DataAccess.CustomerTable customers = new DataAccess.CustomerTable();
			dtDraw = customers.GetCustomerTable(intCustomerGroupID);
        }
		
        /// <summary>
        /// Method ShowWinner
        /// </summary>
        private void ShowWinner()
        {
			// Paints one rolling frame. Each visible row of each block gets the next name from
			// dtDraw, advancing InnerDrawIndex per row, so rows and ticks keep changing. The frame
			// is layered over drawLinesVisual and set on imgLorlelor. Nothing is saved.
			int intLoop = 0;
			
			DrawingVisual visualRollData = new DrawingVisual();
			DrawingGroup dg;
			using (DrawingContext dc = visualRollData.RenderOpen())
			{
			    for (int j = 0; j < BlockList.Count; j++)
			    {
			        // With no data rows, the method returns inside the using block, and
			        // imgLorlelor keeps its last frame.
			        if (DataRows == 0)
			            return;
			
			        int s = dtDraw.Rows.Count - 1;
			        for (int i = 0; i < DataRows; i++)
			        {
			            //当前序号大于等于中奖人数的总和就不抽奖了
			            if (j * DataRows + i >= RoundDrawCount)
			                break;
			            
			            // 抽完人数后回到开始
			            InnerDrawIndex++;
			            // When the grid has at least as many rows as the pool, each wrap
			            // alternates the restart index between 1 and 0 through intLoop, which is
			            // reset every tick. Example: with a pool of 3 and 8 rows starting at 0,
			            // rows show indexes 1,2,1,2,0,1,2,1. With a larger pool, the cursor simply
			            // wraps to 0.
			            if (InnerDrawIndex > s)
			            {
			                if ((DataRows * BlockList.Count) >= dtDraw.Rows.Count)
			                {
			                    intLoop = (intLoop + 1) % 2;
			                    InnerDrawIndex = intLoop;
			                }
			                else
			                {
			                    InnerDrawIndex = 0;
			                }
			            }
			            // This guards a one-row pool, where intLoop can give index 1 although only
			            // index 0 exists.
			            if (InnerDrawIndex > s)
			                InnerDrawIndex = 0;
			
			            DataRow _row = dtDraw.Rows[InnerDrawIndex];
			
			            #region 绘制表格列
			
			            // Draw Customer Columns
			            for (int x = 0; x < CustomerColumnList.Count; x++)
			            {
			                // 计算字段名
			                string strText = _row[CustomerColumnList[x].FieldName].ToString();
			
			                if ((CustomerColumnList[x].ReplaceString.Length > 0) && (CustomerColumnList[x].ReplaceFrom > 0))
			                {
			                    strText = App.DoReplaceString(strText, CustomerColumnList[x].ReplaceString, CustomerColumnList[x].ReplaceFrom);
			                }
			
			                // The brush built once in DrawScene is reused here, which avoids
			                // parsing the colour string on every tick.
			                FormattedText ft = new FormattedText(strText, ci, FlowDirection.LeftToRight, new Typeface(CustomerColumnList[x].DataFontName), CustomerColumnList[x].DataFontSize, CustomerColumnList[x].BrushDataColor);
			                if (CustomerColumnList[x].DataFontBold)
			                    ft.SetFontWeight(FontWeights.Bold);
			                if (CustomerColumnList[x].DataFontItalic)
			                    ft.SetFontStyle(FontStyles.Italic);
			
			                // Column - Center
			                double len = 0.0;
			                if (CustomerColumnList[x].ColumnDataCenterHorizontal)
			                    len = (CustomerColumnList[x].ColumnHeaderWidth - ft.Width) / 2;
			
			                dc.DrawText(ft, new System.Windows.Point(BlockList[j].Left + CustomerColumnList[x].Left + len,
			                    BlockList[j].Top + HeaderHeight + (i + 1) * DataRowInterval + i * ft.Height));
			            }
			            #endregion
			
			        }
			    }
			}
			
			// Each tick builds a new DrawingGroup of the frozen static layer plus this frame.
			dg = new DrawingGroup();
			dg.Children.Add(drawLinesVisual.Drawing);
			if (visualRollData.Drawing != null)
			{
			    visualRollData.Drawing.Freeze();
			    dg.Children.Add(visualRollData.Drawing);
			}
			imgLorlelor.Source = new DrawingImage(dg);
        }

        /// <summary>
        /// Method ShowDrawnWinners
        /// </summary>
        private void ShowDrawnWinners()
        {
			// Paints the real result of the round. Starting at InnerDrawStart, it takes
			// consecutive dtWinners rows, up to DataRows per block, and stops once the table runs
			// out. ShowIndex ends one past the last row painted.
			ShowIndex = InnerDrawStart;
			
			DrawingVisual visualWinnerData = new DrawingVisual();
			DrawingGroup dg;
			using (DrawingContext dc = visualWinnerData.RenderOpen())
			{
			    for (int j = 0; j < BlockList.Count; j++)
			    {
			        int s = dtWinners.Rows.Count - 1;
			        // A new Random per block is used for the unlicensed masking below.
			        Random n = new Random();
			        for (int i = 0; i < DataRows; i++)
			        {
			            if (ShowIndex > s)
			                break;
			
			            DataRow _row = dtWinners.Rows[ShowIndex++];
			
			            #region Draw Tables
			            for (int x = 0; x < CustomerColumnList.Count; x++)
			            {
			                // Calculate field name.
			                string strText = _row[CustomerColumnList[x].FieldName].ToString();
			
			                // In the unlicensed mode, one randomly chosen character of each value
			                // longer than one character is replaced with "*". For example, "ABC"
			                // with index 1 becomes "A*C".
			                if ((int)App.License() == 0)
			                {
			                    int il = strText.Length;
			                    if (il > 1)
			                    {
			                        int ii = n.Next(il);
			                        strText = strText.Substring(0, ii) + "*" + strText.Substring(ii + 1, il - ii - 1);
			                    }
			                }
			
			                // The masking runs before the configured replacement, which is applied
			                // to the masked text.
			                if ((CustomerColumnList[x].ReplaceString.Length > 0) && (CustomerColumnList[x].ReplaceFrom > 0))
			                {
			                    strText = App.DoReplaceString(strText, CustomerColumnList[x].ReplaceString, CustomerColumnList[x].ReplaceFrom);
			                }
			
			                FormattedText ft = new FormattedText(strText, ci, FlowDirection.LeftToRight, new Typeface(CustomerColumnList[x].DataFontName), CustomerColumnList[x].DataFontSize, new SolidColorBrush((Color)ColorConverter.ConvertFromString(CustomerColumnList[x].DataColor)));
			                if (CustomerColumnList[x].DataFontBold)
			                    ft.SetFontWeight(FontWeights.Bold);
			                if (CustomerColumnList[x].DataFontItalic)
			                    ft.SetFontStyle(FontStyles.Italic);
			
			                // Column - Center
			                double len = 0.0;
			                if (CustomerColumnList[x].ColumnDataCenterHorizontal)
			                    len = (CustomerColumnList[x].ColumnHeaderWidth - ft.Width) / 2;
			
			                dc.DrawText(ft, new System.Windows.Point(BlockList[j].Left + CustomerColumnList[x].Left + len,
			                    BlockList[j].Top + HeaderHeight + (i + 1) * DataRowInterval + i * ft.Height));
			            }
			            #endregion
			
			        }
			    }
			}
			
			dg = new DrawingGroup();
			dg.Children.Add(drawLinesVisual.Drawing);
			if (visualWinnerData.Drawing != null)
			{
			    visualWinnerData.Drawing.Freeze();
			    dg.Children.Add(visualWinnerData.Drawing);
			}
			imgLorlelor.Source = new DrawingImage(dg);
        }

        /// <summary>
        /// Method ShowBackGround
        /// </summary>
        private void ShowBackGround()
        {
			// Redraws the background and shows it alone, without any data layer. The header visual
			// is added only if it holds a drawing.
			DrawBackGround();
			
			DrawingGroup dg = new DrawingGroup();
			dg.Children.Add(drawBackVisual.Drawing);
			if (drawHeaderVisual.Drawing != null)
			{
			    drawHeaderVisual.Drawing.Freeze();
			    dg.Children.Add(drawHeaderVisual.Drawing);
			}
			imgLorlelor.Source = new DrawingImage(dg);
        }

        /// <summary>
        /// Method subDrawRoundWinner
        /// </summary>
        private void subDrawRoundWinner()
        {
			// Syncs the round-winner panel with the scene's settings. If no settings record
			// exists, or showing is disabled, an existing panel is removed. Otherwise the panel is
			// created or reused, then sized, positioned and told to refresh.
			bool blnEnable = false;
			double dblWidth = 0;
			double dblHeight = 0;
			double dblLeft = 0;
			double dblTop = 0;
			int intShowMode = 0;
			double dblSpeed = 0;
			
			object obj = cvLorlelor.FindName("cvRoundWinner");
			ucRoundWinner uc = null;
			
			Display.Settings.Storage.SceneSettingsRepository settings = new Display.Settings.Storage.SceneSettingsRepository();
			settings.QueryById(SceneID);
			if (settings.ReadNextRecord())
			{
			    blnEnable = settings.EnableRoundWinnerShow;
			    dblLeft = settings.ShowLeft;
			    dblTop = settings.ShowTop;
			    dblWidth = settings.ShowWidth;
			    dblHeight = settings.ShowHeight;
			    intShowMode = settings.ShowMode;
			    dblSpeed = settings.AnimationSpeed;
			}
			settings.CloseReader();
			settings = null;
			
			if (obj is ucRoundWinner)
			{
			    uc = obj as ucRoundWinner;
			    if (!blnEnable)
			    {
			        cvLorlelor.UnregisterName("cvRoundWinner");
			        cvLorlelor.Children.Remove(uc);
			        return;
			    }
			}
			else if (blnEnable)
			{
			    uc = new ucRoundWinner();
			    uc.Name = "cvRoundWinner";
			    cvLorlelor.Children.Add(uc);
			    // Adding the control to Children does not register its name. RegisterName is what
			    // lets later FindName calls locate it.
			    cvLorlelor.RegisterName(uc.Name, uc);
			}
			else
			    return;
			
			uc.Width = dblWidth;
			uc.Height = dblHeight;
			uc.cvRoundWinner.Width = dblWidth;
			uc.cvRoundWinner.Height = dblHeight;
			System.Windows.Controls.Canvas.SetLeft(uc, dblLeft);
			System.Windows.Controls.Canvas.SetTop(uc, dblTop);
			uc.mintSceneID = SceneID;
			uc.ShowMode = intShowMode;
			uc.AnimationSpeed = (int)dblSpeed;
			uc.RefreshData = true;
			uc.IsPreview = false;
			uc.DoShowRoundWinner();
        }

        /// <summary>
        /// Method DoFindResumeScene
        /// </summary>
        private void DoFindResumeScene()
        {
			// Walks the scenes in reader order and stops at the first one without a saved winner
			// table. For each scene with a table, CurrentScene becomes its order and
			// InnerDrawStart its saved row count. If the last such scene is full, the next scene
			// starts at 0. Example: tables with 10/10 and 4/10 rows give scene 2 at 4, and with
			// 10/10 and 10/10 scene 3 at 0.
			bool blnFinished = false;
			string strTable = "";
			
			Draws.DrawScene scene = new Draws.DrawScene();
			scene.OpenReader();
			while (scene.LoadScene())
			{
			    strTable = App.Table_Scene + scene.SceneOrder.ToString();
			    // If even the first scene has no table, CurrentScene keeps its current value.
			    if (!App.DoTableExist(strTable))
			        break;
			
			    CurrentScene = scene.SceneOrder;
			
			    Database.TableRecord table = new Database.TableRecord();
			    table.SetTableName(strTable);
			    int intWinnerCount = table.CountRows();
			    if (intWinnerCount > 0)
			        InnerDrawStart = intWinnerCount;
			    else
			        InnerDrawStart = 0;
			
			    if (intWinnerCount >= scene.TotalWinners)
			        blnFinished = true;
			    else
			        blnFinished = false;
			
			    // House rows are assigned by winner position, so the house cursor resumes at the
			    // saved count.
			    if (App.UseHouseData)
			        HouseDrawIndex = InnerDrawStart;
			}
			scene.CloseReader();
			
			if (blnFinished)
			{
			    CurrentScene++;
			    InnerDrawStart = 0;
			}
        }

        /// <summary>
        /// Method Window_Loaded
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
			// The timer runs on this window's dispatcher at Normal priority.
			rollTimer = new DispatcherTimer(DispatcherPriority.Normal, this.Dispatcher);
			// A larger mintRollSpeed gives shorter ticks; for example, 70 gives 30 ms. Values
			// above 100 give a negative interval, which DispatcherTimer rejects with an exception.
			rollTimer.Interval = new TimeSpan(0, 0, 0, 0, 100 - mintRollSpeed);
			rollTimer.Tick += new EventHandler(rollTimer_Tick);
			
			// In continue mode DoFindResumeScene works out which scene to resume and how many winners
			// it already has from the saved tables.
			if (!mblnContinue)
			    CurrentScene = 1;
			else
			    DoFindResumeScene();
			// The return value is not checked. A failed load leaves NewID at its current value and
			// shows no frame.
			DoLoadScene(CurrentScene);
			
			// If this scene already has a header table, the grid columns are set up right away.
			string strTable = App.Table_Winner + (CurrentScene).ToString();
			if (App.DoTableExist(strTable))
			    DoGetWinnerHeaders(strTable);
			
			if ((int)App.License() == 0)
			    MessageBox.Show("当前程序版本限制抽出姓名中部分汉字！",
			        App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
			
			// Hasp key
			if (App.License() == LicenseType.HASP)
			{
			    // The licence checks run after DoLoadScene, so a failed check overrides the NewID
			    // that the load set.
			    LicenseGuard.DongleLicense hp = new LicenseGuard.DongleLicense();
			    int idResult = hp.ReadConfigByte(22) - 72;
			    if (idResult != 0)
			    {
			        NewID = false;
			        return;
			    }
			}
			// Hire key
			if (App.License() == LicenseType.Hire)
			{
			    int intSPAN = License.Status.GetSpanDays();
			    int intReadTime = License.Status.GetReadDays();
			
			    // The activation string must have at least 30 characters before the character at
			    // position 28 is read.
			    if (App.ActivationLicense.Length < 30)
			    {
			        NewID = false;
			        return;    
			    }
			
			    if (App.ActivationLicense.Substring(28, 1) != "H"
			        || App.LicenseHardwareID != License.Status.GetHardwareID(true, true, false, false)
			        || intReadTime == 0
			        || (intReadTime > intSPAN))
			    {
			        NewID = false;
			        return;
			    }
			
			}
        }

        /// <summary>
        /// Method DoNextScene
        /// </summary>
        private void DoNextScene()
        {
			// When no later scene loads, a message is shown and all state, CurrentScene included,
			// stays as it was.
			if (!DoLoadScene(CurrentScene + 1))
			{
			    MessageBox.Show("已到最后场景！" +
			        "是否重新开始？", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
			    return;
			}
        }

        /// <summary>
        /// Method DoHasCustomer
        /// </summary>
        private bool DoHasCustomer()
        {
			// The result is true unless the scene is found and its customer group id is below 1,
			// so a missing scene counts as true here.
			bool result = true;
			
			Draws.DrawScene scene = new Draws.DrawScene();
			scene.OpenSceneByOrder(CurrentScene);
			if (scene.LoadScene())
			    if (scene.CustomerGroupID < 1)
			        result = false;
			scene.CloseReader();
			
			return result;
        }

        /// <summary>
        /// Method DoStrLeftAndRight
        /// </summary>
        private string DoStrLeftAndRight(string str)
        {
			// Puts a space after every character: "AB" becomes "A B ", trailing space included.
			string result = string.Empty;
			for (int i = 0; i < str.Length; i++)
			{
			    result += str.Substring(i, 1) + " ";
			}
			return result;
        }

        /// <summary>
        /// Method DoSaveWinners
        /// </summary>
        private void DoSaveWinners()
        {
			// Saves the round that just stopped. It creates or extends the tables, writes one row
			// per winner with house and customer fields, shows them in the grid, stores the key
			// names, records the scene once, advances the counters, and at completion runs the
			// pipeline. With RoundDrawCount 0 it does nothing.
			if (RoundDrawCount == 0)
			    return;
			
			string strScene = App.Table_Scene + CurrentScene.ToString();
			string strNameTable = App.Table_Winner + CurrentScene.ToString();
			// DoCreateWinnerTable makes sure the scene table has enough F columns.
			// DoCreateWinnerTableFields makes sure the header table has a header for each column.
			DoCreateWinnerTable(strScene, ShowSerial);
			DoCreateWinnerTableFields(strNameTable);
			
			int intColumnTotal = CustomerColumnList.Count + HouseColumnList.Count;
			
			DataTable dtSceneWinner = new DataTable();
			dtSceneWinner.TableName = strScene;
			
			#region 添加历史记录表的列名称，列名称从左到右依次定位
			// Column order is serial, then house, then customer fields. Example with serial, 2
			// house and 3 customer columns: F0 serial, F1 and F2 house, F3 to F5 customer. Without
			// serial they are F0 and F1 house and F2 to F4 customer. DoRemoveAbsenceWinner and
			// DoGetWinnerHeaders rely on this order.
			if (ShowSerial)
			{
			    dtSceneWinner.Columns.Add("F0", Type.GetType("System.String"));
			    for (int i = 0; i < intColumnTotal; i++)
			    {
			        dtSceneWinner.Columns.Add("F" + (i + 1).ToString(), Type.GetType("System.String"));
			    }
			}
			else
			{
			    for (int i = 0; i < intColumnTotal; i++)
			    {
			        dtSceneWinner.Columns.Add("F" + i.ToString(), Type.GetType("System.String"));
			    }
			}
			#endregion
			
			DataRow crow = null;
			bool hasHouseRow = true;
			// hasHouseRow starts true and turns false once house data is missing or runs out. It
			// never turns back to true, so every later row in the round gets blank house columns.
			for (int i = 0; i < RoundDrawCount; i++)
			{
			    // The house row is picked by the winner's position InnerDrawStart + i, not by
			    // HouseDrawIndex.
			    if (dtHouse == null)
			        hasHouseRow = false;
			    else if (InnerDrawStart + i < dtHouse.Rows.Count)
			        crow = dtHouse.Rows[InnerDrawStart + i];
			    else
			        hasHouseRow = false;
			
			    // Stops saving once the candidate list runs out, so fewer rows than RoundDrawCount
			    // may be written.
			    if (InnerDrawStart + i >= dtWinners.Rows.Count)
			        break;
			
			    DataRow srow = dtWinners.Rows[InnerDrawStart + i];
			
			    #region 保存到要抽奖的场景对象
			    DataRow rowS = dtSceneWinner.NewRow();
			    int intColumn = 0;
			    if (ShowSerial)
			    {
			        // The stored serial is built the same way as on screen, so saved and shown
			        // numbers match.
			        rowS["F0"] = App.DoParseSerial(InnerDrawStart + i + StartSerial, SerialFormatIndex);
			        intColumn = 0;
			        for (; intColumn < HouseColumnList.Count; intColumn++)
			        {
			            if (hasHouseRow)
			                rowS["F" + (intColumn + 1).ToString()] = crow[HouseColumnList[intColumn].FieldName];
			            else
			                rowS["F" + (intColumn + 1).ToString()] = "";
			        }
			        for (int ii = 0; ii < CustomerColumnList.Count; ii++)
			        {
			            rowS["F" + (intColumn + ii + 1).ToString()] = srow[CustomerColumnList[ii].FieldName];
			        }
			    }
			    else
			    {
			        intColumn = 0;
			        for (; intColumn < HouseColumnList.Count; intColumn++)
			        {
			            if (hasHouseRow)
			                rowS["F" + (intColumn).ToString()] = crow[HouseColumnList[intColumn].FieldName];
			            else
			                rowS["F" + (intColumn).ToString()] = "";
			        }
			        for (int ii = 0; ii < CustomerColumnList.Count; ii++)
			        {
			            rowS["F" + (intColumn + ii).ToString()] = srow[CustomerColumnList[ii].FieldName];
			        }
			    }
			    dtSceneWinner.Rows.Add(rowS);
			    #endregion
			
			}
			
			Database.TableRecord table = new Database.TableRecord();
			table.SetTableName(strScene);
			// The column count given to the table is the number of F columns, serial included.
			if (ShowSerial)
			    table.SetColumnCount(intColumnTotal + 1);
			else
			    table.SetColumnCount(intColumnTotal);
			table.SaveTable(dtSceneWinner);
			table = null;
			
			// The grid shows only this round's rows, with headers read from the header table.
			DoGetWinnerHeaders(strNameTable);
			gridData.ItemsSource = dtSceneWinner;
			tvData.BestFitColumns();
			
			// One column F holds the customer key field for each saved winner of the round, and it
			// is passed to SoundTableManager.SaveTable.
			DataTable dtName = new DataTable();
			dtName.Columns.Add("F", Type.GetType("System.String"));
			for (int i = 0; i < RoundDrawCount; i++)
			{
			    if (InnerDrawStart + i + 1 > dtWinners.Rows.Count)
			        break;
			
			    DataRow srow = dtWinners.Rows[InnerDrawStart + i];
			
			    DataRow drow = dtName.NewRow();
			    drow["F"] = srow[App.KeyColumnFieldNameCustomer];
			    dtName.Rows.Add(drow);
			}
			
			SoundTables.SoundTableManager nameTable = new SoundTables.SoundTableManager();
			nameTable.SaveTable(dtName);
			
			WinnerScenes.WinnerScene ws = new WinnerScenes.WinnerScene();
			// A winner-scene record is created only the first time a scene order saves winners.
			if (!ws.ExistsById(CurrentScene))
			{
			    ws.SetIsNew(true);
			    ws.SceneOrder = CurrentScene;
			    ws.SceneName = strSceneName;
			    ws.TotalWinners = TotalWinners;
			    ws.Save();
			}
			ws = null;
			
			// The counts use the rows actually saved, which can be fewer than RoundDrawCount when
			// dtWinners runs short.
			LastDrawCount = dtSceneWinner.Rows.Count;
			LastDrawFrom = InnerDrawStart + 1;
			// InnerDrawStart moves past the rows saved in this round. LastDrawFrom and
			// LastDrawCount keep the just-finished range for print headers, e.g. from 11 with
			// count 10 after 20 drawn.
			InnerDrawStart += dtSceneWinner.Rows.Count;
			
			// At completion the house cache flag is dropped and the scene's pipeline records are
			// run at once.
			if (InnerDrawStart == TotalWinners)
			{
			    SceneComplete = true;
			    blnDrawCached = false;
			    DoRunPipeline(SceneID, CurrentScene);
			}
			
			// Shrinks the next round to the remaining winners. At completion this makes
			// RoundDrawCount 0, so DoSaveWinners does nothing on later calls.
			if (TotalWinners - InnerDrawStart < RoundDrawCount)
			    RoundDrawCount = TotalWinners - InnerDrawStart;
        }

        /// <summary>
        /// Method DoRunPipeline
        /// </summary>
        private static void DoRunPipeline(int intSceneID, int intSceneOrder)
        {
			// For each pipeline record of the scene that is not yet at Status 1, the scene's saved
			// winner rows replace the customers of the record's target group, and the record is
			// then marked with Status 1 and the row count. Nothing happens if the scene table does
			// not exist.
			string strTableName = App.Table_Scene + intSceneOrder.ToString();
			if (!App.DoTableExist(strTableName))
			    return;
			
			PipelineData.PipelineRecord pipeline = new PipelineData.PipelineRecord();
			pipeline.OpenById(intSceneID);
			while (pipeline.LoadNextRecord())
			{
			    if (pipeline.Status != 1)
			    {
			        int TotalColumns = 0;	//已抽出的列
			
			        int TotalWinners = 0;
			        int TotalHeaderColumns = 0;
			        int FromColumn = pipeline.FromColumn;
			
			        CustomerData.CustomerGroup group = new CustomerData.CustomerGroup();
			        group.LoadById(pipeline.CustomerGroupID);
			        // A record whose target group cannot be read is skipped and stays unprocessed,
			        // so a later run retries it.
			        if (!group.ReadNext())
			        {
			            group.CloseReader();
			            group = null;
			            continue;
			        }
			        group.CloseReader();
			        group = null;
			
			        DataAccess.CustomerTable customers = new DataAccess.CustomerTable();
			        // The column count excludes two columns of the customer table.
			        TotalHeaderColumns = customers.GetCustomerTable(pipeline.CustomerGroupID).Columns.Count - 2;
			
			        Database.TableRecord table = new Database.TableRecord();
			        table.SetTableName(strTableName);
			        DataTable dtData = table.LoadTable();
			        // One column of the loaded table is not counted as a winner column.
			        TotalColumns = dtData.Columns.Count - 1;
			        TotalWinners = dtData.Rows.Count;
			
			        #region 判断是否超出列数范围
			        // 本次需要抽出的列的开始位置大于已抽出的列
			        if (FromColumn > TotalColumns)
			        {
			            // This skip leaves the record's Status unchanged, so it is checked again
			            // on the next run.
			            continue;
			        }
			        #endregion
			        // The group's existing customers are deleted only once the record is known to
			        // apply, before the scene winners are copied in.
			        customers.DeleteCustomer(pipeline.CustomerGroupID);
			        DataTable dt = new DataTable();
			        dt.TableName = "TableTemp";
			        for (int j = 0; j < TotalHeaderColumns; j++)
			        {
			            // The target columns are named App.clmPre followed by 0, 1, 2 and so on,
			            // one for each customer column counted above.
			            dt.Columns.Add(App.clmPre + j.ToString(), Type.GetType("System.String"));
			        }
			
			        for (int i = 0; i < TotalWinners; i++)
			        {
			            DataRow row = dt.NewRow();
			
			            // Copies saved columns starting at F(FromColumn-1) into the target's
			            // clmPre columns. When fewer remain than the target needs, the remaining
			            // target columns are filled with empty strings. Example: 5 columns, from 4,
			            // 3 targets copies F3 and F4 and leaves clmPre2 blank.
			            if ((TotalColumns - FromColumn + 1) >= TotalHeaderColumns)
			            {
			                for (int j = 0; j < TotalHeaderColumns; j++)
			                {
			                    // FromColumn is 1-based: FromColumn 1 copies F0 into the first
			                    // target column.
			                    row[App.clmPre + j.ToString()] = dtData.Rows[i]["F" + (FromColumn + j - 1).ToString()];
			                }
			            }
			            else
			            {
			                for (int j = 0; j < (TotalColumns - FromColumn + 1); j++)
			                {
			                    row[App.clmPre + j.ToString()] = dtData.Rows[i]["F" + (FromColumn + j - 1).ToString()];
			                }
			                for (int j = (TotalColumns - FromColumn + 1); j < TotalHeaderColumns; j++)
			                {
			                    row[App.clmPre + j.ToString()] = "";
			                }
			            }
			            dt.Rows.Add(row);
			        }
			
			        DataAccess.CustomerTable customerSaver = new DataAccess.CustomerTable();
			        customerSaver.SetColumnCount(TotalHeaderColumns);
			        customerSaver.SaveTable(pipeline.CustomerGroupID, dt);
			
			        // Status 1 makes later runs, including the manual pipeline command, skip this
			        // record.
			        pipeline.Status = 1;
			        pipeline.RecordCount = TotalWinners;
			        pipeline.SaveRecord();
			    }
			}
			
			pipeline.CloseReader();
			pipeline = null;
        }

        /// <summary>
        /// Method DoCreateWinnerTable
        /// </summary>
        private void DoCreateWinnerTable(string strTable, bool blnSerial)
        {
			// Makes sure the scene table has TEXT columns F0 to F(n-1), where n counts house,
			// customer and optional serial columns. An existing table only gains missing columns
			// through ALTER TABLE and is never dropped. A new table also gets an autoincrement ID.
			string strScript = "";
			int intColumns = CustomerColumnList.Count + HouseColumnList.Count;
			if (blnSerial)
			    intColumns++;
			
			SQLiteCommand command = null;
			string strFields;
			if (App.DoTableExist(strTable))
			{
			    for (int i = 0; i < intColumns; i++)
			    {
			        if (!App.DoColumnExist(strTable, "F" + i.ToString(), "TEXT"))
			        {
			            command = new SQLiteCommand(App.Connection);
			            command.CommandText = "ALTER TABLE " + strTable + " ADD COLUMN F" + i.ToString() + " TEXT";
			            command.ExecuteNonQuery();
			        }
			    }
			    return;
			}
			
			strFields = "";
			for (int i = 0; i < intColumns; i++)
			{
			    strFields = strFields + ", F" + i.ToString() + " TEXT";
			}
			strScript = "CREATE TABLE " + strTable + " (ID INTEGER PRIMARY KEY AUTOINCREMENT" + strFields + ")";
			command = new SQLiteCommand(App.Connection);
			command.CommandText = strScript;
			command.ExecuteNonQuery();
			command.Dispose();
        }

        /// <summary>
        /// Method DoCreateWinnerTableFields
        /// </summary>
        private void DoCreateWinnerTableFields(string strTable)
        {
			// Writes one header row per saved column, in the order serial, house, customer, each
			// with width 50. An existing header table is kept when it already has at least as many
			// rows as needed. Otherwise it is dropped and recreated.
			string strScript = "";
			int intColumns = CustomerColumnList.Count + HouseColumnList.Count;
			if (ShowSerial)
			    intColumns++;
			
			ColumnHeaders.ReportHeader header = null;
			DataTable dtHeader;
			DataRow row;
			if (App.DoTableExist(strTable))
			{
			    header = new ColumnHeaders.ReportHeader();
			    header.SetTableName(strTable);
			    header.OpenReader();
			    int intCount = 0;
			    while (header.ReadHeader())
			    {
			        intCount++;
			    }
			    header.CloseReader();
			    header = null;
			
			    if (intColumns > intCount)
			    {
			        SQLiteCommand cmdDrop = new SQLiteCommand(App.Connection);
			        strScript = "DROP TABLE " + strTable;
			        cmdDrop.CommandText = strScript;
			        cmdDrop.ExecuteNonQuery();
			    }
			    else
			        return;
			}
			
			strScript = "CREATE TABLE " + strTable + " (ID INTEGER PRIMARY KEY AUTOINCREMENT, Header TEXT, ColumnWidth INTEGER)";
			SQLiteCommand command = new SQLiteCommand(App.Connection) { CommandText = strScript };
			command.ExecuteNonQuery();
			command.Dispose();
			
			dtHeader = new DataTable();
			dtHeader.TableName = strTable;
			dtHeader.Columns.Add("Header", Type.GetType("System.String"));
			dtHeader.Columns.Add("ColumnWidth", Type.GetType("System.Int32"));
			if (ShowSerial)
			{
			    row = dtHeader.NewRow();
			    row["Header"] = SerialHeader;
			    row["ColumnWidth"] = 50;
			    dtHeader.Rows.Add(row);
			}
			for (int i = 0; i < HouseColumnList.Count; i++)
			{
			    row = dtHeader.NewRow();
			    row["Header"] = HouseColumnList[i].ColumnHeader;
			    row["ColumnWidth"] = 50;
			    dtHeader.Rows.Add(row);
			}
			for (int i = 0; i < CustomerColumnList.Count; i++)
			{
			    row = dtHeader.NewRow();
			    row["Header"] = CustomerColumnList[i].ColumnHeader;
			    row["ColumnWidth"] = 50;
			    dtHeader.Rows.Add(row);
			}
			
			header = new ColumnHeaders.ReportHeader();
			header.SetTableName(strTable);
			header.SaveRows(dtHeader);
			header = null;
        }

        /// <summary>
        /// Method DoGetWinnerHeaders
        /// </summary>
        public void DoGetWinnerHeaders(string strTableName)
        {
			// Rebuilds the grid columns from the header table. The i-th header row maps to field F
			// i, matching the order DoSaveWinners uses. A hidden Temp column is added last.
			int i = 0;
			gridData.Columns.Clear();
			GridColumn c;
			
			ColumnHeaders.ReportHeader header = new ColumnHeaders.ReportHeader();
			header.SetTableName(strTableName);
			header.OpenReader();
			while (header.ReadHeader())
			{
			    c = new GridColumn();
			    c.Header = header.Header;
			    c.Width = header.ColumnWidth;
			    c.FieldName = "F" + (i++);
			    gridData.Columns.Add(c);
			}
			header.CloseReader();
			header = null;
			
			c = new GridColumn();
			c.Header = "Temp";
			c.FieldName = "Temp";
			c.Visible = false;
			gridData.Columns.Add(c);
        }

		/// <summary>
		/// Method DoPrint
		/// </summary>
	    private void DoPrint()
        {
			string strHeader = "";
			
			Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
			
			// BestFitColumns runs while the grid is visible, and the grid is collapsed again right
			// after.
			gridData.Visibility = Visibility.Visible;
			tvData.BestFitColumns();
			gridData.Visibility = Visibility.Collapsed;
			
			DevExpress.Xpf.Printing.PrintingSystem printingSystem1 = new DevExpress.Xpf.Printing.PrintingSystem();
			printingSystem1.ExportOptions.PrintPreview.DefaultExportFormat = PrintingSystemCommand.ExportPdf;
			
			PrintableControlLink link1 = new PrintableControlLink(tvData, App.Title);
			
			PrintSettings.ReportLayout layout = new PrintSettings.ReportLayout();
			layout.OpenReaderById(PrintTemplateID);
			if (layout.ReadNext())
			{
			    NewPageHeaderFooter = layout.ShowHeader;
			    strHeader = layout.HeaderText;
			    // The group number is the count before the last round divided by the round size,
			    // plus 1. For example, after 20 saved with a last round of 10 and a size of 10, 10
			    // / 10 + 1 = 2, from 11 to 20.
			    strHeader = App.DoReplaceDrawGroupNumber(strHeader, Convert.ToInt32((InnerDrawStart - LastDrawCount) / (DataRows * BlockList.Count)) + 1);
			    strHeader = App.DoReplaceDrawProcessFrom(strHeader, LastDrawFrom);
			    strHeader = App.DoReplaceDrawProcessTo(strHeader, InnerDrawStart);
			    strHeader = App.DoReplaceDrawQuantity(strHeader, LastDrawCount);
			    strHeader = App.DoReplaceTotalWinners(strHeader, TotalWinners);
			    HeaderText = strHeader;
			    HeaderFontName = layout.HeaderFontName;
			    HeaderFontSize = layout.HeaderFontSize;
			    HeaderFontBold = layout.HeaderFontBold;
			    HeaderFontItalic = layout.HeaderFontItalic;
			    HeaderAlign = layout.HeaderAlign;
			
			    ShowFooter = layout.ShowFooter;
			    string strFooter = layout.FooterText;
			    strFooter = App.DoReplaceDrawGroupNumber(strFooter, Convert.ToInt32((InnerDrawStart - LastDrawCount) / (DataRows * BlockList.Count)) + 1);
			    strFooter = App.DoReplaceDrawProcessFrom(strFooter, LastDrawFrom);
			    strFooter = App.DoReplaceDrawProcessTo(strFooter, InnerDrawStart);
			    strFooter = App.DoReplaceDrawQuantity(strFooter, LastDrawCount);
			    strFooter = App.DoReplaceTotalWinners(strFooter, TotalWinners);
			    FooterText = strFooter;
			    FooterFontName = layout.FooterFontName;
			    FooterFontSize = layout.FooterFontSize;
			    FooterFontBold = layout.FooterFontBold;
			    FooterFontItalic = layout.FooterFontItalic;
			    FooterAlign = layout.FooterAlign;
			
			    ShowPageNumber = layout.ShowPageNumber;
			    PageNumberFormat = layout.PageNumberFormat;
			    PageNumberFontName = layout.PageNumberFontName;
			    PageNumberFontSize = layout.PageNumberFontSize;
			    PageNumberFontBold = layout.PageNumberFontBold;
			    PageNumberFontItalic = layout.PageNumberFontItalic;
			    PageNumberAlign = layout.PageNumberAlign;
			
			    binding.GridRowHeight = layout.RowHeight;
			    binding.GridDataFontFamily = new System.Windows.Media.FontFamily(layout.GridDataFontName);
			    binding.GridDataFontSize = layout.GridDataFontSize;
			    binding.GridDataFontWeight = layout.GridDataFontBold ? FontWeights.Bold : FontWeights.Normal;
			    binding.GridDataFontStyle = layout.GridDataFontItalic ? FontStyles.Italic : FontStyles.Normal;
			
			    // The setters bind to the binding object, so later prints change the values
			    // through it instead of adding new setters.
			    Setter heightSetter = new Setter();
			    heightSetter.Property = TableView.HeightProperty;
			    Binding heightBind = new Binding("GridRowHeight");
			    heightBind.Source = binding;
			    heightSetter.Value = heightBind;
			
			    Setter dataFontFamilySetter = new Setter();
			    dataFontFamilySetter.Property = TableView.FontFamilyProperty;
			    Binding dataFontFamilyBind = new Binding("GridDataFontFamily");
			    dataFontFamilyBind.Source = binding;
			    dataFontFamilySetter.Value = dataFontFamilyBind;
			
			    Setter dataFontSizeSetter = new Setter();
			    dataFontSizeSetter.Property = TableView.FontSizeProperty;
			    Binding dataFontSizeBind = new Binding("GridDataFontSize");
			    dataFontSizeBind.Source = binding;
			    dataFontSizeSetter.Value = dataFontSizeBind;
			
			    Setter dataFontWeightSetter = new Setter();
			    dataFontWeightSetter.Property = TableView.FontWeightProperty;
			    Binding dataFontWeightBind = new Binding("GridDataFontWeight");
			    dataFontWeightBind.Source = binding;
			    dataFontWeightSetter.Value = dataFontWeightBind;
			
			    Setter dataFontStyleSetter = new Setter();
			    dataFontStyleSetter.Property = TableView.FontStyleProperty;
			    Binding dataFontStyleBind = new Binding("GridDataFontStyle");
			    dataFontStyleBind.Source = binding;
			    dataFontStyleSetter.Value = dataFontStyleBind;
			
			    if (layout.CustomGridPrint)
			    {
			        Style headerStyle = (Style)this.Resources["HeaderStyle"];
			        // Setters are added only when the style is still empty, so the resource styles
			        // keep the first set, which reads the current values through the binding.
			        if (headerStyle.Setters.Count == 0)
			        {
			            headerStyle.Setters.Add(new Setter(TableView.BackgroundProperty, System.Windows.Media.Brushes.LightGray));
			            headerStyle.Setters.Add(heightSetter);
			            headerStyle.Setters.Add(dataFontFamilySetter);
			            headerStyle.Setters.Add(dataFontSizeSetter);
			            headerStyle.Setters.Add(dataFontWeightSetter);
			            headerStyle.Setters.Add(dataFontStyleSetter);
			        }
			        tvData.PrintColumnHeaderStyle = headerStyle;
			
			        Style contentStyle = (Style)this.Resources["ContentStyle"];
			        if (contentStyle.Setters.Count == 0)
			        {
			            contentStyle.Setters.Add(heightSetter);
			            contentStyle.Setters.Add(dataFontFamilySetter);
			            contentStyle.Setters.Add(dataFontSizeSetter);
			            contentStyle.Setters.Add(dataFontWeightSetter);
			            contentStyle.Setters.Add(dataFontStyleSetter);
			        }
			        tvData.PrintCellStyle = contentStyle;
			    }
			
			    // The page templates come from the window resources. Their Initialized handlers
			    // fill them from the header, footer and page-number fields set above.
			    if (layout.ShowHeader)
			        link1.PageHeaderTemplate = (DataTemplate)this.Resources["PageHeader"];
			    if (layout.ShowFooter || layout.ShowPageNumber)
			        link1.PageFooterTemplate = (DataTemplate)this.Resources["PageFooter"];
			
			    link1.Landscape = layout.LandScape;
			}
			
			layout.CloseReader();
			layout = null;
			
			DocumentPreviewWindow window1 = new DocumentPreviewWindow();
			window1.PreviewControl.DocumentSource = link1;
			// The paper size is forced to A4 whatever the layout record says. Only orientation
			// comes from the layout.
			link1.PaperKind = System.Drawing.Printing.PaperKind.A4;
			link1.CreateDocument(true);
			link1.PrintingSystem.ExportOptions.PrintPreview.DefaultExportFormat = PrintingSystemCommand.ExportPdf;
			
			// With App.PrintDirect set, the document goes straight to the printer without a
			// preview.
			if (!App.PrintDirect)
			{
			    window1.Title = "打印预览";
			    window1.WindowState = WindowState.Maximized;
			    window1.ShowInTaskbar = false;
			    window1.PreviewControl.CommandBarStyle = DevExpress.Xpf.DocumentViewer.CommandBarStyle.Ribbon;
			    window1.Owner = this;
			
			    // Each RemoveAction removes the preview toolbar element with that name, so only
			    // the remaining commands appear.
			    RemoveAction actCombinePdfs = new RemoveAction();
			    actCombinePdfs.ElementName = "CombinePDFs";
			
			    RemoveAction actPdfPassword = new RemoveAction();
			    actPdfPassword.ElementName = "PdfPassword";
			
			    RemoveAction actSendMail = new RemoveAction();
			    actSendMail.ElementName = "SendMail";
			
			    RemoveAction actHtml = new RemoveAction();
			    actHtml.ElementName = "ExportHtml";
			
			    RemoveAction actxls = new RemoveAction();
			    actxls.ElementName = "ExportXls";
			
			    RemoveAction actcsv = new RemoveAction();
			    actcsv.ElementName = "ExportCsv";
			
			    RemoveAction actraw = new RemoveAction();
			    actraw.ElementName = "ExportRaw";
			
			    RemoveAction actTxt = new RemoveAction();
			    actTxt.ElementName = "ExportTxt";
			
			    RemoveAction actxlsx = new RemoveAction();
			    actxlsx.ElementName = "ExportXlsx";
			
			    RemoveAction actrtf = new RemoveAction();
			    actrtf.ElementName = "ExportRtf";
			
			    RemoveAction actimage = new RemoveAction();
			    actimage.ElementName = "ExportPng";
			
			    RemoveAction actSendFile = new RemoveAction();
			    actSendFile.ElementName = "SendFile";
			
			    RemoveAction actExportDocx = new RemoveAction();
			    actExportDocx.ElementName = "ExportDocx";
			
			    DocumentCommandProvider cmdProvider = new DocumentCommandProvider();
			    cmdProvider.Actions.Add(actCombinePdfs);
			    cmdProvider.Actions.Add(actPdfPassword);
			    cmdProvider.Actions.Add(actSendMail);
			    cmdProvider.Actions.Add(actHtml);
			    cmdProvider.Actions.Add(actxls);
			    cmdProvider.Actions.Add(actcsv);
			    cmdProvider.Actions.Add(actraw);
			    cmdProvider.Actions.Add(actTxt);
			    cmdProvider.Actions.Add(actSendFile);
			    cmdProvider.Actions.Add(actxlsx);
			    cmdProvider.Actions.Add(actrtf);
			    cmdProvider.Actions.Add(actimage);
			    cmdProvider.Actions.Add(actExportDocx);
			
			    // The preview shares this window's resources so that the page templates and styles
			    // it refers to can be resolved.
			    window1.Resources = this.Resources;
			    window1.PreviewControl.FontSize = 12;
			    window1.PreviewControl.FontFamily = new System.Windows.Media.FontFamily("Arial unicode MS");
			    window1.PreviewControl.ShowPageMargins = false;
			    window1.PreviewControl.CommandProvider = cmdProvider;
			
			    window1.Icon = new BitmapImage(new Uri("Data/Dialog.ico", UriKind.Relative));
			
			    Mouse.OverrideCursor = null;
			    window1.ShowDialog();
			}
			else
			{
			    Mouse.OverrideCursor = null;
			    link1.PrintDirect();
			}
        }

		/// <summary>
		/// Event Window_Closed
		/// </summary>
	    private void Window_Closed(object sender, EventArgs e)
        {
			// The grid is detached and both players are stopped and released when the window
			// closes.
			gridData.ItemsSource = null;
			bgPlayer.Stop();
			bgPlayer.Close();
			soundPlayer.Stop();
			soundPlayer.Dispose();
        }

        #region 重新排序

        /// <summary>
        /// Replaces absent winners. dt holds saved rows in the F-column layout. Each row's matching
        /// house row is moved to position TotalWinners - 1, and each matching winner is removed
        /// from dtWinners. The saved rows are then deleted, the counters moved back, and new
        /// candidates appended, so the next round redraws exactly those places.
        /// </summary>
        public void DoRemoveAbsenceWinner(System.Data.DataTable dt)
        {
			#region 更改围数据表的顺序
			if (App.UseHouseData)
			{
			    for (int i = 0; i < dt.Rows.Count; i++)
			    {
			        int intColumn = 0;
			        DataRow _row = dt.Rows[i];
			
			        for (int j = 0; j < dtHouse.Rows.Count; j++)
			        {
			            DataRow dr = dtHouse.Rows[j];
			
			            for (int k = 0; k < HouseColumnList.Count; k++)
			            {
			                string strHouseFiled = "";
			                if (ShowSerial)
			                    strHouseFiled = "F" + (k + 1).ToString();
			                else
			                    strHouseFiled = "F" + (k).ToString();

                            // intColumn counts matches and resets on any mismatch, so it reaches
                            // HouseColumnList.Count only when every house field matches.
                            if (dr[HouseColumnList[k].FieldName].ToString() == _row[strHouseFiled].ToString())
			                {
			                    intColumn ++;
			                }
			                else
			                    intColumn = 0;
			            }
			
			            if (intColumn == HouseColumnList.Count)
			            {
			                DataRow NewDataRow = dtHouse.NewRow();
			                NewDataRow.ItemArray = dr.ItemArray;
			                dtHouse.Rows.Remove(dr);
			                // After the removal, the copy is inserted at index TotalWinners - 1.
			                // With TotalWinners 10, it lands at index 9, the last position used
			                // for this scene.
			                dtHouse.Rows.InsertAt(NewDataRow, TotalWinners - 1);
			
			                // Setting blnDrawCached stops DoGetDrawData from fetching the
			                // house data again, which would undo the reordering.
			                blnDrawCached = true;
			                break;
			            }
			        }
			    }
			}
			#endregion
			
			#region 更改人员数据表的顺序
			for (int i = 0; i < dt.Rows.Count; i++)
			{
			    int intColumn = 0;
			    DataRow _row = dt.Rows[i];
			
			    for (int j = 0; j < dtWinners.Rows.Count; j++)
			    {
			        DataRow dr = dtWinners.Rows[j];
			
			        for (int k = 0; k < CustomerColumnList.Count; k++)
			        {
			            string strCustomerFiled = "";
			            if (ShowSerial)
			                strCustomerFiled = "F" + (HouseColumnList.Count + k + 1).ToString();
			            else
			                strCustomerFiled = "F" + (HouseColumnList.Count + k).ToString();

                        if (dr[CustomerColumnList[k].FieldName].ToString() == _row[strCustomerFiled].ToString())
			            {
			                intColumn ++;
			            }
			            else
			                intColumn = 0;
			        }
			
			        if (intColumn == CustomerColumnList.Count)
			        {
			            // Removing the row shifts every later winner up by one place.
			            dtWinners.Rows.Remove(dr);
			            blnDrawCached = true;
			            break;
			        }
			    }
			}
			#endregion
			
			// Save Winners
			string strScene;
			strScene = App.Table_Scene + CurrentScene.ToString();
			Database.TableRecord table = new Database.TableRecord();
			table.SetTableName(strScene);
			for (int i = 0; i < dt.Rows.Count; i++)
			{
			    // The saved rows are deleted by the id held in App.KeyColumnFieldNameAbs, which
			    // must parse as an int.
			    int intWinnerSerial = int.Parse(dt.Rows[i][App.KeyColumnFieldNameAbs].ToString());
			    table.DeleteById(intWinnerSerial);
			}
			
			SceneComplete = false;
			
			// Example: 10 saved and 2 absent move InnerDrawStart back to 8, and the next round
			// draws those 2 places.
			InnerDrawStart = InnerDrawStart - dt.Rows.Count;
			ShowIndex = ShowIndex - dt.Rows.Count;
			HouseDrawIndex = HouseDrawIndex - dt.Rows.Count;
			
			// The redraw round is the number of absentees, capped at one screen of rows.
			if ((DataRows * BlockList.Count) >= dt.Rows.Count)
			    RoundDrawCount = dt.Rows.Count;
			else
			    RoundDrawCount = (DataRows * BlockList.Count);
			
			Draws.DrawScene scene = new Draws.DrawScene();
			scene.OpenSceneById(SceneID);
			if (scene.LoadScene())
			{
			    int intCustomerGroupID = scene.CustomerGroupID;
			    DataAccess.CustomerTable customers = new DataAccess.CustomerTable();
			    // As many new candidates as there were absentees are queried with the scene's rule
			    // group and merged into dtWinners.
			    DataTable dtPreDef = customers.QueryCustomersFiltered(intCustomerGroupID, dt.Rows.Count, scene.RuleGroupID);
			    dtWinners.Merge(dtPreDef);
			}
			scene.CloseReader();
			scene = null;
			
			// Modify Record Counts from those selected
			PipelineData.PipelineRecord pipeline = new PipelineData.PipelineRecord();
			pipeline.RunCommandById(SceneID);
        }
		
        #endregion

		/// <summary>
		/// Event bExit_ItemClick
		/// </summary>
		private void bExit_ItemClick(object sender, ItemClickEventArgs e)
        {
			if (MessageBox.Show("确定要退出抽奖吗？", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
			    // The timer is stopped before closing so that no tick runs against a closing
			    // window.
			    if (rollTimer.IsEnabled)
			        rollTimer.Stop();
			    Close();
			}
        }

		/// <summary>
		/// Event bPrint_ItemClick
		/// </summary>
		private void bPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
			DoPrint();
        }

		/// <summary>
		/// Event bAbsence_ItemClick
		/// </summary>
		private void bAbsence_ItemClick(object sender, ItemClickEventArgs e)
        {
			// The same conditions as cmdAbsence_CanExecute are checked again here.
			if (!SceneComplete || !NewID)
			    return;
			
			string strScene = App.Table_Scene + CurrentScene.ToString();
			string strNameTable = App.Table_Winner + CurrentScene.ToString();
			if (!App.DoTableExist(strScene))
			{
			    MessageBox.Show("本场景还没有中奖记录！", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
			    return;
			}
			
			frmAbsence frm = new frmAbsence() { Owner = this };
			frm.DoGetWinnerHeaders(strNameTable);
			frm.DoGetWinners(strScene);
			frm.ShowDialog();
        }

		/// <summary>
		/// Event bNextScene_ItemClick
		/// </summary>
		private void bNextScene_ItemClick(object sender, ItemClickEventArgs e)
        {
			// Scene changes are ignored while a roll is running.
			if (AllowDrawing)
			    return;
			
			// Moving on from an unfinished scene asks the operator for confirmation first. DoNextScene
			// then loads the next scene, or reports that this is the last one.
			if (!SceneComplete && MessageBox.Show("本场景还没有抽完，是否进入下一场景？", App.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
			    return;
			
			DoNextScene();
        }

		/// <summary>
		/// Event bShowScene_ItemClick
		/// </summary>
		private void bShowScene_ItemClick(object sender, ItemClickEventArgs e)
        {
			// The round-winner panel's timer and the background music are paused while the modal
			// show window is open, and resumed after ShowDialog returns.
			object obj = cvLorlelor.FindName("cvRoundWinner");
			if (obj is ucRoundWinner)
			    (obj as ucRoundWinner).DoStopTimer();
			
			bgPlayer.Pause();
			// The show window is placed over this window with the same size, and its canvas gets
			// the same size too.
			frmShow frm = new frmShow() { Owner = this, Width = this.Width, Height = this.Height, Left = Left, Top = Top, cvShow = { Width = this.Width, Height = this.Height } };
			frm.DoShowScene(SceneID);
			frm.ShowDialog();
			bgPlayer.Play();
			
			obj = cvLorlelor.FindName("cvRoundWinner");
			if (obj is ucRoundWinner)
			    (obj as ucRoundWinner).DoStartTimer();
        }

		/// <summary>
		/// Event bShowOnce_ItemClick
		/// </summary>
		private void bShowOnce_ItemClick(object sender, ItemClickEventArgs e)
        {
			object obj = cvLorlelor.FindName("cvRoundWinner");
			if (obj is ucRoundWinner)
			    (obj as ucRoundWinner).DoStopTimer();
			
			bgPlayer.Pause();
			frmShow frm = new frmShow() { Owner = this, Width = this.Width, Height = this.Height, Left = Left, Top = Top, cvShow = { Width = this.Width, Height = this.Height } };
			// Only the last round's grid table is passed, so only that round is shown.
			frm.DoShowOnce(SceneID, (DataTable)gridData.ItemsSource);
			frm.ShowDialog();
			bgPlayer.Play();
			
			obj = cvLorlelor.FindName("cvRoundWinner");
			if (obj is ucRoundWinner)
			    (obj as ucRoundWinner).DoStartTimer();
        }

		/// <summary>
		/// Event bShowAllScene_ItemClick
		/// </summary>
		private void bShowAllScene_ItemClick(object sender, ItemClickEventArgs e)
        {
			object obj = cvLorlelor.FindName("cvRoundWinner");
			if (obj is ucRoundWinner)
			    (obj as ucRoundWinner).DoStopTimer();
			
			bgPlayer.Pause();
			frmShow frm = new frmShow() { Owner = this, Width = this.Width, Height = this.Height, Left = Left, Top = Top, cvShow = { Width = this.Width, Height = this.Height } };
			frm.DoShowAll();
			frm.ShowDialog();
			bgPlayer.Play();
			
			obj = cvLorlelor.FindName("cvRoundWinner");
			if (obj is ucRoundWinner)
			    (obj as ucRoundWinner).DoStartTimer();
        }

		/// <summary>
		/// Event PageHeader_Initialized
		/// </summary>
		private void PageHeader_Initialized(object sender, EventArgs e)
        {
			// HeaderAlign 0 is centre, 1 left and 2 right. Any other value keeps the template's
			// alignment.
			if (NewPageHeaderFooter)
			{
			    TextEdit edit = (TextEdit)sender;
			    edit.EditValue = HeaderText;
			    edit.FontFamily = new System.Windows.Media.FontFamily(HeaderFontName);
			    edit.FontSize = HeaderFontSize;
			    edit.FontWeight = HeaderFontBold ? FontWeights.Bold : FontWeights.Normal;
			    edit.FontStyle = HeaderFontItalic ? FontStyles.Italic : FontStyles.Normal;
			    switch (HeaderAlign)
			    {
			        case 0:
			            edit.HorizontalContentAlignment = HorizontalAlignment.Center;
			            break;
			        case 1:
			            edit.HorizontalContentAlignment = HorizontalAlignment.Left;
			            break;
			        case 2:
			            edit.HorizontalContentAlignment = HorizontalAlignment.Right;
			            break;
			    }
			}
        }

		/// <summary>
		/// Event PageFooter_Initialized
		/// </summary>
		private void PageFooter_Initialized(object sender, EventArgs e)
        {
			// Footer text and alignment follow the same 0/1/2 mapping as the header.
			if (ShowFooter)
			{
			    TextEdit edit = (TextEdit)sender;
			    edit.EditValue = FooterText;
			    edit.FontFamily = new System.Windows.Media.FontFamily(FooterFontName);
			    edit.FontSize = FooterFontSize;
			    edit.FontWeight = FooterFontBold ? FontWeights.Bold : FontWeights.Normal;
			    edit.FontStyle = FooterFontItalic ? FontStyles.Italic : FontStyles.Normal;
			    switch (FooterAlign)
			    {
			        case 0:
			            edit.HorizontalContentAlignment = HorizontalAlignment.Center;
			            break;
			        case 1:
			            edit.HorizontalContentAlignment = HorizontalAlignment.Left;
			            break;
			        case 2:
			            edit.HorizontalContentAlignment = HorizontalAlignment.Right;
			            break;
			    }
			}
        }

		/// <summary>
		/// Event PageNumber_Initialized
		/// </summary>
		private void PageNumber_Initialized(object sender, EventArgs e)
        {
			if (ShowPageNumber)
			{
			    TextEdit edit = (TextEdit)sender;
			    // Formats 0 to 7 pick the page-number text. Any other value leaves the template's
			    // text as it is.
			    switch (PageNumberFormat)
			    {
			        case 0:
			            edit.EditValue = "[Page #]";
			            break;
			        case 1:
			            edit.EditValue = "[Page #]/[Pages #]";
			            break;
			        case 2:
			            edit.EditValue = "第[Page #]页";
			            break;
			        case 3:
			            edit.EditValue = "第[Page #]页 共[Pages #]页";
			            break;
			        case 4:
			            edit.EditValue = "- [Page #] -";
			            break;
			        case 5:
			            edit.EditValue = "Page [Page #]";
			            break;
			        case 6:
			            edit.EditValue = "Page [Page #] of [Pages #]";
			            break;
			        case 7:
			            edit.EditValue = "[Page #] / [Pages #]";
			            break;
			    }
			    edit.FontFamily = new System.Windows.Media.FontFamily(PageNumberFontName);
			    edit.FontSize = PageNumberFontSize;
			    edit.FontWeight = PageNumberFontBold ? FontWeights.Bold : FontWeights.Normal;
			    edit.FontStyle = PageNumberFontItalic ? FontStyles.Italic : FontStyles.Normal;
			    switch (PageNumberAlign)
			    {
			        case 0:
			            edit.HorizontalContentAlignment = HorizontalAlignment.Center;
			            break;
			        case 1:
			            edit.HorizontalContentAlignment = HorizontalAlignment.Left;
			            break;
			        case 2:
			            edit.HorizontalContentAlignment = HorizontalAlignment.Right;
			            break;
			    }
			}
        }

		/// <summary>
		/// Event FooterItem_Initialized
		/// </summary>
		private void FooterItem_Initialized(object sender, EventArgs e)
        {
			// The footer item is collapsed when footers are off. PageFooterTemplate may still be
			// used for page numbers alone.
			if (!ShowFooter)
			    (sender as LayoutItem).Visibility = Visibility.Collapsed;
        }

		/// <summary>
		/// Event PageNumberItem_Initialized
		/// </summary>
		private void PageNumberItem_Initialized(object sender, EventArgs e)
        {
			if (!ShowPageNumber)
			    (sender as LayoutItem).Visibility = Visibility.Collapsed;
        }

		/// <summary>
		/// Event bPrintScene_ItemClick
		/// </summary>
		private void bPrintScene_ItemClick(object sender, ItemClickEventArgs e)
        {
			// The grid source is switched to the whole scene table for printing, and afterwards a
			// copy of the previous source is restored. If the scene table does not exist, the
			// current grid is printed.
			DataTable dt = new DataTable();
			if (gridData.ItemsSource != null)
			    dt = ((DataTable)gridData.ItemsSource).Copy();
			
			string strScene = App.Table_Scene + CurrentScene.ToString();
			if (App.DoTableExist(strScene))
			{
			    Database.TableRecord table = new Database.TableRecord();
			    table.SetTableName(strScene);
			    gridData.ItemsSource = table.LoadTable();
			    tvData.BestFitColumns();
			    gridData.ShowLoadingPanel = false;
			    table = null;
			}
			
			DoPrint();
			gridData.ItemsSource = dt;
        }
				
		/// <summary>
		/// Event Pipline
		/// </summary>
		private void Pipline(object sender, ItemClickEventArgs e)
        {
			// Runs pipeline processing again for every scene up to the current one. Records
			// already marked processed are skipped inside DoRunPipeline.
			for (int i = 1; i <= CurrentScene; i++)
			{
			    // Scene orders whose scene cannot be loaded are skipped.
			    int intSceneID = 0;
			    Draws.DrawScene scene = new Draws.DrawScene();
			    scene.OpenSceneByOrder(i);
			    if (scene.LoadScene())
			        intSceneID = scene.SceneID;
			    scene.CloseReader();
			    scene = null;
			
			    if (intSceneID <= 0)
			        continue;
			
			    DoRunPipeline(intSceneID, i);
			}
        }
    }
}
