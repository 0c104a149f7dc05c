namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	
	/// <summary>
	///     background form for highlighting a control
	/// </summary>
	internal partial class ControlExplorerHighlightForm : Form
	{
		#region Members
		
		private Control highlightControl;
		
		private int timeElapsed;
		
		private bool fadeAway = true;
		
		private int fadeAwayMilliseconds = 5000;

		/// <summary>
		///     dictionary for avoiding multiple forms for the same control highlighting
		/// </summary>
		private static readonly Dictionary<Control, Form> HighlightDictionary =
			new Dictionary<Control, Form>();
		
		private ToolTip toolTipForm;
		
		private ToolTip toolTipPictureBox;
		
		#endregion
		
		/// <summary>
		///     Initializes a new instance of the <see cref="ControlExplorerHighlightForm" /> class.
		/// </summary>
		public ControlExplorerHighlightForm()
		{
			InitializeComponent();
		}
		
		/// <summary>
		///     Initializes a new instance of the <see cref="ControlExplorerHighlightForm" /> class.
		/// </summary>
		/// <param name="highlightControl">The highlight control.</param>
		public ControlExplorerHighlightForm(Control highlightControl)
		{
			this.highlightControl = highlightControl;
			
			InitializeComponent();
		}
		
		#region Properties
		
		/// <summary>
		///     Gets or sets the highlight control.
		/// </summary>
		/// <value>The highlight control.</value>
		public Control HighlightControl
		{
			get { return this.highlightControl; }
			set { this.highlightControl = value; }
		}
		
		/// <summary>
		///     Gets or sets a value indicating whether fade away is enabled.
		/// </summary>
		/// <value><c>true</c> if fade away; otherwise, <c>false</c>.</value>
		public bool FadeAway
		{
			get { return this.fadeAway; }
			set { this.fadeAway = value; }
		}
		
		/// <summary>
		///     Gets or sets the fade away time in milliseconds.
		/// </summary>
		/// <value>The fade away milliseconds.</value>
		public int FadeAwayMilliseconds
		{
			get { return this.fadeAwayMilliseconds; }
			set { this.fadeAwayMilliseconds = value; }
		}
		#endregion
		
		#region Result actions
		/// <summary>
		///     Starts the highlighting by showing a preview image of a control.
		/// </summary>
		public void StartHighlighting()
		{
			Form highlightForm;
			
			// A control that is already highlighted only resets the existing overlay to full
			// opacity; this instance is then never shown.
			if (HighlightDictionary.ContainsKey(this.highlightControl))
			{
				//// use an existing form for highlighting
				highlightForm = HighlightDictionary[this.highlightControl];
				highlightForm.Opacity = 1;
				highlightForm.Activate();
			}
			else
			{
				//// create a new form for highlighting
				var parentForm = this.highlightControl.FindForm();
				
				if (parentForm != null)
				{
					// An MDI child sits inside the MDI parent's client area, so the owner and the
					// move tracking use the top-level form.
					if (parentForm.IsMdiChild)
					{
						parentForm = parentForm.Parent.FindForm();
					}

					Owner = parentForm;
					Show(parentForm);
					
					if (parentForm != null)
					{
						parentForm.Activate();
						parentForm.LocationChanged += this.OnParentFormLocationChanged;
					}

					// Only a shown overlay is registered, so a control without a form gets a new
					// overlay once it has one.
					HighlightDictionary.Add(this.highlightControl, this);
				}
			}
		}

		/// <summary>
		///     move this control to the parent form
		/// </summary>
		private void OnParentFormLocationChanged(object sender, EventArgs e)
		{
			if (this.highlightControl != null && !IsDisposed)
			{
				Location = CalculateLocation();
			}
		}
		#endregion

		#region Paint image of specified control


		/// <summary>
		///     paint image of highlight control
		/// </summary>
		private void PaintImage()
		{
			// A zero-size Bitmap throws, so a collapsed control gets no snapshot and the white
			// picture box stays empty.
			if (this.highlightControl.Width != 0 && this.highlightControl.Height != 0)
			{
				Bitmap image;

				if (this.highlightControl is Form)
				{
					//// the specified control is a form and has nonclient area around
					image = new Bitmap(HighlightControl.Width, HighlightControl.Height);
					this.highlightControl.DrawToBitmap(image,
						new Rectangle(0, 0, HighlightControl.Width, HighlightControl.Height));
				}
				else
				{
					//// other controls doesn't have nonclient area
					var clientRectangle = HighlightControl.ClientRectangle;
					image = new Bitmap(clientRectangle.Width,
						HighlightControl.ClientRectangle.Height);
					this.highlightControl.DrawToBitmap(image,
						this.highlightControl.ClientRectangle);
				}

				this.pictureBox.Image = image;
			}
		}
		#endregion

		/// <summary>
		///     this form is shown, create last things
		/// </summary>
		private void ControlExplorerHighlightFormLoad(object sender, EventArgs e)
		{
			// Size comes first because the location and the snapshot both assume the padded frame;
			// for example a 200x100 control gives a 210x110 overlay with Padding 5.
			SetSize();
			Location = CalculateLocation();
			PaintImage();
			CreateTooltips();
		}

		/// <summary>
		///     create a Tooltip for this form and low-opacity-picture box
		/// </summary>
		private void CreateTooltips()
		{
			var labelText = string.Empty;
			
			this.toolTipForm = new ToolTip();
			this.toolTipPictureBox = new ToolTip();
			
			// A type such as System.Windows.Forms.Button gives "Button"; Split always returns at
			// least one element.
			var className = this.highlightControl.GetType().ToString().Split('.');
			
			if (!string.IsNullOrEmpty(this.highlightControl.Name))
			{
				labelText += highlightControl.Name;
			}
			
			if (className.Length > 0)
			{
				//// in the class name is a dot notation with more than one point 
				//// so we use the last point as article to be natural
				labelText = labelText + " (" + className[className.Length - 1] + ")";
			}
			
			this.toolTipForm.SetToolTip(this, labelText);
			this.toolTipPictureBox.SetToolTip(this.pictureBox, labelText);
			
			this.toolTipForm.ShowAlways = true;
			this.toolTipPictureBox.ShowAlways = true;
		}
		
		/// <summary>
		///     calculate the new location of this form (on-screen-control -> on-screen)
		/// </summary>
		private Point CalculateLocation()
		{
			// Without a parent the control is a top-level form, whose Location is already in
			// screen coordinates.
			var location = this.highlightControl.Parent != null
							 ? this.highlightControl.Parent.PointToScreen(
								 this.highlightControl.Location)
							 : this.highlightControl.Location;
			
			//// the standard positioning is at a location you cann't see it
			location.X = location.X - Padding.Left;
			location.Y = location.Y - Padding.Top;
			
			return location;
		}
		
		/// <summary>
		///     calculate the size of absolute the picture control, plus padding
		/// </summary>
		private void SetSize()
		{
			if (this.highlightControl is Form)
			{
				//// the specified control is a form and has nonclient area around
				Width = this.highlightControl.Width + Padding.Left + Padding.Right;

				Height = this.highlightControl.Height + Padding.Top + Padding.Bottom;
			}
			else
			{
				//// other controls doesn't have nonclient area
				Width = this.highlightControl.Width + Padding.Left + Padding.Right;

				Height = this.highlightControl.Height + Padding.Top + Padding.Bottom;
			}
		}


		/// <summary>
		///     Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing">
		///     <c>true</c> to release both managed and unmanaged resources; <c>false</c>
		///     to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!IsDisposed)
				{
					//// cleanup highlight control
					this.highlightControl = null;

					//// cleanup picture box
					if (this.pictureBox != null && this.pictureBox.Image != null)
					{
						this.pictureBox.Image.Dispose();
						this.pictureBox.Image = null;
					}
				}
			}
			
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		///     close this form and highlighting, also cleanup memory
		/// </summary>
		private void ControlExplorerHighlightFormFormClosed(
			object sender, FormClosedEventArgs e)
		{
			// The unsubscribe uses the control's own form, so for an MDI child it does not reach
			// the handler that was added to the MDI parent.
			var parentForm = this.highlightControl.FindForm();
			
			if (parentForm != null)
			{
				parentForm.LocationChanged -= this.OnParentFormLocationChanged;
			}

			// Removing the entry lets a later highlight of the same control create a new overlay.
			HighlightDictionary.Remove(this.highlightControl);
			this.highlightControl = null;
			
			if (this.toolTipForm != null)
			{
				this.toolTipForm.Dispose();
				this.toolTipForm = null;
			}
			
			if (this.toolTipPictureBox != null)
			{
				this.toolTipPictureBox.Dispose();
				this.toolTipPictureBox = null;
			}
			
			Dispose();
		}
		
		private void CloseToolStripMenuItemClick(object sender, EventArgs e)
		{
			Close();
		}
		
		/// <summary>
		///     Shows the content menu on a left click at on-screen-control (or this picture box)
		/// </summary>
		private void PictureBoxClick(object sender, EventArgs e)
		{
			this.contextMenuStrip1.Show(this.pictureBox,
				PointToClient(Cursor.Position));
		}
		
		/// <summary>
		///     like click on image but without the image
		/// </summary>
		private void ControlExplorerHighlightFormClick(object sender, EventArgs e)
		{
			this.contextMenuStrip1.Show(this,
				PointToClient(Cursor.Position));
		}

		/// <summary>
		///     if property is set: activate fade away timer on dispaly
		/// </summary>
		private void ControlExplorerHighlightFormShown(object sender, EventArgs e)
		{
			if (this.fadeAway)
			{
				//// create a fade away timer
				this.timerFadeAway.Enabled = true;
				this.timerFadeAway.Start();
				// The handler is attached on every Shown; DisableFadeAwayTimer detaches it again.
				this.timerFadeAway.Tick += this.OnTimerFadeAwayTick;
			}
		}

		/// <summary>
		///     opacity is decreased over the specified time uusually 5 seconds (<see cref="FadeAwayMilliseconds" />)
		/// </summary>
		private void OnTimerFadeAwayTick(object sender, EventArgs e)
		{
			// Hovering sets Opacity back to 1, which restarts the countdown.
			if (Opacity == 1)
			{
				this.timeElapsed = 0;
			}
			
			// Worked example: with a 100 ms interval and 5000 ms, every tick lowers the opacity by
			// 2 percent.
			this.timeElapsed += this.timerFadeAway.Interval;
			
			// Past the limit the form closes, yet the opacity calculation below still runs on the
			// closed form.
			if (this.timeElapsed > this.fadeAwayMilliseconds)
			{
				DisableFadeAwayTimer();
				Close();
			}
			
			// Integer arithmetic, so the opacity falls in whole percent steps; a
			// FadeAwayMilliseconds of 0 would divide by zero.
			var percent = this.timeElapsed * 100 / this.fadeAwayMilliseconds;
			
			Opacity = (100 - percent) / 100d;
		}
		
		/// <summary>
		///     Disables the fade away timer.
		/// </summary>
		private void DisableFadeAwayTimer()
		{
			this.timerFadeAway.Enabled = false;
			this.timerFadeAway.Stop();
			this.timerFadeAway.Tick -= this.OnTimerFadeAwayTick;
		}

		private void PictureBoxMouseHover(object sender, EventArgs e)
		{
			Opacity = 1;
		}

		private void ControlExplorerHighlightFormMouseHover(object sender, EventArgs e)
		{
			Opacity = 1;
		}
		
		private void ToolStripMenuItem1Click(object sender, EventArgs e)
		{
			// "Stick it" stops the fade for good and keeps the overlay until it is closed by hand.
			if (this.timerFadeAway.Enabled)
			{
				DisableFadeAwayTimer();
				Opacity = 1;
			}
		}
	}
}
