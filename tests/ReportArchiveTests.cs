using System.Collections.Generic;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The reports' archive on the SQL Server stand-in, as the print example (examples/PrintHost) keeps a report of its
    /// archive for a client's year: the report server resolves the client, saves the report's package in
    /// u_irw_ReportPackage and loads it back; saving it again closes the stored version and adds the next.
    /// </summary>
    [Collection("DatabaseMode")]
    public class ReportArchiveTests
    {
        [Fact]
        public void AReportPackageOfAClientIsSavedLoadedAndVersionedInTheDatabase()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            string first = standIn.RunUntil("PrintHost", "  Paket ", "-S", "archiv", "Druck/Rechnung", "12", "345", "20260101");
            string second = standIn.RunUntil("PrintHost", "  Paket ", "-S", "archiv", "Druck/Rechnung", "12", "345", "20260101");

            Assert.Contains("SaveReports(Druck/Rechnung, 12/345/20260101) = 1", first);
            Assert.Contains("Paket Druck/Rechnung: MdtId 2, WJ 20260101", first);
            List<object[]> versions = standIn.Query("Irw", "SELECT InsVersion, DelVersion, Username, Data FROM TORDEREL.u_irw_ReportPackage"
                + " WHERE MdtId = 2 AND WJ = 20260101 AND Application = 'Druck' AND Name = 'Rechnung' ORDER BY InsVersion");
            Assert.Equal(2, versions.Count);
            Assert.Equal(versions[1][0], versions[0][1]);
            Assert.Equal(int.MaxValue, versions[1][1]);
            Assert.Equal(string.Empty, versions[1][2]);
            Assert.StartsWith("<Reports Name=\"Rechnung\"", (string)versions[1][3]);
            Assert.Contains("Paket Druck/Rechnung: MdtId 2, WJ 20260101, Version " + versions[1][0] + "-2147483647", second);
        }
    }
}
