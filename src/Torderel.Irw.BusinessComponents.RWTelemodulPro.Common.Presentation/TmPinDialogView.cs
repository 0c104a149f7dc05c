/*
 * Collects the PIN as a masked entry and hands it to TmPinDialogController: OK passes the box's
 * text, Abbrechen asks for a cancel. The fixed title "PIN" sits in infoProvider, and
 * GetSmartPartInfo answers from it, so the hosting workspace can read it. Both click handlers use
 * Controller without a null check, so it has to be set before the buttons are used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// Asks for the PIN of the signature (certificate file, signature card or stick) before a
    /// case is sent with authentication.
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmPinDialogSmartPart")]
    [UserControlBase(SetDataElementProperties = false)]
    public class TmPinDialogView : UserControlBase, ISmartPartInfoProvider
    {
        private SmartPartInfo smartPartInfo1;
        private SmartPartInfoProvider infoProvider;
        private Label labelHinweis;
        private Label labelPin;
        private TextBox textBoxPin;
        private Button buttonOk;
        private Button buttonAbbrechen;

        /// <summary>
        /// Initializes a new instance of the <see cref="TmPinDialogView"/> class.
        /// </summary>
        public TmPinDialogView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the controller.
        /// </summary>
        [CreateNew]
        public TmPinDialogController Controller { get; set; }

        /// <summary>
        /// Raised when the smart part info changes; the title of this dialog stays fixed.
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>
        /// Gets the smart part info with a specific type.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            // The text goes on exactly as typed, with nothing checked or trimmed here, so an empty
            // box sends an empty string.
            this.Controller.BroadcastOk(this.textBoxPin.Text);
        }

        private void ButtonAbbrechenClick(object sender, EventArgs e)
        {
            this.Controller.BroadcastCancel();
        }

        /// <summary>
        /// The PIN box gets tab index 0, so it comes before OK and Abbrechen in the focus order.
        /// </summary>
        private void InitializeComponent()
        {
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.labelHinweis = new Label();
            this.labelPin = new Label();
            this.textBoxPin = new TextBox();
            this.buttonOk = new Button();
            this.buttonAbbrechen = new Button();
            this.SuspendLayout();
            this.smartPartInfo1.Title = "PIN";
            this.smartPartInfo1.Description = string.Empty;
            this.infoProvider.Items.Add(this.smartPartInfo1);
            this.labelHinweis.AutoSize = true;
            this.labelHinweis.Location = new Point(12, 12);
            this.labelHinweis.Text = Resources.TmPinDialogView_InitializeComponent_Geben_Sie_bitte_Ihre_PIN_für_die_Signatur_ein_;
            this.labelPin.AutoSize = true;
            this.labelPin.Location = new Point(12, 44);
            this.labelPin.Text = Resources.TmPinDialogView_InitializeComponent_PIN_;
            this.textBoxPin.Location = new Point(60, 41);
            this.textBoxPin.Size = new Size(200, 20);
            this.textBoxPin.UseSystemPasswordChar = true;
            this.textBoxPin.TabIndex = 0;
            this.buttonOk.Location = new Point(104, 76);
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = Resources.TmPinDialogView_InitializeComponent_OK;
            this.buttonOk.Click += this.ButtonOkClick;
            this.buttonAbbrechen.Location = new Point(185, 76);
            this.buttonAbbrechen.Size = new Size(75, 23);
            this.buttonAbbrechen.TabIndex = 2;
            this.buttonAbbrechen.Text = Resources.TmPinDialogView_InitializeComponent_Abbrechen;
            this.buttonAbbrechen.Click += this.ButtonAbbrechenClick;
            this.Controls.Add(this.labelHinweis);
            this.Controls.Add(this.labelPin);
            this.Controls.Add(this.textBoxPin);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonAbbrechen);
            this.Name = "TmPinDialogView";
            this.Size = new Size(275, 112);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
