using System.Collections.Generic;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The template management on the SQL Server stand-in, as the print example (examples/PrintHost) runs it: IrwDruck's
    /// report object service (RdlReportObjektService) saves a template, copies, renames, lists and deletes templates in
    /// u_irw_ReportObjekte; each change closes the stored version of the row.
    /// </summary>
    [Collection("DatabaseMode")]
    public class ReportTemplateTests
    {
        [Fact]
        public void TemplatesOfAClientAreSavedCopiedRenamedAndDeleted()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            string output = standIn.RunUntil("PrintHost", "Vorlage Neu gelöscht", "-S", "vorlagen", "Mahn/Rechnung", "12", "346", "0",
                "Konfig/Druck/Reports/Rechnung.rdl", "Rechnung", "Kopie", "Neu");

            Assert.Contains("Vorlage Kopie in Neu umbenannt", output);
            Assert.Contains("  Vorlage I Neu (", output);
            Assert.Contains("Vorlage Neu gelöscht", output);
            List<object[]> rows = standIn.Query("Irw", "SELECT Name, Dokumententyp, SprachID FROM TORDEREL.u_irw_ReportObjekte"
                + " WHERE MdtId = 3 AND WJ = 0 AND DelVersion = 2147483647");
            Assert.Equal(new[] { new object[] { "Rechnung", "Report", "de-DE" } }, rows);
            Assert.Equal(2, standIn.Query("Irw", "SELECT Name FROM TORDEREL.u_irw_ReportObjekte WHERE MdtId = 3 AND DelVersion <> 2147483647").Count);
        }
    }
}
