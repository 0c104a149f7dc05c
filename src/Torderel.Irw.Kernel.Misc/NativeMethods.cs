namespace Torderel.Irw.Kernel.Misc
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// The Win32 calls of the kernel. Off Windows (Mono) each does the nearest managed thing.
    /// </summary>
    public static class NativeMethods
    {
        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        private static int clipboardSequence;

        /// <summary>
        /// Sets the directory searched for native libraries. Off Windows the directory is put in
        /// front of the process's PATH; a blank path leaves it as it is.
        /// </summary>
        /// <param name="pathName">The directory, or a blank to take the default search order.</param>
        /// <returns>True if the directory was set.</returns>
        public static bool SetDllDirectory(string pathName)
        {
            if (IsWindows)
            {
                return Win32SetDllDirectory(pathName);
            }

            if (string.IsNullOrWhiteSpace(pathName))
            {
                return true;
            }

            if (!Directory.Exists(pathName))
            {
                return false;
            }

            string path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            Environment.SetEnvironmentVariable("PATH", pathName + Path.PathSeparator + path);
            return true;
        }

        /// <summary>
        /// Gets the number that changes whenever the clipboard changes. Off Windows no such number
        /// exists: every call returns a new one, so the caller always asks the clipboard again.
        /// </summary>
        /// <returns>The sequence number.</returns>
        public static uint GetClipboardSequenceNumber()
        {
            if (IsWindows)
            {
                return Win32GetClipboardSequenceNumber();
            }

            return unchecked((uint)Interlocked.Increment(ref clipboardSequence));
        }

        /// <summary>
        /// Gets the handle of the innermost control of the application at a screen point.
        /// </summary>
        /// <param name="point">The point in screen coordinates.</param>
        /// <returns>The handle, or <see cref="IntPtr.Zero"/>.</returns>
        public static IntPtr WindowFromPoint(Point point)
        {
            if (IsWindows)
            {
                return Win32WindowFromPoint(point);
            }

            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible && form.Bounds.Contains(point))
                {
                    Control control = form;
                    Control child = form.GetChildAtPoint(form.PointToClient(point));
                    while (child != null)
                    {
                        control = child;
                        child = control.GetChildAtPoint(control.PointToClient(point));
                    }

                    return control.Handle;
                }
            }

            return IntPtr.Zero;
        }

        [DllImport("kernel32.dll", EntryPoint = "SetDllDirectory", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool Win32SetDllDirectory(string lpPathName);

        [DllImport("user32.dll", EntryPoint = "GetClipboardSequenceNumber")]
        private static extern uint Win32GetClipboardSequenceNumber();

        [DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
        private static extern IntPtr Win32WindowFromPoint(Point point);
    }
}
