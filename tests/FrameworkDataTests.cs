/*
 * Builds SQL Server statements through the statement service and checks both the parameterized
 * command text and the statement text with values written inline. It also evaluates filter trees
 * against in-memory rows, tracks changes in data objects, and exercises data object creation,
 * context lookup and data element extension through their managers. Each test builds its objects
 * from factories in a fixed order: sources and fields first, then statements or filter nodes, then
 * the build or evaluation call whose output is compared. The helper methods supply shared pieces:
 * a joined select, and single filter nodes that the filter test combines into trees. The nested
 * types stand in for metadata and for a generated data object class.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.FilterModel;
using Xunit;
using SortOrder = Torderel.Framework.Data.StatementManager.SortOrder;

namespace Irw.Tests
{
    /// <summary>
    /// Data: the SQL Server text and parameters the statement service builds, and filter
    /// trees evaluated against rows.
    /// </summary>
    public class FrameworkDataTests
    {
        /// <summary>
        /// Builds one statement that covers several cases at once: a left outer join of two
        /// schema-qualified, aliased tables, a numeric comparison, a LIKE on text containing an
        /// apostrophe, and a descending sort. Each call returns a new statement created by the
        /// given service.
        /// </summary>
        private static ISelectStatement MandantVorgangSelect(ISqlStatementService service)
        {
            ITable mandant = service.CreateTable("dbo", "Mandant", "man");
            ITable vorgang = service.CreateTable("dbo", "Vorgang", "vor");
            IJoin join = service.CreateJoin(JoinType.LeftOuter, mandant, vorgang);
            // An empty alias argument writes the field as alias.column only, while a non-empty
            // one, as for Name below, adds "AS MandantName". The join condition compares two
            // fields, so it adds no parameter.
            join.On.And.Compare(mandant.CreateField("MandantId", string.Empty), vorgang.CreateField("MandantId", string.Empty), CompareType.Equal);

            ISelectStatement select = service.CreateSelectStatement();
            select.From = join;
            select.SelectFields.Add(mandant.CreateField("Name", "MandantName"));
            select.SelectFields.Add(vorgang.CreateField("Status", string.Empty));
            select.Where.And.Compare(vorgang.CreateField("Status", string.Empty), 3, CompareType.GreaterEqual);
            // The apostrophe in this value makes the inline statement text double the quote. The
            // command instead passes the string unchanged as a parameter.
            select.Where.And.Add(mandant.CreateField("Name", string.Empty).Compare("Müller's", CompareType.Like));
            select.SortFields.Add(mandant.CreateField("Name", string.Empty), SortOrder.Descending);
            return select;
        }

        [Fact]
        public void SelectWithJoinConditionAndSortPassesValuesAsParameters()
        {
            ISqlStatementService service = new SqlStatementService();
            ISelectStatement select = MandantVorgangSelect(service);

            // Values become parameters numbered in the order their conditions appear. The Status
            // comparison comes first and gets @p1 = 3, and the LIKE value gets @p2, which is why
            // the count is 2.
            using (SqlCommand command = select.BuildSqlCommand())
            {
                Assert.Equal(
                    "SELECT man.Name AS MandantName, vor.Status FROM dbo.Mandant man LEFT OUTER JOIN dbo.Vorgang vor ON man.MandantId = vor.MandantId"
                    + " WHERE vor.Status >= @p1 AND man.Name LIKE @p2 ORDER BY man.Name DESC",
                    command.CommandText);
                Assert.Equal(2, command.Parameters.Count);
                Assert.Equal(3, command.Parameters["@p1"].Value);
                Assert.Equal("Müller's", command.Parameters["@p2"].Value);
                // A string value is expected to be typed VarChar, not NVarChar.
                Assert.Equal(SqlDbType.VarChar, command.Parameters["@p2"].SqlDbType);
            }

            // The statement text writes the values in, quotes doubled.
            Assert.Equal(
                "SELECT man.Name AS MandantName, vor.Status FROM dbo.Mandant man LEFT OUTER JOIN dbo.Vorgang vor ON man.MandantId = vor.MandantId"
                + " WHERE vor.Status >= 3 AND man.Name LIKE 'Müller''s' ORDER BY man.Name DESC",
                select.BuildSqlStatement());

            // A beautified copy gets short aliases, the same one for every use of a source; the
            // original keeps its own.
            Assert.Equal(
                "SELECT t0.Name AS MandantName, t1.Status FROM dbo.Mandant t0 LEFT OUTER JOIN dbo.Vorgang t1 ON t0.MandantId = t1.MandantId"
                + " WHERE t1.Status >= 3 AND t0.Name LIKE 'Müller''s' ORDER BY t0.Name DESC",
                service.CloneBeautified(select).BuildSqlStatement());
            // Cloning leaves the original statement's aliases alone. The aliases t0 and t1 above
            // follow the order in which the sources appear in the FROM clause.
            Assert.StartsWith("SELECT man.Name", select.BuildSqlStatement());
        }

        [Fact]
        public void ConditionsJoinedByOrAndAndAreGroupedAndNullComparesWithIsNull()
        {
            ISqlStatementService service = new SqlStatementService();
            ITable table = service.CreateTable("Vorgang", "v");
            IField status = table.CreateField("Status", string.Empty);

            // A separate condition collection joined with Or is written in parentheses when it is
            // added to the outer And list. This keeps the OR from binding with the surrounding
            // ANDs.
            IConditionCollection statusOneOrTwo = service.CreateConditionCollection();
            statusOneOrTwo.Add(status.Compare(1, CompareType.Equal));
            statusOneOrTwo.Or.Add(status.Compare(2, CompareType.Equal));

            ISelectStatement select = service.CreateSelectStatement();
            select.From = table;
            select.SelectFields.Add(status);
            select.Where.And.Add(statusOneOrTwo);
            // A comparison with null is written as IS NULL and creates no parameter, so the IN
            // values after it get @p3 and @p4.
            select.Where.And.Add(table.CreateField("Geloescht", string.Empty).Compare(null, CompareType.Equal));
            select.Where.And.Add(service.CreateInCondition(table.CreateField("Art", string.Empty), new object[] { "A", "B" }));

            // Building into a parameter collection the caller supplies returns only the text.
            // Afterwards the collection holds the values in parameter order.
            var parameters = new SqlCommand().Parameters;
            Assert.Equal(
                "SELECT v.Status FROM Vorgang v WHERE (v.Status = @p1 OR v.Status = @p2) AND v.Geloescht IS NULL AND v.Art IN (@p3, @p4)",
                select.BuildSqlCommand(parameters));
            Assert.Equal(new object[] { 1, 2, "A", "B" }, parameters.Cast<SqlParameter>().Select(p => p.Value).ToArray());
        }

        [Fact]
        public void UpdateWritesSetListAndConditionWithoutAliasAndValuesAsParameters()
        {
            ISqlStatementService service = new SqlStatementService();
            IUpdateStatement update = service.CreateUpdateStatement();
            update.Table = service.CreateTable("dbo", "Vorgang", "v");
            update.Values.Add(service.CreateFieldValue(update.Table.CreateField("Status", string.Empty), 4));
            // A null value in the SET list is written as the literal NULL rather than a parameter.
            // So Status takes @p1 and the VorgangId condition takes @p2 with value 17.
            update.Values.Add(service.CreateFieldValue(update.Table.CreateField("Bemerkung", string.Empty), null));
            update.Where.And.Compare(update.Table.CreateField("VorgangId", string.Empty), 17, CompareType.Equal);

            using (SqlCommand command = update.BuildSqlCommand())
            {
                // Column names in UPDATE are written without the table alias, even though the
                // table was created with alias "v".
                Assert.Equal("UPDATE dbo.Vorgang SET Status = @p1, Bemerkung = NULL WHERE VorgangId = @p2", command.CommandText);
                Assert.Equal(new object[] { 4, 17 }, command.Parameters.Cast<SqlParameter>().Select(p => p.Value).ToArray());
            }

            // An update without values is refused rather than written as broken SQL.
            Assert.Throws<System.InvalidOperationException>(() => service.CreateUpdateStatement().BuildSqlStatement());
        }

        /// <summary>
        /// Builds a leaf comparison node: the field name becomes an identifier on the left and the
        /// value a constant on the right. For a null value the right side stays unset, which is how
        /// the Empty comparison is expressed below. Nodes come from the context's factory by
        /// interface name, and the cast throws if the factory returns another type.
        /// </summary>
        private static IOperatorNode Compare(IFilterContext context, string field, IOperator op, object value)
        {
            var node = (IOperatorNode)context.ExpressionNodeFactory.Create("IOperatorNode");
            var identifier = (IIdentifierNode)context.ExpressionNodeFactory.Create("IIdentifierNode");
            identifier.Name = field;
            node.Left = identifier;
            node.Operator = op;
            if (value != null)
            {
                var constant = (IConstantNode)context.ExpressionNodeFactory.Create("IConstantNode");
                constant.Value = value;
                node.Right = constant;
            }

            return node;
        }

        /// <summary>
        /// Combines two subtrees under a logical operator without adding brackets. Grouping is
        /// expressed by wrapping a subtree in a bracketed node, as the filter test does.
        /// </summary>
        private static IOperatorNode Join(IFilterContext context, IExpressionNode left, IOperator op, IExpressionNode right)
        {
            var node = (IOperatorNode)context.ExpressionNodeFactory.Create("IOperatorNode");
            node.Left = left;
            node.Operator = op;
            node.Right = right;
            return node;
        }

        [Fact]
        public void FilterTreeIsEvaluatedAgainstRows()
        {
            IFilterManager manager = new FilterManager();
            IFilterContext context = manager.FilterContextFactory.Create("Vorgaenge", "Vorgänge", manager);
            // Only Status is registered as a filter field, mapped through DataName to the column
            // VorgangStatus. The Name and Ort identifiers have no field and still match the
            // columns of the same name, as the results below show.
            IFilterField statusField = context.FilterFieldFactory.Create(context);
            statusField.Name = "Status";
            statusField.DataName = "VorgangStatus";
            context.Fields.Add(statusField.Name, statusField);

            var rows = new DataTable();
            rows.Columns.Add("Name", typeof(string));
            rows.Columns.Add("Ort", typeof(string));
            rows.Columns.Add("VorgangStatus", typeof(int));
            rows.Rows.Add("Meier", "Bonn", 3);
            rows.Rows.Add("Schulz", "Köln", 5);
            // This row's missing Ort is the value the Empty comparison later matches.
            rows.Rows.Add("Müller", null, 1);
            rows.Rows.Add("Mai", "Berlin", 4);

            // Status >= "3" and (Name like "M*" or Ort = "köln"); the constant is converted to the
            // column's type, text compares ignore case.
            var bracket = (IBracketedNode)context.ExpressionNodeFactory.Create("IBracketedNode");
            bracket.Expression = Join(context,
                Compare(context, "Name", CompareOperator.Like, "M*"),
                LogicalOperator.Or,
                Compare(context, "Ort", CompareOperator.Equal, "köln"));
            IFilter filter = context.FilterFactory.Create(context);
            // Traced per row: the first row has status 3 >= "3" and a name matching M*. The second
            // has 5 and an Ort equal to "köln" when case is ignored. The third fails with status
            // 1, and the fourth has 4 and a name matching M*.
            filter.Expression.Root = Join(context, Compare(context, "Status", CompareOperator.GreaterEqual, "3"), LogicalOperator.And, bracket);

            Assert.Equal(new[] { "Meier", "Schulz", "Mai" }, FilterEvaluator.Select(filter, rows).Select(r => (string)r["Name"]).ToArray());

            // Empty matches the missing value; OrNot takes the rows the right side does not hold for.
            filter.Expression.Root = Join(context, Compare(context, "Ort", CompareOperator.Empty, null), LogicalOperator.OrNot,
                Compare(context, "Status", CompareOperator.Less, 5));
            // Ort empty OR NOT (Status < 5): the second row passes with status 5 and the third
            // with its missing Ort. The first and fourth rows have an Ort and a status below 5, so
            // they drop out.
            Assert.Equal(new[] { "Schulz", "Müller" }, FilterEvaluator.Select(filter, rows).Select(r => (string)r["Name"]).ToArray());

            // A filter written to XML and read back selects the same rows; a copy keeps its own
            // tree; a filter without expression keeps every row.
            IFilter readBack = manager.FilterInstanceSerializer.Deserialize(manager.FilterInstanceSerializer.Serialize(filter));
            // The read-back filter is bound to the same context instance that was registered with
            // the manager, not a new one.
            Assert.Same(context, readBack.Context);
            Assert.Equal(new[] { "Schulz", "Müller" }, FilterEvaluator.Select(readBack, rows).Select(r => (string)r["Name"]).ToArray());
            // The clone is taken before the root is cleared. Because it still selects two rows
            // afterwards, it does not share the original's expression tree. The original, left
            // with no root, keeps all four rows.
            IFilter copy = (IFilter)filter.Clone();
            filter.Expression.Root = null;
            Assert.Equal(4, FilterEvaluator.Select(filter, rows).Count);
            Assert.Equal(2, FilterEvaluator.Select(copy, rows).Count);
        }

        [Fact]
        public void DataObjectTracksChangesInItsRowAndCopyGetsItsOwnRow()
        {
            var table = new DataTable("Vorgang");
            table.Columns.Add("Status", typeof(int));
            table.Columns.Add("Bemerkung", typeof(string));
            table.Rows.Add(3, "alt");
            // AcceptChanges leaves the row unchanged, so IsModified starts false and RejectChanges
            // later has "alt" to return to.
            table.AcceptChanges();

            var dataObject = new DataObject(table.Rows[0], "Vorgang");
            string changed = null;
            dataObject.PropertyChanged += (sender, e) => changed = e.PropertyName;

            // Setting column 0 to the value it already holds counts as no change: IsModified stays
            // false and no PropertyChanged event is raised.
            dataObject.SetPropertyValue(0, 3);
            Assert.False(dataObject.IsModified);
            Assert.Null(changed);

            // Setting null stores DBNull in the underlying row and raises PropertyChanged with the
            // column name.
            dataObject["Bemerkung"] = null;
            Assert.True(dataObject.IsModified);
            Assert.Equal("Bemerkung", changed);
            Assert.Equal(System.DBNull.Value, table.Rows[0]["Bemerkung"]);

            // The copy is taken while the change is pending. RejectChanges restores "alt" only in
            // the original, and the copy's own row still reads back null.
            IDataObject copy = dataObject.Copy();
            dataObject.RejectChanges();
            Assert.False(dataObject.IsModified);
            Assert.Equal("alt", dataObject["Bemerkung"]);
            Assert.Null(copy.GetPropertyValue(1));
        }

        [Fact]
        public void FactoryRegistersAClassOnItsFirstUseAndRefusesAClassWithoutCreator()
        {
            var table = new DataTable("Vorgang");
            table.Columns.Add("Status", typeof(int));
            DataRow row = table.NewRow();

            // Vorgang is not registered before this call, yet the factory returns a Vorgang bound
            // to the very row it was given.
            IDataObject created = DataObjectFactory.Create(typeof(Vorgang), row, "Vorgang", null);

            Assert.IsType<Vorgang>(created);
            Assert.Same(row, created.DataContainer);
            // DataObject itself has no creator method, so the factory refuses it with
            // InvalidOperationException.
            Assert.Throws<System.InvalidOperationException>(() => DataObjectFactory.Create(typeof(DataObject), row, "Vorgang", null));
        }

        [Fact]
        public void DataObjectsPlugInBringsAContextManagerReadingMetadataThroughTheRegisteredConnection()
        {
            // The metadata service loads this plug-in when no context manager is registered and asks
            // it for the context of its connection key.
            var root = new Torderel.Framework.WorkItemModel.WorkItem();
            root.InitializeRootWorkItem(new Torderel.Framework.ObjectBuilder.Builder());
            var plugInManager = new Torderel.Framework.PlugInModel.PlugInManager(root, typeof(DataObjectsContextManager).Assembly);
            root.Services.Add<Torderel.Framework.PlugInModel.IPlugInManager>(plugInManager);
            var connections = new Torderel.Framework.Data.ConnectionManager();
            root.Services.Add<Torderel.Framework.Data.IConnectionManager>(connections);

            // The plug-in manager and the connection manager are added to the root services before
            // the plug-in is loaded. Afterwards the services hold a context manager.
            plugInManager.LoadPlugIn("Torderel.Framework.Data.DataObjects");
            IDataObjectsContextManager manager = root.Services.Get<IDataObjectsContextManager>();
            Assert.NotNull(manager);

            var creator = new ContextCreator("(RwT)") { ConnectionKey = "Data#sa#/daten/Irw.mdf" };
            // With no connection registered under the creator's key, asking for a context throws.
            Assert.Throws<InvalidOperationException>(() => manager.GetContext(creator));

            connections.AddNew(creator.ConnectionKey, "/daten/Irw.mdf", "sa");
            IDataObjectsContext context = manager.GetContext(creator);
            Assert.IsType<SqlMetadataProvider>(context.MetadataProvider);
            // Once created, the same context is returned for a creator with the same name and no
            // connection key.
            Assert.Same(context, manager.GetContext(new ContextCreator("(RwT)")));
        }

        [Fact]
        public void DataelementExtenderOfTheFilterRowAdaptsACopyOfTheAssignedElement()
        {
            // The filter condition row carries the extender that StandardUI makes from the field's type
            // converter; for a range reaching below zero it puts a minus before the input format.
            var manager = new Torderel.Framework.Dataelements.DataelementManager();
            // The id 7 and the inventory name match the DataelementAttribute on the grid property
            // below, and that match is what lets the lookup return this element.
            var element = new RangeEnumerationDataelement(
                Torderel.Framework.Dataelements.DataelementTypes.Standard, 7, 7, "Saldo");
            element.Ranges.Add(new ValueRange("-999", "999"));
            element.AddNewExtensionNode("defaultformat/eingabeformat", "###");
            manager.AddNewProjectInventory("FrameworkDataTests").AddDataelement(element);

            var row = new Torderel.Irw.SystemComponents.StandardUI.Presentation.DynamicObjectforDatasource();
            System.ComponentModel.PropertyDescriptor property = System.ComponentModel.TypeDescriptor.CreateProperty(
                row.GetType(), System.ComponentModel.TypeDescriptor.GetProperties(row)["DynamicValue1"],
                new Torderel.Framework.Dataelements.DataelementAttribute(7, "FrameworkDataTests"));
            // Without an extender on the row, the lookup returns the registered element itself.
            Assert.Same(element, manager.GetAssignedDataelement(row, property));

            row.AddExtender(Torderel.Irw.SystemComponents.StandardUI.Presentation.TypeConvToExtender.ConvertTo(
                new System.ComponentModel.Int32Converter(), null));
            // With the extender attached, the lookup returns a different instance that still
            // implements the range interface. Only that copy carries the adapted format.
            Torderel.Framework.Dataelements.IDataelement extended = manager.GetAssignedDataelement(row, property);

            Assert.NotSame(element, extended);
            Assert.IsAssignableFrom<Torderel.Framework.Dataelements.IRangeEnumerationDataelement>(extended);
            Assert.Equal("-###", extended.GetExtensionNodes("defaultformat/eingabeformat").Single().Content);
            Assert.Equal("###", element.GetExtensionNodes("defaultformat/eingabeformat").Single().Content);
        }

        /// <summary>
        /// A value range, as the data element inventory's metadata would give one.
        /// </summary>
        private sealed class ValueRange : Torderel.Framework.Dataelements.IValueRange
        {
            /// <summary>Initializes the range.</summary>
            public ValueRange(string from, string to)
            {
                From = from;
                To = to;
            }

            /// <inheritdoc/>
            public string From { get; private set; }

            /// <inheritdoc/>
            public string To { get; private set; }
        }

        /// <summary>
        /// A data element whose values lie in ranges, as the inventory's metadata would give one.
        /// </summary>
        private sealed class RangeEnumerationDataelement : Torderel.Framework.Dataelements.Dataelement, Torderel.Framework.Dataelements.IRangeEnumerationDataelement
        {
            /// <summary>Initializes the element without ranges.</summary>
            public RangeEnumerationDataelement(Torderel.Framework.Dataelements.DataelementTypes dataelementType, int projectDeid, int methodId, string name)
                : base(dataelementType, projectDeid, methodId, name)
            {
                // Ranges start empty; the test adds them after construction.
                Ranges = new System.Collections.Generic.List<Torderel.Framework.Dataelements.IValueRange>();
            }

            /// <inheritdoc/>
            public System.Collections.Generic.IList<Torderel.Framework.Dataelements.IValueRange> Ranges { get; private set; }

            /// <inheritdoc/>
            public override Torderel.Framework.Dataelements.Dataelement Copy()
            {
                // The cast holds only if the base Copy creates an instance of this class. The
                // ranges are then copied into a new list, so adding to the copy's list leaves the
                // original's list unchanged while the range objects themselves are shared.
                RangeEnumerationDataelement copy = (RangeEnumerationDataelement)base.Copy();
                copy.Ranges = new System.Collections.Generic.List<Torderel.Framework.Dataelements.IValueRange>(Ranges);
                return copy;
            }
        }

        /// <summary>A data object class that registers its creator the way the generated ones do.</summary>
        public sealed class Vorgang : DataObject
        {
            /// <summary>
            /// The constructor is private, so instances come only through Create.
            /// </summary>
            private Vorgang(DataRow dataContainer, string typeName)
                : base(dataContainer, typeName)
            {
            }

            /// <summary>
            /// The attribute marks Create as this class's creator method. The context argument is
            /// not used here.
            /// </summary>
            [DataObjectCreator]
            public static IDataObject Create(DataRow dataContainer, string typeName, IDataObjectsContext context)
            {
                return new Vorgang(dataContainer, typeName);
            }

            public static void RegisterCreators()
            {
                // Registers the same Create method explicitly; the tests in this class do not call
                // it.
                DataObjectFactory.RegisterCreator(typeof(Vorgang), Create);
            }
        }
    }
}
