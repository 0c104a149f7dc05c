using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Names a database: the data path it lies in, its file name, the user it is opened with,
    /// the service component it belongs to, and the transaction the work on it runs in.
    /// </summary>
    public interface IDatabaseInfo : ICloneable
    {
        /// <summary>Folder that holds the database.</summary>
        string Datapath { get; set; }

        /// <summary>File name of the database in <see cref="Datapath"/>.</summary>
        string DatabaseName { get; set; }

        /// <summary>Database user the connection is opened with.</summary>
        string DatabaseUser { get; set; }

        /// <summary>User name recorded in the transactions.</summary>
        string NukoUser { get; set; }

        /// <summary>Service component (e.g. "(Irw){...}") whose specific implementations serve the database.</summary>
        string SpecificServiceComponentName { get; set; }

        /// <summary>Checks made when the connection is opened.</summary>
        DatabaseInfoFlag DatabaseFlags { get; set; }

        /// <summary>The transaction the work on the database runs in, or null.</summary>
        IDataTransaction TransactionInfo { get; }

        /// <summary>Whether <see cref="TransactionInfo"/> is still active.</summary>
        bool IsInActiveTransaction { get; }

        /// <summary>Number of the active transaction, 0 when none is active.</summary>
        int GetCurrentTransactionNumber();

        /// <summary>A copy that carries no transaction.</summary>
        DatabaseInfo CloneWithoutTransaction();
    }
}
