/*
 * Runs a session that stored procedures keep per MdtId and WJ. A static factory prepares a closed,
 * non-MARS SQL connection, opens it and calls the enter procedure, and builds an instance only
 * when entry succeeds. The instance answers per-area Vkz queries from a cache or the database,
 * then leaves the session through Commit, Close or Dispose. Every stored procedure call, including
 * the static abort check, runs under one process-wide lock. Session values are mirrored into a
 * trace object registered for the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Common.Business;
using TraceCategories = Torderel.Irw.SystemComponents.Common.Business.TraceCategories;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
	/// <summary>
	/// The constructor is private, so instances come only from the factory. The expected order is
	/// enter, any number of GetVkz or GetVkzInsVersion calls, then one of Commit or Close; Dispose
	/// leaves the session if neither finished.
	/// </summary>
	public class BuchenSession : IBuchenSession, IDisposable, ITraceable
	{
		#region static references and factory method

		/// <summary>
		/// One lock for every stored procedure call in the process, so only one session call runs
		/// at a time across all instances.
		/// </summary>
		private static readonly object syncSql = new object();

		/// <summary>
		/// Checks the inputs, including a non-empty TransactionDescription, which becomes the trace
		/// description and the TransName parameter. Then takes a closed connection and passes it to
		/// the private overload, which opens it and enters the session.
		/// </summary>
		internal static IBuchenSession GetBuchenSession(Context context, bool enterForCleanup, ISqlDataAccessService sqlDataAccessService, IExtendedSecurityManager extendedSecurityManager)
		{
			Guard.ArgumentNotNull(context, "context");
			Guard.ArgumentNotNullOrEmptyString(context.TransactionDescription, "context.TransactionDescription");
			Guard.ArgumentNotNull(sqlDataAccessService, "sqlDataAccessService");
			Guard.ArgumentNotNull(extendedSecurityManager, "extendedSecurityManager");

			SqlConnection sqlConnection = GetSqlConnection(context.DatabaseInfo, sqlDataAccessService);
			// Null here means the database connection was not obtained; the other overload also
			// returns null when the session cannot be entered.
			return sqlConnection == null ? null : GetBuchenSession( context, enterForCleanup, sqlDataAccessService, extendedSecurityManager, sqlConnection );
		}

		/// <summary>
		/// Asks the abort-check procedure whether the session for the context's MdtId and WjBegin
		/// is marked as aborted. It uses its own connection from GetSqlConnection, which is
		/// disposed when the using block ends, so no instance is needed.
		/// </summary>
		internal static bool CheckAbort(Context context, ISqlDataAccessService sqlDataAccessService)
		{
			using (SqlConnection sqlConnection = GetSqlConnection(context.DatabaseInfo, sqlDataAccessService))
			{
				var isAborted = sqlDataAccessService.CreateParameter("isAborted", null, SqlDbType.Int, SqlDbType.BigInt, 4, ParameterDirection.Output);

				lock (syncSql)
				{
					// The lock spans the whole call, so an abort check waits for any enter, leave
					// or Vkz call running on another thread.
					int error = sqlDataAccessService.ExecuteStoredProcedure( sqlConnection, "[TORDEREL].[p_irw_BuchenSession_CheckAbort]",
						sqlDataAccessService.CreateParameter("MdtId", context.MdtId),
						sqlDataAccessService.CreateParameter("WJ", context.WjBegin),
						isAborted);

					// A failed procedure call counts as not aborted; only a zero error code with
					// output 1 reports an abort.
					return error == 0 && Convert.ToInt32(isAborted.Value) == 1;
				}
			}
		}

		#endregion

		#region data members

		/// <summary>
		/// Set once the leave call has returned during Close or Commit; it switches the session
		/// properties off and DelVersion on.
		/// </summary>
		private bool closed;
		/// <summary>
		/// Makes a second Dispose call, such as one after Commit, do nothing.
		/// </summary>
		private bool disposed;

		private SqlConnection connection;
		private ISqlDataAccessService sqlDataAccessService;

		private readonly int mdtId;
		private readonly int wjBeginn;
		/// <summary>
		/// insVersion and isNewSession come from the enter procedure; isNewSession stays an int and
		/// reads as true only when it is 1.
		/// </summary>
		private readonly int insVersion;
		private readonly int isNewSession;
		/// <summary>
		/// Filled by the leave procedure, so these two can't be readonly.
		/// </summary>
		private int delVersion;
		private int isLastInSession;
		/// <summary>
		/// Holds the two outputs of the Vkz procedure for one area.
		/// </summary>
		private struct VkzInfo { public int Vkz; public int VkzInsVersion; }
		/// <summary>
		/// Keyed by the area actually queried, after any substitution of 99.
		/// </summary>
		private Dictionary<int, VkzInfo> vkzInfoDictionary;
		/// <summary>
		/// Trace object obtained when the constructor registers the connection; its slots mirror
		/// the session fields.
		/// </summary>
		private readonly TraceObject self;

		#endregion

		#region constructors

		private BuchenSession(int mdtId, int wjBeginn, int insVersion, int isNewSession, ISqlDataAccessService sqlDataAccessService, SqlConnection connection, string description)
		{
			this.mdtId = mdtId;
			this.wjBeginn = wjBeginn;
			this.insVersion = insVersion;
			this.isNewSession = isNewSession;
			this.sqlDataAccessService = sqlDataAccessService;
			this.connection = connection;

			ITraceable traceable = ObjectRegistry.RegisterAs(connection, BuchenSessionOPCodes.Session, description);

			vkzInfoDictionary = new Dictionary<int, VkzInfo>();
			self = traceable.TraceObject;

			// Slots used: IntVal0 MdtId, IntVal1 WJ, IntVal2 InsVersion and state bit 1 for a new
			// session; LeaveBuchenSession later fills IntVal3 and bits 0 and 2.
			self.SetIntVal0(mdtId);
			self.SetIntVal1(wjBeginn);
			self.SetIntVal2(insVersion);
			self.SetStateBit(1, isNewSession == 1);

			// really is a begin ==> open
			self.Open();
		}

		#endregion

		#region inherited functionality

		/// <summary>
		/// Returns the service's connection without opening it, since the caller opens it. The
		/// closed check comes first because SqlConnection accepts a new ConnectionString only while
		/// closed.
		/// </summary>
		private static SqlConnection GetSqlConnection(IDatabaseInfo dbInfo, ISqlDataAccessService sqlDataAccessService)
		{
			SqlConnection sqlConnection = sqlDataAccessService.GetSqlConnection(dbInfo);
			// A session owns its connection from open to close, so a connection that is already
			// open is rejected.
			if (sqlConnection.State != ConnectionState.Closed)
				throw TraceEvent.TraceException(new InvalidOperationException("BuchenSession requires a closed connection"));

			var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(sqlConnection.ConnectionString);
			// MARS is switched off even if the assertion only traces, so the session always runs
			// on a non-MARS connection.
			TraceEvent.Assert(sqlConnectionStringBuilder.MultipleActiveResultSets == false, "MARS not supported in BuchenSession");
			sqlConnectionStringBuilder.MultipleActiveResultSets = false;
			sqlConnection.ConnectionString = sqlConnectionStringBuilder.ToString();

			return sqlConnection;
		}

		/// <summary>
		/// With disposing true, it first tries to leave the session as aborted when Close or Commit
		/// has not finished, and the error from that try is traced rather than thrown. Then it
		/// disposes and unregisters the connection and drops the references it holds.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (!closed)
					{
						CloseWithoutException();
					}

					if (connection != null)
					{
						connection.Dispose();
					}
					ObjectRegistry.UnRegister(connection);
					connection = null;
					sqlDataAccessService = null;
					vkzInfoDictionary.Clear();
					vkzInfoDictionary = null;
					self.Dispose();
				}

				disposed = true;
			}
		}

		/// <summary>
		/// Lets Dispose leave the session without throwing; the exception is logged as a warning
		/// and traced as an event.
		/// </summary>
		private void CloseWithoutException()
		{
			try { Close(); }
			catch (Exception ex)
			{
				Tracer.Warning(TraceCategories.Default, ex);
				TraceEvent.TraceException(ex);
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Resolves the name sent as nukouser: the identity's ShortIdentifier when the security
		/// manager returns one, else Environment.UserName; the username parameter always gets
		/// Environment.UserName. Returns null when entry is refused and rethrows any exception; in
		/// both cases the connection is disposed.
		/// </summary>
		private static IBuchenSession GetBuchenSession(Context context, bool enterForCleanup, ISqlDataAccessService sqlDataAccessService, IExtendedSecurityManager extendedSecurityManager, SqlConnection sqlConnection)
		{
			string userName = Environment.UserName;

			IIdentity identity = extendedSecurityManager.GetIdentity(context);
			if (identity != null)
			{
				userName = identity.ShortIdentifier;
			}

			try
			{
				// Registered only for tracing during Enter; the finally block removes it and the
				// constructor registers the connection again.
				ObjectRegistry.RegisterAs(sqlConnection, BuchenSessionOPCodes.Session, context.TransactionDescription);

				// The connection is opened here and stays open on success, because the instance
				// keeps using it until Close or Commit.
				sqlConnection.Open();

				int insVersion, isNewSession;
				if (!CanEnterSession(sqlDataAccessService, sqlConnection,
					context.MdtId, context.WjBegin, enterForCleanup,
					out insVersion, out isNewSession,
					context.TransactionDescription ?? string.Empty,
					Environment.MachineName, Environment.UserName, userName))
				{
					sqlConnection.Dispose();
					return null;
				}

				// From here the instance owns the connection, and this method no longer disposes
				// it.
				return new BuchenSession(context.MdtId, context.WjBegin, insVersion, isNewSession, sqlDataAccessService, sqlConnection, context.TransactionDescription);
			}
			catch
			{
				sqlConnection.Dispose();
				throw;
			}
			finally
			{
				ObjectRegistry.UnRegister(sqlConnection);
			}
		}

		/// <summary>
		/// Reports success only for return code 0, and only then fills insVersion and isNewSession
		/// from the output parameters. On any other code both outs stay 0 and the trace scope
		/// records an error.
		/// </summary>
		private static bool CanEnterSession(ISqlDataAccessService sqlDataAccessService, SqlConnection sqlConnection,
			int mdtId, int wjBeginn, bool enterForCleanup,
			out int insVersion, out int isNewSession,
			string transactionDescription, string machineName, string userName, string nukoUser)
		{
			using (TraceScope traceScope = new TraceScope(BuchenSessionOPCodes.Enter,
				ObjectRegistry.GetObjectId(sqlConnection),
				String.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", machineName, userName, nukoUser),
				mdtId, wjBeginn))
			{
				// Out parameters must be assigned on every path; 0 is what callers get on failure.
				insVersion = isNewSession = 0;
				// Values are cut to fit the procedure's parameter sizes, for example a
				// 40-character description is sent as its first 32 characters.
				transactionDescription = transactionDescription.Length > 32 ? transactionDescription.Substring(0, 32) : transactionDescription;
				machineName = machineName.Length > 256 ? machineName.Substring(0, 256) : machineName;
				userName = userName.Length > 256 ? userName.Substring(0, 256) : userName;
				// The trace scope above was built before this cut, so it shows the full names; for
				// example, a 30-character nukoUser is traced whole but sent as its first 25
				// characters.
				nukoUser = nukoUser.Length > 25 ? nukoUser.Substring(0, 25) : nukoUser;

				traceScope.SetStateBit(0, enterForCleanup);

				var insVersionOutputParameter = sqlDataAccessService.CreateParameter("InsVersion", null, SqlDbType.Int, SqlDbType.BigInt, 4, ParameterDirection.Output);
				var isNewSessionOutputParameter = sqlDataAccessService.CreateParameter("IsNewSession", null, SqlDbType.Int, SqlDbType.BigInt, 4, ParameterDirection.Output);

				lock (syncSql)
				{
					int ret = sqlDataAccessService.ExecuteStoredProcedure( sqlConnection, "[TORDEREL].[p_irw_BuchenSession_Enter]",
						sqlDataAccessService.CreateParameter("MdtId", mdtId),
						sqlDataAccessService.CreateParameter("WJ", wjBeginn),
						sqlDataAccessService.CreateParameter("ENTER_FOR_CLEANUP", enterForCleanup ? 1 : 0),
						insVersionOutputParameter,
						isNewSessionOutputParameter,
						sqlDataAccessService.CreateParameter("TransName", transactionDescription),
						sqlDataAccessService.CreateParameter("computername", machineName),
						sqlDataAccessService.CreateParameter("username", userName),
						sqlDataAccessService.CreateParameter("nukouser", nukoUser)
						);

					if (ret == 0)
					{
						insVersion = Convert.ToInt32(insVersionOutputParameter.Value);
						isNewSession = Convert.ToInt32(isNewSessionOutputParameter.Value);

						traceScope.SetIntVal2(insVersion);
						traceScope.SetStateBit(1, isNewSession == 1);
						traceScope.Done();

						return true;
					}

					traceScope.Error();

					// On failure the connection stays open and is not disposed here.
					return false;
				}
			}
		}

		/// <summary>
		/// MarkAsAborted is 1 for Close and 0 for Commit. A non-zero return code is traced, not
		/// thrown, so Close and Commit still mark the instance closed. The trace object is closed
		/// on both paths.
		/// </summary>
		private void LeaveBuchenSession(bool markAsAborted)
		{
			// State bit 0 records whether this leave marks the session as aborted.
			self.SetStateBit(0, markAsAborted);

			SqlParameter delVersionOutputParameter = sqlDataAccessService.CreateParameter("DelVersion", null, SqlDbType.Int, SqlDbType.BigInt, 4, ParameterDirection.Output);
			SqlParameter isLastInSessionOutputParameter = sqlDataAccessService.CreateParameter("IsLastInSession", null, SqlDbType.Int, SqlDbType.BigInt, 4, ParameterDirection.Output);

			lock (syncSql)
			{
				int ret = sqlDataAccessService.ExecuteStoredProcedure( connection, "[TORDEREL].[p_irw_BuchenSession_Leave]",
					sqlDataAccessService.CreateParameter("MdtId", mdtId),
					sqlDataAccessService.CreateParameter("WJ", wjBeginn),
					sqlDataAccessService.CreateParameter("MarkAsAborted", markAsAborted ? 1 : 0),
					delVersionOutputParameter,
					isLastInSessionOutputParameter
					);

				if (ret == 0)
				{
					// DelVersion and IsLastInSession are stored only on success; on failure they
					// keep their earlier values.
					delVersion = Convert.ToInt32(delVersionOutputParameter.Value);
					isLastInSession = Convert.ToInt32(isLastInSessionOutputParameter.Value);

					self.SetIntVal3(delVersion);
					self.SetStateBit(2, isLastInSession == 1);
					self.Close();

					return;
				}

				// After a failed first leave, DelVersion reads 0 and IsLastInSession reads false,
				// their default values.
				self.SetError();
				self.Trace("BuchenSeesion_Leave", ret);
				self.Close();
			}
		}

		/// <summary>
		/// On return code 0 it fills vkzInfo, caches it and returns true. Otherwise it returns
		/// false with vkzInfo zeroed and nothing cached, so the next request for that area queries
		/// the database again.
		/// </summary>
		private bool GetVkzInfo(int bereich, out VkzInfo vkzInfo)
		{
			vkzInfo = new VkzInfo();
			SqlParameter vkzOutputParameter = sqlDataAccessService.CreateParameter("Vkz", null, SqlDbType.SmallInt, SqlDbType.BigInt, 2, ParameterDirection.Output);
			SqlParameter vkzInsVersionOutputParameter = sqlDataAccessService.CreateParameter("InsVerVkz", null, SqlDbType.Int, SqlDbType.BigInt, 4, ParameterDirection.Output);
			lock (syncSql)
			{
				int ret = sqlDataAccessService.ExecuteStoredProcedure( connection, "[TORDEREL].[p_irw_BuchenSession_Vkz]",
					sqlDataAccessService.CreateParameter("MdtId", mdtId),
					sqlDataAccessService.CreateParameter("WJ", wjBeginn),
					sqlDataAccessService.CreateParameter("Bereich", bereich),
					vkzOutputParameter,
					vkzInsVersionOutputParameter);

				// Non-zero codes are reported to the trace before the false result is returned.
				TraceEvent.Assert(ret == 0, "error", ret);

				if (ret == 0)
				{
					vkzInfo.Vkz = Convert.ToInt32(vkzOutputParameter.Value);
					vkzInfo.VkzInsVersion = Convert.ToInt32(vkzInsVersionOutputParameter.Value);
					// The result is cached per area so later calls for the same area do not query
					// the database.
					vkzInfoDictionary[bereich] = vkzInfo;

					return true;
				}
			}
			return false;
		}
		#endregion

		#region implementation of IBuchenSession

		/// <summary>
		/// Leaves the session as aborted and closes the connection; a second call throws. Close
		/// does not dispose, so Dispose is still needed to release the connection, its registration
		/// and the trace object.
		/// </summary>
		public void Close()
		{
			if (closed)
			{
				throw new InvalidOperationException("This instance is already closed!");
			}

			try
			{
				using (SimpleTraceScope st = new SimpleTraceScope(BuchenSessionOPCodes.Close, self.ObjectId, null))
				{
					// Close leaves the session marked as aborted; only Commit leaves it without
					// the mark.
					LeaveBuchenSession(true);
					st.Suppress();
				}
			}
			finally
			{
				// The connection is closed even when the leave procedure throws, but then closed
				// stays false and Dispose will try to close again.
				connection.Close();
			}

			closed = true;
		}

		/// <summary>
		/// Same steps and checks as Close, except that the leave call clears the abort mark and the
		/// instance is disposed at the end.
		/// </summary>
		public void Commit()
		{
			if (closed)
			{
				throw new InvalidOperationException("This instance is already closed!");
			}

			try
			{
				using (SimpleTraceScope st = new SimpleTraceScope(BuchenSessionOPCodes.Commit, self.ObjectId, null))
				{
					LeaveBuchenSession(false);
					st.Suppress();
				}
			}
			finally
			{
				connection.Close();
			}
			closed = true;
			// Commit also disposes; DelVersion, filled in by the leave call, stays readable.
			Dispose();
		}

		/// <summary>
		/// MdtId, WjBeginn, InsVersion and IsNewSession are readable only while the session is
		/// open; after Close or Commit each one throws InvalidOperationException.
		/// </summary>
		public int MdtId
		{
			get
			{
				if (closed)
				{
					throw new InvalidOperationException("This instance is already closed!");
				}

				return mdtId;
			}
		}

		public int WjBeginn
		{
			get
			{
				if (closed)
				{
					throw new InvalidOperationException("This instance is already closed!");
				}

				return wjBeginn;
			}
		}

		public int InsVersion
		{
			get
			{
				if (closed)
				{
					throw new InvalidOperationException("This instance is already closed!");
				}

				return insVersion;
			}
		}

		public bool IsNewSession
		{
			get
			{
				if (closed)
				{
					throw new InvalidOperationException("This instance is already closed!");
				}

				return isNewSession == 1;
			}
		}

		public int DelVersion
		{
			get
			{
				// DelVersion is valid only after Close or Commit (also once disposed), because it is
				// filled in by the leave call.
				if (!closed)
				{
					throw new InvalidOperationException("This instance is not closed yet!");
				}

				return delVersion;
			}
		}

		public bool IsLastInSession
		{
			get
			{
				// Reads false while the session is open, since the value is known only after
				// leaving.
				return closed && isLastInSession == 1;
			}
		}

		/// <summary>
		/// Passes false, so the given area is queried unchanged.
		/// </summary>
		public int GetVkz(int bereich)
		{
			return GetVkz(bereich, false);
		}

		/// <summary>
		/// Returns the area's Vkz from the cache or from one procedure call. For example, GetVkz(5)
		/// followed by GetVkzInsVersion(5) makes one database call, because both read the cached
		/// entry for 5. The trace scope is disposed in the finally block on every path, including
		/// the two thrown exceptions.
		/// </summary>
		public int GetVkz(int bereich, bool kzGetrennteBearbeitung)
		{
			TraceScope traceScope = new TraceScope(BuchenSessionOPCodes.GetVkz, self.ObjectId, null, bereich);
			try
			{
				if (closed)
				{
					throw traceScope.Error(new InvalidOperationException("This instance is already closed!"));
				}

				if (kzGetrennteBearbeitung)
				{
					// Separate processing always uses area 99 in place of the given area.
					bereich = 99;
				}

				VkzInfo vkzInfo;
				// The lookup uses the area after substitution, so every call with the flag set
				// shares the entry for 99.
				if (!vkzInfoDictionary.TryGetValue(bereich, out vkzInfo))
				{
					if (!GetVkzInfo(bereich, out vkzInfo))
					{
						// An area for which the procedure fails is reported as an out-of-range
						// argument.
						throw traceScope.Error(new ArgumentOutOfRangeException("bereich"));
					}
				}

				traceScope.SetIntVal0(vkzInfo.Vkz);
				traceScope.SetIntVal0(vkzInfo.VkzInsVersion);

				traceScope.Done();

				return vkzInfo.Vkz;
			}
			finally
			{
				traceScope.Dispose();
			}
		}

		public int GetVkzInsVersion(int bereich)
		{
			return GetVkzInsVersion(bereich, false);
		}

		/// <summary>
		/// Same lookup and cache as GetVkz, but returns the InsVerVkz output; it traces under the
		/// GetVkz op code.
		/// </summary>
		public int GetVkzInsVersion(int bereich, bool kzGetrennteBearbeitung)
		{
			TraceScope traceScope = new TraceScope(BuchenSessionOPCodes.GetVkz, self.ObjectId, null, bereich);
			try
			{
				if (closed)
				{
					throw traceScope.Error(new InvalidOperationException("This instance is already closed!"));
				}

				if (kzGetrennteBearbeitung)
				{
					bereich = 99;
				}

				VkzInfo vkzInfo;
				if (!vkzInfoDictionary.TryGetValue(bereich, out vkzInfo))
				{
					if (!GetVkzInfo(bereich, out vkzInfo))
					{
						throw traceScope.Error(new ArgumentOutOfRangeException("bereich"));
					}
				}

				traceScope.SetIntVal0(vkzInfo.Vkz);
				traceScope.SetIntVal0(vkzInfo.VkzInsVersion);

				traceScope.Done();

				return vkzInfo.VkzInsVersion;
			}
			finally
			{
				traceScope.Dispose();
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Also called by Commit. Without a prior Close or Commit, it leaves the session as aborted
		/// through Dispose(true).
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region ITraceable Members

		/// <summary>
		/// Exposes the trace object created in the constructor, so the session can be traced like
		/// its connection.
		/// </summary>
		TraceObject ITraceable.TraceObject { get { return self; } }

		#endregion
	}
}
