/*
 * Registers three framework services from the injected WorkItem as specific implementations under
 * one shared identifier string, once per application domain. RegisterInstances fetches the
 * environment, metadata and data access services and the specific-implementation manager from the
 * WorkItem's services. It then registers each service under that identifier, paired with the
 * interface it is registered for. A static flag skips the registrations on later calls from any
 * instance.
 */
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Verwaltung für irwSpezifischen Instanzen.
    /// </summary>
    [Service(typeof(IIrwSpecificImplementationManager))]
    public class IrwSpecificImplementationManager : IIrwSpecificImplementationManager
    {
        #region static fields

        /// <summary>
        /// Static, so it is shared by every instance. Setting IsAlreadyRegistered to false lets the
        /// next RegisterInstances call register again.
        /// </summary>
        private static bool isAlreadyRegistered;
        
	    #endregion

        #region static properties

        /// <summary>
        /// Gets or sets a value indicating whether is already registered.
        /// </summary>
        public static bool IsAlreadyRegistered
        {
            get { return isAlreadyRegistered; }
            set { isAlreadyRegistered = value; }
        }

        #endregion

        #region class fields

        private WorkItem workItem;

        #endregion      

        #region class constructor

        /// <summary>
        /// Initialisiert eine neue Instanz der Klasse
        /// </summary>
        /// <param name="workItem">WorkItem</param>
        [InjectionConstructor]
        public IrwSpecificImplementationManager([ServiceDependency] WorkItem workItem)
        {
            // The container supplies the WorkItem through the injection constructor. It is the
            // only source of services for RegisterInstances.
            this.workItem = workItem;
        }

	    #endregion

        #region public methods

        /// <summary>
        /// Registriert die irwspezifischen Instanzen.
        /// </summary>
        public void RegisterInstances()
        {   
            // The services are fetched on every call, even when the flag then skips the
            // registrations.
            var specificImplementationManager = this.workItem.Services.Get<ISpecificImplementationManager>();
            var tmEnvironmentService = this.workItem.Services.Get<ITmEnvironmentService>();
            var tmMetaDataService = this.workItem.Services.Get<ITmMetaDataService>();
            var tmDataAccessService = this.workItem.Services.Get<ITmDataAccessService>();
         
            if (!IsAlreadyRegistered)
            {
                // Each registration is keyed by the identifier string together with an interface
                // type, so the three share the string but stay distinct.
                specificImplementationManager.RegisterInstance(new SpecificImplementationIdentifier("(RwT){CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340}", typeof(ISpecificEnvironmentService)), tmEnvironmentService);
                specificImplementationManager.RegisterInstance(new SpecificImplementationIdentifier("(RwT){CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340}", typeof(IMetaDataSpecificService)), tmMetaDataService);
                specificImplementationManager.RegisterInstance(new SpecificImplementationIdentifier("(RwT){CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340}", typeof(IDataAccessSpecificService)), tmDataAccessService);

                // Set only after all three registrations. If one of them throws, the flag stays
                // false and a later call tries all three again.
                IsAlreadyRegistered = true;
            }
        }
        #endregion
    }
}
