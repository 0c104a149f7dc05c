/*
 * Reads adviser, client and year as plain digits and asks the controller whether that combination
 * is allowed. Only then does it store the values in the controller's shared state and confirm. Any
 * failure writes a message into the dialog and leaves the state untouched, so the caller gets
 * either a confirmed, stored value or nothing.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// Asks for the customer info of a case, adviser, client and year, and stores it as
    /// "Berater/Mandant/Jahr" in the state key Mandantennummer before it confirms.
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmMdtNrSmartPart")]
    [UserControlBase(SetDataElementProperties = false)]
    public class TmMdtNrView : UserControlBase, ISmartPartInfoProvider
    {
        private SmartPartInfo smartPartInfo1;
        private SmartPartInfoProvider infoProvider;
        private Label labelBerater;
        private Label labelMandant;
        private Label labelJahr;
        /// <summary>
        /// Empty until OK fails. It then shows the latest reason and is never cleared.
        /// </summary>
        private Label labelMeldung;
        private TextBox textBoxBerater;
        private TextBox textBoxMandant;
        private TextBox textBoxJahr;
        private Button buttonOk;
        private Button buttonAbbrechen;

        /// <summary>
        /// Initializes a new instance of the <see cref="TmMdtNrView"/> class.
        /// </summary>
        public TmMdtNrView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the controller.
        /// </summary>
        [CreateNew]
        public TmMdtNrController Controller { get; set; }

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
            int berater;
            int mandant;
            int jahr;
            // NumberStyles.None accepts digits only, with no sign, space or separator. So '-1', '
            // 12', '' and any value above int.MaxValue fail, and the checks stop at the first
            // field that fails.
            if (!int.TryParse(this.textBoxBerater.Text, NumberStyles.None, CultureInfo.InvariantCulture, out berater)
                || !int.TryParse(this.textBoxMandant.Text, NumberStyles.None, CultureInfo.InvariantCulture, out mandant)
                || !int.TryParse(this.textBoxJahr.Text, NumberStyles.None, CultureInfo.InvariantCulture, out jahr))
            {
                this.labelMeldung.Text = "Bitte Berater, Mandant und Jahr als Zahlen angeben.";
                return;
            }

            // A client whose collected year was not confirmed by the server is refused.
            if (!this.Controller.IsBmjAllowed(berater, mandant, jahr))
            {
                this.labelMeldung.Text = "Dieser Mandant ist nicht freigegeben.";
                return;
            }

            // The parsed integers are written back, so leading zeros vanish: entering '007', '12'
            // and '3' stores '7/12/3'.
            this.Controller.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Mandantennummer"] =
                string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}", berater, mandant, jahr);
            // Confirms only after the state is written, so the value is already set when OK is
            // reported.
            this.Controller.BroadcastOk();
        }

        private void ButtonAbbrechenClick(object sender, EventArgs e)
        {
            this.Controller.BroadcastCancel();
        }

        private static Label NewLabel(string text, int top)
        {
            // The 3-pixel offset lines up the label text with the text box in the same row.
            return new Label { AutoSize = true, Location = new Point(12, top + 3), Text = text };
        }

        private static TextBox NewTextBox(int top, int tabIndex)
        {
            return new TextBox { Location = new Point(90, top), Size = new Size(100, 20), TabIndex = tabIndex };
        }

        /// <summary>
        /// Rows sit 26 pixels apart at tops 12, 38 and 64, with labels at x 12 and boxes at x 90.
        /// Tab order runs through the three boxes, then OK, then Abbrechen.
        /// </summary>
        private void InitializeComponent()
        {
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.labelBerater = NewLabel("Berater:", 12);
            this.labelMandant = NewLabel("Mandant:", 38);
            this.labelJahr = NewLabel("Jahr:", 64);
            this.textBoxBerater = NewTextBox(12, 0);
            this.textBoxMandant = NewTextBox(38, 1);
            this.textBoxJahr = NewTextBox(64, 2);
            this.labelMeldung = new Label { AutoSize = true, Location = new Point(12, 92) };
            this.buttonOk = new Button { Location = new Point(34, 114), Size = new Size(75, 23), TabIndex = 3, Text = "OK" };
            this.buttonAbbrechen = new Button { Location = new Point(115, 114), Size = new Size(75, 23), TabIndex = 4, Text = "Abbrechen" };
            this.SuspendLayout();
            this.smartPartInfo1.Title = "Kundeninfo";
            this.smartPartInfo1.Description = string.Empty;
            this.infoProvider.Items.Add(this.smartPartInfo1);
            this.buttonOk.Click += this.ButtonOkClick;
            this.buttonAbbrechen.Click += this.ButtonAbbrechenClick;
            this.Controls.AddRange(new Control[]
            {
                this.labelBerater, this.textBoxBerater, this.labelMandant, this.textBoxMandant,
                this.labelJahr, this.textBoxJahr, this.labelMeldung, this.buttonOk, this.buttonAbbrechen
            });
            this.Name = "TmMdtNrView";
            this.Size = new Size(320, 150);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
