using System;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// What this part of the caret adds to the one in CaretApi.cs: it listens to the owner's window, so the
    /// caret is destroyed with that window, and it tells when its visibility changes.
    /// </summary>
    public partial class Caret : NativeWindow
    { 
        const int WmDestroy = 0x0002;
        public event EventHandler VisibleChanged;

            public Caret(Control owner) : this((IWin32Window)owner)
            {
                AssignHandle(owner.Handle);
            }

            protected virtual void  OnVisibleChanged(EventArgs e)
            {
 	          if (VisibleChanged != null)
                {
                    VisibleChanged(this, EventArgs.Empty);
                }
        }

            protected override void  WndProc(ref Message m)
            {
 	            // The caret is destroyed when the owner window is destroyed, so it does not
 	            // outlive its handle.
 	            if (m.Msg == WmDestroy)
                {
                    Destroy();
                }
                base.WndProc(ref m);
            }
    }
}
