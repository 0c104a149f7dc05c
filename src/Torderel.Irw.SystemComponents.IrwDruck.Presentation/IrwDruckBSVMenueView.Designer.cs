namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    public partial class IrwDruckBSVMenueView
    {
        private System.ComponentModel.IContainer components = null;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo;
        private System.Windows.Forms.Panel panToolstrip;
        private System.Windows.Forms.ComboBox cboSprache;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.smartPartInfo = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.panToolstrip = new System.Windows.Forms.Panel();
            this.cboSprache = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // smartPartInfo
            // 
            this.smartPartInfo.Description = "";
            this.smartPartInfo.Title = "Menue";
            this.infoProvider.Items.Add(this.smartPartInfo);
            // 
            // panToolstrip
            // 
            this.panToolstrip.BackColor = System.Drawing.Color.Transparent;
            this.panToolstrip.Location = new System.Drawing.Point(206, 6);
            this.panToolstrip.Name = "panToolstrip";
            this.panToolstrip.Size = new System.Drawing.Size(4, 25);
            this.panToolstrip.TabIndex = 1;
            // 
            // cboSprache
            // 
            this.cboSprache.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSprache.Location = new System.Drawing.Point(10, 10);
            this.cboSprache.Name = "cboSprache";
            this.cboSprache.Size = new System.Drawing.Size(200, 21);
            this.cboSprache.TabIndex = 0;
            this.cboSprache.SelectedIndexChanged += new System.EventHandler(this.CboSpracheSelectedIndexChanged);
            // 
            // IrwDruckBSVMenueView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboSprache);
            this.Controls.Add(this.panToolstrip);
            this.Name = "IrwDruckBSVMenueView";
            this.Size = new System.Drawing.Size(723, 502);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
