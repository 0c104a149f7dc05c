namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    partial class BelegverwEMailView
    {
        #region
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private System.Windows.Forms.Label label1;
        private Torderel.Framework.Windows.Controls.ExtendedTextBox textbox;
        private System.Windows.Forms.Button m_ButtonJa;
        private System.Windows.Forms.Button m_ButtonNein;
        private System.Windows.Forms.Label label2;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        #endregion Component-Designer-generierter Code
        #region Vom Komponenten-Designer generierter Code
        private void InitializeComponent()
        {
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.label1 = new System.Windows.Forms.Label();
            this.textbox = new Torderel.Framework.Windows.Controls.ExtendedTextBox();
            this.m_ButtonJa = new System.Windows.Forms.Button();
            this.m_ButtonNein = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "Benachrichtigung versenden";
            // 
            // infoProvider
            // 
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(35, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.label1.Size = new System.Drawing.Size(309, 38);
            this.label1.TabIndex = 0;
            this.label1.Text = "Wollen sie eine Benachrichtigung via E-Mail versenden?";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textbox
            // 
            this.textbox.Caption = "E-Mail-Adresse:";
            this.textbox.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
            this.textbox.CaptionPaddingY = 0;
            this.textbox.CaptionWidth = 80;
            this.textbox.Location = new System.Drawing.Point(38, 41);
            this.textbox.Name = "textbox";
            this.textbox.Size = new System.Drawing.Size(306, 22);
            this.textbox.TabIndex = 1;
            this.textbox.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            // 
            // m_ButtonJa
            // 
            this.m_ButtonJa.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.m_ButtonJa.Location = new System.Drawing.Point(188, 110);
            this.m_ButtonJa.Name = "m_ButtonJa";
            this.m_ButtonJa.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonJa.TabIndex = 2;
            this.m_ButtonJa.Text = "Ja";
            this.m_ButtonJa.UseVisualStyleBackColor = true;
            this.m_ButtonJa.Click += new System.EventHandler(this.m_ButtonJa_Click);
            // 
            // m_ButtonNein
            // 
            this.m_ButtonNein.DialogResult = System.Windows.Forms.DialogResult.No;
            this.m_ButtonNein.Location = new System.Drawing.Point(269, 110);
            this.m_ButtonNein.Name = "m_ButtonNein";
            this.m_ButtonNein.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonNein.TabIndex = 2;
            this.m_ButtonNein.Text = "Nein";
            this.m_ButtonNein.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(133, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(183, 27);
            this.label2.TabIndex = 3;
            this.label2.Text = "Die Empfänger-Adresse wird anhand der Mandanten-Stammdaten vorbelegt";
            // 
            // BelegverwEMailView
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Dialog;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_ButtonNein);
            this.Controls.Add(this.m_ButtonJa);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textbox);
            this.Name = "BelegverwEMailView";
            this.Size = new System.Drawing.Size(362, 136);
            this.ResumeLayout(false);
        }

        #endregion Vom Komponenten-Designer generierter Code
    }
}
