using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// Asks for the tax number of a case: federal state, tax office and the number as printed
    /// (for example "181/815/08155"). The number is checked through ERiC in the 13-digit ELSTER
    /// form (tax office number, "0", the remaining eight digits) and, when valid, stored in the
    /// state keys SteuernummerInElster and SteuernummerInPretty before the dialog confirms.
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmStrNrSmartPart")]
    [UserControlBase(SetDataElementProperties = false)]
    public class TmStrNrView : UserControlBase, ISmartPartInfoProvider
    {
        private SmartPartInfo smartPartInfo1;
        private SmartPartInfoProvider infoProvider;
        private Label labelBundesland;
        private ComboBox comboBoxBundesland;
        private Label labelFinanzamt;
        private ComboBox comboBoxFinanzamt;
        private Label labelSteuernummer;
        private TextBox textBoxSteuernummer;
        private Button buttonPruefen;
        private Label labelErgebnis;
        private Button buttonOk;
        private Button buttonAbbrechen;

        /// <summary>
        /// Initializes a new instance of the <see cref="TmStrNrView"/> class.
        /// </summary>
        public TmStrNrView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the controller.
        /// </summary>
        [CreateNew]
        public TmStrNrController Controller { get; set; }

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

        /// <summary>
        /// Fetches the federal states once the view is shown.
        /// </summary>
        protected override void OnLoaded(EventArgs e)
        {
            base.OnLoaded(e);
            this.Controller.PropertyChanged += this.OnControllerPropertyChanged;
            this.Controller.BroadcastGetBundesland();
        }

        /// <summary>
        /// Releases the resources used by the view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.Controller != null)
            {
                this.Controller.PropertyChanged -= this.OnControllerPropertyChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Turns the tax number as printed into the 13-digit ELSTER form, or null when it does
        /// not start with the shown number of the tax office or does not leave eight digits.
        /// </summary>
        /// <param name="land">The number of the federal state, e.g. 91.</param>
        /// <param name="finanzamt">The tax office number as shown, e.g. "181" for 9181.</param>
        /// <param name="steuernummer">The tax number as printed, e.g. "181/815/08155".</param>
        internal static string ToElsterFormat(int land, string finanzamt, string steuernummer)
        {
            string digits = new string(steuernummer.Where(char.IsDigit).ToArray());
            if (finanzamt.Length == 0 || !digits.StartsWith(finanzamt, StringComparison.Ordinal))
            {
                return null;
            }

            string landNummer = land.ToString(CultureInfo.InvariantCulture);
            string bufaNummer;
            switch (land)
            {
                // The work item cut the state number off the shown tax office number ...
                case 11: case 21: case 22: case 23: case 24: case 27: case 28:
                    bufaNummer = landNummer + finanzamt;
                    break;
                // ... or replaced it by one digit.
                case 10: case 26: case 30: case 31: case 32: case 40: case 41: case 51: case 52: case 53: case 91: case 92:
                    bufaNummer = landNummer + finanzamt.Substring(1);
                    break;
                default:
                    bufaNummer = finanzamt;
                    break;
            }

            string rest = digits.Substring(finanzamt.Length);
            return bufaNummer.Length == 4 && rest.Length == 8 ? bufaNummer + "0" + rest : null;
        }

        /// <summary>
        /// The number in the last brackets of an entry, e.g. "91" of "Bayern (91)".
        /// </summary>
        private static string NumberInBrackets(object entry)
        {
            string text = entry as string ?? string.Empty;
            int open = text.LastIndexOf('(');
            int close = text.LastIndexOf(')');
            return open >= 0 && close > open ? new string(text.Substring(open + 1, close - open - 1).Where(char.IsDigit).ToArray()) : string.Empty;
        }

        private void OnControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmBundesland":
                    Fill(this.comboBoxBundesland, this.Controller.TmBundesland);
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmFinanzamt":
                    Fill(this.comboBoxFinanzamt, this.Controller.TmFinanzamt);
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmSteuernummer":
                    this.labelErgebnis.Text = this.Controller.TmSteuernummer
                        ? Resources.TmStrNrView_OnControllerPropertyChanged_Steuernummer_gueltig__
                        : Resources.TmStrNrView_OnControllerPropertyChanged_Keine_gültige_Steuernummer;
                    break;
            }
        }

        private static void Fill(ComboBox comboBox, string[] entries)
        {
            comboBox.Items.Clear();
            if (entries != null)
            {
                comboBox.Items.AddRange(entries.Where(entry => !string.IsNullOrEmpty(entry)).ToArray<object>());
            }
        }

        private void ComboBoxBundeslandSelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxFinanzamt.Items.Clear();
            this.Controller.BroadcastGetFinanzamt(NumberInBrackets(this.comboBoxBundesland.SelectedItem));
        }

        /// <summary>
        /// Checks the entries through ERiC; the answer arrives as TmSteuernummer.
        /// </summary>
        private string Pruefen()
        {
            int land;
            int.TryParse(NumberInBrackets(this.comboBoxBundesland.SelectedItem), NumberStyles.None, CultureInfo.InvariantCulture, out land);
            string elster = ToElsterFormat(land, NumberInBrackets(this.comboBoxFinanzamt.SelectedItem), this.textBoxSteuernummer.Text);
            if (elster == null)
            {
                this.labelErgebnis.Text = Resources.TmStrNrView_InitializeComponent_Keine_gültige_Steuernummer;
                return null;
            }

            this.Controller.BroadcastGetSteuernummer(elster);
            return this.Controller.TmSteuernummer ? elster : null;
        }

        private void ButtonPruefenClick(object sender, EventArgs e)
        {
            this.Pruefen();
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            string elster = this.Pruefen();
            if (elster != null)
            {
                this.Controller.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.SteuernummerInElster"] = elster;
                this.Controller.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.SteuernummerInPretty"] = this.textBoxSteuernummer.Text.Trim();
                this.Controller.BroadcastOk();
            }
        }

        private void ButtonAbbrechenClick(object sender, EventArgs e)
        {
            this.Controller.BroadcastCancel();
        }

        private void InitializeComponent()
        {
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.labelBundesland = new Label { AutoSize = true, Location = new Point(12, 12), Text = Resources.TmStrNrView_InitializeComponent_Bitte_Bundesland_auswählen_ };
            this.comboBoxBundesland = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 30), Size = new Size(320, 21), TabIndex = 0 };
            this.labelFinanzamt = new Label { AutoSize = true, Location = new Point(12, 60), Text = Resources.TmStrNrView_InitializeComponent_Bitte_Finanzamt_auswählen_ };
            this.comboBoxFinanzamt = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 78), Size = new Size(320, 21), TabIndex = 1 };
            this.labelSteuernummer = new Label { AutoSize = true, Location = new Point(12, 108), Text = Resources.TmStrNrView_InitializeComponent_Steuernummer };
            this.textBoxSteuernummer = new TextBox { Location = new Point(12, 126), Size = new Size(160, 20), TabIndex = 2 };
            this.buttonPruefen = new Button { Location = new Point(182, 124), Size = new Size(150, 23), TabIndex = 3, Text = Resources.TmStrNrView_InitializeComponent_Angaben_auf_Gültigkeit_prüfen };
            this.labelErgebnis = new Label { AutoSize = true, Location = new Point(12, 156) };
            this.buttonOk = new Button { Location = new Point(176, 180), Size = new Size(75, 23), TabIndex = 4, Text = "OK" };
            this.buttonAbbrechen = new Button { Location = new Point(257, 180), Size = new Size(75, 23), TabIndex = 5, Text = Resources.TmStrNrView_InitializeComponent_Abbrechen };
            this.SuspendLayout();
            this.smartPartInfo1.Title = Resources.TmStrNrView_InitializeComponent_Steuernummer;
            this.smartPartInfo1.Description = string.Empty;
            this.infoProvider.Items.Add(this.smartPartInfo1);
            this.comboBoxBundesland.SelectedIndexChanged += this.ComboBoxBundeslandSelectedIndexChanged;
            this.buttonPruefen.Click += this.ButtonPruefenClick;
            this.buttonOk.Click += this.ButtonOkClick;
            this.buttonAbbrechen.Click += this.ButtonAbbrechenClick;
            this.Controls.AddRange(new Control[]
            {
                this.labelBundesland, this.comboBoxBundesland, this.labelFinanzamt, this.comboBoxFinanzamt,
                this.labelSteuernummer, this.textBoxSteuernummer, this.buttonPruefen, this.labelErgebnis,
                this.buttonOk, this.buttonAbbrechen
            });
            this.Name = "TmStrNrView";
            this.Size = new Size(345, 215);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
