using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Kernel.MappedObjects;

using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Interface for the data cache.
	/// </summary>
	public interface IDataCache
	{
		/// <summary>
		/// Clears the data cache. This removes all data objects.
		/// </summary>
		void Clear();

		/// <summary>
		/// Gets or sets the temporal data version of the cached data.
		/// </summary>
		TemporalDataVersion TemporalDataVersion { get; set; }

		/// <summary>
		/// Adds the list to the cache.
		/// </summary>
		void Add(IExtendedMappedDataObjectList list);

		/// <summary>
		/// Adds a complete set of data objects to the cache.
		/// </summary>
		void Add(ExtendedDataObjectSet dos);

		/// <summary>
		/// Adds the lists to the cache.
		/// </summary>
		void Add(IEnumerable<IExtendedMappedDataObjectList> lists);

		/// <summary>
		/// Returns the list for the specified type name. If the list does not exists, a new one is created and returned.
		/// </summary>
		/// <returns>Never null.</returns>
		IExtendedMappedDataObjectList GetMappedDataObjectList(string typeName);

		/// <summary>
		/// Returns a typed list for the specified type name. If the list does not exists, a new one is created and returned.
		/// </summary>
		/// <returns>Never null.</returns>
		T GetMappedDataObjectList<T>() where T : IExtendedMappedDataObjectList;
	}
}
