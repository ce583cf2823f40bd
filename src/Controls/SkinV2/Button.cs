/*
 * Draws a rounded, gradient-filled button by hand. It can show an icon, a different icon while
 * hovered, a separator line, drop-shadowed text and a grey overlay when disabled. Property setters
 * store a value and then call updateSize, which resizes only when autoWidth is on, and Invalidate,
 * so OnPaint redraws from the fields. The mouse and key overrides keep two flags, hoverState and
 * mouseDown. Hovering swaps the gradient direction and the text colour, and pressing shifts the
 * content by one pixel. All colours come from a ButtonStyle, either assigned directly or built by
 * ButtonStyleFactory through predifinedButtonStyle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Extended;
using System.Windows.Forms;
using UIKit.Util;

namespace UIKit.Controls.SkinV2
{
  public class Button : UserControl
  {
    /// <summary>
    /// Only read back by its own getter; painting uses _buttonStyle, which the setter replaces.
    /// </summary>
    private ButtonStyleFactory.ButtonStyles _predifinedButtonStyle;
    /// <summary>
    /// Blue colours until a style is assigned; the buttonStyle getter also rebuilds Blue if this is
    /// set to null.
    /// </summary>
    private ButtonStyle _buttonStyle = ButtonStyleFactory.getButtonStyle(ButtonStyleFactory.ButtonStyles.Blue);
    private float _radius = 3;

    /// <summary>
    /// True from mouse enter to mouse leave; makes OnPaint swap the gradient ends, prefer hoverIcon
    /// and use HOVER_TEXT.
    /// </summary>
    private bool hoverState = false;
    /// <summary>
    /// Set by any mouse button and by Return or Space; while true, icon and text are drawn one
    /// pixel right and down.
    /// </summary>
    private bool mouseDown = false;

    /// <summary>
    /// Created in the constructor before anything reads it; textAlignment writes into it and
    /// Dispose releases it.
    /// </summary>
    private StringFormat _stringFormat;

    /// <summary>
    /// Gap on each side of the icon, so width, separator and text positions all count it twice.
    /// </summary>
    private int _iconLeftPadding = 8;
    private Bitmap _icon;
    private Bitmap _hoverIcon;

    private string _text;
    private bool _showBackground = true;
    private bool _showIconSeperator = false;
    private bool _leftAlignIcon = true;
    private bool _autoWidth = false;
    private int _autoWidthTextPadding = 0;
    private Color? _textDropShadowColor = null;

    public ButtonStyleFactory.ButtonStyles predifinedButtonStyle {
      get => _predifinedButtonStyle;
      set {
        _predifinedButtonStyle = value;
        // ForeColor is read once, at assignment, and only the YellowMono style uses it; changing
        // ForeColor later leaves the built style as it was.
        buttonStyle = ButtonStyleFactory.getButtonStyle(value, this.ForeColor);
      }
    }

    /// <summary>
    /// Set ButtonStyle object to set button style
    /// </summary>
    public ButtonStyle buttonStyle {
      get {
        // Covers buttonStyle being set to null: the next read falls back to Blue.
        if (_buttonStyle == null) {
          _buttonStyle = ButtonStyleFactory.getButtonStyle(ButtonStyleFactory.ButtonStyles.Blue, this.ForeColor);
        }

        return _buttonStyle;
      }
      set {
        _buttonStyle = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Radius of the rounded corners of the button
    /// </summary>
    public float radius {
      get => _radius;
      set {
        _radius = value;
        Invalidate();
      }
    }

    public Bitmap icon {
      get => _icon;
      set {
        _icon = value;
        updateSize();
        Invalidate();
      }
    }

    public Bitmap hoverIcon {
      get => _hoverIcon;
      set {
        _hoverIcon = value;
        updateSize();
        Invalidate();
      }
    }

    /// <summary>
    /// Text To display on the button
    /// </summary>
    public string text {
      get => _text;
      set {
        if (_text == value && !this.InvokeRequired) {
          return;
        }

        // From another thread every assignment is posted to the UI thread and applies later, so
        // a later one is never skipped while an earlier one waits.
        if (this.InvokeRequired) {
          this.BeginInvoke((System.Windows.Forms.MethodInvoker) (() => {
            text = value;
          }));
          return;
        }

        _text = value;
        updateSize();
        Invalidate();
      }
    }

    public int iconLeftPadding {
      get => _iconLeftPadding;
      set {
        _iconLeftPadding = value;
        updateSize();
        Invalidate();
      }
    }

    public override Font Font {
      get => base.Font;
      set {
        base.Font = value;
        updateSize();
        Invalidate();
      }
    }

    /// <summary>
    /// Displays Button background. False if you want to display only an icon or only text. Defaults to TRUE
    /// </summary>
    public bool showBackground {
      get => _showBackground;
      set {
        _showBackground = value;
        Invalidate();
      }
    }

    public bool showIconSeperator {
      get => _showIconSeperator;
      set {
        _showIconSeperator = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Sets only the horizontal placement; the vertical stays centred as set in the constructor.
    /// </summary>
    public StringAlignment textAlignment {
      get => _stringFormat.Alignment;
      set {
        _stringFormat.Alignment = value;
        Invalidate();
      }
    }

    public bool leftAlignIcon {
      get => _leftAlignIcon;
      set {
        _leftAlignIcon = value;
        Invalidate();
      }
    }

    public bool autoWidth {
      get => _autoWidth;
      set {
        _autoWidth = value;
        updateSize();
      }
    }

    public int autoWidthTextPadding {
      get => _autoWidthTextPadding;
      set {
        _autoWidthTextPadding = value;
        updateSize();
      }
    }

    public Color? textDropShadowColor {
      get => _textDropShadowColor;
      set {
        _textDropShadowColor = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Show Default button
    /// </summary>
    public Button()
    {
      // NoWrap keeps the text on one line, matching updateSize, which measures it as a single
      // line.
      _stringFormat = new StringFormat(StringFormatFlags.NoWrap);
      _stringFormat.Alignment = StringAlignment.Center;
      _stringFormat.LineAlignment = StringAlignment.Center;

      this.InitializeComponent();

      // OnPaint draws everything itself, in one pass, through a back buffer, so no system
      // background is painted first.
      this.SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer, true);
    }

    /// <summary>
    /// Adjust width of button to make sure it fits text+extra padding
    /// Used when autoWidth is true
    /// </summary>
    private void updateSize()
    {
      // With autoWidth off the size stays exactly as set by the designer or the caller.
      if (!this._autoWidth) {
        return;
      }

      int oldWidth = this.Width;

      int textWidth;
      int iconWidth;

      // The text is measured in this control's Font, plus autoWidthTextPadding.
      using (Graphics g = this.CreateGraphics()) {
        textWidth = (int) g.MeasureString(_text, this.Font).Width;
        textWidth += _autoWidthTextPadding;
        iconWidth = _icon == null ? 0 : _icon.Width;
      }

      // Example: text 60, padding 0, icon 16 and iconLeftPadding 8 give 60 + 16 + 8 * 2 + 10 =
      // 102.
      this.Width = textWidth + iconWidth + (_iconLeftPadding * 2) + 10;

      // With a right anchor the control moves by the growth so its right edge stays put: growing
      // from 80 to 102 moves Left 22 to the left, and shrinking moves it right.
      if ((this.Anchor & AnchorStyles.Right) == AnchorStyles.Right) {
        int difference = this.Width - oldWidth;
        this.Left -= difference;
      }
    }

    /// <summary>
    /// Mouse Enter Hover state On
    /// </summary>
    protected override void OnMouseEnter(EventArgs e)
    {
      hoverState = true;
      base.OnMouseEnter(e);
      this.Invalidate();
    }

    /// <summary>
    /// Mouse Leave Hover State Off
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
      hoverState = false;
      base.OnMouseLeave(e);
      this.Invalidate();
    }

    /// <summary>
    /// Provides Mouse Down State to control
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      mouseDown = true;
      base.OnMouseDown(e);
      this.Invalidate();
    }

    /// <summary>
    /// provides Mouse Up State to control
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      mouseDown = false;
      base.OnMouseUp(e);
      this.Invalidate();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // Return and Space give the same pressed look as the mouse while the key is held.
      if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space) {
        mouseDown = true;
      }

      base.OnKeyDown(e);
      this.Invalidate();
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space) {
        mouseDown = false;
      }

      base.OnKeyUp(e);

      // The click is raised on key release, after base.OnKeyUp, as a left click at point (1, 1).
      if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space) {
        OnClick(new EventArgs());
        OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
      }

      this.Invalidate();
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);

      this.Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);

      this.Invalidate();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
    }

    /// <summary>
    /// Overrides OnPaint event
    /// for drawing control over UI
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Any exception while painting is caught and ignored, so the paint ends with whatever was
      // drawn up to that point.
      try {
        // Two rows are left below the shape: the bottom one takes the drop-shadow line, and one
        // column is left so the right border stays inside.
        int height = this.Height - 2;
        int width = this.Width - 1;

        using (var draw = new ExtendedGraphics(e.Graphics)) {
          //drawing background
          if (_showBackground) {
            // Hover swaps the two gradient ends, so the fill runs bottom colour to top colour.
            using (LinearGradientBrush brush =
                new LinearGradientBrush(new Point(0, 0), new Point(0, height),
                                        (hoverState) ? buttonStyle.BOTTOM_GRADIENT : buttonStyle.TOP_GRADIENT,
                                        (hoverState) ? buttonStyle.TOP_GRADIENT : buttonStyle.BOTTOM_GRADIENT)) {
              draw.FillRoundRectangle(brush, 0, 0, width, height, _radius);
            }

            //drawing border
            using (Pen borderPen = new Pen(buttonStyle.BORDER)) {
              draw.DrawRoundRectangle(borderPen, 0, 0, width, height, _radius);
              // The same pen is reused in the drop-shadow colour for a line on the last pixel row,
              // inset by the radius so it stays under the straight part of the edge.
              borderPen.Color = buttonStyle.DROP_SHADOW;
              e.Graphics.DrawLine(borderPen, _radius, this.Height - 1, width - _radius, this.Height - 1);
            }
          }

          float offset = (mouseDown) ? 1 : 0;
          float iconTop = offset + 1;

          // Draw Icons
          if ((icon != null && !hoverState) || (_hoverIcon == null && icon != null)) {
            // Integer centring: height 48 and icon 16 give 1 + 16 = 17, or 18 when pressed.
            iconTop += (height - _icon.Height) / 2;

            if (_leftAlignIcon) {
              e.Graphics.DrawImage(icon, _iconLeftPadding + offset, iconTop);
            } else {
              e.Graphics.DrawImage(icon, width - _iconLeftPadding - icon.Width + offset, iconTop);
            }
          } else if (hoverState && hoverIcon != null) {
            iconTop += (height - _hoverIcon.Height) / 2;

            if (_leftAlignIcon) {
              e.Graphics.DrawImage(hoverIcon, _iconLeftPadding + offset, iconTop);
            } else {
              e.Graphics.DrawImage(hoverIcon, width - _iconLeftPadding - _hoverIcon.Width + offset, iconTop);
            }
          }

          if (_showIconSeperator && _icon != null) {
            using (Pen borderPen = new Pen(buttonStyle.BORDER)) {
              int lineX = 0;
              if (_leftAlignIcon) {
                // Example: icon 16 and padding 8 put a left-icon line at 16 + 14 - 1 = 29. With
                // the icon on the right and width 179, the line is at 179 - 18 - 16 - 1 = 144.
                lineX = _icon.Width + ((_iconLeftPadding - 1) * 2) - 1;
              } else {
                lineX = width - ((_iconLeftPadding + 1) * 2) - icon.Width - 1;
              }

              e.Graphics.DrawLine(borderPen, lineX, 0, lineX, height);
              // A translucent white line one pixel to the right gives the separator a highlight
              // edge.
              borderPen.Color = Color.FromArgb(100, 255, 255, 255);
              e.Graphics.DrawLine(borderPen, lineX + 1, 0, lineX + 1, height);
            }
          }

          // Draw Text
          float textLeft = 0f;

          if (_icon != null) {
            if (_leftAlignIcon) {
              // Text starts after the icon and its padding on both sides (8 * 2 + 16 = 32). With
              // the icon on the right it starts at 1, and with no icon at 0.
              textLeft = (_iconLeftPadding << 1) + _icon.Width;
            } else {
              textLeft = 1;
            }
          }

          textLeft += offset;

          float stringWidth = 0f;

          // On the left branch textLeft already holds the offset, so adding it back keeps the
          // width at 179 - 32 = 147 pressed or not. On the right branch the room for padding and
          // icon is taken off: 179 - 16 - 16 = 147.
          if (_leftAlignIcon) {
            stringWidth = width - textLeft + offset;
          } else {
            stringWidth = width - (_iconLeftPadding << 1) - (_icon == null ? 0 : _icon.Width);
          }

          // Full control height with centred line alignment keeps the text vertically centred. The
          // shadow copy sits one pixel right and down and is drawn first, so the main text covers
          // it.
          RectangleF stringRectangle = new RectangleF(textLeft, offset, stringWidth, this.Height);
          RectangleF shadowRectangle = new RectangleF(textLeft + 1, offset + 1, stringWidth, this.Height);

          e.Graphics.TextRenderingHint = TextHint.getRenderHint();
          e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
          e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
          e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

          using (SolidBrush drawBrush =
              new SolidBrush(textDropShadowColor ?? buttonStyle.TEXT_DROP_SHADOW)) {
            e.Graphics.DrawString(_text, Font, drawBrush, shadowRectangle, _stringFormat);
            drawBrush.Color = hoverState ? buttonStyle.HOVER_TEXT : this.ForeColor;
            e.Graphics.DrawString(_text, Font, drawBrush, stringRectangle, _stringFormat);

            // The grey overlay goes on last, over text and icon, and only when the background is
            // shown.
            if (!this.Enabled && _showBackground) {
              drawBrush.Color = Color.FromArgb(80, 160, 160, 160);
              draw.FillRoundRectangle(drawBrush, 0, 0, width, height, _radius);
            }
          }
        }
      } catch (Exception) {

      }
    }
    
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      // Releases the StringFormat created in the constructor.
      if (disposing) {
        _stringFormat.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // Button
      // 
      this.Name = "Button";
      this.Size = new System.Drawing.Size(180, 50);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
