/*
 * Binds proxy option fields on a user control to the UserSettingsDataProxy of a settings
 * controller, which Load obtains. Load detaches every change handler, fills the checkbox and text
 * boxes from the stored settings, then reattaches the handlers, so only later edits are written
 * back. Each text box's TextChanged handler writes its value straight into the settings, and the
 * password goes through WriteProxyPasswort. Toggling the checkbox shows or hides the settings
 * group, enables the preset button, and refills or clears the boxes before it stores the new
 * checked state.
 */
using System;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    [ActionContext("View")]
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenProxySmartPart")]
    public partial class OptionenProxyView : UserControlBase, ISmartPartInfoProvider
    {
        #region Constructor
        public OptionenProxyView()
        {
            Tracer.Information(TraceCategories.Default, "OptionenProxyView: ctor");
            InitializeComponent();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Load assigns this from GetBaseController(this), and every change handler reads or writes
        /// through its UserSettingsDataProxy.
        /// </summary>
        public EinstellungenControllerBase Controller { get; set; }
        #endregion

        #region Public methods
        /// <summary>
        /// Answers from infoProvider, which the designer filled with one SmartPartInfo and one
        /// WindowSmartPartInfo.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }
        #endregion

        #region Public events
        public event EventHandler RefreshSmartPartInfo;
        #endregion

        #region OnEvent
        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        private void FireRefreshSmartPartInfo()
        {
            EventHandler refreshSmartPartInfo = RefreshSmartPartInfo;
            if (refreshSmartPartInfo != null)
                refreshSmartPartInfo(this, EventArgs.Empty);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard keeps the handlers from being detached a second time on a
            // repeated Dispose call.
            if (disposing && !IsDisposed)
            {
                textBoxProxyAdresse.TextChanged -= textBoxProxyAdresse_TextChanged;
                textBoxProxyPasswort.TextChanged -= textBoxProxyPasswort_TextChanged;
                textBoxProxyPort.TextChanged -= textBoxProxyPort_TextChanged;
                textBoxProxyUser.TextChanged -= textBoxProxyUser_TextChanged;
                checkBoxHttpProxyVerwenden.CheckedChanged -= checkBoxHttpProxyVerwenden_CheckedChanged;
            }

            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order matters here: the controller must be set before any handler dereferences it.
        /// Handlers stay detached while the stored values are loaded, so loading does not write
        /// them back to the settings.
        /// </summary>
        private void OptionenProxyView_Load(object sender, EventArgs e)
        {
            Controller = EinstellungenControllerBase.GetBaseController(this);

            textBoxProxyAdresse.TextChanged -= textBoxProxyAdresse_TextChanged;
            textBoxProxyPasswort.TextChanged -= textBoxProxyPasswort_TextChanged;
            textBoxProxyPort.TextChanged -= textBoxProxyPort_TextChanged;
            textBoxProxyUser.TextChanged -= textBoxProxyUser_TextChanged;
            checkBoxHttpProxyVerwenden.CheckedChanged -= checkBoxHttpProxyVerwenden_CheckedChanged;

            // CheckedChanged is detached at this point, so setting Checked does not store the flag
            // again or run the refill twice.
            checkBoxHttpProxyVerwenden.Checked = Controller.UserSettingsDataProxy.CheckHttpProxyVerwenden;
            SetDependendProxyFields();
            // When the checkbox is unchecked, SetDependendProxyFields has just cleared the boxes.
            // These lines refill them with the stored values anyway, though the settings group
            // stays hidden.
            textBoxProxyAdresse.Text = Controller.UserSettingsDataProxy.StrProxyAdresse;
            textBoxProxyPasswort.Text = Resources.OptionenProxyView_OptionenProxyView_Load_Asterisks;
            textBoxProxyPort.Text = Controller.UserSettingsDataProxy.StrProxyPort;
            textBoxProxyUser.Text = Controller.UserSettingsDataProxy.StrProxyUser;

            textBoxProxyAdresse.TextChanged += textBoxProxyAdresse_TextChanged;
            textBoxProxyPasswort.TextChanged += textBoxProxyPasswort_TextChanged;
            textBoxProxyPort.TextChanged += textBoxProxyPort_TextChanged;
            textBoxProxyUser.TextChanged += textBoxProxyUser_TextChanged;
            checkBoxHttpProxyVerwenden.CheckedChanged += checkBoxHttpProxyVerwenden_CheckedChanged;
        }

        private void checkBoxHttpProxyVerwenden_CheckedChanged(object sender, EventArgs e)
        {
            // The text handlers are detached while the boxes are cleared or refilled, so that does
            // not write those values to the stored settings.
            textBoxProxyAdresse.TextChanged -= textBoxProxyAdresse_TextChanged;
            textBoxProxyPasswort.TextChanged -= textBoxProxyPasswort_TextChanged;
            textBoxProxyPort.TextChanged -= textBoxProxyPort_TextChanged;
            textBoxProxyUser.TextChanged -= textBoxProxyUser_TextChanged;
            SetDependendProxyFields();
            textBoxProxyAdresse.TextChanged += textBoxProxyAdresse_TextChanged;
            textBoxProxyPasswort.TextChanged += textBoxProxyPasswort_TextChanged;
            textBoxProxyPort.TextChanged += textBoxProxyPort_TextChanged;
            textBoxProxyUser.TextChanged += textBoxProxyUser_TextChanged;

            // The flag is written last. The refill above reads the stored address, port and user,
            // and clearing the boxes did not overwrite those values because the text handlers were
            // detached.
            Controller.UserSettingsDataProxy.CheckHttpProxyVerwenden = checkBoxHttpProxyVerwenden.Checked;
        }

        /// <summary>
        /// When checked, this fills the boxes from the settings and puts a resource text in the
        /// password box instead of the stored password. When unchecked, it empties all four boxes.
        /// Callers detach the text handlers first, otherwise the empty strings would be written to
        /// the settings.
        /// </summary>
        private void SetDependendProxyFields()
        {
            if (checkBoxHttpProxyVerwenden.Checked)
            {
                buttonTorderelNetEinstellungen.Enabled = true;
                textBoxProxyAdresse.Text = Controller.UserSettingsDataProxy.StrProxyAdresse;
                textBoxProxyPasswort.Text = Resources.OptionenProxyView_SetDependendProxyFields_Asterisks;
                textBoxProxyPort.Text = Controller.UserSettingsDataProxy.StrProxyPort;
                textBoxProxyUser.Text = Controller.UserSettingsDataProxy.StrProxyUser;
                groupBoxEinstellungen.Visible = true;
            }
            else
            {
                buttonTorderelNetEinstellungen.Enabled = false;
                textBoxProxyAdresse.Text = string.Empty;
                textBoxProxyPasswort.Text = string.Empty;
                textBoxProxyPort.Text = string.Empty;
                textBoxProxyUser.Text = string.Empty;
                groupBoxEinstellungen.Visible = false;
            }
        }

        /// <summary>
        /// The text handlers are attached at this point, so these assignments also store the preset
        /// address and port through textBoxProxyAdresse_TextChanged and
        /// textBoxProxyPort_TextChanged.
        /// </summary>
        private void buttonTorderelNetEinstellungen_Click(object sender, EventArgs e)
        {
            textBoxProxyAdresse.Text = Resources.OptionenProxyView_buttonTorderelNetEinstellungen_Click_proxy_services_datevnet_de;
            textBoxProxyPort.Text = Resources.OptionenProxyView_buttonTorderelNetEinstellungen_Click__8080;
        }

        /// <summary>
        /// Every change writes the whole current text. The address, port and user are stored as
        /// typed strings with no conversion.
        /// </summary>
        private void textBoxProxyAdresse_TextChanged(object sender, EventArgs e)
        {
            Controller.UserSettingsDataProxy.StrProxyAdresse = textBoxProxyAdresse.Text;
        }

        private void textBoxProxyPort_TextChanged(object sender, EventArgs e)
        {
            Controller.UserSettingsDataProxy.StrProxyPort = textBoxProxyPort.Text;
        }

        private void textBoxProxyUser_TextChanged(object sender, EventArgs e)
        {
            Controller.UserSettingsDataProxy.StrProxyUser = textBoxProxyUser.Text;
        }

        private void textBoxProxyPasswort_TextChanged(object sender, EventArgs e)
        {
            // Text equal to the six-asterisk literal is not written, so a masked value of exactly
            // that text never replaces the stored password. Any other text, including an empty
            // box, is passed to WriteProxyPasswort.
            if (textBoxProxyPasswort.Text != "******")
                Controller.UserSettingsDataProxy.WriteProxyPasswort(textBoxProxyPasswort.Text);
        }
    }
}
