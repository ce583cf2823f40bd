/*
 * Holds the colour set that Button paints with, and a factory that builds one for each named
 * style. The field defaults are the Blue look. Each factory call returns a new instance, so
 * changing one button's colours never touches another's. Button reads BORDER, DROP_SHADOW, the two
 * gradient ends, HOVER_TEXT and TEXT_DROP_SHADOW.
 */
using System.Drawing;

namespace UIKit.Controls.SkinV2
{
  public class ButtonStyle
  {
    /// <summary>
    /// The Color.FromArgb calls with four arguments take alpha first, so the two white shadows here
    /// are partly transparent.
    /// </summary>
    public Color TOP_GRADIENT = Color.FromArgb(229, 239, 242);
    public Color BOTTOM_GRADIENT = Color.FromArgb(190, 221, 237);
    public Color BORDER = Color.FromArgb(155, 188, 209);
    public Color FOCUS_BORDER_COLOR = Color.FromArgb(188, 133, 240);
    public Color DROP_SHADOW = Color.FromArgb(180, 255, 255, 255);
    public Color HOVER_TEXT = Color.FromArgb(72, 119, 183);
    public Color TEXT_DROP_SHADOW = Color.FromArgb(160, 255, 255, 255);

    public ButtonStyle() { }

    /// <summary>
    /// Parameters come in field order, and each one overwrites the matching default.
    /// </summary>
    public ButtonStyle(Color TOP_GRADIENT,
                       Color BOTTOM_GRADIENT,
                       Color BORDER,
                       Color FOCUS_BORDER_COLOR,
                       Color DROP_SHADOW,
                       Color HOVER_TEXT,
                       Color TEXT_DROP_SHADOW)
    {
      this.TOP_GRADIENT = TOP_GRADIENT;
      this.BOTTOM_GRADIENT = BOTTOM_GRADIENT;
      this.BORDER = BORDER;
      this.FOCUS_BORDER_COLOR = FOCUS_BORDER_COLOR;
      this.DROP_SHADOW = DROP_SHADOW;
      this.HOVER_TEXT = HOVER_TEXT;
      this.TEXT_DROP_SHADOW = TEXT_DROP_SHADOW;
    }
  }

  public static class ButtonStyleFactory
  {
    /// <summary>
    /// foreColour is used only by YellowMono; every other case ignores it.
    /// </summary>
    public static ButtonStyle getButtonStyle(ButtonStyles style, Color? foreColour = null)
    {

      switch (style) {
        case ButtonStyles.Blue:
          return new ButtonStyle();
        case ButtonStyles.Green:
          return new ButtonStyle(Color.FromArgb(163, 193, 48),
                                 Color.FromArgb(100, 165, 21),
                                 Color.FromArgb(100, 130,   5),
                                 Color.FromArgb(100, 130,   5),
                                 Color.FromArgb(180, 255, 255, 255),
                                 Color.FromArgb(255, 255, 255, 255),
                                 Color.FromArgb(255, 97, 129, 25));
        case ButtonStyles.Red:
          return new ButtonStyle(Color.FromArgb(190, 140, 140),
                                 Color.FromArgb(188,  12,   0),
                                 Color.FromArgb(166,  14,   4),
                                 Color.FromArgb(166,  14,   4),
                                 Color.FromArgb(213, 150, 146),
                                 Color.White,
                                 Color.FromArgb(166, 14, 4));
        case ButtonStyles.Yellow:
          // Only the gradient changes; border, shadows and hover text keep the Blue defaults.
          return new ButtonStyle {
            TOP_GRADIENT = Color.FromArgb(255, 222, 109),
            BOTTOM_GRADIENT = Color.FromArgb(253, 186, 28)
          };
        case ButtonStyles.YellowMono:
          // With no colour given, a dark grey is used. Hover text is that colour at alpha 235, and
          // the text shadow is that colour at alpha 0, which is invisible.
          if (foreColour == null) {
            foreColour = Color.FromArgb(32, 32, 32);
          }

          return new ButtonStyle(Color.FromArgb(249, 230, 40),
                           Color.FromArgb(249, 230, 40),
                           Color.FromArgb(100, 230, 152, 0),
                           Color.FromArgb(100, 230, 152, 0),
                           Color.FromArgb(0, 0, 0, 0),
                           Color.FromArgb(235, foreColour.Value),
                           Color.FromArgb(0, foreColour.Value));
        // Any value outside the five names gets the Blue look.
        default:
          return new ButtonStyle();
      }
    }

    public enum ButtonStyles
    {
      Blue, Green, Red, Yellow, YellowMono
    }
  }
}
