namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    partial class AuswertungenFehlerView
    {
        private System.ComponentModel.IContainer components = null;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private System.Windows.Forms.Label m_Label;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        private void InitializeComponent()
        {
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.m_Label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "Auswertungen Fehler";
            this.smartPartInfo1.Title = "Auswertungen Fehler";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // m_Label
            // 
            this.m_Label.AutoSize = true;
            this.m_Label.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_Label.Location = new System.Drawing.Point(0, 0);
            this.m_Label.Name = "m_Label";
            this.m_Label.Size = new System.Drawing.Size(425, 26);
            this.m_Label.TabIndex = 0;
            this.m_Label.Text = "Die Auswertung kann nicht ausgegeben werden. Bitte informieren Sie sich in unten stehendem Hinweisfenster.";
            this.m_Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AuswertungenFehlerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_Label);
            this.Name = "AuswertungenFehlerView";
            this.Size = new System.Drawing.Size(444, 150);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
