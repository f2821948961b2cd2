using System;
using System.Runtime.InteropServices;

namespace ZALNERO.OAE.Suite
{
    /// <summary>
    /// Win32 calls of the suite.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Message a second start of the suite posts to the running one (WM_APP range); lParam carries the Noah action id.
        /// </summary>
        internal const int windowMessageOAE = 0x8000 + 0x0AE;

        /// <summary>
        /// Posts a message to a window's queue (HWND_BROADCAST: all top-level windows).
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
