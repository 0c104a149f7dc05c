using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Torderel.Framework.Data;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.DataAccess;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.StatementManager;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Data access (Torderel.Irw.SystemComponents.Data.*): statements built through the extended statement
    /// service of the data layer, and the rules by which the context adder fills them in.
    /// </summary>
    public class DataAccessTests
    {
        private static ExtendedSqlStatementService CreateService()
        {
            // No database specific implementation is needed for sources without metadata.
            return new ExtendedSqlStatementService(null, new SqlStatementService());
        }

        private static Context CreateContext()
        {
            return new Context("Sql") { MdtId = 7, WjBegin = 2024 };
        }

        private static IExtendedFunctionSource CreateKontenFunction(IExtendedSqlStatementService service)
        {
            // Parameters marked FilledByDataAccess are filled in from the context when the
            // statement gets its context; WJ is set by the caller and must stay.
            IExtendedFunctionSource function = service.CreateExtendedFunctionSource("Torderel", "vft_irw_Konten", "k");
            function.FunctionParameters.Add("MdtId", DataAccessConstants.ParameterValue.FilledByDataAccess);
            function.FunctionParameters.Add("WJ", 2023);
            function.FunctionParameters.Add("TransactionNumber", DataAccessConstants.ParameterValue.FilledByDataAccess);
            return function;
        }

        [Fact]
        public void ContextAdderFillsFunctionParametersAndKeepsCallerValues()
        {
            ExtendedSqlStatementService service = CreateService();
            IExtendedFunctionSource function = CreateKontenFunction(service);
            IExtendedSelectStatement select = service.CreateExtendedSelectStatement();
            select.From = function;
            select.SelectFields.Add(function.CreateField("Konto", string.Empty));
            select.Where.And.Compare(function.CreateField("Saldo", string.Empty), 0, CompareType.Greater);

            service.CreateContextAdder().AddInternInfoToStatement(
                select,
                new Dictionary<ContextAdderInfoType, object>
                {
                    { ContextAdderInfoType.Context, CreateContext() },
                    { ContextAdderInfoType.Ordnungsbegriff, null },
                    { ContextAdderInfoType.CurrentVersion, null },
                });

            // The client id and the newest version (no transaction yet: the maximum minus one) are
            // written in; the caller's year and the compared value go as parameters.
            var parameters = new SqlCommand().Parameters;
            Assert.Equal(
                "SELECT k.Konto FROM Torderel.vft_irw_Konten(7, @p1, 2147483646) k WHERE k.Saldo > @p2",
                select.BuildSqlCommand(parameters));
            Assert.Equal(new object[] { 2023, 0 }, parameters.Cast<SqlParameter>().Select(p => p.Value).ToArray());
        }

        [Fact]
        public void TallaRenViewSettingsAreFoundByTheirParentsAndSurviveSavingAndRemoval()
        {
            // The data browser keeps its row filter views per server, database and table.
            string folder = Path.Combine(Path.GetTempPath(), "TallaRen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var init = new TallaRen.Init(folder);
                int withSaldo = init.AddDynamicView("srv", "Irw", 7, 2024, "u_irw_Konten", 1, "Saldo > 0", "Mit Saldo", -1);
                Assert.Equal(withSaldo, init.AddDynamicView("srv", "Irw", 7, 2024, "u_irw_Konten", 1, "Saldo > 0", "anders", -1));
                init.AddDynamicView("srv", "Irw", 7, 2024, "u_irw_Konten", 1, "Konto < 1000", "Klein", withSaldo);
                init.Save();

                var reread = new TallaRen.Init(folder);
                SqlIni.DynamicViewRow[] children = reread.GetDynamicChildView("srv", "Irw", 7, 2024, "u_irw_Konten", 1, withSaldo);
                Assert.Equal("Klein", Assert.Single(children).ViewName);
                Assert.Null(reread.GetDynamicChildView("srv", "Irw", 8, 2024, "u_irw_Konten", 1, withSaldo));

                // Removing a view removes its children.
                reread.RemoveDynamicView(withSaldo);
                Assert.Empty(reread.GetDynamicChildView("srv", "Irw", 7, 2024, "u_irw_Konten", 1, withSaldo));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void VersionRangesAreRefusedForFunctionsAndInfosMustFitTheirKind()
        {
            ExtendedSqlStatementService service = CreateService();
            IExtendedSelectStatement select = service.CreateExtendedSelectStatement();
            select.From = CreateKontenFunction(service);
            IContextAdder adder = service.CreateContextAdder();
            var range = new TemporalDataVersionRange(new TemporalDataVersion(5), new TemporalDataVersion(9));

            // A table function cannot be read by version ranges (delta reading).
            Assert.Throws<StatementNotRefreshableException>(() => adder.AddInternInfoToStatement(
                select,
                new Dictionary<ContextAdderInfoType, object>
                {
                    { ContextAdderInfoType.Context, CreateContext() },
                    { ContextAdderInfoType.DeletedVersion, range },
                }));

            // A period must be given as a version range; anything else is refused before the
            // statement is touched.
            Assert.Throws<ArgumentException>(() => adder.AddInternInfoToStatement(
                select,
                new Dictionary<ContextAdderInfoType, object> { { ContextAdderInfoType.Period, "5-9" } }));
        }

        [Fact]
        public void DbManagerCachesConnectionsPerUserAndReportsMissingOrFailedConnections()
        {
            var dbInfo = new DatabaseInfo(Path.Combine(Path.GetTempPath(), "irwdata"), "Sql") { DatabaseName = "Mdt1", DatabaseUser = "sa" };

            // The real connection manager: the first request registers the connection, later ones
            // get the same; another user gets a connection of its own.
            var manager = new DbManager { ConnectionManager = new ConnectionManager() };
            ITorderelSqlConnection first = manager.GetTorderelConnection(dbInfo);
            Assert.Same(first, manager.GetTorderelConnection(dbInfo));
            var otherUser = new DatabaseInfo(dbInfo.Datapath, "Sql") { DatabaseName = "Mdt1", DatabaseUser = "gast" };
            Assert.NotSame(first, manager.GetTorderelConnection(otherUser));

            // No connection to be had: a connection error that says so.
            var refusing = new RefusingConnectionManager();
            manager = new DbManager { ConnectionManager = refusing };
            var error = Assert.Throws<ConnectionIrwException>(() => manager.GetTorderelConnection(dbInfo));
            Assert.True(error.ConnectionNotDetermined);

            // A failed registration is removed again, so the next request starts afresh.
            refusing.Failure = new TorderelSqlConnectionException("no server");
            Assert.Throws<TorderelSqlConnectionException>(() => manager.GetTorderelConnection(dbInfo));
            Assert.Equal(new[] { manager.GetTorderelConnectionKey(dbInfo) }, refusing.Removed);
        }

        /// <summary>A connection manager that knows no key and hands out no connection (or fails).</summary>
        private sealed class RefusingConnectionManager : IConnectionManager
        {
            public Exception Failure { get; set; }

            public List<string> Removed { get; } = new List<string>();

            public bool ContainsKey(string key) => false;

            public void AddNew(string key, string databasePathName, string user) => throw new NotSupportedException();

            public void AddNew(string key, string databasePathName, string user, string password, string serverKind,
                bool checkDatabaseVersion, bool checkForDatabaseLock, int conApiVersion, string description) => throw new NotSupportedException();

            public ITorderelSqlConnection Get(string key) => throw new ConnectionManagementException(key);

            public bool Remove(string key)
            {
                this.Removed.Add(key);
                return false;
            }

            public T AddAndGetConnection<T>(ConnectionConfiguration config) where T : class, ITorderelSqlConnection
            {
                if (this.Failure != null)
                {
                    throw this.Failure;
                }
                return null;
            }
        }
    }
}
