/*
 * Answers whether a component is licensed, exposed as ILicenseManagerService. The injected
 * environment service supplies version and product details that are copied into the result. The
 * license manager is fetched from the work item's services on the first test and reused
 * afterwards. The check itself goes through the manager's run license provider.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System.Windows.Forms;
    
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Licensing;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    [Torderel.Framework.PlugInModel.Service(typeof(ILicenseManagerService), AddOnDemand = true)]
    public class LicenseManagerService : ServiceBase, ILicenseManagerService
    {
        private readonly ISpecificEnvironmentService environmentService;

        [InjectionConstructor]
        public LicenseManagerService([ServiceDependency]
                ISpecificEnvironmentService environmentService,
            [ServiceDependency] WorkItem workItem)
        {
            Guard.ArgumentNotNull(environmentService, "environmentService");
            Guard.ArgumentNotNull(workItem, "workItem");
            this.environmentService = environmentService;
            this.workItem = workItem;
        }

        private ILicenseManager licenseManagerFld = null;
        private readonly WorkItem workItem;

        public LicenseTestResult LicenseTest(string componentId)
        {
            Tracer.Information(TraceCategories.Default, "LicenseManagerService: LicenseTest");
            LicenseTestResult res = new LicenseTestResult();
            res.Result = false;
            res.ComponentId = componentId;
            // The environment service is cast to IBasisEnvironmentService for each lookup; if the
            // injected object does not implement it, the cast throws InvalidCastException before
            // any license check.
            res.MainVersion = ((IBasisEnvironmentService)environmentService).GetMainVersion(componentId);
            res.ProductInfoVersion = ((IBasisEnvironmentService)environmentService).GetProductVersion(componentId);
            res.ProductInfoName = ((IBasisEnvironmentService)environmentService).GetProductName(componentId);

            // Fetched lazily on the first call and kept in the field, so every later test reuses
            // the same manager.
            if (licenseManagerFld == null )
            {
                licenseManagerFld = workItem.Services.Get<ILicenseManager>();
            }
            
            // The feature key is built from the component id with an empty string as its second
            // argument.
            FeatureKey feat = new FeatureKey(res.ComponentId, "");
            IRunLicenseProvider licenseProvider = licenseManagerFld.GetRunLicenseProvider();
            CheckExistenceState existSt = licenseProvider.CheckExistence(feat);
            // Result is true only when LicenseExists has the value true; in every other case it
            // stays false, with or without an error message.
            if (existSt.LicenseExists.HasValue && existSt.LicenseExists.Value)
            {
                res.Result = true;
            }
            else if (!string.IsNullOrEmpty(existSt.ErrorInfo.Message))
            {
                res.Result = false;
            }
            return res;
        }
    }
}
