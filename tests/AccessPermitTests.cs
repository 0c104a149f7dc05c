using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The locks on the SQL Server stand-in: the access permits a program takes on a client's year (AccessManager
    /// and the procedures it calls), their conflicts and the cleanup of orphaned connections, and the posting sessions
    /// (BuchenSession) that several users share.
    /// </summary>
    [Collection("DatabaseMode")]
    public class AccessPermitTests
    {
        private readonly SqlStandIn standIn = SqlStandIn.Shared;

        /// <summary>
        /// A program holding the client's year for editing (its permit listed with its lock object and access) makes a
        /// second program's permit fail with the holder's connection, computer and user in the message.
        /// </summary>
        [Fact]
        public void APermitHeldByOneProgramIsRefusedToASecondWithTheHolderNamed()
        {
            string first = null;
            var holding = System.Threading.Tasks.Task.Run(() => first = this.standIn.RunUntil("DataAccessHost", "Zugriffsrecht DataAccessHost.DatenWorkItem", "-S", "sperren", "12", "346", "20260101"));
            string connection = null;
            for (int i = 0; i < 600 && connection == null; i++)
            {
                System.Threading.Thread.Sleep(500);
                connection = this.standIn.Query("Irw", "SELECT CAST(r.connection_id AS nvarchar(40)) FROM TORDEREL.u_irw_AccessRights r WHERE r.object = 'IRW.MDT.3.WJ.20260101'").Select(r => (string)r[0]).FirstOrDefault();
            }

            Assert.NotNull(connection);
            string second = this.standIn.RunUntil("DataAccessHost", "Verbindung: ", "-S", "sperren", "12", "346", "20260101");
            holding.Wait();

            Assert.Contains("Zugriffsrecht DataAccessHost.DatenWorkItem: Verbindung", first);
            Assert.Contains("Der Bestand 12/346", second);
            Assert.Contains("(Benutzer " + Environment.UserName + " an " + Environment.MachineName + ")", second);
            Assert.Contains("Verbindung: " + connection, second);
        }

        /// <summary>
        /// Rights conflict only where the access taken meets the access another connection rejects, or the other way
        /// round; a connection whose session still runs and was active lately is not ended, one whose session ended is
        /// cleaned up with its rights, and one holding no right is refused.
        /// </summary>
        [Fact]
        public void RightsConflictByAccessAndRejectAndOnlyOrphanedConnectionsAreCleanedUp()
        {
            using (var writer = this.Register("PC1"))
            using (var reader = this.Register("PC2"))
            {
                Procedure(writer, "[TORDEREL].[p_irw_AccessRights_Insert]", "id", 1, "key", 1, "obj0", "OBJ.A", "acc0", 3, "rej0", 2);

                // Reading does not meet the writer's rejected writing, and rejects nothing the writer takes.
                Procedure(reader, "[TORDEREL].[p_irw_AccessRights_Insert]", "id", 1, "key", 2, "obj0", "OBJ.A", "acc0", 1, "rej0", 0);
                var conflict = Assert.Throws<SqlException>(() => Procedure(reader, "[TORDEREL].[p_irw_AccessRights_Insert]", "id", 2, "key", 3, "obj0", "OBJ.A", "acc0", 2, "rej0", 0));
                Assert.StartsWith("CONFLICT(connection_id=", conflict.Message);
                Assert.Throws<SqlException>(() => Procedure(reader, "[TORDEREL].[p_irw_AccessRights_Insert]", "id", 3, "key", 4, "obj0", "OBJ.A", "acc0", 1, "rej0", 1));
                Procedure(reader, "[TORDEREL].[p_irw_AccessRights_Insert]", "id", 4, "key", 5, "obj0", "OBJ.B", "acc0", 2, "rej0", 2);

                string writerId = this.ConnectionOf("OBJ.A", 3);
                string readerId = this.ConnectionOf("OBJ.B", 2);
                using (var admin = new SqlConnection(this.standIn.ConnectionString("Irw")))
                {
                    admin.Open();
                    Assert.Contains("RECENTLY_ACTIVE", Assert.Throws<SqlException>(() => Procedure(admin, "[TORDEREL].[p_irw_OrphanedProcess_Cleanup]", "user_name", "admin", "connection_id", writerId)).Message);
                    Procedure(reader, "[TORDEREL].[p_irw_AccessRights_Delete]", "id", 4);
                    Procedure(reader, "[TORDEREL].[p_irw_AccessRights_Delete]", "id", 1);
                    Assert.Contains("CONNECTION_MUST_HOLD_ACCESS_RIGHT", Assert.Throws<SqlException>(() => Procedure(admin, "[TORDEREL].[p_irw_OrphanedProcess_Cleanup]", "user_name", "admin", "connection_id", readerId)).Message);

                    // The writer's program ends without unregistering: its rights stay until the cleanup.
                    writer.Close();
                    for (int i = 0; i < 100 && this.standIn.Query("Irw", "SELECT a.pid FROM pg_stat_activity a JOIN TORDEREL.u_irw_AccessConnections c ON c.session_id = a.pid"
                        + " WHERE c.connection_id = '" + writerId + "'").Count > 0; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }

                    Assert.Throws<SqlException>(() => Procedure(reader, "[TORDEREL].[p_irw_AccessRights_Insert]", "id", 5, "key", 6, "obj0", "OBJ.A", "acc0", 2, "rej0", 0));
                    Procedure(admin, "[TORDEREL].[p_irw_OrphanedProcess_Cleanup]", "user_name", "admin", "connection_id", writerId);
                    Procedure(reader, "[TORDEREL].[p_irw_AccessRights_Insert]", "id", 5, "key", 6, "obj0", "OBJ.A", "acc0", 2, "rej0", 0);
                }
            }
        }

        /// <summary>
        /// Two users post in one session of the client's year (the first starts it under a new transaction number, the
        /// second joins) with one processing mark per area; a session left aborted is crashed: it is refused until a
        /// cleanup enters and commits it, after which a new session gets the areas' next marks; committed, it tells the
        /// version that ended it.
        /// </summary>
        [Fact]
        public void PostingSessionsAreSharedMarkedPerAreaAndACrashedOneIsClearedOnlyByACleanup()
        {
            string output = this.standIn.Run("DataAccessHost", "-S", "buchen", "12", "346", "20260101", "1", "7");

            Assert.Matches(@"Buchungssitzung: Version (\d+) \(neu True\), zweiter Benutzer Version \1 \(neu False\)", output);
            Assert.Matches(@"Bereich 1: Vkz 1 \(Version \d+\), zweiter Benutzer Vkz 1", output);
            Assert.Matches(@"Bereich 7: Vkz 1 \(Version \d+\), zweiter Benutzer Vkz 1", output);
            Assert.Contains("Beendet: letzter True", output);
            Assert.Contains("Abgebrochen: True\nNeue Sitzung: verweigert", output.Replace("\r", string.Empty));
            Assert.Contains("Abgebrochen: False", output);
            Assert.Matches(@"Neue Sitzung: Version \d+ \(neu True\), Vkz 2", output);
            Assert.Matches(@"Übernommen: letzter True, Version \d+", output);
        }

        private SqlConnection Register(string computer)
        {
            // Its own session, which ends when it is closed (as a program's connection ends with the program).
            var connection = new SqlConnection(this.standIn.ConnectionString("Irw") + ";Pooling=false");
            connection.Open();
            Procedure(connection, "[TORDEREL].[p_irw_AccessManager_Register]", "computername", computer, "username", "test", "nukouser", computer);
            return connection;
        }

        private string ConnectionOf(string lockObject, int access)
        {
            return this.standIn.Query("Irw", "SELECT CAST(connection_id AS nvarchar(40)) FROM TORDEREL.u_irw_AccessRights WHERE object = '" + lockObject + "' AND access = " + access).Select(r => (string)r[0]).Single();
        }

        private static void Procedure(SqlConnection connection, string name, params object[] args)
        {
            using (var command = new SqlCommand(name, connection) { CommandType = CommandType.StoredProcedure })
            {
                for (int i = 0; i < args.Length; i += 2)
                {
                    command.Parameters.AddWithValue("@" + args[i], args[i + 1]);
                }

                command.ExecuteNonQuery();
            }
        }
    }
}
