/*
 * Returns true for Windows version 6.2 and above, which means Windows 8 onward.
 */
namespace UIKit {
    public static class Sys {
        public static bool IsWin8OrHigher() {
            var version = System.Environment.OSVersion.Version;
            if (version.Major > 6 || (version.Major == 6 && version.Minor >= 2)) {
                return true;
            }
            return false;
        }
    }
}
