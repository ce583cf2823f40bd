using System.Drawing;
using System.Windows.Forms;
using UIKit.Controls.SkinV2;
using Xunit;

// Controls are made on one thread, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UIKit.Tests {
    public class ValidationArrowTests {
        [Fact]
        public void ShowsTheValidationArrowImage() {
            using (var arrow = new ValidationArrow()) {
                Assert.Equal(ImageLayout.Center, arrow.BackgroundImageLayout);
                Assert.Equal(new Size(17, 12), arrow.BackgroundImage.Size);
            }
        }
    }
}
