/*
 * Shows a waiting state as a status text, an image and a progress bar, and serves as an
 * IWaitDialog by mapping its text and step members onto those child controls. Setting CurrentStep
 * or StatusText calls RefreshUI, which repaints at once, so progress appears without waiting for
 * the message loop. Show(parentShellWorkspace) enables the bar and makes the control visible;
 * Close hides it again. NativeHelpers.RemoveTheme is applied to the progress bar on load, and once
 * more on the first idle event after the control sits on a form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Irw.Kernel.Misc;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	/// <summary>
	/// Summary description for WaitUserControl.
	/// </summary>
	public class WaitUserControl : UserControl, IWaitDialog
	{
		private System.ComponentModel.IContainer components;
		private TextBox m_TextBoxStatusText;
		private PictureBox m_PictureBox;
		/// <summary>
		/// Colored panel with 2-pixel padding around the docked progress bar, so its background
		/// shows as a frame.
		/// </summary>
		private Panel m_PanelProgressBar;
		private ProgressBar m_ProgressBar;

		public WaitUserControl()
		{
			InitializeComponent();
		}

		#region IWaitDialog Member 

		/// <summary>
		/// Uses the same text box as StatusText, but setting it does not call RefreshUI, so the
		/// change shows on the next ordinary paint.
		/// </summary>
		public string WaitText
		{
			get 
			{
				return m_TextBoxStatusText.Text;
			}
			set 
			{
				m_TextBoxStatusText.Text = value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// ParentForm can still be null at load, so the idle handler repeats the theme step
			// once the control is on a form.
			System.Windows.Forms.Application.Idle += new EventHandler(OnApplicationIdle);
			base.OnLoad(e);
			NativeHelpers.RemoveTheme(m_ProgressBar);
		}

		private void OnApplicationIdle(object sender, EventArgs e)
		{
			if (this.ParentForm != null)
			{
				// Unsubscribes after the first success; a new delegate for the same method and
				// instance compares equal, so the removal takes effect.
				System.Windows.Forms.Application.Idle -= new EventHandler(OnApplicationIdle);
				NativeHelpers.RemoveTheme(m_ProgressBar);
			}
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// Plain invalidation does not reach child controls, so the picture box is invalidated
			// explicitly to repaint its image.
			m_PictureBox.Invalidate();
			base.OnInvalidated(e);
		}
		#endregion IWaitDialog Member 


		#region IWaitDialog Members

		public bool ActivateParentFormOnClose { get; set; }

		public bool CenterScreen
		{
			get {	throw new System.NotImplementedException(); }
			set {	throw new System.NotImplementedException();	}
		}

		public void Close()
		{
			// Only hides; the control stays in its parent and is not disposed, so Show can bring
			// it back.
			this.Hide();
		}

		/// <summary>
		/// ProgressBar throws ArgumentOutOfRangeException outside Minimum..Maximum, and the
		/// designer sets Maximum to 1, so set MaximumSteps first: with 10, a CurrentStep of 5 shows
		/// half.
		/// </summary>
		public int CurrentStep
		{
			get {	return m_ProgressBar.Value; }
			set { m_ProgressBar.Value = value;  RefreshUI();}
		}

        public Size InitialStatusTextSize { get; set; }

	    public System.Drawing.Size InitialSubStatusTextSize { 
			get { throw new System.NotImplementedException();	}
			set { throw new System.NotImplementedException();	}
		}

		public bool IsCanceled
		{
			get { throw new System.NotImplementedException(); }
		}

		public int MaximumSteps
		{
			get { return m_ProgressBar.Maximum; }
			set { m_ProgressBar.Maximum = value; }
		}

		public int MinimumSteps
		{
			get { return m_ProgressBar.Minimum; }
			set { m_ProgressBar.Minimum = value; }
		}

		public object PlatformObject
		{
			get { return null;	}
		}

		public void RefreshUI()
		{
			this.Refresh();
		}

		public void Show(Torderel.Framework.PresentationModel.Workspaces.IShellWorkspace parentShellWorkspace)
		{
			// The workspace argument is not used; the bar is enabled here because the designer
			// creates it disabled.
			m_ProgressBar.Enabled = true;
			this.Visible = true;
			RefreshUI();
		}

		public bool ShowSubProgressText 
		{
			get {	throw new System.NotImplementedException();    }
			set { throw new System.NotImplementedException();	}
		}

		public bool ShowTitleBar 
		{
			get {	throw new System.NotImplementedException(); }
			set {	throw new System.NotImplementedException(); }
		}

        public bool ShowWaitSymbol { get; set; }

        public System.Drawing.Point StartLocation { 
			get {	throw new System.NotImplementedException();	}
			set {	throw new System.NotImplementedException();	}
		}

		public string StatusText
		{
			get { return m_TextBoxStatusText.Text; }
			set { m_TextBoxStatusText.Text = value; RefreshUI(); }
		}

		public HorizontalAlignment StatusTextAlignment
		{
			get { throw new System.NotImplementedException();   }
			set {	throw new System.NotImplementedException(); }
		}

		public bool StatusTextBold
		{
			get { throw new System.NotImplementedException(); }
			set { throw new System.NotImplementedException(); }
		}

		public int SubCurrentStep
		{
			get {	throw new System.NotImplementedException();	}
			set {    throw new System.NotImplementedException();	}
		}

		public int SubMaximumSteps
		{
			get { throw new System.NotImplementedException();  }
			set { throw new System.NotImplementedException();  }
		}

		public int SubMinimumSteps
		{
			get { throw new System.NotImplementedException();  }
			set { throw new System.NotImplementedException();  }
		}

		public ProgressStyle SubProgressStyle 
		{
			get {	throw new System.NotImplementedException();	}
			set { throw new System.NotImplementedException(); }
		}
		 
		public string SubStatusText
		{
			get {	throw new System.NotImplementedException();	}
			set {	throw new System.NotImplementedException();	}
		}

		public HorizontalAlignment SubStatusTextAlignment
		{
			get { throw new System.NotImplementedException();	}
			set { throw new System.NotImplementedException();  }
		}

		public bool SubStatusTextBold
		{
			get {	throw new System.NotImplementedException();	}
			set {	throw new System.NotImplementedException();	}
		}

		public bool SuspendEnergySaveMode
		{
			get {	throw new System.NotImplementedException(); }
			set {	throw new System.NotImplementedException(); }
		}

		public string Title
		{
			get {	throw new System.NotImplementedException();	}
			set {	throw new System.NotImplementedException();	}
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
	
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitUserControl));
			this.m_TextBoxStatusText = new System.Windows.Forms.TextBox();
			this.m_PictureBox = new System.Windows.Forms.PictureBox();
			this.m_PanelProgressBar = new System.Windows.Forms.Panel();
			this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
			((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
			this.m_PanelProgressBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_TextBoxStatusText
			// 
			this.m_TextBoxStatusText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_TextBoxStatusText.BackColor = System.Drawing.Color.White;
			this.m_TextBoxStatusText.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_TextBoxStatusText.Cursor = System.Windows.Forms.Cursors.AppStarting;
			this.m_TextBoxStatusText.Location = new System.Drawing.Point(40, 23);
			this.m_TextBoxStatusText.Multiline = true;
			this.m_TextBoxStatusText.Name = "m_TextBoxStatusText";
			this.m_TextBoxStatusText.ReadOnly = true;
			this.m_TextBoxStatusText.Size = new System.Drawing.Size(337, 20);
			this.m_TextBoxStatusText.TabIndex = 10;
			this.m_TextBoxStatusText.TabStop = false;
			this.m_TextBoxStatusText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// m_PictureBox
			// 
			this.m_PictureBox.Image = ((System.Drawing.Image)(resources.GetObject("m_PictureBox.Image")));
			this.m_PictureBox.Location = new System.Drawing.Point(0, 13);
			this.m_PictureBox.Name = "m_PictureBox";
			this.m_PictureBox.Size = new System.Drawing.Size(32, 32);
			this.m_PictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_PictureBox.TabIndex = 8;
			this.m_PictureBox.TabStop = false;
			// 
			// m_PanelProgressBar
			// 
			this.m_PanelProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_PanelProgressBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(176)))));
			this.m_PanelProgressBar.Controls.Add(this.m_ProgressBar);
			this.m_PanelProgressBar.Location = new System.Drawing.Point(0, 60);
			this.m_PanelProgressBar.Name = "m_PanelProgressBar";
			this.m_PanelProgressBar.Padding = new System.Windows.Forms.Padding(2);
			this.m_PanelProgressBar.Size = new System.Drawing.Size(379, 21);
			this.m_PanelProgressBar.TabIndex = 19;
			// 
			// m_ProgressBar
			// 
			this.m_ProgressBar.BackColor = System.Drawing.Color.White;
			this.m_ProgressBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ProgressBar.Enabled = false;
			this.m_ProgressBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(176)))));
			this.m_ProgressBar.Location = new System.Drawing.Point(2, 2);
			this.m_ProgressBar.Margin = new System.Windows.Forms.Padding(0);
			this.m_ProgressBar.MarqueeAnimationSpeed = 0;
			this.m_ProgressBar.Maximum = 1;
			this.m_ProgressBar.Name = "m_ProgressBar";
			this.m_ProgressBar.Size = new System.Drawing.Size(375, 17);
			this.m_ProgressBar.TabIndex = 11;
			this.m_ProgressBar.UseWaitCursor = true;
			// 
			// WaitUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_PanelProgressBar);
			this.Controls.Add(this.m_PictureBox);
			this.Controls.Add(this.m_TextBoxStatusText);
			this.Cursor = System.Windows.Forms.Cursors.AppStarting;
			this.Name = "WaitUserControl";
			this.Size = new System.Drawing.Size(413, 101);
			((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
			this.m_PanelProgressBar.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		void Torderel.Irw.SystemComponents.StandardUI.Interface.IWaitDialog.Show()
		{
			// Unlike the workspace overload, this only sets Visible and leaves the progress bar's
			// Enabled state as it is.
			base.Show();
		}
	}
}
