/*
 * Shows a drop-down of five languages and keeps the chosen BSVSprache in the work item state under
 * the key ending in "BSV.Sprache", so other parts sharing that work item can read it. The
 * constructor takes the resource data manager first, because it loads the window title through it
 * as soon as the designer controls exist. On load, the view reads any language already stored,
 * fills the list and selects the matching entry. That selection, and every later one the user
 * makes, goes through the selection handler, which writes the value back into the state.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    using System;
    using System.Windows.Forms;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.ResourceDataModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.SystemComponents.IrwDruck.Interface;
    using Torderel.Irw.Windows.Forms.ViewBinding;

    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVMenueSmartPart")]
    public partial class IrwDruckBSVMenueView : UserControlBase, ISmartPartInfoProvider
    {
        #region Fields

        /// <summary>
        /// Language currently shown: read from the work item state on load, replaced on each combo
        /// change, then written back.
        /// </summary>
        private BSVSprache sprache;
        private WindowSmartPartInfo windowSmartPartInfo;

        #endregion
        #region Instance Methods
        /// <summary>
        /// Constructor function
        /// </summary>
        [InjectionConstructor]
        public IrwDruckBSVMenueView([ServiceDependency] IResourceDataManager resourceDataManager)
        {
            // Must be set before InitializeSmartPartInfos, which reads the title through it.
            ResourceDataManager = resourceDataManager;

            Tracer.Information(TraceCategories.Default, "IrwDruckBSVVerwaltungView: ctor");
            // Creates smartPartInfo and infoProvider, which InitializeSmartPartInfos then changes,
            // so it has to run first.
            InitializeComponent();

            InitializeSmartPartInfos();
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Wird ausgelöst, um die Funktionalität zum Aktualisieren der Informationen über das Smart Part anzufordern. 
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        #endregion

        #region Properties

        /// <summary>
        /// Controller
        /// </summary>
        [CreateNew]
        public IrwDruckBsvMainController Controller { get; set; }
        #region ResourceDataManager

        public IResourceDataManager ResourceDataManager { get; set; }

        #endregion ResourceDataManager
        #endregion

        #region Methods

        #region Implementation of ISmartPartInfoProvider

        /// <summary>
        /// Holt die Informationen über das Smart Part.
        /// </summary>
        /// <param name="smartPartInfoType">Der Smart Part-Informationstyp.</param>
        /// <returns>Die Informationen über das Smart Part.</returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // infoProvider holds the designer's smartPartInfo and the windowSmartPartInfo added in
            // InitializeSmartPartInfos, and returns whichever matches the requested type.
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Löst das LoadEvent aus.
        /// </summary>
        /// <param name="e">Die übergebenen EventArgs.</param>
        protected override void OnLoad(EventArgs e)
        {
            FireRefreshSmartPartInfo();
            base.OnLoad(e);

            // The null check keeps sprache unchanged while no language has been stored, and the
            // cast expects a BSVSprache under this key.
            if (WorkItem.State["Torderel.Irw.SystemComponents.IRWDruck.BSV.Sprache"] != null)
            {
                sprache = (BSVSprache)WorkItem.State["Torderel.Irw.SystemComponents.IRWDruck.BSV.Sprache"];
            }

            // Runs after the state is read, so the combo shows the stored language.
            CreateUi();
        }

        private void CboSpracheSelectedIndexChanged(object sender, EventArgs e)
        {
            // The texts must match those added in CreateUi exactly. Any other text leaves sprache
            // unchanged, and that old value is still written back below.
            switch (cboSprache.SelectedItem.ToString())
            {
                case "Deutsch":
                    sprache = BSVSprache.deDE;
                    break;

                case "Englisch":
                    sprache = BSVSprache.enGB;
                    break;

                case "Spanisch":
                    sprache = BSVSprache.esES;
                    break;

                case "Französisch":
                    sprache = BSVSprache.frFR;
                    break;

                case "Italienisch":
                    sprache = BSVSprache.itIT;
                    break;
            }

            // Also runs for the selections CreateUi makes itself, so opening the view stores a
            // language even when none was stored before.
            WorkItem.State["Torderel.Irw.SystemComponents.IRWDruck.BSV.Sprache"] = sprache;
        }

        private void CreateUi()
        {
            // Clearing first keeps the list at five entries if the view is loaded again.
            cboSprache.Items.Clear();
            cboSprache.Items.Add("Deutsch");
            cboSprache.Items.Add("Englisch");
            cboSprache.Items.Add("Französisch");
            cboSprache.Items.Add("Italienisch");
            cboSprache.Items.Add("Spanisch");

            switch (sprache)
            {
                case BSVSprache.deDE:
                    cboSprache.SelectedItem = "Deutsch";
                    break;

                case BSVSprache.enGB:
                    cboSprache.SelectedItem = "Englisch";
                    break;

                case BSVSprache.frFR:
                    cboSprache.SelectedItem = "Französisch";
                    break;

                case BSVSprache.itIT:
                    cboSprache.SelectedItem = "Italienisch";
                    break;

                case BSVSprache.esES:
                    cboSprache.SelectedItem = "Spanisch";
                    break;
            }

            // If sprache matched no case, the first entry, Deutsch, is chosen. Setting the index
            // fires the selection handler, which stores deDE.
            if (cboSprache.SelectedIndex < 0) cboSprache.SelectedIndex = 0;
        }

        private void FireRefreshSmartPartInfo()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot leave a null to invoke.
            var eventhandler = RefreshSmartPartInfo;
            if (eventhandler != null)
            {
                eventhandler(this, EventArgs.Empty);
            }
        }

        private void InitializeSmartPartInfos()
        {
            // Replaces the designer title "Menue" with the resource text. The window info below
            // copies the title as it stands at this moment.
            smartPartInfo.Title = ResourceDataManager.Get<string>("Torderel.IrwBasis.SystemComponents.IrwDruck.Presentation.Bausteinverwaltung", "Torderel.Irw.Basis");
            this.windowSmartPartInfo = new WindowSmartPartInfo
            {
                Title = this.smartPartInfo.Title,
                BorderStyle = FormBorderStyle.Sizable,
                MaximizeBox = true,
                MinimizeBox = false,
                Modal = true,
                MinimumSize = new System.Drawing.Size(800, 600),
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterParent
            };

            this.infoProvider.Items.Add(this.windowSmartPartInfo);
        }

        #endregion
    }
}
