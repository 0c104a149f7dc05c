/*
 * Registers a SQL connection for one database file and user with the connection manager and hands
 * out new SqlConnection objects built from that registration's connection string.
 */
namespace Torderel.Irw.Workflow
{
	using System;
	using System.Data.SqlClient;
	using System.IO;
	using Torderel.Framework.Data;

	internal sealed class TorderelConnectionWrapper : IDisposable
	{
		private IConnectionManager mng;
		private string key;
		private readonly string dbPathName;
		private readonly string user;

		public TorderelConnectionWrapper(IConnectionManager mng, string dataPath,  string database, string user)
		{
			this.mng = mng;
			this.dbPathName = Path.Combine(dataPath, database);
			this.key = GetTorderelConnectionKey(this.dbPathName, user);
			this.user = user;
			Prepare();
		}

		private static string GetTorderelConnectionKey(string dbPathName, string dbUser)
		{
			// For user TORDEREL and path D:\Data\RWMisc.mdf the key is the IWorkflowStore
			// namespace followed by #TORDEREL#D:\Data\RWMisc.mdf.
			return typeof(IWorkflowStore).Namespace + "#" + dbUser + "#" + dbPathName;
		}

		public SqlConnection Connection
		{
			get
			{
				// Prepare runs on every read and re-adds the registration if the manager lacks the
				// key; each read returns a fresh connection the caller owns.
				ITorderelSqlConnection sqlConn = this.Prepare();
				return new SqlConnection(sqlConn.Connection.ConnectionString);
			}
		}

		private ITorderelSqlConnection Prepare()
		{
			if (!this.mng.ContainsKey(this.key))
			{
				this.mng.AddNew(this.key, this.dbPathName, this.user, string.Empty, "MS8", false, false, 2, string.Empty);
			}

			return this.mng.Get(this.key);
		}

		public void Dispose()
		{
			this.mng = null;
			this.key = null;
		}
	}
}
