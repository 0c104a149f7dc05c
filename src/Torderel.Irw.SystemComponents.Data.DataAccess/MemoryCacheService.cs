/*
 * Builds one ServiceCache from configuration when the Setup property is assigned, and hands it out
 * through Cache. InitSetup first looks for a cache entry named after the entry assembly, then for
 * an entry named "Default", and finally creates a fixed cache if neither matches. Dispose releases
 * that cache.
 */
namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	using System;
	using System.Reflection;

	using Kernel;
	using Kernel.Business;
	using Interface;
	using Framework.PlugInModel;
	using Framework.ConfigurationModel;

	/// <summary>
	/// Implements a memory cache service.
	/// </summary>
	[Service(typeof(IMemoryCacheService))]
	public class MemoryCacheService : IMemoryCacheService, IDisposable
	{
		#region Fields

		private const string MemoryCacheName = "MemoryCacheService";

		private ServiceCache serviceCache;

		#endregion

		#region Properties

		/// <summary>
		/// Returns memory cache instance.
		/// </summary>
		public ServiceCache Cache
		{
			get { return serviceCache; }
		}

		private MemoryCacheServiceSetup setup;

		/// <summary>
		/// Specifies the configuration of a framework member throught type system reflection.
		/// </summary>
		[ConfigurationDependency(typeof(MemoryCacheServiceSetup), ConfigurationContextKey = "Torderel.IrwBasis.SystemComponents.Data.DataAccess", NotPresentBehavior = default(NotPresentBehavior))]
		public MemoryCacheServiceSetup Setup
		{
			get
			{
				return setup;
			}
			set
			{
				setup = value;

				// The setter is the only place the cache is built, so Cache stays null until Setup
				// has been assigned.
				InitSetup(value);
			}
		}

		#endregion

		#region Methods

		private void InitSetup(MemoryCacheServiceSetup memoryCacheServiceSetup)
		{
			var assembly = Assembly.GetEntryAssembly();
			if (assembly != null)
			{
				var processName = assembly.GetName().Name;

				CreateServiceCache(memoryCacheServiceSetup, processName);
			}

			// Reached when the entry assembly is null or no entry for its name qualified, so the
			// "Default" entry is tried next.
			if (serviceCache == null)
			{
				CreateServiceCache(memoryCacheServiceSetup, "Default");
			}

			if (serviceCache == null)
			{
				// Arguments follow the order used at 1143: a 50 MB memory limit, a 5 percent
				// physical memory limit and a two-minute polling interval. No sliding expiration
				// is set here.
				serviceCache = new ServiceCache(MemoryCacheName, 50, 5, "00:02:00");
			}
		}

		private void CreateServiceCache(MemoryCacheServiceSetup memoryCacheServiceSetup, string processName)
		{
			// The first qualifying entry wins. An entry whose command line is absent is skipped,
			// so a later entry for the same process can still apply.
			foreach (var memoryCacheSetup in memoryCacheServiceSetup.CacheSetups)
			{
				if (memoryCacheSetup.ProcessName == processName)
				{
					if (string.IsNullOrEmpty(memoryCacheSetup.CommandLine))
					{
						CreateServiceCache(memoryCacheSetup);
						break;
					}
					else
					{
						if (!CheckCommandLine(memoryCacheSetup.CommandLine))
						{
							continue;
						}

						CreateServiceCache(memoryCacheSetup);
						break;
					}
				}
			}
		}

		private bool CheckCommandLine(string commandLineArg)
		{
			var args = Environment.GetCommandLineArgs();
			foreach (var arg in args)
			{
				// This is a prefix match, so the setting "/mode" accepts the argument
				// "/mode=fast".
				if (arg.StartsWith(commandLineArg))
				{
					return true;
				}
			}

			return false;
		}

		private void CreateServiceCache(MemoryCacheSetup memoryCacheSetup)
		{
			serviceCache = new ServiceCache(MemoryCacheName, memoryCacheSetup.MemoryLimitMegabytes, memoryCacheSetup.PhysicalMemoryLimitPercentage, memoryCacheSetup.PollingInterval);
			serviceCache.SlidingExpiration = memoryCacheSetup.ItemSlidingExpiration;
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases all resources.
		/// </summary>
		public void Dispose()
		{
			if (serviceCache != null)
			{
				serviceCache.Dispose();
				// Clearing the field turns a second Dispose into a no-op.
				serviceCache = null;
			}
		}

		#endregion
	}
}
