/*
 * Provides a service that maps a database path and user to a connection held by the connection
 * manager, and uses that connection's database manager to test, detach or delete databases.
 * GetTorderelConnection looks up a connection by a key built from namespace, user and combined
 * path, and creates and registers one when the lookup fails. The detach and delete operations
 * first clear every SqlClient pool in the process. They then report success in a bool result
 * container that stays false on an exception, which is traced rather than thrown. ExecuteDimitra
 * configures the Dimitra dependency and runs it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Globalization;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.Kernel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Data;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Validation;



namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	[Service(typeof(IDbManager), AddOnDemand = true)]
	public class DbManager : ServiceBase, IDbManager
	{


		/// <summary>
		/// Dependencies are injected by the service framework; ValidationManager is used only to
		/// build result containers, while ConnectionManager owns connection registration.
		/// </summary>
		[ServiceDependency(Type = typeof (IValidationManager))]
		public IValidationManager ValidationManager { get; set; }
		[ServiceDependency(Type = typeof(ISqlAdmin))]
		public ISqlAdmin SqlAdmin { get; set; }
		[ServiceDependency(Type = typeof(IConnectionManager))]
		public IConnectionManager ConnectionManager { get; set; }
		[ServiceDependency(Type = typeof(IDimitra))]
		public IDimitra Dimitra { get; set; }

		/// <summary>
		/// Builds the lookup key as namespace#user#path with invariant formatting. For user u1 and
		/// path C:\Data\Db1 it yields Torderel.Irw.SystemComponents.Data.DataAccess#u1#C:\Data\Db1,
		/// so two DatabaseInfo values with equal user and combined path map to one connection.
		/// </summary>
		private static string GetTorderelConnectionKey(string dbPathName, string dbUser)
		{
			return String.Format(CultureInfo.InvariantCulture, "{0}#{1}#{2}",
				typeof(DbManager).Namespace, dbUser, dbPathName);
		}
		public string GetTorderelConnectionKey(DatabaseInfo dbInfo)
		{
			Guard.ArgumentNotNull(dbInfo, "dbInfo");

			// Must combine the path the same way as GetTorderelConnection so both produce the same
			// key for one database.
			string dbPathName = Path.Combine(dbInfo.Datapath, dbInfo.DatabaseName);

			return GetTorderelConnectionKey(dbPathName, dbInfo.DatabaseUser);
		}

		/// <summary>
		/// Registers a new connection under the computed key and returns it; the DatabaseInfoFlag
		/// bits only switch off the version and lock checks, which are on by default.
		/// </summary>
		private ITorderelSqlConnection AddNewTorderelConnection(
			string dbPathName, string dbUser, DatabaseInfoFlag dbFlags)
		{
			

			ITorderelSqlConnection dsConn = null;
			string connKey = GetTorderelConnectionKey(dbPathName, dbUser);
			using (TraceScope ts = new TraceScope(DataAccessOPCodes.DbManager.AddNewConnection,
				dbPathName + ' ' + dbUser))
			{

				bool checkDBVersion = !dbFlags.HasFlag(DatabaseInfoFlag.DontCheckDBVersionOnConnection);
				bool checkDBLock = !dbFlags.HasFlag(DatabaseInfoFlag.DontCheckDBLocksOnConnection);

				// The state bits record in the trace which connection-time checks were requested.
				if (checkDBVersion)
				{
					ts.SetStateBitOn(0);
				}

				if (checkDBLock)
				{
					ts.SetStateBitOn(2);
				}

				try
				{
					var config = new ConnectionConfiguration
					{
						Key = connKey,
						DatabaseIsDefinedBy = DatabaseDefinition.Direct,
						DatabasePathName = dbPathName,
						DatabaseUserName = dbUser,
						CheckDatabaseForDatabaseCheck = checkDBVersion,
						CheckForDatabaseLock = checkDBLock,
						ConApiVersion = 2
					};

					dsConn = ConnectionManager.AddAndGetConnection<ITorderelSqlConnection>(config);

					ts.SetText(config.Key);
					TraceEvent.Assert(null != dsConn, "TorderelConnection is null");
					ts.Done();
				}
				catch (TorderelSqlConnectionException sqlE)
				{
					ts.Error(sqlE);
					// Removing the key drops any entry registered under it, so a later
					// GetTorderelConnection attempts a fresh add; the exception is then rethrown
					// with its original stack.
					ConnectionManager.Remove(connKey);
					throw;

				}
								
    			}

            return dsConn;
        }

		/// <summary>
		/// Looks up by key first and creates the connection on first use; exceptions from
		/// AddNewTorderelConnection propagate to the caller.
		/// </summary>
		public ITorderelSqlConnection GetTorderelConnection(DatabaseInfo dbInfo)
		{
			Guard.ArgumentNotNull(dbInfo, "dbInfo");

			ITorderelSqlConnection dsConn = null;
			string dbPathName = Path.Combine(dbInfo.Datapath, dbInfo.DatabaseName);
			string connKey = GetTorderelConnectionKey(dbPathName, dbInfo.DatabaseUser);
			using (TraceScope ts = new TraceScope(DataAccessOPCodes.DbManager.GetConnection, dbPathName + ' ' + dbInfo.DatabaseUser))
			{

				// A ConnectionManagementException from Get is taken to mean nothing is registered
				// under the key, which triggers the add.
				try
				{
					dsConn = ConnectionManager.Get(connKey) as ITorderelSqlConnection;
				}
				catch(ConnectionManagementException)
				{
					dsConn = AddNewTorderelConnection(dbPathName, dbInfo.DatabaseUser, dbInfo.DatabaseFlags);
				}

				// Null here means either the registered object is not an ITorderelSqlConnection
				// (the as cast) or the add returned null; both cases are reported as a
				// ConnectionIrwException.
				if (null == dsConn)
				{
					throw TraceEvent.TraceException(new ConnectionIrwException(DataAccess_Resource.ExcptMsg_CantDetermineConnString, true));
				}
				ts.Done();
			}

			// These asserts expect a handed-out connection to be idle, meaning not open, broken,
			// executing or fetching.
			TraceEvent.Assert(dsConn.Connection.State != ConnectionState.Open, "TorderelConnection is open");
			TraceEvent.Assert(dsConn.Connection.State != ConnectionState.Broken, "TorderelConnection is broken");
			TraceEvent.Assert(dsConn.Connection.State != ConnectionState.Executing, "TorderelConnection is executing");
			TraceEvent.Assert(dsConn.Connection.State != ConnectionState.Fetching, "TorderelConnection is fetching");

			return dsConn;
		}


		/// <summary>
		/// Any failure in GetTorderelConnection propagates from here; the public operations below
		/// catch it in their own try blocks.
		/// </summary>
		private IDatabaseManager GetDatabaseManager(DatabaseInfo dbInfo)
		{
			ITorderelSqlConnection dsConn = GetTorderelConnection(dbInfo);
			if(null != dsConn)
			{
				return dsConn.DatabaseManager;
			}
			return null;
		}


		/// <summary>
		/// Returns true only when the database manager reports SQL Server installed for the data
		/// path. A null manager or any exception leaves the value false, and the exception is
		/// recorded with ts.Error, not rethrown.
		/// </summary>
		public ServiceResultValueErrorContainerBase<bool> IsUsableDatapath(DatabaseInfo dbInfo)
		{
			Guard.ArgumentNotNull(dbInfo, "dbInfo");

			ServiceResultValueErrorContainerBase<bool> retContainer =
				new ServiceResultValueErrorContainerBase<bool>(ValidationManager, false);

			using (TraceScope ts = new TraceScope(DataAccessOPCodes.DbManager.IsUsableDataPath,
				dbInfo.Datapath + ' ' + dbInfo.DatabaseUser))
			{
				try
				{
					var dbMgr = GetDatabaseManager(dbInfo);
					if (null != dbMgr)
					{
						retContainer.Value = dbMgr.IsSqlServerInstalled(dbInfo.Datapath);
					}
					ts.SetText(retContainer.Value.ToString());
					ts.Done();
				}
				catch(Exception e)
				{
					ts.Error(e);
				}
			}

			return retContainer;
		}

		public ServiceResultValueErrorContainerBase<bool> DetachDatabases(
			DatabaseInfo dbInfo, bool closeConnections, bool withSubfolder)
		{
			// Detaches within the database's own data path.
			return DetachDatabases(dbInfo, dbInfo.Datapath, closeConnections, withSubfolder);
		}

		/// <summary>
		/// The pools are cleared outside the try, so an exception there propagates instead of
		/// turning into a false result.
		/// </summary>
		public ServiceResultValueErrorContainerBase<bool> DetachDatabases(
			DatabaseInfo dbInfo, string detachPath, bool closeConnections, bool withSubfolder)
		{
			Guard.ArgumentNotNull(dbInfo, "dbInfo");
			Guard.ArgumentNotNullOrEmptyString(detachPath, "detachPath");

			var retContainer = new ServiceResultValueErrorContainerBase<bool>(ValidationManager, false);

			using (TraceScope ts = new TraceScope(DataAccessOPCodes.DbManager.DetachDatabases,
				dbInfo.Datapath + ' ' + dbInfo.DatabaseUser))
			{
				// Pooled SqlClient connections of this process could otherwise keep the databases
				// in use during the detach.
				ClearConnectionPools(dbInfo);

				try
				{

					var dbMgr = GetDatabaseManager(dbInfo);
					// A missing detachPath is not an error: the value just stays false and the
					// trace scope is never marked done.
					if (null != dbMgr && Directory.Exists(detachPath))
					{
						dbMgr.DetachDatabasesInFolder(detachPath, closeConnections, withSubfolder);
						retContainer.Value = true;
						ts.Done();
					}
				}
				catch(Exception e)
				{
					ts.Error(e);
				}

			}

			return retContainer;

		}





		/// <summary>
		/// Follows the same pattern as DetachDatabases, but passes dbInfo.Datapath to the database
		/// manager without checking that the directory exists.
		/// </summary>
		public ServiceResultValueErrorContainerBase<bool> DetachDatabasesOnRemovableMedia(DatabaseInfo dbInfo)
		{
			Guard.ArgumentNotNull(dbInfo, "dbInfo");

			var retContainer = new ServiceResultValueErrorContainerBase<bool>(ValidationManager, false);

			using (TraceScope ts = new TraceScope(DataAccessOPCodes.DbManager.DetachDatabasesRemovable,
				dbInfo.Datapath + ' ' + dbInfo.DatabaseUser))
			{
				ClearConnectionPools(dbInfo);

				try
				{
					var dbMgr = GetDatabaseManager(dbInfo);
					if (null != dbMgr)
					{
						dbMgr.DetachDatabaseOnRemovableMedia(dbInfo.Datapath);
						retContainer.Value = true;
						ts.Done();
					}
				}
				catch(Exception e)
				{
					ts.Error(e);
				}
			}

			return retContainer;

		}






		/// <summary>
		/// Deletes within the database's own data path.
		/// </summary>
		public ServiceResultValueErrorContainerBase<bool> DeleteAllDBInPath(DatabaseInfo dbInfo, bool withSubfolder)
		{
			return DeleteAllDBInPath(dbInfo, dbInfo.Datapath, withSubfolder);
		}

		public ServiceResultValueErrorContainerBase<bool> DeleteAllDBInPath(DatabaseInfo dbInfo, string delPath, bool withSubfolder)
		{
			Guard.ArgumentNotNull(dbInfo, "dbInfo");
			Guard.ArgumentNotNullOrEmptyString(delPath, "delPath");

			var retContainer = new ServiceResultValueErrorContainerBase<bool>(ValidationManager, false);

			using (TraceScope ts = new TraceScope(DataAccessOPCodes.DbManager.DeleteAllDBInPath,
				dbInfo.Datapath + ' ' + dbInfo.DatabaseUser))
			{
				ClearConnectionPools(dbInfo);

				try
				{
					var dbMgr = GetDatabaseManager(dbInfo);
					if (null != dbMgr && Directory.Exists(delPath))
					{
						// The folder is removed only after every database was deleted, so files of
						// remaining databases stay on disk. With withSubfolder false,
						// Directory.Delete throws IOException on a non-empty folder, and the catch
						// turns that into a false result.
						var delRes = dbMgr.DeleteDatabasesInFolder(delPath, withSubfolder);
						if (null != delRes && delRes.HasDeletedAllDatabases)
						{
							// Delete file structure as well
							Directory.Delete(delPath, withSubfolder);

							retContainer.Value = true;
							ts.Done();
						}
					}
				}
				catch(Exception e)
				{
					ts.Error(e);
				}

			}

			return retContainer;

		}


		/// <summary>
		/// SqlConnection.ClearAllPools empties every SqlClient pool of the process, not just the
		/// one for dbInfo, which serves only as trace text; the result is always true.
		/// </summary>
		public ServiceResultValueErrorContainerBase<bool> ClearConnectionPools(DatabaseInfo dbInfo)
		{
			
			Guard.ArgumentNotNull(dbInfo, "dbInfo");
			using (TraceScope ts = new TraceScope(DataAccessOPCodes.DbManager.ClearConnectionPools,
				dbInfo.Datapath + ' ' + dbInfo.DatabaseUser))
			{
				
				// close Connection Pools
				SqlConnection.ClearAllPools();


				ts.Done();
			}


			return new ServiceResultValueErrorContainerBase<bool>(ValidationManager, true);
		}




		/// <summary>
		/// Every Dimitra property is assigned on each call, so values from an earlier call on the
		/// same dependency don't carry over.
		/// </summary>
		public ServiceResultValueErrorContainerBase<bool> ExecuteDimitra(
			string caption, string infoText, string componentId, string xmlPath, string xmlFile, string destPath)
		{
			var retContainer = new ServiceResultValueErrorContainerBase<bool>(ValidationManager, false);
			// The scope is created without using; the finally block disposes it, so it closes on
			// success and on failure alike.
			var ts = new TraceScope(DataAccessOPCodes.DbManager.ExecuteDimitra,
					String.Format(CultureInfo.InvariantCulture, "{0}\n{1}\n{2}", 
					componentId, Path.Combine(xmlPath, xmlFile), destPath));
			try
			{

				Dimitra.Caption = caption;
				Dimitra.InfoText = infoText;
				Dimitra.TorderelComponentId = componentId;
				Dimitra.CompareVersion = "0";
				Dimitra.UseVC9Runtime = true;
				Dimitra.DisableCancel = false;
				Dimitra.DatapathName = destPath;
				Dimitra.XmlFile = Path.Combine(xmlPath, xmlFile);




				// Only DimitraStatusNormal counts as success; the raw code goes into the trace's
				// integer value for diagnosing other results.
				DimitraErrorCode dimRes = Dimitra.Execute();

				retContainer.Value = DimitraErrorCode.DimitraStatusNormal == dimRes;
				ts.SetIntVal0((Int32)dimRes);
				ts.Done();

			}
			catch(Exception e)
			{
				// Exceptions are traced and swallowed, which leaves the value false.
				ts.Error(e);
			}
			finally
			{
				 ts.Dispose();
			}
	

			return retContainer;
		}


	}
}
