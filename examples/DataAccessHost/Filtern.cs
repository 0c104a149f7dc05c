using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Collections;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.FilterModel;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using SortOrder = Torderel.Framework.Data.StatementManager.SortOrder;

namespace DataAccessHost
{
    /// <summary>The parameters of the host's own statement service: the least amount of the cases it lists.</summary>
    public sealed class FallParameter : ServiceParametersBase
    {
        public decimal Mindestbetrag { get; set; }
    }

    /// <summary>
    /// The host's statement service for virtual lists built by a service (registered in the type catalog under its key):
    /// the current cases with at least the amount of its parameters, by number.
    /// </summary>
    [TypeCatalogEntry(Key)]
    public sealed class FallStatements : IServiceBasedPortionsStatementProvider
    {
        public const string Key = "DataAccessHost.FallStatements";

        [Torderel.Framework.ServiceModel.ServiceDependency]
        public IExtendedSqlStatementService Statements { get; set; }

        public IExtendedSelectStatement BuildStatement<T>(Context context, PortionizerType portionizerType, ServiceParametersBase param, bool createClone) where T : IBaseList
        {
            IExtendedSelectStatement select = this.Statements.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, "TmVerwaltung");
            select.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", "Betrag", ((FallParameter)param).Mindestbetrag, CompareType.GreaterEqual);
            select.SortFields.Add(this.Statements.CreateExtendedField(context.DatabaseInfo, "TmVerwaltung", "LfdNr"), SortOrder.Ascending);
            return select;
        }

        public IExtendedSelectStatement BuildSortFieldStatement<T>(Context context, ServiceBasedPortionsSortFieldStatementParams sortFieldStatementParams, bool createClone) where T : IBaseList
        {
            return this.BuildStatement<T>(context, PortionizerType.Statement, sortFieldStatementParams.ServiceParameters, createClone);
        }

        public IExtendedSelectStatement BuildToppedStatement<T>(Context context, ServiceBasedPortionsToppedStatementParams param, bool createClone) where T : IBaseList
        {
            return null;
        }
    }

    /// <summary>
    /// The job <c>filtern</c>: a user's filter on the cases, through the filter services of the data-access-dependent
    /// components.
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Builds the filter context of the cases, turns the user's filter (FELD OPERATOR WERT, joined by "und"/"oder")
        /// into a filter of the data layer, reads the cases with it, merges it into the list's statement, and lists the
        /// cases as virtual lists from the filter and from the host's statement service. A field the context does not
        /// know is refused.
        /// </summary>
        private void Filtern(Context context, IList<string> text)
        {
            IFilterContext filterContext = this.Services.Get<IFilterContextService>().CreateFilterContext(context, "TmVerwaltung", new TmVerwaltung()).Value;
            Console.WriteLine("Filterkontext {0}: {1} Felder", filterContext.Name, filterContext.Fields.Count);
            Torderel.Framework.FilterModel.IFilter filter = filterContext.FilterFactory.Create(filterContext);
            filter.Expression.Root = Ausdruck(filterContext, text);
            Console.WriteLine("Filter: {0}", filter.Expression.Root);

            var parameter = new FilterConverterParams { FilterToConvert = filter };
            Torderel.Irw.SystemComponents.Data.Interface.IFilter bedingung = this.Services.Get<IFilterConverterService>().Convert(context, parameter).Value;
            Console.WriteLine("Convert: {0}", Nummern(this.DataAccess.Read<ITmVerwaltungList>(context, bedingung)));
            IExtendedSelectStatement zusammen = this.Services.Get<IFilterMergerService>().MergeFilterToStatement(context, parameter, this.Faelle(context, 0m), "TmVerwaltung").Value;
            Console.WriteLine("MergeFilterToStatement: {0}", Nummern(this.DataAccess.Read<ITmVerwaltungList>(context, zusammen)));

            var special = this.Services.Get<ISpecialDataAccessService>();
            var ausFilter = new VirtualListParams { Filter = bedingung, CustomPortionSize = 2 };
            ausFilter.ListInfo.ListType = ListType.SmartList;
            using (IExtendedVirtualList<ITmVerwaltung> liste = special.CreateVirtualList<ITmVerwaltungList, ITmVerwaltung>(context, ausFilter, null))
            {
                Console.WriteLine("Virtuelle Liste aus dem Filter: {0}", string.Join(", ", Enumerable.Range(0, liste.Count).Select(i => liste[i].LfdNr)));
            }

            var dienst = new ServiceBasedPortionsStatementParams { ServiceKey = FallStatements.Key, StatementParameters = new FallParameter { Mindestbetrag = 100m } };
            dienst.SortFieldStatementParameters = new ServiceBasedPortionsSortFieldStatementParams(dienst.StatementParameters);
            var ausDienst = new VirtualListParams { ServiceBasedPortionStatementParams = dienst, CustomPortionSize = 2 };
            ausDienst.ListInfo.ListType = ListType.SmartList;
            using (IExtendedVirtualList<ITmVerwaltung> liste = special.CreateVirtualList<ITmVerwaltungList, ITmVerwaltung>(context, ausDienst, null))
            {
                Console.WriteLine("Virtuelle Liste des Dienstes (Betrag >= 100): {0}", string.Join(", ", Enumerable.Range(0, liste.Count).Select(i => liste[i].LfdNr)));
            }
        }

        /// <summary>The expression of the user's filter text: conditions FELD OPERATOR WERT joined by "und"/"oder", left to right.</summary>
        private static IExpressionNode Ausdruck(IFilterContext filterContext, IList<string> text)
        {
            IExpressionNode root = null;
            for (int i = 0; i + 2 < text.Count; i += 4)
            {
                string feld = filterContext.Name + "." + text[i];
                if (!filterContext.Fields.ContainsKey(feld))
                {
                    throw new FormatException("Feld " + text[i] + " unbekannt");
                }

                var bedingung = new OperatorNode
                {
                    Left = new IdentifierNode { Name = feld },
                    Operator = (CompareOperator)typeof(CompareOperator).GetField(text[i + 1]).GetValue(null),
                    Right = new ConstantNode { Value = Wert(text[i + 2]) }
                };
                root = root == null ? bedingung : new OperatorNode { Left = root, Operator = i > 0 && text[i - 1] == "oder" ? LogicalOperator.Or : LogicalOperator.And, Right = bedingung };
            }

            return root;
        }

        private static object Wert(string text)
        {
            decimal zahl;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out zahl) ? (object)zahl : text;
        }
    }
}
