/*
 * Offers grid list browsers a single point of access to environment services: product name and
 * version, resource strings, presentations, Excel export, use-case and data locks, messages and
 * settings. Most members simply forward to an injected service. Exporters and sheet lists are
 * passed around as plain objects and are type-checked here, so a wrong type makes an export return
 * quietly. VerifyNukoLock alone has its own logic, combining a principal extension and a role
 * query into a lock answer.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    using System;
    using System.Collections.Generic;

    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.Messages;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.ResourceDataModel;
    using Torderel.Framework.SettingsModel;
    using Torderel.Framework.ServiceModel;

    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.Windows.Forms.ViewBinding;
    using Torderel.Irw.SystemComponents.Goal.Interface;

    [Service(typeof(IGridListBrowserEnvironment))]
    public class GridListBrowserEnvironment : IGridListBrowserEnvironment
    {
        private readonly ISpecificEnvironmentService environmentService;
        private readonly IExtendedGridExportService exportService;
        private readonly IExtendedPresentationManager presentationManager;
        private readonly IResourceDataManager resourceDataManager;
        private readonly IUseCaseLockingManager useCaseLockingManager;
        private readonly IMessageManager messageManager;
        private readonly ISettingsManager settingsManager;
        private readonly IExtendedSecurityManager extendedSecurityManager;

        [InjectionConstructor]
        public GridListBrowserEnvironment(
            [ServiceDependency] ISpecificEnvironmentService environmentService,
            [ServiceDependency] IResourceDataManager resourceDataManager,
            [ServiceDependency] IExtendedGridExportService exportService,
            [ServiceDependency] IExtendedPresentationManager presentationManager,
            [ServiceDependency] IUseCaseLockingManager useCaseLockingManager,
            [ServiceDependency] IMessageManager messageManager,
            [ServiceDependency] ISettingsManager settingsManager,
            [ServiceDependency] IExtendedSecurityManager extendedSecurityManager)
         {
            this.environmentService = environmentService;
            this.resourceDataManager = resourceDataManager;
            this.exportService = exportService;
            this.presentationManager = presentationManager;
            this.useCaseLockingManager = useCaseLockingManager;
            this.messageManager = messageManager;
            this.settingsManager = settingsManager;
            this.extendedSecurityManager = extendedSecurityManager;
        }

        #region Implementation of IGridListBrowserEnvironment

        public string GetProductName()
        {
            return this.environmentService.GetProductNameDerivat();
        }
        public string GetProductVersion()
        {
            return this.environmentService.GetProductVersionDerivat();
        }

        public string GetResource(string id, string resourceDataHandlerKey)
        {
            return this.resourceDataManager.Get<string>(id, resourceDataHandlerKey);
        }
        public Torderel.Framework.PresentationModel.IPresentation GetPresentation(string presentationKey, string resourceDataHandlerKey, Framework.PresentationModel.UIWorkItem workItem)
        {
            return this.presentationManager.GetPresentation(presentationKey, resourceDataHandlerKey, workItem);
        }

        /// <summary>
        /// Callers hold the returned exporter as an object and pass it back into CanExportToExcel
        /// and ExportToExcel.
        /// </summary>
        public Object CreateGridExporter()
        {
            return this.exportService.CreateExporter();
        }
        public Boolean CanExportToExcel(Object gridExporter)
        {
            // Null, or any object that is not an IExtendedGridExporter, gives false.
            IExtendedGridExporter exporter = gridExporter as IExtendedGridExporter;
            return exporter != null && exporter.CanExport();
        }
        public void ExportToExcel(Object gridExporter, ExtendedGrid extendedGrid, string fileName, Boolean silentExport)
        {
            IExtendedGridExporter exporter = gridExporter as IExtendedGridExporter;
            // The type check makes a wrong or null exporter a no-op instead of an exception.
            if (exporter == null)
            {
                return;
            }

            exporter.Export(extendedGrid, fileName, silentExport);
        }
        public void ExportToExcel(Object gridExporter, Object sheetInfos, string fileName, Boolean silentExport)
        {
            IExtendedGridExporter exporter = gridExporter as IExtendedGridExporter;
            if (exporter == null)
            {
                return;
            }

            // The object must implement IEnumerable<SheetInfo>, which a SheetInfo array or list
            // does. Any other object returns without exporting.
            IEnumerable<SheetInfo> information = sheetInfos as IEnumerable<SheetInfo>;
            if (information == null)
            {
                return;
            }

            exporter.Export(information, fileName, silentExport);
        }

        public bool VerifyLock(string actionKey, Torderel.Irw.Kernel.Context context)
        {
            return this.useCaseLockingManager.VerifyLock(actionKey, context);
        }

        public bool VerifyLock(
            string actionKey,
            Torderel.Irw.Kernel.Context context,
            Torderel.Framework.ActionModel.CommandStatusQueryResult actionStatus)
        {
            // The name VerfiyLock is used exactly as the locking manager declares it.
            return this.useCaseLockingManager.VerfiyLock(actionKey, context, actionStatus);
        }

        public bool VerifyNukoLock(string nukoId, Torderel.Irw.Kernel.Context context)
        {
           // result means "not locked". The method returns its negation, so true means locked, and
           // false means unlocked or that no identifier was given.
           bool result = true;
           string componentId = this.environmentService.GetComponentIdDerivat();
           // The principal is extended with the component id at static scope before any query,
           // even when nukoId is empty.
           this.extendedSecurityManager.SecurityManager.ExtendPrincipal(
                       componentId,
                       string.Empty,
                       string.Empty,
                       Torderel.Framework.Security.AuthorizationEntryScope.Static);

           // The descriptor pairs the literal "0000" with the context's consult and client.
           // Context must not be null, because it is dereferenced here.
           Torderel.Framework.Security.DataObjectLocking.ConsultantClientDescriptor callingConsultantClientDescriptor =
                        new Torderel.Framework.Security.DataObjectLocking.ConsultantClientDescriptor(
                        "0000", context.Consult, context.Client);

            // A null or empty nukoId skips the role query, so the method returns false.
            if (!string.IsNullOrEmpty(nukoId))
            {
                Torderel.Irw.Kernel.Security.ContextDescriptor contextDescriptor =
                            new Torderel.Irw.Kernel.Security.ContextDescriptor(
                            nukoId, context);

                // IsInRole returning true counts as a collision, which marks the data as locked.
                bool collision = this.extendedSecurityManager.IsInRole(callingConsultantClientDescriptor, contextDescriptor, componentId);
                if (collision == true)
                {
                    // Status locked!
                    result = false;
                }
            }

            return !result;
        }

        public MessageResult ShowMessage(string messageIdentification)
        {
            return this.messageManager.Show<MessageResult>(messageIdentification);
        }

        public void WriteSettings(string settingsContextKey, ISettings settings, string settingsKey)
        {
            this.settingsManager.WriteSettings(settingsContextKey, settings, settingsKey);
        }
        #endregion
    }
}
