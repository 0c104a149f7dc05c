namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class EnvironmentForm
    {
        private IContainer components;
        private SplitContainer splitContainer1;
        private Button buttonClose;
        private TabControl tabControl1;
        private TabPage misc;
        private TabPage configDB;
        private TabPage comps;
        private TabPage wts;
        private TabPage plugIns;
        private TabPage servers;
        private TabPage process;
        private TabPage packages;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvironmentForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.wts = new System.Windows.Forms.TabPage();
            this.comps = new System.Windows.Forms.TabPage();
            this.plugIns = new System.Windows.Forms.TabPage();
            this.configDB = new System.Windows.Forms.TabPage();
            this.servers = new System.Windows.Forms.TabPage();
            this.process = new System.Windows.Forms.TabPage();
            this.misc = new System.Windows.Forms.TabPage();
            this.buttonClose = new System.Windows.Forms.Button();
            this.packages = new System.Windows.Forms.TabPage();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer1.Size = new System.Drawing.Size(792, 453);
            this.splitContainer1.SplitterDistance = 413;
            this.splitContainer1.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.wts);
            this.tabControl1.Controls.Add(this.comps);
            this.tabControl1.Controls.Add(this.packages);
            this.tabControl1.Controls.Add(this.plugIns);
            this.tabControl1.Controls.Add(this.configDB);
            this.tabControl1.Controls.Add(this.servers);
            this.tabControl1.Controls.Add(this.process);
            this.tabControl1.Controls.Add(this.misc);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(792, 413);
            this.tabControl1.TabIndex = 3;
            // 
            // wts
            // 
            this.wts.BackColor = System.Drawing.Color.White;
            this.wts.Location = new System.Drawing.Point(4, 22);
            this.wts.Name = "wts";
            this.wts.Size = new System.Drawing.Size(784, 387);
            this.wts.TabIndex = 3;
            this.wts.Text = "WTS";
            this.wts.UseVisualStyleBackColor = true;
            // 
            // comps
            // 
            this.comps.BackColor = System.Drawing.Color.White;
            this.comps.Location = new System.Drawing.Point(4, 22);
            this.comps.Name = "comps";
            this.comps.Size = new System.Drawing.Size(784, 387);
            this.comps.TabIndex = 2;
            this.comps.Text = "Components";
            this.comps.UseVisualStyleBackColor = true;
            // 
            // plugIns
            // 
            this.plugIns.BackColor = System.Drawing.Color.White;
            this.plugIns.Location = new System.Drawing.Point(4, 22);
            this.plugIns.Name = "plugIns";
            this.plugIns.Size = new System.Drawing.Size(784, 387);
            this.plugIns.TabIndex = 4;
            this.plugIns.Text = "PlugIns";
            this.plugIns.UseVisualStyleBackColor = true;
            // 
            // configDB
            // 
            this.configDB.BackColor = System.Drawing.Color.White;
            this.configDB.Location = new System.Drawing.Point(4, 22);
            this.configDB.Name = "configDB";
            this.configDB.Padding = new System.Windows.Forms.Padding(3);
            this.configDB.Size = new System.Drawing.Size(784, 387);
            this.configDB.TabIndex = 0;
            this.configDB.Text = "ConfigDB";
            this.configDB.UseVisualStyleBackColor = true;
            // 
            // servers
            // 
            this.servers.BackColor = System.Drawing.Color.White;
            this.servers.Location = new System.Drawing.Point(4, 22);
            this.servers.Name = "servers";
            this.servers.Size = new System.Drawing.Size(784, 387);
            this.servers.TabIndex = 5;
            this.servers.Text = "Servers";
            this.servers.UseVisualStyleBackColor = true;
            // 
            // process
            // 
            this.process.Location = new System.Drawing.Point(4, 22);
            this.process.Name = "process";
            this.process.Padding = new System.Windows.Forms.Padding(3);
            this.process.Size = new System.Drawing.Size(784, 387);
            this.process.TabIndex = 6;
            this.process.Text = "Process";
            this.process.UseVisualStyleBackColor = true;
            // 
            // misc
            // 
            this.misc.BackColor = System.Drawing.Color.White;
            this.misc.Location = new System.Drawing.Point(4, 22);
            this.misc.Name = "misc";
            this.misc.Padding = new System.Windows.Forms.Padding(3);
            this.misc.Size = new System.Drawing.Size(784, 387);
            this.misc.TabIndex = 1;
            this.misc.Text = "Misc";
            this.misc.UseVisualStyleBackColor = true;
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.Location = new System.Drawing.Point(11, 7);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
            // 
            // packages
            // 
            this.packages.Location = new System.Drawing.Point(4, 22);
            this.packages.Name = "packages";
            this.packages.Size = new System.Drawing.Size(784, 387);
            this.packages.TabIndex = 7;
            this.packages.Text = "Packages";
            this.packages.UseVisualStyleBackColor = true;
            // 
            // EnvironmentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(216, 231, 190);
            this.ClientSize = new System.Drawing.Size(792, 453);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EnvironmentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnostics - Environment";
            this.Load += new System.EventHandler(this.EnvironmentFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
