using System;
using System.Linq;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using SortOrder = Torderel.Framework.Data.StatementManager.SortOrder;

namespace DataAccessHost
{
    /// <summary>A virtual list of cases of the host's own kind (CreateVirtualListExt).</summary>
    public sealed class FallListe : ExtendedVirtualListBase<ITmVerwaltung>
    {
    }

    /// <summary>
    /// The job <c>virtuell</c>: virtual lists of the cases through <see cref="ISpecialDataAccessService"/>.
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Lists the cases in portions of two sorted by a date, a text and an amount (each its own portionizer), reads
        /// from a starting row and around it, reads a row by its key, wraps a list in the host's own list type, creates an
        /// empty one, and refreshes a list after a case was renamed. Sort fields beside a statement are refused.
        /// </summary>
        private void Virtuell(Context context)
        {
            var special = this.Services.Get<ISpecialDataAccessService>();
            foreach (string feld in new[] { "Erstellung", "Dateiname", "Betrag" })
            {
                using (IExtendedVirtualList<ITmVerwaltung> liste = special.CreateVirtualList<ITmVerwaltungList, ITmVerwaltung>(context, this.Portionen(context, feld, SortOrder.Descending), null))
                {
                    Console.WriteLine("Virtuell nach {0} absteigend: {1}", feld, string.Join(", ", Enumerable.Range(0, liste.Count).Select(i => liste[i].LfdNr)));
                }
            }

            ITmVerwaltungList alle = this.DataAccess.Read<ITmVerwaltungList>(context, this.Faelle(context, 0m));
            ITmVerwaltung mitte = alle[alle.Count / 2];
            var ab = new StartingRowParams { Statement = this.Faelle(context, 0m), StartingRow = mitte, Direction = Direction.Forwards, IncludeStartingRow = true, CountRowsToRead = 2 };
            Console.WriteLine("ReadWithStartingRow ab LfdNr {0}: {1}", mitte.LfdNr, Nummern(special.ReadWithStartingRow<ITmVerwaltungList>(context, ab)));
            var umgebung = new SurroundingRowParams { Statement = this.Faelle(context, 0m), StartingRow = mitte, CountRowsToRead = 2 };
            Console.WriteLine("ReadDataSurroundingRow um LfdNr {0}: {1}", mitte.LfdNr, Nummern(special.ReadDataSurroundingRow<ITmVerwaltungList>(context, umgebung)));
            IField lfdNr = this.Statements.CreateExtendedField(context.DatabaseInfo, "TmVerwaltung", "LfdNr");
            IField zaehler = this.Statements.CreateExtendedField(context.DatabaseInfo, "TmVerwaltung", "UebermittlungsZaehler");
            Console.WriteLine("ReadBelegKeyRow LfdNr {0}: {1}", mitte.LfdNr, Nummern(special.ReadBelegKeyRow<ITmVerwaltungList>(context, this.Faelle(context, 0m), mitte.LfdNr, 0, lfdNr, zaehler)));

            FallListe eigene = special.CreateVirtualListExt<ITmVerwaltungList, ITmVerwaltung, FallListe>(context, this.Portionen(context, "LfdNr", SortOrder.Ascending), null);
            Console.WriteLine("CreateVirtualListExt ({0}): {1} Fälle, erster LfdNr {2}", eigene.GetType().Name, eigene.Count, eigene[0].LfdNr);
            Console.WriteLine("CreateEmptyVirtualList: {0} Fälle", special.CreateEmptyVirtualList<ITmVerwaltungList, ITmVerwaltung>().Count);

            // A refresh drops the rows read, so the next read brings their latest data (the portions stay).
            ITmVerwaltung erster = eigene[0];
            IExtendedSelectStatement ersterFall = this.Faelle(context, 0m);
            ersterFall.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", "LfdNr", erster.LfdNr, CompareType.Equal);
            ITmVerwaltungList geaendert = this.DataAccess.Read<ITmVerwaltungList>(context, ersterFall);
            geaendert[0].Dateiname = "Umbenannt-" + erster.LfdNr + ".eor";
            context.TransactionDescription = "Virtuell";
            this.DataAccess.Write(context, geaendert);
            Console.Write("RefreshVirtualList nach Umbenennen von LfdNr {0}: vorher {1}", erster.LfdNr, eigene[0].Dateiname);
            special.RefreshVirtualList(context, eigene.VirtualList);
            Console.WriteLine(", danach {0} ({1} Fälle)", eigene[0].Dateiname, eigene.Count);

            try
            {
                VirtualListParams falsch = this.Portionen(context, "LfdNr", SortOrder.Ascending);
                falsch.SortFields = falsch.Statement.SortFields;
                special.CreateVirtualList<ITmVerwaltungList, ITmVerwaltung>(context, falsch, null);
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine("Sortierfelder neben der Anweisung: abgelehnt ({0})", ex.Message.Split('\n')[0]);
            }
        }

        /// <summary>The parameters of a virtual list of all cases in portions of two, sorted by one field.</summary>
        private VirtualListParams Portionen(Context context, string feld, SortOrder richtung)
        {
            IExtendedSelectStatement select = this.Statements.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, "TmVerwaltung");
            select.SortFields.Add(this.Statements.CreateExtendedField(context.DatabaseInfo, "TmVerwaltung", feld), richtung);
            var parameter = new VirtualListParams { Statement = select, CustomPortionSize = 2 };
            parameter.ListInfo.ListType = ListType.SmartList;
            return parameter;
        }

        private static string Nummern(ITmVerwaltungList liste)
        {
            return liste == null ? "(nichts)" : string.Join(", ", liste.Select(f => f.LfdNr));
        }
    }
}
