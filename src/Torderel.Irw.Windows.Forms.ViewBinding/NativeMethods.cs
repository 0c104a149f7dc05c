using System;
using System.Runtime.InteropServices;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Win32 calls of the view binding controls: the semi-modal smart part's (thread-local mouse hook) and the document
    /// views' posted messages. Where user32 is not
    /// there (Mono on Linux), installing the hook fails with a zero handle, as SetWindowsHookEx does.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>Hook procedure called by the system.</summary>
        internal delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>The POINT of the Win32 API.</summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct Point
        {
            public int x;
            public int y;
        }

        /// <summary>The MOUSEHOOKSTRUCT handed to a WH_MOUSE hook.</summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct MouseHookStruct
        {
            public Point pt;
            public IntPtr hwnd;
            public uint wHitTestCode;
            public IntPtr dwExtraInfo;
        }

        /// <summary>Installs a hook; zero when it could not be installed.</summary>
        internal static IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId)
        {
            try
            {
                return SetWindowsHookExNative(idHook, lpfn, hMod, dwThreadId);
            }
            catch (DllNotFoundException)
            {
                return IntPtr.Zero;
            }
            catch (EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>The window under a screen point (the kernel's call, which this class hides in this namespace).</summary>
        internal static IntPtr WindowFromPoint(System.Drawing.Point point)
        {
            return Torderel.Irw.Kernel.Misc.NativeMethods.WindowFromPoint(point);
        }

        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", SetLastError = true)]
        private static extern IntPtr SetWindowsHookExNative(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        internal static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetActiveWindow();

        /// <summary>The native id of the calling thread; the managed thread's id where kernel32 is not there.</summary>
        internal static uint GetCurrentThreadId()
        {
            try
            {
                return GetCurrentThreadIdNative();
            }
            catch (DllNotFoundException)
            {
                return (uint)System.Threading.Thread.CurrentThread.ManagedThreadId;
            }
            catch (EntryPointNotFoundException)
            {
                return (uint)System.Threading.Thread.CurrentThread.ManagedThreadId;
            }
        }

        /// <summary>WM_DESTROY: the window is being destroyed.</summary>
        internal const int WM_DESTROY = 0x0002;

        private const int WM_SETFOCUS = 0x0007;

        private const int WM_CLOSE = 0x0010;

        /// <summary>
        /// Posts a message to a window's queue. Where user32 is not there (Mono on Linux), the control with the handle
        /// gets the message's managed counterpart queued on its own thread (WM_SETFOCUS focuses it, WM_CLOSE closes its
        /// form, WM_DESTROY disposes it); false for another message or an unknown handle, as PostMessage fails.
        /// </summary>
        internal static bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                return PostMessageNative(hWnd, msg, wParam, lParam);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }

            System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(hWnd);
            Action action;
            switch ((int)msg)
            {
                case WM_SETFOCUS:
                    action = () => control.Focus();
                    break;
                case WM_CLOSE:
                    action = () => (control as System.Windows.Forms.Form)?.Close();
                    break;
                case WM_DESTROY:
                    action = control == null ? null : new Action(control.Dispose);
                    break;
                default:
                    return false;
            }

            if (control == null || control.IsDisposed || !control.IsHandleCreated)
            {
                return false;
            }

            control.BeginInvoke(action);
            return true;
        }

        [DllImport("user32.dll", EntryPoint = "PostMessage", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool PostMessageNative(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
        private static extern uint GetCurrentThreadIdNative();
    }
}
