/*
 * Checks that AutoHeightLabel's Height follows its word-wrapped text: one line when the label is
 * wide, and the TextRenderer word-break height when it is narrow.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace UIKit.Tests {
    public class AutoHeightLabelTests {
        [Fact]
        public void HeightFollowsTheWrappedTextAtItsWidth() {
            using (var label = new AutoHeightLabel { Width = 1000 }) {
                label.Text = "A text long enough that a narrow label has to wrap it over several lines.";
                int oneLine = label.Height;
                // At 1000 pixels the text fits on one line, so the height equals one line of the
                // font.
                Assert.Equal(TextRenderer.MeasureText("A", label.Font).Height, oneLine);

                label.Width = 80;
                // At 80 pixels the text needs at least three lines.
                Assert.True(label.Height >= 3 * oneLine, label.Height.ToString());
                Assert.Equal(TextRenderer.MeasureText(label.Text, label.Font, new Size(80, label.Height), TextFormatFlags.WordBreak).Height, label.Height);
            }
        }
    }
}
