/*
 * Builds a collapsible group with one master checkbox above a list of CheckBoxListItem options.
 * Each option sits in its own ErrorProviderPanel inside groupItems, and the list's visibility
 * follows the expand toggle. When a panel is added or removed, the group hooks or unhooks that
 * option's events. A change to any option's check state rebuilds the caption and resyncs the
 * master checkbox. Checking the master pushes its state to every enabled option. When an option's
 * Enabled changes, the group shows the warning icon and forces the group open if any option has an
 * error.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation.Wizard.TemplateWizard
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using Torderel.Irw.Kernel;

    public class CheckBoxGroupControl : UserControl
    {
        public CheckBoxGroupControl(WorkItemBase workItemBase)
        {
            InitializeComponent();

            // Binding groupItems.Visible to expandControl.Expanded with OnPropertyChanged makes
            // the list show or hide as soon as the toggle changes. It also means setting Expanded
            // in code, as CheckErrors does, opens the list.
            this.groupItems.DataBindings.Add("Visible", new BindingSource(this.expandControl, null), "Expanded", true, DataSourceUpdateMode.OnPropertyChanged);

            // These handlers are what attach per-option events, so they must be hooked before any
            // Add call. Otherwise the options added earlier would never update the caption or the
            // master checkbox.
            this.groupItems.ControlAdded += this.groupItems_ControlAdded;
            this.groupItems.ControlRemoved += this.groupItems_ControlRemoved;

            this.workItemBase = workItemBase;
        }

        /// <summary>
        /// Yields only panels whose single child is exactly a CheckBoxListItem; the exact type test
        /// also rejects subclasses. The query is lazy, so each use re-reads the current controls.
        /// </summary>
        private IEnumerable<CheckBoxListItem> CheckBoxListItems
        {
            get
            {
                return
                    this.groupItems
                    .Controls
                    .OfType<ErrorProviderPanel>()
                    .Where(c => c.Controls.Count == 1 && c.Controls[0].GetType() == typeof(CheckBoxListItem))
                    .Select(c => c.Controls[0] as CheckBoxListItem);
            }
        }

        /// <summary>
        /// The first non-empty value becomes initialCaption. UpdateCaption later writes the
        /// composed text back through this setter, and those later writes leave the base unchanged.
        /// </summary>
        public string Text
        {
            get
            {
                return labelHeader.Text;
            }
            set
            {
                labelHeader.Text = value;

                // use first set caption as base to prevent multiple setting of caption
                if (string.IsNullOrEmpty(this.initialCaption))
                {
                    this.initialCaption = value;
                }
            }
        }

        /// <summary>
        /// Wraps the option in a new panel. Adding that panel fires groupItems_ControlAdded, which
        /// wires the option's events.
        /// </summary>
        internal void Add(CheckBoxListItem cblItem)
        {
            if (!this.groupItems.Controls.Contains(cblItem))
            {
                ErrorProviderPanel panel = new ErrorProviderPanel();
                panel.Controls.Add(cblItem);
                this.groupItems.Controls.Add(panel);
            }
        }

        /// <summary>
        /// The warning image is fetched from workItemBase only once the control has a parent.
        /// </summary>
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);

            if (this.Parent != null)
            {
                this.pictureBox1.Image = this.GetIcon();
            }
        }

        /// <summary>
        /// Toggling Expanded shows or hides groupItems through the binding made in the constructor.
        /// </summary>
        private void labelHeader_MouseClick(object sender, MouseEventArgs e)
        {
            this.expandControl.Expanded = !this.expandControl.Expanded;
        }

        /// <summary>
        /// Controls other than an ErrorProviderPanel holding one CheckBoxListItem are ignored.
        /// After wiring, the master's Enabled state is recomputed to include the new option.
        /// </summary>
        private void groupItems_ControlAdded(object sender, ControlEventArgs e)
        {
            var panel = e.Control as ErrorProviderPanel;

            if (panel == null)
            {
                return;
            }

            var cblItem = panel.CheckBoxListItem;

            if (cblItem == null)
            {
                return;
            }

            cblItem.CheckedChanged += this.c_CheckedChanged;
            cblItem.EnabledChanged += this.c_EnabledChanged;

            this.EnableGroupCheckBox();
        }

        private void groupItems_ControlRemoved(object sender, ControlEventArgs e)
        {
            var panel = e.Control as ErrorProviderPanel;

            if (panel == null)
            {
                return;
            }

            var cblItem = panel.CheckBoxListItem;

            if (cblItem == null)
            {
                return;
            }

            cblItem.CheckedChanged -= this.c_CheckedChanged;
            cblItem.EnabledChanged -= this.c_EnabledChanged;

            this.EnableGroupCheckBox();
        }

        /// <summary>
        /// The caption is rebuilt before the master state is resynced, and both read the current
        /// check states.
        /// </summary>
        private void c_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateCaption();
            this.UpdateGroupCheckBox();
        }

        private void c_EnabledChanged(object sender, System.EventArgs e)
        {
            this.CheckErrors();
            this.EnableGroupCheckBox();
        }

        /// <summary>
        /// Disabled options keep their state. Each option's handler is detached while it is set;
        /// otherwise UpdateGroupCheckBox would run mid-loop and change checkBox1, which the loop
        /// re-reads. Example: the master is unchecked while A and B are checked. Once A is
        /// unchecked, B is still checked, so the master would flip back to checked and B would stay
        /// checked.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            this.CheckBoxListItems.Where(c => c.Enabled).ForEach(c =>
                {
                    // Temporarily deactivate checked event.
                    c.CheckedChanged -= this.c_CheckedChanged;
                    c.Checked = this.checkBox1.Checked;
                    c.CheckedChanged += this.c_CheckedChanged;
                });

            this.UpdateCaption();
        }

        /// <summary>
        /// Example: with initialCaption "Options" and checked items "A" and "B", the result is
        /// "Options (A, B)". With nothing checked it is just "Options".
        /// </summary>
        private void UpdateCaption()
        {
            var stb = new StringBuilder(this.initialCaption);

            var checkedItemsTexts = this.CheckBoxListItems.Where(c => c.Checked).Select(c => c.Text).ToList();

            if (checkedItemsTexts.Count > 0)
            {
                stb.Append(" (");

                for (int i = 0; i < checkedItemsTexts.Count; i++)
                {
                    stb.Append(checkedItemsTexts[i]);
                    stb.Append(i < checkedItemsTexts.Count - 1 ? ", " : ")");
                }
            }

            this.Text = stb.ToString();
        }

        /// <summary>
        /// Any error shows the icon and forces the group open so the flagged option is visible.
        /// Clearing all errors hides the icon but leaves the expansion unchanged.
        /// </summary>
        private void CheckErrors()
        {
            if (this.CheckBoxListItems.Any(c => c.HasError))
            {
                this.pictureBox1.Visible = this.expandControl.Expanded = true;
            }
            else
            {
                this.pictureBox1.Visible = false;
            }
        }

        private Image GetIcon()
        {
            var workItemBase = this.workItemBase.GetPresentation("Message.Warning", "Torderel.Framework.Resources.CommonResources");

            if (workItemBase.Image == null)
            {
                return null;
            }

            return workItemBase.Image;
        }

        /// <summary>
        /// The master counts as checked when at least one enabled option is checked. Its handler is
        /// detached so this sync does not push the state back to every option.
        /// </summary>
        private void UpdateGroupCheckBox()
        {
            this.checkBox1.CheckedChanged -= this.checkBox1_CheckedChanged;
            this.checkBox1.Checked = this.CheckBoxListItems.Any(c => c.Checked && c.Enabled);
            this.checkBox1.CheckedChanged += this.checkBox1_CheckedChanged;
        }

        private void EnableGroupCheckBox()
        {
            // The master is disabled when no option is enabled, including when the group is empty.
            this.checkBox1.Enabled = this.CheckBoxListItems.Any(c => c.Enabled);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();

                this.workItemBase = null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckBoxGroupControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.header = new System.Windows.Forms.FlowLayoutPanel();
            this.labelHeader = new System.Windows.Forms.Label();
            this.groupItems = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.expandControl = new Torderel.Irw.SystemComponents.StandardUI.Presentation.Wizard.TemplateWizard.ExpandControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.header.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandControl)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.expandControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.header, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupItems, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBox1, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(51, 16);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // header
            // 
            this.header.AutoSize = true;
            this.header.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.header.Controls.Add(this.labelHeader);
            this.header.Location = new System.Drawing.Point(31, 1);
            this.header.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(0, 13);
            this.header.TabIndex = 1;
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.Location = new System.Drawing.Point(0, 0);
            this.labelHeader.Margin = new System.Windows.Forms.Padding(0);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(0, 13);
            this.labelHeader.TabIndex = 0;
            this.labelHeader.MouseClick += new System.Windows.Forms.MouseEventHandler(this.labelHeader_MouseClick);
            // 
            // groupItems
            // 
            this.groupItems.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.groupItems, 3);
            this.groupItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupItems.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.groupItems.Location = new System.Drawing.Point(31, 16);
            this.groupItems.Margin = new System.Windows.Forms.Padding(0);
            this.groupItems.Name = "groupItems";
            this.groupItems.Size = new System.Drawing.Size(20, 1);
            this.groupItems.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(31, 0);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(16, 1);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(15, 14);
            this.checkBox1.TabIndex = 4;
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // expandControl
            // 
            this.expandControl.Expanded = false;
            this.expandControl.Image = ((System.Drawing.Image)(resources.GetObject("expandControl.Image")));
            this.expandControl.Location = new System.Drawing.Point(0, 0);
            this.expandControl.Margin = new System.Windows.Forms.Padding(0);
            this.expandControl.MaximumSize = this.MinimumSize;
            this.expandControl.MinimumSize = new System.Drawing.Size(16, 16);
            this.expandControl.Name = "expandControl";
            this.expandControl.Size = new System.Drawing.Size(16, 16);
            this.expandControl.TabIndex = 0;
            // 
            // CheckBoxGroupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CheckBoxGroupControl";
            this.Size = new System.Drawing.Size(51, 16);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.header.ResumeLayout(false);
            this.header.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandControl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Torderel.Irw.SystemComponents.StandardUI.Presentation.Wizard.TemplateWizard.ExpandControl expandControl;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Torderel.Irw.Kernel.WorkItemBase workItemBase;
        private System.Windows.Forms.CheckBox checkBox1;
        /// <summary>
        /// Null until Text is first set to a non-empty value; UpdateCaption builds on it.
        /// </summary>
        private string initialCaption;
        private System.Windows.Forms.FlowLayoutPanel header;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel groupItems;
    }
}
