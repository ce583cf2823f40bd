/*
 * Draws a label by hand: an optional shadow copy of the text one pixel lower, then the text with a
 * vertical gradient brush. With autoSize on, updateSize resizes the control to the measured text
 * plus WidthOffset and HeightOffset. It runs from the size-affecting setters and from every Layout
 * event. With scaleText on, OnPaint works out a font that fits scaledTextBoundary within the min
 * and max sizes and assigns it to Font, which leads to another resize and paint.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using UIKit.Util;

namespace UIKit.Controls.SkinV2
{
  public class ShadowLabel : UserControl
  {
    private StringFormat _stringFormat;
    private string _text = "Label";
    /// <summary>
    /// Only when true does OnPaint switch the text rendering hint.
    /// </summary>
    private bool _antiAlias;
    private Color _dropShadowColor = Color.FromArgb(160, 255, 255, 255);
    private bool _drawShadow = true;
    private bool _useGradient;
    /// <summary>
    /// Top colour of the text gradient when useGradient is on; the bottom is always ForeColor.
    /// </summary>
    private Color _gradientColor = Color.FromKnownColor(KnownColor.ControlText);
    private bool _autoSize = true;
    private ContentAlignment _textAlignment = ContentAlignment.MiddleLeft;
    private bool _scaleText;
    private Size _scaledTextBoundary;
    /// <summary>
    /// Zero means no lower bound; see scaleTextMaxSize for the upper one.
    /// </summary>
    private float _scaleTextMinSize;
    private float _scaleTextMaxSize;
    /// <summary>
    /// The last font this control created by scaling; kept so it can be disposed when a newer one
    /// replaces it.
    /// </summary>
    private Font _scaledFont;

    // Size adjust width and height
    private int _widthOffset = 6;
    private int _heightOffset = 2;

    public long drawingTime = 0;

    System.ComponentModel.IContainer components;

    public string text {
      get => _text;
      set {
        if (_text == value && !this.InvokeRequired) {
          return;
        }

        // On the UI thread repeating the same value does nothing. From another thread every
        // assignment is posted to the UI thread and happens later, so _text still holds the old
        // value when the setter returns.
        if (this.InvokeRequired) {
          this.BeginInvoke((System.Windows.Forms.MethodInvoker) (() => {
            text = value;
          }));
          return;
        }

        _text = value;
        updateSize();
      }
    }

    public bool antiAlias {
      get => _antiAlias;
      set {
        _antiAlias = value;
        Invalidate();
      }
    }

    public Color dropShadowColor {
      get => _dropShadowColor;
      set {
        _dropShadowColor = value;
        Invalidate();
      }
    }

    public bool drawShadow {
      get => _drawShadow;
      set {
        _drawShadow = value;
        Invalidate();
      }
    }

    public bool useGradient {
      get => _useGradient;
      set {
        _useGradient = value;
        updateSize();
      }
    }

    public Color gradientColor {
      get => _gradientColor;
      set {
        _gradientColor = value;
        updateSize();
      }
    }

    public bool autoSize {
      get => _autoSize;
      set {
        _autoSize = value;
        updateSize();
      }
    }

    public ContentAlignment textAlignment {
      get => _textAlignment;
      set {
        _textAlignment = value;
        // LineAlignment is the vertical placement and Alignment the horizontal one. Any value not
        // listed leaves the format as it was but still repaints.
        switch (_textAlignment) {
          case ContentAlignment.BottomCenter:
            _stringFormat.LineAlignment = StringAlignment.Far;
            _stringFormat.Alignment = StringAlignment.Center;
            break;
          case ContentAlignment.BottomLeft:
            _stringFormat.LineAlignment = StringAlignment.Far;
            _stringFormat.Alignment = StringAlignment.Near;
            break;
          case ContentAlignment.BottomRight:
            _stringFormat.LineAlignment = StringAlignment.Far;
            _stringFormat.Alignment = StringAlignment.Far;
            break;
          case ContentAlignment.MiddleCenter:
            _stringFormat.LineAlignment = StringAlignment.Center;
            _stringFormat.Alignment = StringAlignment.Center;
            break;
          case ContentAlignment.MiddleLeft:
            _stringFormat.LineAlignment = StringAlignment.Center;
            _stringFormat.Alignment = StringAlignment.Near;
            break;
          case ContentAlignment.MiddleRight:
            _stringFormat.LineAlignment = StringAlignment.Center;
            _stringFormat.Alignment = StringAlignment.Far;
            break;
          case ContentAlignment.TopCenter:
            _stringFormat.LineAlignment = StringAlignment.Near;
            _stringFormat.Alignment = StringAlignment.Center;
            break;
          case ContentAlignment.TopLeft:
            _stringFormat.LineAlignment = StringAlignment.Near;
            _stringFormat.Alignment = StringAlignment.Near;
            break;
          case ContentAlignment.TopRight:
            _stringFormat.LineAlignment = StringAlignment.Near;
            _stringFormat.Alignment = StringAlignment.Far;
            break;
        }
        Invalidate();
      }
    }

    public override Font Font {
      get => base.Font;
      set {
        base.Font = value;
        updateSize();
      }
    }

    public bool scaleText {
      get => _scaleText;
      set {
        _scaleText = value;
        Invalidate();
      }
    }

    public Size scaledTextBoundary {
      get => _scaledTextBoundary;
      set {
        _scaledTextBoundary = value;
        Invalidate();
      }
    }

    public float scaleTextMinSize {
      get => _scaleTextMinSize;
      set {
        // Negative input is stored as positive, and 0 leaves the bound off.
        _scaleTextMinSize = Math.Abs(value);
        Invalidate();
      }
    }

    public float scaleTextMaxSize {
      get => _scaleTextMaxSize;
      set {
        _scaleTextMaxSize = Math.Abs(value);
        Invalidate();
      }
    }

    public int WidthOffset {
      get => _widthOffset;
      set {
        _widthOffset = value;
        updateSize();
      }
    }

    public int HeightOffset {
      get => _heightOffset;
      set {
        _heightOffset = value;
        updateSize();
      }
    }

    public ShadowLabel()
    {
      _stringFormat = new StringFormat();
      _stringFormat.Alignment = StringAlignment.Near;
      _stringFormat.LineAlignment = StringAlignment.Center;

      this.InitializeComponent();

      this.SetStyle(ControlStyles.UserPaint |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.DoubleBuffer, true);

      // Resizing here means later layout passes keep the size tied to the text while autoSize is
      // on.
      Layout += (s, e) => {
        updateSize();
      };
    }

    private void updateSize()
    {
      if (_autoSize) {
        using (var tempGraphics = this.CreateGraphics()) {
          SizeF textSize = tempGraphics.MeasureString(_text, Font);
          // Example: text measuring 50.7 x 15.2 with offsets 6 and 2 gives 56 x 17, since the
          // fractions are dropped.
          Width = (int) textSize.Width + WidthOffset;
          Height = (int) textSize.Height + HeightOffset;
        }
      }

      // Repaints even when autoSize is off, so text and colour changes show.
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // The shadow rectangle is the same size, one pixel lower, so the shadow shows under the
      // text's bottom edge.
      var top = new RectangleF(0, 0, Width, Height);
      var shade = new RectangleF(0, 1, Width, Height);

      // Enable anti-aliasing.
      if (_antiAlias) {
        e.Graphics.TextRenderingHint = TextHint.getRenderHint();
        // Text contrast is set to 0 only when Sys.IsWin8OrHigher returns true.
        if (Sys.IsWin8OrHigher()) {
          e.Graphics.TextContrast = 0;
        }
      }

      e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
      e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
      e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

      // Assigning Font calls updateSize, which resizes and invalidates, so another paint follows.
      // Comparing sizes to three decimals stops that from repeating once the fitted size is
      // reached. The scaled font it replaces is disposed, and ScaledFont may hand back the current
      // Font itself, which is kept. Any exception is ignored and the current Font is used.
      if (scaleText) {
        try {
          Font scaledFont = ScaledFont(scaledTextBoundary, text, Font);
          if (Math.Round(Font.Size, 3) != Math.Round(scaledFont.Size, 3)) {
            Font oldScaledFont = _scaledFont;
            Font = _scaledFont = scaledFont;
            oldScaledFont?.Dispose();
          } else if (scaledFont != Font) {
            scaledFont.Dispose();
          }
        } catch (Exception) { }
      }

      if (_drawShadow) {
        using (SolidBrush shadowBrush = new SolidBrush(dropShadowColor)) {
          e.Graphics.DrawString(_text, Font, shadowBrush, shade, _stringFormat);
        }
      }

      // Without useGradient both ends are ForeColor, so the text is drawn in one solid colour.
      using (LinearGradientBrush gradientBrush = new LinearGradientBrush(
               ClientRectangle, _useGradient ? _gradientColor : ForeColor, ForeColor, LinearGradientMode.Vertical)) {
        e.Graphics.DrawString(_text, Font, gradientBrush, top, _stringFormat);
      }
    }

    /// <summary>
    /// Scales f by the smaller of the boundary-to-measured ratios for height and width, then clamps
    /// the result into the min and max sizes. Example: a 200 x 30 boundary and a measured size of
    /// 100 x 20 at size 10 give ratios 1.5 and 2, so the size is 15. It returns f itself in the
    /// early cases, otherwise a new Font.
    /// </summary>
    private Font ScaledFont(Size layoutSize, string s, Font f)
    {
      // When min and max are equal, means we want to use that font size plain and simple
      // No need to calculate best size, just return
      if (scaleTextMinSize != 0 &&
          scaleTextMaxSize != 0 &&
          scaleTextMinSize == scaleTextMaxSize) {
        f = new Font(f.FontFamily, scaleTextMinSize, f.Style);
      }

      float bestFitSize;
      using (var tempGraphics = this.CreateGraphics()) {

        SizeF preferredSize = tempGraphics.MeasureString(s, f);

        // A max below the min returns f unchanged. When the two are equal, f is already the new
        // font at that size.
        if (scaleTextMinSize != 0 && scaleTextMaxSize != 0 &&
          scaleTextMaxSize <= scaleTextMinSize) {
          return f;
        }

        // The boundary is an integer size, but the measured size is float, so the division keeps
        // fractions.
        float ratioHeight = layoutSize.Height / preferredSize.Height;
        float ratioWidth = layoutSize.Width / preferredSize.Width;
        float ratio = ratioHeight < ratioWidth ? ratioHeight : ratioWidth;

        bestFitSize = (f.Size * ratio);
      }

      // Well, everything is scalable in Vector World - setting a very large font size on writing huge
      // wont create an issue - also checking for infinity
      if (Single.IsInfinity(bestFitSize)) {
        return f;
      }

      // Clamping example: with min 8 and max 24, a fit of 30 becomes 24 and a fit of 5 becomes 8.
      if (scaleTextMinSize != 0 && bestFitSize < scaleTextMinSize) {
        bestFitSize = scaleTextMinSize;
      }

      if (scaleTextMaxSize != 0 && bestFitSize > scaleTextMaxSize) {
        bestFitSize = scaleTextMaxSize;
      }

      return new Font(f.FontFamily, bestFitSize, f.Style);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null) {
        components.Dispose();
      }
      if (disposing) {
        // Releases the StringFormat made in the constructor.
        _stringFormat.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }
  }
}
