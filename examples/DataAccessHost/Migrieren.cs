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
    /// The job <c>migrieren</c>: the database's migration through the data transformation program (Dimitra).
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>The project whose database version the job checks (its row of u_irw_DbVersion).</summary>
        private const string Projekt = "DataAccessHost";

        /// <summary>
        /// Detaches the data path's databases if it lies on removable media, runs Dimitra with the script of a new data
        /// path, and checks the version of the host's own project as a program of that version does: an older stored
        /// version is migrated through Dimitra (none is installed: the run fails); a transformation lock file beside the
        /// database forbids the migration.
        /// </summary>
        private void Migrieren(Context context)
        {
            var db = (DatabaseInfo)context.DatabaseInfo;
            var manager = this.Services.Get<IDbManager>();
            var umgebung = this.Services.Get<ISpecificEnvironmentService>();
            Console.WriteLine("DetachDatabasesOnRemovableMedia: {0}", manager.DetachDatabasesOnRemovableMedia(db).Value);
            Console.WriteLine("ExecuteDimitra(dpsetupdata.xml): {0}", manager.ExecuteDimitra(Projekt, "Anlegen eines neuen Datenpfades", umgebung.GetComponentIdBasis(),
                umgebung.GetProgPathBasis(), "dpsetupdata.xml", db.Datapath).Value);

            var pruefung = this.RootWorkItem.Items.AddNew<DataAccessSpecificBase>();
            pruefung.ProjectName = Projekt;
            ITorderelSqlConnection verbindung = manager.GetTorderelConnection(db);
            Console.WriteLine("CheckDatabaseVersion {0} {1}/{2}: {3}", Projekt, pruefung.DatabaseVersion, pruefung.DatabaseSubVersion, Pruefen(pruefung, db, verbindung));
            string sperre = Path.Combine(Path.GetDirectoryName(verbindung.DatabasePathName), "IrwTrafoSperre.lck");
            Directory.CreateDirectory(Path.GetDirectoryName(sperre));
            File.WriteAllText(sperre, string.Empty);
            try
            {
                Console.WriteLine("mit IrwTrafoSperre.lck: {0}", Pruefen(pruefung, db, verbindung));
            }
            finally
            {
                File.Delete(sperre);
            }
        }

        private static string Pruefen(DataAccessSpecificBase pruefung, DatabaseInfo db, ITorderelSqlConnection verbindung)
        {
            try
            {
                return pruefung.CheckDatabaseVersion(db, verbindung).Value.ToString();
            }
            catch (DatapathException ex)
            {
                return "abgelehnt (" + ex.GetType().Name + ": " + ex.Message + ")";
            }
        }
    }
}
