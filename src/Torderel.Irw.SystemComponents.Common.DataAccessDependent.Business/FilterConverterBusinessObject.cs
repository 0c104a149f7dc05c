/*
 * Turns filter requests into SQL filter objects for the data layer, and reports the comparisons
 * held in a filter's custom fields. Two Convert overloads hand a prebuilt filter model to
 * FilterConverter. The simple-search overload builds an OR filter itself, with one condition per
 * column key: a typed condition when the column has data-element metadata, otherwise a LIKE on the
 * escaped text. GetCollation and GetOperator supply the collation and operator for that path.
 * GetCustomFieldsComparisonInfo walks a filter expression and pairs each custom field with its
 * converted value and compare type. The statement service, data-element manager and work item are
 * fixed at construction, and the specific-implementation manager is fetched lazily from the work
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Dataelements;
using Torderel.Framework.FilterModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using CompareOperator = Torderel.Framework.FilterModel.CompareOperator;
using IFilter = Torderel.Irw.SystemComponents.Data.Interface.IFilter;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    class FilterConverterBusinessObject
    {
        #region Instance Properties
        private readonly IExtendedSqlStatementService statementService;
        private readonly IDataelementManager deManager;
        private readonly WorkItem workItem;
        /// <summary>
        /// Backing field for SpecificImplementationManager; read it only through that property so
        /// that the lazy lookup runs.
        /// </summary>
        private ISpecificImplementationManager useOnlyInSpecificImplementationManagerProperty;
        #endregion

        #region Constructor
        public FilterConverterBusinessObject(IExtendedSqlStatementService statementService,
                                             IDataelementManager deManager,
                                             WorkItem workItem)
        {
            Guard.ArgumentNotNull(statementService, "statementService");
            Guard.ArgumentNotNull(deManager, "deManager");
            Guard.ArgumentNotNull(workItem, "workItem");

            this.statementService = statementService;
            this.deManager = deManager;
            this.workItem = workItem;
        }
        #endregion

        #region Properties
        private ISpecificImplementationManager SpecificImplementationManager
        {
            get
            {
                // The service is resolved from the work item's services on first access and then
                // cached. While the lookup returns null, it is repeated on every access.
                if (useOnlyInSpecificImplementationManagerProperty == null)
                {
                    useOnlyInSpecificImplementationManagerProperty = this.workItem.Services.Get<ISpecificImplementationManager>();
                }
                return useOnlyInSpecificImplementationManagerProperty;
            }
        }
        #endregion

        #region Methods (Public)
        #region FilterConverterService Members

        /// <summary>
        /// Converts the prebuilt filter model without a field creator, passing null where the next
        /// overload passes the caller's one.
        /// </summary>
        internal ServiceResultValueBase<IFilter> Convert(Context context, FilterConverterParams param)
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");

            IFilter filter = FilterConverter.Convert(context, this.statementService, this.deManager, param.FilterToConvert, null);

            return new ServiceResultValueBase<IFilter>(filter);
        }

        internal ServiceResultValueBase<IFilter> Convert(Context context, FilterConverterParams param, IFieldCreator fieldCreator)
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");

           IFilter filter = FilterConverter.Convert(context, this.statementService, this.deManager, param.FilterToConvert, fieldCreator);

            return new ServiceResultValueBase<IFilter>(filter);
        }

        /// <summary>
        /// Builds a free-text search filter. FilterText must not be null, because GetCollation
        /// upper-cases it. An empty ColumnKeys yields a filter with no conditions.
        /// </summary>
        internal ServiceResultValueBase<IFilter> Convert(Context context, SimpleSearchProviderParams param, IFieldCreator fieldCreator)
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");
            Guard.ArgumentNotNull(fieldCreator, "fieldCreator");

            IFilter filter = statementService.CreateFilter();
            //Kann bei Problemen mit Umlauten statt einer spezifischen Collation weggelassen werden (NULL) oder durch "Latin1_General_CI_AI" ersetzt werden
            string collation = GetCollation(param.FilterText);

            foreach (string key in param.ColumnKeys)
            {
                IForSelect field = fieldCreator.CreateField(context, param.TypeName, key, string.Empty);
                IFieldData fieldMetaData = ExtendedFilterField.GetMetadata(context.DatabaseInfo, SpecificImplementationManager, param.TypeName, key);
                ICondition condition = null;
                // Columns without metadata skip the typed conversion and go straight to the LIKE
                // fallback below.
                if (fieldMetaData != null)
                {
                    var analyzer = new DeInfoValueAnalyzer(statementService, deManager, fieldCreator, collation);
                    BusinessFormats format = analyzer.GetBusinessFormat(fieldMetaData.DEId);

                    // When the caller asked for Default, the data element's business format picks
                    // the operator; for example, a ClientNumber column gets BeginsWith.
                    IOperator op = GetOperator(format, param.CompareOperator);
                    condition = analyzer.TryBuildCondition(context, fieldMetaData.DEId, op, field, param.FilterText);
                }
                // Also reached when the analyzer could not build a typed condition for this text,
                // so every key contributes exactly one condition.
                if (condition == null)
                {
                    // The text is escaped before it becomes a LIKE pattern.
                    ICompareElement compare = statementService.CreateCompareElement(field, StandardStringComparison.Escape(param.FilterText), CompareType.Like);
                    if (collation != null)
                    {
                        // set a custom collation (has no impact if implicit collation of the column is equal or a binary comparison is performed otherwise)
                        compare.Collate = collation;
                    }
                    condition = compare;
                }
                // The conditions are ORed, so a row matches if any listed column matches the text.
                filter.Or.Add(condition);
            }
            return new ServiceResultValueBase<IFilter>(filter);
        }

        /// <summary>
        /// Returns the German phonebook collation when the upper-cased text contains an umlaut or
        /// its two-letter spelling; otherwise it returns null, which leaves the column collation in
        /// place. Example: "Müller" and "Mueller" both give German_PhoneBook_CI_AS, as does "Blue"
        /// through its "UE"; "Smith" gives null.
        /// </summary>
        private static string GetCollation(string filterText)
        {
            string collation = null;
            string text = filterText.ToUpperInvariant();

            //"GERMAN_PHONEBOOK_CI_AS" might be replaced by the concrete Collation
            string[] umlauts = { "Ä", "Ö", "Ü", "AE", "OE", "UE" };
            if (umlauts.Any(text.Contains))
            {
                collation = "German_PhoneBook_CI_AS";
            }
            return collation;
        }

        /// <summary>
        /// Resolves the operator for the simple search. Default is mapped from the business format,
        /// Like and BeginsWith pass through unchanged, and any other operator throws
        /// InvalidOperationException.
        /// </summary>
        private static IOperator GetOperator(BusinessFormats format, CompareOperator defaultOperator)
        {
            IOperator op;
            if (defaultOperator == CompareOperator.Default)
            {
                switch (format)
                {
                    case BusinessFormats.AccountNumber:
                    case BusinessFormats.MandantNumber:
                    case BusinessFormats.UserNumber:
                        op = CompareOperator.Like;
                        break;

                    // Only client numbers match by prefix; every other format, listed or not,
                    // matches with Like.
                    case BusinessFormats.ClientNumber:
                        op = CompareOperator.BeginsWith;
                        break;
                    default:
                        op = CompareOperator.Like;
                        break;
                }
            }
            else
                if (defaultOperator == CompareOperator.Like || defaultOperator == CompareOperator.BeginsWith)
                {
                    op = defaultOperator;
                }
                else
                {
                    throw new InvalidOperationException("Unsupported defaultOperator " + defaultOperator);
                }
            return op;
        }

        /// <summary>
        /// Lists each custom field referenced in the filter's expression, with the value and
        /// compare type its comparison would use. A filter without an expression yields an empty
        /// collection.
        /// </summary>
        public ServiceResultValueBase<FilterFieldComparisonCollection> GetCustomFieldsComparisonInfo(Context context, FilterConverterParams param)
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");

            IList<IOperatorNode> operatorNodes = new List<IOperatorNode>();
            var converter = new SpecialFieldConverter(this.statementService, this.deManager, null, null);
            if (param.FilterToConvert.Expression != null)
            {
                converter.GetOperatorNodes<ICustomFilterField>(param.FilterToConvert.Context, param.FilterToConvert.Expression.Root, operatorNodes);
            }

            FilterFieldComparisonCollection parameters = new FilterFieldComparisonCollection();
            foreach (IOperatorNode operatorNode in operatorNodes)
            {
                IFilterField filterField;
                // The left operand of each collected node is resolved to the filter field recorded
                // for this comparison.
                ExpressionConverter.TryConvertNodeToFilterField(param.FilterToConvert.Context, operatorNode.Left, out filterField);

                var parameterInfo = new FilterFieldComparison
                {
                    FilterField = filterField,
                };

                var converterConstValue = new ConstantNodeConverter(this.statementService, this.deManager, null, null);

                // A node without a right operand keeps the default Value.
                if (operatorNode.Right != null)
                {
                    parameterInfo.Value = converterConstValue.Convert(parameterInfo.FilterField, operatorNode.Operator, operatorNode.Right as IConstantNode, null);
                }

                // Non-string operators map directly to a compare type.
                if (!OperatorConverter.IsStringOperator(operatorNode.Operator))
                {
                    parameterInfo.CompareType = OperatorConverter.ConvertCompareOperator(operatorNode.Operator);
                }
                else
                {
                    // For string operators, the converter's string comparison builds a compare
                    // element on a placeholder field named "dummy". Only its second operand and
                    // its compare type are kept, so the reported value and type match what the
                    // string comparison produces. StandardStringComparison is read from the same
                    // converter instance that converted the value.
                    StandardStringComparison stringComparison = converterConstValue.StandardStringComparison;
                    ICompareElement compareElement = stringComparison.CreateStringComparison(this.statementService.CreateField(null, "dummy", string.Empty), operatorNode.Operator, parameterInfo.Value);
                    parameterInfo.Value = compareElement.Field2;
                    parameterInfo.CompareType = compareElement.CompareType;
                }
                parameters.Add(parameterInfo);
            }

            return new ServiceResultValueBase<FilterFieldComparisonCollection>(parameters);
        }

        #endregion
        #endregion
    }
}
