using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
	/// <summary>
	/// Description of StausBarProgressView.
	/// </summary>
	public partial class StausBarProgressView
	{
		#region Construction and Destruction

		/// <summary>
		/// Creates and arranges the controls of the view.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			this.contextMenuStripProgress = new global::System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemCancel = new global::System.Windows.Forms.ToolStripMenuItem();
			this.panelProgress = new global::System.Windows.Forms.Panel();
			this.progressBar = new global::System.Windows.Forms.ProgressBar();
			this.tableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
			this.contextMenuStripProgress.SuspendLayout();
			this.panelProgress.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStripProgress
			// 
			this.contextMenuStripProgress.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCancel});
			this.contextMenuStripProgress.Name = "contextMenuStripProgress";
			this.contextMenuStripProgress.Size = new global::System.Drawing.Size(133, 26);
			// 
			// toolStripMenuItemCancel
			// 
			this.toolStripMenuItemCancel.Name = "toolStripMenuItemCancel";
			this.toolStripMenuItemCancel.Size = new global::System.Drawing.Size(132, 22);
			this.toolStripMenuItemCancel.Text = "Abbrechen";
			// 
			// panelProgress
			// 
			this.panelProgress.Anchor = global::System.Windows.Forms.AnchorStyles.Left;
			this.panelProgress.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(176)))));
			this.panelProgress.Controls.Add(this.progressBar);
			this.panelProgress.Location = new global::System.Drawing.Point(4, 3);
			this.panelProgress.Name = "panelProgress";
			this.panelProgress.Padding = new global::System.Windows.Forms.Padding(2);
			this.panelProgress.Size = new global::System.Drawing.Size(175, 16);
			this.panelProgress.TabIndex = 2;
			// 
			// progressBar
			// 
			this.progressBar.BackColor = global::System.Drawing.Color.White;
			this.progressBar.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.progressBar.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(176)))));
			this.progressBar.Location = new global::System.Drawing.Point(2, 2);
			this.progressBar.Margin = new global::System.Windows.Forms.Padding(3, 0, 3, 0);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new global::System.Drawing.Size(171, 12);
			this.progressBar.Style = global::System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBar.TabIndex = 2;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 1F));
			this.tableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 1F));
			this.tableLayoutPanel1.Controls.Add(this.panelProgress, 1, 0);
			this.tableLayoutPanel1.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new global::System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new global::System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.MinimumSize = new global::System.Drawing.Size(0, 22);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new global::System.Drawing.Size(185, 22);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// StausBarProgressView
			// 
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = global::System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "StausBarProgressView";
			this.Size = new global::System.Drawing.Size(185, 22);
			this.TabStopChanged += new global::System.EventHandler(this.StausBarProgressViewTabStopChanged);
			this.contextMenuStripProgress.ResumeLayout(false);
			this.panelProgress.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Construction and Destruction

		#region Fields
		private IContainer components;
		private ContextMenuStrip contextMenuStripProgress;
		private ToolStripMenuItem toolStripMenuItemCancel;
		private Panel panelProgress;
		private ProgressBar progressBar;
		private TableLayoutPanel tableLayoutPanel1;
		#endregion
	}

}
