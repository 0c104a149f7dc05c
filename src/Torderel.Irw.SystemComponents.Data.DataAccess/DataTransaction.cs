/*
 * Wraps a SQL Server transaction so that every start and end is recorded through stored procedures
 * and traced. Begin either joins a transaction the caller's scope already holds, or opens a new
 * connection, logs the start to get a transaction number, and calls BeginTransaction. Commit and
 * Rollback write the end state through FinishTransaction. Both then clear Transaction and
 * unregister the trace entries that the constructors registered. Dispose releases the owned
 * DataConnection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    internal sealed class DataTransaction : DataTransactionBase, ITraceable
    {
        private const String TYPENAME = "DataTransaction";

        private readonly int mandant;
        /// <summary>
        /// The DataConnection this instance owns; Dispose disposes it.
        /// </summary>
        private readonly DataConnection connection;
        /// <summary>
        /// Kept apart from Transaction because SqlTransaction.Connection returns null after commit
        /// or rollback, and unregistering still needs the connection.
        /// </summary>
        private SqlConnection sqlTransConnection;

        /// <summary>
        /// Joins a transaction already active in the caller's scope, so no transaction number,
        /// scope bits or trace Open are set here.
        /// </summary>
        private DataTransaction(IDatabaseInfo dbInfo, DataConnection parent, Int32 bmid)
            : base(dbInfo)
        {
            this.mandant = bmid;
            this.connection = parent;
            this.sqlTransConnection = this.Transaction.Connection;

            Self = ObjectRegistry.Register(this.Transaction, null).TraceObject;
        }

        /// <summary>
        /// Wraps a freshly begun transaction. The txNumber from InitTransaction becomes the trace
        /// object's first integer value before the trace is opened.
        /// </summary>
        private DataTransaction(IDatabaseInfo dbInfo, DataConnection parent, SqlTransaction transaction, Int32 txNumber, String text, Int32 bmid)
            : base(dbInfo, transaction, txNumber)
        {
            this.mandant = bmid;
            this.connection = parent;
            this.sqlTransConnection = this.Transaction.Connection;

            Self = ObjectRegistry.Register(this.Transaction, text).TraceObject;

            SetScopeBits();
            Self.SetIntVal0(this.TransactionNumber);
            Self.Open();
        }

        internal static IDataTransaction Begin(SqlDataAccessService service, IContext context)
        {
            DatabaseInfo dbInfo = context.DatabaseInfo;
            String text = context.TransactionDescription ?? "SqlTrans";
            return Begin(service, (IDatabaseInfo)dbInfo, context.MdtId, context.WjBegin, text);
        }

        internal static IDataTransaction Begin(SqlDataAccessService service, IDatabaseInfo dbInfo, Int32 bmid, Int32 wj, String title)
        {
            var connection = new DataConnection(service, dbInfo);

            // When the caller already runs in a transaction, the new DataConnection is never
            // opened and no start record is written.
            if (dbInfo.IsInActiveTransaction)
            {
                // Scope des Caller wird zum TransactionScope
                return new DataTransaction(dbInfo, connection, bmid);
            }
            
            // A TransactionInfo without an active transaction means an earlier one was aborted, so
            // starting anew is refused.
            if (dbInfo.TransactionInfo != null)
            {
                // es war schon eine Transaction, die abgebrochen wurde
                throw TraceEvent.TraceException(new InvalidOperationException("dbInfo contains an aborted transaction"));
            }
            
            connection.Open();
            // Runs before BeginTransaction, so the start record is written outside the new
            // transaction and survives a later rollback.
            Int32 txNumber = InitTransaction(connection.Connection, bmid, wj, title, dbInfo.NukoUser);

            SqlTransaction transaction = connection.Connection.BeginTransaction();

            return new DataTransaction(dbInfo, connection, transaction, txNumber, title, bmid);
        }

        private static Int32 InitTransaction(SqlConnection conn, Int32 bmid, Int32 wj, String taTitle, String nukoUser)
        {
            try
            {
                using (SimpleTraceScope scope = new SimpleTraceScope(DataAccessOPCodes.Internal.InitTrans, ObjectRegistry.GetObjectId(conn), taTitle, bmid, wj))
                using (SqlCommand command = new SqlCommand())
                {
                    command.CommandText = "[TORDEREL].p_p_IRW_InitTrans";
                    command.CommandType = CommandType.StoredProcedure;
                    command.Connection = conn;
                    command.Parameters.AddRange(new[]{
                    new SqlParameter("MdtId", bmid),
                    new SqlParameter("WJ", wj),
                    new SqlParameter("TaName", taTitle ?? "SqlTrans"),
                    new SqlParameter("WsName", System.Environment.MachineName),
                    new SqlParameter("User", String.IsNullOrEmpty(nukoUser) ? System.Environment.UserName : nukoUser),
                    new SqlParameter("App", "IRW-App"),
                    new SqlParameter("ProgVer", "6.0.400"),
                    new SqlParameter("ReturnValue", (Object)(-1)){ Direction = ParameterDirection.ReturnValue, SqlDbType = SqlDbType.Int}
                    });

                    command.ExecuteNonQuery();

                    Int32 txNumber = (Int32)command.Parameters["ReturnValue"].Value;
                    scope.SetIntVal1(txNumber);
                    scope.Done();

                    return txNumber;
                }
            }
            catch (Exception ex)
            {
                // Unlike FinishTransaction, a failure here is traced and rethrown, so Begin fails
                // before any SqlTransaction exists.
                throw TraceEvent.TraceException(ex);
            }
        }

        public override void Commit()
        {
            if (!IsActive)
            {
                throw this.Error(new InvalidOperationException("commit of inactive transaction"));
            }

            if (Disposed)
                throw TraceEvent.TraceException(new ObjectDisposedException(TYPENAME));

            try
            {
                // inner scope commits do nothing
                if (!IsNested)
                {
                    // The Committed record is written inside the transaction before Commit, so it
                    // is committed together with the data.
                    FinishTransaction(this.connection.Connection, Transaction, mandant, TransactionNumber, TransactionState.Committed, null);

                    Transaction.Commit();
                    SetScopeBits();
                    Self.Close();
                }
            }
            catch (Exception ex)
            {
                // The catch runs before the finally block, so Rollback still sees a non-null
                // Transaction and can roll back. The original exception is then rethrown.
                this.Rollback(ex.Message);
                throw;
            }
            finally
            {
                ObjectRegistry.UnRegister(Transaction);
                Transaction = null;
                UnregisterSqlTransConnection();
            }
        }

        public override void Rollback(String reason)
        {
            // A second call after Rollback or Commit finds Transaction null and returns quietly.
            if (this.Transaction == null)
                return; // Doppelter Rollback nach DB-Fehler

            if (this.Disposed)
                throw TraceEvent.TraceException(new ObjectDisposedException(TYPENAME));
                        
            SetScopeBits(true);

            Boolean info = false;

            try
            {
                // Only an active transaction is rolled back; a joined one only gets the Aborted
                // record and the trace close.
                if (this.IsActive)
                {
                    Transaction.Rollback();
                }

                // From here on a failure no longer counts as a rollback failure. FinishTransaction
                // swallows its own errors, so the catch mainly handles errors from
                // Transaction.Rollback.
                info = true;

                // After rollback the transaction's Connection is null, so FinishTransaction runs
                // the record on the plain connection and the Aborted entry is not undone.
                FinishTransaction(this.connection.Connection, Transaction, mandant, TransactionNumber, TransactionState.Aborted, reason);
                this.Error(reason);
                this.Self.Close();
            }
            catch (Exception ex)
            {
                if (!info)
                {
                    this.Error(reason);
                    try
                    {
                        // When Rollback itself threw, the Aborted record carries the exception
                        // text instead of the reason; any failure here is ignored.
                        FinishTransaction(this.connection.Connection, Transaction, mandant, TransactionNumber, TransactionState.Aborted, ex.Message);
                    }
                    catch {/*ignorieren*/}
                }
            }
            finally
            {
                ObjectRegistry.UnRegister(Transaction);
                Transaction = null;
                UnregisterSqlTransConnection();
            }
        }

        /// <summary>
        /// Writes the end record. Errors are traced and swallowed, so callers never see a failure
        /// from this method.
        /// </summary>
        private static void FinishTransaction(SqlConnection conn, SqlTransaction tran, Int32 bmid, Int32 txNumber, TransactionState state, String additionalInfo)
        {
            try
            {
                using (SimpleTraceScope scope = new SimpleTraceScope(DataAccessOPCodes.Internal.FinishTrans, ObjectRegistry.GetObjectId(conn), additionalInfo, bmid, txNumber))
                using (SqlCommand command = new SqlCommand())
                {
                    command.CommandText = "[TORDEREL].p_p_IRW_FinishTrans";
                    command.CommandType = CommandType.StoredProcedure;
                    // A live transaction makes the command join it; once the transaction has
                    // ended, its Connection is null and the given connection is used without a
                    // transaction.
                    command.Connection = tran.Connection ?? conn;
                    command.Transaction = tran.Connection == null ? null : tran;
                    command.Parameters.AddRange(new SqlParameter[]{
                        new SqlParameter("MdtId", bmid),
                        new SqlParameter("TransNo", txNumber),
                        new SqlParameter("Status", (Int32)state),
                        new SqlParameter("AddText", additionalInfo ?? String.Empty)
                    });


                    // Bit 1 marks that the connection had to be reopened, and bit 2 marks an
                    // abort.
                    scope.SetStateBit(1, command.Connection.State != ConnectionState.Open);
                    scope.SetStateBit(2, state == TransactionState.Aborted);

                    if (command.Connection.State != ConnectionState.Open)
                    {
                        command.Connection.Open();
                    }

                    command.ExecuteNonQuery();
                    scope.Done();
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
            }
        }

        private void UnregisterSqlTransConnection()
        {
            // A nested instance shares the caller's connection and leaves its registration alone;
            // the field is cleared, so later calls do nothing.
            if (this.sqlTransConnection != null && !IsNested)
            {
                ObjectRegistry.UnRegister(this.sqlTransConnection);
                this.sqlTransConnection = null;
            }
        }

        /// <summary>
        /// Bit 0 means active, bit 1 nested, bit 2 rollback.
        /// </summary>
        private void SetScopeBits(Boolean isRollback = false)
        {
            Self.SetStateBit(0, IsActive);
            Self.SetStateBit(1, IsNested);
            Self.SetStateBit(2, isRollback);
        }

        TraceObject ITraceable.TraceObject
        {
            get { return Self; }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // An empty using block that only disposes the owned DataConnection.
            using (connection)
            { }
            this.UnregisterSqlTransConnection();
        }

        private enum TransactionState
        {
            /// <summary>
            /// These integers are sent as the Status parameter of the finish procedure.
            /// </summary>
            Committed = 1, Aborted = 2
        }
    }
}
