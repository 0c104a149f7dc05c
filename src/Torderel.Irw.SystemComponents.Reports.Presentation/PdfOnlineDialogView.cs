/*
 * Shows a modal dialog that takes an XML string through Tag, fills the package, client, recipient,
 * reply address, subject and cover letter fields from it and from saved per-type settings, and
 * passes a new XML string back through Tag. OnLoaded reads the input and builds the settings key,
 * then calls LoadSettings. That key must exist before LoadSettings runs. Each of the two action
 * buttons writes the result XML with action withMail or noMail and calls SaveSettings. The form's
 * Closing handler uses canClose, which the notify button sets, to keep the dialog open with a Yes
 * result when an address fails the check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    /// <summary>
    /// Dialog für die Auswertungen in Online-PDF zu speichern
    /// </summary>
    [SmartPart("Torderel.Irw.SystemComponents.Reports.PdfOnlineDialogView")]
    [ActionContext("View")]
    public class PdfOnlineDialogView : UserControlBase, ISmartPartInfoProvider
    {
        /// <summary>
        /// Window options built in InitializeSmartPartInfos and added to infoProvider, so the host
        /// shows this control as a fixed-position modal window.
        /// </summary>
        private WindowSmartPartInfo windowSmartPartInfo;
        /// <summary>
        /// Set in OnLoaded. Its Context supplies Consult and Client for the settings key and
        /// ClientName for the client field.
        /// </summary>
        private WorkItemBase toplevelWorkItem;
        /// <summary>
        /// Filled by LoadSettings, then read again and overwritten by SaveSettings. It stays null
        /// when no settings context or key was available.
        /// </summary>
        private PdfOnlineSettings settings;
        /// <summary>
        /// Schlüssel der Settings für die Anzeige in Online-PDF
        /// </summary>
        private string settingsKey = string.Empty;
        /// <summary>
        /// Hält die EMailadresse für den Empfänger.
        /// </summary>
        private string eMailEmfaenger;
        /// <summary>
        /// Hält die EMailadresse für den Absender (Antwortadresse).
        /// </summary>
        private string eMailAbsender;
        /// <summary>
        /// Hält den Betreff als Empfehlung.
        /// </summary>
        private string betreff;
        /// <summary>
        /// Hält das Anschreiben als Empfehlung.
        /// </summary>
        private string anschreiben;
        /// <summary>
        /// The hosting form, found in OnLoaded. The view hooks its Closing event and sets its
        /// DialogResult.
        /// </summary>
        private Form onlineDialogForm;
        /// <summary>
        /// Shows the validation message beside a text box whose addresses fail EmailCheck, and
        /// clears it once they pass.
        /// </summary>
        private ErrorProvider errorProvider = new ErrorProvider();
        /// <summary>
        /// Holds the input XML taken from Tag while loading, and later the result XML built by
        /// either button.
        /// </summary>
        private string xmlData = string.Empty;
        /// <summary>
        /// Set to false when btnBB finds an invalid address. The Closing handler then cancels a
        /// close with a Yes result. btnB sets it back to true.
        /// </summary>
        private bool canClose = true;
        /// <summary>
        /// Defaults to "Fibu" and is replaced by the non-empty &lt;Typ&gt; content of the input. It
        /// is written unescaped into the result's Meta section.
        /// </summary>
        private string typ = "Fibu";

        private IContainer components;
        private SmartPartInfo smartPartInfo1;
        private TextBox txtEmailEmpfaenger;
        private TextBox txtMandant;
        private Button btnBB;
        private Button m_ButtonNein;
        private TableLayoutPanel tblEmail;
        private Label lblTitelPaket;
        private TextBox txtPaket;
        private Label lblMandant;
        private Label lblEmpfaenger;
        private Label lblReply;
        private TextBox txtReply;
        private Label lblBetreff;
        private Label lblAnschreiben;
        private RichTextBox txtAnschreiben;
        private TextBox txtBetreff;
        private Button btnB;
        private Torderel.Framework.Windows.Controls.ExtendedGroupBox grpEmail;
        private Torderel.Framework.Windows.Controls.ExtendedGroupBox grpBenachrichtigung;
        private Torderel.Framework.Windows.Controls.HelpButton exbtHelp;
        private FlowLayoutPanel flowLayoutPanel1;
        private SmartPartInfoProvider infoProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOnlineDialogView"/> class.
        /// </summary>
        public PdfOnlineDialogView()
        {
            // InitializeComponent must run first, because InitializeSmartPartInfos reads
            // smartPartInfo1, m_ButtonNein and infoProvider, which it creates.
            this.InitializeComponent();
            this.InitializeSmartPartInfos();
        }

        /// <summary>
        /// Injection-Methode, die NACH dem AddNew des Controllers aufgerufen wird,
        /// um noch ActionContexte nach Attribut oder Tag zu setzen.
        /// </summary>
        [InjectionMethod]
        public void InjectionMethod()
        {
            // Runs after the controller is injected, so the controller decides whether the cancel
            // button is shown.
            this.m_ButtonNein.Visible = !this.Controller.HideCancelButton;
        }

        /// <summary>
        /// On loaded.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnLoaded(EventArgs e)
        {
            base.OnLoaded(e);

            // Tag carries the input XML. It is copied and then cleared, so Tag stays null unless a
            // button later stores a result in it.
            if (this.Tag != null)
            {
                this.xmlData = this.Tag.ToString();
            }

            this.Tag = null;

            // get the work item the box has been opened in to calculate the key for the
            // option settings from the consult and client
            this.toplevelWorkItem = WorkItemBase.GetTopLevelWorkItem(this.WorkItem) as WorkItemBase;

            // Paketnamen einlesen
            string[] delimiterStringsPaket = { "<Paketname>", "</Paketname>" };
            // Splitting on both the opening and the closing tag puts the enclosed text at index 1.
            // For example, "<x><Paketname>P1</Paketname></x>" splits into "<x>", "P1", "</x>".
            // Every tag read this way must be present in the input, or index 1 is out of range.
            string paketName = this.xmlData.Split(delimiterStringsPaket, StringSplitOptions.None)[1];
            this.txtPaket.Text = paketName;

            // Typen einlesen
            string[] delimiterStringsTyp = { "<Typ>", "</Typ>" };
            // When <Typ> is empty, no settings key is built, LoadSettings is not called and typ
            // keeps its default.
            string typs = this.xmlData.Split(delimiterStringsTyp, StringSplitOptions.None)[1];
            if (!string.IsNullOrEmpty(typs))
            {
                // Consult and Client are joined with no separator. For example, typs "Kost",
                // Consult "12" and Client "345" give "PdfOnlineSettings_Kost_12345". The key must
                // be set before LoadSettings below uses it.
                this.settingsKey = "PdfOnlineSettings_" + typs + "_" + this.toplevelWorkItem.Context.Consult.ToString() +
                                   this.toplevelWorkItem.Context.Client.ToString();

                this.typ = typs;

                // PdfOnlineSettings einlesen.
                this.LoadSettings();
            }

            // The client field is read-only in the designer and shows only the work item's client
            // name.
            this.txtMandant.Text = this.toplevelWorkItem.Context.ClientName;

            // A saved recipient takes precedence. Otherwise the recipient comes from the <emailTo>
            // element of the input.
            if (string.IsNullOrEmpty(this.eMailEmfaenger))
            {
                string[] delimiterStringsEMailTo = { "<emailTo>", "</emailTo>" };
                this.txtEmailEmpfaenger.Text = this.xmlData.Split(delimiterStringsEMailTo, StringSplitOptions.None)[1];
            }
            else
            {
                this.txtEmailEmpfaenger.Text = this.eMailEmfaenger;
            }

            // The reply address has no fallback in the input, so it stays empty when nothing was
            // saved.
            if (!string.IsNullOrEmpty(this.eMailAbsender))
            {
                this.txtReply.Text = this.eMailAbsender;
            }

            // A saved subject takes precedence. Otherwise a default is picked by a
            // case-insensitive check of the type, with "fibu" tested before "kost". A type
            // matching neither, including an empty one, leaves the subject empty.
            if (!string.IsNullOrEmpty(this.betreff))
            {
                this.txtBetreff.Text = this.betreff;
            }
            else
            {
                if (typs.ToLower().Contains("fibu"))
                {
                    this.txtBetreff.Text += "Neue Finanzbuchführungsauswertungen";
                }
                else if (typs.ToLower().Contains("kost"))
                {
                    this.txtBetreff.Text += "Neue Kosten- und Leistungsrechnungsauswertungen";
                }
            }

            // A saved letter is used unchanged. Otherwise the letter is built from salutation,
            // type sentence, access note and closing, each separated by a blank line.
            if (!string.IsNullOrEmpty(this.anschreiben))
            {
                this.txtAnschreiben.Text = this.anschreiben;
            }
            else
            {
                // Anrede einlesen.
                string anrede = "Sehr geehrte(r) Mandant(in),";
                string[] delimiterStringAnrede = { "<Anrede>", "</Anrede>" };
                // A non-empty <Anrede> replaces the default salutation. The element must still be
                // present even when it is empty.
                string anrredeEntry = this.xmlData.Split(delimiterStringAnrede, StringSplitOptions.None)[1];
                if (!string.IsNullOrEmpty(anrredeEntry.ToString()))
                {
                    anrede = anrredeEntry;
                }

                // Grußwort einlesen.
                string grussWort = "Mit freundlichem Gruß" + Environment.NewLine + "Ihr steuerlicher Berater";
                string[] delimiterStringGruss = { "<Gruss>", "</Gruss>" };
                // A non-empty <Gruss> replaces the two-line default closing, following the same
                // rule as the salutation.
                string grussEntry = this.xmlData.Split(delimiterStringGruss, StringSplitOptions.None)[1];
                if (!string.IsNullOrEmpty(grussEntry.ToString()))
                {
                    grussWort = grussEntry;
                }

                this.txtAnschreiben.Text = anrede + Environment.NewLine + Environment.NewLine;

                // Only a type containing "fibu" or "kost" adds a type sentence. Other types go
                // straight to the access note.
                if (typs.ToLower().Contains("fibu"))
                {
                    this.txtAnschreiben.Text +=
                        "die aktuellen Finanzbuchführungsauswertungen haben wir für Sie in TORDEREL Unternehmen online zur Verfügung gestellt." +
                        Environment.NewLine + Environment.NewLine;
                }
                else if (typs.ToLower().Contains("kost") || typs.ToLower().Contains("kostpro"))
                {
                    this.txtAnschreiben.Text +=
                        "die aktuellen Kosten- und Leistungsrechnungsauswertungen haben wir für Sie in TORDEREL Unternehmen online zur Verfügung gestellt." +
                        Environment.NewLine + Environment.NewLine;
                }

                this.txtAnschreiben.Text +=
                    "Bitte beachten Sie, dass Sie für den Zugriff auf TORDEREL Unternehmen online Ihren mIDentity benötigen." +
                    Environment.NewLine + Environment.NewLine;

                this.txtAnschreiben.Text += grussWort;
            }

            // Requires the control to be hosted in a form by the time it loads. The Closing
            // subscription lets the view stop a Yes close after a failed check.
            this.onlineDialogForm = this.FindForm();
            this.onlineDialogForm.Closing += this.onlineDialogForm_Closing;
            // Sets the title and notifies listeners after all fields are filled.
            this.FireRefreshSmartPartInfo();
        }

        private void onlineDialogForm_Closing(object sender, CancelEventArgs e)
        {
            // Only a Yes result combined with a failed address check is vetoed. A No result from
            // the cancel button is never cancelled here.
            if (this.onlineDialogForm.DialogResult == DialogResult.Yes && !this.canClose)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Initializes the smart part infos.
        /// </summary>
        private void InitializeSmartPartInfos()
        {
            this.windowSmartPartInfo = new WindowSmartPartInfo();
            this.windowSmartPartInfo.Title = this.smartPartInfo1.Title;
            // The cancel button, whose designer DialogResult is No, becomes the window's cancel
            // button.
            this.windowSmartPartInfo.CancelButton = this.m_ButtonNein;
            this.windowSmartPartInfo.BorderStyle = FormBorderStyle.Sizable;
            this.windowSmartPartInfo.MaximizeBox = false; // disable maximize button
            this.windowSmartPartInfo.MinimizeBox = false; // disable minimize button
            this.windowSmartPartInfo.Modal = true;
            this.windowSmartPartInfo.ShowInTaskbar = false;
            this.windowSmartPartInfo.ShowIcon = false;

            // window shall start centered over parent
            this.windowSmartPartInfo.StartPosition = FormStartPosition.CenterParent;

            // this user control shall show as window
            this.infoProvider.Items.Add(this.windowSmartPartInfo);
        }

        /// <summary>
        /// Dispose infrastructur method
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // Dropping these references happens only on the first explicit dispose, while the
            // designer components are disposed on every explicit call.
            if (disposing && !this.IsDisposed)
            {
                if (this.settings != null)
                {
                    this.settings = null;
                }

                if (this.toplevelWorkItem != null)
                {
                    this.toplevelWorkItem = null;
                }

                if (this.exbtHelp != null)
                {
                    this.exbtHelp = null;
                }
            }

            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region ISmartPartInfoProvider Members

        /// <summary>
        /// Gets the smart part info.
        /// </summary>
        /// <param name="smartPartInfoType">Type of the smart part info.</param>
        /// <returns></returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Delegates to infoProvider, which holds smartPartInfo1 and windowSmartPartInfo, so a
            // lookup by type returns one of these two.
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// Occurs when [refresh smart part info].
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>
        /// Fires the refresh smart part info.
        /// </summary>
        private void FireRefreshSmartPartInfo()
        {
            // The title is reset before raising the event so that handlers read the current value.
            this.smartPartInfo1.Title = "Auswertungen in Auswertungspakete online bereitstellen";

            // Raise event
            EventHandler handler = this.RefreshSmartPartInfo;
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null call.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Property, die den aktuellen Controller setzt.
        /// </summary>
        [CreateNew]
        public PdfOnlineDialogController Controller { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// Eingegebene E-Mail-Adressen auf gültigkeit überprüfen
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">cancelEventArgs</param>
        private void ValidatingEmailAdresses(object sender, CancelEventArgs e)
        {
            // Emailadressen auf gültigkeit überprüfen
            TextBox textbox = sender as TextBox;

            // Wired to the Validating event of both address boxes. e.Cancel is never set, so focus
            // can leave an invalid box and only the error marker shows.
            if (textbox != null)
            {
                this.EmailCheck(textbox);
            }
        }

        /// <summary>
        /// Prüft die E-Mail-Adressen der Textbox
        /// </summary>
        /// <param name="tb">txtbox</param>
        /// <returns>bool</returns>
        private bool EmailCheck(TextBox tb)
        {
            string[] mails = tb.Text.Split(';');
            
            // Valid only if every part passes the syntax check.
            bool isValid = mails.All(Helper.CheckEmailSyntax);

            if (!isValid)
            {          
                // Selects the whole text so the user can retype it directly.
                tb.SelectAll();

                // meldung für falsche eingabe
                this.errorProvider.SetError(tb, "Geben Sie eine gültige E-Mail-Adresse ein");
            }
            else
            {
                this.errorProvider.SetError(tb, string.Empty);
            }

            return isValid;
        }

        /// <summary>
        /// Btns the bb_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnBB_Click(object sender, EventArgs e)
        {
            // Spaces are removed only for the result XML. The check below and SaveSettings both
            // use the text box content as typed.
            string eMailEmpfaenger = this.txtEmailEmpfaenger.Text.Replace(" ", string.Empty);
            string eMailAbsender = this.txtReply.Text.Replace(" ", string.Empty);

            // The && short-circuits, so when the reply address fails, the recipient box is not
            // checked and its error marker is left as it was.
            this.canClose = this.EmailCheck(this.txtReply) && this.EmailCheck(this.txtEmailEmpfaenger);

            // Only checked addresses close the form with Yes (set here, after the check: Mono closes a form on the
            // button's own DialogResult before the Click handlers run); otherwise the dialog stays open for correction.
            if (this.canClose)
            {
                // Text values are escaped, but typ is inserted as read from the input's <Typ>.
                // Action withMail marks the notify path.
                this.xmlData = "<PDFOnlineMail>" +
                               "<Data>" +
                               "<Paketname>" + SecurityElement.Escape(this.txtPaket.Text) + "</Paketname>" +
                               "<emailTo>" + SecurityElement.Escape(eMailEmpfaenger) + "</emailTo>" +
                               "<emailReply>" + SecurityElement.Escape(eMailAbsender) + "</emailReply>" +
                               "<Betreff>" + SecurityElement.Escape(this.txtBetreff.Text) + "</Betreff>" +
                               "<Anschreiben>" + SecurityElement.Escape(this.txtAnschreiben.Text) + "</Anschreiben>" +
                               "</Data>" +
                               "<Meta>" +
                               "<Aktion>withMail</Aktion>" +
                               "<Typ>" + this.typ + "</Typ>" +
                               "</Meta>" +
                               "</PDFOnlineMail>";

                // The result goes back to the caller through Tag, the same channel the input XML
                // arrived on. The text values are escaped before going into the markup.
                this.Tag = this.xmlData;
                // Settings are saved only on the success path, after Tag holds the result.
                this.SaveSettings();
                // Setting Yes closes the form. The Closing handler allows it because canClose is
                // true here.
                this.onlineDialogForm.DialogResult = DialogResult.Yes;
            }
        }

        /// <summary>
        /// B notification only click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnB_Click(object sender, EventArgs e)
        {
            // No address check runs on this path. The addresses are written as typed minus spaces,
            // even if they are invalid.
            string eMailEmpfaenger = this.txtEmailEmpfaenger.Text.Replace(" ", string.Empty);
            string eMailAbsender = this.txtReply.Text.Replace(" ", string.Empty);
            // Resets a false value left by a failed btnBB click, so the button's designer Yes
            // result is not vetoed by the Closing handler.
            this.canClose = true;

            // Has the same layout as the notify result, but with action noMail.
            this.xmlData = "<PDFOnlineMail>" +
                          "<Data>" +
                          "<Paketname>" + SecurityElement.Escape(this.txtPaket.Text) + "</Paketname>" +
                          "<emailTo>" + SecurityElement.Escape(eMailEmpfaenger) + "</emailTo>" +
                          "<emailReply>" + SecurityElement.Escape(eMailAbsender) + "</emailReply>" +
                          "<Betreff>" + SecurityElement.Escape(this.txtBetreff.Text) + "</Betreff>" +
                          "<Anschreiben>" + SecurityElement.Escape(this.txtAnschreiben.Text) + "</Anschreiben>" +
                          "</Data>" +
                          "<Meta>" +
                          "<Aktion>noMail</Aktion>" +
                          "<Typ>" + this.typ + "</Typ>" +
                          "</Meta>" +
                          "</PDFOnlineMail>";

            // The result is stored before the form closes through the button's designer
            // DialogResult of Yes.
            this.Tag = this.xmlData;
            this.SaveSettings();
        }
        #endregion

        #region Settings

        /// <summary>
        /// Liest die gespeicherten Einstellungen für den Dialog ein.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // Settings are read only within an active settings context. Each non-null stored
                // value is then copied, and a null value leaves the corresponding field empty so
                // that OnLoaded falls back to its defaults.
                if (!string.IsNullOrEmpty(this.SettingsManager.ActiveSettingsContextKey))
                {
                    this.settings = this.SettingsManager.ReadSettings<PdfOnlineSettings>(
                        this.SettingsManager.ActiveSettingsContextKey,
                        this.settingsKey,
                        false,
                        NotPresentBehavior.CreateNew);
                }

                if (this.settings != null)
                {
                    if (this.settings.EMailEmfaenger != null)
                    {
                        this.eMailEmfaenger = this.settings.EMailEmfaenger;
                    }

                    if (this.settings.EMailAbsender != null)
                    {
                        this.eMailAbsender = this.settings.EMailAbsender;
                    }

                    if (this.settings.Betreff != null)
                    {
                        this.betreff = this.settings.Betreff;
                    }

                    if (this.settings.Anschreiben != null)
                    {
                        this.anschreiben = this.settings.Anschreiben;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and not rethrown, so the dialog still opens with its defaults.
                Helper.TraceError(ReportsOPCodes.PresentationCommon, ex);
            }
        }

        /// <summary>
        /// Speichert die aktuellen Eingaben als Einstellungen.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                // Settings are read again by key when a context and key exist. Otherwise the
                // object from LoadSettings is reused. With an empty type, settingsKey is empty and
                // settings stays null, so nothing is written.
                if (this.SettingsManager != null)
                {
                    if (!string.IsNullOrEmpty(this.SettingsManager.ActiveSettingsContextKey) && !string.IsNullOrEmpty(this.settingsKey))
                    {
                        this.settings = this.SettingsManager.ReadSettings<PdfOnlineSettings>(this.settingsKey);
                    }

                    if (this.settings != null)
                    {
                        // Raw text box values are stored, spaces included, and they pre-fill the
                        // next dialog for the same type, consult and client.
                        this.settings.EMailEmfaenger = this.txtEmailEmpfaenger.Text;
                        this.settings.EMailAbsender = this.txtReply.Text;
                        this.settings.Betreff = this.txtBetreff.Text;
                        this.settings.Anschreiben = this.txtAnschreiben.Text;
                        // The object is marked dirty before WriteSettings is called with the same
                        // key used for reading.
                        this.settings.IsDirty = true;
                        this.SettingsManager.WriteSettings(this.settings, this.settingsKey);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.PresentationCommon, ex);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// btnBB has DialogResult None, so it closes only through its Click handler. btnB closes
        /// with Yes and m_ButtonNein with No. The right-to-left flow panel places m_ButtonNein,
        /// added first, on the far right.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PdfOnlineDialogView));
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.txtEmailEmpfaenger = new TextBox();
            this.txtMandant = new TextBox();
            this.btnBB = new Button();
            this.m_ButtonNein = new Button();
            this.tblEmail = new TableLayoutPanel();
            this.lblTitelPaket = new Label();
            this.txtPaket = new TextBox();
            this.lblMandant = new Label();
            this.grpEmail = new Torderel.Framework.Windows.Controls.ExtendedGroupBox();
            this.lblEmpfaenger = new Label();
            this.lblReply = new Label();
            this.txtReply = new TextBox();
            this.grpBenachrichtigung = new Torderel.Framework.Windows.Controls.ExtendedGroupBox();
            this.lblBetreff = new Label();
            this.txtBetreff = new TextBox();
            this.lblAnschreiben = new Label();
            this.txtAnschreiben = new RichTextBox();
            this.btnB = new Button();
            this.exbtHelp = new Torderel.Framework.Windows.Controls.HelpButton();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.tblEmail.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = string.Empty;
            this.smartPartInfo1.Title = "Auswertungen in Auswertungspakete online bereitstellen";
            // 
            // infoProvider
            // 
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // txtEmailEmpfaenger
            // 
            this.txtEmailEmpfaenger.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEmailEmpfaenger.Location = new Point(70, 98);
            this.txtEmailEmpfaenger.Name = "txtEmailEmpfaenger";
            this.txtEmailEmpfaenger.Size = new Size(431, 20);
            this.txtEmailEmpfaenger.TabIndex = 1;
            this.txtEmailEmpfaenger.Validating += new CancelEventHandler(this.ValidatingEmailAdresses);
            // 
            // txtMandant
            // 
            this.txtMandant.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMandant.Enabled = false;
            this.txtMandant.Location = new Point(70, 33);
            this.txtMandant.Name = "txtMandant";
            this.txtMandant.Size = new Size(431, 20);
            this.txtMandant.TabIndex = 1;
            this.txtMandant.TabStop = false;
            // 
            // btnBB
            // 
            this.btnBB.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnBB.DialogResult = DialogResult.None;
            this.btnBB.Location = new Point(0, 0);
            this.btnBB.Margin = new Padding(0);
            this.btnBB.Name = "btnBB";
            this.btnBB.Size = new Size(185, 23);
            this.btnBB.TabIndex = 5;
            this.btnBB.Text = "Bereitstellen und benachrichtigen";
            this.btnBB.UseVisualStyleBackColor = true;
            this.btnBB.Click += new EventHandler(this.btnBB_Click);
            // 
            // m_ButtonNein
            // 
            this.m_ButtonNein.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_ButtonNein.DialogResult = DialogResult.No;
            this.m_ButtonNein.Location = new Point(312, 0);
            this.m_ButtonNein.Margin = new Padding(10, 0, 0, 0);
            this.m_ButtonNein.Name = "m_ButtonNein";
            this.m_ButtonNein.Size = new Size(75, 23);
            this.m_ButtonNein.TabIndex = 7;
            this.m_ButtonNein.Text = "Abbrechen";
            this.m_ButtonNein.UseVisualStyleBackColor = true;
            // 
            // tblEmail
            // 
            this.tblEmail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tblEmail.ColumnCount = 4;
            this.tblEmail.ColumnStyles.Add(new ColumnStyle());
            this.tblEmail.ColumnStyles.Add(new ColumnStyle());
            this.tblEmail.ColumnStyles.Add(new ColumnStyle());
            this.tblEmail.ColumnStyles.Add(new ColumnStyle());
            this.tblEmail.Controls.Add(this.lblTitelPaket, 0, 0);
            this.tblEmail.Controls.Add(this.txtPaket, 1, 0);
            this.tblEmail.Controls.Add(this.lblMandant, 0, 1);
            this.tblEmail.Controls.Add(this.txtMandant, 1, 1);
            this.tblEmail.Controls.Add(this.grpEmail, 0, 2);
            this.tblEmail.Controls.Add(this.lblEmpfaenger, 0, 3);
            this.tblEmail.Controls.Add(this.txtEmailEmpfaenger, 1, 3);
            this.tblEmail.Controls.Add(this.lblReply, 0, 4);
            this.tblEmail.Controls.Add(this.txtReply, 1, 4);
            this.tblEmail.Controls.Add(this.grpBenachrichtigung, 0, 5);
            this.tblEmail.Controls.Add(this.lblBetreff, 0, 6);
            this.tblEmail.Controls.Add(this.txtBetreff, 1, 6);
            this.tblEmail.Controls.Add(this.lblAnschreiben, 0, 7);
            this.tblEmail.Controls.Add(this.txtAnschreiben, 0, 8);
            this.tblEmail.Location = new Point(3, 12);
            this.tblEmail.MinimumSize = new Size(673, 345);
            this.tblEmail.Name = "tblEmail";
            this.tblEmail.RowCount = 9;
            this.tblEmail.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tblEmail.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tblEmail.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tblEmail.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tblEmail.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tblEmail.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tblEmail.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tblEmail.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tblEmail.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblEmail.Size = new Size(678, 427);
            this.tblEmail.TabIndex = 4;
            // 
            // lblTitelPaket
            // 
            this.lblTitelPaket.Location = new Point(0, 0);
            this.lblTitelPaket.Margin = new Padding(0);
            this.lblTitelPaket.Name = "lblTitelPaket";
            this.lblTitelPaket.Padding = new Padding(0, 5, 0, 0);
            this.lblTitelPaket.Size = new Size(66, 20);
            this.lblTitelPaket.TabIndex = 0;
            this.lblTitelPaket.Text = "  Paket:";
            this.lblTitelPaket.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtPaket
            // 
            this.txtPaket.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPaket.Enabled = false;
            this.txtPaket.Location = new Point(70, 3);
            this.txtPaket.Name = "txtPaket";
            this.txtPaket.Size = new Size(431, 20);
            this.txtPaket.TabIndex = 1;
            this.txtPaket.TabStop = false;
            // 
            // lblMandant
            // 
            this.lblMandant.AutoSize = true;
            this.lblMandant.BackColor = Color.Transparent;
            this.lblMandant.Location = new Point(3, 30);
            this.lblMandant.Name = "lblMandant";
            this.lblMandant.Padding = new Padding(0, 5, 0, 0);
            this.lblMandant.Size = new Size(52, 18);
            this.lblMandant.TabIndex = 1;
            this.lblMandant.Text = "Mandant:";
            // 
            // grpEmail
            // 
            this.grpEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tblEmail.SetColumnSpan(this.grpEmail, 4);
            this.grpEmail.Location = new Point(3, 70);
            this.grpEmail.Margin = new Padding(3, 10, 3, 3);
            this.grpEmail.Name = "grpEmail";
            this.grpEmail.Size = new Size(680, 22);
            this.grpEmail.TabIndex = 0;
            this.grpEmail.Text = "E-Mail-Adressen für Benachrichtigung";
            // 
            // lblEmpfaenger
            // 
            this.lblEmpfaenger.AutoSize = true;
            this.lblEmpfaenger.BackColor = Color.Transparent;
            this.lblEmpfaenger.Location = new Point(3, 95);
            this.lblEmpfaenger.Name = "lblEmpfaenger";
            this.lblEmpfaenger.Padding = new Padding(0, 5, 0, 0);
            this.lblEmpfaenger.Size = new Size(61, 18);
            this.lblEmpfaenger.TabIndex = 2;
            this.lblEmpfaenger.Text = "Empfänger:";
            // 
            // lblReply
            // 
            this.lblReply.AutoSize = true;
            this.lblReply.BackColor = Color.Transparent;
            this.lblReply.Location = new Point(3, 125);
            this.lblReply.Name = "lblReply";
            this.lblReply.Padding = new Padding(0, 5, 0, 0);
            this.lblReply.Size = new Size(61, 18);
            this.lblReply.TabIndex = 2;
            this.lblReply.Text = "Antwort an:";
            // 
            // txtReply
            // 
            this.txtReply.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtReply.Location = new Point(70, 128);
            this.txtReply.Name = "txtReply";
            this.txtReply.Size = new Size(431, 20);
            this.txtReply.TabIndex = 2;
            this.txtReply.Validating += new CancelEventHandler(this.ValidatingEmailAdresses);
            // 
            // grpBenachrichtigung
            // 
            this.grpBenachrichtigung.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tblEmail.SetColumnSpan(this.grpBenachrichtigung, 3);
            this.grpBenachrichtigung.Location = new Point(3, 165);
            this.grpBenachrichtigung.Margin = new Padding(3, 10, 3, 3);
            this.grpBenachrichtigung.Name = "grpBenachrichtigung";
            this.grpBenachrichtigung.Size = new Size(680, 22);
            this.grpBenachrichtigung.TabIndex = 0;
            this.grpBenachrichtigung.Text = "Benachrichtigung";
            // 
            // lblBetreff
            // 
            this.lblBetreff.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblBetreff.AutoSize = true;
            this.lblBetreff.Location = new Point(3, 202);
            this.lblBetreff.Name = "lblBetreff";
            this.lblBetreff.Padding = new Padding(0, 0, 0, 5);
            this.lblBetreff.Size = new Size(41, 18);
            this.lblBetreff.TabIndex = 3;
            this.lblBetreff.Text = "Betreff:";
            // 
            // txtBetreff
            // 
            this.txtBetreff.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tblEmail.SetColumnSpan(this.txtBetreff, 3);
            this.txtBetreff.Location = new Point(70, 197);
            this.txtBetreff.Name = "txtBetreff";
            this.txtBetreff.Size = new Size(613, 20);
            this.txtBetreff.TabIndex = 3;
            // 
            // lblAnschreiben
            // 
            this.lblAnschreiben.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblAnschreiben.AutoSize = true;
            this.tblEmail.SetColumnSpan(this.lblAnschreiben, 2);
            this.lblAnschreiben.Location = new Point(3, 232);
            this.lblAnschreiben.Name = "lblAnschreiben";
            this.lblAnschreiben.Padding = new Padding(0, 0, 0, 5);
            this.lblAnschreiben.Size = new Size(69, 18);
            this.lblAnschreiben.TabIndex = 4;
            this.lblAnschreiben.Text = "Anschreiben:";
            this.lblAnschreiben.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtAnschreiben
            // 
            this.tblEmail.SetColumnSpan(this.txtAnschreiben, 4);
            this.txtAnschreiben.Dock = DockStyle.Fill;
            this.txtAnschreiben.Location = new Point(3, 253);
            this.txtAnschreiben.Name = "txtAnschreiben";
            this.txtAnschreiben.Size = new Size(680, 171);
            this.txtAnschreiben.TabIndex = 4;
            this.txtAnschreiben.Text = string.Empty;
            // 
            // btnB
            // 
            this.btnB.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnB.DialogResult = DialogResult.Yes;
            this.btnB.Location = new Point(195, 0);
            this.btnB.Margin = new Padding(10, 0, 0, 0);
            this.btnB.Name = "btnB";
            this.btnB.Size = new Size(107, 23);
            this.btnB.TabIndex = 6;
            this.btnB.Text = "Nur bereitstellen";
            this.btnB.UseVisualStyleBackColor = true;
            this.btnB.Click += new EventHandler(this.btnB_Click);
            // 
            // exbtHelp
            // 
            this.exbtHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.exbtHelp.HelpManager = null;
            this.exbtHelp.Image = (Image)resources.GetObject("exbtHelp.Image");
            this.exbtHelp.Location = new Point(5, 447);
            this.exbtHelp.Name = "exbtHelp";
            this.exbtHelp.Size = new Size(32, 23);
            this.exbtHelp.TabIndex = 99;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.m_ButtonNein);
            this.flowLayoutPanel1.Controls.Add(this.btnB);
            this.flowLayoutPanel1.Controls.Add(this.btnBB);
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new Point(283, 447);
            this.flowLayoutPanel1.Margin = new Padding(0, 0, 20, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(387, 23);
            this.flowLayoutPanel1.TabIndex = 100;
            // 
            // PdfOnlineDialogView
            // 
            this.AccessibleRole = AccessibleRole.Dialog;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.tblEmail);
            this.Controls.Add(this.exbtHelp);
            this.MinimumSize = new Size(680, 400);
            this.Name = "PdfOnlineDialogView";
            this.Size = new Size(690, 482);
            this.tblEmail.ResumeLayout(false);
            this.tblEmail.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
