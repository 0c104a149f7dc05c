using System;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel.Misc;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
	/// <summary>
	/// A special panel layout control which uses the win api to set the focus to a different
	/// control then a <see cref="ExtendedTableLayoutPanel"/> or derived control.
	/// </summary>
    public class ExtendedTableLayoutPanel : Torderel.Framework.Windows.Controls.ExtendedTableLayoutPanel
	{
		#region Constants
		private const int WM_PARENTNOTIFY = 0x210;
		private const int WM_LBUTTONDOWN = 0x201;
		#endregion
		#region Overrides
		/// <summary>
		/// Forwards the Windows message to the default destination
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// This handles a direct left click on the panel, or a child's left-button notification
			// while the panel does not have focus.
			if (m.Msg == WM_LBUTTONDOWN || (m.Msg == WM_PARENTNOTIFY && (int)m.WParam == WM_LBUTTONDOWN && !Focused))
			{
				Control clickedControl = Control.FromHandle(NativeMethods.WindowFromPoint(Control.MousePosition));

				// A focusable control under the cursor takes focus itself. Returning here also
				// skips base.WndProc for this message.
				if (clickedControl != null && clickedControl.CanFocus && clickedControl.CanSelect)
				{
					return;
				}

				Action focusTableLayoutPanel = () => this.Focus();
				// BeginInvoke posts the focus call, so it runs after the current message has been
				// processed.
				BeginInvoke(focusTableLayoutPanel);
			}

			base.WndProc(ref m);
		}
		#endregion
	}
}
