/*
 * Holds one record of a database operation: which operation ran, how long it took and how many
 * rows it loaded, stamped with the time the record was made.
 */
namespace TallaRen
{
    using System;

    /// ----------------------------------------------------------------------------------------------------
    /// <summary>
    /// Statistik über geladene Zeiten </summary>
    /// <returns>Keine.</returns>
    /// <errorhandling>Keine.</errorhandling>
    /// ----------------------------------------------------------------------------------------------------
    public class LoadTimeStat
    {
        public DbOp Operation;
        public TimeSpan LoadingTime;
        public int RowsLoaded;
        public DateTime TimeStamp;

        public LoadTimeStat()
        {
            Operation = DbOp.NoOp;
            LoadingTime = TimeSpan.Zero;
            RowsLoaded = 0;
            // Local time at construction, not necessarily the time the operation ran.
            TimeStamp = DateTime.Now;
        }
    }
}
