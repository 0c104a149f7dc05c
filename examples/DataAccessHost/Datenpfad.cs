using System;
using System.IO;
using Torderel.Framework.Data;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.DataAccess;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace DataAccessHost
{
    /// <summary>
    /// The job <c>datenpfad</c>: the checks of the data path and its database.
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Asks the database manager whether the data path's server is usable, clears the connection pools, and runs the
        /// checks of the host's data access specific service on the database of the data path (it exists, its version,
        /// its snapshot isolation, its broker). Detaching the databases of a folder that is not there does nothing.
        /// </summary>
        private void Datenpfad(Context context)
        {
            var db = (DatabaseInfo)context.DatabaseInfo;
            var manager = this.Services.Get<IDbManager>();
            Console.WriteLine("IsUsableDatapath({0}): {1}, ClearConnectionPools: {2}", db.Datapath, manager.IsUsableDatapath(db).Value, manager.ClearConnectionPools(db).Value);
            var pruefung = (IDataAccessSpecificService)this.Services.Get<ISpecificImplementationManager>().GetInstance(
                new SpecificImplementationIdentifier(db.SpecificServiceComponentName, typeof(IDataAccessSpecificService)));
            var basis = (DataAccessSpecificBase)pruefung;
            ITorderelSqlConnection verbindung = manager.GetTorderelConnection(db);
            Console.WriteLine("CheckDatapathExists: {0}, CheckDatabaseVersion: {1}, CheckSnapshotIsolation: {2}, CheckBroker: {3}",
                pruefung.CheckDatapathExists(db).Value, pruefung.CheckDatabaseVersion(db, verbindung).Value, basis.CheckSnapshotIsolation(db, verbindung).Value, basis.CheckBroker(db, verbindung).Value);
            string fehlt = Path.Combine(db.Datapath, "fehlt");
            Console.WriteLine("DetachDatabases({0}): {1}", fehlt, manager.DetachDatabases(db, fehlt, false, false).Value);
        }
    }
}
