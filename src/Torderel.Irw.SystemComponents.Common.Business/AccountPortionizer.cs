/*
 * Splits a list sorted on an account-number field into portions by grouping its sort values into
 * numeric ranges whose width is a power of ten. BuildPortions runs once under a lock. It wraps the
 * sort column of the list statement in a sub-select, groups it by the value divided by that power
 * of ten, and reads each group's minimum, maximum and row count into a PortionListHandler. For a
 * given portion, GetAlternativePortionizer builds a new instance over just that portion with the
 * exponent lowered by one, so each level narrows the ranges tenfold. It falls back to sort-field
 * or fixed-size portionizers once the exponent reaches zero or the portion's values are equal.
 */
namespace Torderel.Irw.SystemComponents.Common.Business {
    using System;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
    using Torderel.Irw.SystemComponents.Data;
    using Torderel.Irw.SystemComponents.Data.Interface;

    internal class AccountPortionizer<T> : PortionizerBase<T>, IPortionizer
        where T : IBaseList {
        /// <summary>
        /// Extra power of ten added to the bucket divisor; the public constructor starts it at 3,
        /// and each nested portionizer from GetAlternativePortionizer uses one less, down to 0.
        /// </summary>
        private readonly int accountRangePower;
        /// <summary>
        /// Serializes BuildPortions so that two concurrent callers cannot both see a null
        /// portionList and build it twice.
        /// </summary>
        private readonly object lockBuildPortions = new object();

        /// <summary>
        /// Called by the public constructor and by GetAlternativePortionizer, which is the only
        /// caller that passes a power other than 3.
        /// </summary>
        private AccountPortionizer(Context context, StandardServices services, VirtualReaderSetup virtualReaderSetup, IPortionsStatementProvider statementProvider, ListParam listParam, ICancelManager cancelManager, int sortFieldIndex, int accountRangePower)
            : base(context, services, statementProvider, virtualReaderSetup, listParam, cancelManager, sortFieldIndex) {
            Tracer.Information(TraceCategories.VirtualReader, "AccountPortionizer called");
            using (TraceScope traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "AccountPortionizer started")) {
                traceScope.Done();
            }

            this.accountRangePower = accountRangePower;
        }

        public AccountPortionizer(Context context, StandardServices services, VirtualReaderSetup virtualReaderSetup, IPortionsStatementProvider statementProvider, ListParam listParam, ICancelManager cancelManager, int sortFieldIndex)
            : this(context, services, virtualReaderSetup, statementProvider, listParam, cancelManager, sortFieldIndex, 3) { }

        public override void BuildPortions() {
            lock (this.lockBuildPortions) {
                using (var scope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "AccountPortionizer.BuildPortions")) {
                    // The portion list is built only once; later calls return without querying
                    // again.
                    if (this.portionList == null) {
                        base.BuildPortions();
                        // Starts from the list statement that carries its sort fields; it is then
                        // cut down to the single sorted column.
                        var extendedSelectStatementWithSortFields = this.statementProvider.GetStatementForSortFields<T>(this.SortedField, true);

                        // Prefers the column as it appears in the statement's select list, matched
                        // by output name, and uses the sort field's own definition when the select
                        // list lacks it.
                        var field = extendedSelectStatementWithSortFields.SelectFields.GetItemByOutputName(this.SortedField.Field.OutputName) ?? this.SortedField.Field;

                        extendedSelectStatementWithSortFields.SelectFields.Clear();
                        extendedSelectStatementWithSortFields.SelectFields.Add(field);

                        // Ordering is dropped because the sub-select only feeds the MIN, MAX and
                        // COUNT aggregates below.
                        extendedSelectStatementWithSortFields.SortFields.Clear();

                        var subSelect = extendedSelectStatementWithSortFields.AsTable("T0901291144");
                        // Refers to the sorted column through the derived table by its output
                        // name, so the aggregates and the grouping work on the sub-select's
                        // result.
                        var fieldInSubSelect = subSelect.CreateField(this.SortedField.Field.OutputName, string.Empty);
                        var minAggregat = this.StatementService.CreateMinAggregat(fieldInSubSelect);
                        var maxAggregat = this.StatementService.CreateMaxAggregat(fieldInSubSelect);

                        var statement = this.StatementService.CreateExtendedSelectStatement();
                        statement.From = subSelect;

                        // ValueFrom is the bound reached first in the list's sort direction: the
                        // minimum for ascending lists and the maximum for descending ones.
                        if (this.SortedField.SortOrder == SortOrder.Ascending) {
                            statement.SelectFields.Add(minAggregat.ForSelect("ValueFrom"));
                            statement.SelectFields.Add(maxAggregat.ForSelect("ValueTo"));
                        }
                        else {
                            statement.SelectFields.Add(maxAggregat.ForSelect("ValueFrom"));
                            statement.SelectFields.Add(minAggregat.ForSelect("ValueTo"));
                        }

                        statement.SelectFields.AddCountAllAggregat("CountRows");
                        // Example: with LaengeSachKtoNr 4 and accountRangePower 3 the exponent is
                        // 8 - 4 + 3 = 7, so the divisor is 10,000,000; at power 2 it becomes
                        // 1,000,000, making each bucket ten times narrower than one level up.
                        int divisor = (int)Math.Pow(10, 8 - this.context.LaengeSachKtoNr + this.accountRangePower);
                        var calculation = this.StatementService.CreateCalculateAggregat(fieldInSubSelect, CalculateOperator.Division, divisor);
                        // Grouping on the value divided by the divisor makes each result row one
                        // bucket of neighbouring account values, carrying its bounds and its row
                        // count.
                        statement.GroupFields.Add(calculation);

                        var portionizedReaderPortionList = this.DataAccessService.Read<IPortionizedReaderPortionList>(
                                this.context,
                                new ReadParam {
                                    ListInfo = { ListType = ListType.DataObjectList },
                                    SqlInfo = { Statement = statement, OriginalStatementMustnotbeChanged = false }
                                }, this.CancelManager);

                        // The bucket rows that were read pass through TightenUpList with the sort
                        // order before they become the portion list.
                        this.portionList = new PortionListHandler<T>(this.context, this.TightenUpList(portionizedReaderPortionList, this.SortedField.SortOrder), this.virtualReaderSetup.PortionInfo, this.listParam, this.CancelManager);
                        scope.SetIntVal0(this.portionList.CountAllRows);
                        scope.ExtraTrace("CountAllRows");
                        // Only when a count-changed listener is registered is the handler
                        // subscribed for later changes; an Add event from 0 to the full row count
                        // is then raised at once, so the listener learns the initial size.
                        if (this.countChangedDelegate != null) {
                            this.portionList.AddCountChangedEventHandler(this.OnPortionListCountChanged);
                            this.OnPortionListCountChanged(this, new VirtualListCountChangedEventArgs(0, this.portionList.CountAllRows, VirtualListCountChangedAction.Add));
                        }

                        scope.Done();
                    }
                }
            }
        }

        /// <summary>
        /// Typed wrapper over GetAt; throws InvalidCastException when the row at index is not a
        /// TMo.
        /// </summary>
        public TMo GetAt<TMo>(int index)
            where TMo : IBaseObject {
            return (TMo)this.GetAt(index);
        }

        /// <summary>
        /// Restricts each statement the provider offers to the given portion and bundles the
        /// results into a new provider for a nested portionizer; the third statement comes from the
        /// same portions query as the first.
        /// </summary>
        public override IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion portion) {
            var statementForPortions = GetStatementOfPortion(this.statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);
            var statementForSortFields = GetStatementOfPortion(this.statementProvider.GetStatementForSortFields<T>(null, true), portion);
            var statementForLastSalesAnalysisPortion = GetStatementOfPortion(this.statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);

            return new StandardPortionsStatementProvider(statementForPortions, statementForSortFields, statementForLastSalesAnalysisPortion);
        }

        public override IPortionizer GetAlternativePortionizer(IPortionizedReaderPortion currentPortion) {
            using (var scope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "AccountPortionizer.GetAlternativePortionizer")) {
                IPortionizer portionizer;
                // When ArePortionValuesEqual holds for the portion, narrower account ranges cannot
                // split it, so the sort fields are tried directly.
                if (ArePortionValuesEqual(currentPortion)) {
                    portionizer = this.GetPortionizerBySortFields(currentPortion);
                }
                else {
                    var statement = this.GetStatementOfPortion(currentPortion);
                    // Example: starting from power 3, nesting yields instances at 2, 1 and 0; the
                    // instance at 0 no longer nests and goes to the sort fields instead.
                    if (this.accountRangePower > 0) {
                        portionizer = new AccountPortionizer<T>(this.context, this.services, this.virtualReaderSetup, statement, this.listParam, this.CancelManager, this.sortFieldIndex, this.accountRangePower - 1);
                    }
                    else {
                        // Sortfields nehmen, dann Default
                        portionizer = this.GetPortionizerBySortFields(currentPortion);
                    }
                }

                // Last fallback when no sort-field portionizer applies: fixed-size portions over
                // the statements restricted to this portion.
                if (portionizer == null) {
                    var statementForPortions = this.GetStatementOfPortion(currentPortion);
                    portionizer = new FixedSizePortionizer<T>(this.context, this.services, statementForPortions, this.virtualReaderSetup.PortionInfo, this.listParam, this.CancelManager);
                }

                scope.Done();
                return portionizer;
            }
        }

        /// <summary>
        /// Bucket values are boxed ints, so the preceding bucket is one less; a value of any other
        /// type throws InvalidCastException.
        /// </summary>
        public override object GetPrevPortionValue(object value) {
            var temp = (int)value;
            return temp - 1;
        }

        /// <summary>
        /// The following bucket is one more, with the same boxed-int requirement as
        /// GetPrevPortionValue.
        /// </summary>
        public override object GetNextPortionValue(object value) {
            var temp = (int)value;
            return temp + 1;
        }

        /// <summary>
        /// Plain int comparison of both boxed values; isValueFrom is not used, so lower and upper
        /// bounds are compared the same way.
        /// </summary>
        public override int CompareRowValueToPortionValue(
            object rowValue,
            object portionValue,
            bool isValueFrom) {
            var rowValueInt = (int)rowValue;
            var portionValueInt = (int)portionValue;

            //  Negative Zahl        wenn der erste Wert kleiner ist "value"
            //  Null                 wenn der erste Wert identisch ist mit "value"
            //  Positive Zahl        wenn der erste Wert grˆﬂer ist als "value"
            return rowValueInt.CompareTo(portionValueInt);
        }
    }
}
