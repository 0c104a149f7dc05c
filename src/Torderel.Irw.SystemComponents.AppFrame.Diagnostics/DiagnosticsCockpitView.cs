/*
 * Builds a narrow diagnostics side panel in which each link, when clicked, forwards to one method
 * on the injected diagnostics work item, which opens the matching diagnostic view. The constructor
 * runs the designer layout, fills three icons from the image list, and copies a setting kept on
 * the DiagnosticsCockpitWorkItem type into the checkbox. The checkbox handler writes that setting
 * back. On load, the colors set in the designer are replaced with colors from a LifeIsColorful
 * instance. The QueryStatus link is the only one that goes to the action manager instead of the
 * work item. The search deck at the top of the panel is exposed to the rest of the assembly.
 */
using System;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    [SmartPart("Torderel.Irw.Application.DiagnosticsCockpitSmartPart")]
    public partial class DiagnosticsCockpitView : UserControl
    {
        /// <summary>
        /// Color set taken once, when the view is constructed. ModifyColors is the only place that
        /// reads it.
        /// </summary>
        private readonly LifeIsColorful colors = LifeIsColorful.GetColors();
        /// <summary>
        /// Taken from the work item's services in the constructor. Only the QueryStatus link uses
        /// it.
        /// </summary>
        private readonly IActionManager actionManager;
        /// <summary>
        /// Result of an `as` cast, so it is null when the injected work item does not implement
        /// IDiagnosticsCockpitWorkItem. Every link handler except QueryStatus dereferences it
        /// without a check, so the handlers need the work item to implement that interface.
        /// </summary>
        private readonly IDiagnosticsCockpitWorkItem diagnoseCockpitWorkItem;


        /// <summary>
        /// The attributes mark this constructor for the object builder and ask for the work item as
        /// a service dependency.
        /// </summary>
        [InjectionConstructor]
        public DiagnosticsCockpitView([ServiceDependency] WorkItem workItem)
        {
            // The argument check runs before InitializeComponent, so a null work item stops
            // construction before any control is created.
            Guard.ArgumentNotNull(workItem, nameof(workItem));

            // Must come before the lines below, because the picture boxes, the image list and the
            // checkbox are created only in InitializeComponent.
            InitializeComponent();
            // The designer key names map index 1 to "VSProject_imagefile.bmp", index 2 to
            // "gear_2.bmp" and index 3 to "VSProject_xml.bmp". Index 0 is not used here. Resources
            // and Settings have no image from the designer. The ConfContexts image from the
            // designer is replaced by this one.
            pictureBoxResources.Image = imageList1.Images[1];
            pictureBoxSettings.Image = imageList1.Images[2];
            pictureBoxConfContexts.Image = imageList1.Images[3];

            // The designer has already attached the CheckedChanged handler. If the stored value
            // differs from the current state, this assignment fires the handler, which writes the
            // same value straight back.
            checkBoxRuntimeObjectExplorer.Checked = DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer;
            diagnoseCockpitWorkItem = workItem as IDiagnosticsCockpitWorkItem;
            // The action manager is read from the work item's service collection at construction.
            // The QueryStatus link uses this instance, not one looked up on each click.
            actionManager = workItem.Services.Get<IActionManager>();
        }

        /// <summary>
        /// Colors are applied before base.OnLoad raises the Load event, so Load subscribers already
        /// see the final colors.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            ModifyColors();
            base.OnLoad(e);
        }

        /// <summary>
        /// Makes three passes over the same 32 link labels, setting LinkColor, VisitedLinkColor and
        /// ActiveLinkColor, and overwrites the designer's MediumBlue. A link label added in the
        /// designer must be added to all three passes, or it keeps its designer colors in some
        /// states. Only the flow panel background changes; the UserControl keeps the white it gets
        /// in the designer.
        /// </summary>
        private void ModifyColors()
        {
            flowLayoutPanel1.BackColor = this.colors.ViewColor;

            // The checkbox gets the link color so it matches the links. It has no visited or
            // active states to set.
            checkBoxRuntimeObjectExplorer.ForeColor = this.colors.LinkColor;

            linkLabelActions.LinkColor = this.colors.LinkColor;
            linkLabelControlExplorer.LinkColor = this.colors.LinkColor;
            linkLabelWorkItems.LinkColor = this.colors.LinkColor;
            linkLabelTypeCatalog.LinkColor = this.colors.LinkColor;
            linkLabelTraceListener.LinkColor = this.colors.LinkColor;
            linkLabelEventTopics.LinkColor = this.colors.LinkColor;
            linkLabelPresentations.LinkColor = this.colors.LinkColor;
            linkLabelResources.LinkColor = this.colors.LinkColor;
            linkLabelServices.LinkColor = this.colors.LinkColor;
            linkLabelMessages.LinkColor = this.colors.LinkColor;
            linkLabelDataelements.LinkColor = this.colors.LinkColor;
            linkLabelEnvironment.LinkColor = this.colors.LinkColor;
            linkLabelPlugIns.LinkColor = this.colors.LinkColor;
            linkLabelSettings.LinkColor = this.colors.LinkColor;
            linkLabelConfContexts.LinkColor = this.colors.LinkColor;
            linkLabelTokenProviders.LinkColor = this.colors.LinkColor;
            linkLabelValidation.LinkColor = this.colors.LinkColor;
            linkLabelPerformance.LinkColor = this.colors.LinkColor;

            linkLabelIAM.LinkColor = this.colors.LinkColor;
            linkLabelAvailableLocks.LinkColor = this.colors.LinkColor;
            linkLabelWorkItemLocks.LinkColor = colors.LinkColor;
            linkLabelContextLocks.LinkColor = colors.LinkColor;
            linkLabelDerivatLocks.LinkColor = this.colors.LinkColor;
            // linkLabel1 is the "Access Locks" link.
            linkLabel1.LinkColor = this.colors.LinkColor;
            linkLabelUnlockAccessLocks.LinkColor = this.colors.LinkColor;

            linkLabelPlugInLoader.LinkColor = this.colors.LinkColor;

            linkLabelQueryStatus.LinkColor = this.colors.LinkColor;

            linkLabelIntegrationContext.LinkColor = this.colors.LinkColor;

            linkLabelDumpTrace.LinkColor = this.colors.LinkColor;

            linkLabelTraceViewer.LinkColor = this.colors.LinkColor;

            linkLabelWmiInformation.LinkColor = this.colors.LinkColor;

            linkLabelReports.LinkColor = this.colors.LinkColor;

            // Second pass: the color a link shows once it is marked visited.
            linkLabelActions.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelControlExplorer.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelWorkItems.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelTypeCatalog.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelTraceListener.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelEventTopics.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelPresentations.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelResources.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelServices.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelMessages.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelDataelements.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelEnvironment.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelPlugIns.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelSettings.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelConfContexts.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelTokenProviders.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelValidation.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelPerformance.VisitedLinkColor = this.colors.VisitedLinkColor;

            linkLabelIAM.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelAvailableLocks.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelWorkItemLocks.VisitedLinkColor = colors.VisitedLinkColor;
            linkLabelContextLocks.VisitedLinkColor = colors.VisitedLinkColor;
            linkLabelDerivatLocks.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabel1.VisitedLinkColor = this.colors.VisitedLinkColor;
            linkLabelUnlockAccessLocks.VisitedLinkColor = this.colors.VisitedLinkColor;

            linkLabelPlugInLoader.VisitedLinkColor = this.colors.VisitedLinkColor;

            linkLabelQueryStatus.VisitedLinkColor = this.colors.VisitedLinkColor;

            linkLabelIntegrationContext.VisitedLinkColor = this.colors.VisitedLinkColor;

            linkLabelDumpTrace.VisitedLinkColor = this.colors.VisitedLinkColor;

            linkLabelTraceViewer.VisitedLinkColor = this.colors.VisitedLinkColor;

            linkLabelWmiInformation.VisitedLinkColor = this.colors.VisitedLinkColor;

            linkLabelReports.VisitedLinkColor = this.colors.VisitedLinkColor;

            // Third pass: the color a link shows while it is being clicked.
            linkLabelActions.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelControlExplorer.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelWorkItems.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelTypeCatalog.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelTraceListener.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelEventTopics.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelPresentations.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelResources.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelServices.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelMessages.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelDataelements.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelEnvironment.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelPlugIns.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelSettings.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelConfContexts.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelTokenProviders.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelValidation.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelPerformance.ActiveLinkColor = this.colors.ActiveLinkColor;

            linkLabelIAM.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelAvailableLocks.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelWorkItemLocks.ActiveLinkColor = colors.ActiveLinkColor;
            linkLabelContextLocks.ActiveLinkColor = colors.ActiveLinkColor;
            linkLabelDerivatLocks.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabel1.ActiveLinkColor = this.colors.ActiveLinkColor;
            linkLabelUnlockAccessLocks.ActiveLinkColor = this.colors.ActiveLinkColor;

            linkLabelPlugInLoader.ActiveLinkColor = this.colors.ActiveLinkColor;

            linkLabelQueryStatus.ActiveLinkColor = this.colors.ActiveLinkColor;

            linkLabelIntegrationContext.ActiveLinkColor = this.colors.ActiveLinkColor;

            linkLabelDumpTrace.ActiveLinkColor = this.colors.ActiveLinkColor;

            linkLabelTraceViewer.ActiveLinkColor = this.colors.ActiveLinkColor;

            linkLabelWmiInformation.ActiveLinkColor = this.colors.ActiveLinkColor;

            linkLabelReports.ActiveLinkColor = this.colors.ActiveLinkColor;
        }

        /// <summary>
        /// The value is stored on the DiagnosticsCockpitWorkItem type, not on this view. It
        /// therefore outlives this view, and the next view reads it in its constructor.
        /// </summary>
        void CheckBoxRuntimeObjectExplorerCheckedChanged(object sender, EventArgs e)
        {
            DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer = checkBoxRuntimeObjectExplorer.Checked;
        }

        /// <summary>
        /// Each link handler ignores its sender and event arguments and makes one call with no
        /// arguments. How and where the view opens is decided by the work item.
        /// </summary>
        private void LinkLabelTraceListenerLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunTraceListenerWorkItem();
        }

        private void LinkLabelPresentationsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunPresentationsWorkItem();
        }

        private void LinkLabelResourcesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunResourcesWorkItem();
        }

        private void LinkLabelActionsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunActionsWorkItem();
        }

        private void LinkLabelWorkItemsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunWorkItemsWorkItem();
        }

        /// <summary>
        /// Started by the "PlugInLoader" link.
        /// </summary>
        private void LinkLabelPlugInLoaderLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunPlugInLoaderWorkItem();
        }

        private void LinkLabelIamLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunIamWorkItem();
        }

        /// <summary>
        /// Wired to linkLabel1, whose text is "Access Locks".
        /// </summary>
        private void LinkLabelAccessLocksLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunAccessLocksWorkItem();
        }

        /// <summary>
        /// Started by the "Unlock Access Locks" link.
        /// </summary>
        private void LinkLabelUnlockAccessLocksLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunUnlockAccessLocksWorkItem();
        }

        /// <summary>
        /// The "Available Locks" panel uses the picture box named pictureBoxAccessLocks. The work
        /// item method called here is still the one for available locks.
        /// </summary>
        private void LinkLabelAvailableLocksLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunAvailableLocksWorkItem();
        }

        private void LinkLabelWorkItemLocksLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunWorkItemLocksWorkItem();
        }

        private void LinkLabelContextLocksLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunContextLocksWorkItem();
        }

        private void LinkLabelSettingsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunSettingsWorkItem();
        }

        /// <summary>
        /// The link text reads "TypeCatalog &amp; PlugIns". The designer doubles the ampersand so
        /// that it shows as a literal character.
        /// </summary>
        private void LinkLabelTypeCatalogLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunTypeCatalogWorkItem();
        }

        /// <summary>
        /// The link text reads "PlugIns &amp; Assemblies". This link is separate from the
        /// TypeCatalog link and the PlugInLoader link.
        /// </summary>
        private void LinkLabelPlugInsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunPlugInsWorkItem();
        }

        private void LinkLabelEventTopicsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunEventTopicsWorkItem();
        }

        private void LinkLabelPerformanceLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunPerformanceWorkItem();
        }

        private void LinkLabelEnvironmentLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunEnvironmentWorkItem();
        }

        private void LinkLabelControlExplorerLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunControlExplorerWorkItem();
        }

        private void LinkLabelDataelementsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunDataelementsWorkItem();
        }

        private void LinkLabelDerivatLocksLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunDerivatLocksWorkItem();
        }

        /// <summary>
        /// The "Token-Providers" link calls RunTokenProviderWorkItem, which is singular, unlike the
        /// label.
        /// </summary>
        private void LinkLabelTokenProvidersLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunTokenProviderWorkItem();
        }

        /// <summary>
        /// The "Configuration Contexts" link calls RunConfigContextWorkItem.
        /// </summary>
        private void LinkLabelConfContextsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunConfigContextWorkItem();
        }

        private void LinkLabelMessagesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunMessagesWorkItem();
        }

        /// <summary>
        /// The "Validations" link calls RunValidationWorkItem.
        /// </summary>
        private void LinkLabelValidationLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunValidationWorkItem();
        }

        private void LinkLabelServicesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunServicesWorkItem();
        }

        /// <summary>
        /// Started by the "Integration Context" link.
        /// </summary>
        private void LinkLabelIntegrationContextLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunIntegrationContextWorkItem();
        }

        /// <summary>
        /// Started by the "WMI Information" link.
        /// </summary>
        private void LinkLabelWmiInformationLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunWmiInformationWorkItem();
        }

        /// <summary>
        /// This is the only handler that does not use the diagnostics work item, so it still works
        /// when the cast in the constructor gave null. Its panel has no picture box.
        /// </summary>
        private void LinkLabelQueryStatusLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            actionManager.QueryStatus();
        }

        /// <summary>
        /// Unlike the other handlers, this calls DumpTrace rather than a Run…WorkItem method.
        /// </summary>
        private void LinkLabelDumpTraceLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.DumpTrace();
        }

        /// <summary>
        /// Calls RunTraceViewer, which likewise does not follow the Run…WorkItem naming.
        /// </summary>
        private void LinkLabelTraceViewerLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunTraceViewer();
        }

        /// <summary>
        /// The designer gives the Reports panel TabIndex 30, so it comes after the DumpTrace and
        /// TraceViewer panels in tab order even though it comes before them in the flow.
        /// </summary>
        private void LinkLabelReportsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagnoseCockpitWorkItem.RunReportsWorkItem();
        }

        /// <summary>
        /// Returns the deck placed first in the flow panel, at the top above all links. The
        /// designer sets its WorkItem and WorkspaceManager to null, and nothing in this class
        /// assigns them. Code elsewhere in the assembly reaches the deck only through this
        /// property.
        /// </summary>
        internal Torderel.Framework.Windows.Forms.DeckWorkspace SearchDeckWorkspace
        {
            get { return deckWorkspaceSearch; }
        }
    }
}
