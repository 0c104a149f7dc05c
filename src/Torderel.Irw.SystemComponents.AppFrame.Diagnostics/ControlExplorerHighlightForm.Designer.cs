namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	
	/// <summary>
	/// background form for highlighting a control
	/// </summary>
	partial class ControlExplorerHighlightForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.Timer timerFadeAway;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new
				System.ComponentModel.ComponentResourceManager(
					typeof(ControlExplorerHighlightForm));

			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.timerFadeAway = new System.Windows.Forms.Timer(this.components);
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.contextMenuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																		this.closeToolStripMenuItem,
																		this.toolStripSeparator1,
																		this.toolStripMenuItem1});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(110, 54);
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Image = Properties.Resources.Bearbeiten_Loeschen_ALLG;
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
			this.closeToolStripMenuItem.Text = "Close";
			this.closeToolStripMenuItem.Click += this.CloseToolStripMenuItemClick;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(106, 6);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Image = Properties.Resources.Notiz_Notiz_Leer_KR;
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(109, 22);
			this.toolStripMenuItem1.Text = "Stick it";
			this.toolStripMenuItem1.Click += this.ToolStripMenuItem1Click;
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = Color.White;
			this.pictureBox.ContextMenuStrip = this.contextMenuStrip1;
			this.pictureBox.Dock = DockStyle.Fill;
			this.pictureBox.Location = new Point(5, 5);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new Size(584, 450);
			this.pictureBox.TabIndex = 4;
			this.pictureBox.TabStop = false;
			this.pictureBox.Click += this.PictureBoxClick;
			this.pictureBox.MouseHover += this.PictureBoxMouseHover;
			// 
			// ControlExplorerHighlightForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Red;
			this.ClientSize = new Size(594, 460);
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ControlExplorerHighlightForm";
			this.Padding = new Padding(5);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "ControlExplorer";
			this.Load += this.ControlExplorerHighlightFormLoad;
			this.Shown += this.ControlExplorerHighlightFormShown;
			this.FormClosed += this.ControlExplorerHighlightFormFormClosed;
			this.Click += this.ControlExplorerHighlightFormClick;
			this.MouseHover += this.ControlExplorerHighlightFormMouseHover;
			this.contextMenuStrip1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
