/*
 * Runs the anweisungen job: each step builds a statement through the extended statement service
 * and runs it. Some steps run the statement object through this.DataAccess, others build a
 * SqlCommand and run it through the SQL data access service, and every step prints what came back.
 * Auswahl gives the base query on the cases that most steps extend, and Vorgaenger builds the
 * apply query; both only build and never run. Zeilen and Werte turn a reader into rows or into one
 * column and dispose it, so every reader passed to them is used up at once. Refused calls are
 * caught by their exception type and printed, so the job goes on past them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace DataAccessHost
{
    /// <summary>
    /// The job <c>anweisungen</c>: statements of the extended statement service and the metadata of the host.
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Reads the cases through a union, a case-when column, a not-in condition, an option clause and an unsorted
        /// statement, each case with the case before it (CROSS and OUTER APPLY), lists the primary-key fields and the
        /// select fields synchronized with the metadata, and asks the metadata service for the data path, the inventory
        /// key, a data element's value, a table's columns and its primary key. A sort field added to an unsorted
        /// statement and an apply without its applied source are refused; a value outside a data element's range has
        /// no entry.
        /// </summary>
        private void Anweisungen(Context context)
        {
            // All statements below go to this one database; the SQL service runs commands built by
            // hand, while this.DataAccess runs statement objects.
            IDatabaseInfo db = context.DatabaseInfo;
            var sql = this.Services.Get<ISqlDataAccessService>();
            // Two base queries joined as a union: amounts below 100 and amounts above 1000, so a
            // case of exactly 100, exactly 1000 or anything between shows in neither.
            IExtendedUnion union = this.Statements.CreateExtendedUnion();
            union.Statements.Add(this.Auswahl(context, "Betrag", 100m, CompareType.SmallerThan));
            union.Statements.Add(this.Auswahl(context, "Betrag", 1000m, CompareType.GreaterThan));
            // The union goes out as a built command; its first column (LfdNr) is sorted in memory,
            // since a union without ORDER BY returns rows in no fixed order.
            Console.WriteLine("CreateExtendedUnion (Betrag < 100 oder > 1000): {0}", string.Join(", ", Werte(sql.ExecuteReader(db, union.BuildSqlCommand()), 0).OrderBy(v => v)));

            IExtendedSelectStatement art = this.Auswahl(context, "Betrag", 0m, CompareType.GreaterOrEqual);
            // Adds a computed column to a base query: LfdNr 1 becomes 'erster' and every other
            // number 'weiterer'; the then and otherwise values carry their own quotes as SQL
            // string literals.
            IExtendedCaseWhenThen fall = this.Statements.CreateExtendedCaseWhenThen();
            fall.Field = this.Statements.CreateExtendedField(db, "TmVerwaltung", "LfdNr");
            fall.AddWhenThen(1, "'erster'");
            fall.Otherwise = "'weiterer'";
            art.SelectFields.Add(fall.ForSelect("Art"));
            // Column 0 is LfdNr, 1 Dateiname and 2 the case column named Art, so a row prints as
            // for example 1=erster or 4=weiterer.
            Console.WriteLine("CreateExtendedCaseWhenThen: {0}", string.Join(", ", Zeilen(this.DataAccess.ExecuteReader(db, art)).Select(z => z[0] + "=" + z[2])));

            IExtendedSelectStatement ohne = this.Auswahl(context, "Betrag", 0m, CompareType.GreaterOrEqual);
            // Leaves out cases 1 and 3 on top of the base conditions, all joined by AND.
            ohne.Where.And.Add(this.Statements.BuildNotInCondition(new List<int> { 1, 3 }, this.Statements.CreateExtendedField(db, "TmVerwaltung", "LfdNr")));
            ohne.OptionClause = this.Statements.CreateExtendedOptionClause("FAST 1");
            // The command is built here only to look at its text; the rows below come from running
            // the statement object itself.
            SqlCommand befehl = ohne.BuildSqlCommand();
            // Prints a confirmation when the option text is in the command, else the whole command
            // text, so the difference can be seen.
            Console.WriteLine("BuildNotInCondition (1, 3) mit OPTION: {0} ({1})", string.Join(", ", Werte(this.DataAccess.ExecuteReader(db, ohne), 0)),
                befehl.CommandText.Contains("OPTION (FAST 1)") ? "OPTION (FAST 1) gesendet" : befehl.CommandText);

            IExtendedSelectStatement unsortiert = this.Auswahl(context, "Betrag", 0m, CompareType.GreaterOrEqual);
            // Replaces the sort field collection with one that stands for no ORDER BY; the count
            // is taken and the command text is checked for the keyword.
            unsortiert.SortFields = this.Statements.CreateUnsorted();
            Console.WriteLine("CreateUnsorted: {0} Fälle, ORDER BY {1}", Werte(this.DataAccess.ExecuteReader(db, unsortiert), 0).Count(),
                unsortiert.BuildSqlCommand().CommandText.Contains("ORDER BY") ? "gesendet" : "keins");
            try
            {
                // The unsorted collection takes no fields: this Add is expected to throw
                // NotSupportedException, whose message is printed instead of the statement
                // changing.
                unsortiert.SortFields.Add(this.Statements.CreateExtendedField(db, "TmVerwaltung", "LfdNr"), Torderel.Framework.Data.StatementManager.SortOrder.Ascending);
            }
            catch (NotSupportedException ex)
            {
                Console.WriteLine("Sortierfeld in unsortierter Anweisung: abgelehnt ({0})", ex.Message);
            }

            // Column 0 is the case and column 1 its predecessor; with CROSS APPLY a case with no
            // lower current number yields no row, e.g. cases 1, 2, 5 print 2<-1, 5<-2.
            Console.WriteLine("CreateApply CROSS (Vorgänger): {0}", string.Join(", ", Zeilen(sql.ExecuteReader(db, this.Vorgaenger(context, "CROSS").BuildSqlCommand())).Select(z => z[0] + "<-" + z[1])));
            try
            {
                // An apply with a null applied source; the ArgumentNullException is caught and
                // only the name of the refused parameter is printed.
                this.Statements.CreateApply("CROSS", this.Statements.CreateExtendedDataSource(db, "TmVerwaltung", "TmVerwaltung"), null).BuildSqlStatement();
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("CreateApply ohne angewandte Quelle: abgelehnt ({0})", ex.ParamName);
            }

            // OUTER APPLY keeps cases without a predecessor with a null second column, which
            // prints as empty: cases 1, 2, 5 print 1<-, 2<-1, 5<-2.
            Console.WriteLine("CreateApply OUTER (Vorgänger): {0}", string.Join(", ", Zeilen(sql.ExecuteReader(db, this.Vorgaenger(context, "OUTER").BuildSqlCommand())).Select(z => z[0] + "<-" + z[1])));

            // Lists the OutputName of each primary-key field of the table, in the order the
            // collection gives.
            Console.WriteLine("CreatePrimaryKeyFieldCollection: {0}", string.Join(", ", this.Statements.CreatePrimaryKeyFieldCollection(db, "TmVerwaltung").Cast<IField>().Select(f => f.OutputName)));
            // A statement with a source but no select fields, so the count printed after
            // synchronizing shows only what the metadata added.
            IExtendedSelectStatement abgeglichen = this.Statements.CreateExtendedSelectStatement();
            abgeglichen.From = this.Statements.CreateExtendedDataSource(db, "TmVerwaltung", "TmVerwaltung");
            this.Statements.SynchronizeSelectFieldsWithMetadata(db, abgeglichen, "TmVerwaltung");
            Console.WriteLine("SynchronizeSelectFieldsWithMetadata: {0} Felder", abgeglichen.SelectFields.Count);

            // The metadata service is picked by the database's specific component name together
            // with the interface, and is cast to the specific interface.
            var metadaten = (IMetaDataSpecificService)this.Services.Get<ISpecificImplementationManager>().GetInstance(
                new SpecificImplementationIdentifier(db.SpecificServiceComponentName, typeof(IMetaDataSpecificService)));
            // Columns come first and the key second: SetPrimaryKey works on the columns that
            // CreateTableColumnsUsingMetaData added, and the number it returns is printed
            // unchanged.
            var tabelle = new DataTable("TmVerwaltung");
            metadaten.CreateTableColumnsUsingMetaData<ITmVerwaltungList>(tabelle);
            int schluessel = metadaten.SetPrimaryKey<ITmVerwaltungList>(tabelle);
            // IsInitialDatapath takes the concrete DatabaseInfo, so the interface is cast back
            // here.
            Console.WriteLine("IsInitialDatapath: {0}, GetInventoryKey: {1}", metadaten.IsInitialDatapath((DatabaseInfo)db), metadaten.GetInventoryKey());
            // The null-conditional access prints nothing for the first call, and the second call
            // prints kein Wert, when no single value is found for that pair.
            Console.WriteLine("GetDataelementSingleValue(4101, 1): {0}, (4101, 7): {1}", metadaten.GetDataelementSingleValue(4101, 1)?.DisplayString,
                metadaten.GetDataelementSingleValue(4101, 7)?.DisplayString ?? "kein Wert");
            // Prints the column count and the names of the key columns that SetPrimaryKey put on
            // the table.
            Console.WriteLine("CreateTableColumnsUsingMetaData: {0} Spalten, SetPrimaryKey: {1} ({2})", tabelle.Columns.Count, schluessel, string.Join(", ", tabelle.PrimaryKey.Select(c => c.ColumnName)));
        }

        /// <summary>
        /// Each current case of the context's year with the number of the case before it: the cases applied (CROSS or
        /// OUTER APPLY) to the last current case of a lower number (the applied statement names the outer case's columns
        /// as values: over its single table, a column of another table would be written without its table).
        /// </summary>
        private IExtendedSelectStatement Vorgaenger(Context context, string art)
        {
            IDatabaseInfo db = context.DatabaseInfo;
            // The outer and the inner source read the same table under two aliases, TmVerwaltung
            // and Vorher, so the inner conditions can tell their own columns from the outer ones.
            IExtendedDataSource fall = this.Statements.CreateExtendedDataSource(db, "TmVerwaltung", "TmVerwaltung");
            IExtendedDataSource vorher = this.Statements.CreateExtendedDataSource(db, "TmVerwaltung", "Vorher");
            IExtendedSelectStatement davor = this.Statements.CreateExtendedSelectStatement();
            // TOP 1 together with the descending sort on LfdNr picks the highest lower number: for
            // outer case 5 among current cases 1, 2, 5 the candidates are 1 and 2, and 2 is taken.
            davor.Top = 1;
            davor.From = vorher;
            davor.SelectFields.Add(vorher.CreateFieldFromProperty("LfdNr", "VorherNr"));
            // The value field puts the outer column name into the SQL as it stands, tying the
            // inner row to the outer row's client.
            davor.Where.And.Compare(vorher.CreateFieldFromProperty("MdtId", "MdtId"), this.Statements.CreateValueField("TmVerwaltung.MdtId", string.Empty), CompareType.Equal);
            // The same DelVersion condition as the outer query, so only current rows can be a
            // predecessor.
            davor.Where.And.Compare(vorher.CreateFieldFromProperty("DelVersion", "DelVersion"), int.MaxValue, CompareType.Equal);
            davor.Where.And.Compare(vorher.CreateFieldFromProperty("LfdNr", "LfdNr"), this.Statements.CreateValueField("TmVerwaltung.LfdNr", string.Empty), CompareType.SmallerThan);
            davor.SortFields.Add(vorher.CreateFieldFromProperty("LfdNr", "LfdNr"), Torderel.Framework.Data.StatementManager.SortOrder.Descending);

            IExtendedSelectStatement select = this.Statements.CreateExtendedSelectStatement();
            // The subquery becomes a table named Vorher; its VorherNr column is read back by that
            // output name, so the name has to match the alias given to the select field above.
            ISubSelectAsTable davorTabelle = davor.AsTable("Vorher");
            // art is passed through unchanged as the apply kind; the callers pass CROSS and OUTER.
            select.From = this.Statements.CreateApply(art, fall, davorTabelle);
            select.SelectFields.Add(fall.CreateFieldFromProperty("LfdNr", "LfdNr"));
            select.SelectFields.Add(this.Statements.CreateField(davorTabelle, "VorherNr", "VorherNr"));
            // Outer conditions and the ascending sort: current cases of the context's client,
            // printed in number order.
            select.Where.And.Compare(db, "TmVerwaltung", "MdtId", context.MdtId, CompareType.Equal);
            select.Where.And.Compare(db, "TmVerwaltung", "DelVersion", int.MaxValue, CompareType.Equal);
            select.SortFields.Add(fall.CreateFieldFromProperty("LfdNr", "LfdNr"), Torderel.Framework.Data.StatementManager.SortOrder.Ascending);
            return select;
        }

        /// <summary>The current cases of the context's year with a condition on a field: number, file name.</summary>
        private IExtendedSelectStatement Auswahl(Context context, string feld, decimal wert, CompareType vergleich)
        {
            // Callers read the result by position: LfdNr is column 0, Dateiname column 1, and any
            // select field added later follows them.
            IExtendedSelectStatement select = this.Statements.CreateExtendedSelectStatement();
            select.From = this.Statements.CreateExtendedDataSource(context.DatabaseInfo, "TmVerwaltung", "TmVerwaltung");
            select.SelectFields.Add(this.Statements.CreateExtendedField(context.DatabaseInfo, "TmVerwaltung", "LfdNr"));
            select.SelectFields.Add(this.Statements.CreateExtendedField(context.DatabaseInfo, "TmVerwaltung", "Dateiname"));
            select.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", "MdtId", context.MdtId, CompareType.Equal);
            select.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", "DelVersion", int.MaxValue, CompareType.Equal);
            // The one varying condition, ANDed with client and DelVersion; for example Betrag,
            // 100, SmallerThan gives the cases below 100.
            select.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", feld, wert, vergleich);
            return select;
        }

        /// <summary>
        /// Reads every row of the reader into a list of value arrays and disposes the reader, even
        /// when Read or GetValues throws; an empty reader gives an empty list.
        /// </summary>
        private static List<object[]> Zeilen(IDataReader reader)
        {
            var zeilen = new List<object[]>();
            using (reader)
            {
                while (reader.Read())
                {
                    // A new array per row, since GetValues fills the array it is given and one
                    // shared array would leave every entry holding the last row; database nulls
                    // arrive as DBNull.Value.
                    var zeile = new object[reader.FieldCount];
                    reader.GetValues(zeile);
                    zeilen.Add(zeile);
                }
            }

            return zeilen;
        }

        /// <summary>
        /// Picks one column of every row, and a column index past FieldCount throws; the result is
        /// a list, so counting or joining it does not touch the disposed reader again.
        /// </summary>
        private static IEnumerable<object> Werte(IDataReader reader, int spalte)
        {
            return Zeilen(reader).Select(z => z[spalte]).ToList();
        }
    }
}
