/*
 * Checks how the SkinV2 Panel paints panelColor, and that it frees its cached background bitmap,
 * read by reflection from the private bgImageCache field.
 */
using System;
using System.Drawing;
using System.Reflection;
using Xunit;

namespace UIKit.Tests {
    public class PanelTests {
        [Fact]
        public void PanelColorFillsInsideTheBorderOnlyWhileBackColorIsTransparent() {
            using (var panel = new UIKit.Controls.SkinV2.Panel { BackColor = Color.Transparent, Size = new Size(100, 60) }) {
                panel.panelColor = Color.Red;
                using (var bitmap = Ui.Draw(panel)) {
                    Assert.True(Ui.Same(Color.Red, bitmap.GetPixel(50, 30)));
                    // Pixel (0, 30) is on the edge, where the border is drawn instead of the fill.
                    Assert.False(Ui.Same(Color.Red, bitmap.GetPixel(0, 30)));
                }

                panel.BackColor = Color.White;
                panel.panelColor = Color.Red;
                using (var bitmap = Ui.Draw(panel)) {
                    // With an opaque BackColor the fill is not drawn, even though panelColor was
                    // assigned afterwards.
                    Assert.True(Ui.Same(Color.White, bitmap.GetPixel(50, 30)));
                }
            }
        }

        [Fact]
        public void RebuildingTheCacheFreesTheOldBitmap() {
            var cache = typeof(UIKit.Controls.SkinV2.Panel).GetField("bgImageCache", BindingFlags.Instance | BindingFlags.NonPublic);
            using (var panel = new UIKit.Controls.SkinV2.Panel { Size = new Size(100, 60) }) {
                var old = (Bitmap) cache.GetValue(panel);
                panel.Size = new Size(120, 70);
                // A resize rebuilds the cache and disposes the old Bitmap; reading Width on a
                // disposed Bitmap throws ArgumentException.
                Assert.Throws<ArgumentException>(() => old.Width);
            }
        }
    }
}
