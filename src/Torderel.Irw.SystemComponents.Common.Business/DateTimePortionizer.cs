/*
 * Splits a sorted list into portions by the calendar day or month of its DateTime sort field.
 * BuildPortions runs one grouped aggregate query over a derived table that holds only the sort
 * column. The query returns a from value, a to value and a row count for each day or month. These
 * rows are wrapped in a PortionListHandler. The lock and the null check on portionList make the
 * build happen once per instance. GetAlternativePortionizer refines a single portion: a month
 * portion becomes a day portionizer, and other portions fall back to a sort-field portionizer or a
 * fixed-size one.
 */
#region Namespaces that are used

using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>(Als interne Klasse ausgelegtes) Portionizing-Objekt (Portionierer) für DateTime-Felder.</summary>
    internal class DateTimePortionizer<T> : PortionizerBase<T>, IPortionizer where T : IBaseList
    {
        /// <summary>
        /// Grouping granularity used by BuildGroupByAggregat. Only Day and Month are handled there;
        /// any other value throws when BuildPortions runs, not in the constructor.
        /// </summary>
        readonly DateTimePortionizerPortionType datetimeType;
        /// <summary>
        /// Per-instance lock, so concurrent BuildPortions calls on the same portionizer build the
        /// portion list only once.
        /// </summary>
        readonly object lockBuildPortions = new object();

        /// <summary>Konstruktor für DateTimePortionizer</summary>
        public DateTimePortionizer(Context context,
                                   StandardServices services,
                                   VirtualReaderSetup virtualReaderSetup,
                                   IPortionsStatementProvider statementProvider,
                                   ListParam listParam,
                                   ICancelManager cancelManager,
                                   int sortFieldIndex,
                                   DateTimePortionizerPortionType dateTimeType)
            : base(context, services, statementProvider, virtualReaderSetup, listParam, cancelManager, sortFieldIndex)
        {
            Tracer.Information(TraceCategories.VirtualReader, "DateTimePortionizer called");

            // The scope is opened and closed at once, so it only records that the portionizer was
            // started.
            using (var traceScope = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(DataAccessDependentOPCodes.Portionizer, "DateTimePortionizer started", null))
            {
                traceScope.Done();
            }
            datetimeType = dateTimeType;
        }

        public override void BuildPortions()
        {
            lock (lockBuildPortions)
            {
                using (var traceScope = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(DataAccessDependentOPCodes.Portionizer, "DateTimePortionizer.BuildPortions"))
                {
                    // Once portionList is set, later calls skip the query and only close the trace
                    // scope.
                    if (portionList == null)
                    {
                        base.BuildPortions();

                        IExtendedSelectStatement subStmt = statementProvider.GetStatementForSortFields<T>(SortedField, true);
                        // Looks for the sort field by output name in the provider's select list.
                        // When it is not there, the sort field's own definition is selected
                        // instead.
                        IForSelect tmpFldDateTimeSortField = subStmt.SelectFields.GetItemByOutputName(SortedField.Field.OutputName);
                        if (tmpFldDateTimeSortField == null)
                        {
                            tmpFldDateTimeSortField = SortedField.Field;
                        }
                        // The inner statement keeps only the sort column and no ORDER BY, because
                        // it is used as a derived table and only feeds the outer MIN/MAX/GROUP BY.
                        subStmt.SelectFields.Clear();
                        subStmt.SelectFields.Add(tmpFldDateTimeSortField);
                        subStmt.SortFields.Clear();

                        ISubSelectAsTable subStmtAsTable = subStmt.AsTable("T0901291244");

                        // Refers to the sort column through the derived table under its output
                        // name, so all aggregates below read the inner select's column.
                        IField fldDateTimeNew = subStmtAsTable.CreateField(SortedField.Field.OutputName, string.Empty);

                        IMin minDateTime = StatementService.CreateMinAggregat(fldDateTimeNew);
                        IMax maxDateTime = StatementService.CreateMaxAggregat(fldDateTimeNew);
                        IAggregat groupByAggregat = BuildGroupByAggregat(fldDateTimeNew);

                        IExtendedSelectStatement stmt = StatementService.CreateExtendedSelectStatement();
                        stmt.From = subStmtAsTable;
                        // ValueFrom always holds the first value in sort order and ValueTo the
                        // last. Ascending maps these to MIN and MAX; descending maps them to MAX
                        // and MIN.
                        if (SortedField.SortOrder == SortOrder.Ascending)
                        {
                            stmt.SelectFields.Add(minDateTime.ForSelect("ValueFrom"));
                            stmt.SelectFields.Add(maxDateTime.ForSelect("ValueTo"));
                        }
                        else
                        {
                            stmt.SelectFields.Add(maxDateTime.ForSelect("ValueFrom"));
                            stmt.SelectFields.Add(minDateTime.ForSelect("ValueTo"));
                        }
                        stmt.SelectFields.AddCountAllAggregat("CountRows");
                        stmt.GroupFields.Add(groupByAggregat);

                        // The result is read as a data object list, and
                        // OriginalStatementMustnotbeChanged is false, so the read may alter stmt.
                        ReadParam rpMaxMinAggregate = new ReadParam { ListInfo = { ListType = ListType.DataObjectList }, SqlInfo = { Statement = stmt, OriginalStatementMustnotbeChanged = false } };
                        var tmpPortionList = DataAccessService.Read<IPortionizedReaderPortionList>(context, rpMaxMinAggregate, CancelManager);
                        // The raw grouped rows go through TightenUpList together with the sort
                        // order before they are wrapped, so the handler works on that list and not
                        // on the query result directly.
                        portionList = new PortionListHandler<T>(context, TightenUpList(tmpPortionList, SortedField.SortOrder), virtualReaderSetup.PortionInfo, listParam, CancelManager);
                        traceScope.SetIntVal0(portionList.CountAllRows);
                        traceScope.ExtraTrace("CountAllRows");
                        // Subscribes only when a count-changed handler was registered, and then
                        // raises an initial event going from 0 to the full row count.
                        if (countChangedDelegate != null)
                        {
                            portionList.AddCountChangedEventHandler(OnPortionListCountChanged);
                            OnPortionListCountChanged(this, new VirtualListCountChangedEventArgs(0, portionList.CountAllRows, VirtualListCountChangedAction.Unknown));
                        }
                    }
                    traceScope.Done();
                }
            }
        }

        /// <summary>
        /// Builds one integer key per group so that rows fall into the same portion exactly when
        /// they share a day (or month). For Day the key is YEAR*10000 + MONTH*100 + DAY, so day 4
        /// of month 7 in year Y gives Y*10000 + 704; MONTH*100 + DAY never reaches 10000, so
        /// different days never collide. For Month the key is YEAR*100 + MONTH, so month 7 of year
        /// Y gives Y*100 + 7.
        /// </summary>
        private IAggregat BuildGroupByAggregat(IField fldDateTimeNew)
        {
            IAggregat result;

            var funcDateTimeYear = StatementService.CreateCustomFunctionSingleField("YEAR", fldDateTimeNew);
            var funcDateTimeMonth = StatementService.CreateCustomFunctionSingleField("MONTH", fldDateTimeNew);

            switch (datetimeType)
            {
                case DateTimePortionizerPortionType.Day:
                    var funcDateTimeDay = StatementService.CreateCustomFunctionSingleField("DAY", fldDateTimeNew);
                    var calcYearFuncYearMul10000 = StatementService.CreateCalculateAggregat(funcDateTimeYear, CalculateOperator.Multiply, 10000);
                    var calcMonthFuncMonthMul100 = StatementService.CreateCalculateAggregat(funcDateTimeMonth, CalculateOperator.Multiply, 100);
                    var calcYearFuncYearMul10000PlusMonthFuncMonthMul100 = StatementService.CreateCalculateAggregat(calcYearFuncYearMul10000, CalculateOperator.Plus, calcMonthFuncMonthMul100);
                    var calcYearFuncYearMul10000PlusMonthFuncMonthMul100PlusFuncDateTimeDay = StatementService.CreateCalculateAggregat(calcYearFuncYearMul10000PlusMonthFuncMonthMul100, CalculateOperator.Plus, funcDateTimeDay);
                    result = calcYearFuncYearMul10000PlusMonthFuncMonthMul100PlusFuncDateTimeDay;
                    break;
                case DateTimePortionizerPortionType.Month:
                    var calcYearFuncYearMul100 = StatementService.CreateCalculateAggregat(funcDateTimeYear, CalculateOperator.Multiply, 100);
                    var calcYearFuncYearMul100PlusMonthFuncMonth = StatementService.CreateCalculateAggregat(calcYearFuncYearMul100, CalculateOperator.Plus, funcDateTimeMonth);
                    result = calcYearFuncYearMul100PlusMonthFuncMonth;
                    break;
                default:
                    throw new InvalidOperationException("Unknown DateTimePortionizerPortionType");
            }

            return result;
        }

        /// <summary>
        /// Casts the base GetAt result to TMo; a row of another type raises InvalidCastException.
        /// </summary>
        public TMo GetAt<TMo>(int index) where TMo : IBaseObject
        {
            return (TMo)GetAt(index);
        }

        /// <summary>
        /// Each of the three statements from the provider is narrowed to the given portion's range
        /// through the base overload. The results are bundled as a provider for a follow-up
        /// portionizer.
        /// </summary>
        public override IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion portion)
        {
            IExtendedSelectStatement stmtForPortions = GetStatementOfPortion(statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);
            IExtendedSelectStatement stmtForSortFields = GetStatementOfPortion(statementProvider.GetStatementForSortFields<T>(null, true), portion);
            IExtendedSelectStatement stmtForContinuousSortOrder = GetStatementOfPortion(statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);

            return new StandardPortionsStatementProvider(stmtForPortions, stmtForSortFields, stmtForContinuousSortOrder);
        }

        public override IPortionizer GetAlternativePortionizer(IPortionizedReaderPortion currentPortion)
        {
            using (var traceScope = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(DataAccessDependentOPCodes.Portionizer, "DateTimePortionizer.GetAlternativePortionizer"))
            {
                IPortionizer result;
                // When ArePortionValuesEqual is true for the portion, grouping by date is skipped
                // and a portionizer over the other sort fields is requested.
                if (ArePortionValuesEqual(currentPortion))
                {
                    result = GetPortionizerBySortFields(currentPortion);
                }
                else
                {
                    IPortionsStatementProvider statementOfPortion = GetStatementOfPortion(currentPortion);

                    // A month portion is split again by day, over the statement already restricted
                    // to that month. A day portion cannot be split further by date, so it goes to
                    // the sort-field portionizer.
                    if (datetimeType == DateTimePortionizerPortionType.Month)
                    {
                        result = new DateTimePortionizer<T>(context, services, virtualReaderSetup, statementOfPortion, listParam, CancelManager, sortFieldIndex, DateTimePortionizerPortionType.Day);
                    }
                    else
                    {
                        result = GetPortionizerBySortFields(currentPortion);
                    }
                }

                // When no sort-field portionizer is available, a fixed-size portionizer over the
                // portion's statements is the last resort.
                if (result == null)
                {
                    var statementProvider = GetStatementOfPortion(currentPortion);
                    result = new FixedSizePortionizer<T>(context, services, statementProvider, virtualReaderSetup.PortionInfo, listParam, CancelManager);
                }

                traceScope.Done();
                return result;
            }
        }

        /// <summary>
        /// Steps one day back for Day and Month portions alike. A value that is not a DateTime
        /// fails the cast.
        /// </summary>
        public override object GetPrevPortionValue(object value)
        {
            return ((DateTime)value).AddDays(-1);
        }

        public override object GetNextPortionValue(object value)
        {
            return ((DateTime)value).AddDays(1);
        }

        /// <summary>
        /// isValueFrom is ignored, and the result is a plain chronological comparison. Null input
        /// throws NullReferenceException when unboxed, and any other type throws
        /// InvalidCastException.
        /// </summary>
        public override int CompareRowValueToPortionValue(object rowValue, object portionValue, bool isValueFrom)
        {
            var dt1 = (DateTime)rowValue;
            var dt2 = (DateTime)portionValue;
            return dt1.CompareTo(dt2);
        }
    }
}
