/*
 * Checks TextBoxContainer's placeholder and password masking as focus moves, and its Return-key
 * event. Also checks where TextBoxIconContainer puts its text box and how it paints its frame,
 * divider and icon over its parent's colour. Focus and key events are raised directly on the inner
 * textBox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UIKit.Controls.SkinV2;
using UIKit.SkinV3;
using Xunit;

namespace UIKit.Tests {
    public class TextBoxContainerTests {
        [Fact]
        public void PlaceholderShowsWhileEmptyAndUnfocusedAndMaskingFollowsFocus() {
            using (var box = new TextBoxContainer { usePasswordChar = true, placeHolder = "Password" }) {
                Assert.Equal("Password", box.textBox.Text);
                // Unfocused and empty, the inner box shows the placeholder without masking, while
                // the container's Text stays empty.
                Assert.False(box.textBox.UseSystemPasswordChar);
                Assert.Equal("", box.Text);

                Ui.Raise(box.textBox, "OnEnter", EventArgs.Empty);
                Assert.Equal("", box.textBox.Text);
                // Entering clears the placeholder and turns masking on.
                Assert.True(box.textBox.UseSystemPasswordChar);

                box.textBox.Text = "secret";
                Ui.Raise(box.textBox, "OnLostFocus", EventArgs.Empty);
                Assert.Equal("secret", box.Text);
                // Losing focus with text in the box keeps both the text and the mask.
                Assert.True(box.textBox.UseSystemPasswordChar);

                box.textBox.Text = "";
                Ui.Raise(box.textBox, "OnLostFocus", EventArgs.Empty);
                // Losing focus while empty brings the placeholder back, unmasked.
                Assert.Equal("Password", box.textBox.Text);
                Assert.False(box.textBox.UseSystemPasswordChar);
                Assert.Equal("", box.Text);
            }

            using (var box = new TextBoxContainer { usePasswordChar = true }) {
                Ui.Raise(box.textBox, "OnEnter", EventArgs.Empty);
                // With no placeholder, entering still turns masking on.
                Assert.True(box.textBox.UseSystemPasswordChar);
            }
        }

        [Fact]
        public void ReturnRaisesEnterKeyPressed() {
            using (var box = new TextBoxContainer()) {
                int pressed = 0;
                box.enterKeyPressed += (s, e) => pressed++;
                Ui.Raise(box.textBox, "OnKeyUp", new KeyEventArgs(Keys.A));
                Ui.Raise(box.textBox, "OnKeyUp", new KeyEventArgs(Keys.Return));
                // Only Return raises the event; A is ignored.
                Assert.Equal(1, pressed);
            }
        }

        [Fact]
        public void IconContainerDrawsItsFrameDividerAndIconOverTheParentsColour() {
            Color parent = Color.FromArgb(10, 200, 30);
            Color frame = Color.FromArgb(199, 200, 204);
            var icon = new Bitmap(8, 8);
            using (var g = Graphics.FromImage(icon)) {
                g.Clear(Color.Blue);
            }
            var box = new TextBoxIconContainer { Size = new Size(200, 32) };
            using (Ui.Show(box, parent)) {
                // The inner text box starts at x = 43, to the right of the divider at x = 37.
                Assert.Equal(43, box.textBox.Left);

                using (var bitmap = Ui.Draw(box)) {
                    // With no icon set, x = 24 shows the parent's colour.
                    Assert.True(Ui.Same(parent, bitmap.GetPixel(24, 16)));
                    // The frame's left edge at x = 1 and the divider at x = 37 share one colour.
                    Assert.True(Ui.Same(frame, bitmap.GetPixel(1, 16)));
                    Assert.True(Ui.Same(frame, bitmap.GetPixel(37, 16)));
                }

                box.IconImage = icon;
                // Once IconImage is set, the blue icon covers pixel (15, 9).
                Assert.True(Ui.Same(Color.Blue, Ui.Pixel(box, 15, 9)));
            }
        }
    }
}
