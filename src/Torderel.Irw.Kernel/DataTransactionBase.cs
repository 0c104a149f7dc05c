using System;
using System.Data.SqlClient;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the database transactions. A transaction begun on a database info that already
    /// carries an active transaction is nested: it uses the outer SQL transaction and number, and
    /// only the outer one commits.
    /// </summary>
    public abstract class DataTransactionBase : IDataTransaction
    {
        private readonly IDatabaseInfo databaseInfo;
        private readonly int transactionNumber;
        private readonly bool isNested;
        private bool disposed;

        /// <summary>
        /// A nested transaction inside the active transaction of <paramref name="dbInfo"/>.
        /// </summary>
        /// <param name="dbInfo">Database info carrying the active outer transaction.</param>
        protected DataTransactionBase(IDatabaseInfo dbInfo)
        {
            if (dbInfo == null)
            {
                throw new ArgumentNullException("dbInfo");
            }
            if (!dbInfo.IsInActiveTransaction)
            {
                throw new InvalidOperationException("dbInfo carries no active transaction");
            }
            this.databaseInfo = dbInfo;
            this.Transaction = dbInfo.TransactionInfo.GetTransaction();
            this.transactionNumber = dbInfo.TransactionInfo.TransactionNumber;
            this.isNested = true;
        }

        /// <summary>
        /// An outer transaction.
        /// </summary>
        /// <param name="dbInfo">The database the transaction runs on.</param>
        /// <param name="transaction">The SQL transaction begun.</param>
        /// <param name="transactionNumber">Number the database gave it.</param>
        protected DataTransactionBase(IDatabaseInfo dbInfo, SqlTransaction transaction, int transactionNumber)
        {
            if (dbInfo == null)
            {
                throw new ArgumentNullException("dbInfo");
            }
            this.databaseInfo = dbInfo;
            this.Transaction = transaction;
            this.transactionNumber = transactionNumber;
        }

        /// <summary>The SQL transaction; null once committed or rolled back.</summary>
        protected SqlTransaction Transaction { get; set; }

        /// <summary>Trace object of the transaction.</summary>
        protected TraceObject Self { get; set; }

        /// <summary>Whether the transaction runs inside an outer one.</summary>
        protected bool IsNested
        {
            get { return this.isNested; }
        }

        /// <summary>Whether the transaction was disposed.</summary>
        protected bool Disposed
        {
            get { return this.disposed; }
        }

        /// <summary>Whether the transaction is neither committed, rolled back nor disposed.</summary>
        public bool IsActive
        {
            get { return !this.disposed && this.Transaction != null; }
        }

        /// <summary>Number the database gave the transaction.</summary>
        public int TransactionNumber
        {
            get { return this.transactionNumber; }
        }

        /// <summary>The database the transaction runs on.</summary>
        public IDatabaseInfo DatabaseInfo
        {
            get { return this.databaseInfo; }
        }

        /// <summary>The SQL transaction.</summary>
        public SqlTransaction GetTransaction()
        {
            return this.Transaction;
        }

        /// <summary>A copy of <see cref="DatabaseInfo"/> that carries this transaction.</summary>
        public IDatabaseInfo CreateDatabaseInfo()
        {
            DatabaseInfo copy = this.databaseInfo.CloneWithoutTransaction();
            copy.TransactionInfo = this;
            return copy;
        }

        /// <summary>Commits the transaction.</summary>
        public abstract void Commit();

        /// <summary>Rolls the transaction back.</summary>
        /// <param name="reason">Why, recorded with the transaction.</param>
        public abstract void Rollback(string reason);

        /// <summary>Rolls back an outer transaction that is still active, and releases it.</summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Rolls back an outer transaction that is still active.</summary>
        /// <param name="disposing">Whether called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed || !disposing)
            {
                return;
            }
            if (!this.isNested && this.IsActive)
            {
                this.Rollback("disposed without commit");
            }
            this.disposed = true;
        }
    }
}
