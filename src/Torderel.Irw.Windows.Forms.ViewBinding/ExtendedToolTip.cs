using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Interop.WinApi.WindowsMgt;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
	/// This Class provides a tool tip for UI Parts.
	/// </summary>
    public class ExtendedToolTip : Component
	{
		#region Construction
		/// <summary>
        /// Initializes a new instance of the <see cref="ExtendedToolTip"/> class.
		/// </summary>
		public ExtendedToolTip()
		{
            // Construct this on the UI thread. The timer thread uses this context to show the form
            // on that thread.
            this.threadingContextUI = SynchronizationContext.Current;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedToolTip"/> class.
        /// </summary>
        /// <param name="components">The components.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public ExtendedToolTip(IContainer components)
			: this()
		{
			Guard.ArgumentNotNull(components, "components");
			// Adding the tooltip to the container ties its disposal to the container's disposal.
			components.Add(this);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Releases the unmanaged resources used by an <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The flag makes cleanup run once. Handlers and the timer thread also check it,
			// because they can fire after disposal.
			if (!this.disposed)
			{
				if (this.associatedControl != null)
				{
					this.associatedControl.MouseEnter -= this.OnAssociatedControlMouseEnter;
					this.associatedControl.MouseLeave -= this.OnAssociatedControlMouseLeave;
					this.associatedControl = null;
				}

				if (this.formToDisplay != null)
				{
					// The form is hidden but not disposed; it still belongs to whoever passed it
					// in.
					this.formToDisplay.Hide();
					this.formToDisplay.Deactivate -= this.OnFormToDisplayDeactivate;
                    this.RemoveFormOnMouseLeaveHandlers(this.formToDisplay);
					this.formToDisplay = null;
				}

				// The timer is stopped before the thread reference is cleared, otherwise the
				// pending delay could no longer be reached.
				this.KillTimer();

				this.thread = null;
				this.threadingContextUI = null;

				this.disposed = true;
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Associates the ToolTip form with the control.
		/// </summary>
		/// <param name="control">The associated control.</param>
        /// <param name="tooltip">The tooltip form.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		public void SetToolTip(Control control, Form tooltip)
		{
			Guard.ArgumentNotNull(control, "control");
            Guard.ArgumentNotNull(tooltip, "tooltip");

			// One instance serves one control and one form. A new call unhooks the previous pair
			// and replaces it.
			if (this.associatedControl != null)
			{
				this.associatedControl.MouseEnter -= this.OnAssociatedControlMouseEnter;
				this.associatedControl.MouseLeave -= this.OnAssociatedControlMouseLeave;
			}

			this.associatedControl = control;
			this.associatedControl.MouseEnter += this.OnAssociatedControlMouseEnter;
			this.associatedControl.MouseLeave += this.OnAssociatedControlMouseLeave;

			if (this.formToDisplay != null)
			{
                this.formToDisplay.Deactivate -= this.OnFormToDisplayDeactivate;
                this.RemoveFormOnMouseLeaveHandlers(this.formToDisplay);
			}

            this.formToDisplay = tooltip;
            this.formToDisplay.Deactivate += this.OnFormToDisplayDeactivate;
            this.AddFormOnMouseLeaveHandlers(this.formToDisplay);
			// No border and manual start position, so the Location from CalculateLocation is used
			// as given.
			this.formToDisplay.FormBorderStyle = FormBorderStyle.None;
            this.formToDisplay.StartPosition = FormStartPosition.Manual;
		}

		/// <summary>
		/// The methods is called when the associated control has been entered 
		/// and displays the associated tooltip depending on the time the control has 
		/// been hovered and if the tooltip it is displayed yet.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void OnAssociatedControlMouseEnter(object sender, EventArgs e)
		{
			if (!this.disposed)
			{
				var form = this.associatedControl.TopLevelControl as Form;

				// The delay starts only when the control's form is active, or when the control is
				// not on a Form. Hovering over an inactive window shows nothing.
				if (form == null || form == Form.ActiveForm)
				{
					this.RestartTimer();
				}
			}
		}

		/// <summary>
		/// Kills and closes the tooltip form of  the current visible hovered control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void OnAssociatedControlMouseLeave(object sender, EventArgs e)
		{
			if (!this.disposed)
			{
				if (this.formToDisplay.Visible)
				{
					// If the cursor moved from the control onto the visible popup, the popup stays
					// open and its own leave handlers hide it later.
					if (!this.formToDisplay.Bounds.Contains(Cursor.Position))
					{
						this.formToDisplay.Hide();
					}
				}
				else
				{
					// Stop the pending display, if no tooltip is visible.
					this.KillTimer();
				}
			}
		}

		/// <summary>
		/// Kills and closes the tooltip form of  the current visible hovered control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void OnFormToDisplayMouseLeave(object sender, EventArgs e)
		{
			if (!this.disposed)
			{
				if (this.formToDisplay.Visible)
				{
					// Moving between child controls raises MouseLeave while the cursor is still
					// inside the popup. The bounds check keeps it open until the cursor is outside
					// the form.
					if (!this.formToDisplay.Bounds.Contains(Cursor.Position))
					{
						this.formToDisplay.Hide();
					}
				}
			}
		}

		/// <summary>
		/// Hides the tooltip form, set the focus back to the window, which displays the dialog (independed whatever it is) and handles all exceptions, which could occure.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnFormToDisplayDeactivate(object sender, EventArgs e)
		{
			if (!this.disposed)
			{
				try
				{
					// The focused window is read before Hide, since hiding can move focus, and is
					// then brought back to the foreground.
					var focus = Windowing.GetFocus();
                    this.formToDisplay.Hide();
					Windowing.SetForegroundWindow(focus);
				}
				catch (Exception)
				{
					// For example: The operation was canceled.
					// This exception can occure, if the previous application triggers the hiding event of tooltip form, but clicks somewhere else. But that is not really helpfull.
				}
			}
		}

		/// <summary>
		/// Restarts the timer an run the RunTimerAsync method.
		/// </summary>
		private void RestartTimer()
		{
			this.KillTimer();
			// Each hover starts a new background thread that sleeps and then shows the popup.
			// IsBackground keeps it from holding the process open.
			this.thread = new Thread(this.RunTimerAsync);
			this.thread.IsBackground = true;
			this.thread.Start();
		}

		/// <summary>
		/// Stops the currently running thread, before running a new thread.
		/// </summary>
		private void KillTimer()
		{
			Thread.BeginCriticalRegion();
			// Ending the pending delay means only the latest hover can show the popup.
			if (this.thread != null && this.thread.IsAlive)
			{
				this.thread.Abort();
			}

			Thread.EndCriticalRegion();
		}

		/// <summary>
		/// Runs the timer async.
		/// </summary>
		private void RunTimerAsync()
		{
			Thread.Sleep(InitialDelay);
			// These checks run on the worker thread after the delay, because the control or form
			// may have been disposed in the meantime.
			if (!this.disposed && this.associatedControl != null && !this.associatedControl.Disposing
				&& this.formToDisplay != null && !this.formToDisplay.Disposing)
			{
				// Send blocks the worker until the UI thread has shown the form.
				this.threadingContextUI.Send(this.ShowToolTip, null);
			}
		}

		/// <summary>
		/// Shows the tool tip.
		/// </summary>
		/// <param name="state">The state.</param>
		private void ShowToolTip(object state)
		{
			// The owner is the control's form, so the popup stays in front of it.
			this.formToDisplay.Owner = this.associatedControl.FindForm();
			this.formToDisplay.Location = this.CalculateLocation();
			this.formToDisplay.Show();
		}

		/// <summary>
		/// Registeres all available controls of the tootip form with a MouseLeave handler.
		/// </summary>
		/// <param name="parent">The parent control.</param>
		private void AddFormOnMouseLeaveHandlers(Control parent)
		{
			// The recursion covers the controls present when SetToolTip ran. Controls added later
			// get no handler.
			parent.MouseLeave += this.OnFormToDisplayMouseLeave;
			foreach (Control childControl in parent.Controls)
			{
				this.AddFormOnMouseLeaveHandlers(childControl);
			}
		}

		/// <summary>
		/// Removes all MouseLeave handlers of the tootip form, while the tooltip form is hided.
		/// </summary>
        /// <param name="parent">The parent control.</param>
        private void RemoveFormOnMouseLeaveHandlers(Control parent)
		{
			parent.MouseLeave -= this.OnFormToDisplayMouseLeave;
			foreach (Control childControl in parent.Controls)
			{
				this.RemoveFormOnMouseLeaveHandlers(childControl);
			}
		}

		/// <summary>
		/// Calculates the default position of the tool tip.
		/// </summary>
		/// <returns>
		/// The tool tip position.
		/// </returns>
		private Point CalculateLocation()
		{
			var toolTipLocation = new Point();
			// The working area of the screen under the cursor is used, so a taskbar is excluded.
			var currentScreen = Screen.FromPoint(Cursor.Position);
			var currentScreenBounds = currentScreen.WorkingArea;
			var mouseCursorLocation = Cursor.Position;
			var toolTipSize = this.formToDisplay.Size;

			// Calculate the horizontal position.
			int horizontalPixelsAvailableRightOfCursor = currentScreenBounds.Width - (mouseCursorLocation.X - currentScreenBounds.X);
			// Example: working area X 0, width 1920, cursor X 1800, width 353. Only 120 px remain
			// to the right, so X = 1800 − (353 − 120) = 1567 and the right edge ends at 1920.
			if (horizontalPixelsAvailableRightOfCursor > toolTipSize.Width)
			{
				toolTipLocation.X = mouseCursorLocation.X;
			}
			else
			{
				toolTipLocation.X = mouseCursorLocation.X - (toolTipSize.Width - horizontalPixelsAvailableRightOfCursor);
			}

			// Calculate the vertical position.
			int verticalPixelsBelowCursor = currentScreenBounds.Height - (mouseCursorLocation.Y - currentScreenBounds.Y);
			// Without a parent, top and bottom both equal the cursor Y, so the padding is 0.
			int parentComponentHeightTop = mouseCursorLocation.Y;
			int parentComponentHeightBottom = mouseCursorLocation.Y;
			if (this.associatedControl.Parent != null)
			{
				// Location is relative to the parent, so converting it through the parent gives
				// screen coordinates.
				parentComponentHeightTop = this.associatedControl.Parent.PointToScreen(this.associatedControl.Location).Y;
				parentComponentHeightBottom = parentComponentHeightTop + this.associatedControl.Height;
			}

			// The popup is placed below the control's bottom edge. Example: top 400, height 25,
			// cursor Y 410 gives padding 15 and Y 425 if it fits; otherwise Y is 400 minus the
			// popup height.
			int paddingVertical = parentComponentHeightBottom - mouseCursorLocation.Y;

			if (verticalPixelsBelowCursor > toolTipSize.Height + paddingVertical)
			{
				toolTipLocation.Y = mouseCursorLocation.Y + paddingVertical;
			}
			else
			{
				toolTipLocation.Y = parentComponentHeightTop - toolTipSize.Height;
			}

			return toolTipLocation;
		}
		#endregion
		#region Private Variables
        private const int InitialDelay = 500;

		private Control associatedControl;
		private Form formToDisplay;
		private Thread thread;
		private SynchronizationContext threadingContextUI;
		private bool disposed = false;
		#endregion
	}
}
