/*
 * Groups the cache, statement-building and timeout-cancel setups into one sealed configuration
 * object, which is marked ConfigurationSerializable for its own type.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.ConfigurationModel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	[Serializable, XmlSerializerAssembly,
	ConfigurationSerializable(typeof(DataAccessServiceSetup))]
	public sealed class DataAccessServiceSetup
	{
		/// <summary>
		/// Each setup field starts as a fresh default instance, so a configuration that lacks that
		/// element still gives usable defaults instead of null.
		/// </summary>
		DataAccessCacheSetup cacheSetup = new DataAccessCacheSetup();
		public DataAccessCacheSetup DataAccessCacheSetup { get { return cacheSetup; } set { cacheSetup = value; } }

		StatementBuildingSetup stmtSetup = new StatementBuildingSetup();
		public StatementBuildingSetup StatementBuildingSetup { get { return stmtSetup; } set { stmtSetup = value; } }

		TimeoutCancelManagerSetup timeoutSetup = new TimeoutCancelManagerSetup();
		public TimeoutCancelManagerSetup TimeoutCancelManagerSetup { get { return timeoutSetup; } set { timeoutSetup = value; } }
	}


}
