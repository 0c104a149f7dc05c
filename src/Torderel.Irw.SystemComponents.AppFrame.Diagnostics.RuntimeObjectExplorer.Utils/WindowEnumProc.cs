/*
 * Callback signature for window enumeration, receiving each window handle and caller data.
 */
using System;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils
{
    internal delegate int WindowEnumProc(IntPtr hwnd, IntPtr lparam);
}
