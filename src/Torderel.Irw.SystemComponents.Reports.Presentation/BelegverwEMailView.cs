/*
 * Shows a modal yes/no dialog that asks whether to send an e-mail notification, with an address
 * field that enables the "Ja" button only while Helper.CheckEmailSyntax accepts the text. Tag
 * carries the address both ways. On load, a non-null Tag pre-fills the field and is then cleared.
 * Clicking "Ja" writes the entered address back into Tag. The window's look (fixed border, centred
 * on its parent, Ja as accept and Nein as cancel button) comes from a WindowSmartPartInfo that the
 * info provider hands out.
 */
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.Windows.Controls.ExtenderProviders;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    [Torderel.Framework.PresentationModel.SmartParts.SmartPartAttribute("Torderel.Irw.SystemComponents.Reports.InternalShares.BelegverwEMailSmartPart")]
    [Torderel.Framework.ActionModel.ActionContextAttribute("View")]
    public partial class BelegverwEMailView : Torderel.Irw.Windows.Forms.ViewBinding.UserControlBase, Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfoProvider
    {
        private Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfo;

        public BelegverwEMailView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it reads smartPartInfo1.Title and both
            // buttons and adds to infoProvider, all of which are created there.
            InitializeSmartPartInfos();
        }

        /// <summary>
        /// With no pre-fill, the TextChanged handler is called directly, because no text is
        /// assigned that would raise the event, so Ja gets its state for the empty field.
        /// </summary>
        protected override void OnLoaded(System.EventArgs e)
        {
            base.OnLoaded(e);

            //Vorbelegung aus dem Tag priorisieren, wenn vorhanden.
            if (this.Tag != null)
                this.textbox.Text = this.Tag.ToString();
            else
                this.textbox_TextChanged(this.textbox, EventArgs.Empty);
            // Cleared so the pre-fill value is not later read as an address confirmed through Ja.
            this.Tag = null;

            MarkerProvider mp = new MarkerProvider();
            // Attaches the same hint that label2 shows to the text box as a note.
            mp.SetNoteText(textbox, "Die Empfänger-Adresse wird anhand der Mandanten-Stammdaten vorbelegt");
        }

        private void InitializeSmartPartInfos()
        {
            this.windowSmartPartInfo = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
            this.windowSmartPartInfo.Title = this.smartPartInfo1.Title;
            this.windowSmartPartInfo.AcceptButton = this.m_ButtonJa;
            this.windowSmartPartInfo.CancelButton = this.m_ButtonNein;
            this.windowSmartPartInfo.BorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.windowSmartPartInfo.MaximizeBox = false;
            this.windowSmartPartInfo.MinimizeBox = false;
            this.windowSmartPartInfo.Modal = true;
            this.windowSmartPartInfo.ShowInTaskbar = false;
            this.windowSmartPartInfo.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.infoProvider.Items.Add(this.windowSmartPartInfo);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [CreateNew]
        public BelegverwEMailController Controller { get; set; }

        #region Implementation of ISmartPartInfoProvider

        /// <summary>
        /// Looks up by type in infoProvider, which holds smartPartInfo1 and the WindowSmartPartInfo
        /// added in the constructor.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event System.EventHandler RefreshSmartPartInfo;

        private void FireRefreshSmartPartInfo()
        {
            if (this.RefreshSmartPartInfo != null)
                this.RefreshSmartPartInfo(this, System.EventArgs.Empty);
        }

        #endregion Implementation of ISmartPartInfoProvider

        /// <summary>
        /// Runs on every edit and once from OnLoaded, keeping Ja enabled only for text the syntax
        /// check accepts.
        /// </summary>
        private void textbox_TextChanged(object sender, EventArgs e)
        {
            m_ButtonJa.Enabled = Helper.CheckEmailSyntax(this.textbox.Text);
        }

        /// <summary>
        /// Returns the entered address through Tag, next to the button's DialogResult.Yes.
        /// </summary>
        private void m_ButtonJa_Click(object sender, EventArgs e)
        {
            this.Tag = this.textbox.Text;
        }
    }
}
