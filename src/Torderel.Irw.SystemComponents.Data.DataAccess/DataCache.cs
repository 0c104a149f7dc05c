using System.Collections.Generic;

using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;

using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Kernel.MappedObjects;

using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Framework.Validation;
using System.Threading;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// ExtendedMappedDataObjectSet implementation of the IDataCache interface. <see cref="IDataCache"/>.
    /// </summary>
    public class DataCache : IDataCache
    {
        #region Member

        /// <summary>
        /// Lock object
        /// </summary>
        private object lockObject = new object();
        
        /// <summary>
        /// temporal DataVersion
        /// </summary>
        private TemporalDataVersion temporalDataVersion = new TemporalDataVersion();

        /// <summary>
        /// Every list and the temporal version are guarded by lockObject. Clear swaps in a new set,
        /// so readers never see a half-cleared set.
        /// </summary>
        private ExtendedDataObjectSet dosCache;

        private IMetaDataSpecificService metadataService;

        #endregion

      #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCache"/> class.
        /// </summary>
        /// <param name="metadataService">The meta data service which will be used to create <see cref="IMetaDataSpecificService"/></param>
        public DataCache(IMetaDataSpecificService metadataService)
        {
            this.metadataService = metadataService;
			// The metadata service must not be null here, although GetMappedDataObjectList<T>
			// checks it for null.
			dosCache = new ExtendedDataObjectSet(this.metadataService.DataObjectsContext);
        }

        #endregion

        #region Properties

		/// <summary>
		/// Get/Sets the temporal data version of the stored data.
		/// </summary>
		public TemporalDataVersion TemporalDataVersion
		{
			get
			{
				lock (lockObject)
				{
					// Only the reference is read under the lock. Changes made to the returned
					// object itself are not guarded.
					return temporalDataVersion;
				}
			}
			set
			{
				lock (lockObject)
				{
					temporalDataVersion = value;
				}
			}
		}

		#endregion // Properties

		#region Methods

		/// <summary>
        /// Clears the cache.
        /// </summary>
        public void Clear()
        {
            // Resets the lists and the temporal version together, so a cleared cache never keeps
            // the old version.
            lock (this.lockObject)
            {
				dosCache = new ExtendedDataObjectSet(metadataService.DataObjectsContext);
				temporalDataVersion = new TemporalDataVersion();
            }
        }

        /// <summary>
        /// Adds an ExtendedMappedDataObjectList to the cache.
        /// </summary>
        /// <param name="list">The ExtendedMappedDataObjectList, which has to be cached.</param>
        public void Add(IExtendedMappedDataObjectList list)
        {
            // Null lists are ignored silently. What AddList does with a duplicate name is decided
            // by ExtendedDataObjectSet.
            if (list != null)
            {
                lock (this.lockObject)
                {
                    this.dosCache.AddList(list);
                }
            }
        }

        /// <summary>
        /// Adds a DataObjectSet to the cache.
        /// </summary>
        /// <param name="dos">The DataObjectSet, which has to be cached.</param>
        public void Add(ExtendedDataObjectSet dos)
        {
            // Every list must implement IExtendedMappedDataObjectList, otherwise the cast throws
            // InvalidCastException. Lists added before that point stay in the cache.
            foreach (IDataObjectList list in dos.DataObjectLists)
            {
                IExtendedMappedDataObjectList mappedList = (IExtendedMappedDataObjectList)list;
                this.Add(mappedList);
            }
        }

        /// <summary>
        /// Adds a list of ExtendedMappedDataObjects to the cache.
        /// </summary>
        public void Add(IEnumerable<IExtendedMappedDataObjectList> lists)
        {
            foreach (IExtendedMappedDataObjectList list in lists)
            {
                this.Add(list);
            }
        }



        /// <summary>
        /// Gets the mapped data object list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetMappedDataObjectList<T>() where T : IExtendedMappedDataObjectList
        {
            // The key is the table alias name from metadata, and the type name only when there is
            // no metadata service. Lists must be stored under that same name to be found.
            string listName = typeof(T).Name;
            if (this.metadataService != null)
            {
                listName = this.metadataService.Table<T>().AliasName;
            }
            // The direct cast throws when the stored list has a different type. A missing list
            // gives the default value.
            return (T)this.GetMappedDataObjectList(listName);
        }

        /// <summary>
        /// Gets the mapped data object list.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <returns>the mapped data object list</returns>
        public IExtendedMappedDataObjectList GetMappedDataObjectList(string typeName)
        {
            IExtendedMappedDataObjectList list = null;
            lock (this.lockObject)
            {
                // The as-cast yields null when the stored list is not an
                // IExtendedMappedDataObjectList.
                list = this.dosCache.DataObjectLists[typeName] as IExtendedMappedDataObjectList;
            }
            return list;
        }

        #endregion // Methods
    }
}
