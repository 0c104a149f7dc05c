/*
 * Gives business code one place to reach the services registered on a WorkItem. Each property
 * fetches its service from workItem.Services on first use and caches it in a private field. If the
 * lookup returns null, nothing is cached and the next access asks again. The type also chooses the
 * database-specific metadata service and builds the standard timeout cancel manager.
 */
using System;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Framework.Dataelements;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    internal class StandardServices
    {
        /// <summary>
        /// Set only by the constructor; every lazy property resolves its service from this
        /// WorkItem's Services collection.
        /// </summary>
        private readonly WorkItem workItem;

        public StandardServices(WorkItem workItem)
        {
            this.workItem = workItem;
        }

        private IExtendedSqlStatementService statementService;
        public IExtendedSqlStatementService StatementService
        {
            get
            {
                // Lazy lookup: the first non-null result is kept, so later registrations on the
                // WorkItem do not replace a service that is already cached.
                if (this.statementService == null)
                    this.statementService = this.workItem.Services.Get<IExtendedSqlStatementService>();
                return this.statementService;
            }
        }

        private IDataAccessService dataAccess;
        public IDataAccessService DataAccessService
        {
            get
            {
                if (this.dataAccess == null)
                    this.dataAccess = this.workItem.Services.Get<IDataAccessService>();
                return this.dataAccess;
            }
        }



        private IFilterContextService useOnlyInFilterContextServiceProperty;
        public IFilterContextService FilterContextService
        {
            get
            {
                if (this.useOnlyInFilterContextServiceProperty == null)
                    this.useOnlyInFilterContextServiceProperty = this.workItem.Services.Get<IFilterContextService>();
                return this.useOnlyInFilterContextServiceProperty;
            }
        }

        private IDataelementManager useOnlyInDeManagerProperty;
        public IDataelementManager DataelementManager
        {
            get
            {
                if (this.useOnlyInDeManagerProperty == null)
                    this.useOnlyInDeManagerProperty = this.workItem.Services.Get<IDataelementManager>();
                return this.useOnlyInDeManagerProperty;
            }
        }

        private Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedTypeCatalogService typeCatalog;
        /// <summary>
        /// just for internal use
        /// </summary>
        public IExtendedTypeCatalogService TypeCatalogService
        {
            get
            {
                if (this.typeCatalog == null)
                    this.typeCatalog = this.workItem.Services.Get<IExtendedTypeCatalogService>();
                return this.typeCatalog;
            }
        }

        private ISpecificImplementationManager useOnlyInSpecificImplementationManagerProperty;
        public ISpecificImplementationManager SpecificImplementationManager
        {
            get
            {
                if (this.useOnlyInSpecificImplementationManagerProperty == null)
                    this.useOnlyInSpecificImplementationManagerProperty = this.workItem.Services.Get<ISpecificImplementationManager>();
                return this.useOnlyInSpecificImplementationManagerProperty;
            }
        }

        public IMetaDataSpecificService MetadataSpecificService(IDatabaseInfo dbInfo)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            // The guard covers only this overload; the static overload reads dbInfo without
            // checking it.
            return MetadataSpecificService(dbInfo, this.SpecificImplementationManager);
        }

        public static IMetaDataSpecificService MetadataSpecificService(IDatabaseInfo dbInfo, ISpecificImplementationManager specificImplementationManager)
        {
            // The lookup key is the database's SpecificServiceComponentName together with the
            // IMetaDataSpecificService type; because of the "as" cast, an instance of any other
            // type returns null.
            return specificImplementationManager.GetInstance(new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService))) as IMetaDataSpecificService;
        }

        public WorkItem WorkItem
        {
            get { return this.workItem; }
        }

        public static Int32 VirtualReadingDefaultTimeOut
        { get { return TimeoutCancelManager.DefaultTimeout > 500000 ? TimeoutCancelManager.DefaultTimeout : 500000; } }

        /// <summary>
        /// Starts a new TimeoutCancelManager with VirtualReadingDefaultTimeOut, so it also gets the
        /// 500000 minimum.
        /// </summary>
        internal static ICancelManager CreateStandardCancelManager()
        { return Torderel.Irw.SystemComponents.Data.Interface.TimeoutCancelManager.StartNew(StandardServices.VirtualReadingDefaultTimeOut); }
    }



}
