namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
  partial class StartPageView
  {
    private System.ComponentModel.IContainer components = new System.ComponentModel.Container();

    private void InitializeComponent()
    {
      this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
      this.windowSmartPartInfo1 = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
      this.SuspendLayout();
      // 
      // windowSmartPartInfo1
      // 
      this.windowSmartPartInfo1.AcceptButton = null;
      this.windowSmartPartInfo1.CancelButton = null;
      this.windowSmartPartInfo1.Description = "";
      this.windowSmartPartInfo1.Title = "";
      this.infoProvider.Items.Add(this.windowSmartPartInfo1);
      // 
      // StartPageView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "StartPageView";
      this.Size = new System.Drawing.Size(619, 483);
      this.ResumeLayout(false);
    }

    private Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfo1;
    private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;
  }
}
