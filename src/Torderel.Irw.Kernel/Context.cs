using System;
using System.Globalization;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The working context that work items pass around: the data path and database
    /// (<see cref="DatabaseInfo"/>), the client (consultant, client number, internal id) and its
    /// fiscal year, and the data version that was read with it.
    /// </summary>
    [Serializable]
    public class Context : IContext
    {
        #region Fields
        private DatabaseInfo databaseInfo;
        private TemporalDataVersion temporalDataVersion = new TemporalDataVersion();
        #endregion

        #region Constructors
        /// <summary>
        /// An empty context, as the XML serializer creates it when it reads a context back (a print job file).
        /// </summary>
        public Context()
        {
        }

        /// <summary>
        /// An empty context on the database of the given specific service component.
        /// </summary>
        /// <param name="specificServiceComponentName">Name of the service component the database belongs to.</param>
        public Context(string specificServiceComponentName)
        {
            this.databaseInfo = new DatabaseInfo(specificServiceComponentName);
        }

        /// <summary>
        /// A context for a client and fiscal year.
        /// </summary>
        /// <param name="databaseInfo">Database of the client.</param>
        /// <param name="mdtId">Internal id of the client.</param>
        /// <param name="consult">Consultant number.</param>
        /// <param name="client">Client number.</param>
        /// <param name="wjBegin">Begin of the fiscal year as JJJJMMTT.</param>
        public Context(DatabaseInfo databaseInfo, int mdtId, int consult, int client, int wjBegin)
        {
            this.databaseInfo = databaseInfo;
            this.MdtId = mdtId;
            this.Consult = consult;
            this.Client = client;
            this.WjBegin = wjBegin;
        }
        #endregion

        #region Properties
        /// <summary>Database the context works on.</summary>
        public DatabaseInfo DatabaseInfo
        {
            get { return this.databaseInfo; }
            set { this.databaseInfo = value; }
        }

        /// <summary>Data path of the database; setting it creates the database info when missing.</summary>
        public string Datapath
        {
            get { return this.databaseInfo == null ? null : this.databaseInfo.Datapath; }
            set
            {
                if (this.databaseInfo == null)
                {
                    this.databaseInfo = new DatabaseInfo(value, null);
                }
                else
                {
                    this.databaseInfo.Datapath = value;
                }
            }
        }

        /// <summary>Whether the database info carries an active transaction.</summary>
        public bool IsInActiveTransaction
        {
            get { return this.databaseInfo != null && this.databaseInfo.IsInActiveTransaction; }
        }

        /// <summary>Internal id of the client (Mandant).</summary>
        public int MdtId { get; set; }

        /// <summary>Consultant number (Berater).</summary>
        public int Consult { get; set; }

        /// <summary>Client number (Mandant).</summary>
        public int Client { get; set; }

        /// <summary>Begin of the fiscal year as JJJJMMTT.</summary>
        public int WjBegin { get; set; }

        /// <summary>End of the fiscal year as JJJJMMTT.</summary>
        public int WjEnd { get; set; }

        /// <summary>Id of the fiscal year.</summary>
        public int WjId { get; set; }

        /// <summary>Calendar year in which the fiscal year begins.</summary>
        public int CalendarYearOfWjBegin
        {
            get { return this.WjBegin / 10000; }
        }

        /// <summary>Name of the client.</summary>
        public string ClientName { get; set; }

        /// <summary>Name of the client with its additions.</summary>
        public string ClientNameExtended { get; set; }

        /// <summary>Base currency of the client (e.g. "EUR").</summary>
        public string Basiswaehrung { get; set; }

        /// <summary>User name recorded in the transactions.</summary>
        public string NukoUser { get; set; }

        /// <summary>Describes the transactions begun with this context.</summary>
        public string TransactionDescription { get; set; }

        /// <summary>Purpose of the accounts (Rechnungslegungszweck).</summary>
        public short Rechnungslegungszweck { get; set; }

        /// <summary>Cost accounting system of the client.</summary>
        public int KostSystemId { get; set; }

        /// <summary>Cost accounting system shown in the UI.</summary>
        public int KostSystemUi { get; set; }

        /// <summary>Number of the client in the central master data.</summary>
        public int ZmsdNumber { get; set; }

        /// <summary>Number of the client in the Wipro programs.</summary>
        public int WiproNumber { get; set; }

        /// <summary>Area of the client.</summary>
        public int BereichsId { get; set; }

        /// <summary>Length of the ledger account numbers.</summary>
        public short LaengeSachKtoNr { get; set; }

        /// <summary>Chart of accounts (Standardkontenrahmen) of the client.</summary>
        public int Skr { get; set; }

        /// <summary>National law the client's accounts follow.</summary>
        public string NationalesRecht { get; set; }

        /// <summary>Folder of the client's files.</summary>
        public string BmPath { get; set; }

        /// <summary>Folder of the client's files of the fiscal year.</summary>
        public string BmjPath { get; set; }

        /// <summary>Whether the client's files are kept per fiscal year (see <see cref="BmjPath"/>).</summary>
        public bool IsMandantBmj { get; set; }

        /// <summary>Whether the work items of the context may not change data.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Whether the client keeps separate books.</summary>
        public bool GetrennteBearbeitung { get; set; }

        /// <summary>Version of the data the context has read.</summary>
        public TemporalDataVersion TemporalDataVersion
        {
            get { return this.temporalDataVersion; }
            set { this.temporalDataVersion = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Whether the context names no client: neither an internal id nor a consultant and client number.
        /// </summary>
        public bool IsEmpty()
        {
            return this.MdtId == 0 && this.Consult == 0 && this.Client == 0;
        }

        /// <summary>
        /// Whether the other context names the same data path, client and fiscal year.
        /// </summary>
        public bool IsEqual(IContext other)
        {
            Context c = other as Context;
            if (c == null)
            {
                return false;
            }
            return string.Equals(this.Datapath, c.Datapath, StringComparison.OrdinalIgnoreCase)
                && this.MdtId == c.MdtId
                && this.Consult == c.Consult
                && this.Client == c.Client
                && this.WjBegin == c.WjBegin;
        }

        /// <summary>
        /// A copy of the context with its own database info and data version.
        /// </summary>
        public object Clone()
        {
            Context clone = (Context)this.MemberwiseClone();
            if (this.databaseInfo != null)
            {
                clone.databaseInfo = (DatabaseInfo)this.databaseInfo.Clone();
            }
            if (this.temporalDataVersion != null)
            {
                clone.temporalDataVersion = new TemporalDataVersion(this.temporalDataVersion.TransactionNumber);
            }
            return clone;
        }

        /// <summary>
        /// A copy of the context whose database info carries no transaction.
        /// </summary>
        public IContext CloneWithoutTransaction()
        {
            Context clone = (Context)this.Clone();
            if (this.databaseInfo != null)
            {
                clone.databaseInfo = this.databaseInfo.CloneWithoutTransaction();
            }
            return clone;
        }

        /// <summary>
        /// Takes over every value of the other context, so holders of this instance see them.
        /// </summary>
        /// <param name="other">The context whose values are taken.</param>
        public void Set(Context other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            Context copy = (Context)other.Clone();
            this.databaseInfo = copy.databaseInfo;
            this.temporalDataVersion = copy.temporalDataVersion;
            this.MdtId = copy.MdtId;
            this.Consult = copy.Consult;
            this.Client = copy.Client;
            this.WjBegin = copy.WjBegin;
            this.WjEnd = copy.WjEnd;
            this.WjId = copy.WjId;
            this.ClientName = copy.ClientName;
            this.ClientNameExtended = copy.ClientNameExtended;
            this.Basiswaehrung = copy.Basiswaehrung;
            this.NukoUser = copy.NukoUser;
            this.TransactionDescription = copy.TransactionDescription;
            this.Rechnungslegungszweck = copy.Rechnungslegungszweck;
            this.KostSystemId = copy.KostSystemId;
            this.KostSystemUi = copy.KostSystemUi;
            this.ZmsdNumber = copy.ZmsdNumber;
            this.WiproNumber = copy.WiproNumber;
            this.BereichsId = copy.BereichsId;
            this.LaengeSachKtoNr = copy.LaengeSachKtoNr;
            this.ReadOnly = copy.ReadOnly;
            this.GetrennteBearbeitung = copy.GetrennteBearbeitung;
            this.Skr = copy.Skr;
            this.NationalesRecht = copy.NationalesRecht;
            this.BmPath = copy.BmPath;
            this.BmjPath = copy.BmjPath;
            this.IsMandantBmj = copy.IsMandantBmj;
        }

        /// <summary>
        /// What differs between this context and the other one. A missing other context counts
        /// as a change of everything.
        /// </summary>
        /// <param name="other">The context compared with.</param>
        public ContextChangeInfo GetContextChangeInfo(Context other)
        {
            if (other == null)
            {
                return new ContextChangeInfo(true, true, true, true);
            }
            bool datapathChanged = !string.Equals(this.Datapath, other.Datapath, StringComparison.OrdinalIgnoreCase);
            bool obChanged = datapathChanged || this.MdtId != other.MdtId || this.Consult != other.Consult || this.Client != other.Client;
            bool wjBeginChanged = this.WjBegin != other.WjBegin;
            bool versionChanged = this.TransactionNumber() != other.TransactionNumber();
            return new ContextChangeInfo(obChanged, wjBeginChanged, datapathChanged, versionChanged);
        }

        /// <summary>
        /// Takes the data version reached by a change of the inventory.
        /// </summary>
        /// <param name="refreshInfo">What the change touched; its version, when it has one, wins.</param>
        public void UpdateTemporalDataVersion(RefreshInfo refreshInfo)
        {
            if (refreshInfo == null || refreshInfo.TemporalDataVersion == null)
            {
                return;
            }
            if (this.temporalDataVersion == null || refreshInfo.TemporalDataVersion.TransactionNumber > this.temporalDataVersion.TransactionNumber)
            {
                this.temporalDataVersion = new TemporalDataVersion(refreshInfo.TemporalDataVersion.TransactionNumber);
            }
        }

        private int TransactionNumber()
        {
            return this.temporalDataVersion == null ? 0 : this.temporalDataVersion.TransactionNumber;
        }

        /// <summary>Same data path, client and fiscal year.</summary>
        public override bool Equals(object obj)
        {
            return this.IsEqual(obj as IContext);
        }

        /// <summary>Hash over data path, client and fiscal year.</summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = this.Datapath != null ? this.Datapath.ToUpperInvariant().GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ this.MdtId;
                hashCode = (hashCode * 397) ^ this.Consult;
                hashCode = (hashCode * 397) ^ this.Client;
                hashCode = (hashCode * 397) ^ this.WjBegin;
                return hashCode;
            }
        }

        /// <summary>Data path, consultant, client, internal id and fiscal year.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}/{2} MdtId={3} WJ={4}", this.Datapath, this.Consult, this.Client, this.MdtId, this.WjBegin);
        }
        #endregion
    }
}
