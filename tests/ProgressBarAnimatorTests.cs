/*
 * Checks ProgressBarAnimator on a stock ProgressBar shown on a form, pumping the message loop so
 * that the animation advances.
 */
using System.Windows.Forms;
using Xunit;

namespace UIKit.Tests {
    public class ProgressBarAnimatorTests {
        [Fact]
        public void TimedAnimationFillsTheBarToMaximum() {
            var bar = new ProgressBar { Maximum = 20, Value = 15 };
            using (Ui.Show(bar)) {
                new ProgressBarAnimator(bar).InitiateTimedAnimation(200, true);
                // Starting with true drops Value from 15 to 0 at once.
                Assert.Equal(0, bar.Value);
                // Waits up to 5 seconds for the bar to reach its Maximum of 20.
                Assert.True(Ui.Pump(5000, () => bar.Value == 20));
            }
        }

        [Fact]
        public void SettingProgressStopsTheAnimationAndPercentTruncates() {
            var bar = new ProgressBar { Maximum = 100 };
            using (Ui.Show(bar)) {
                var animator = new ProgressBarAnimator(bar);
                animator.InitiateTimedAnimation(500);
                // Setting Progress stops the animation, so Value is still 10 after the pump.
                animator.Progress = 10;
                Ui.Pump(300);
                Assert.Equal(10, bar.Value);

                animator.InitiateTimedAnimation(500);
                animator.ProgressPercent = 0.555f;
                Ui.Pump(300);
                // 0.555 of a Maximum of 100 truncates to 55, and ProgressPercent reads back as 55
                // / 100 = 0.55.
                Assert.Equal(55, bar.Value);
                Assert.Equal(0.55f, animator.ProgressPercent);
            }
        }
    }
}
