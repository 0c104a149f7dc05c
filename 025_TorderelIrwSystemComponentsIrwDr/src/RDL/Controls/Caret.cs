using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Wraps the Win32 system caret on the owner's window handle; there is only one caret per
    /// thread, so creating one destroys the previous one.
    /// </summary>
    internal class Caret : NativeWindow, IDisposable
    { 
        const int WmDestroy = 0x0002;
        bool visible;
        Size size;
        Point location;
        public event EventHandler VisibleChanged;

            public Caret(Control owner)
            {
                AssignHandle(owner.Handle);
            }

            public Size Size
            {
                get
                {
                    return size;
                }
                set
                {
                    size = value;
                    // Win32 carets cannot be resized, so each change destroys the caret and
                    // creates a new one, then shows it.
                    NativeMethods.DestroyCaret();
                    NativeMethods.CreateCaret(Handle, IntPtr.Zero, value.Width, value.Height);
                    NativeMethods.ShowCaret(Handle);
                }
            }

            public Point Location
            {
                get
                {
                    return location;
                }
                set
                {
                    location = value;
                    NativeMethods.SetCaretPos(value.X, value.Y);
                }
            }

            public bool Visible {
                get 
                {
                    return visible;
                }
                set
                {
                    if (value)
                      {
                        NativeMethods.ShowCaret(Handle);
                      }
                    else
                      {
                        NativeMethods.HideCaret(Handle);
                      }
                    visible = value;

                    OnVisibleChanged(EventArgs.Empty);
                }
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
                    NativeMethods.DestroyCaret();
                }
                base.WndProc(ref m);
            }

            #region IDisposable Members

            public void Dispose()
            {
                NativeMethods.DestroyCaret();
            }

            #endregion
       
    }
}
