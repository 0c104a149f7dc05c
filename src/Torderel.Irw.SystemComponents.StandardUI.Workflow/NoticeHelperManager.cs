/*
 * Registered as the INoticeHelperManager service, it reports whether at least one of three
 * components is installed, querying the environment service on the first call and caching the
 * three results in fields for later calls.
 */
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;


namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    [Service(typeof(INoticeHelperManager))]
    public sealed class NoticeHelperManager : INoticeHelperManager
    {
        private bool dokOrgInstalled;
        private bool dmsOldInstalled;
        private bool dmsProInstalled;
        /// <summary>
        /// Set after the first lookup, so later calls return the cached result and never refresh it
        /// within an instance.
        /// </summary>
        private bool dokOrgOrDmsInstalledAlreadyChecked;

        private readonly WorkItem workItem;


        [InjectionConstructor]
        public NoticeHelperManager([ServiceDependency] WorkItem wi)
        {
            workItem = wi;
        }

        public bool CheckDokOrgOrDmsInstalled()
        {
            if (!dokOrgOrDmsInstalledAlreadyChecked)
            {
                // Resolved from the injected work item's services, and only on the first call.
                var envService = workItem.Services.Get<ISpecificEnvironmentService>();
                dokOrgInstalled = envService.IsComponentInstalled("K0005100");
                dmsOldInstalled = envService.IsComponentInstalled("K0000150");
                dmsProInstalled = envService.IsComponentInstalled("K0005201");

                dokOrgOrDmsInstalledAlreadyChecked = true;
            }

            return (dokOrgInstalled || dmsOldInstalled || dmsProInstalled);
        }
    }
}
