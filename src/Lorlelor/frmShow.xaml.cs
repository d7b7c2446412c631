/*
 * Renders a stored scene (background, shapes, text and, for the free license type, a watermark)
 * into the image control, then animates a table of result rows inside a rectangular show area of
 * that scene. DoShowScene and DoShowOnce build the static scene into _HouseDrawing, render the
 * result table into the RTBShow bitmap through DoRegenerateResult or DoRegenerateResults, and
 * start a DispatcherTimer. Each tick crops a strip of RTBShow and lays it over the scene: the
 * strip first rises from the area's bottom edge until it fills the area, then scrolls upward until
 * the bitmap is used up. When DoShowAll has set _AutoNewScene, the end of a scroll chains through
 * DoPlayNext to the scene with the next order, wrapping to order 1. The scroll counters, the
 * show-area fields and RTBShow are shared between the show methods and the tick handler, so they
 * must be set before the timer starts.
 */
using DevExpress.Xpf.Bars;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DataBlockStore;

namespace Lorlelor
{
    public partial class frmShow : Window
    {

        /// <summary>
        /// The single animation timer. Each show method builds a new one, and the tick handler and
        /// the closed handler stop it.
        /// </summary>
        DispatcherTimer DTTimer = null;
        /// <summary>
        /// Bitmap of the rendered result table that each tick crops from. It is rendered at 96 DPI,
        /// so its pixel sizes equal the device-independent units used for the show area.
        /// </summary>
        RenderTargetBitmap RTBShow;

        /// <summary>
        /// Number of rows at the top of RTBShow already scrolled out; once scrolling has begun, the
        /// crop window starts at this row.
        /// </summary>
        Int32 _ScrollCounter;//Counter Which Has Show Rows
        /// <summary>
        /// Height in pixels of the strip drawn this tick: it grows by one per tick during the
        /// reveal and shrinks as the crop window nears the end of the bitmap.
        /// </summary>
        Int32 _ScrollPixcelCounter;//Counter Which Has Show Pixcels
        /// <summary>
        /// Only changes when RTBShow is shorter than the show area: the number of pixels the fully
        /// revealed strip has risen above the area's bottom edge.
        /// </summary>
        Int32 _ScrollPixcelCounter2;//Backup Counter Which Has Show Pixcels
        /// <summary>
        /// Show area inside the scene, in canvas units, copied from the scene record by DoShowScene
        /// and DoShowOnce and read by every tick.
        /// </summary>
        Int32 _AutoShowTop;
        Int32 _AutoShowLeft;
        Int32 _AutoShowHeight;
        /// <summary>
        /// Copy of the static scene drawing. Each tick layers the current strip over it, and at the
        /// end of a scroll it is shown alone.
        /// </summary>
        DrawingVisual _HouseDrawing;
        /// <summary>
        /// False during the reveal phase; set to true once the strip fills the show area, after
        /// which the crop window moves down the bitmap.
        /// </summary>
        Boolean _AutoScroll = false;
        /// <summary>
        /// Set only by DoShowAll. When true, the end of a scroll stops the timer and moves to the
        /// next scene instead of restarting the same table.
        /// </summary>
        Boolean _AutoNewScene = false;
        /// <summary>
        /// Order of the scene on screen. DoPlayNext adds one to it to find the next scene and its
        /// results table.
        /// </summary>
        Int32 _BackupAutoShowSceneOrder;

        /// <summary>
        /// One player reused across scenes; DoPlayNext and the closed handler stop and close it
        /// before it is reused or discarded.
        /// </summary>
        MediaPlayer _ShowSceneMusicPlayer = new MediaPlayer();
        /// <summary>
        /// Copied from the scene's loop flag and read by the MediaEnded handler when the track
        /// finishes.
        /// </summary>
        bool _ShowSceneMusicConLoop = false;

        public frmShow()
        {
            InitializeComponent();

            // A 1x1 placeholder keeps RTBShow non-null, so a tick that runs before any table is
            // rendered can read its size instead of stopping the timer.
            RTBShow = new System.Windows.Media.Imaging.RenderTargetBitmap(1, 1,
                  96, 96, System.Windows.Media.PixelFormats.Default);
        }
        /// <summary>
        /// Closes the window on Escape, or on T, W or A pressed with Control alone. The equality
        /// test on Modifiers means Control combined with Shift or Alt does not match.
        /// </summary>
        private void F_KeyDown(object sender, KeyEventArgs e)
        {
            if ((Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.T) || (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.W) || (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.A) || e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Shows one scene and starts its animation. The argument is passed to QueryScenesByGameId,
        /// and the record found supplies the scene id, order, show area, music and speed. The
        /// counters are reset so the reveal starts from an empty area. If no record loads, nothing
        /// is drawn, but a new timer is still built, DoRegenerateResult is called and the timer is
        /// started.
        /// </summary>
        public void DoShowScene(int intSceneID)
        {
            #region License Checking
            // Dongle license: the configuration byte read at index 21 must equal 89, otherwise the
            // method returns before anything is drawn or the timer is touched.
            if (App.License() == LicenseType.HASP)
            {
                Int32 iVer;
                LicenseGuard.DongleLicense mHaspObj = new LicenseGuard.DongleLicense();
                iVer = mHaspObj.ReadConfigByte(21);
                if (iVer - 89 != 0)
                {
                    return;
                }
            }
            // Hire license: each check below returns silently on failure. The activation string
            // must be at least 30 characters long, so that the Substring at index 28 stays inside
            // it; one character of it is then compared, the hardware id must match, and the
            // remaining run count must be between 1 and the total.
            if (App.License() == LicenseType.Hire)
            {
                Int32 iTotalRuns;
                Int32 iRemainRuns;
                iTotalRuns = License.Status.GetTotalRuns();
                iRemainRuns = License.Status.GetRemainingRuns();
                string sLicense;
                if (App.ActivationLicense.Length < 30)
                {
                    return;
                }
                sLicense = App.ActivationLicense.Substring(0 + 28, 1);
                if (sLicense != Convert.ToString(102))
                {
                    return;
                }
                if (App.LicenseHardwareID != License.Status.GetHardwareID(true, true, false, false))
                {
                    return;
                }
                if (iRemainRuns == 0 || iRemainRuns > iTotalRuns)
                {
                    return;
                }
            }
            #endregion

            DrawingVisual sceneVisual = new DrawingVisual();
            DisplayModels.SceneRecord sceneObj = new DisplayModels.SceneRecord();

            Int32 _SceneID = 0;
            // LoadFromReader is true only when a row was read, and only then are the scene's
            // fields copied into the form.
            sceneObj.QueryScenesByGameId(intSceneID);
            if (sceneObj.LoadFromReader())
            {
                // Zero all three scroll counters so that the next tick begins a fresh reveal from
                // an empty show area.
                _ScrollCounter = 0;
                _ScrollPixcelCounter = 0;
                _ScrollPixcelCounter2 = 0;
                // Recorded so that DoPlayNext can compute the next order from the scene now
                // showing.
                _BackupAutoShowSceneOrder = sceneObj.SceneOrder;
                _SceneID = sceneObj.ShowSceneID;
                _AutoShowLeft = sceneObj.ShowAreaLeft;
                _AutoShowTop = sceneObj.ShowAreaTop;
                _AutoShowHeight = sceneObj.ShowAreaHeight;
                Int32 iBackMusicID = sceneObj.BackMusicID;
                _ShowSceneMusicConLoop = sceneObj.BackMusicLoop;

                // Look up the background track by its id. When no record is read, the path stays
                // as initialised.
                Audio.MusicRecord musObj = new Audio.MusicRecord();
                musObj.OpenById(iBackMusicID);
                string sMusFile = "";
                if (musObj.LoadNextRecord())
                {
                    sMusFile = musObj.TempPath;
                }
                musObj.CloseReader();
                musObj = null;
                // Any exception from opening or playing the track is swallowed, so a missing or
                // unreadable track leaves the scene silent but still drawn. Whether the track
                // restarts at its end is decided by the MediaEnded handler.
                try
                {
                    _ShowSceneMusicPlayer.MediaEnded += new EventHandler(DoHandleShowSceneMusicPlayerShowMusicEventHandler);
                    _ShowSceneMusicPlayer.Open(new Uri(sMusFile));
                    _ShowSceneMusicPlayer.Play();
                }
                catch
                {

                }

                DrawingImage DIHouse;
                // Everything drawn in this block becomes the static scene. Later drawing covers
                // earlier, so the order is background, then shapes, then text, then the watermark.
                using (DrawingContext dc = sceneVisual.RenderOpen())
                {
                    // A background picture is stretched to the canvas size; otherwise the stored
                    // colour string is parsed by ColorConverter and fills the same rectangle.
                    if (sceneObj.BackPicture != null)
                    {
                        dc.DrawImage(sceneObj.BackPicture, new Rect(0, 0, cvShow.Width, cvShow.Height));
                    }
                    else
                    {
                        System.Windows.Media.SolidColorBrush hBackBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(sceneObj.BackColor));
                        dc.DrawRectangle(hBackBrush, new System.Windows.Media.Pen(), new Rect(0, 0, cvShow.Width, cvShow.Height));
                    }

                    #region Show Shape

                    ShowShapeStorage.SceneShapeStore hShapeObj = new ShowShapeStorage.SceneShapeStore();
                    // Reads the shapes of this scene, with true passed as the second argument;
                    // MoveNext advances one shape per loop pass.
                    hShapeObj.DoRead(_SceneID, true);
                    while (hShapeObj.MoveNext())
                    {
                        // Fill and border colours are colour strings parsed per shape, and the
                        // border width sets the pen thickness.
                        System.Windows.Media.SolidColorBrush hShapeColorBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hShapeObj.Color));

                        System.Windows.Media.Pen hShapePen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hShapeObj.BorderColor)), hShapeObj.BorderWidth);
                        // Shape type 0 is drawn as a rectangle from its left, top, width and
                        // height; type 1 as an ellipse inscribed in the same box. Any other type
                        // value draws nothing.
                        if (hShapeObj.ShapeType == 0)
                        {
                            dc.DrawRectangle(hShapeColorBrush, hShapePen, new Rect(hShapeObj.Left, hShapeObj.Top, hShapeObj.Width, hShapeObj.Height));
                        }
                        if (hShapeObj.ShapeType == 1)
                        {
                            // The centre is the box midpoint and the radii are half the sizes: a
                            // box at (10, 20) sized 100 by 40 gives centre (60, 40) with radii 50
                            // and 20.
                            Point center = new Point() { X = hShapeObj.Left + (hShapeObj.Width / 2), Y = hShapeObj.Top + (hShapeObj.Height / 2) };
                            dc.DrawEllipse(hShapeColorBrush, hShapePen, center, hShapeObj.Width / 2, hShapeObj.Height / 2);
                        }

                    }
                    hShapeObj.DoClose();
                    hShapeObj = null;

                    #endregion

                    #region Show Text

                    ShowTextStorage.ShowTextElement hFormTextObj = new ShowTextStorage.ShowTextElement();
                    hFormTextObj.DoRead(_SceneID);
                    // Each text element is drawn with its own font, colour, size, weight, style
                    // and rotation.
                    while (hFormTextObj.Reading())
                    {
                        string _text = hFormTextObj.Content;
                        // Direction 1 passes the content through App.DoVerticalText before the
                        // text is laid out.
                        if (hFormTextObj.Direction == 1)
                        {
                            _text = App.DoVerticalText(_text);
                        }
                        // The size 32 given here is replaced for the whole text by SetFontSize on
                        // the next line.
                        FormattedText ftext = new FormattedText(_text, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(hFormTextObj.FontName), 32, new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hFormTextObj.Color)));
                        ftext.SetFontSize(hFormTextObj.FontSize);
                        if (hFormTextObj.FontBold)
                        {
                            ftext.SetFontWeight(FontWeights.Bold);
                        }

                        if (hFormTextObj.FontItalic)
                        {
                            ftext.SetFontStyle(FontStyles.Italic);
                        }
                        // The rotation pivots on the text's own anchor point, so the text turns in
                        // place; Pop removes the transform so the next element is drawn unrotated.
                        RotateTransform rtTextForm = new RotateTransform(hFormTextObj.Angle, hFormTextObj.Left, hFormTextObj.Top);
                        dc.PushTransform(rtTextForm);
                        dc.DrawText(ftext, new Point(hFormTextObj.Left, hFormTextObj.Top));

                        dc.Pop();
                    }
                    hFormTextObj.DoClose();
                    hFormTextObj = null;

                    #endregion

                    #region Watermark

                    // Free license only: two bold notice lines are drawn at the top left, both in
                    // one of three colours chosen at random.
                    if (App.License() == LicenseType.Free)
                    {

                        Brush WatermarkColor = null;
                        System.Random R = new System.Random();
                        // Next(100) yields 0 to 99, and modulo 3 picks the colour: 34 of those
                        // values give 0, and 33 each give 1 and 2.
                        Int32 t = R.Next(100) % 3;
                        switch (t)
                        {
                            case 0:
                                WatermarkColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFD4D7D9"));
                                break;
                            case 1:
                                WatermarkColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFE49F"));
                                break;
                            default:
                                WatermarkColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFB3CCE3"));
                                break;
                        }

                        FormattedText mftext = new FormattedText("未授权版本, 有效期7天", System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface("微软雅黑"), 30, WatermarkColor);
                        mftext.SetFontWeight(FontWeights.Bold);
                        dc.DrawText(mftext, new Point(10, 10));
                        double th = mftext.Height;
                        mftext = new FormattedText("连接www.lottery-vendor.example获得更多授权", System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface("幼圆"), 24, WatermarkColor);
                        mftext.SetFontWeight(FontWeights.Bold);
                        dc.DrawText(mftext, new Point(10, 12 + th));
                    }
                    #endregion
                }

                // The finished drawing becomes the image source at once, so the static scene is
                // visible before the first tick.
                DIHouse = new System.Windows.Media.DrawingImage(sceneVisual.Drawing);

                imgShow.Source = DIHouse;

                // A separate visual holding the same drawing, read by each tick as the base layer
                // under the strip.
                _HouseDrawing = new DrawingVisual();
                using (DrawingContext dc = _HouseDrawing.RenderOpen())
                {
                    dc.DrawDrawing(DIHouse.Drawing);
                }

            }//ReadSucceeded                                

            if (DTTimer != null)
            {
                DTTimer = null;
            }
            // A new timer on this window's dispatcher replaces the reference held in DTTimer.
            DTTimer = new DispatcherTimer(DispatcherPriority.Normal, this.Dispatcher);
            // The interval is 100 minus the scene's speed, in milliseconds, so a higher speed
            // ticks faster: speed 80 gives a tick every 20 ms.
            DTTimer.Interval = new TimeSpan(0, 0, 0, 0, 100 - sceneObj.ShowSpeed);
            DTTimer.Tick += new EventHandler(DoHandleShowSceneTimerTickEventHandler);

            // RTBShow must be rendered before Start, because every tick crops from it.
            this.DoRegenerateResult(_SceneID);



            DTTimer.Start();
            // The scene reader is closed only here, after ShowSpeed has been read for the
            // interval.
            sceneObj.CloseReader();
        }
        /// <summary>
        /// Shows a scene the same way as DoShowScene, but the result rows come from the caller's
        /// table through DoRegenerateResults instead of the scene's stored results table. Unlike
        /// DoShowScene it leaves the three scroll counters at their current values.
        /// </summary>
        public void DoShowOnce(int intSceneID, DataTable dtWinner)
        {
            #region License Checking
            // Same dongle check as DoShowScene: byte 21 must equal 89, or nothing is shown.
            if (App.License() == LicenseType.HASP)
            {
                Int32 iVer;
                LicenseGuard.DongleLicense mHaspObj = new LicenseGuard.DongleLicense();
                iVer = mHaspObj.ReadConfigByte(21);
                if (iVer - 89 != 0)
                {
                    return;
                }
            }
            // Same hire checks as DoShowScene, each returning silently before any drawing.
            if (App.License() == LicenseType.Hire)
            {
                Int32 iTotalRuns;
                Int32 iRemainRuns;
                iTotalRuns = License.Status.GetTotalRuns();
                iRemainRuns = License.Status.GetRemainingRuns();
                string sLicense;
                if (App.ActivationLicense.Length < 30)
                {
                    return;
                }
                sLicense = App.ActivationLicense.Substring(0 + 28, 1);
                if (sLicense != Convert.ToString(102))
                {
                    return;
                }
                if (App.LicenseHardwareID != License.Status.GetHardwareID(true, true, false, false))
                {
                    return;
                }
                if (iRemainRuns == 0 || iRemainRuns > iTotalRuns)
                {
                    return;
                }
            }
            #endregion
            DrawingVisual sceneVisual = new DrawingVisual();
            DisplayModels.SceneRecord sceneObj = new DisplayModels.SceneRecord();

            Int32 _SceneID = 0;
            sceneObj.QueryScenesByGameId(intSceneID);
            if (sceneObj.LoadFromReader())
            {
                // Copy order, show area and music settings from the scene record, exactly as
                // DoShowScene does.
                _BackupAutoShowSceneOrder = sceneObj.SceneOrder;
                _SceneID = sceneObj.ShowSceneID;
                _AutoShowLeft = sceneObj.ShowAreaLeft;
                _AutoShowTop = sceneObj.ShowAreaTop;
                _AutoShowHeight = sceneObj.ShowAreaHeight;
                Int32 iBackMusicID = sceneObj.BackMusicID;
                _ShowSceneMusicConLoop = sceneObj.BackMusicLoop;

                Audio.MusicRecord musObj = new Audio.MusicRecord();
                musObj.OpenById(iBackMusicID);
                string sMusFile = "";
                if (musObj.LoadNextRecord())
                {
                    sMusFile = musObj.TempPath;
                }
                musObj.CloseReader();
                musObj = null;
                // Exceptions while opening or playing the track are ignored, leaving the scene
                // silent but drawn.
                try
                {
                    _ShowSceneMusicPlayer.MediaEnded += new EventHandler(DoHandleShowSceneMusicPlayerShowMusicEventHandler);
                    _ShowSceneMusicPlayer.Open(new Uri(sMusFile));
                    _ShowSceneMusicPlayer.Play();
                }
                catch
                {

                }

                DrawingImage DIHouse;
                // Draws the same layers in the same order as DoShowScene: background, shapes,
                // text, watermark.
                using (DrawingContext dc = sceneVisual.RenderOpen())
                {
                    if (sceneObj.BackPicture != null)
                    {
                        dc.DrawImage(sceneObj.BackPicture, new Rect(0, 0, cvShow.Width, cvShow.Height));
                    }
                    else
                    {
                        System.Windows.Media.SolidColorBrush hBackBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(sceneObj.BackColor));
                        dc.DrawRectangle(hBackBrush, new System.Windows.Media.Pen(), new Rect(0, 0, cvShow.Width, cvShow.Height));
                    }

                    #region Show Shape

                    ShowShapeStorage.SceneShapeStore hShapeObj = new ShowShapeStorage.SceneShapeStore();
                    hShapeObj.DoRead(_SceneID, true);
                    while (hShapeObj.MoveNext())
                    {
                        System.Windows.Media.SolidColorBrush hShapeColorBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hShapeObj.Color));

                        System.Windows.Media.Pen hShapePen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hShapeObj.BorderColor)), hShapeObj.BorderWidth);
                        // Type 0 is a rectangle and type 1 an ellipse in the same box; other types
                        // draw nothing.
                        if (hShapeObj.ShapeType == 0)
                        {
                            dc.DrawRectangle(hShapeColorBrush, hShapePen, new Rect(hShapeObj.Left, hShapeObj.Top, hShapeObj.Width, hShapeObj.Height));
                        }
                        if (hShapeObj.ShapeType == 1)
                        {
                            Point center = new Point() { X = hShapeObj.Left + (hShapeObj.Width / 2), Y = hShapeObj.Top + (hShapeObj.Height / 2) };
                            dc.DrawEllipse(hShapeColorBrush, hShapePen, center, hShapeObj.Width / 2, hShapeObj.Height / 2);
                        }

                    }
                    hShapeObj.DoClose();
                    hShapeObj = null;

                    #endregion

                    #region Show Text

                    ShowTextStorage.ShowTextElement hFormTextObj = new ShowTextStorage.ShowTextElement();
                    hFormTextObj.DoRead(_SceneID);
                    while (hFormTextObj.Reading())
                    {
                        string _text = hFormTextObj.Content;
                        if (hFormTextObj.Direction == 1)
                        {
                            _text = App.DoVerticalText(_text);
                        }
                        FormattedText ftext = new FormattedText(_text, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(hFormTextObj.FontName), 32, new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hFormTextObj.Color)));
                        ftext.SetFontSize(hFormTextObj.FontSize);
                        if (hFormTextObj.FontBold)
                        {
                            ftext.SetFontWeight(FontWeights.Bold);
                        }

                        if (hFormTextObj.FontItalic)
                        {
                            ftext.SetFontStyle(FontStyles.Italic);
                        }
                        // Rotates around the text anchor, and Pop restores the unrotated context
                        // for the next element.
                        RotateTransform rtTextForm = new RotateTransform(hFormTextObj.Angle, hFormTextObj.Left, hFormTextObj.Top);
                        dc.PushTransform(rtTextForm);
                        dc.DrawText(ftext, new Point(hFormTextObj.Left, hFormTextObj.Top));

                        dc.Pop();

                    }
                    hFormTextObj.DoClose();
                    hFormTextObj = null;
                    #endregion

                    #region Watermark

                    // Free license watermark, with the same random choice among three colours.
                    if (App.License() == LicenseType.Free)
                    {
                        Brush WatermarkColor = null;
                        System.Random R = new System.Random();
                        Int32 t = R.Next(100) % 3;
                        switch (t)
                        {
                            case 0:
                                WatermarkColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFD4D7D9"));
                                break;
                            case 1:
                                WatermarkColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFE49F"));
                                break;
                            default:
                                WatermarkColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFB3CCE3"));
                                break;
                        }

                        FormattedText mftext = new FormattedText("未授权版本, 有效期7天", System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface("微软雅黑"), 30, WatermarkColor);
                        mftext.SetFontWeight(FontWeights.Bold);
                        dc.DrawText(mftext, new Point(10, 10));
                        double th = mftext.Height;
                        mftext = new FormattedText("连接www.lottery-vendor.example获得更多授权", System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface("幼圆"), 24, WatermarkColor);
                        mftext.SetFontWeight(FontWeights.Bold);
                        dc.DrawText(mftext, new Point(10, 12 + th));
                    }
                    #endregion

                }

                DIHouse = new System.Windows.Media.DrawingImage(sceneVisual.Drawing);

                // The static scene is shown immediately and copied into _HouseDrawing for the tick
                // handler.
                imgShow.Source = DIHouse;
                _HouseDrawing = new DrawingVisual();
                using (DrawingContext dc = _HouseDrawing.RenderOpen())
                {
                    dc.DrawDrawing(DIHouse.Drawing);
                }


            }//ReadSucceeded                                

            if (DTTimer != null)
            {
                DTTimer = null;
            }
            DTTimer = new DispatcherTimer(DispatcherPriority.Normal, this.Dispatcher);
            // Same interval rule as DoShowScene: speed 60 gives a tick every 40 ms.
            DTTimer.Interval = new TimeSpan(0, 0, 0, 0, 100 - sceneObj.ShowSpeed);
            DTTimer.Tick += new EventHandler(DoHandleShowSceneTimerTickEventHandler);
            // The caller's table is rendered into RTBShow before the timer starts.
            DoRegenerateResults(_SceneID, ref dtWinner);
            DTTimer.Start();
            sceneObj.CloseReader();
        }

        /// <summary>
        /// Restarts the track from position zero when the scene's loop flag is set; otherwise
        /// playback stays stopped at the end.
        /// </summary>
        private void DoHandleShowSceneMusicPlayerShowMusicEventHandler(object sender, EventArgs e)
        {
            if (_ShowSceneMusicConLoop == true)
            {
                _ShowSceneMusicPlayer.Position = new TimeSpan(0, 0, 0);
                _ShowSceneMusicPlayer.Play();
            }
        }

        /// <summary>
        /// Draws one frame per tick: a strip of RTBShow layered over _HouseDrawing inside the show
        /// area. During the reveal the strip grows one pixel per tick from the bottom edge; when it
        /// fills the area, _AutoScroll turns on and the crop window moves one row down the bitmap
        /// per tick, so rows slide off the top. When no rows remain, the frame shows the scene
        /// alone and either restarts the reveal or hands over to the next scene.
        /// </summary>
        private void DoHandleShowSceneTimerTickEventHandler(object sender, EventArgs e)
        {
            // With no bitmap there is nothing to crop, so the animation stops for good.
            if (RTBShow == null)
            {
                DTTimer.Stop();
                return;
            }
            DrawingImage DI = null;
            DrawingVisual ResultDrawing = null;
            // This branch handles a bitmap at least as tall as the show area.
            if (RTBShow.PixelHeight >= _AutoShowHeight)
            {
                // Reveal: grow the strip by one pixel until it is as tall as the area. While
                // scrolling, its height is not increased.
                if (_ScrollPixcelCounter < _AutoShowHeight)
                {
                    if (_AutoScroll == false)
                    {
                        _ScrollPixcelCounter += 1;
                    }
                }
                // Scrolling: drop one more row at the top of the bitmap on each tick.
                if (_AutoScroll == true)
                {
                    _ScrollCounter += 1;
                }

                CroppedBitmap croppedBitmap = null;
                // The strip may not reach past the bitmap's last row, so the clamp shrinks it as
                // the end nears: with a bitmap 300 high and an area 200 high, after 150 scroll
                // ticks only 150 rows remain and the strip is cut to 150.
                if (_ScrollPixcelCounter > RTBShow.PixelHeight - _ScrollCounter)
                {
                    _ScrollPixcelCounter = RTBShow.PixelHeight - _ScrollCounter;
                    // Zero rows left means the whole table has scrolled out of the area.
                    if (_ScrollPixcelCounter == 0)
                    {

                        // Single-scene mode: show the bare scene and zero the counters. The timer
                        // keeps running, so the next tick begins a new reveal of the same table.
                        if (_AutoNewScene == false)
                        {
                            DI = new System.Windows.Media.DrawingImage(_HouseDrawing.Drawing);
                            imgShow.Source = DI;
                            _ScrollPixcelCounter = 0;
                            _ScrollCounter = 0;
                            _AutoScroll = false;
                            return;
                        }
                        // Automatic mode: stop this timer first, then run DoPlayNext through the
                        // dispatcher; DoShowScene builds a fresh timer for the next scene.
                        DTTimer.Stop();
                        DI = new System.Windows.Media.DrawingImage(_HouseDrawing.Drawing);
                        imgShow.Source = DI;
                        _ScrollPixcelCounter = 0;
                        _ScrollCounter = 0;
                        _AutoScroll = false;

                        Process playNext = new Process(AutoPlayWindow);
                        Dispatcher.Invoke(DispatcherPriority.Background, playNext);
                        return;

                    }
                }

                // Keeps the crop at least one pixel high.
                if (_ScrollPixcelCounter == 0)
                {
                    _ScrollPixcelCounter = 1;
                }

                // Crop the full width of the bitmap, starting at the first row not yet scrolled
                // out.
                croppedBitmap = new CroppedBitmap(RTBShow, new Int32Rect(0, _ScrollCounter, RTBShow.PixelWidth, _ScrollPixcelCounter));
                ResultDrawing = new DrawingVisual();

                using (DrawingContext dc = ResultDrawing.RenderOpen())
                {
                    // While revealing, the strip's bottom is pinned to the area's bottom edge:
                    // with area top 100, height 200 and a strip 30 high, the strip is drawn at y
                    // 270. While scrolling, it is drawn from the area's top.
                    if (_AutoScroll == false)
                    {
                        dc.DrawImage(croppedBitmap, new Rect(_AutoShowLeft, _AutoShowTop + _AutoShowHeight - _ScrollPixcelCounter, croppedBitmap.Width, _ScrollPixcelCounter));
                    }
                    else
                    {
                        dc.DrawImage(croppedBitmap, new Rect(_AutoShowLeft, _AutoShowTop, croppedBitmap.Width, _ScrollPixcelCounter));
                    }
                }
                // Once the strip fills the area the reveal is over, and the next tick starts
                // scrolling.
                if (_ScrollPixcelCounter == _AutoShowHeight)
                {
                    _AutoScroll = true;
                }
            }
            else
            {
                // Bitmap shorter than the show area: after the whole table is revealed it must
                // keep rising until its top meets the area's top. The value saved here shows
                // whether the clamp below stopped the strip from growing.
                Int32 _OldPixcelCounter = _ScrollPixcelCounter;
                if (_ScrollPixcelCounter < _AutoShowHeight)
                {
                    if (_AutoScroll == false)
                    {
                        _ScrollPixcelCounter += 1;
                    }
                }
                if (_AutoScroll == true)
                {
                    _ScrollCounter += 1;
                }
                CroppedBitmap croppedBitmap = null;
                // Here the clamp first takes effect when the strip would exceed the bitmap's
                // height, well before the area is full.
                if (_ScrollPixcelCounter > RTBShow.PixelHeight - _ScrollCounter)
                {
                    _ScrollPixcelCounter = RTBShow.PixelHeight - _ScrollCounter;
                    if (_ScrollPixcelCounter == 0)
                    {

                        // Single-scene mode resets all three counters, including the rise, so the
                        // same table is revealed again from the bottom.
                        if (_AutoNewScene == false)
                        {
                            DI = new System.Windows.Media.DrawingImage(_HouseDrawing.Drawing);
                            imgShow.Source = DI;
                            _ScrollPixcelCounter = 0;
                            _ScrollCounter = 0;
                            _ScrollPixcelCounter2 = 0;
                            _AutoScroll = false;
                            return;
                        }
                        // Automatic mode stops the timer and hands over to the next scene, which
                        // resets the counters itself.
                        DTTimer.Stop();
                        DI = new System.Windows.Media.DrawingImage(_HouseDrawing.Drawing);
                        imgShow.Source = DI;
                        _ScrollPixcelCounter = 0;
                        _ScrollCounter = 0;

                        _AutoScroll = false;

                        Process playNext = new Process(AutoPlayWindow);
                        Dispatcher.Invoke(DispatcherPriority.Background, playNext);
                        return;

                    }
                }

                // The clamp blocked growth, so the fully shown table rises one pixel instead. With
                // an area 200 high and a bitmap 50 high, ticks 1 to 50 grow the strip, then 150
                // more ticks raise it until 50 plus 150 equals 200 and scrolling begins.
                if (_OldPixcelCounter == _ScrollPixcelCounter)
                {
                    _ScrollPixcelCounter2 += 1;
                }

                croppedBitmap = new CroppedBitmap(RTBShow, new Int32Rect(0, _ScrollCounter, RTBShow.PixelWidth, _ScrollPixcelCounter));
                ResultDrawing = new DrawingVisual();

                using (DrawingContext dc = ResultDrawing.RenderOpen())
                {
                    if (_AutoScroll == false)
                    {
                        // The rise counted in _ScrollPixcelCounter2 lifts the strip that many
                        // pixels above the area's bottom edge.
                        dc.DrawImage(croppedBitmap, new Rect(_AutoShowLeft, _AutoShowTop + _AutoShowHeight - _ScrollPixcelCounter - _ScrollPixcelCounter2, croppedBitmap.Width, _ScrollPixcelCounter));
                    }
                    else
                    {
                        dc.DrawImage(croppedBitmap, new Rect(_AutoShowLeft, _AutoShowTop, croppedBitmap.Width, _ScrollPixcelCounter));
                    }
                }
                // Scrolling starts when strip height plus rise fills the area, that is, when the
                // table's top reaches the area's top.
                if (_ScrollPixcelCounter2 + _ScrollPixcelCounter == _AutoShowHeight)
                {
                    _AutoScroll = true;
                }
            }

            // Each frame is a new group: the static scene first, with the strip on top.
            DrawingGroup hDrawingGroup = new DrawingGroup();
            hDrawingGroup.Children.Add(_HouseDrawing.Drawing);
            // If the strip visual holds no drawing, the image source is left as it was.
            if (ResultDrawing.Drawing != null)
            {
                // Freezing makes the strip drawing unmodifiable before it is added to the group.
                ResultDrawing.Drawing.Freeze();
                hDrawingGroup.Children.Add(ResultDrawing.Drawing);
            }
            else
            {
                return;
            }

            DI = new System.Windows.Media.DrawingImage(hDrawingGroup);
            imgShow.Source = DI;
        }

        /// <summary>
        /// Parameterless delegate used to run AutoPlayWindow through Dispatcher.Invoke.
        /// </summary>
        public delegate void Process();
        /// <summary>
        /// Dispatcher entry point that moves to the next scene in automatic mode.
        /// </summary>
        private void AutoPlayWindow()
        {
            DoPlayNext();
        }

        /// <summary>
        /// Renders the results table of a scene into RTBShow: column headers along the top line,
        /// then one line per result row. It resolves the scene id to its order, requires a draw
        /// rule record and a linked data block, reads the column layout, and loads rows from the
        /// table named after the scene order. Any failed lookup, or a missing table, returns early
        /// and leaves RTBShow as it was.
        /// </summary>
        private void DoRegenerateResult(Int32 iSceneId)
        {

            DrawingVisual MyDrawingVisual = new DrawingVisual();

            DisplayModels.SceneRecord sceneObj = new DisplayModels.SceneRecord();
            Draws.DrawScene rule = new Draws.DrawScene();
            DataBlockStore.SceneDataBlock resultObj = new DataBlockStore.SceneDataBlock();
            // Height of the last header drawn; the rows are laid out below it.
            Double LastTextHeight = 0.0;
            // Height of the most recently drawn cell, used to space the rows.
            double LastRowHeight = 0.0;
            List<CustomerColumn> ListCustomerColumn = new List<CustomerColumn>();
            List<HouseColumn> ListHouseColumn = new List<HouseColumn>();

            bool blnFirstReadTable = false;
            DataTable dtResultTable = null;

            Int32 iSceneID = 0;
            Int32 iDataBlockID = 0;
            Int32 iSceneOrder = 0;

            // Scene lookup by id; the order it supplies names the results table.
            sceneObj.QuerySceneById(iSceneId);
            if (sceneObj.LoadFromReader())
            {
                iSceneID = sceneObj.SceneID;
                iSceneOrder = sceneObj.SceneOrder;
            }
            else
            {
                sceneObj.CloseReader();
                return;
            }
            sceneObj.CloseReader();
            sceneObj = null;

            rule.OpenSceneById(iSceneID);
            // A missing rule record ends the method before anything is drawn.
            if (rule.LoadScene())
            {
                Int32 CustomerGroupID, HouseGroupID, TotalWinners;
                CustomerGroupID = rule.CustomerGroupID;
                HouseGroupID = rule.HouseGroupID;
                TotalWinners = rule.TotalWinners;
            }
            else
            {
                rule.CloseReader();
                rule = null;
                return;
            }
            rule.CloseReader();
            rule = null;

            // The first data block linked to the scene supplies the layout: fonts, colours, serial
            // column and row spacing.
            resultObj.OpenBySceneId(iSceneID);
            if (resultObj.ReadNext())
            {
                iDataBlockID = resultObj.DataBlockID;

            }
            else
            {
                resultObj.CloseReader();
                resultObj = null;
                return;
            }
            resultObj.CloseReader();
            resultObj = null;

            DataBlockStore.DataBlock hCons = new DataBlockStore.DataBlock();
            hCons.OpenReaderByBlockId(iDataBlockID);
            // Nothing is rendered, and RTBShow is unchanged, unless the data block record loads.
            if (hCons.ReadRecord())
            {
                using (DrawingContext dc = MyDrawingVisual.RenderOpen())
                {

                    #region Draw Header

                    // With a serial column, its header is drawn at y 0 and its entry is added
                    // first, so the renaming below makes it FD0.
                    if (hCons.ShowSerial)
                    {
                        FormattedText ftextSerialHeader = new FormattedText(hCons.SerialHeader, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(hCons.ColumnHeaderFontName), hCons.ColumnHeaderFontSize, new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hCons.SerialHeaderColor)));
                        if (hCons.ColumnHeaderFontBold)
                        {
                            ftextSerialHeader.SetFontWeight(FontWeights.Bold);
                        }
                        if (hCons.ColumnHeaderFontItalic)
                        {
                            ftextSerialHeader.SetFontStyle(FontStyles.Italic);
                        }
                        dc.DrawText(ftextSerialHeader, new Point(hCons.SerialColumnLeft, 0));

                        LastTextHeight = ftextSerialHeader.Height;

                        ListHouseColumn.Add(new HouseColumn()
                        {
                            FieldName = "FNull",
                            DataColor = hCons.SerialDataColor,
                            DataFontBold = hCons.ColumnDataFontBold,
                            DataFontItalic = hCons.ColumnDataFontItalic,
                            DataFontName = hCons.ColumnDataFontName,
                            DataFontSize = hCons.ColumnDataFontSize,
                            Left = hCons.SerialColumnLeft,
                            ColumnDataCenterHorizontal = hCons.SerialCenterHorizontal,
                            ColumnHeaderWidth = ftextSerialHeader.Width,
                            ReplaceFrom = 0,
                            ReplaceString = ""
                        });
                    }

                    // Each configured column header is drawn at its own left position on the top
                    // line. The column is then filed in the customer or house list by type; a
                    // column of any other type has its header drawn but no data.
                    ListCustomerColumn.Clear();
                    ColumnStorage.ColumnConfig cCons = new ColumnStorage.ColumnConfig();
                    cCons.QueryByBlock(hCons.DataBlockID);

                    while (cCons.ReadNext())
                    {

                        FormattedText ftextColumn = new FormattedText(cCons.ColumnHeader, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(hCons.ColumnHeaderFontName), hCons.ColumnHeaderFontSize, new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(cCons.ColumnHeaderColor)));
                        if (hCons.ColumnHeaderFontBold)
                        {
                            ftextColumn.SetFontWeight(FontWeights.Bold);
                        }
                        if (hCons.ColumnHeaderFontItalic)
                        {
                            ftextColumn.SetFontStyle(FontStyles.Italic);
                        }
                        dc.DrawText(ftextColumn, new Point(cCons.ColumnLeft, 0));
                        // Each header overwrites this, so the rows start under the height of the
                        // last header drawn, not the tallest.
                        LastTextHeight = ftextColumn.Height;
                        if (cCons.ColumnType == (int)CustomerHouseColumn.Customer)
                        {
                            ListCustomerColumn.Add(new CustomerColumn()
                            {
                                FieldName = App.DoGetColumnFieldName(cCons.ColumnID),
                                DataColor = cCons.ColumnDataColor,
                                DataFontBold = hCons.ColumnDataFontBold,
                                DataFontItalic = hCons.ColumnDataFontItalic,
                                DataFontName = hCons.ColumnDataFontName,
                                DataFontSize = hCons.ColumnDataFontSize,
                                Left = cCons.ColumnLeft,
                                ColumnDataCenterHorizontal = cCons.ColumnDataCenterHorizontal,
                                ColumnHeaderWidth = ftextColumn.Width,
                                ReplaceFrom = cCons.ReplaceFrom,
                                ReplaceString = cCons.ReplaceString
                            });
                        }
                        if (cCons.ColumnType == (int)CustomerHouseColumn.House)
                        {
                            ListHouseColumn.Add(new HouseColumn()
                            {
                                FieldName = App.DoGetColumnFieldName(cCons.ColumnID),
                                DataColor = cCons.ColumnDataColor,
                                DataFontBold = hCons.ColumnDataFontBold,
                                DataFontItalic = hCons.ColumnDataFontItalic,
                                DataFontName = hCons.ColumnDataFontName,
                                DataFontSize = hCons.ColumnDataFontSize,
                                Left = cCons.ColumnLeft,
                                ColumnDataCenterHorizontal = cCons.ColumnDataCenterHorizontal,
                                ColumnHeaderWidth = ftextColumn.Width,
                                ReplaceFrom = cCons.ReplaceFrom,
                                ReplaceString = cCons.ReplaceString
                            });
                        }

                    }
                    cCons.CloseReader();
                    cCons = null;

                    #endregion

                    // Renaming to positional field names. Example: a serial column, two house and
                    // three customer columns give FD0 for the serial, FD1 and FD2 for the house
                    // columns, and FD3 to FD5 for the customer columns; the results table must
                    // contain those column names for the row lookup below.
                    for (int i = 0; i < ListHouseColumn.Count; i++)
                    {
                        ListHouseColumn[i].FieldName = "FD" + Convert.ToString(i);
                    }
                    //把 ListHouseColumn 系统值 变为 FD0-系统值的数量-1, 用于查询通用表

                    Int32 iCountHouse = ListHouseColumn.Count;//查询系统值的数量

                    for (int i = 0; i < ListCustomerColumn.Count; i++)
                    {
                        ListCustomerColumn[i].FieldName = "FD" + Convert.ToString(iCountHouse + i);//把后面顾客值加入ListHouseColumn fieldname 是  FD系统值数量+FD0-顾客值-1

                        ListHouseColumn.Add(new HouseColumn()
                        {
                            FieldName = ListCustomerColumn[i].FieldName,
                            DataColor = ListCustomerColumn[i].DataColor,
                            DataFontBold = ListCustomerColumn[i].DataFontBold,
                            DataFontItalic = ListCustomerColumn[i].DataFontItalic,
                            DataFontName = ListCustomerColumn[i].DataFontName,
                            DataFontSize = ListCustomerColumn[i].DataFontSize,
                            Left = ListCustomerColumn[i].Left,
                            ColumnDataCenterHorizontal = ListCustomerColumn[i].ColumnDataCenterHorizontal,
                            ColumnHeaderWidth = ListCustomerColumn[i].ColumnHeaderWidth,
                            ReplaceFrom = ListCustomerColumn[i].ReplaceFrom,
                            ReplaceString = ListCustomerColumn[i].ReplaceString
                        });//最终 ListHouseColumn 系统值 数量 <= Count <= 系统值数量+顾客值数量
                    }//在ListHouseColumn 把 改为 FD系统值数量+FD0-顾客值-1
                    if (blnFirstReadTable == false)
                    {
                        // The table name is results_house_ plus the scene order padded to three
                        // digits: order 7 reads results_house_007.
                        string _strTableName = "results_house_" + iSceneOrder.ToString().PadLeft(3, '0');

                        //In some cases, there is no results table for the scene; should check its existence.
                        if (App.DoTableExist(_strTableName))
                        {
                            Database.TableRecord resultTable = new Database.TableRecord();
                            resultTable.SetTableName(_strTableName);
                            dtResultTable = resultTable.LoadTable();
                        }
                        else
                        {
                            // A missing table ends the method with RTBShow unchanged; the reader
                            // is closed here because the normal close further down is not reached.
                            hCons.CloseReader();
                            return;
                        }

                        blnFirstReadTable = true;
                    }
                    // One generator serves the whole table for the masking below.
                    Random R = new Random();
                    for (int i = 0; i < dtResultTable.Rows.Count; i++)
                    {
                        DataRow dr = dtResultTable.Rows[i];
                        // Each cell is read by the positional field name of the matching entry, so
                        // column order in ListHouseColumn decides which value lands at which left
                        // position.
                        for (Int32 ii = 0; ii < ListHouseColumn.Count; ii++)
                        {
                            string StringOne = dr[ListHouseColumn[ii].FieldName].ToString();

                            // Free license: customer columns are the last entries of
                            // ListHouseColumn, and in each of their values one randomly chosen
                            // character becomes an asterisk. Values of length 0 or 1 are left as
                            // they are. Example: ABCDE with position 2 becomes AB*DE.
                            if (App.License() == LicenseType.Free)
                            {
                                if (ii >= ListHouseColumn.Count - ListCustomerColumn.Count)
                                {
                                    int _len = StringOne.Length;
                                    if (_len > 1)
                                    {
                                        int _p = R.Next(_len);
                                        StringOne = StringOne.Substring(0, _p) + "*" + StringOne.Substring(_p + 1, _len - _p - 1);
                                    }
                                }
                            }

                            // Replacement is applied only when a replacement string is set and
                            // ReplaceFrom is above zero; the serial entry has neither.
                            if (ListHouseColumn[ii].ReplaceString.Length > 0 && ListHouseColumn[ii].ReplaceFrom > 0)
                            {
                                StringOne = App.DoReplaceString(StringOne, ListHouseColumn[ii].ReplaceString, ListHouseColumn[ii].ReplaceFrom);
                            }

                            FormattedText ftext1 = new FormattedText(StringOne, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(ListHouseColumn[ii].DataFontName), ListHouseColumn[ii].DataFontSize, new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(ListHouseColumn[ii].DataColor)));
                            if (ListHouseColumn[ii].DataFontBold)
                            {
                                ftext1.SetFontWeight(FontWeights.Bold);
                            }
                            if (ListHouseColumn[ii].DataFontItalic)
                            {
                                ftext1.SetFontStyle(FontStyles.Italic);
                            }
                            // A centred cell is shifted by half the difference between header
                            // width and text width: header 80 and text 50 give 15. Text wider than
                            // its header gives a negative shift.
                            double _Offset = 0.0;
                            if (ListHouseColumn[ii].ColumnDataCenterHorizontal == true)
                            {
                                _Offset = ((ListHouseColumn[ii].ColumnHeaderWidth - ftext1.Width) / 2);
                            }
                            // Row i is drawn at LastTextHeight plus i+1 intervals plus i times the
                            // last cell height. Header 20, interval 10 and cells 16 high put row 0
                            // at y 30 and row 1 at y 56.
                            LastRowHeight = ftext1.Height;
                            dc.DrawText(ftext1, new Point(ListHouseColumn[ii].Left + _Offset, LastTextHeight + (i + 1) * hCons.RowInterval + i * LastRowHeight));
                        }

                    }


                }
                // The bitmap spans from the origin to the far edge of the drawn content; the int
                // cast drops the fraction and the +1 covers it, so content ending at 412.6 gives
                // 413 pixels. At 96 DPI one pixel is one unit, matching the show-area sizes each
                // tick compares against.
                RTBShow = new System.Windows.Media.Imaging.RenderTargetBitmap((int)MyDrawingVisual.ContentBounds.Right + 1, (int)MyDrawingVisual.ContentBounds.Bottom + 1, 96, 96, System.Windows.Media.PixelFormats.Default);
                RTBShow.Render(MyDrawingVisual);
            }

            hCons.CloseReader();
            hCons = null;
        }

        /// <summary>
        /// Renders the caller's table into RTBShow with the same layout as DoRegenerateResult. Rows
        /// come from the given table instead of a stored one, so the scene order is not needed and
        /// there is no table-existence check. The table must contain the FD field names built
        /// below.
        /// </summary>
        private void DoRegenerateResults(Int32 iSceneId, ref DataTable dtSourceResultTable)
        {

            DrawingVisual MyDrawingVisual = new DrawingVisual();

            DisplayModels.SceneRecord sceneObj = new DisplayModels.SceneRecord();
            Draws.DrawScene rule = new Draws.DrawScene();
            DataBlockStore.SceneDataBlock resultObj = new DataBlockStore.SceneDataBlock();
            Double LastTextHeight = 0.0;
            double LastRowHeight = 0.0;
            List<CustomerColumn> ListCustomerColumn = new List<CustomerColumn>();
            List<HouseColumn> ListHouseColumn = new List<HouseColumn>();

            Int32 iSceneID = 0;
            Int32 iDataBlockID = 0;

            sceneObj.QuerySceneById(iSceneId);
            // A scene that cannot be loaded ends the method with RTBShow unchanged.
            if (sceneObj.LoadFromReader())
            {
                iSceneID = sceneObj.SceneID;
            }
            else
            {
                sceneObj.CloseReader();
                return;
            }
            sceneObj.CloseReader();
            sceneObj = null;

            rule.OpenSceneById(iSceneID);
            // A missing rule record ends the method before anything is drawn.
            if (rule.LoadScene())
            {
                Int32 CustomerGroupID, HouseGroupID, TotalWinners;
                CustomerGroupID = rule.CustomerGroupID;
                HouseGroupID = rule.HouseGroupID;
                TotalWinners = rule.TotalWinners;
            }
            else
            {
                rule.CloseReader();
                rule = null;
                return;
            }
            rule.CloseReader();
            rule = null;

            // The first data block linked to the scene supplies the table layout.
            resultObj.OpenBySceneId(iSceneID);
            if (resultObj.ReadNext())
            {
                iDataBlockID = resultObj.DataBlockID;

            }
            else
            {
                resultObj.CloseReader();
                resultObj = null;
                return;
            }
            resultObj.CloseReader();
            resultObj = null;

            DataBlockStore.DataBlock hCons = new DataBlockStore.DataBlock();
            hCons.OpenReaderByBlockId(iDataBlockID);
            if (hCons.ReadRecord())
            {
                using (DrawingContext dc = MyDrawingVisual.RenderOpen())
                {

                    #region Draw Header

                    // The serial header, when shown, takes the first list entry and so becomes
                    // FD0.
                    if (hCons.ShowSerial)
                    {
                        FormattedText ftextSerialHeader = new FormattedText(hCons.SerialHeader, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(hCons.ColumnHeaderFontName), hCons.ColumnHeaderFontSize, new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hCons.SerialHeaderColor)));
                        if (hCons.ColumnHeaderFontBold)
                        {
                            ftextSerialHeader.SetFontWeight(FontWeights.Bold);
                        }
                        if (hCons.ColumnHeaderFontItalic)
                        {
                            ftextSerialHeader.SetFontStyle(FontStyles.Italic);
                        }
                        dc.DrawText(ftextSerialHeader, new Point(hCons.SerialColumnLeft, 0));
                        LastTextHeight = ftextSerialHeader.Height;
                        ListHouseColumn.Add(new HouseColumn()
                        {
                            FieldName = "FNull",
                            DataColor = hCons.SerialDataColor,
                            DataFontBold = hCons.ColumnDataFontBold,
                            DataFontItalic = hCons.ColumnDataFontItalic,
                            DataFontName = hCons.ColumnDataFontName,
                            DataFontSize = hCons.ColumnDataFontSize,
                            Left = hCons.SerialColumnLeft,
                            ColumnDataCenterHorizontal = hCons.SerialCenterHorizontal,
                            ColumnHeaderWidth = ftextSerialHeader.Width,
                            ReplaceFrom = 0,
                            ReplaceString = ""
                        });
                    }

                    ListCustomerColumn.Clear();
                    ColumnStorage.ColumnConfig cCons = new ColumnStorage.ColumnConfig();
                    cCons.QueryByBlock(hCons.DataBlockID);
                    // Headers are drawn on the top line and each column is filed as customer or
                    // house by its type.
                    while (cCons.ReadNext())
                    {

                        FormattedText ftextColumn = new FormattedText(cCons.ColumnHeader, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(hCons.ColumnHeaderFontName), hCons.ColumnHeaderFontSize, new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(cCons.ColumnHeaderColor)));
                        if (hCons.ColumnHeaderFontBold)
                        {
                            ftextColumn.SetFontWeight(FontWeights.Bold);
                        }
                        if (hCons.ColumnHeaderFontItalic)
                        {
                            ftextColumn.SetFontStyle(FontStyles.Italic);
                        }
                        dc.DrawText(ftextColumn, new Point(cCons.ColumnLeft, 0));
                        LastTextHeight = ftextColumn.Height;
                        if (cCons.ColumnType == (int)CustomerHouseColumn.Customer)
                        {
                            ListCustomerColumn.Add(new CustomerColumn()
                            {
                                FieldName = App.DoGetColumnFieldName(cCons.ColumnID),
                                DataColor = cCons.ColumnDataColor,
                                DataFontBold = hCons.ColumnDataFontBold,
                                DataFontItalic = hCons.ColumnDataFontItalic,
                                DataFontName = hCons.ColumnDataFontName,
                                DataFontSize = hCons.ColumnDataFontSize,
                                Left = cCons.ColumnLeft,
                                ColumnDataCenterHorizontal = cCons.ColumnDataCenterHorizontal,
                                ColumnHeaderWidth = ftextColumn.Width,
                                ReplaceFrom = cCons.ReplaceFrom,
                                ReplaceString = cCons.ReplaceString
                            });
                        }
                        if (cCons.ColumnType == (int)CustomerHouseColumn.House)
                        {
                            ListHouseColumn.Add(new HouseColumn()
                            {
                                FieldName = App.DoGetColumnFieldName(cCons.ColumnID),
                                DataColor = cCons.ColumnDataColor,
                                DataFontBold = hCons.ColumnDataFontBold,
                                DataFontItalic = hCons.ColumnDataFontItalic,
                                DataFontName = hCons.ColumnDataFontName,
                                DataFontSize = hCons.ColumnDataFontSize,
                                Left = cCons.ColumnLeft,
                                ColumnDataCenterHorizontal = cCons.ColumnDataCenterHorizontal,
                                ColumnHeaderWidth = ftextColumn.Width,
                                ReplaceFrom = cCons.ReplaceFrom,
                                ReplaceString = cCons.ReplaceString
                            });
                        }

                    }
                    cCons.CloseReader();
                    cCons = null;

                    #endregion

                    // Same positional renaming as DoRegenerateResult: FD0 upward for serial and
                    // house columns, then the customer columns after them.
                    for (int i = 0; i < ListHouseColumn.Count; i++)
                    {
                        ListHouseColumn[i].FieldName = "FD" + Convert.ToString(i);
                    }

                    Int32 iCountHouse = ListHouseColumn.Count;

                    for (int i = 0; i < ListCustomerColumn.Count; i++)
                    {
                        ListCustomerColumn[i].FieldName = "FD" + Convert.ToString(iCountHouse + i);

                        ListHouseColumn.Add(new HouseColumn()
                        {
                            FieldName = ListCustomerColumn[i].FieldName,
                            DataColor = ListCustomerColumn[i].DataColor,
                            DataFontBold = ListCustomerColumn[i].DataFontBold,
                            DataFontItalic = ListCustomerColumn[i].DataFontItalic,
                            DataFontName = ListCustomerColumn[i].DataFontName,
                            DataFontSize = ListCustomerColumn[i].DataFontSize,
                            Left = ListCustomerColumn[i].Left,
                            ColumnDataCenterHorizontal = ListCustomerColumn[i].ColumnDataCenterHorizontal,
                            ColumnHeaderWidth = ListCustomerColumn[i].ColumnHeaderWidth,
                            ReplaceFrom = ListCustomerColumn[i].ReplaceFrom,
                            ReplaceString = ListCustomerColumn[i].ReplaceString
                        });
                    }

                    Random R = new Random();
                    // Rows are drawn in the caller's table order, one line each.
                    for (int i = 0; i < dtSourceResultTable.Rows.Count; i++)
                    {
                        DataRow dr = dtSourceResultTable.Rows[i];
                        for (Int32 ii = 0; ii < ListHouseColumn.Count; ii++)
                        {
                            string StringOne = dr[ListHouseColumn[ii].FieldName].ToString();

                            // Same masking of customer columns for the free license: one random
                            // character of each longer value becomes an asterisk.
                            if (App.License() == LicenseType.Free)
                            {
                                if (ii >= ListHouseColumn.Count - ListCustomerColumn.Count)
                                {
                                    int _len = StringOne.Length;
                                    if (_len > 1)
                                    {
                                        int _p = R.Next(_len);
                                        StringOne = StringOne.Substring(0, _p) + "*" + StringOne.Substring(_p + 1, _len - _p - 1);
                                    }
                                }
                            }

                            if (ListHouseColumn[ii].ReplaceString.Length > 0 && ListHouseColumn[ii].ReplaceFrom > 0)
                            {
                                StringOne = App.DoReplaceString(StringOne, ListHouseColumn[ii].ReplaceString, ListHouseColumn[ii].ReplaceFrom);
                            }

                            FormattedText ftext1 = new FormattedText(StringOne, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(ListHouseColumn[ii].DataFontName), ListHouseColumn[ii].DataFontSize, new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(ListHouseColumn[ii].DataColor)));
                            if (ListHouseColumn[ii].DataFontBold)
                            {
                                ftext1.SetFontWeight(FontWeights.Bold);
                            }
                            if (ListHouseColumn[ii].DataFontItalic)
                            {
                                ftext1.SetFontStyle(FontStyles.Italic);
                            }
                            double _Offset = 0.0;
                            if (ListHouseColumn[ii].ColumnDataCenterHorizontal == true)
                            {
                                _Offset = ((ListHouseColumn[ii].ColumnHeaderWidth - ftext1.Width) / 2);
                            }
                            // Same row spacing: the header height, i+1 intervals and i times the
                            // last cell height.
                            LastRowHeight = ftext1.Height;
                            dc.DrawText(ftext1, new Point(ListHouseColumn[ii].Left + _Offset, LastTextHeight + (i + 1) * hCons.RowInterval + i * LastRowHeight));
                        }

                    }


                }
                // Same bitmap sizing as DoRegenerateResult, from the origin to the content's far
                // edge, plus one pixel.
                RTBShow = new System.Windows.Media.Imaging.RenderTargetBitmap((int)MyDrawingVisual.ContentBounds.Right + 1, (int)MyDrawingVisual.ContentBounds.Bottom + 1, 96, 96, System.Windows.Media.PixelFormats.Default);
                RTBShow.Render(MyDrawingVisual);
            }

            hCons.CloseReader();
            hCons = null;
        }

        /// <summary>
        /// Starts automatic play through all scenes. After its own license checks it turns on
        /// _AutoNewScene and sets the current order to 0, so DoPlayNext begins with scene order 1.
        /// </summary>
        public void DoShowAll()
        {
            #region License Checking
            // Dongle check for this mode reads byte 22 and expects 72, unlike the single-scene
            // check.
            if (App.License() == LicenseType.HASP)
            {
                Int32 iVer;
                LicenseGuard.DongleLicense mHaspObj = new LicenseGuard.DongleLicense();
                iVer = mHaspObj.ReadConfigByte(22);
                if (iVer - 72 != 0)
                {
                    return;
                }
            }
            // Hire checks as in DoShowScene, but one character at a different position of the
            // activation string is compared.
            if (App.License() == LicenseType.Hire)
            {
                Int32 iTotalRuns;
                Int32 iRemainRuns;
                iTotalRuns = License.Status.GetTotalRuns();
                iRemainRuns = License.Status.GetRemainingRuns();
                string sLicense;
                if (App.ActivationLicense.Length < 30)
                {
                    return;
                }
                sLicense = App.ActivationLicense.Substring(0 + 26, 1);
                if (sLicense != Convert.ToString(101))
                {
                    return;
                }
                if (App.LicenseHardwareID != License.Status.GetHardwareID(true, true, false, false))
                {
                    return;
                }
                if (iRemainRuns == 0 || iRemainRuns > iTotalRuns)
                {
                    return;
                }
            }
            #endregion
            _AutoNewScene = true;
            _BackupAutoShowSceneOrder = 0;

            DoPlayNext();

        }
        /// <summary>
        /// Moves to the scene after the current order, wrapping to order 1. Whether order n is
        /// playable is decided by the presence of its results table: after order 3 it checks
        /// results_house_004, and if that table is missing, play restarts with the scene of order
        /// 1.
        /// </summary>
        private void DoPlayNext()
        {

            // Stop and close the previous scene's track before DoShowScene opens the next one.
            _ShowSceneMusicPlayer.Stop();
            _ShowSceneMusicPlayer.Close();

            Draws.DrawScene drawScene = new Draws.DrawScene();
            Int32 iSceneId = 0;

            Int32 iNextSceneOrder = _BackupAutoShowSceneOrder + 1;
            if (App.DoTableExist("results_house_" + iNextSceneOrder.ToString().PadLeft(3, '0')) == false)
            {
                //loop play all scenes
                if (iNextSceneOrder == 1)
                {
                    return; //no scenes at all
                }
                else
                {
                    // Otherwise wrap around to the scene with order 1.
                    drawScene.OpenSceneByOrder(1);
                    if (drawScene.LoadScene())
                    {
                        iSceneId = drawScene.SceneID;
                    }
                    drawScene.CloseReader();
                    // A scene id of 0 means no scene record loaded, and nothing new is shown.
                    if (iSceneId > 0)
                    {
                        DoShowScene(iSceneId);
                    }
                }
                return;
            }

            // The table exists, so look up the scene that has this order.
            drawScene.OpenSceneByOrder(iNextSceneOrder);
            if (drawScene.LoadScene())
            {
                iSceneId = drawScene.SceneID;
            }
            drawScene.CloseReader();
            if (iSceneId > 0)
            {
                DoShowScene(iSceneId);
            }
            else //All scenes has been played, play from the 1st scene; Table results_house_001 must exist because results_house_??? exists
            {
                drawScene.OpenSceneByOrder(1);
                if (drawScene.LoadScene())
                {
                    iSceneId = drawScene.SceneID;
                }
                drawScene.CloseReader();
                if (iSceneId > 0)
                {
                    DoShowScene(iSceneId);
                }
            }
            drawScene = null;
        }

        /// <summary>
        /// Bar item click handler that closes the window.
        /// </summary>
        private void exitClick(object sender, ItemClickEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Stops the animation timer and the music when the window closes, so neither keeps running
        /// after it.
        /// </summary>
        private void F_Form_Closed(object sender, EventArgs e)
        {
            if (DTTimer != null)
            {
                DTTimer.Stop();
            }
            _ShowSceneMusicPlayer.Stop();
            _ShowSceneMusicPlayer.Close();
        }


    }
}
