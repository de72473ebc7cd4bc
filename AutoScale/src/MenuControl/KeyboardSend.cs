/*
 * Simulates a single key tap through the Win32 keybd_event call: KeyDown sends the press and KeyUp
 * sends the release.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AutoScale.MenuControl
{
    public static class KeyboardSend
    {
        private const int KEYEVENTF_EXTENDEDKEY = 0x0001;
        private const int KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        public static void KeyDown(Keys vKey)
        {
            // The byte cast keeps only the key code and drops any Keys modifier flags, so LWin
            // passes through unchanged.
            keybd_event((byte)vKey, 0, KEYEVENTF_EXTENDEDKEY, 0);
        }

        public static void KeyUp(Keys vKey)
        {
            // KEYEVENTF_KEYUP = 0X2
            keybd_event((byte)vKey, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
        }
    }
}
