using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace DataAccessHost
{
    /// <summary>
    /// The job <c>asynchron</c>: the data layer's asynchronous reads.
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Reads the cases through the Task members of <see cref="IDataAccessService"/> side by side, through
        /// <see cref="IAsyncSqlDataAccessService"/> (a reader of a statement, a procedure's table, a list of a procedure), and
        /// draws a number through a procedure whose result a data access background worker hands back to the shell's
        /// thread. A read whose cancellation was asked for before it started is cancelled.
        /// </summary>
        private void Asynchron(Context context)
        {
            IDatabaseInfo db = context.DatabaseInfo;
            Task<int> anzahl = this.DataAccess.CountAsync(context, this.Aktuelle(context, 0m), CancellationToken.None);
            Task<ITmVerwaltungList> liste = this.DataAccess.ReadAsync<ITmVerwaltungList>(context, this.Faelle(context, 100m), CancellationToken.None);
            Task<object> hoechster = this.DataAccess.ExecuteScalarAsync(context, "SELECT MAX(Betrag) FROM TORDEREL.u_tm_Verwaltung WHERE MdtId = @MdtId", CancellationToken.None, "@MdtId", context.MdtId);
            Task.WaitAll(anzahl, liste, hoechster);
            Console.WriteLine("CountAsync: {0}, ReadAsync (Betrag >= 100): {1}, ExecuteScalarAsync MAX(Betrag): {2:0.00}", anzahl.Result, Nummern(liste.Result), hoechster.Result);

            var async = this.Services.Get<IAsyncSqlDataAccessService>();
            int zeilen = 0;
            using (IDataReader reader = async.ExecuteReaderAsync(db, "SELECT LfdNr FROM TORDEREL.u_tm_Verwaltung WHERE MdtId = " + context.MdtId, CancellationToken.None).Result)
            {
                while (reader.Read())
                {
                    zeilen++;
                }
            }

            DataTable tabelle = async.ExecuteStoredProcedureDTAsync(db, "TORDEREL.p_tm_Verwaltung_Aktuell", CancellationToken.None, "MdtId", context.MdtId, "WJ", context.WjBegin).Result;
            ITmVerwaltungList stp = async.ReadStPAsync<ITmVerwaltungList>(db, "TORDEREL.p_tm_Verwaltung_Aktuell", CancellationToken.None, "MdtId", context.MdtId, "WJ", context.WjBegin).Result;
            Console.WriteLine("AsyncSqlDataAccessService: ExecuteReaderAsync {0} Zeilen, ExecuteStoredProcedureDTAsync {1} Zeilen, ReadStPAsync {2}", zeilen, tabelle.Rows.Count, Nummern(stp));

            CompletedEventArgs<int> ergebnis = null;
            int thread = Thread.CurrentThread.ManagedThreadId;
            int rueckrufThread = 0;
            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartNew(60000))
            {
                this.DataAccess.ExecuteStoredProcedureAsync(db, "TORDEREL.p_p_dzs_SeqNum_Next", cancelManager, e => { ergebnis = e; rueckrufThread = Thread.CurrentThread.ManagedThreadId; },
                    "MdtId", context.MdtId, "WJ", context.WjBegin, "Pool", "DataAccessHost", "SubPool", "Asynchron", "Count", 1);
                while (ergebnis == null)
                {
                    // The background worker calls back on this (the shell's) thread: its messages are handled meanwhile.
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }

            Console.WriteLine("ExecuteStoredProcedureAsync mit Rückruf: Nummer {0}, Fehler {1}, im Thread der Shell {2}", ergebnis.Result, ergebnis.Error == null ? "keiner" : ergebnis.Error.Message, rueckrufThread == thread);

            using (var abbruch = new CancellationTokenSource())
            {
                abbruch.Cancel();
                try
                {
                    this.DataAccess.ReadAsync<ITmVerwaltungList>(context, this.Faelle(context, 0m), abbruch.Token).Wait();
                }
                catch (AggregateException ex)
                {
                    Console.WriteLine("ReadAsync nach Abbruch: {0}", ex.InnerException.GetType().Name);
                }
            }
        }
    }
}
