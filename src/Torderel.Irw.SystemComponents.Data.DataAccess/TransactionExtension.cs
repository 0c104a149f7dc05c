/*
 * Rolls back an active transaction when a SqlException reports a deadlock, tracing the kill first.
 * A null or inactive transaction, or any other error, is left alone.
 */
using System.Data.SqlClient;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	internal static class TransactionExtension
	{
		public static void KillOnDeadlock(this IDataTransaction self, SqlException exception)
		{
			if (self == null)
			{
				return;
			}
			if (!self.IsActive)
			{
				return;
			}
			if (!exception.IsDeadlockException())
			{
				return;
			}
			try
			{
				TraceEvent.Trace(DataAccessOPCodes.Error.TransactionKilled, Torderel.Irw.SystemComponents.Data.Interface.Traceable.GetObjectId(self), null, self.TransactionNumber, exception.GetErrorNumber());
				self.GetTransaction().Rollback();
			}
			catch (System.InvalidOperationException)
			{
				// The transaction has already been rolled back
			}
			catch (System.Exception ex)
			{
				TraceEvent.TraceError(ex);
				// Other rollback failures are traced and then rethrown with their original stack.
				throw;
			}
		}
	}
}
