/*
 * Checks that a connected SQL Server database matches the version this component expects, and
 * upgrades it with external transformation runs when it is older. CheckDatabaseVersion reads the
 * version row through ReadDatabaseVersion and compares it as integers with the constructor's
 * values. When the database is older, it calls ExecuteMigration, which picks a script through
 * RunDimitraTrafo, runs it, re-reads the version, demands progress, and then lets
 * CheckDatabaseVersion call itself again. CheckDatapathExists creates a missing database by
 * running the setup script with compare version "0". The injected Dimitra object is shared state,
 * so each run overwrites all of its properties before Execute.
 */
using System;
using System.Text;
using System.Globalization;
using System.IO;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Interface;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Validation;

using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

using System.Data.SqlClient;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	/// <summary>
	/// Implementation of the <see cref="IDataAccessSpecificService"/> interface.
	/// </summary>
	public class DataAccessSpecificBase : ServiceBase, IDataAccessSpecificService
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DataAccessSpecificBase"/> class.
		/// </summary>
		public DataAccessSpecificBase()
		{
			// These are the values the database must match. CheckDatabaseVersion parses
			// DatabaseVersion and DatabaseSubVersion as integers, so both must stay numeric
			// strings or every check throws a FormatException. ProjectName selects the row of the
			// version table.
			ProjectName = "IRW";
			DatabaseVersion = "20090416";
			DatabaseSubVersion = "3";
			ProgrammVersion = "IRW V1.0D (BV372)";

            TraceEvent.Obsolete();
		}

		#endregion

		#region Properties

        public string ProjectName { get; set;}
        public string DatabaseVersion { get; set; }
		protected int DatabaseVersionNr
		{
			// Parsed on every access with the invariant culture. A null DatabaseVersion gives 0,
			// and a non-numeric one throws FormatException.
			get { return Convert.ToInt32(DatabaseVersion, CultureInfo.InvariantCulture); }
        }
        public string DatabaseSubVersion { get; set; }
        protected int DatabaseSubVersionNr
        {
            // Parsed the same way as DatabaseVersionNr; it is compared only when the main versions
            // are equal.
            get { return Convert.ToInt32(DatabaseSubVersion, CultureInfo.InvariantCulture); }
        }
        public string ProgrammVersion { get; set; }

		[ServiceDependency]
        public IValidationManager ValidationManager { get; set; }

        [ServiceDependency]
        public ISpecificEnvironmentService EnvironmentService { get; set; }
        
        [ServiceDependency(Type=typeof(IDimitra))]
        public IDimitra Dimitra { get; set; }
	
        [ServiceDependency(Type = typeof(ISqlAdmin))]
        public ISqlAdmin SqlAdmin { get; set; }

		#endregion

		#region Helpers

        /// <summary>
        /// Runs the transformation with a script that has already been chosen. The data path is
        /// checked first, so an invalid path throws DatapathException before the shared Dimitra
        /// object is touched. Every property is then set from the arguments and the environment
        /// service, so no value from an earlier run carries over. Value is true only when Execute
        /// returns DimitraErrorCode.NONE; any other code leaves it false, and the caller decides
        /// what to do.
        /// </summary>
        protected virtual ServiceResultValueErrorContainerBase<bool> RunDimitraTrafo(DatabaseInfo dbInfo, string cmpVersion, string xmlFile, string infoText)
        {
            ServiceResultValueErrorContainerBase<bool> rs = new ServiceResultValueErrorContainerBase<bool>(ValidationManager);

            if (!EnvironmentService.IsValidDataPath(dbInfo.Datapath))
            {
                throw new DatapathException("DataAccess/Versioning: Ungültiger Kanzlei-Rechnungswesen pro Datenpfad (" + dbInfo.Datapath + ")!");
            }

            Dimitra.Caption = EnvironmentService.GetProductNameDerivat();
            Dimitra.InfoText = infoText;
            Dimitra.TorderelComponentId = EnvironmentService.GetComponentIdBasis();
            Dimitra.CompareVersion = cmpVersion;
            Dimitra.DisableCancel = false;
            Dimitra.DatapathName = dbInfo.Datapath;
            // Script names are resolved against the program base path. Path.Combine returns
            // xmlFile unchanged when it is rooted, so an absolute alternative file is used as
            // given.
            Dimitra.XmlFile = Path.Combine(EnvironmentService.GetProgPathBasis(), xmlFile);

            //RUN Dimitra trafo
            DimitraErrorCode rc = Dimitra.Execute();
            rs.Value = rc == DimitraErrorCode.NONE;

            return rs;
        }

        /// <summary>
        /// Maps a compare version of the form "version/subversion" to a script and an info text,
        /// then delegates to the four-argument overload. Matching is exact string equality ignoring
        /// case, so a value spelled differently from the listed strings falls through. Several
        /// listed versions share one script. An unlisted version uses alternativeXmlFile when that
        /// is non-empty; otherwise MigrationPathException is thrown. Both calls in this class pass
        /// String.Empty, so there an unlisted version always throws.
        /// </summary>
        protected virtual ServiceResultValueErrorContainerBase<bool> RunDimitraTrafo(DatabaseInfo dbInfo, string cmpVersion, string alternativeXmlFile)
        {
            string infoText = String.Empty;
            string xmlFile = String.Empty;

            // "0" is the compare version that CheckDatapathExists passes for a missing database.
            // It selects the setup script for a new data path instead of a migration script.
            if (String.Compare(cmpVersion, "0", StringComparison.OrdinalIgnoreCase) == 0)
            {
                infoText = "Anlegen eines neuen Datenpfades: " + dbInfo.Datapath;
                xmlFile = "dpsetupdata.xml";
            }
            else if (
                String.Compare(cmpVersion, "20080520/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20080708/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20080715/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20080729/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20080731/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20080814/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20080826/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20080909/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20080916/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20080923/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20081007/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20081014/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20081016/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20081020/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20081028/0", StringComparison.OrdinalIgnoreCase) == 0
               )
            {
                infoText = "Datentrafo (" + cmpVersion + ") -- Datenpfad: " + dbInfo.Datapath;
                xmlFile = "Trafo-Db20080520-0.xml";
            }
            else if (
                String.Compare(cmpVersion, "20081103/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20081113/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20081125/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20081202/0", StringComparison.OrdinalIgnoreCase) == 0
               )
            {
                infoText = "Datentrafo (" + cmpVersion + ") -- Datenpfad: " + dbInfo.Datapath;
                xmlFile = "Trafo-Db20081113-0.xml";
            }
            else if (
                String.Compare(cmpVersion, "20081209/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20081209/1", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090127/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090203/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090210/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090217/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090224/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090310/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090319/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090324/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090402/0", StringComparison.OrdinalIgnoreCase) == 0
               )
            {
                infoText = "Datentrafo (" + cmpVersion + ") -- Datenpfad: " + dbInfo.Datapath;
                xmlFile = "Trafo-Db20090127-0.xml";
            }
            else if (
                String.Compare(cmpVersion, "20090416/0", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090416/1", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(cmpVersion, "20090416/2", StringComparison.OrdinalIgnoreCase) == 0
               )
            {
                // This group holds the constructor's DatabaseVersion with sub-versions 0 to 2,
                // below its DatabaseSubVersion of 3. A database already at the current main
                // version but at a lower sub-version is therefore migrated with this script.
                infoText = "Datentrafo (" + cmpVersion + ") -- Datenpfad: " + dbInfo.Datapath;
                xmlFile = "Trafo-Db20090416-0.xml";
            }
            else if (!String.IsNullOrEmpty(alternativeXmlFile))    //work around to generically handle unknown versions
            {
                // Reached only for a version not listed above, and only when the caller supplied
                // an alternative script.
                infoText = "Datentrafo für die interne (Compare-)Version " + cmpVersion;
                xmlFile = alternativeXmlFile;
            }
            else
            {
                throw new MigrationPathException("DataAccess/Versioning: Connected database is too old!");
            }

            return RunDimitraTrafo(dbInfo, cmpVersion, xmlFile, infoText);
        }

        /// <summary>
        /// Reads the database version from database.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="prj">The project name. If defined it will be included in the SQL statement. If empty/null the parameter will be ignored.</param>
        /// <param name="dbVersion">The database version.</param>
        /// <param name="dbSubVersion">The database sub version.</param>
        /// <param name="progVersion">The program version.</param>
        /// <returns>Returns true if version was read successful</returns>
        protected virtual ServiceResultValueErrorContainerBase<bool> ReadDatabaseVersion(ITorderelSqlConnection connection,
            string prj, ref string dbVersion, ref string dbSubVersion, ref string progVersion)
        {
            ServiceResultValueErrorContainerBase<bool> rs = new ServiceResultValueErrorContainerBase<bool>(ValidationManager);

            // The query selects every row of the version table, and the WHERE clause restricts it
            // only when a project name is given. Only the first row the reader returns is used, so
            // without a filter the result depends on a row order the query does not fix.
            StringBuilder statement = new StringBuilder(
                "SELECT Projekt, DbVersion, DbUnterVersion, ProgrammVersion FROM TORDEREL.u_irw_DbVersion"
                );

            if (!String.IsNullOrEmpty(prj))
            {
                statement.Append(" WHERE Projekt=@Projekt;");
            }

            // The connection is opened here and closed in finally, even when the query throws.
            // SqlConnection.Open throws if the connection is already open, so callers must pass it
            // in closed.
            SqlConnection sqlConnection = connection.Connection;
            try
            {
                sqlConnection.Open();

                using (SqlCommand sqlCmd = new SqlCommand(statement.ToString(), sqlConnection))
                {
                    if (!String.IsNullOrEmpty(prj))
                    {
                        sqlCmd.Parameters.AddWithValue("@Projekt", prj);
                    }

                    using (TraceScope tsc = new TraceScope(DataAccessOPCodes.LowLevel.ExecuteReader, sqlCmd.CommandText))
                    {
                        using (SqlDataReader rdr = sqlCmd.ExecuteReader())
                        {
                            // When no row matches, the ref arguments keep the values the caller
                            // passed and Value stays as constructed. CheckDatabaseVersion treats
                            // that as an invalid database.
                            if (rdr.Read())
                            {
                                // ToString on a DBNull column yields an empty string, which makes
                                // the callers' Convert.ToInt32 throw FormatException.
                                dbVersion = rdr["DbVersion"].ToString();
                                dbSubVersion = rdr["DbUnterVersion"].ToString();
                                progVersion = rdr["ProgrammVersion"].ToString();
                                rs.Value = true;
                            }
                        }
                    }
                }

            }
            finally
            {
                sqlConnection.Close();
            }

            return rs;
        }

		#endregion

        #region IDataAccessSpecificService members

        /// <summary>
        /// Checks the database version.
        /// If needed DIMITRA-Trafo will be performed.
        /// </summary>
        /// <param name="dbInfo">The db info.</param>
        /// <param name="connection">The connection.</param>
        public virtual ServiceResultValueErrorContainerBase<bool> CheckDatabaseVersion(DatabaseInfo dbInfo, ITorderelSqlConnection connection)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(connection, "connection");

            ServiceResultValueErrorContainerBase<bool> rs = new ServiceResultValueErrorContainerBase<bool>(ValidationManager);

            string dbVersion = String.Empty;
            string dbSubVersion = String.Empty;
            string programmVersion = String.Empty;

            // The read is filtered by ProjectName, so a version table without a row for this
            // project counts as an invalid database.
            if (!ReadDatabaseVersion(connection, this.ProjectName, ref dbVersion, ref dbSubVersion, ref programmVersion).Value)
            {
                throw new DatapathException("DataAccess/Versioning: Invalid database connected!");
            }

            // Worked example with an expected version 10 and sub-version 3: found 9/5 or 10/1
            // migrates, 10/3 and 10/7 pass, and 11/0 throws as too new. A higher sub-version alone
            // is accepted.
            int dbVersionFound = Convert.ToInt32(dbVersion, CultureInfo.InvariantCulture);
            int dbSubVersionFound = Convert.ToInt32(dbSubVersion, CultureInfo.InvariantCulture);

            //migrate if needed
            if (dbVersionFound < DatabaseVersionNr ||
                (dbVersionFound == DatabaseVersionNr && dbSubVersionFound < DatabaseSubVersionNr))
            {
                // After one migration step the check runs again on the same connection.
                // ExecuteMigration throws unless the version advanced, so the repeated steps climb
                // until the version is reached, overshoots and throws as too new, or a step fails.
                // The result of the recursive call is not used; getting past it means no exception
                // was thrown.
                ExecuteMigration(dbInfo, connection, dbVersion, dbSubVersion);
                this.CheckDatabaseVersion(dbInfo, connection);
            }
            //recognize too new version
            else if (dbVersionFound > DatabaseVersionNr)
            {
                throw new DatapathTooNewException("DataAccess/Versioning: Connected database is too new!");
            }

            rs.Value = true;
            return rs;
        }

        /// <summary>
        /// Runs one migration step from the given version. A lock file next to the database file
        /// blocks the step with DimitraTrafoException before anything runs. The compare version is
        /// built as "dbVersion/dbSubVersion", so "7" and "2" give "7/2", in the same form as the
        /// strings listed in RunDimitraTrafo.
        /// </summary>
        protected virtual ServiceResultValueErrorContainerBase<bool> ExecuteMigration(Torderel.Irw.Kernel.DatabaseInfo dbInfo, ITorderelSqlConnection connection, string dbVersion, string dbSubVersion)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(connection, "connection");

            ServiceResultValueErrorContainerBase<bool> rs = new ServiceResultValueErrorContainerBase<bool>(ValidationManager);

            int dbVersionNr = Convert.ToInt32(dbVersion, CultureInfo.InvariantCulture);
            int dbSubVersionNr = Convert.ToInt32(dbSubVersion, CultureInfo.InvariantCulture);

            // The lock file is looked up in the directory that holds the database file, not in
            // dbInfo.Datapath.
            string dbPath = Path.GetDirectoryName(connection.DatabasePathName);

            string trafoLockFileName = Path.Combine(dbPath, "IrwTrafoSperre.lck");

            if (File.Exists(trafoLockFileName))
            {
                throw new DimitraTrafoException("DataAccess/Versioning: Datenbank darf nicht trafiert werden (IrwTrafoSperre.lck)!");
            }
            string cmpVersion = dbVersion + "/" + dbSubVersion;

            // Clears the pool for this connection's connection string, so connections pooled
            // before the external transformation are discarded instead of reused.
            SqlConnection.ClearPool(connection.Connection);
            
            ServiceResultValueErrorContainerBase<bool> trafoSum = RunDimitraTrafo(dbInfo, cmpVersion, String.Empty);

            if(!trafoSum.Value)
            {
                throw new DimitraTrafoException("DataAccess/Versioning: Problems with DIMITRA-Trafo!");
            }

            //recheck database version
            string dbProgrammVersion = String.Empty;
            // The return value is not checked. If no row is read, dbVersion and dbSubVersion keep
            // their previous values and the progress check below throws.
            ReadDatabaseVersion(connection, ProjectName, ref dbVersion, ref dbSubVersion, ref dbProgrammVersion);
            int dbVersionFound = Convert.ToInt32(dbVersion, CultureInfo.InvariantCulture);
            int dbSubVersionFound = Convert.ToInt32(dbSubVersion, CultureInfo.InvariantCulture);

            //break further migration process if no progress in migration process
            if (dbVersionFound < dbVersionNr || (dbVersionFound == dbVersionNr && dbSubVersionFound <= dbSubVersionNr))
            {
                // Progress means strictly greater than before. Starting from 7/2, a result of 7/2
                // or 6/9 throws, while 7/3 or 8/0 passes. This makes each recursive
                // CheckDatabaseVersion round raise the version.
                throw new DimitraTrafoException("DataAccess/Versioning: No progress in migration process!!");
            }

            rs.Value = true;
            return rs;
        }

        /// <summary>
        /// Fills an empty Datapath from the environment service and writes it back into the
        /// caller's dbInfo. If it is still empty, nothing is checked and Value stays as
        /// constructed. Otherwise the database file is the data path combined with DatabaseName.
        /// When SqlAdmin reports it missing, the result of the setup run with compare version "0"
        /// is returned.
        /// </summary>
        public virtual ServiceResultValueErrorContainerBase<bool> CheckDatapathExists(DatabaseInfo dbInfo)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");

            ServiceResultValueErrorContainerBase<bool> rs = new ServiceResultValueErrorContainerBase<bool>(ValidationManager);

            if (String.IsNullOrEmpty(dbInfo.Datapath))
            {
                dbInfo.Datapath = EnvironmentService.GetCurrentDataPath();
            }

            if (!String.IsNullOrEmpty(dbInfo.Datapath))
            {
                string fileName = Path.Combine(dbInfo.Datapath, dbInfo.DatabaseName);
                bool found = SqlAdmin.ExistDatabase(fileName, false);

                if(!found)
                {
                    //create database
                    rs = RunDimitraTrafo(dbInfo, "0", String.Empty);
                }
                else
                {
                    rs.Value = true;
                }
            }
            return rs;
        }

        /// <remarks>
        /// last changed: 10.04.2007
        /// </remarks>
        public virtual ServiceResultValueErrorContainerBase<bool> CheckSnapshotIsolation(DatabaseInfo dbInfo, ITorderelSqlConnection connection)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(connection, "connection");

            ServiceResultValueErrorContainerBase<bool> rs = new ServiceResultValueErrorContainerBase<bool>(ValidationManager);

            // Reads the read-committed-snapshot flag of the connection's current database from
            // sys.databases. The CAST to int lets the scalar be unboxed with an int cast below.
            StringBuilder statement = new StringBuilder("SELECT CAST(is_read_committed_snapshot_on AS int) FROM sys.databases WHERE name = DB_NAME()");

            SqlConnection sqlConnection = connection.Connection;
            try
            {
                sqlConnection.Open();

                using (SqlCommand sqlCmd = new SqlCommand(statement.ToString(), sqlConnection))
                {
                    using (TraceScope tsc = new TraceScope(DataAccessOPCodes.LowLevel.ExecuteScalar, sqlCmd.CommandText))
                    {
                        object objRes = sqlCmd.ExecuteScalar();
                        // Value is false for DBNull or 0, and true for any other number.
                        rs.Value = ((!(objRes is System.DBNull)) && ((int)objRes != 0));
                        tsc.Done();
                    }
                }
            }
            finally
            {
                sqlConnection.Close();
            }

            return rs;
        }

        /// <remarks>
        /// last changed: 27.11.2009
        /// </remarks>
        public virtual ServiceResultValueBase<bool> CheckBroker(DatabaseInfo dbInfo, ITorderelSqlConnection connection)
        {
            // Apart from the argument checks, the connection is not used.
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(connection, "connection");

            ServiceResultValueErrorContainerBase<bool> rs = new ServiceResultValueErrorContainerBase<bool>(ValidationManager);

            rs.Value = true;    //setting true as long lifegate is deactivated
            return rs;
        }

        #endregion // IDataAccessSpecificService members
	}
}
