using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The working context of a work item: the data path and database of the client, the client
    /// itself (consultant, client number, internal id) and the fiscal year.
    /// </summary>
    public interface IContext : ICloneable
    {
        /// <summary>Database the context works on.</summary>
        DatabaseInfo DatabaseInfo { get; set; }

        /// <summary>Internal id of the client (Mandant).</summary>
        int MdtId { get; set; }

        /// <summary>Consultant number (Berater).</summary>
        int Consult { get; set; }

        /// <summary>Client number (Mandant).</summary>
        int Client { get; set; }

        /// <summary>Begin of the fiscal year as JJJJMMTT.</summary>
        int WjBegin { get; set; }

        /// <summary>Describes the transactions begun with this context.</summary>
        string TransactionDescription { get; set; }

        /// <summary>Version of the data the context has read.</summary>
        TemporalDataVersion TemporalDataVersion { get; set; }

        /// <summary>Cost accounting system of the client.</summary>
        int KostSystemId { get; set; }

        /// <summary>Cost accounting system shown in the UI.</summary>
        int KostSystemUi { get; set; }

        /// <summary>Calendar year in which the fiscal year begins.</summary>
        int CalendarYearOfWjBegin { get; }

        /// <summary>Name of the client.</summary>
        string ClientName { get; set; }

        /// <summary>Base currency of the client (e.g. "EUR").</summary>
        string Basiswaehrung { get; set; }

        /// <summary>User name recorded in the transactions.</summary>
        string NukoUser { get; set; }

        /// <summary>Length of the ledger account numbers.</summary>
        short LaengeSachKtoNr { get; set; }

        /// <summary>Data path of the database.</summary>
        string Datapath { get; set; }

        /// <summary>Whether the context names no client.</summary>
        bool IsEmpty();

        /// <summary>Whether the other context names the same data path, client and fiscal year.</summary>
        bool IsEqual(IContext other);
    }
}
