/*
 * Wraps a SqlConnection that is either borrowed from an active transaction in the database info or
 * newly created from the service's connection string, and registers it with the object registry
 * for tracing. A borrowed (nested) connection is left to its transaction: Open skips it, Dispose
 * only unregisters it, and Close acts on it only when forced. For an owned connection, Open
 * retries failed opens with growing random delays, applies a fixed set of session SET options and
 * counts the connection as concurrent. Close releases that count, and Dispose closes, unregisters
 * and disposes the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	#region internal sealed class DataConnection

	/// <summary>
	/// provides a SqlConnection with traceing facilities
	/// </summary>
	internal sealed class DataConnection : IDisposable, ITraceable
	{
		#region field

		/// <summary>
		/// Used as the object name in every ObjectDisposedException thrown by this class.
		/// </summary>
		private const string TYPENAME = "DataConnection";

		private bool disposed = false;

		private System.Data.SqlClient.SqlConnection connection;
		/// <summary>
		/// True when the connection belongs to an injected transaction; it decides whether Open,
		/// Close and Dispose touch the underlying connection.
		/// </summary>
		private readonly bool isNested;
		private readonly TraceObject self;

		#endregion // field

		#region constructor

		public DataConnection(DataAccessBase service, Torderel.Irw.Kernel.IDatabaseInfo dbInfo)
		{
			Torderel.Irw.Kernel.IDataTransaction transactionInfo = dbInfo.TransactionInfo;
			if (transactionInfo != null)
			{
				// An inactive transaction is rejected with an InvalidOperationException naming its
				// transaction number, before any connection is taken.
				if (!transactionInfo.IsActive)
					throw TraceEvent.TraceException(new InvalidOperationException(string.Format(
						"Provided Transaction is inactive / injecting finished transaction {0}",
						transactionInfo.TransactionNumber)));
				else
				{
					// Shares the connection of the transaction instead of creating a new one.
					this.connection = transactionInfo.GetTransaction().Connection;
					this.isNested = true;
				}
			}
			else
			{
				this.connection = new System.Data.SqlClient.SqlConnection(service.GetConnectionString(dbInfo));
				this.isNested = false;
			}
			// The registry counts registrations per connection, and this registration yields the
			// trace object used for all tracing here.
			this.self = Torderel.Irw.SystemComponents.Data.Interface.ObjectRegistry.Register(this.connection).TraceObject;
			// A borrowed connection should already be registered by its transaction, so its count
			// must exceed one; a fresh connection must not exceed one.
			TraceEvent.Assert(isNested == (Torderel.Irw.SystemComponents.Data.Interface.ObjectRegistry.GetReferenceCount(connection) > 1),
				"DataConnection not properly registered", self.ObjectId);
		}

		#endregion

		#region methods

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Runs at most once, and a call with disposing false does nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (this.disposed)
				return;
			if (!disposing)
				return;

			// A nested connection is only unregistered, leaving its open state and disposal to the
			// owning transaction.
			if (this.isNested)
				Torderel.Irw.SystemComponents.Data.Interface.ObjectRegistry.UnRegister(this.connection);
			else
			{
				// Close(false) runs while disposed is still false, so its disposed check passes
				// and it releases the concurrency count before the connection is disposed.
				this.Close(false);
				Torderel.Irw.SystemComponents.Data.Interface.ObjectRegistry.UnRegister(this.connection);
				this.connection.Dispose();
				this.self.Dispose();
			}

			// After this, Connection, State, Open and Close throw ObjectDisposedException.
			this.connection = null;
			this.disposed = true;
		}

		#endregion // methods

		#region properties

		internal SqlConnection Connection
		{
			get 
			{
				if (this.disposed)
					throw TraceEvent.TraceException(new System.ObjectDisposedException(TYPENAME));
				return this.connection;
			}
		}

		internal string ConnectionStringAnonym
		{
			get
			{
				return Torderel.Irw.SystemComponents.Data.Interface.ObjectRegistry.GetConnectionStringAnonym(this.connection);
			}
		}

		internal ConnectionState State
		{
			get 
			{
				if (this.disposed)
					throw TraceEvent.TraceException(new System.ObjectDisposedException(TYPENAME));
				return this.connection.State;
			}
		}

		TraceObject ITraceable.TraceObject
		{
			get
			{
				return this.self;
			}
		}

		#endregion // properties

		#region methods

		internal void Open()
		{
			if (this.disposed)
				throw TraceEvent.TraceException(new System.ObjectDisposedException(TYPENAME));
			// A nested connection belongs to its transaction, so Open neither opens nor counts it.
			if (this.isNested)
				return;

			self.Open();

			Random rand = null; // create only if needed
			int min = 0;
			int max = 0;

			// i counts attempts: a SqlException on attempts 1 to 4 leads to another attempt, and
			// the fifth failure throws ConnectionIrwException.
			for (int i = 1; ; ++i)
			{
				try
				{
					connection.Open();
					SetTorderelDefaultOptions();
					break;
				}
				catch (SqlException ex)
				{
					// ClearPool discards pooled connections for this connection string so the next
					// attempt opens a fresh physical connection, and Close lets Open be called
					// again.
					SqlConnection.ClearPool(connection);
					connection.Close();
					TraceEvent.TraceError(self.OPCode, ex);

					if (i <= 4)
					{
						// before each further try wait (random) 0.5..1, 1.5..3, 3..6 seconds
						int delay = 0;
						// Trace: after attempt 1, min=500 and max=1000, and attempt 2 starts
						// without waiting; before attempt 3 the wait is 500..999 ms (min becomes
						// 1500, max 3000); before attempt 4 it is 1500..2999 ms; before attempt 5
						// it is 3000..5999 ms. Random.Next excludes max.
						if (i > 1)
						{
							if (rand == null)
								rand = new Random();
							delay = rand.Next(min, max);
							Thread.Sleep(delay);	
						}
						self.Trace("Error connecting to SQL Server. Trying to reconnect...", i, ex.Number, delay);
						min += i * 500;
						max += i * 1000;
					}
					else
						throw new Torderel.Irw.Kernel.ConnectionIrwException(DataAccess_Resource.ExcptMsg_CantOpenConn, ex);
				}		
			}
			// Counted only after a successful open; Close releases the count.
			ConcurrentConnections.Count(this);
		}

		internal void Close(bool forceClose)
		{
			if (this.disposed)
				throw TraceEvent.TraceException(new System.ObjectDisposedException(TYPENAME));
			// Closing an already closed connection does nothing and releases no count.
			if (this.State == ConnectionState.Closed)
				return; // don't close closed connections
			// forceClose lets the caller close even a nested connection, and it clears that
			// connection's pool first.
			if (this.isNested && !forceClose)
				return; // closing by client of nested connection is not allowed

			ConcurrentConnections.Release(this);
			if (forceClose)
				SqlConnection.ClearPool(connection);
			this.connection.Close();
			self.Close();
		}

		#endregion // methods

		#region utility methods

		/// <summary>
		/// Sent as one batch after each successful open, so every owned connection runs with the
		/// same settings; for example, DATEFIRST 1 and DATEFORMAT dmy fix how weekdays and date
		/// strings are read.
		/// </summary>
		private static readonly string _torderelDefaultOptions =
			  "SET ANSI_NULL_DFLT_OFF ON" + Environment.NewLine
			+ "SET ANSI_NULLS ON" + Environment.NewLine
			+ "SET ANSI_PADDING ON" + Environment.NewLine
			+ "SET ANSI_WARNINGS ON" + Environment.NewLine
			+ "SET ARITHABORT ON" + Environment.NewLine
			+ "SET ARITHIGNORE OFF" + Environment.NewLine
			+ "SET CONCAT_NULL_YIELDS_NULL ON" + Environment.NewLine
			+ "SET IMPLICIT_TRANSACTIONS OFF" + Environment.NewLine
			+ "SET LANGUAGE us_english" + Environment.NewLine
			+ "SET DATEFIRST 1" + Environment.NewLine
			+ "SET DATEFORMAT dmy" + Environment.NewLine
			+ "SET NOCOUNT OFF" + Environment.NewLine
			+ "SET NUMERIC_ROUNDABORT OFF" + Environment.NewLine
			+ "SET QUERY_GOVERNOR_COST_LIMIT 0" + Environment.NewLine
			+ "SET TEXTSIZE 2147483647" + Environment.NewLine
			+ "SET TRANSACTION ISOLATION LEVEL READ COMMITTED" + Environment.NewLine
			+ "SET XACT_ABORT OFF";

		private void SetTorderelDefaultOptions()
        {
            try
			{
				using (SimpleTraceScope scope = Traceable.SimpleScope(this, DataAccessOPCodes.Internal.TorderelOptions))
				{
					using (SqlCommand command = new SqlCommand(_torderelDefaultOptions, connection))
						command.ExecuteNonQuery();
					scope.Done();
				}
			}
			catch (Exception ex) // we should not get any error here...
			{
				// Errors are traced with their type name and message. If the connection is still
				// open, the failure is swallowed and Open goes on; otherwise it is rethrown, and a
				// SqlException then enters Open's retry loop.
				string msg = string.Format(CultureInfo.InvariantCulture, "{0} : {1}", ex.GetType().Name, ex.Message);
				Traceable.TraceEvent(this, OPCode.General.Error, msg);
				if (connection.State != ConnectionState.Open)
					throw;
			}
		}

		#endregion

	} // class DataConnection

	#endregion // internal sealed class DataConnection
}
