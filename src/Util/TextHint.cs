/*
 * Returns ClearType grid-fit text rendering on Windows 8 or later and plain antialiasing on older
 * Windows.
 */
using System.Drawing.Text;

namespace UIKit.Util {
    public static class TextHint {
        public static TextRenderingHint getRenderHint() {
            if (UIKit.Sys.IsWin8OrHigher()) {
                return TextRenderingHint.ClearTypeGridFit;
            } else {
                return TextRenderingHint.AntiAlias;
            }
        }
    }
}
