/*
 * Runs the versionen job: it pins one case by number and renames it in two writes, recording the
 * transaction number before the writes and after each one. It then reads that case at the older
 * numbers, as a delta and with its current name. A separate transaction stores and reads back the
 * table's version. The valid-history service is asked about the pinned case and about a hand-built
 * list of names by period. The transaction numbers gathered first drive every later read, so the
 * steps must run in this order.
 */
using System;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace DataAccessHost
{
    /// <summary>
    /// The job <c>versionen</c>: the versions of a case (every write closes a row and inserts its next version).
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Renames the first case twice, reads it as it was before and after the first renaming (ReadOlderVersion), asks
        /// for the rows changed since (ReadDelta), keeps and reads the table's version (Versiondat) and asks for the
        /// history of its name (ValidHistoryService: the cases have none; the host's own list of a case's names by period
        /// has, a field without a history has none). A delta without the version of the list is refused.
        /// </summary>
        private void Versionen(Context context)
        {
            // Null means the context reads the current state, not a fixed older one.
            TemporalDataVersion aktuell = this.DataAccess.GetTemporalDataVersion(context);
            Console.WriteLine("GetTemporalDataVersion: {0}", aktuell == null ? "keine (aktueller Stand)" : aktuell.TransactionNumber.ToString());
            // The description is set on the context before the two writes below.
            context.TransactionDescription = "Versionen";
            IExtendedSelectStatement erster = this.Faelle(context, 0m);
            // Pins the lowest case number, taken from a sorted read of all current cases, so every
            // later read sees only that case.
            erster.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", "LfdNr", this.DataAccess.Read<ITmVerwaltungList>(context, this.Faelle(context, 0m))[0].LfdNr, CompareType.Equal);
            // The transaction number before the writes; the older read and the delta below start
            // from it.
            int vorher = this.DataAccess.GetTransactionNumber(context.DatabaseInfo, context.MdtId);
            int[] versionen = new int[2];
            for (int i = 0; i < 2; i++)
            {
                // Read afresh in each pass, so the second write changes the row that the first
                // write left current.
                ITmVerwaltungList fall = this.DataAccess.Read<ITmVerwaltungList>(context, erster);
                fall[0].Dateiname = "Version-" + (i + 1) + ".eor";
                this.DataAccess.Write(context, fall);
                // After each write the client's transaction number is recorded: versionen[0] after
                // the name Version-1.eor, versionen[1] after Version-2.eor.
                versionen[i] = this.DataAccess.GetTransactionNumber(context.DatabaseInfo, context.MdtId);
            }

            Console.WriteLine("Umbenannt in Transaktion {0} und {1}", versionen[0], versionen[1]);
            // Two older reads: as at the number before the writes and as at the first renaming.
            foreach (int version in new[] { vorher, versionen[0] })
            {
                ITmVerwaltungList alt = this.DataAccess.ReadOlderVersion<ITmVerwaltungList>(context, new TemporalDataVersion(version), erster).Value;
                Console.WriteLine("ReadOlderVersion (Stand {0}): {1}", version, string.Join(", ", alt.Select(f => f.Dateiname)));
            }

            Console.WriteLine("Aktuell: {0}", this.DataAccess.Read<ITmVerwaltungList>(context, erster)[0].Dateiname);
            try
            {
                // Asks for the rows inserted since the number before the writes; any failure
                // prints only the exception type, so the job goes on.
                var delta = new DeltaReadingParam { DeltaType = VersionType.DeltaInserted, VersionOfList = new TemporalDataVersion(vorher) };
                Console.WriteLine("ReadDelta seit {0}: {1}", vorher, string.Join(", ", this.DataAccess.ReadDelta<ITmVerwaltungList>(context, delta, erster).Value.Select(f => f.Dateiname)));
            }
            catch (Exception ex)
            {
                Console.WriteLine("ReadDelta seit {0}: {1}", vorher, ex.GetType().Name);
            }

            var sql = this.Services.Get<ISqlDataAccessService>();
            var metadaten = (IMetaDataSpecificService)this.Services.Get<ISpecificImplementationManager>().GetInstance(
                new SpecificImplementationIdentifier(context.DatabaseInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService)));
            // The table's FileId from the metadata is the key into Versiondat.
            int tabelle = metadaten.Table("TmVerwaltung").FileId;
            // Writes and reads back inside one transaction, commits, then reads again outside it;
            // Console.Write leaves the line open so both values end up on one line.
            using (IDataTransaction ta = sql.BeginTransaction(context))
            {
                sql.SetVersionInVersiondat(ta, context.MdtId, context.WjBegin, tabelle, versionen[1], 1, 1);
                Console.Write("Versiondat (Tabelle {0}): in der Transaktion {1}", tabelle, sql.GetVersionFromVersiondat(ta, context.MdtId, context.WjBegin, tabelle));
                ta.Commit();
            }

            Console.WriteLine(", danach {0}", sql.GetVersionFromVersiondat(context.DatabaseInfo, context.MdtId, context.WjBegin, tabelle));

            // Asks for the name history of the pinned case as just read; a null result prints
            // keine Historie.
            IValidHistoryList historie = this.Services.Get<IValidHistoryService>().Get(this.DataAccess.Read<ITmVerwaltungList>(context, erster), "Dateiname");
            Console.WriteLine("ValidHistoryService.Get(Dateiname): {0}", historie == null ? "keine Historie" : historie.Count + " Einträge");
            // Four periods, two per name, added newest first, with each period's bounds given as
            // numbers in year-month-day order.
            var staende = new Namensstaende();
            staende.Add("Version-2.eor", 20261001, 20261231);
            staende.Add("Version-2.eor", 20260701, 20260930);
            staende.Add("Version-1.eor", 20260401, 20260630);
            staende.Add("Version-1.eor", 20260101, 20260331);
            // The same list is asked about two fields; each result prints every value with its
            // valid-from and valid-to formatted as yyyyMMdd.
            foreach (string feld in new[] { "Dateiname", "DatumVon" })
            {
                historie = this.Services.Get<IValidHistoryService>().Get(staende, feld);
                Console.WriteLine("ValidHistoryService.Get(Namensstände, {0}): {1}", feld, historie == null ? "keine Historie"
                    : string.Join(", ", historie.Select(h => string.Format(CultureInfo.InvariantCulture, "{0} {1:yyyyMMdd}-{2:yyyyMMdd}", h.Value, h.ValidFrom, h.ValidTo))));
            }

            try
            {
                // Only builds the object. An ArgumentException from setting a null list version is
                // caught and its parameter name printed; an ArgumentNullException would be caught
                // here too, as it derives from ArgumentException.
                new DeltaReadingParam { DeltaType = VersionType.DeltaInserted, VersionOfList = null };
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine("Delta ohne Stand der Liste: abgelehnt ({0})", ex.ParamName);
            }
        }
    }
}
