/*
 * Exercises the SkinV2 Button and ButtonStyleFactory: activation by keyboard, auto width, a
 * right-anchored resize, the painted gradient, and the colours each predefined style gives. Input
 * is raised through the control's own protected On... methods by Ui.Raise. Painting is checked on
 * bitmaps from Ui.Draw.
 */
using System.Drawing;
using System.Windows.Forms;
using UIKit.Controls.SkinV2;
using Xunit;
using Styles = UIKit.Controls.SkinV2.ButtonStyleFactory.ButtonStyles;

namespace UIKit.Tests {
    public class ButtonTests {
        [Fact]
        public void ReturnOrSpaceOnKeyUpRaisesClickAndALeftMouseClick() {
            using (var button = new UIKit.Controls.SkinV2.Button { text = "OK" }) {
                int clicks = 0;
                var mouseClicks = new System.Collections.Generic.List<MouseButtons>();
                button.Click += (s, e) => clicks++;
                button.MouseClick += (s, e) => mouseClicks.Add(e.Button);

                Ui.Raise(button, "OnKeyDown", new KeyEventArgs(Keys.Return));
                // Key-down alone raises nothing; the click comes on key-up.
                Assert.Equal(0, clicks);
                Ui.Raise(button, "OnKeyUp", new KeyEventArgs(Keys.Return));
                Ui.Raise(button, "OnKeyUp", new KeyEventArgs(Keys.Space));
                // A letter key is ignored, so only Return and Space count, which gives two clicks.
                Ui.Raise(button, "OnKeyUp", new KeyEventArgs(Keys.A));

                Assert.Equal(2, clicks);
                // Each keyboard click also raises MouseClick and reports the left button.
                Assert.Equal(new[] { MouseButtons.Left, MouseButtons.Left }, mouseClicks.ToArray());
            }
        }

        [Fact]
        public void AutoWidthFollowsTextIconAndPaddings() {
            using (var button = new UIKit.Controls.SkinV2.Button { Width = 300 }) {
                button.text = "Some text";
                // With autoWidth off, setting text leaves the width at 300.
                Assert.Equal(300, button.Width);

                button.autoWidth = true;
                int textWidth;
                using (var g = button.CreateGraphics()) {
                    // The measurement is GDI+ MeasureString with the button's own Font, truncated
                    // to int.
                    textWidth = (int) g.MeasureString("Some text", button.Font).Width;
                }
                // With the defaults, the width is the measured text plus 8 on each side plus 10.
                Assert.Equal(textWidth + 8 * 2 + 10, button.Width);

                button.icon = new Bitmap(16, 16);
                button.iconLeftPadding = 4;
                button.autoWidthTextPadding = 5;
                // The width adds text, text padding, icon width, twice the icon padding and 10;
                // for text 60 pixels wide that is 60 + 5 + 16 + 8 + 10 = 99.
                Assert.Equal(textWidth + 5 + 16 + 4 * 2 + 10, button.Width);
            }
        }

        [Fact]
        public void RightAnchoredAutoWidthButtonKeepsItsRightEdge() {
            // The bounds put the right edge at 300, and the right anchor makes the resize move
            // Left so that this edge stays put.
            using (var button = new UIKit.Controls.SkinV2.Button { Anchor = AnchorStyles.Top | AnchorStyles.Right, Bounds = new Rectangle(200, 0, 100, 30), autoWidth = true }) {
                int right = button.Right;
                button.text = "A much longer caption than before";
                Assert.NotEqual(100, button.Width);
                Assert.Equal(right, button.Right);
            }
        }

        [Fact]
        public void PredefinedStylePaintsItsGradient() {
            using (var button = new UIKit.Controls.SkinV2.Button { Size = new Size(100, 40), text = "Go", predifinedButtonStyle = Styles.Green })
            using (var bitmap = Ui.Draw(button)) {
                ButtonStyle style = ButtonStyleFactory.getButtonStyle(Styles.Green);
                Color middle = bitmap.GetPixel(5, 20);
                // Pixel (5, 20) is halfway down the 40-pixel button, so its green and red channels
                // must lie between the bottom and top gradient colours.
                Assert.InRange(middle.G, style.BOTTOM_GRADIENT.G, style.TOP_GRADIENT.G);
                Assert.InRange(middle.R, style.BOTTOM_GRADIENT.R, style.TOP_GRADIENT.R);
                // The middle of row 0 is the style's border colour.
                Assert.True(Ui.Same(style.BORDER, bitmap.GetPixel(50, 0)));
            }
        }

        [Fact]
        public void StylesGiveTheirColours() {
            Color fore = Color.FromArgb(10, 20, 30);
            // A ButtonStyle made with its default constructor has the Blue colours and serves as
            // the reference.
            var blue = new ButtonStyle();

            Assert.Equal(blue.TOP_GRADIENT, ButtonStyleFactory.getButtonStyle(Styles.Blue, fore).TOP_GRADIENT);
            Assert.Equal(blue.HOVER_TEXT, ButtonStyleFactory.getButtonStyle(Styles.Blue, fore).HOVER_TEXT);
            Assert.Equal(Color.FromArgb(163, 193, 48), ButtonStyleFactory.getButtonStyle(Styles.Green, fore).TOP_GRADIENT);
            Assert.Equal(Color.FromArgb(188, 12, 0), ButtonStyleFactory.getButtonStyle(Styles.Red, fore).BOTTOM_GRADIENT);
            Assert.Equal(Color.White, ButtonStyleFactory.getButtonStyle(Styles.Red, fore).HOVER_TEXT);

            ButtonStyle yellow = ButtonStyleFactory.getButtonStyle(Styles.Yellow, fore);
            Assert.Equal(Color.FromArgb(253, 186, 28), yellow.BOTTOM_GRADIENT);
            Assert.Equal(blue.BORDER, yellow.BORDER);
            Assert.Equal(blue.HOVER_TEXT, yellow.HOVER_TEXT);

            ButtonStyle mono = ButtonStyleFactory.getButtonStyle(Styles.YellowMono, fore);
            // YellowMono builds its hover text from the given fore colour at alpha 235, and its
            // drop shadow from the same colour at alpha 0.
            Assert.Equal(Color.FromArgb(235, fore), mono.HOVER_TEXT);
            Assert.Equal(Color.FromArgb(0, fore), mono.TEXT_DROP_SHADOW);
            // Without a fore colour, YellowMono's hover text is (32, 32, 32) at alpha 235.
            Assert.Equal(Color.FromArgb(235, 32, 32, 32), ButtonStyleFactory.getButtonStyle(Styles.YellowMono).HOVER_TEXT);

            // An enum value with no style behind it falls back to the Blue colours.
            Assert.Equal(blue.TOP_GRADIENT, ButtonStyleFactory.getButtonStyle((Styles) 99).TOP_GRADIENT);
            // Each call returns a new ButtonStyle, not a shared one.
            Assert.NotSame(ButtonStyleFactory.getButtonStyle(Styles.Green), ButtonStyleFactory.getButtonStyle(Styles.Green));
        }

        [Fact]
        public void YellowMonoStyleOfAButtonTakesItsForeColour() {
            using (var button = new UIKit.Controls.SkinV2.Button { ForeColor = Color.Navy }) {
                button.predifinedButtonStyle = Styles.YellowMono;
                // ForeColor is set before the style here, and the style's hover text uses it.
                Assert.Equal(Color.FromArgb(235, Color.Navy), button.buttonStyle.HOVER_TEXT);
            }
        }
    }
}
