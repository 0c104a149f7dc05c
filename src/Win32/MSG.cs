/*
 * Managed mirror of the Win32 MSG structure, laid out sequentially so the field offsets match
 * native code.
 */
namespace Win32
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential)]
    internal struct MSG
    {
        public IntPtr hwnd;
        public Int32 message;
        public IntPtr wParam;
        public IntPtr lParam;
        public Int32 time;
        /// <summary>
        /// The native POINT is flattened into two Int32 fields, which keeps the same offsets.
        /// </summary>
        public Int32 pt_x;
        public Int32 pt_y;
    }
}
