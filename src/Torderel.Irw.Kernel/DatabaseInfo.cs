using System;
using System.Globalization;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Names a database: data path, file name, user and owning service component, and the
    /// transaction the work on it runs in (<see cref="IDataTransaction.CreateDatabaseInfo"/> hands
    /// out a copy that carries the transaction).
    /// </summary>
    [Serializable]
    public class DatabaseInfo : IDatabaseInfo
    {
        /// <summary>File name of the main database of a data path.</summary>
        public const string DefaultDatabaseName = "Irw.mdf";

        [NonSerialized]
        private IDataTransaction transactionInfo;

        /// <summary>
        /// An empty database info, as the XML serializer creates it when it reads a context back.
        /// </summary>
        public DatabaseInfo()
        {
        }

        /// <summary>
        /// A database of the given service component; the data path is set later.
        /// </summary>
        /// <param name="specificServiceComponentName">Name of the owning service component.</param>
        public DatabaseInfo(string specificServiceComponentName)
            : this(null, specificServiceComponentName)
        {
        }

        /// <summary>
        /// The main database in the given data path.
        /// </summary>
        /// <param name="datapath">Folder that holds the database.</param>
        /// <param name="specificServiceComponentName">Name of the owning service component.</param>
        public DatabaseInfo(string datapath, string specificServiceComponentName)
        {
            this.Datapath = datapath;
            this.SpecificServiceComponentName = specificServiceComponentName;
            this.DatabaseName = DefaultDatabaseName;
        }

        /// <summary>Folder that holds the database.</summary>
        public string Datapath { get; set; }

        /// <summary>File name of the database in <see cref="Datapath"/>.</summary>
        public string DatabaseName { get; set; }

        /// <summary>Database user the connection is opened with.</summary>
        public string DatabaseUser { get; set; }

        /// <summary>User name recorded in the transactions.</summary>
        public string NukoUser { get; set; }

        /// <summary>Service component whose specific implementations serve the database.</summary>
        public string SpecificServiceComponentName { get; set; }

        /// <summary>Checks made when the connection is opened.</summary>
        public DatabaseInfoFlag DatabaseFlags { get; set; }

        /// <summary>The transaction the work on the database runs in, or null (not written with the context).</summary>
        [System.Xml.Serialization.XmlIgnore]
        public IDataTransaction TransactionInfo
        {
            get { return this.transactionInfo; }
            set { this.transactionInfo = value; }
        }

        /// <summary>Whether <see cref="TransactionInfo"/> is still active.</summary>
        public bool IsInActiveTransaction
        {
            get { return this.transactionInfo != null && this.transactionInfo.IsActive; }
        }

        /// <summary>Number of the active transaction, 0 when none is active.</summary>
        public int GetCurrentTransactionNumber()
        {
            return this.IsInActiveTransaction ? this.transactionInfo.TransactionNumber : 0;
        }

        /// <summary>A copy that shares the transaction.</summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>A copy that carries no transaction.</summary>
        public DatabaseInfo CloneWithoutTransaction()
        {
            DatabaseInfo clone = (DatabaseInfo)this.MemberwiseClone();
            clone.transactionInfo = null;
            return clone;
        }

        /// <summary>The full path of the database file.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}", System.IO.Path.Combine(this.Datapath ?? string.Empty, this.DatabaseName ?? string.Empty));
        }
    }
}
