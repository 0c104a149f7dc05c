using System;
using System.Data;
using System.Linq;
using TallaRen;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// On the SQL Server stand-in: the data browser TallaRen given the connection string of the database
    /// Irw, as its caller (examples/TallaRenHost) gives it, reads the tables and views, the clients' fiscal years, the
    /// tables of the metadata (with their client and year columns), the data services with the tables that hold rows of
    /// a client's year (a PIVOT over the metadata) and a table's rows by its alias.
    /// </summary>
    [Collection("DatabaseMode")]
    public class TallaRenTests
    {
        [Fact]
        public void TheBrowserReadsTablesClientsMetadataDataServicesAndRows()
        {
            string connection = SqlStandIn.Shared.ConnectionString("Irw");

            var tables = new DBTables(connection);
            var names = Enumerable.Range(0, tables.GetTableCount()).Select(i => (string)tables[i][DBTables.FldTblName]).ToList();
            Assert.Contains("u_tm_Verwaltung", names);
            Assert.Contains("v_irw_DzsView_VerwaltBmj", names);

            var data = new DataManager(connection, 12, -1, 20260101);
            Assert.Equal(new long[] { 345, 346 }, data.VerwaltI.GetClientsOfMemberView(12).Cast<DataRowView>().Select(c => Convert.ToInt64(c[IrwVerwaltiView.ColMNr])));
            Assert.Equal(2, data.VerwaltI.GetMdtIdForClient(12, 345));
            Assert.Equal("u_tm_Verwaltung", data.DlyMeta.GetTableNameFromAlias("TmVerwaltung"));
            Assert.Equal("WJ", data.DlyMeta.GetNameOfWjColumnFromAlias("TmVerwaltung"));
            Assert.Equal(string.Empty, data.DlyMeta.GetNameOfMdtColumnFromAlias("TmVerwaltung_PW"));

            Assert.Equal("TmVerwaltung", Assert.Single(data.BMJTabEntries.GetFilledTablesForView(12, 345, 20260101, IrwBestDienstMeta.ContextType.StandardJu, "Telemodul").Cast<DataRowView>())[BMJTablesWithEntries.ColAliasName]);
            Assert.Empty(data.BMJTabEntries.GetFilledTablesForView(12, 346, 20260101, IrwBestDienstMeta.ContextType.StandardJu, "Telemodul").Cast<DataRowView>());

            BusinessTable rows = data.GetBusinessTable("TmVerwaltung", 2, 20260101);
            rows.GetData(DateTime.Now);
            Assert.Equal(3, rows.TableRowsCount);
            Assert.Empty(Enumerable.Range(0, data.TraceTable.TableRowsCount).Where(i => Convert.ToInt32(data.TraceTable[i][TraceTable.ColErrNr]) != 0));
        }

        [Fact]
        public void AConsultantWithoutClientsShowsAnEmptyListEachTime()
        {
            var data = new DataManager(SqlStandIn.Shared.ConnectionString("Irw"), 99, -1, 20260101);
            Assert.Equal(0, data.VerwaltI.GetMemberView().Count);
            Assert.Equal(0, data.VerwaltI.GetMemberView().Count);
        }
    }
}
