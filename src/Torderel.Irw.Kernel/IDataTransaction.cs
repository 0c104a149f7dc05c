using System;
using System.Data.SqlClient;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A database transaction that is passed on through the <see cref="IDatabaseInfo"/> of the
    /// work that joins it.
    /// </summary>
    public interface IDataTransaction : IDisposable
    {
        /// <summary>Whether the transaction is neither committed, rolled back nor disposed.</summary>
        bool IsActive { get; }

        /// <summary>Number the database gave the transaction.</summary>
        int TransactionNumber { get; }

        /// <summary>The database the transaction runs on.</summary>
        IDatabaseInfo DatabaseInfo { get; }

        /// <summary>The SQL transaction.</summary>
        SqlTransaction GetTransaction();

        /// <summary>A copy of <see cref="DatabaseInfo"/> that carries this transaction, for the work that joins it.</summary>
        IDatabaseInfo CreateDatabaseInfo();

        /// <summary>Commits the transaction.</summary>
        void Commit();

        /// <summary>Rolls the transaction back.</summary>
        /// <param name="reason">Why, recorded with the transaction.</param>
        void Rollback(string reason);
    }
}
