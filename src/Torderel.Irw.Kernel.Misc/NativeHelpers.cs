using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Torderel.Irw.Kernel.Misc
{
    /// <summary>
    /// Window helpers. Where the Windows calls (LockWindowUpdate, SetWindowTheme,
    /// AttachThreadInput) are not available, the nearest managed thing is done: locking a window's
    /// update suspends the layout of its control, and the foreground window is activated through
    /// its form.
    /// </summary>
    public static class NativeHelpers
    {
        private static readonly Stack<Control> lockedControls = new Stack<Control>();

        /// <summary>Whether <see cref="LockWindowUpdate"/> does nothing.</summary>
        public static bool DisableLockWindowUpdate { get; set; }

        /// <summary>Whether redraw switching does nothing.</summary>
        public static bool DisableSetRedraw { get; set; }

        /// <summary>Whether locking the window update is done by switching the redraw instead.</summary>
        public static bool SwitchLockWindowUpdateToSetRedraw { get; set; }

        /// <summary>Whether switching the redraw is done by locking the window update instead.</summary>
        public static bool SwitchSetRedrawToLockWindowUpdate { get; set; }

        /// <summary>
        /// Locks the updates of the window (its control's layout is suspended); the zero handle
        /// unlocks the window locked last.
        /// </summary>
        /// <param name="handle">Handle of the window, or <see cref="IntPtr.Zero"/> to unlock.</param>
        /// <returns>Whether a window was locked or unlocked.</returns>
        public static bool LockWindowUpdate(IntPtr handle)
        {
            if (DisableLockWindowUpdate || (SwitchLockWindowUpdateToSetRedraw && DisableSetRedraw))
            {
                return false;
            }
            lock (lockedControls)
            {
                if (handle == IntPtr.Zero)
                {
                    if (lockedControls.Count == 0)
                    {
                        return false;
                    }
                    Control control = lockedControls.Pop();
                    if (!control.IsDisposed)
                    {
                        control.ResumeLayout(true);
                    }
                    return true;
                }
                Control target = Control.FromHandle(handle);
                if (target == null)
                {
                    return false;
                }
                target.SuspendLayout();
                lockedControls.Push(target);
                return true;
            }
        }

        /// <summary>
        /// Takes the visual style off a progress bar so that its colours show; the managed bar is
        /// drawn in its colours already, so it is only refreshed.
        /// </summary>
        /// <param name="progressBar">The progress bar.</param>
        public static void RemoveTheme(ProgressBar progressBar)
        {
            if (progressBar != null && progressBar.IsHandleCreated)
            {
                progressBar.Invalidate();
            }
        }

        /// <summary>Id of the current thread.</summary>
        public static int GetCurrentThreadId()
        {
            return System.Threading.Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Joins (or leaves) the input queue of another thread; managed windows share the input of
        /// their message loop, so there is nothing to join.
        /// </summary>
        /// <param name="threadId">The other thread.</param>
        /// <param name="attach">Whether to join or leave.</param>
        /// <returns>Whether the other thread is the current one.</returns>
        public static bool AttachThreadInput(int threadId, bool attach)
        {
            return threadId == GetCurrentThreadId();
        }

        /// <summary>Brings the window to the foreground (activates its form).</summary>
        /// <param name="handle">Handle of the window.</param>
        public static void SetForegroundWndIfCom(IntPtr handle)
        {
            Form form = Control.FromHandle(handle) as Form;
            if (form != null)
            {
                form.Activate();
            }
        }
    }
}
