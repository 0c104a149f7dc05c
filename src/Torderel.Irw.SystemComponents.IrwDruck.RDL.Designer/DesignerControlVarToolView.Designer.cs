using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    public partial class DesignerControlVarToolView
    {
        private IContainer components;
        private SmartPartInfo smartPartInfo1;
        private SmartPartInfoProvider infoProvider;
        private ExtendedPanel extendedPanel1;

        private void InitializeComponent()
        {
            this.components = new Container();
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.extendedPanel1 = new ExtendedPanel(this.components);
            ((ISupportInitialize)this.extendedPanel1).BeginInit();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "DesignerControlVarToolView";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.BackColor = Color.FromArgb(190, 190, 190);
            this.extendedPanel1.Dock = DockStyle.Fill;
            this.extendedPanel1.Location = new Point(0, 0);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.Size = new Size(201, 514);
            this.extendedPanel1.TabIndex = 0;
            // 
            // DesignerControlVarToolView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.extendedPanel1);
            this.Name = "DesignerControlVarToolView";
            this.Size = new Size(201, 514);
            this.Load += new EventHandler(this.Form1_Load);
            ((ISupportInitialize)this.extendedPanel1).EndInit();
            this.ResumeLayout(false);
        }
    }
}
