using System;
using System.Globalization;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Data;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.Data.StatementManager;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// Next generation IncreasingNumeric portionizer implementation based on aggregated querys.
    /// </summary>
    /// <typeparam name="TList">base list type</typeparam>
    internal class IncreasingNumericPortionizer<TList> : PortionizerBase<TList>, IPortionizer, ICustomProperties, ICustomDataelementSupported, ITypedList, ITemporalDataVersionized
          where TList : IBaseList
    {
        /// <summary>
        /// Serialises BuildPortions so that concurrent callers do not each run the aggregate query
        /// and overwrite portionList.
        /// </summary>
        private readonly object lockBuildPortions = new object();

        public IncreasingNumericPortionizer(Context context, StandardServices services,
            VirtualReaderSetup virtualReaderSetup, IPortionsStatementProvider statementProvider,
            ListParam listParam, ICancelManager cancelManager, int sortFieldIndex)
            : base(context, services, statementProvider, virtualReaderSetup, listParam, cancelManager, sortFieldIndex)
        {
            Tracer.Information(TraceCategories.VirtualReader, "IncreasingNumericPortionizer called");
            using (var rttScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "IncreasingNumericPortionizer started"))
            {
                rttScope.Done();
            }
        }

        #region override Portionizerbase

        /// <summary>
        /// Builds portions if neccessary
        /// </summary>
        public override void BuildPortions()
        {
            lock (lockBuildPortions)
            {
                using (var rttScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "IncreasingNumericPortionizer.BuildPortions"))
                {
                    // Portions are built once; later calls return at once until portionList is
                    // reset.
                    if (portionList == null)
                    {
                        base.BuildPortions();

                        var statement = BuildPortionsStatement();
                        var param = new ReadParam();
                        param.SqlInfo.Statement = statement;
                        param.SqlInfo.OriginalStatementMustnotbeChanged = false;
                        param.ListInfo.ListType = ListType.DataObjectList;
                        var portions = DataAccessService.Read<IPortionizedReaderPortionList>(context, param, CancelManager);

                        // TightenUpList receives the sort order so that portions are adjusted in
                        // the same direction as the rows.
                        portionList = new PortionListHandler<TList>(context,
                            TightenUpList(portions, SortedField.SortOrder), virtualReaderSetup.PortionInfo,
                            listParam, CancelManager);
                        rttScope.SetIntVal0(portionList.CountAllRows);
                        rttScope.ExtraTrace("CountAllRows");

                        // The handler is hooked up only when someone listens, and a Reset carrying
                        // the total row count is sent at once so the listener sees the initial
                        // size.
                        if (countChangedDelegate != null)
                        {
                            portionList.AddCountChangedEventHandler(OnPortionListCountChanged);
                            OnPortionListCountChanged(this, new VirtualListCountChangedEventArgs(0, portionList.CountAllRows, VirtualListCountChangedAction.Reset));
                        }
                    }
                    rttScope.Done();
                }
            }
        }

        /// <summary>
        /// Builds the Statement read the portions
        /// </summary>
        /// <returns>return the select statement</returns>
        private IExtendedSelectStatement BuildPortionsStatement()
        {
            // Reduces the data statement to the one sort column and drops ORDER BY; only
            // aggregates over that column are needed.
            var statement = statementProvider.GetStatementForSortFields<TList>(SortedField, true);
            var selectOnlyInSortFieldsProperty = statement.SelectFields.GetItemByOutputName(SortedField.Field.OutputName) ?? SortedField.Field;
            statement.SelectFields.Clear();
            statement.SelectFields.Add(selectOnlyInSortFieldsProperty);

            // remove order by to ensure maximal performance
            statement.SortFields.Clear();

            // first part of statement, use the sort values from the datasource as sub table
            ISubSelectAsTable table = statement.AsTable("T1012231422");
            var sortField = table.CreateField(SortedField.Field.OutputName, String.Empty);

            // calculate min and max of the sort field
            var myMin = StatementService.CreateMinAggregat(sortField);
            var myMax = StatementService.CreateMaxAggregat(sortField);

            IExtendedSelectStatement statementIdsSubtable = StatementService.CreateExtendedSelectStatement();
            statementIdsSubtable.From = table;

            // For descending order min and max swap roles, so ValueFrom is always the first value
            // of a portion in display order.
            if (SortedField.SortOrder == SortOrder.Ascending)
            {
                statementIdsSubtable.SelectFields.Add(myMin.ForSelect("ValueFrom"));
                statementIdsSubtable.SelectFields.Add(myMax.ForSelect("ValueTo"));
            }
            else
            {
                statementIdsSubtable.SelectFields.Add(myMin.ForSelect("ValueTo"));
                statementIdsSubtable.SelectFields.Add(myMax.ForSelect("ValueFrom"));
            }

            // CountRows gives the number of rows in each group, and the sizes of the portions are
            // taken from it.
            statementIdsSubtable.SelectFields.AddCountAllAggregat("CountRows");

            statementIdsSubtable.SortFields.Add(StatementService.CreateSortField(myMin.ForSelect(String.Empty), SortedField.SortOrder));

            // Groups by ROUND(LOG(value + 1) / 10, 0), so each group covers a logarithmic band of
            // values. Values from 0 up give LOG of a value of 1 or more.
            var calc = StatementService.CreateCalculateAggregat(sortField, CalculateOperator.Plus, 1); //field+1
            var logfunctionA = StatementService.CreateCustomFunctionSingleField("LOG", calc); //LOG(field+1) 
            var calcB = StatementService.CreateCalculateAggregat(logfunctionA, CalculateOperator.Divide, 10); //(LOG(field+1)) / 10

            var round = StatementService.CreateRoundAggregat(calcB.ForSelect(String.Empty), 0, null); //Round(LOG(field+1) / 10, 0)

            statementIdsSubtable.GroupFields.Add(round);

            return statementIdsSubtable;
        }

        #endregion

        #region members of IPortionizer

        /// <summary>
        /// Get a readed BaseObject from its index
        /// </summary>
        /// <typeparam name="TMo">type must inherited form IBaseObject</typeparam>
        /// <param name="index">index the index</param>
        /// <returns>Return the type BaseObject</returns>
        public TMo GetAt<TMo>(int index)
            where TMo : IBaseObject
        {
            return (TMo)GetAt(index);
        }

        /// <summary>
        /// Get the Portion statement and returns the query statement from a specified portion
        /// </summary>
        /// <param name="portion">The Portion</param>
        /// <returns>the SelectStatement</returns>
        public override IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion portion)
        {
            var statement = GetStatementOfPortion(statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, true), portion);

            var statementForSortFields = GetStatementOfPortion(statementProvider.GetStatementForSortFields<TList>(null, true), portion);

            var statementOfOpposite = GetStatementOfPortion(statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, true), portion);

            return new StandardPortionsStatementProvider(statement, statementForSortFields, statementOfOpposite);
        }


        /// <summary>
        /// This method computes - for cases in which a portion has in the result set 'disproportionally many' entries -
        /// a new portionizer for samples of this portion. The alternative portionizer must have different values for the
        /// 'starting point' as well as for the endpoint of the portion.
        /// </summary>
        /// <param name="currentPortion">The portion for which an alternative portionizer is to be computed</param>
        /// <returns>The alternative portionizer</returns>
        public override IPortionizer GetAlternativePortionizer(IPortionizedReaderPortion currentPortion)
        {
            Guard.ArgumentNotNull(currentPortion, "currentPortion");

            using (var rttScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "IncreasingNumericPortionizer.GetAlternativePortionizer"))
            {
                var statement = GetStatementOfPortion(currentPortion);
                IPortionizer portionizer = null;

                // try it with the markering exponent
                if (currentPortion.CountRows != null && currentPortion.ValueFrom != null && currentPortion.ValueTo != null)
                {
                    int marker = 1;
                    
                    string valueFrom = currentPortion.ValueFrom.ToString();
                    string valueTo = currentPortion.ValueTo.ToString();

                    // The bounds must be integer text in invariant culture; anything else makes
                    // long.Parse throw.
                    long lValueFrom = long.Parse(valueFrom, NumberFormatInfo.InvariantInfo);
                    long lValueTo = long.Parse(valueTo, NumberFormatInfo.InvariantInfo);
                    // Raises marker by powers of ten while it stays below a tenth of the value
                    // span per portion. Example: span 1,000,000 over 100,000 rows with portion
                    // size 1,000 gives 100 portions and compareTo 10,000, so the loop stops at
                    // marker 1,000. Fewer rows than the portion size make the divisor 0 and throw.
                    for (long compareTo = (lValueTo - lValueFrom) / (currentPortion.CountRows.Value / virtualReaderSetup.PortionInfo.PortionSize); (marker < (compareTo / 10)); marker *= 10)
                    {
                    }

                    portionizer = new NumericPortionizer<TList>(context, services, virtualReaderSetup, statement, CancelManager, listParam, sortFieldIndex, marker);
                }

                if (portionizer == null)
                {
                    portionizer = GetPortionizerBySortFields(currentPortion);
                }

                if (portionizer == null)
                {
                    portionizer = new FixedSizePortionizer<TList>(context, services, statement,
                                                             virtualReaderSetup.PortionInfo, listParam, CancelManager);
                }

                rttScope.Done();

                return portionizer;
            }
        }

        /// <summary>
        /// Get the prev PortionValue from a Value
        /// </summary>
        /// <param name="value">the value </param>
        /// <returns>return the Value</returns>
        public override object GetPrevPortionValue(object value)
        {
            // Neighbouring portion values differ by exactly 1, because the key holds integers.
            Guard.ArgumentNotNull(value, "value");
            long val = long.Parse(value.ToString(), NumberFormatInfo.InvariantInfo);
            return val - 1;
        }

        /// <summary>
        /// Get the next PortionValue from a Value
        /// </summary>
        /// <param name="value">the value</param>
        /// <returns>return the value</returns>
        public override object GetNextPortionValue(object value)
        {
            Guard.ArgumentNotNull(value, "value");
            long val = long.Parse(value.ToString(), NumberFormatInfo.InvariantInfo);
            return val + 1;
        }

       /// <summary>
       /// Handles null-values of dimension-fields, whose value could be null.
   /// </summary>
   /// <param name="rowValue">value of one row in the read data</param>
   /// <param name="portionValue">value of one portion</param>
   /// <param name="isValueFrom">True, if value is from ValueFrom, False if value is from ValueTo</param>
   /// <returns>Comparison value</returns>
        public override int CompareRowValueToPortionValue(object rowValue, object portionValue, bool isValueFrom)
        {
            // Null sorts before any number; two nulls count as equal.
            int returnValue = 0;
            if (rowValue != null)
            {
                if (portionValue != null)
                {
                    long val1 = long.Parse(rowValue.ToString(), NumberFormatInfo.InvariantInfo);
                    long val2 = long.Parse(portionValue.ToString(), NumberFormatInfo.InvariantInfo);
                    returnValue = Comparer<long>.Default.Compare(val1, val2);
                }
                else
                {
                    returnValue = 1;
                }
            }
            else if (portionValue != null)
            {
                returnValue = -1;
            }
            return returnValue;
        }

        #endregion
    }
}
