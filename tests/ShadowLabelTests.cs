/*
 * Checks ShadowLabel's auto size, and its scaleText mode, in which drawing the label changes its
 * Font size to fit scaledTextBoundary within scaleTextMinSize and scaleTextMaxSize.
 */
using System;
using System.Drawing;
using UIKit.Controls.SkinV2;
using Xunit;

namespace UIKit.Tests {
    public class ShadowLabelTests {
        [Fact]
        public void AutoSizeFitsTheMeasuredTextPlusTheOffsets() {
            using (var label = new ShadowLabel { text = "Some label text", WidthOffset = 10, HeightOffset = 4 }) {
                using (var g = label.CreateGraphics()) {
                    SizeF measured = g.MeasureString("Some label text", label.Font);
                    // The auto size is the GDI+ measurement, truncated, plus WidthOffset and
                    // HeightOffset; a text of 90.7 by 15.2 gives 100 by 19.
                    Assert.Equal(new Size((int) measured.Width + 10, (int) measured.Height + 4), label.Size);
                }

                label.autoSize = false;
                label.Size = new Size(300, 50);
                label.text = "Other";
                // With autoSize off, new text leaves the size as it was set.
                Assert.Equal(new Size(300, 50), label.Size);
            }
        }

        /// <summary>
        /// Draws the label once, since the font is scaled while painting, and returns the Font size
        /// that results.
        /// </summary>
        static float ScaledSize(float min, float max) {
            using (var label = new ShadowLabel { autoSize = false, Size = new Size(300, 60), text = "Scaled", scaleText = true }) {
                label.Font = new Font(FontFamily.GenericSansSerif, 10);
                label.scaledTextBoundary = new Size(200, 40);
                label.scaleTextMinSize = min;
                label.scaleTextMaxSize = max;
                Ui.Draw(label).Dispose();
                return label.Font.Size;
            }
        }

        [Fact]
        public void ScaleTextFitsTheFontToTheBoundaryWithinItsLimits() {
            float fitted = ScaledSize(0, 0);
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, fitted)) {
                SizeF measured = g.MeasureString("Scaled", font);
                // The fitted text must fit within 200 by 40, allowing one extra pixel, and come
                // close to filling at least one of the two sides.
                Assert.True(measured.Width <= 201 && measured.Height <= 41, measured.ToString());
                Assert.True(measured.Width >= 190 || measured.Height >= 36, measured.ToString());
            }

            // A maximum of half the fitted size caps the result at that maximum.
            Assert.Equal(fitted / 2, ScaledSize(0, fitted / 2), 3);
            Assert.Equal(fitted * 2, ScaledSize(-fitted * 2, 0), 3);
            // Equal limits force that exact size.
            Assert.Equal(7, ScaledSize(7, 7), 3);
            // With the minimum above the maximum, the font keeps its original 10-point size.
            Assert.Equal(10, ScaledSize(8, 5), 3);
        }
    }
}
