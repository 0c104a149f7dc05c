/*
 * Splits a list sorted on one numeric field into portions by bucketing that field's value.
 * BuildPortions runs a grouped query that divides the field by umsatzDivisor, casts the quotient
 * to bigint and counts the rows per key, then hands the key rows to a PortionListHandler.
 * GetStatementOfPortion turns a portion's key bounds back into range conditions on the raw field
 * through CalculateBoundaryValue, and CompareRowValueToPortionValue uses the same mapping for
 * single rows. When a portion needs finer splitting, GetAlternativePortionizer builds a new
 * instance over that portion's filtered statements with a tenth of the bucket width, and below a
 * width of 100 it falls back to FixedSizePortionizer.
 */
using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Torderel.Framework.Data;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    [SuppressMessage("Maintainability", "CA1506: AvoidExcessiveClassCoupling", Justification = "Legacy Code")]
    internal class UmsatzPortionizer<T> : PortionizerBase<T>, IPortionizer where T : IBaseList
    {
        /// <summary>
        /// Bucket width: a raw value v falls under the key v / umsatzDivisor cast to bigint. The
        /// 1000 here is always replaced by the constructor argument, and the public constructor
        /// also passes 1000.
        /// </summary>
        private readonly long umsatzDivisor = 1000L;
        /// <summary>
        /// Serializes BuildPortions on this instance, so two callers cannot both see portionList as
        /// null and build it twice.
        /// </summary>
        private readonly object lockBuildPortions = new object();

        /// <summary>
        /// Takes the bucket width explicitly; GetAlternativePortionizer uses it to create finer
        /// instances, while outside callers use the public constructor.
        /// </summary>
        protected UmsatzPortionizer(Context context, StandardServices services, IPortionsStatementProvider statementProvider,
            VirtualReaderSetup virtualReaderSetup, ListParam listParam, ICancelManager cancelManager, int sortFieldIndex,
            long umsatzDivisor)
            : base(context, services, statementProvider, virtualReaderSetup, listParam, cancelManager, sortFieldIndex)
        {
            Tracer.Information(TraceCategories.VirtualReader, "UmsatzPortionizer called");
            // The scope is opened and closed at once, so it only marks the start in the trace.
            using (var trace = new TraceScope(DataAccessDependentOPCodes.Portionizer, "UmsatzPortionizer started", (int[])null))
            {
                trace.Done();
            }

            this.umsatzDivisor = umsatzDivisor;
        }

        /// <summary>
        /// Default entry point with a bucket width of 1000.
        /// </summary>
        public UmsatzPortionizer(Context context, StandardServices services, IPortionsStatementProvider statementProvider,
            VirtualReaderSetup virtualReaderSetup, ListParam listParam, ICancelManager cancelManager, int sortFieldIndex)
            : this(context, services, statementProvider,
                    virtualReaderSetup, listParam, cancelManager, sortFieldIndex, 1000L)
        {
        }

        public override void BuildPortions()
        {
            lock(lockBuildPortions)
            {
                using (var trace = new TraceScope(DataAccessDependentOPCodes.Portionizer, "UmsatzPortionizer.BuildPortions"))
                {
                    // Portions are built only once; later calls leave the existing list in place
                    // and just close the trace.
                    if (this.portionList == null)
                    {
                        base.BuildPortions();

                        // Starts from the list's statement for the sorted field and strips it to
                        // that one column with no ordering, because it only serves as the source
                        // of the grouped query.
                        var sel = statementProvider.GetStatementForSortFields<T>(SortedField, true);
                        // Prefers the select field with the same output name, so the column keeps
                        // the statement's own expression; otherwise the sort field itself is used.
                        var f = sel.SelectFields.GetItemByOutputName(SortedField.Field.OutputName) ?? SortedField.Field;
                        sel.SelectFields.Clear();
                        sel.SelectFields.Add(f);
                        sel.SortFields.Clear();

                        // Wraps the stripped statement as a derived table and reads the sort
                        // column from it by output name.
                        var src = sel.AsTable("T0901291527");
                        var fld = src.CreateField(SortedField.Field.OutputName, string.Empty);
                        var selStatement = StatementService.CreateExtendedSelectStatement();
                        selStatement.From = src;

                        // Key expression: field / umsatzDivisor cast to bigint. With the default
                        // 1000, 3456.7 gives key 3; the bounds in CalculateBoundaryValue treat the
                        // cast as dropping the fraction toward zero, so -2500 belongs to key -2.
                        var expr = StatementService.CreateCalculateAggregat(fld, CalculateOperator.Division, umsatzDivisor);
                        var cast = StatementService.CreateCastAggregat(expr, "bigint");

                        // ValueFrom and ValueTo carry the same key, and grouping on the cast
                        // yields one row per distinct key, so each row describes exactly one
                        // bucket together with its row count.
                        selStatement.SelectFields.Add(cast.ForSelect("ValueFrom"));
                        selStatement.SelectFields.Add(cast.ForSelect("ValueTo"));
                        selStatement.SelectFields.AddCountAllAggregat("CountRows");
                        selStatement.GroupFields.Add(cast);
                       
                        
                        var readP = new ReadParam
                        {
                            ListInfo = { ListType = ListType.DataObjectList },
                            SqlInfo = { Statement = selStatement, OriginalStatementMustnotbeChanged = false }
                        };
                        var res = DataAccessService.Read<IPortionizedReaderPortionList>(context, readP, CancelManager);

                        // The key rows pass through TightenUpList with the sort order, and the
                        // result becomes portionList, which from then on keeps this block from
                        // running again.
                        this.portionList = new PortionListHandler<T>(context,
                            TightenUpList(res, SortedField.SortOrder)
                            , virtualReaderSetup.PortionInfo, listParam, CancelManager);
                        trace.SetIntVal0(portionList.CountAllRows);
                        trace.ExtraTrace("CountAllRows");

                        // Gesamtanzahl neu setzen
                        if (this.countChangedDelegate != null)
                        {                            
                            // Only when a count listener is registered: subscribe to later count
                            // changes, then report the full count at once as a ReCount from 0 to
                            // CountAllRows.
                            this.portionList.AddCountChangedEventHandler(new EventHandler<VirtualListCountChangedEventArgs>(OnPortionListCountChanged));
                            OnPortionListCountChanged(this, new VirtualListCountChangedEventArgs(0, this.portionList.CountAllRows, VirtualListCountChangedAction.ReCount));
                        }
                    }

                    trace.Done();
                }
            }
        }

        /// <summary>
        /// Typed access to GetAt; throws InvalidCastException if the object at index is not a TMo.
        /// </summary>
        public TMo GetAt<TMo>(int index) where TMo : IBaseObject
        {
            return (TMo)this.GetAt(index);
        }

        /// <summary>
        /// Builds the three statements a portion needs, each cloned and filtered to the portion's
        /// range by the overload below. Total count and data both come from the portions statement,
        /// and the row count comes from the sort-field statement without a sort field.
        /// GetAlternativePortionizer passes the result on as the new portionizer's statement
        /// provider.
        /// </summary>
        public override IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion portion)
        {
            IExtendedSelectStatement baseSelectTotalCount = GetStatementOfPortion(statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);
            IExtendedSelectStatement baseSelectCountOfRows = GetStatementOfPortion(statementProvider.GetStatementForSortFields<T>(null, true), portion);
            IExtendedSelectStatement baseSelectData = GetStatementOfPortion(statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);

            return new StandardPortionsStatementProvider(baseSelectTotalCount, baseSelectCountOfRows, baseSelectData);
        }

        [SuppressMessage("Style", "IDE0017:Vereinfachen der Objektinitialisierung", Justification = "Error with own interfaces and initialisers")]
        protected override IExtendedSelectStatement GetStatementOfPortion(IExtendedSelectStatement baseStatement, IPortionizedReaderPortion portion)
        {
            // A null portion throws, while a null baseStatement makes the method return null.
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(portion, "portion");

            IExtendedSelectStatement selStatement = null;
            if (baseStatement != null)
            {
                // Conditions are added to a copy, so the provider's base statement stays
                // unchanged.
                selStatement = baseStatement.Clone();
                // In ascending order ValueFrom is the lower bound and ValueTo the upper; in
                // descending order the roles swap, so ValueFrom is mapped as an upper bound.
                // Example: divisor 1000, ascending, keys 3 to 5 give 3000 to 5999.9999.
                decimal? valueFrom = CalculateBoundaryValue(portion.ValueFrom, this.SortedField.SortOrder == SortOrder.Ascending);
                decimal? valueTo = CalculateBoundaryValue(portion.ValueTo, this.SortedField.SortOrder != SortOrder.Ascending);
                // Same column lookup as in BuildPortions, so the filter targets the expression the
                // keys were computed from.
                IForSelect progressionCol = selStatement.SelectFields.GetItemByOutputName(this.SortedField.Field.OutputName) ?? this.SortedField.Field;

                if (valueFrom.HasValue && valueTo.HasValue)
                {
                    // Equal bounds become a single equality test instead of a range.
                    if (valueFrom.Value == valueTo.Value)
                    {
                        ICompareElement compare = StatementService.CreateCompareElement(progressionCol, valueFrom.Value, CompareType.Equal);
                        selStatement.Where.And.Add(compare);
                    }
                    else
                    {
                        // Both bounds are inclusive; in descending order valueFrom is the larger
                        // value, so the two comparisons swap.
                        if (this.SortedField.SortOrder == SortOrder.Ascending)
                        {
                            ICompareElement compare1 = StatementService.CreateCompareElement(progressionCol, valueFrom.Value, CompareType.GreaterOrEqual);
                            selStatement.Where.And.Add(compare1);
                            ICompareElement compare2 = StatementService.CreateCompareElement(progressionCol, valueTo.Value, CompareType.LessEqual);
                            selStatement.Where.And.Add(compare2);
                        }
                        else
                        {
                            ICompareElement compare1 = StatementService.CreateCompareElement(progressionCol, valueFrom.Value, CompareType.LessEqual);
                            selStatement.Where.And.Add(compare1);
                            ICompareElement compare2 = StatementService.CreateCompareElement(progressionCol, valueTo.Value, CompareType.GreaterOrEqual);
                            selStatement.Where.And.Add(compare2);
                        }
                    }
                }
                else if (valueFrom.HasValue)
                {
                    // A portion without ValueTo also takes the rows whose field is null, so the
                    // one-sided range is ORed with the null check.
                    IOrCondition orElem = StatementService.CreateOrCondition();
                    if (this.SortedField.SortOrder == SortOrder.Ascending)
                    {
                        ICompareElement compare = StatementService.CreateCompareElement(progressionCol, valueFrom.Value, CompareType.GreaterOrEqual);
                        orElem.Add(compare);
                    }
                    else
                    {
                        ICompareElement compare = StatementService.CreateCompareElement(progressionCol, valueFrom.Value, CompareType.LessEqual);
                        orElem.Add(compare);
                    }
                    IIsNullCondition isNullOp = StatementService.CreateIsNullCondition(progressionCol, false);
                    orElem.Add(isNullOp);
                    selStatement.Where.And.Add(orElem);
                }
                else if (valueTo.HasValue)
                {
                    // Mirror of the case above: a portion without ValueFrom takes the null rows
                    // plus everything up to its single bound.
                    IOrCondition orElem = StatementService.CreateOrCondition();
                    IIsNullCondition isNullOp = StatementService.CreateIsNullCondition(progressionCol, false);
                    orElem.Add(isNullOp);
                    if (this.SortedField.SortOrder == SortOrder.Ascending)
                    {
                        ICompareElement compare = StatementService.CreateCompareElement(progressionCol, valueTo.Value, CompareType.LessEqual);
                        orElem.Add(compare);
                    }
                    else
                    {
                        ICompareElement compare = StatementService.CreateCompareElement(progressionCol, valueTo.Value, CompareType.GreaterOrEqual);
                        orElem.Add(compare);
                    }
                    selStatement.Where.And.Add(orElem);
                }
                else
                {
                    // With both bounds null, as for the group of null field values, only the null
                    // check is applied.
                    IIsNullCondition isNullOp = StatementService.CreateIsNullCondition(progressionCol, false);
                    selStatement.Where.And.Add(isNullOp);
                }
            }

            return selStatement;
        }

        public override IPortionizer GetAlternativePortionizer(IPortionizedReaderPortion currentPortion)
        {
            using (var trace = new TraceScope(DataAccessDependentOPCodes.Portionizer, "UmsatzPortionizer.GetAlternativePortionizer"))
            {
                IPortionizer alternativePortionizer;
                // The new portionizer reads only the current portion's rows, through the filtered
                // statements.
                IPortionsStatementProvider statement = this.GetStatementOfPortion(currentPortion);
                // Narrows the buckets tenfold per step: 1000 goes to 100, then to 10, and because
                // 10 is below 100 the next step is a FixedSizePortionizer. This is integer
                // division, so a width of 150 would become 15.
                if (umsatzDivisor >= 100L)
                {
                    alternativePortionizer = new Torderel.Irw.SystemComponents.Common.Business.UmsatzPortionizer<T>(this.context, this.services, statement, this.virtualReaderSetup, this.listParam, this.CancelManager, this.sortFieldIndex, umsatzDivisor / 10);
                }
                else
                {
                    alternativePortionizer = new FixedSizePortionizer<T>(this.context, this.services, statement, this.virtualReaderSetup.PortionInfo, this.listParam, this.CancelManager);
                }
                trace.Done();
                return alternativePortionizer;
            }
        }

        /// <summary>
        /// Maps a bucket key back to an inclusive bound on the raw value; isValueFrom selects the
        /// lower edge, not the ValueFrom property itself. A null input gives null, meaning no
        /// bound.
        /// </summary>
        private decimal? CalculateBoundaryValue(object portionValue, bool isValueFrom)
        {
            decimal? resValue = null;
            if (portionValue != null)
            {
                decimal value = Convert.ToDecimal(portionValue, CultureInfo.InvariantCulture);
                // minus is just under one bucket width, 999.9999 for 1000, so the bounds reach the
                // bucket's edge to four decimal places.
                decimal minus = (decimal)(this.umsatzDivisor - 0.0001);
                if (isValueFrom)
                {
                    // Lower bound: key 3 gives 3000, key 0 gives -999.9999 and key -2 gives
                    // -2999.9999. Keys of zero and below reach down because truncation toward zero
                    // puts -2999.9 under key -2 and -999 under key 0.
                    if (value > 0)
                    {
                        value = value * this.umsatzDivisor;
                    }
                    else
                    {
                        value = value * this.umsatzDivisor - minus;
                    }
                }
                else
                {
                    // Upper bound: key 3 gives 3999.9999, key 0 gives 999.9999 and key -2 gives
                    // -2000, so key 0 spans both sides of zero.
                    if (value >= 0)
                    {
                        value = value * this.umsatzDivisor + minus;
                    }
                    else
                    {
                        value = value * this.umsatzDivisor;
                    }
                }
                resValue = value;
            }
            return resValue;
        }

        public override object GetPrevPortionValue(object value)
        {
            // Neighbouring bucket keys; value must be a boxed long, or the unboxing throws
            // InvalidCastException.
            long v = (long)value;
            return v - 1;
        }

        public override object GetNextPortionValue(object value)
        {
            long v = (long)value;
            return v + 1;
        }

        public override int CompareRowValueToPortionValue(object rowValue, object portionValue, bool isValueFrom)
        {
            // Null ordering: two nulls are equal, a null portion bound sorts above any row value,
            // and a null row value sorts below any portion bound.
            if ((rowValue == null) && (portionValue == null))
            {
                return 0;
            }
            else if (portionValue == null)
            {
                return 1;
            }
            else if (rowValue == null)
            {
                return -1;
            }

            // The portion key is widened to its raw bound with the same mapping the SQL filter
            // uses, and isValueFrom chooses the bucket edge. rowValue is unboxed as decimal, so
            // other boxed numeric types throw InvalidCastException. Example: row 3500 against the
            // lower edge of key 3, which is 3000, returns 1.
            decimal? portionValueAsDecimal = CalculateBoundaryValue(portionValue, isValueFrom);
            if (portionValueAsDecimal.HasValue)
            {
                return decimal.Compare((decimal)rowValue, portionValueAsDecimal.Value);
            }
            else
            {
                throw new InvalidOperationException("portionValueAsLong has no value");
            }
        }
    }
}
