/*
 * Provides a borderless form, absent from the taskbar, that hosts one control, appears without
 * taking activation, keeps its frame drawn as active and resizes to follow its hosted control.
 */
using Torderel.Framework.Interop.WinApi.WindowsMgt;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class ToolWindowFloater : Form
    {
        /// <summary>
        /// Position is left to the caller; the red background shows only where the hosted control
        /// leaves the client area uncovered.
        /// </summary>
        public ToolWindowFloater()
        {
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;

            BackColor = Color.Red;
            MinimumSize = new Size(10, 10);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m.Msg == (int)Windowing.Msg.NCACTIVATE)
            {
                if (m.WParam == IntPtr.Zero)
                {
                    // if we are losing activation, send a message to ourself to stay activated
                    Windowing.SendMessage(Handle, Windowing.Msg.NCACTIVATE, 1, 0);
                }
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var baseCreateParams = base.CreateParams;

                // prevent from this window being visible in the alt-tab list
                baseCreateParams.ExStyle |= 0x00000080; // WS_EX_TOOLWINDOW
                baseCreateParams.ExStyle |= 0x08000000; // WS_EX_NOACTIVATE

                return baseCreateParams;
            }
        }

        /// <summary>
        /// With WS_EX_NOACTIVATE, showing the form leaves focus with the owner.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Makes owner's form the owner, so the floater stays above it. Later child size changes
        /// set the whole form Size, which equals the client size since the form has no border.
        /// </summary>
        internal static ToolWindowFloater Create(Control owner, Control child)
        {
            var floatForm = new ToolWindowFloater();
            floatForm.Controls.Add(child);
            floatForm.ClientSize = child.Size;
            floatForm.Owner = owner.FindForm();
            child.SizeChanged += (sender, e) => floatForm.Size = ((Control)sender).Size;
            return floatForm;
        }
    }
}
