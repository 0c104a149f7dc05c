using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using TallaRen;

namespace TallaRenHost
{
    /// <summary>
    /// Does the part of a caller of the read-only data browser TallaRen: gives it the connection string
    /// of the database Irw on the server that TORDEREL_SQLSERVER names (the SQL Server stand-in; tcp:127.0.0.1,1433
    /// by default, Windows authentication), lists the database's tables and views, the clients and fiscal years,
    /// the tables of the metadata and the data services with the tables that hold rows of the client's year, shows
    /// the rows of a table by its alias, saves a row filter as a view of that table in the browser's settings
    /// (DRAVARAIni.xml in the settings folder), reads it back and shows the rows it lets through, and lists the
    /// statements of the browser's trace that failed.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Usage: TallaRenHost BERATER MANDANT WJ ALIAS FILTER SETTINGSFOLDER,
        /// e.g. 12 345 20260101 TmVerwaltung "Betrag > 100" /tmp/tallaren.
        /// </summary>
        private static int Main(string[] args)
        {
            long berater, mandant, wj;
            if (args.Length != 6 || !long.TryParse(args[0], out berater) || !long.TryParse(args[1], out mandant) || !long.TryParse(args[2], out wj))
            {
                Console.Error.WriteLine("Usage: TallaRenHost BERATER MANDANT WJ ALIAS FILTER SETTINGSFOLDER");
                return 2;
            }

            string alias = args[3], filter = args[4];
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = Environment.GetEnvironmentVariable("TORDEREL_SQLSERVER") ?? "tcp:127.0.0.1,1433",
                InitialCatalog = "Irw",
                IntegratedSecurity = true
            };
            string conStr = builder.ConnectionString;

            var tables = new DBTables(conStr);
            Console.WriteLine("Tabellen und Sichten: {0}", tables.GetTableCount());
            for (int i = 0; i < tables.GetTableCount(); i++)
            {
                Console.WriteLine("  {0}.{1} ({2})", tables[i][DBTables.FldTblOwner], tables[i][DBTables.FldTblName], tables[i][DBTables.FldTblType]);
            }

            var data = new DataManager(conStr, berater, mandant, wj);
            Console.WriteLine("Mandanten-Wirtschaftsjahre: {0}", data.GetVerwaltiCnt());
            foreach (DataRowView member in data.VerwaltI.GetMemberView())
            {
                long bnr = Convert.ToInt64(member[IrwVerwaltiView.ColBNr]);
                foreach (DataRowView client in data.VerwaltI.GetClientsOfMemberView(bnr))
                {
                    long mnr = Convert.ToInt64(client[IrwVerwaltiView.ColMNr]);
                    Console.WriteLine("  Berater {0} Mandant {1} (MdtId {2}): WJ {3}", bnr, mnr, data.VerwaltI.GetMdtIdForClient(bnr, mnr),
                        string.Join(", ", data.VerwaltI.GetYearsOfClientView(bnr, mnr).Cast<DataRowView>().Select(y => y[IrwVerwaltiView.ColWj])));
                }
            }

            Console.WriteLine("Tabellen der Metadaten: {0}", data.GetIrwDlyMetaCount());
            foreach (DataRowView table in data.DlyMeta.GetAllTablesAliasView())
            {
                Console.WriteLine("  {0} = {1} (Mandant: {2}, WJ: {3}, {4})", table[IrwDlyMetaTable.ColAlias], table[IrwDlyMetaTable.ColTableName],
                    table[IrwDlyMetaTable.ColMdt], table[IrwDlyMetaTable.ColWj], table["TABLE_TYPE"]);
            }

            long mdtId = data.VerwaltI.GetMdtIdForClient(berater, mandant);
            foreach (IrwBestDienstMeta.ContextType type in Enum.GetValues(typeof(IrwBestDienstMeta.ContextType)))
            {
                foreach (string context in data.BMJTabEntries.GetPossibleContextsOfTypeView(type))
                {
                    Console.WriteLine("Bestandsdienst {0} ({1}): Tabellen mit Daten von Berater {2} Mandant {3} WJ {4}: {5}", context, type, berater, mandant, wj,
                        string.Join(", ", data.BMJTabEntries.GetFilledTablesForView(berater, mandant, wj, type, context).Cast<DataRowView>().Select(t => t[BMJTablesWithEntries.ColAliasName])));
                }
            }

            BusinessTable rows = data.GetBusinessTable(alias, mdtId, wj);
            rows.GetData(DateTime.Now);
            Console.WriteLine("{0} von MdtId {1} WJ {2}: {3} Zeilen", alias, mdtId, wj, rows.TableRowsCount);
            DataView all = null;
            rows.GetDataView(ref all);
            Print(all);

            // The filter is kept as a view of the table (its client and year) and read back as another session would.
            // The library keeps its settings in the folder its caller gives (and saves nothing where there is none).
            Directory.CreateDirectory(args[5]);
            var settings = new Init(args[5]);
            int view = settings.AddDynamicView(builder.DataSource, builder.InitialCatalog, (int)mdtId, (int)wj, rows.TableName, 0, filter, "Gefiltert", -1);
            settings.Save();
            SqlIni.DynamicViewRow saved = new Init(args[5]).GetDynamicChildView(builder.DataSource, builder.InitialCatalog, (int)mdtId, (int)wj, rows.TableName, 0, -1)
                ?.FirstOrDefault(v => v.Id == view);
            Console.WriteLine("Sicht {0} \"{1}\": {2}", view, saved?.ViewName, saved?.RowFilter);
            try
            {
                all.RowFilter = saved.RowFilter;
                Console.WriteLine("  {0} von {1} Zeilen", all.Count, rows.TableRowsCount);
                Print(all);
            }
            catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException)
            {
                Console.WriteLine("  Filter abgelehnt: {0}", ex.Message);
            }

            foreach (DataRow failed in data.TraceTable.TableRowsCount == 0 ? new DataRow[0]
                : Enumerable.Range(0, data.TraceTable.TableRowsCount).Select(i => data.TraceTable[i]).Where(r => Convert.ToInt32(r[TraceTable.ColErrNr]) != 0))
            {
                Console.WriteLine("Fehler {0}: {1} ({2})", failed[TraceTable.ColErrNr], failed[TraceTable.ColMsg], failed[TraceTable.ColStmt]);
            }

            return 0;
        }

        /// <summary>Prints the rows of the view: the values of their columns that are neither empty nor binary.</summary>
        private static void Print(DataView view)
        {
            foreach (DataRowView row in view)
            {
                Console.WriteLine("  " + string.Join(", ", view.Table.Columns.Cast<DataColumn>()
                    .Where(c => !(row[c.ColumnName] is DBNull) && !(row[c.ColumnName] is byte[]) && !string.IsNullOrEmpty(Convert.ToString(row[c.ColumnName])))
                    .Select(c => c.ColumnName + "=" + Convert.ToString(row[c.ColumnName], CultureInfo.InvariantCulture))));
            }
        }
    }
}
