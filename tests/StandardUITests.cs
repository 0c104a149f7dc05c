using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Torderel.Framework.FilterModel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.StandardUI.Presentation;
using Torderel.Irw.SystemComponents.StandardUI.Workflow;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Job 15 (StandardUI): the filter editor's model. Conditions as the editor's rows hand them
    /// on become a filter through the filter convert manager, the editor's controller shows the
    /// filter again as rows, and the filter selects the rows of a table.
    /// </summary>
    public class StandardUITests
    {
        private static readonly FilterManager Manager = new FilterManager();

        private static IFilterContext Context()
        {
            IFilterContext context = Manager.FilterContextFactory.Create("Kunden", "Kunden", Manager);
            foreach (string name in new[] { "Name", "Umsatz" })
            {
                IFilterField field = context.FilterFieldFactory.Create(context);
                field.Name = name;
                field.DataName = name;
                field.DisplayName = name;
                context.Fields.Add(name, field);
            }

            return context;
        }

        private static ReadableFilterEntry Entry(IFilterContext context, string field, IOperator op, object from, object to = null)
        {
            return new ReadableFilterEntry
            {
                Field = context.Fields[field],
                InternalSearchKey = field,
                DisplaySearchKey = field,
                Operator = op,
                SearchFrom = from,
                SearchTo = to
            };
        }

        private static DataTable Customers()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Umsatz", typeof(int));
            table.Rows.Add("Meier", 50);
            table.Rows.Add("Schulz", 150);
            table.Rows.Add("Meier", 250);
            table.Rows.Add("Mai", 120);
            return table;
        }

        private static string[] Select(IFilter filter)
        {
            return FilterEvaluator.Select(filter, Customers()).Select(r => r["Name"] + "/" + r["Umsatz"]).ToArray();
        }

        [Fact]
        public void FilterFromEditorRowsIsShownAgainAndSelectsTheRows()
        {
            IFilterContext context = Context();
            var convert = new FilterConvertManager();
            var rows = new ReadableFilter { Name = "Große Kunden", Comment = "ab 100", Additional = true, Context = context };
            rows.Entries.Add(Entry(context, "Umsatz", CompareOperator.Greater, 100));
            rows.Entries.Add(Entry(context, "Name", CompareOperator.Like, "M*"));

            IFilter filter = convert.ConvertFromReadableFilter(rows, context);

            Assert.Equal("Große Kunden", filter.Name);
            Assert.True(filter.Editable);
            Assert.Equal(new[] { "Meier/250", "Mai/120" }, Select(filter));

            // The editor shows a filter set in its state as rows again (what its controller hands
            // the view); those rows make the same filter.
            ReadableFilter shown = convert.ConvertToReadableFilter(filter);
            Assert.Same(context, shown.Context);
            Assert.Equal("ab 100", shown.Comment);
            Assert.Equal(new[] { "Umsatz", "Name" }, shown.Entries.Select(e => e.InternalSearchKey).ToArray());
            Assert.Equal(new[] { "Meier/250", "Mai/120" }, Select(convert.ConvertFromReadableFilter(shown, context)));
        }

        [Fact]
        public void ConditionsOnOneFieldAreOredAndEqualIsARange()
        {
            IFilterContext context = Context();
            var convert = new FilterConvertManager();

            // Two names (not next to each other) and a turnover: (Meier or Mai) and Umsatz > 100.
            var entries = new List<ReadableFilterEntry>
            {
                Entry(context, "Name", CompareOperator.Equal, "Meier"),
                Entry(context, "Umsatz", CompareOperator.Greater, 100),
                Entry(context, "Name", CompareOperator.Equal, "Mai")
            };
            Assert.Equal(new[] { "Meier/250", "Mai/120" }, Select(convert.Convert(entries, context)));

            // Equal with an upper bound takes the range; the same row twice counts once.
            ReadableFilterEntry range = Entry(context, "Umsatz", CompareOperator.Equal, 100, 200);
            Assert.Equal(new[] { "Schulz/150", "Mai/120" }, Select(convert.Convert(new List<ReadableFilterEntry> { range, range }, context)));

            // No condition gives the empty filter, which keeps every row.
            Assert.Equal(4, Select(convert.Convert(new List<ReadableFilterEntry>(), context)).Length);
        }

        [Fact]
        public void StoredFiltersSurviveTheSettingsXml()
        {
            IFilterContext context = Context();
            var rows = new ReadableFilter { Name = "Meier", Context = context };
            rows.Entries.Add(Entry(context, "Name", CompareOperator.Equal, "Meier"));
            IFilter filter = new FilterConvertManager().ConvertFromReadableFilter(rows, context);

            // The filter select button stores each filter's XML per evaluation in its settings.
            var properties = new FilterSelectionProperties
            {
                AuswertungFilterList = new List<AuswertungFilter>
                {
                    new AuswertungFilter
                    {
                        Auswertung = "OPL/1/2/Kunden",
                        FilterList = new List<SerializableXmlDocument> { (SerializableXmlDocument)(Manager.FilterInstanceSerializer.Serialize(filter) as XmlDocument) }
                    }
                }
            };

            var serializer = new XmlSerializer(typeof(FilterSelectionProperties));
            var text = new StringWriter();
            serializer.Serialize(text, properties);
            var readBack = (FilterSelectionProperties)serializer.Deserialize(new StringReader(text.ToString()));

            AuswertungFilter stored = Assert.Single(readBack.AuswertungFilterList);
            Assert.Equal("OPL/1/2/Kunden", stored.Auswertung);
            IFilter restored = Manager.FilterInstanceSerializer.Deserialize(Assert.Single(stored.FilterList).Value);
            Assert.Equal(new[] { "Meier/50", "Meier/250" }, Select(restored));
        }

        [Fact]
        public void FilterDialogOkHandsOnNameCommentAndOptionOnlyWhenTheNameIsShown()
        {
            var controller = new FilterDialogController();
            string[] handedOn = null;
            controller.OkClicked += (sender, e) => handedOn = e.Data;
            controller.FilterName = "Neu";
            controller.FilterComment = "Kommentar";
            controller.AdditionalInput = true;

            controller.ShowFilterName = true;
            controller.BroadcastOk();
            Assert.Equal(new[] { "Neu", "Kommentar", "True" }, handedOn);

            controller.ShowFilterName = false;
            controller.BroadcastOk();
            Assert.Equal(new[] { string.Empty, string.Empty, string.Empty }, handedOn);
        }
    }
}
