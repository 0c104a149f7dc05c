namespace Win32
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Field order matches the native hook record, with the result first; sequential layout keeps
    /// marshalling from reordering it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CWPRETSTRUCT
    {
        public IntPtr lResult; // Value of return code
        public IntPtr lParam;  // Additional information - depends on Hook Type
        public IntPtr wParam;  // Additional information - depends on Hook Type
        public uint message;    // Window procedure message
        public IntPtr hwnd;    // Window handle
    }
}
