/*
 * Checks the SkinV2 ProgressBar's drawn bar lengths, its animation, its colour theme, the shutdown
 * of its timer and threads, and its speed limits. DrawnEnd turns a rendered bar into a number that
 * the tests can compare. Tests that need a value to show in full at once turn AnimateProgress off;
 * the animation tests put the bar on a shown form and pump the message loop.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using SkinProgressBar = UIKit.Controls.SkinV2.ProgressBar;

namespace UIKit.Tests {
    public class ProgressBarTests {
        /// <summary>
        /// Border colour of the default theme's main bar, which tells the main bar apart from the
        /// sub-bar.
        /// </summary>
        static readonly Color GreenBorder = Color.FromArgb(112, 171, 0);

        /// <summary>
        /// The rightmost pixel of the middle row that differs from the empty bar: a drawn bar of
        /// width w ends with its border at w + 1 and its side highlight at w + 2.
        /// </summary>
        static int DrawnEnd(Control bar) {
            using (var bitmap = Ui.Draw(bar)) {
                int y = bar.Height / 2;
                // The pixel at Width - 2 is taken as empty background, and the scan starts from
                // it.
                Color empty = bitmap.GetPixel(bar.Width - 2, y);
                for (int x = bar.Width - 2; x > 1; x--) {
                    if (!Ui.Same(empty, bitmap.GetPixel(x, y))) {
                        return x;
                    }
                }
                // 0 means no pixel from x = 2 rightwards differs from the background.
                return 0;
            }
        }

        [Fact]
        public void ValueAndSubBarValueFillTheirShareOfTheWidth() {
            using (var bar = new SkinProgressBar { AnimateProgress = false, Size = new Size(201, 20) }) {
                bar.value = 0.5f;
                // At width 201, value 0.5 draws a bar 99 wide, so the scan finds x = 101 and the
                // border at x = 100.
                Assert.Equal(99 + 2, DrawnEnd(bar));
                Assert.True(Ui.Same(GreenBorder, Ui.Pixel(bar, 99 + 1, 10)));

                bar.value = 0;
                // Value 0 draws no bar.
                Assert.Equal(0, DrawnEnd(bar));

                bar.subBarValue = 0.25f;
                Assert.Equal(49 + 2, DrawnEnd(bar));
                // The sub-bar at 0.25 is 49 wide, but its end is not the green border, so the
                // sub-bar is drawn in other colours.
                Assert.False(Ui.Same(GreenBorder, Ui.Pixel(bar, 49 + 1, 10)));

                bar.subBarValue = -1;
                bar.value = 3;
                // Value 3 is held to the full width, so the green border shows at both x = 1 and x
                // = 200.
                Assert.True(Ui.Same(GreenBorder, Ui.Pixel(bar, 201 - 1, 10)));
                Assert.True(Ui.Same(GreenBorder, Ui.Pixel(bar, 1, 10)));
            }
        }

        [Fact]
        public void AnimatedBarGrowsToItsTargetWhileADecreaseOrResizeSnaps() {
            var bar = new SkinProgressBar { Size = new Size(201, 20) };
            using (Ui.Show(bar)) {
                bar.value = 0;
                bar.value = 0.8f;
                // Just after the value is raised, the bar has not yet reached its target.
                Assert.True(DrawnEnd(bar) < 159 + 2);
                // 0.8 at width 201 ends at x = 161 once the growth is done; up to 5 seconds are
                // pumped.
                Assert.True(Ui.Pump(5000, () => DrawnEnd(bar) == 159 + 2));

                bar.value = 0.5f;
                // A lower value shows at once, without animation.
                Assert.Equal(99 + 2, DrawnEnd(bar));

                bar.Width = 301;
                // A resize to 301 rescales the bar at once, to 149 wide for 0.5.
                Assert.Equal(149 + 2, DrawnEnd(bar));
            }
        }

        [Fact]
        public void ColorThemeTypeChangesTheColours() {
            using (var bar = new SkinProgressBar { AnimateProgress = false, Size = new Size(201, 20) }) {
                bar.value = 0.5f;
                bar.colorThemeType = SkinProgressBar.ColorThemeType.BLUE;
                // The BLUE theme draws the bar's end border in (60, 148, 215).
                Assert.True(Ui.Same(Color.FromArgb(60, 148, 215), Ui.Pixel(bar, 99 + 1, 10)));
            }
        }

        [Fact]
        public void ClosingTheFormStopsTheRepaintTimerAndBothThreads() {
            var bar = new SkinProgressBar();
            var form = Ui.Show(bar);
            // The private timer and thread fields are read by reflection.
            object Field(string name) => typeof(SkinProgressBar).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
            var timer = (System.Windows.Forms.Timer) Field("refreshTimer");
            var threads = new[] { "patternAnimationThread", "progressAnimationThread" }.Select(name => (Thread) Field(name)).ToArray();

            // Disposing the form disposes the bar, which must disable the timer and let each
            // thread end within 2 seconds.
            form.Dispose();
            Assert.False(timer.Enabled);
            Assert.All(threads, thread => Assert.True(thread.Join(2000)));
        }

        [Fact]
        public void SpeedsAreClamped() {
            using (var bar = new SkinProgressBar()) {
                bar.PatternAnimationSpeed = 5;
                // PatternAnimationSpeed is held within −3 to 3, and ProgressAnimationSpeed, below,
                // within −10 to 10.
                Assert.Equal(3, bar.PatternAnimationSpeed);
                bar.PatternAnimationSpeed = -5;
                Assert.Equal(-3, bar.PatternAnimationSpeed);
                bar.ProgressAnimationSpeed = 50;
                Assert.Equal(10, bar.ProgressAnimationSpeed);
                bar.ProgressAnimationSpeed = -50;
                Assert.Equal(-10, bar.ProgressAnimationSpeed);
            }
        }
    }
}
