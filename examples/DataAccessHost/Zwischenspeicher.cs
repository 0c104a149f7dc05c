using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace DataAccessHost
{
    /// <summary>
    /// The job <c>zwischenspeichern</c>: the data layer's caches.
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Keeps the cases in a named data cache (DataCacheManager) and takes them out again, shows the memory cache of
        /// the program (MemoryCacheService, as its configuration names it), and reads the cases through cached sessions
        /// without a statement and with a filter: a case added meanwhile shows only to a reader of the data version its
        /// insert made. A data cache without a name is refused.
        /// </summary>
        private void Zwischenspeichern(Context context)
        {
            var manager = this.Services.Get<IDataCacheManager>();
            IDataCache cache = manager.GetCache(context.DatabaseInfo, "Faelle");
            cache.Add(this.DataAccess.Read<ITmVerwaltungList>(context, this.Faelle(context, 0m)));
            Console.WriteLine("DataCacheManager.GetCache(Faelle): {0} Fälle, derselbe Speicher {1}, enthalten {2}",
                cache.GetMappedDataObjectList<ITmVerwaltungList>().Count, ReferenceEquals(cache, manager.GetCache(context.DatabaseInfo, "Faelle")), manager.Contains("Faelle"));
            manager.Remove("Faelle");
            Console.WriteLine("  entfernt: enthalten {0}", manager.Contains("Faelle"));

            Torderel.Irw.Kernel.Business.ServiceCache speicher = this.Services.Get<IMemoryCacheService>().Cache;
            Console.WriteLine("MemoryCacheService: {0}, {1} MB, {2} %, alle {3}", speicher.Name, speicher.MemoryLimitMegabytes, speicher.PhysicalMemoryLimitPercentage, speicher.PollingInterval);

            var caching = this.Services.Get<ICachingService>();
            IFilter filter = this.Statements.CreateFilter();
            filter.And.Compare(context.DatabaseInfo, "TmVerwaltung", "Betrag", 100m, CompareType.GreaterEqual);
            using (ISpecificSqlSmartSource<ITmVerwaltungList, ITmVerwaltung> alle = caching.NewSqlSmartSession<ITmVerwaltungList, ITmVerwaltung, TmVerwaltungSmart>(TimeSpan.FromMinutes(5)))
            using (ISpecificSqlSmartSource<ITmVerwaltungList, ITmVerwaltung> gefiltert = caching.NewSqlSmartSession<ITmVerwaltungList, ITmVerwaltung, TmVerwaltungSmart>(filter, TimeSpan.FromMinutes(5)))
            {
                Console.WriteLine("Sitzung ohne Anweisung: {0} Fälle, mit Filter (Betrag >= 100): {1}", alle.Read(context).Count, gefiltert.Read(context).Count);
                var neu = new TmVerwaltungSmartList();
                int nummer = this.DataAccess.Read<ITmVerwaltungList>(context, this.Faelle(context, 0m)).Count + 100;
                neu.Add(Fall(nummer, 500m));
                context.TransactionDescription = "Zwischenspeichern";
                this.DataAccess.InsertSmartList(context, neu);
                Console.WriteLine("  nach neuem Fall {0}: zwischengespeichert {1} und {2}", nummer, alle.Read(context).Count, gefiltert.Read(context).Count);
                using (ISpecificSqlSmartSource<ITmVerwaltungList, ITmVerwaltung> frisch = caching.NewSqlSmartSession<ITmVerwaltungList, ITmVerwaltung, TmVerwaltungSmart>(filter, TimeSpan.Zero))
                {
                    // The cached rows are versioned: a reader of the same data version takes them however old they are;
                    // one of the version the insert made reads them again.
                    var neuerStand = (Context)context.Clone();
                    neuerStand.TemporalDataVersion = new TemporalDataVersion(this.DataAccess.GetTransactionNumber(context.DatabaseInfo, context.MdtId));
                    Console.WriteLine("  neu gelesen (mit Filter, Stand {0}): {1}", neuerStand.TemporalDataVersion.TransactionNumber, frisch.Read(neuerStand).Count);
                }
            }

            try
            {
                manager.GetCache(context.DatabaseInfo, null);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Zwischenspeicher ohne Namen: abgelehnt ({0})", ex.ParamName);
            }
        }
    }
}
