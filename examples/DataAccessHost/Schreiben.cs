using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace DataAccessHost
{
    /// <summary>
    /// The job <c>schreiben</c>: reads and writes of <see cref="IDataAccessService"/> on the cases of a client's year.
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Counts and reads the cases (all, one by one, as an enumerable, by a stored procedure, an aggregate), draws two
        /// new numbers, inserts two cases by bulk copy (as a smart list and as an enumerable), changes them as a new
        /// version (WriteList) and marks them in one bulk update in a transaction of its own; then the transaction numbers
        /// and the data access information. A bulk update with a row callback is refused.
        /// </summary>
        private void Schreiben(Context context)
        {
            IDatabaseInfo db = context.DatabaseInfo;
            context.TransactionDescription = "Schreiben";
            Console.WriteLine("Count: {0}, ReadAll: {1}", this.DataAccess.Count(context, this.Aktuelle(context, 0m)), this.DataAccess.ReadAll<ITmVerwaltungList>(context).Count);
            decimal summe = 0m;
            int anzahl = this.DataAccess.ForEach<TmVerwaltungSmart>(context, this.Aktuelle(context, 0m), f => summe += f.Betrag);
            Console.WriteLine("ForEach: {0} Fälle, Summe {1:0.00}", anzahl, summe);
            using (ISmartEnumerable<TmVerwaltungSmart> faelle = this.DataAccess.GetSmartEnumerable<TmVerwaltungSmart>(context, this.Aktuelle(context, 100m), f => f.Betrag < 1000m))
            {
                Console.WriteLine("GetSmartEnumerable (100 bis 1000): {0}", string.Join(", ", faelle.Select(f => f.Dateiname)));
            }

            ITmVerwaltungList stp = this.DataAccess.ReadStP<ITmVerwaltungList>(db, "TORDEREL.p_tm_Verwaltung_Aktuell", "MdtId", context.MdtId, "WJ", context.WjBegin);
            Console.WriteLine("ReadStP p_tm_Verwaltung_Aktuell({0}): {1} Fälle, Parameter {2}", string.Join(", ", stp.Select(f => f.LfdNr)), stp.Count,
                string.Join(", ", this.DataAccess.GetSTPParamsInfo(db, "TORDEREL.p_tm_Verwaltung_Aktuell")));
            object hoechste = this.DataAccess.ExecuteScalar(context, "SELECT MAX(LfdNr) FROM TORDEREL.u_tm_Verwaltung WHERE MdtId = @MdtId AND WJ = @WJ", "@MdtId", context.MdtId, "@WJ", context.WjBegin);
            Console.WriteLine("ExecuteScalar MAX(LfdNr): {0}", hoechste);

            // The number pool starts above the highest number, as the Telemodul raises it before it draws one.
            this.DataAccess.ExecuteStoredProcedure(db, "TORDEREL.p_p_dzs_SeqNum_StockUp", "MdtId", context.MdtId, "WJ", context.WjBegin, "Pool", "IRW_Data",
                "SubPool", typeof(TmVerwaltungList).Name, "MinTop", Convert.ToInt32(hoechste, CultureInfo.InvariantCulture) + 1);
            int nummer = this.DataAccess.CreateIdentifierAsync<TmVerwaltungList>(db, context.MdtId, context.WjBegin, 2, CancellationToken.None).Result;
            Console.WriteLine("CreateIdentifierAsync (2 Nummern): {0}", nummer);

            var neu = new TmVerwaltungSmartList();
            neu.Add(Fall(nummer, 42.10m));
            Console.WriteLine("InsertSmartList: {0}", this.DataAccess.InsertSmartList(context, neu).Value);
            Console.WriteLine("InsertSmartEnumerable: {0}", this.DataAccess.InsertSmartEnumerable(context, new[] { Fall(nummer + 1, 57.90m) }).Value);

            IExtendedSelectStatement neue = this.Faelle(context, 0m);
            neue.Where.And.Compare(db, "TmVerwaltung", "LfdNr", nummer, CompareType.GreaterEqual);
            ITmVerwaltungList geaendert = this.DataAccess.Read<ITmVerwaltungList>(context, neue);
            foreach (ITmVerwaltung fall in geaendert)
            {
                fall.Betrag += 100m;
            }

            Console.WriteLine("WriteList (Betrag + 100): {0}", this.DataAccess.WriteList(context, new List<IExtendedMappedDataObjectList> { geaendert }, null).Value);
            Console.WriteLine("  danach: {0}", string.Join("; ", this.DataAccess.Read<ITmVerwaltungList>(context, neue).Select(Beschreibe)));

            var sql = this.Services.Get<ISqlDataAccessService>();
            ITmVerwaltungList markiert = this.DataAccess.Read<ITmVerwaltungList>(context, neue);
            foreach (ITmVerwaltung fall in markiert)
            {
                fall.Herkunft = "Sammelaenderung";
            }

            using (IDataTransaction ta = sql.BeginTransaction(context))
            {
                Console.WriteLine("Transaktion {0}: GetTransactionNumber {1}", ta.TransactionNumber, this.DataAccess.GetTransactionNumber(InTransaktion(context, ta)));
                DataTable zeilen = markiert.DataContainer;
                Console.WriteLine("UpdateDataBulk: {0}", sql.UpdateDataBulk(ta, zeilen, null, this.Sammelaenderung(context), null, Nummern, null));
                try
                {
                    sql.UpdateDataBulk(ta, zeilen, null, this.Sammelaenderung(context), null, Nummern, p => { });
                }
                catch (NotSupportedException ex)
                {
                    Console.WriteLine("UpdateDataBulk mit Rückruf: abgelehnt ({0})", ex.Message);
                }

                ta.Commit();
            }

            Console.WriteLine("  danach: {0}", string.Join("; ", this.DataAccess.Read<ITmVerwaltungList>(context, neue).Select(f => f.LfdNr + " " + f.Herkunft)));
            Console.WriteLine("GetTransactionNumber (Mandant {0}): {1}", context.MdtId, this.DataAccess.GetTransactionNumber(db, context.MdtId));
            IContext ta2 = this.DataAccess.StartTransaction(context);
            Console.WriteLine("GetConsistentTransactionNumber: {0}", this.DataAccess.GetConsistentTransactionNumber(ta2));
            this.DataAccess.AbortTransaction(ta2);
            var info = new SqlConnectionStringBuilder(this.DataAccess.GetInternalDataAccessInfo(db).Data.ToString());
            Console.WriteLine("GetInternalDataAccessInfo: Server {0}, Datenbank {1}", info.DataSource, info.InitialCatalog);
        }

        /// <summary>
        /// The cases as statements alone select them (Count, ForEach and enumerables take the statement as it is): the
        /// client's year and the current versions named.
        /// </summary>
        private IExtendedSelectStatement Aktuelle(Context context, decimal mindestbetrag)
        {
            IExtendedSelectStatement select = this.Faelle(context, mindestbetrag);
            select.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", "MdtId", context.MdtId, CompareType.Equal);
            select.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", "WJ", context.WjBegin, CompareType.Equal);
            select.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", "DelVersion", int.MaxValue, CompareType.Equal);
            return select;
        }

        private static Context InTransaktion(Context context, IDataTransaction ta)
        {
            var result = (Context)context.Clone();
            result.DatabaseInfo = (DatabaseInfo)ta.CreateDatabaseInfo();
            return result;
        }

        private static TmVerwaltungSmart Fall(int nummer, decimal betrag)
        {
            return new TmVerwaltungSmart
            {
                LfdNr = nummer,
                Dateiname = "Neu-" + nummer + ".eor",
                Betrag = betrag,
                Festschreibestatus = '0',
                Erstellung = DateTime.Today,
                Bearbeitet = DateTime.Today
            };
        }

        /// <summary>The numbers of the changed rows, as the bulk update takes them (",1,2,").</summary>
        private static object Nummern(DataRow[] rows)
        {
            return "," + string.Join(",", rows.Select(r => r["LfdNr"])) + ",";
        }

        /// <summary>One statement marks the current versions of all rows given.</summary>
        private SqlCommand Sammelaenderung(Context context)
        {
            var sql = this.Services.Get<ISqlDataAccessService>();
            SqlCommand command = sql.CreateCommand("UPDATE TORDEREL.u_tm_Verwaltung SET Herkunft = 'Sammelaenderung' WHERE MdtId = @MdtId AND WJ = @WJ"
                + " AND DelVersion = 2147483647 AND CHARINDEX(',' + CAST(LfdNr AS varchar(10)) + ',', @Nummern) > 0", CommandType.Text);
            sql.CreateParameter(command, "@MdtId", context.MdtId, "@WJ", context.WjBegin, "@Nummern", string.Empty);
            return command;
        }
    }
}
