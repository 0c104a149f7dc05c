using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Torderel.Framework.Interop.WinApi.WindowsMgt
{
    /// <summary>
    /// Window management and profile (INI file) calls. They keep their Win32 signatures and do the
    /// managed equivalent, so they work under Mono: windows are the WinForms controls of their handles,
    /// messages are handed to their window procedures, INI files are read by a managed parser.
    /// </summary>
    public static class Windowing
    {
        /// <summary>
        /// The window messages sent or posted through <see cref="SendMessage"/> and <see cref="PostMessage"/>.
        /// </summary>
        public enum Msg
        {
            /// <summary>The window is asked to close (WM_CLOSE).</summary>
            WM_CLOSE = 0x0010,

            /// <summary>The non-client area is drawn active or inactive (WM_NCACTIVATE).</summary>
            NCACTIVATE = 0x0086,
        }

        /// <summary>
        /// Gives the window that has the keyboard focus.
        /// </summary>
        /// <returns>The handle of the focused control, or <see cref="IntPtr.Zero"/>.</returns>
        public static IntPtr GetFocus()
        {
            Control control = Form.ActiveForm;
            while (control is ContainerControl && ((ContainerControl)control).ActiveControl != null)
            {
                control = ((ContainerControl)control).ActiveControl;
            }

            return control == null ? IntPtr.Zero : control.Handle;
        }

        /// <summary>
        /// Activates the form of a window and focuses the window.
        /// </summary>
        /// <param name="hWnd">The window.</param>
        /// <returns>True when the window was found.</returns>
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }

            Form form = control as Form ?? control.FindForm();
            if (form != null)
            {
                form.Activate();
            }

            if (control.CanFocus)
            {
                control.Focus();
            }

            return true;
        }

        /// <summary>
        /// Brings a window in front of its siblings.
        /// </summary>
        /// <param name="hWnd">The window.</param>
        /// <returns>True when the window was found.</returns>
        public static bool BringWindowToTop(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }

            control.BringToFront();
            return true;
        }

        /// <summary>
        /// Hands a message to the window procedure of a window and waits for it to be handled.
        /// </summary>
        /// <param name="hWnd">The window.</param>
        /// <param name="msg">The message.</param>
        /// <param name="wParam">The first parameter.</param>
        /// <param name="lParam">The second parameter.</param>
        /// <returns>The result of the window procedure.</returns>
        public static IntPtr SendMessage(IntPtr hWnd, Msg msg, int wParam, int lParam)
        {
            Control control = Control.FromHandle(hWnd);
            return control == null ? IntPtr.Zero : Dispatch(control, msg, wParam, lParam);
        }

        /// <summary>
        /// Queues a message for the window procedure of a window and returns at once.
        /// </summary>
        /// <param name="hWnd">The window.</param>
        /// <param name="msg">The message.</param>
        /// <param name="wParam">The first parameter.</param>
        /// <param name="lParam">The second parameter.</param>
        /// <returns>True when the window was found.</returns>
        public static bool PostMessage(IntPtr hWnd, Msg msg, int wParam, int lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null || control.IsDisposed)
            {
                return false;
            }

            control.BeginInvoke(new MethodInvoker(() => Dispatch(control, msg, wParam, lParam)));
            return true;
        }

        /// <summary>
        /// Reads a value from an INI file.
        /// </summary>
        /// <param name="lpAppName">The section.</param>
        /// <param name="lpKeyName">The key.</param>
        /// <param name="lpDefault">The value given when the file, section or key is missing.</param>
        /// <param name="lpReturnedString">Receives the value.</param>
        /// <param name="nSize">The size of <paramref name="lpReturnedString"/>, terminating null included.</param>
        /// <param name="lpFileName">The path of the INI file.</param>
        /// <returns>The number of characters copied to <paramref name="lpReturnedString"/>.</returns>
        public static int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName)
        {
            string value = ReadProfileValue(lpAppName, lpKeyName, lpFileName) ?? (lpDefault ?? string.Empty).Trim();
            if (nSize <= 0)
            {
                return 0;
            }

            if (value.Length > nSize - 1)
            {
                value = value.Substring(0, nSize - 1);
            }

            lpReturnedString.Length = 0;
            lpReturnedString.Append(value);
            return value.Length;
        }

        private static IntPtr Dispatch(Control control, Msg msg, int wParam, int lParam)
        {
            if (control.IsDisposed)
            {
                return IntPtr.Zero;
            }

            if (msg == Msg.WM_CLOSE && control is Form)
            {
                ((Form)control).Close();
                return IntPtr.Zero;
            }

            Message message = Message.Create(control.Handle, (int)msg, new IntPtr(wParam), new IntPtr(lParam));
            MethodInfo wndProc = control.GetType().GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Message).MakeByRefType() }, null);
            object[] args = { message };
            wndProc.Invoke(control, args);
            return ((Message)args[0]).Result;
        }

        /// <summary>
        /// Finds a key of a section of an INI file (names compared without case); null when the file,
        /// section or key is missing. Surrounding quotes of the value are removed.
        /// </summary>
        private static string ReadProfileValue(string section, string key, string fileName)
        {
            if (string.IsNullOrEmpty(section) || string.IsNullOrEmpty(key) || string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            string path = fileName;
            if (!File.Exists(path) && Path.DirectorySeparatorChar != '\\')
            {
                path = fileName.Replace('\\', Path.DirectorySeparatorChar);
            }

            if (!File.Exists(path))
            {
                return null;
            }

            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(path, Encoding.Default))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }

                int equals = line.IndexOf('=');
                if (!inSection || equals <= 0 || line.StartsWith(";", StringComparison.Ordinal))
                {
                    continue;
                }

                if (string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    string value = line.Substring(equals + 1).Trim();
                    if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                    {
                        value = value.Substring(1, value.Length - 2);
                    }

                    return value;
                }
            }

            return null;
        }
    }
}
