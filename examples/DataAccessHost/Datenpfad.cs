using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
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
        /// its snapshot isolation, its broker). Detaching the databases of a folder that is not there does nothing; a
        /// database made with its files in a folder of the data path is detached, attached again and deleted with it.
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

            // A database of its own with its files in a folder of the data path: detached (its files stay), attached
            // again, and deleted with the folder; a mistyped folder deletes nothing.
            string name = "Altbestand" + context.Consult + "_" + context.Client;
            string ordner = Path.Combine(db.Datapath, name);
            string datei = Path.Combine(ordner, name + ".mdf");
            var admin = this.Services.Get<ISqlAdmin>();
            Ausfuehren("master", "DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@name) + N' ON (NAME = ' + QUOTENAME(@name) + N', FILENAME = ' + QUOTENAME(@mdf, '''')"
                + " + N') LOG ON (NAME = ' + QUOTENAME(@name + N'_log') + N', FILENAME = ' + QUOTENAME(@ldf, '''') + N')'; EXEC (@sql)", name, datei, Path.Combine(ordner, name + "_log.ldf"));
            Ausfuehren(name, "CREATE TABLE Ablage (Name nvarchar(50)); INSERT INTO Ablage VALUES (@name)", name, null, null);
            Console.WriteLine("{0} angelegt: {1}", name, string.Join(", ", Directory.GetFiles(ordner).Select(Path.GetFileName).OrderBy(f => f)));
            Console.WriteLine("DetachDatabases({0}): {1}, auf dem Server: {2}, Dateien: {3}", name, manager.DetachDatabases(db, ordner, true, false).Value,
                admin.ExistDatabase(datei, false), Directory.GetFiles(ordner).Length);
            Console.WriteLine("wieder angehängt: {0}, Zeilen: {1}", admin.ExistDatabase(datei, true), Ausfuehren(name, "SELECT COUNT(*) FROM Ablage", null, null, null));
            string vertippt = ordner + "x";
            Console.WriteLine("DeleteAllDBInPath({0}x): {1}, auf dem Server: {2}", name, manager.DeleteAllDBInPath(db, vertippt, true).Value, admin.ExistDatabase(datei, false));
            Console.WriteLine("DeleteAllDBInPath({0}): {1}, auf dem Server: {2}, Ordner: {3}", name, manager.DeleteAllDBInPath(db, ordner, true).Value,
                admin.ExistDatabase(datei, false), Directory.Exists(ordner));
        }

        /// <summary>Runs the statement on the database with the parameters @name, @mdf and @ldf; its first value.</summary>
        private static object Ausfuehren(string datenbank, string sql, string name, string mdf, string ldf)
        {
            using (var verbindung = new SqlConnection(ConnectionManager.BuildConnectionString(datenbank, null, null)))
            using (var befehl = new SqlCommand(sql, verbindung))
            {
                befehl.Parameters.AddWithValue("@name", (object)name ?? DBNull.Value);
                befehl.Parameters.AddWithValue("@mdf", (object)mdf ?? DBNull.Value);
                befehl.Parameters.AddWithValue("@ldf", (object)ldf ?? DBNull.Value);
                verbindung.Open();
                return befehl.ExecuteScalar();
            }
        }
    }
}
