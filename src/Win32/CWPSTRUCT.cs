namespace Win32
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Same layout as the native call-window record; field order must not change or marshalled
    /// values shift.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CWPSTRUCT
    {
        public IntPtr lParam;  // Additional information - depends on Hook Type
        public IntPtr wParam;  // Additional information - depends on Hook Type
        public uint message;		// Window procedure message
        public IntPtr hwnd;	// Window handle
    }
}
