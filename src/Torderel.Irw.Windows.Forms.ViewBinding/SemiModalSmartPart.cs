using System;
using System.Windows.Forms;

using Torderel.Framework.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Encapsulated functionalty to act like a SemiModal Window
    /// </summary>
    /// <seealso cref="Torderel.Irw.Windows.Forms.ViewBinding.UserControlBase" />
    public class SemiModalSmartPart : UserControlBase
    {
        #region Constants

        /// <summary>
        /// Mouse hook type for SetWindowsHookEx; the hook is installed per thread, so only mouse
        /// events of this UI thread reach MouseHookProc.
        /// </summary>
        private const int WH_MOUSE = 7;

        // Windows messages
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int WM_CLOSE = 0x0010;

        /// <summary>
        /// HC_ACTION and HC_NOREMOVE are both handled so a click is seen whether the message is
        /// being removed from the queue or only peeked.
        /// </summary>
        private const int HC_ACTION = 0;
        private const int HC_NOREMOVE = 3;

        /// <summary>
        /// Hit-test result reported when the click lands on a non-client area that is disabled, as
        /// on a form blocked by a modal window.
        /// </summary>
        private const int HTERROR = -2;

        #endregion Constants

        #region Properties

        /// <summary>
        /// Gets the is semi modal.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is semi modal; otherwhile <c>false</c>.
        /// </value>
        protected virtual bool IsSemiModal
        {
            // Derived parts override this to return false, which stops the hook from being
            // installed and the callback from closing anything.
            get { return true; }
        }

        #endregion Properties

        #region "Non Public"

        /// <summary>
        /// Called when user clicked out of parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected virtual void OnClickOutOfParent(Form parent)
        {
            // Closes the whole root form, not only this control; override to keep the popup open
            // or to close it differently.
            Guard.ArgumentNotNull(parent, "parent");
            parent.Close();
        }

        /// <summary>
        /// Reentrancy guard: closing the form can pump messages and call the hook again before
        /// OnClickOutOfParent returns.
        /// </summary>
        private bool IsClosing;
        /// <summary>
        /// Keeps the delegate referenced for the lifetime of the hook; without this field the GC
        /// could collect it while native code still calls it.
        /// </summary>
        private NativeMethods.HookProc myCallbackDelegate;

        [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources", Justification = "Even in Winforms code this warning is suppressed when using hooks.")]
        private IntPtr hHook = IntPtr.Zero;

        /// <summary>
        /// Hook callback: on a non-client left click that hits a disabled area while this control's
        /// root form is the active window, the root form is closed.
        /// </summary>
        private IntPtr MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // Requirement for modal popups: they must close on click outside of the popup
            if (IsSemiModal && !IsClosing)
            {
                if (nCode == HC_ACTION || nCode == HC_NOREMOVE)
                {
                    if ((int)wParam == WM_NCLBUTTONDOWN)
                    {
                        var hookData = (NativeMethods.MouseHookStruct)Marshal.PtrToStructure(lParam, typeof(NativeMethods.MouseHookStruct));

                        if (hookData.wHitTestCode == HTERROR)
                        {
                            // Walks up ParentForm links to the outermost form, so a popup nested
                            // in several forms closes the topmost one.
                            var rootControl = this as ContainerControl;
                            while (rootControl != null && rootControl.ParentForm != null)
                            {
                                rootControl = rootControl.ParentForm;
                            }

                            if (rootControl != null && rootControl is Form)
                            {
                                var rootForm = rootControl as Form;
                                // Only reacts when the popup's own form is active, so clicks while
                                // another window is active are ignored.
                                if (rootForm.Handle == NativeMethods.GetActiveWindow())
                                {
                                    // The flag is not reset if OnClickOutOfParent throws, which
                                    // leaves the hook inert for this instance.
                                    IsClosing = true;
                                    OnClickOutOfParent(rootForm);
                                    IsClosing = false;
                                }
                            }
                        }
                    }
                }
            }
            // Always passes the event on so other hooks and normal mouse handling still run.
            return NativeMethods.CallNextHookEx(hHook, nCode, wParam, lParam);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.HandleCreated" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!DesignMode)
            {
                // Installed only at run time; in the designer the hook would attach to the
                // designer's thread.
                InstallMouseHook();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.HandleDestroyed" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Released before the base call so no callback arrives for a control whose handle is
            // gone.
            ReleaseMouseHook();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Also released here because Dispose can run without HandleDestroyed having fired;
            // ReleaseMouseHook is a no-op on a second call.
            ReleaseMouseHook();
            base.Dispose(disposing);
        }

        private void InstallMouseHook()
        {
            // The zero check keeps a recreated handle from installing a second hook and leaking
            // the first.
            if (IsSemiModal && hHook == IntPtr.Zero)
            {
                myCallbackDelegate = MouseHookProc;
                // A zero module handle with the current thread id gives a thread-local hook;
                // SetWindowsHookEx returns zero on failure, which leaves hHook unset.
                hHook = NativeMethods.SetWindowsHookEx(WH_MOUSE, myCallbackDelegate, IntPtr.Zero, NativeMethods.GetCurrentThreadId());
            }
        }

        private void ReleaseMouseHook()
        {
            if (hHook != IntPtr.Zero)
            {
                // The delegate is dropped only after unhooking, so native code never calls a
                // collected delegate.
                NativeMethods.UnhookWindowsHookEx(hHook);
                myCallbackDelegate = null;
                hHook = IntPtr.Zero;
            }
        }

        #endregion "Non Public"
    }
}
