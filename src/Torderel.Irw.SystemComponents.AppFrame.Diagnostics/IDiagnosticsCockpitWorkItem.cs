/*
 * Declares the actions of a diagnostics cockpit: one trace dump and a set of Run methods, each
 * opening a separate diagnostic view. Every member is parameterless and returns nothing, so an
 * implementer gathers whatever context it needs itself and reports nothing back. A caller can
 * invoke them in any order.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	internal interface IDiagnosticsCockpitWorkItem
	{
        void DumpTrace();
        void RunTraceViewer();
        void RunTraceListenerWorkItem();
		void RunActionsWorkItem();
		void RunPresentationsWorkItem();
		void RunResourcesWorkItem();
        void RunWorkItemsWorkItem();
        void RunPlugInLoaderWorkItem();
        void RunIamWorkItem();
        /// <summary>
        /// The lock views are grouped here, with unlocking kept separate from viewing.
        /// </summary>
        void RunAccessLocksWorkItem();
        void RunUnlockAccessLocksWorkItem();
        void RunAvailableLocksWorkItem();
        void RunWorkItemLocksWorkItem();
        void RunContextLocksWorkItem();
        void RunDerivatLocksWorkItem();        
        void RunSettingsWorkItem();
        void RunTypeCatalogWorkItem();
        void RunPlugInsWorkItem();
        void RunEventTopicsWorkItem();
        void RunPerformanceWorkItem();
        void RunEnvironmentWorkItem();
        void RunControlExplorerWorkItem();
        void RunDataelementsWorkItem();
        void RunTokenProviderWorkItem();
        void RunConfigContextWorkItem();
        void RunMessagesWorkItem();
        void RunValidationWorkItem();
        void RunServicesWorkItem();
        void RunIntegrationContextWorkItem();
        void RunWmiInformationWorkItem();
        void RunReportsWorkItem();
	}
}
