/*
 * Checks that FlatButton keeps its caption in a single ShadowLabel child, whose clicks come out as
 * the button's own Click and MouseClick. Also checks that HoverColor is painted only while the
 * mouse is over the button.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using UIKit.Controls.SkinV2;
using UIKit.Controls.SkinV2.Signup;
using Xunit;

namespace UIKit.Tests {
    public class FlatButtonTests {
        [Fact]
        public void TextIsTheCaptionAndACaptionClickIsTheButtonsClickAndMouseClick() {
            using (var button = new FlatButton { Text = "Sign up" }) {
                // The button has exactly one child control, a ShadowLabel that carries the
                // caption.
                var caption = Assert.IsType<ShadowLabel>(Assert.Single(button.Controls.Cast<Control>()));
                Assert.Equal("Sign up", caption.text);
                Assert.Equal("Sign up", button.Text);

                object sender = null, clickSender = null;
                button.MouseClick += (s, e) => sender = s;
                button.Click += (s, e) => clickSender = s;
                Ui.Raise(caption, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                // Both events name the button as sender, not the label that was clicked.
                Assert.Same(button, sender);
                Assert.Same(button, clickSender);
            }
        }

        [Fact]
        public void HoverColorShowsOnlyWhileTheMouseIsOver() {
            using (var button = new FlatButton()) {
                Color back = button.BackColor;
                Ui.Raise(button, "OnMouseEnter", EventArgs.Empty);
                // Before HoverColor is set, entering still paints the plain BackColor.
                Assert.True(Ui.Same(back, Ui.Pixel(button, 0, 20)));

                button.HoverColor = Color.Red;
                // HoverColor set while the mouse is already over the button shows on the next
                // draw.
                Assert.True(Ui.Same(Color.Red, Ui.Pixel(button, 0, 20)));

                Ui.Raise(button, "OnMouseLeave", EventArgs.Empty);
                Assert.True(Ui.Same(back, Ui.Pixel(button, 0, 20)));
            }
        }
    }
}
