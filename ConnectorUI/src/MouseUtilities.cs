using System;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Interop;

namespace ConnectorUI
{
    /// <summary>
    /// This class is used for getting mouse position in current session
    /// and also gtting mouse position of the current parent object
    /// </summary>
    public class MouseUtilities
    {
        /// <summary>
        /// Win32Point struc to copy mouse position form the session
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            /// <summary>
            /// Sequential layout with X before Y mirrors the native POINT that GetCursorPos fills.
            /// </summary>
            public int X;
            public int Y;
        };

        /// <summary>
        /// Importing GetCusorPos method 
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorPos(ref Win32Point pt);

        /// <summary>
        /// Importing ScreenToClient method
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        /// <summary>
        /// Returns mouse position of the selected widget
        /// </summary>
        /// <param name="poRelativeTo"></param>
        /// <returns></returns>
        public static System.Windows.Point GetMousePosition(System.Windows.Media.Visual poRelativeTo)
        {
            Win32Point lobjWin32 = new Win32Point();
            // The result is ignored. If the call fails, the point stays at its zeroed start,
            // screen (0,0).
            GetCursorPos(ref lobjWin32);
            // Converts screen pixels into the visual's own units. For example, a cursor at screen
            // (500,300) with the visual's top-left at (400,250) at 96 DPI gives (100,50). Throws
            // if the visual is not connected to a presentation source.
            return poRelativeTo.PointFromScreen(new System.Windows.Point(lobjWin32.X, lobjWin32.Y));
        }
    }
}
