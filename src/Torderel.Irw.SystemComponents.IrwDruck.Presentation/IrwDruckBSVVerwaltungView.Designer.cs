namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    public partial class IrwDruckBSVVerwaltungView
    {
        private System.ComponentModel.IContainer components = null;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo;
        private Torderel.Framework.Windows.Forms.ZoneSmartPartInfo zoneSmartPartInfo1;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.smartPartInfo = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.zoneSmartPartInfo1 = new Torderel.Framework.Windows.Forms.ZoneSmartPartInfo();
            this.SuspendLayout();
            // 
            // smartPartInfo
            // 
            this.smartPartInfo.Description = "";
            this.smartPartInfo.Title = "Bausteine verwalten";
            this.infoProvider.Items.Add(this.smartPartInfo);
            // 
            // zoneSmartPartInfo1
            // 
            this.zoneSmartPartInfo1.Description = "";
            this.zoneSmartPartInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zoneSmartPartInfo1.Title = "Verwaltung";
            this.zoneSmartPartInfo1.ZoneName = "BSVVerwaltung";
            this.infoProvider.Items.Add(this.zoneSmartPartInfo1);
            // 
            // IrwDruckBSVVerwaltungView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "IrwDruckBSVVerwaltungView";
            this.Size = new System.Drawing.Size(502, 316);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
