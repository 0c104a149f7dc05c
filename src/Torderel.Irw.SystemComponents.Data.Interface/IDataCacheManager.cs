using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Interface for datacaching objects.
	/// </summary>
	public interface IDataCacheManager
	{
		/// <summary>
		/// Clears, that is removes all datacache objects.
		/// </summary>
		void Clear();

		/// <summary>
		/// Removes  the datacache object with the specified name from cache.
		/// </summary>
		void Remove(string cacheName);

		/// <summary>
		/// Checks whether the datacache performs caching for the specified cache name.
		/// </summary>
		bool Contains(string cacheName);

		/// <summary>
		/// Returns the datacache object for the specified database info and the specified cache name. If the object is not found, a new one is created and registered in a hash table for further requests.
		/// </summary>
		/// <param name="dbInfo">Database info.</param>
		/// <param name="cacheName">Unique cache name that identifies the cache object.</param>
		/// <returns>Data cache object, never null.</returns>
		IDataCache GetCache(DatabaseInfo dbInfo, string cacheName);

		/// <summary>
		/// Gets the specified datacache by name.
		/// </summary>
		/// <param name="cacheName">Unique name of the datacache.</param>
		/// <param name="dataCache">Output parameter for the requested datacache.</param>
		/// <returns>True, if the datacache was found. Otherwise false and <paramref name="dataCache"/> is null.</returns>
		bool TryGetCache(string cacheName, out IDataCache dataCache);
	}
}
