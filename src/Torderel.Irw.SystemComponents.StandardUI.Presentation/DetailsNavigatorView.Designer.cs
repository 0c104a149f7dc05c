namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.Windows.Forms;

    public partial class DetailsNavigatorView
    {
        #region ExtendedComponents

        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        ///  Some properties are changed on ExtendedComponent creation. -> ExtendedDesignerSerializationVisibility attribute.
        /// </summary>
        private ExtendedPanel extendedPanel1;

        private SplitContainer extendedSplitContainer1;

        private TableLayoutPanel tableLayoutPanel1;

        private DeckWorkspace deckWorkspace1;
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed && this.controller != null && this.controller.PageItem != null)
            {
                this.Controller.PageItem.DisplayTypeChanged -= this.ControllerDisplayTypeChanged;
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.extendedSplitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.extendedPanel1 = new Torderel.Framework.Windows.Controls.ExtendedPanel(this.components);
            this.deckWorkspace1 = new Torderel.Framework.Windows.Forms.DeckWorkspace();
            this.extendedSplitContainer1.Panel1.SuspendLayout();
            this.extendedSplitContainer1.Panel2.SuspendLayout();
            this.extendedSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.extendedPanel1)).BeginInit();
            this.extendedPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // extendedSplitContainer1
            // 
            this.extendedSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedSplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.extendedSplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.extendedSplitContainer1.Name = "extendedSplitContainer1";
            // 
            // extendedSplitContainer1.Panel1
            // 
            this.extendedSplitContainer1.Panel1.AutoScroll = true;
            this.extendedSplitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.extendedSplitContainer1.Panel1.Margin = new System.Windows.Forms.Padding(5);
            this.extendedSplitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(5);
            this.extendedSplitContainer1.Panel1MinSize = 0;
            // 
            // extendedSplitContainer1.Panel2
            // 
            this.extendedSplitContainer1.Panel2.Controls.Add(this.extendedPanel1);
            this.extendedSplitContainer1.Panel2MinSize = 0;
            this.extendedSplitContainer1.Size = new System.Drawing.Size(478, 83);
            this.extendedSplitContainer1.SplitterDistance = 300;
            this.extendedSplitContainer1.SplitterWidth = 2;
            this.extendedSplitContainer1.TabIndex = 0;
            this.extendedSplitContainer1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 73F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(290, 73);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.Area = Torderel.Framework.Windows.Controls.ExtendedPanel.Areas.DetailsPanel;
            this.extendedPanel1.BackColor = System.Drawing.Color.White;
            this.extendedPanel1.Controls.Add(this.deckWorkspace1);
            this.extendedPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedPanel1.FixNestedResizing = true;
            this.extendedPanel1.Location = new System.Drawing.Point(0, 0);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.Size = new System.Drawing.Size(176, 83);
            this.extendedPanel1.TabIndex = 1;
            // 
            // deckWorkspace1
            // 
            this.deckWorkspace1.BackColor = System.Drawing.Color.Transparent;
            this.deckWorkspace1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deckWorkspace1.Location = new System.Drawing.Point(0, 0);
            this.deckWorkspace1.Margin = new System.Windows.Forms.Padding(5);
            this.deckWorkspace1.Name = "deckWorkspace1";
            this.deckWorkspace1.Size = new System.Drawing.Size(176, 83);
            this.deckWorkspace1.TabIndex = 1;
            this.deckWorkspace1.TabStop = false;
            this.deckWorkspace1.Text = "deckWorkspace1";
            this.deckWorkspace1.WorkItem = null;
            this.deckWorkspace1.WorkspaceManager = null;
            // 
            // DetailsNavigatorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.extendedSplitContainer1);
            this.Name = "DetailsNavigatorView";
            this.Size = new System.Drawing.Size(478, 83);
            this.Load += new System.EventHandler(this.DetailsNavigatorViewLoad);
            this.extendedSplitContainer1.Panel1.ResumeLayout(false);
            this.extendedSplitContainer1.Panel2.ResumeLayout(false);
            this.extendedSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedPanel1)).EndInit();
            this.extendedPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
