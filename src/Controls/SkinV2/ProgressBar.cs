/*
 * A custom-painted progress bar with a primary bar, a fainter sub bar drawn behind it, and a
 * diagonal pattern that scrolls across both. Setting value or subBarValue from any thread is
 * posted to the UI thread, which recomputes target pixel widths. One background thread grows the
 * drawn widths toward those targets, a second shifts the pattern offset, and a 50 ms timer
 * repaints so their changes show. Both threads pause on wait handles: one handle per animation,
 * plus one that is set only while the window handle exists. Disposal sets every handle after
 * IsDisposed is true, so both threads leave their loops.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Timer = System.Windows.Forms.Timer;

namespace UIKit.Controls.SkinV2
{
    public class ProgressBar : UserControl
    {
        /// <summary>
        /// The worker threads only change fields and never paint, so this timer is what makes their
        /// progress visible.
        /// </summary>
        private Timer refreshTimer;
        /// <summary>
        /// Set while the window handle exists and reset when it is destroyed; each worker thread
        /// blocks on it after every step, so animation halts while there is no handle.
        /// </summary>
        private ManualResetEvent noHandleDone;
        private IContainer components;

        public ProgressBar()
        {
            // Created before the handle events are hooked, so HandleCreated always has a handle to
            // set.
            noHandleDone = new ManualResetEvent(false);
            this.HandleCreated += new EventHandler(ProgressBar_HandleCreated);
            this.HandleDestroyed += new EventHandler(ProgressBar_HandleDestroyed);

            InitializeComponent();

            //init redraw timer
            refreshTimer = new Timer();
            refreshTimer.Interval = 50;
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            refreshTimer.Start();
            
            // Double buffering with all painting in WM_PAINT keeps the 20-per-second repaints from
            // flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            //init pattern animation thread
            startPatternAnimationThread();
            //init progress animation thread
            startProgressAnimationThread();
        }

        void refreshTimer_Tick(object sender, EventArgs e)
        {
            // Passing false leaves child controls out of the repaint.
            Invalidate(false);
        }

        void ProgressBar_HandleDestroyed(object sender, EventArgs e)
        {
            noHandleDone.Reset();
        }

        void ProgressBar_HandleCreated(object sender, EventArgs e)
        {
            noHandleDone.Set();
        }

        private float _value = 0.25f;
        private int _progressBarWidth;
        public float value
        {
            get { return _value; }
            // Off the UI thread the set is posted with BeginInvoke and returns at once, so the new
            // value only takes effect when the UI thread runs it. Values are fractions: 0 or less
            // draws nothing, and anything above 1 fills the track.
            set
            {
                if (InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(
                        delegate ()
                        {
                            this.value = value;
                        }
                        ));
                    return;
                }
                // The previous value is kept so updateDimensions and the progress thread can tell
                // growth, which animates, from a drop, which snaps.
                _oldValue = _value;
                _value = value;
                updateDimensions();
                // Wakes the progress thread only on a real change; the handle stays null until
                // AnimateProgress is set or the progress thread has created it.
                if (_oldValue != _value && AnimateProgress && animatingProgressDone != null)
                    animatingProgressDone.Set();
            }
        }

        /// <summary>
        /// Starts equal to _value, so the initial 0.25 is drawn at once, with no growth animation.
        /// </summary>
        private float _oldValue = 0.25f;

        private float _subBarValue;
        private float _oldSubBarValue = 0f;
        private int _subBarWidth = 0;
        /// <summary>
        /// Same posting and wake-up rules as value, applied to the sub bar drawn behind the primary
        /// bar.
        /// </summary>
        public float subBarValue
        {
            get { return _subBarValue; }
            set
            {
                if (InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(
                        delegate ()
                        {
                            this.subBarValue = value;
                        }
                        ));
                    return;
                }
                _oldSubBarValue = _subBarValue;
                _subBarValue = value;
                updateDimensions();
                if (_oldSubBarValue != _subBarValue && AnimateProgress && animatingProgressDone != null)
                    animatingProgressDone.Set();
            }
        }

        /// <summary>
        /// The default theme matches GREEN, the enum's zero value, so setting GREEN first rebuilds
        /// nothing and the brushes are created lazily on first paint.
        /// </summary>
        private ColorTheme _colorTheme = ColorTheme.createTheme(ColorThemeType.GREEN);
        /// <summary>
        /// The sub bar reuses the theme's colors at one tenth of their alpha, with a fainter
        /// pattern; see the three-argument clone.
        /// </summary>
        private ColorTheme _subBarColorTheme = ColorTheme.clone(ColorTheme.createTheme(ColorThemeType.GREEN), 0.01f, 0.1f);

        /// <summary>
        /// Built by initPatternBrushes and rebuilt on every theme change; null means they have not
        /// been built yet.
        /// </summary>
        private TextureBrush _primaryPatternBrush = null;
        private TextureBrush _secondaryPatternBrush = null;

        private ColorThemeType _colorThemeType;
        public ColorThemeType colorThemeType
        {
            get { return _colorThemeType; }
            set
            {
                // On the UI thread, setting the current theme does nothing. From another thread
                // every set is posted, so a later set is never skipped while an earlier one waits.
                if (colorThemeType == value && !InvokeRequired)
                    return;
                if (InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(
                        delegate ()
                        {
                            this.colorThemeType = value;
                        }
                        ));
                    return;
                }
                // Rechecked here because a posted set can arrive after an identical one has
                // already been applied.
                if (value != _colorThemeType)
                {
                    _colorThemeType = value;

                    _colorTheme = ColorTheme.createTheme(_colorThemeType);
                    _subBarColorTheme = ColorTheme.clone(_colorTheme, 0.01f, 0.1f);
                    
                    // The brushes carry the theme's pattern alpha, so they have to be rebuilt
                    // after the themes are replaced.
                    initPatternBrushes();

                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Disposes any previous brushes before replacing them, ignoring failures from Dispose,
        /// then builds both brushes from the current themes.
        /// </summary>
        private void initPatternBrushes()
        {
            if (_primaryPatternBrush != null)
            {
                try 
                { 
                    _primaryPatternBrush.Dispose(); 
                } 
                catch (Exception) { }
            }

            if (_secondaryPatternBrush != null)
            {
                try 
                { 
                    _secondaryPatternBrush.Dispose(); 
                } 
                catch (Exception) { }
            }

            // Only the page unit is taken from the temporary Graphics; GetBounds uses it so each
            // brush covers its whole pattern image.
            Graphics g = this.CreateGraphics();
            GraphicsUnit units = g.PageUnit;
            g.Dispose();

            _primaryPatternBrush = new TextureBrush(Properties.Resources.diagLinesPattern, Properties.Resources.diagLinesPattern.GetBounds(ref units), _colorTheme.patternAttributes);
            _secondaryPatternBrush = new TextureBrush(Properties.Resources.diagLinesPatternLarge, Properties.Resources.diagLinesPatternLarge.GetBounds(ref units), _subBarColorTheme.patternAttributes);

            // Tiling repeats the small pattern across the full bar, and the translate in OnPaint
            // shifts those tiles to make them scroll.
            _primaryPatternBrush.WrapMode = WrapMode.Tile;
            _secondaryPatternBrush.WrapMode = WrapMode.Tile;
        }

        private float _patternAnimationStep = 0.6f;

        private bool _animatePattern = true;
        public float PatternAnimationSpeed
        {
            get { return _patternAnimationStep; }
            // Clamped to the range -3 to 3 pixels per 20 ms step, so setting 5 stores 3; a
            // negative value scrolls the pattern the opposite way.
            set
            {
                if (value > 3)
                {
                    _patternAnimationStep = 3;
                    return;
                }

                if (value < -3)
                {
                    _patternAnimationStep = -3;
                    return;
                }

                _patternAnimationStep = value;
            }
        }
        public bool AnimatePattern
        {
            get { return _animatePattern;  }
            // Creates the wait handle if the thread has not yet done so; setting it lets the
            // pattern loop run, and resetting it parks the thread at its WaitOne.
            set
            {
                _animatePattern = value;
                if (animatingPatternDone == null)
                    animatingPatternDone = new ManualResetEvent(false);
                if (_animatePattern)
                    animatingPatternDone.Set();
                else
                    animatingPatternDone.Reset();
            }
        }

        private void startPatternAnimationThread()
        {
            try
            {
                patternAnimationThread = new Thread(animatePattern);
                patternAnimationThread.IsBackground = true;
                patternAnimationThread.Start();
            }
            catch (Exception) { }
        }
        private void animatePattern()
        {
            // CompareExchange keeps any handle the AnimatePattern setter already created; a new
            // one starts signalled only if pattern animation is on.
            if (animatingPatternDone == null)
                Interlocked.CompareExchange(ref animatingPatternDone, new ManualResetEvent(_animatePattern), null);

            while(!IsDisposed)
            {
                // Blocks while pattern animation is off; after each step the loop also blocks
                // while there is no window handle.
                animatingPatternDone.WaitOne();
                Thread.Sleep(20);
                try
                {
                    // With the default step of 0.6 the offset passes -40 after about 67 steps,
                    // roughly 1.3 s, and then jumps back to 0.
                    patternOffset -= _patternAnimationStep;
                    if (patternOffset < -40 || patternOffset > 40)
                        patternOffset = 0;

                    //hold until handle is (re)created
                    noHandleDone.WaitOne();
                }
                catch (Exception) { }
            }
        }

        private float patternOffset = 0;
        private ManualResetEvent animatingPatternDone = null;
        private Thread patternAnimationThread;

        public float ProgressAnimationSpeed
        {
            get { return _progressAnimationStep; }
            // Clamped to -10 to 10. It is the base pixel increment per 20 ms step of the growth
            // animation, and setting the current value returns early.
            set
            {
                if (value == _progressAnimationStep)
                    return;

                if (value > 10)
                {
                    _progressAnimationStep = 10;
                    return;
                }

                if (value < -10)
                {
                    _progressAnimationStep = -10;
                    return;
                }

                _progressAnimationStep = value;
            }
        }
        private float _progressAnimationStep = 2f;

        /// <summary>
        /// The widths drawn while progress animation is on. The progress thread moves them toward
        /// _progressBarWidth and _subBarWidth, and OnPaint truncates them to int.
        /// </summary>
        private float _animatedProgressWidth = 0;
        private float _animatedSubProgressWidth = 0;

        private bool _animateProgress = true;
        public bool AnimateProgress
        {
            get { return _animateProgress; }
            // Same handle rules as AnimatePattern. Turning animation off also makes OnPaint draw
            // the target widths directly.
            set
            {
                _animateProgress = value;
                if (animatingProgressDone == null)
                    animatingProgressDone = new ManualResetEvent(false);
                if (_animateProgress)
                    animatingProgressDone.Set();
                else
                    animatingProgressDone.Reset();
            }
        }

        private ManualResetEvent animatingProgressDone = null;
        private Thread progressAnimationThread;
        private void startProgressAnimationThread()
        {
            try
            {
                progressAnimationThread = new Thread(animateProgress);
                progressAnimationThread.IsBackground = true;
                progressAnimationThread.Start();
            }
            catch (Exception) { }
        }
        private void animateProgress()
        {
            // Same lazy creation as in animatePattern; a handle made by the AnimateProgress setter
            // is kept.
            if (animatingProgressDone == null)
                Interlocked.CompareExchange(ref animatingProgressDone, new ManualResetEvent(_animateProgress), null);

            while (!IsDisposed)
            {
                animatingProgressDone.WaitOne();
                Thread.Sleep(20);
                try
                {
                    bool allDone = false;

                    // Growth animates only while the current value is above the one it replaced.
                    // Otherwise, or with animation off, the drawn width jumps straight to its
                    // target.
                    if (_animateProgress && _value > _oldValue)
                    {
                        // b is the remaining gap as a fraction of control width, so steps are
                        // large far from the target and shrink to the bare step near it. Example:
                        // Width 200, target 150, drawn 50 and step 2 give b = 0.5 and an increment
                        // of 2 + 20 × 0.5 × 2 = 22, so the drawn width becomes 72.
                        float b = (_progressBarWidth - _animatedProgressWidth) / this.Width;

                        _animatedProgressWidth += _progressAnimationStep + 20 * b * _progressAnimationStep;
                        // An overshoot is clamped to the target, and that marks the primary bar as
                        // finished for this pass.
                        if (_animatedProgressWidth > _progressBarWidth)
                        {
                            _animatedProgressWidth = _progressBarWidth;
                            allDone = true;
                        }
                    }
                    else
                    {
                        _animatedProgressWidth = _progressBarWidth;
                    }

                    if (_animateProgress && _subBarValue > _oldSubBarValue)
                    {
                        float b = (_subBarWidth - _animatedSubProgressWidth) / this.Width;
                        _animatedSubProgressWidth += _progressAnimationStep + 20 * b * _progressAnimationStep;
                        if (_animatedSubProgressWidth > _subBarWidth)
                        {
                            _animatedSubProgressWidth = _subBarWidth;
                        }
                        else
                        {
                            // A sub bar still short of its target keeps the loop awake even when
                            // the primary bar has finished.
                            allDone = false;
                        }
                    }
                    else
                    {
                        _animatedSubProgressWidth = _subBarWidth;
                    }

                    // Resetting parks the thread at WaitOne until the next value change or
                    // AnimateProgress set. This happens only on a pass where the primary bar
                    // reaches its target in the growth branch and the sub bar is not still short
                    // of its own.
                    if (allDone)
                        animatingProgressDone.Reset();

                    //hold until handle is (re)created
                    noHandleDone.WaitOne();
                }
                catch (Exception) { }
            }
        }
        private void updateDimensionsCallBack(object o)
        {
            updateDimensions();
        }

        /// <summary>
        /// Recomputes both target widths from the current values and control width; forResize also
        /// snaps the drawn widths to those targets.
        /// </summary>
        private void updateDimensions(bool forResize = false)
        {
            updatePrimaryBarDimensions(forResize);
            updateSubBarDimensions(forResize);
        }
        
        private bool updatePrimaryBarDimensions(bool forResize = false)
        {
            int oldWidth = _progressBarWidth;
            _progressBarWidth = 0;
            
            // Example: Width 201 and value 0.5 give (200 × 0.5) − 1 = 99 pixels. Above 1 the bar
            // fills Width − 2, and zero, negatives or NaN give 0.
            if (_value > 0.0f && _value <= 1.0f)
                _progressBarWidth = (int)((this.Width - 1) * _value) - 1;
            else
            if (_value > 1f)
                _progressBarWidth = this.Width - 2;
            else
                _progressBarWidth = 0;

            // A drop in value, or a resize, skips animation by moving the drawn width straight to
            // the new target.
            if (_oldValue > _value || forResize)
                _animatedProgressWidth = _progressBarWidth;

            if (oldWidth != _progressBarWidth)
                return true;
            return false;
        }
        /// <summary>
        /// Same formula and snapping rule as the primary bar, applied to subBarValue.
        /// </summary>
        private bool updateSubBarDimensions(bool forResize = false)
        {
            int oldWidth = _subBarWidth;
            _subBarWidth = 0;

            if (_subBarValue > 0.0f && _subBarValue <= 1.0f)
                _subBarWidth = (int)((this.Width - 1) * _subBarValue) - 1;
            else
            if (_subBarValue > 1.0f)
                _subBarWidth = this.Width - 2;
            else
                _subBarWidth = 0;

            if (_oldSubBarValue > _subBarValue || forResize)
                _animatedSubProgressWidth = _subBarWidth;

            if (oldWidth != _subBarWidth)
                return true;

            return false;
        }
        protected override void OnResize(EventArgs e)
        {
            // The drawn widths are snapped because they were computed against the old control
            // width.
            updateDimensions(true);
            
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Everything is shifted one pixel right inside a track of Width − 2 by Height − 2,
                // which leaves the left column and bottom row free for highlight lines.
                int barHeight = this.Height - 2;
                int barWidth = this.Width - 2;

                using (SolidBrush sb = new SolidBrush(Color.FromArgb(100, 215, 232, 240)))
                {
                    //draw empty bar
                    e.Graphics.FillRectangle(sb, 0 + 1, 0, barWidth, barHeight);

                    //draw primary border
                    sb.Color = Color.FromArgb(186, 201, 208);
                    // One pen is reused for every outline and line and is recoloured before each
                    // draw.
                    using (Pen p = new Pen(sb))
                    {

                        e.Graphics.DrawRectangle(p, 0 + 1, 0, barWidth, barHeight);

                        //draw top highlight
                        p.Color = Color.FromArgb(207, 223, 231);
                        e.Graphics.DrawLine(p, 0 + 1, 0 + 1, barWidth - 1, 0 + 1);

                        //draw bottom highlight
                        p.Color = Color.FromArgb(120, 255, 255, 255);
                        // The bottom highlight sits on the last pixel row, just below the track
                        // rectangle, which ends at row Height − 2.
                        e.Graphics.DrawLine(p, 0 + 1, this.Height - 1, barWidth, this.Height - 1);

                        //draw left side arc highlight
                        p.Color = Color.FromArgb(160, 201, 201, 201);
                        e.Graphics.DrawLine(p, 0, 1, 0, barHeight);

                        //sub bar
                        int progressWidth = _progressBarWidth;
                        int subProgressWidth = _subBarWidth;
                        // With animation on, OnPaint draws the widths the progress thread has
                        // reached instead of the targets.
                        if (_animateProgress)
                        {
                            progressWidth = (int)_animatedProgressWidth;
                            subProgressWidth = (int)_animatedSubProgressWidth;
                        }

                        // The sub bar is drawn first, so the primary bar drawn after it covers the
                        // sub bar where they overlap.
                        if (subProgressWidth > 0)
                        {
                            using (LinearGradientBrush lb = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), _subBarColorTheme.BarGradientTopColor, _subBarColorTheme.BarGradientBottomColor))
                            {
                                //lingrad brush
                                e.Graphics.FillRectangle(lb, 0 + 1, 0, subProgressWidth, barHeight);
                            }

                            // The brushes are built here on first paint when no theme change has
                            // built them yet.
                            if (_secondaryPatternBrush == null)
                                initPatternBrushes();

                            // Resetting before translating keeps the offset from adding up across
                            // paints; patternOffset from the pattern thread slides the tiles
                            // sideways.
                            _secondaryPatternBrush.ResetTransform();
                            _secondaryPatternBrush.TranslateTransform(patternOffset, 0.0F);

                            //pattern
                            e.Graphics.FillRectangle(_secondaryPatternBrush, 0 + 2, 0 + 1, subProgressWidth - 1, barHeight - 1);

                            //draw top highlight
                            if (_subBarColorTheme.drawShadow)
                            {
                                p.Color = Color.FromArgb(120, 255, 255, 255);
                                e.Graphics.DrawLine(p, 0 + 2, 0 + 1, subProgressWidth - 1, 0 + 1);
                            }

                            //sub bar border
                            p.Color = _subBarColorTheme.BarBorderColor;
                            e.Graphics.DrawRectangle(p, 0 + 1, 0, subProgressWidth, barHeight);

                            //shadows only
                            if (_subBarColorTheme.drawShadow)
                            {
                                //draw bottom highlight
                                p.Color = Color.FromArgb(160, 201, 201, 201);
                                e.Graphics.DrawLine(p, 0 + 1, this.Height - 1, subProgressWidth, this.Height - 1);

                                //draw right side arc-ish highlight
                                p.Color = Color.FromArgb(140, 190, 190, 190);
                                // This shadow line lies one pixel outside the right edge of the
                                // bar's border rectangle.
                                e.Graphics.DrawLine(p, subProgressWidth + 2, 0 + 2, subProgressWidth + 2, barHeight - 1);
                            }
                        }


                        //////////////////////////
                        //bar
                        //////////////////////////
                        if (progressWidth > 0)
                        {
                            using (LinearGradientBrush lb = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), _colorTheme.BarGradientTopColor, _colorTheme.BarGradientBottomColor))
                            {
                                //lingrad brush
                                e.Graphics.FillRectangle(lb, 0 + 1, 0, progressWidth, barHeight);
                            }

                            if (_primaryPatternBrush == null)
                                initPatternBrushes();

                            _primaryPatternBrush.ResetTransform();
                            _primaryPatternBrush.TranslateTransform(this.patternOffset, 0.0F);

                            //pattern
                            e.Graphics.FillRectangle(_primaryPatternBrush, 0 + 2, 0 + 1, progressWidth - 1, barHeight - 1);

                            //draw top highlight
                            if (_colorTheme.drawShadow)
                            {
                                p.Color = Color.FromArgb(120, 255, 255, 255);
                                e.Graphics.DrawLine(p, 0 + 2, 0 + 1, progressWidth - 1, 0 + 1);
                            }

                            //primary bar border
                            p.Color = _colorTheme.BarBorderColor;
                            e.Graphics.DrawRectangle(p, 0 + 1, 0, progressWidth, barHeight);

                            //shadows only
                            if (_colorTheme.drawShadow)
                            {
                                //draw bottom highlight
                                p.Color = Color.FromArgb(160, 201, 201, 201);
                                e.Graphics.DrawLine(p, 0 + 1, this.Height - 1, progressWidth, this.Height - 1);

                                //draw right side arc-ish highlight
                                p.Color = Color.FromArgb(140, 190, 190, 190);
                                e.Graphics.DrawLine(p, progressWidth + 2, 0 + 2, progressWidth + 2, barHeight - 1);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Colors and pattern ImageAttributes for one bar. Instances are built by createTheme and
        /// varied by the clone overloads.
        /// </summary>
        private class ColorTheme
        {
            public Color BarBorderColor { get; set; }
            public Color BarGradientTopColor { get; set; }
            public Color BarGradientBottomColor { get; set; }
            public ImageAttributes patternAttributes { get; set; }
            public bool drawShadow { get; set; }
            
            /// <summary>
            /// Unknown enum values fall to the default branch, which matches GREEN. Each theme gets
            /// a pattern alpha of 0.04 except GHOST, which uses 0.01 with semi-transparent colors
            /// and no shadow lines.
            /// </summary>
            public static ColorTheme createTheme(ColorThemeType theme)
            {
                ColorTheme ret = null;
                float patternAlpha = 0.04f;
                switch (theme)
                {
                    case ColorThemeType.GREEN:
                        ret = new ColorTheme
                        {
                            BarBorderColor = Color.FromArgb(112, 171, 0),
                            BarGradientBottomColor = Color.FromArgb(162, 199, 73),
                            BarGradientTopColor = Color.FromArgb(196, 219, 131),
                            drawShadow = true
                        };
                        break;
                    case ColorThemeType.BLUE:
                        ret = new ColorTheme
                        {
                            BarBorderColor = Color.FromArgb(60, 148, 215),
                            BarGradientBottomColor = Color.FromArgb(128, 198, 250),
                            BarGradientTopColor = Color.FromArgb(170, 218, 252),
                            drawShadow = true
                        };
                        break;
                    case ColorThemeType.GHOST:
                        patternAlpha = 0.01f;
                        ret = new ColorTheme
                        {
                            BarBorderColor = Color.FromArgb(120, 168, 193, 209),
                            BarGradientBottomColor = Color.FromArgb(120, 216, 233, 242),
                            BarGradientTopColor = Color.FromArgb(120, 203, 225, 237),
                            drawShadow = false
                        };
                        break;
                    default:
                        ret = new ColorTheme
                        {
                            BarBorderColor = Color.FromArgb(112, 171, 0),
                            BarGradientBottomColor = Color.FromArgb(162, 199, 73),
                            BarGradientTopColor = Color.FromArgb(196, 219, 131),
                            drawShadow = true
                        };
                        break;
                        
                }
                ret.patternAttributes = getAlphaAttrs(patternAlpha);

                return ret;
            }

            /// <summary>
            /// A shallow copy: the new theme shares the source's ImageAttributes instance.
            /// </summary>
            public static ColorTheme clone(ColorTheme theme)
            {
                ColorTheme ret = new ColorTheme
                {
                    BarBorderColor = theme.BarBorderColor,
                    BarGradientBottomColor = theme.BarGradientBottomColor,
                    BarGradientTopColor = theme.BarGradientTopColor,
                    drawShadow = theme.drawShadow,
                    patternAttributes = theme.patternAttributes
                };
                
                return ret;
            }

            /// <summary>
            /// Scales the alpha of all three colors and clamps the result to 0–255. Example: an
            /// opaque color (alpha 255) with multiplier 0.1 gets (int)25.5 = 25.
            /// </summary>
            public static ColorTheme clone(ColorTheme theme, float globalAlphaMultiplier)
            {
                ColorTheme ret = clone(theme);

                ret.BarBorderColor = Color.FromArgb(safeAlpha((int)(ret.BarBorderColor.A * globalAlphaMultiplier)), ret.BarBorderColor.R, ret.BarBorderColor.G, ret.BarBorderColor.B);
                ret.BarGradientBottomColor = Color.FromArgb(safeAlpha((int)(ret.BarGradientBottomColor.A * globalAlphaMultiplier)), ret.BarGradientBottomColor.R, ret.BarGradientBottomColor.G, ret.BarGradientBottomColor.B);
                ret.BarGradientTopColor = Color.FromArgb(safeAlpha((int)(ret.BarGradientTopColor.A * globalAlphaMultiplier)), ret.BarGradientTopColor.R, ret.BarGradientTopColor.G, ret.BarGradientTopColor.B);

                return ret;
            }
            
            private static int safeAlpha(int value)
            {
                if (value < 0)
                    return 0;
                if (value > 255)
                    return 255;
                return value;
            }

            /// <summary>
            /// The three-argument calls in this class resolve here, giving pattern alpha 0.01 and
            /// color alpha scaled by 0.1, so GHOST's 120 becomes 12. A multiplier of exactly 1
            /// leaves the colors as they are, and the fresh ImageAttributes replaces the one shared
            /// by clone.
            /// </summary>
            public static ColorTheme clone(ColorTheme theme, float newPatternAlpha, float globalAlphaMultiplier = 1f)
            {
                ColorTheme ret = clone(theme);

                if (globalAlphaMultiplier != 1f)
                {
                    ret.BarBorderColor = Color.FromArgb(safeAlpha((int)(ret.BarBorderColor.A * globalAlphaMultiplier)), ret.BarBorderColor.R, ret.BarBorderColor.G, ret.BarBorderColor.B);
                    ret.BarGradientBottomColor = Color.FromArgb(safeAlpha((int)(ret.BarGradientBottomColor.A * globalAlphaMultiplier)), ret.BarGradientBottomColor.R, ret.BarGradientBottomColor.G, ret.BarGradientBottomColor.B);
                    ret.BarGradientTopColor = Color.FromArgb(safeAlpha((int)(ret.BarGradientTopColor.A * globalAlphaMultiplier)), ret.BarGradientTopColor.R, ret.BarGradientTopColor.G, ret.BarGradientTopColor.B);
                }

                ret.patternAttributes = getAlphaAttrs(newPatternAlpha);

                return ret;
            }

            /// <summary>
            /// An identity color matrix except for the alpha entry, which scales each pattern
            /// pixel's alpha, so 0.04 turns an opaque 255 into about 10. It is applied to bitmaps
            /// only.
            /// </summary>
            private static ImageAttributes getAlphaAttrs(float alpha)
            {
                float[][] ptsArray = {
                    new float[] {1, 0, 0, 0, 0},
                    new float[] {0, 1, 0, 0, 0},
                    new float[] {0, 0, 1, 0, 0},
                    new float[] {0, 0, 0, alpha, 0},
                    new float[] {0, 0, 0, 0, 1}
                };
                
                ColorMatrix clrMatrix = new ColorMatrix(ptsArray);
                ImageAttributes alphaAttrs = new ImageAttributes();
                alphaAttrs.SetColorMatrix(clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                return alphaAttrs;
            }
        }

        /// <summary>
        /// GREEN is the zero value, so it is the starting value of _colorThemeType.
        /// </summary>
        public enum ColorThemeType
        {
            GREEN,
            BLUE,
            GHOST
        }

        /// <summary>
        /// Releases happen only when disposing is true; a finalizer call leaves the timer, brushes
        /// and wait handles alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                refreshTimer.Dispose();
                _primaryPatternBrush?.Dispose();
                _secondaryPatternBrush?.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                // Wakes both worker threads once IsDisposed is set, so their loops end.
                noHandleDone.Set();
                animatingPatternDone?.Set();
                animatingProgressDone?.Set();
            }
        }

        /// <summary>
        /// Creates the components container that Dispose releases and turns on font-based auto
        /// scaling.
        /// </summary>
        private void InitializeComponent()
        {
            // ProgressBar
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
