/*
 * Splits a list sorted on one numeric field into portions by having the database group the sort
 * key into fixed-width value ranges, each returned with its lowest key, highest key and row count.
 * BuildPortions runs that grouping query under a lock and keeps the result in the inherited
 * portionList, which later calls reuse. When a portion is too large, GetAlternativePortionizer
 * limits the statements to that portion's rows and returns a new instance with a smaller range
 * width, or falls back to sort-field or fixed-size splitting. The remaining overrides parse
 * portion bounds as long values to step and compare them.
 */
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using System;
using System.Collections.Generic;
using System.Globalization;


namespace Torderel.Irw.SystemComponents.Common.Business
{
	/// <summary>
	/// 	<para>
	/// Portionizer für numerische Werte.
	/// </para>
	/// </summary>
	internal class NumericPortionizer<TList> : PortionizerBase<TList>, IPortionizer
		where TList : IBaseList
	{
		/// <summary>
		/// Width of each key range that the grouping query divides by: 1000 unless given. At 1,
		/// GetAlternativePortionizer does not attempt a further numeric split.
		/// </summary>
		private readonly int rangeSize;
		/// <summary>
		/// Serializes BuildPortions so that concurrent callers build portionList only once.
		/// </summary>
		private readonly object lockBuildPortions = new object();


		/// <summary>
		///     <para>
		/// Constructor
		/// </para>
		/// </summary>
		public NumericPortionizer(Context context, StandardServices services, VirtualReaderSetup virtualReaderSetup,
			IPortionsStatementProvider statementProvider, ICancelManager cancelManager, ListParam listParam,
			int sortFieldIndex, int rangeSize) : base(context, services, statementProvider, virtualReaderSetup, listParam,
			cancelManager, sortFieldIndex)
		{
			Tracer.Information(TraceCategories.VirtualReader, "NumericPortionizer called");
			using (var trace = new TraceScope(DataAccessDependentOPCodes.Portionizer, "NumericPortionizer started"))
			{
				trace.Done();
			}

			this.rangeSize = rangeSize;
		}


		/// <summary>
		///     @nodoc
		/// </summary>
		public NumericPortionizer(Context context, StandardServices services, VirtualReaderSetup virtualReaderSetup,
			IPortionsStatementProvider statementProvider, ICancelManager cancelManager, ListParam listParam,
			int sortFieldIndex) : this(context, services, virtualReaderSetup, statementProvider, cancelManager, listParam,
			sortFieldIndex, 1000)
		{
		}

		/// <summary>
		///     @nodoc
		/// </summary>
		public override void BuildPortions()
		{
			lock (lockBuildPortions)
			{
				using (var trace = new TraceScope(DataAccessDependentOPCodes.Portionizer,
					"NumericPortionizer.BuildPortions"))
				{
					// portionList is null only until the first build, so later calls return
					// without querying.
					if (portionList == null)
					{
						base.BuildPortions();

						// The database returns one row per key range, and those rows are read as a
						// portion list.
						var statement = BuildPortionsStatement();
						var readParam = new ReadParam
						{
							SqlInfo = {Statement = statement, OriginalStatementMustnotbeChanged = false},
							ListInfo = {ListType = ListType.DataObjectList}
						};
						var portionizedReaderPortionList =
							DataAccessService.Read<IPortionizedReaderPortionList>(context, readParam, CancelManager);

						// TightenUpList, from the base class, also receives the sort order before
						// the portions are wrapped with the portion size and the list parameters.
						portionList = new PortionListHandler<TList>(
							context,
							TightenUpList(portionizedReaderPortionList, SortedField.SortOrder),
							virtualReaderSetup.PortionInfo,
							listParam,
							CancelManager);

						trace.SetIntVal0(portionList.CountAllRows);
						trace.ExtraTrace("CountAllRows");

						// Subscribers registered before the build get the list's later count
						// changes, plus one Added event spanning rows 0 to CountAllRows that
						// reports the initial total.
						if (countChangedDelegate != null)
						{
							portionList.AddCountChangedEventHandler(OnPortionListCountChanged);
							OnPortionListCountChanged(this,
								new VirtualListCountChangedEventArgs(0, portionList.CountAllRows,
									VirtualListCountChangedAction.Added));
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds SELECT MIN(key), MAX(key), COUNT(*) FROM (sorted-field query) GROUP BY key /
		/// rangeSize, ordered by MIN(key). With rangeSize 1000 and keys 0 to 2499, this gives the
		/// ranges 0–999, 1000–1999 and 2000–2499, provided the database truncates the integer
		/// division.
		/// </summary>
		private IExtendedSelectStatement BuildPortionsStatement()
		{
			var allStatement = (IExtendedSelectStatement) statementProvider.GetStatementForSortFields<TList>(
				SortedField, true);

			// Uses the select field that the full statement defines under the sort field's output
			// name, or the sort field itself if there is none, so the inner query returns only
			// that one column.
			var selectField = allStatement.SelectFields.GetItemByOutputName(SortedField.Field.OutputName) ??
							  SortedField.Field;
			allStatement.SelectFields.Clear();
			allStatement.SelectFields.Add(selectField);

			// Sorting inside the derived table is dropped, because the outer query sets the order.
			allStatement.SortFields.Clear();

			var allRecordsTable = allStatement.AsTable("T0902031310");
			var idField = allRecordsTable.CreateField(SortedField.Field.OutputName, string.Empty);
			var calcExpr = StatementService.CreateCalculateAggregat(idField, CalculateOperator.Divide, rangeSize);
			var minOfRange = StatementService.CreateMinAggregat(idField);
			var maxOfRange = StatementService.CreateMaxAggregat(idField);

			var portionsStatement = (IExtendedSelectStatement) StatementService.CreateExtendedSelectStatement();
			portionsStatement.From = allRecordsTable;

			// In descending order the larger bound is ValueFrom, so MIN and MAX swap their output
			// names.
			if (SortedField.SortOrder == SortOrder.Ascending)
			{
				portionsStatement.SelectFields.Add(minOfRange.ForSelect("ValueFrom"));
				portionsStatement.SelectFields.Add(maxOfRange.ForSelect("ValueTo"));
			}
			else
			{
				portionsStatement.SelectFields.Add(minOfRange.ForSelect("ValueTo"));
				portionsStatement.SelectFields.Add(maxOfRange.ForSelect("ValueFrom"));
			}

			portionsStatement.SelectFields.AddCountAllAggregat("CountRows");

			// Ordering by the MIN expression in the list's sort order puts the ranges in the same
			// sequence as the rows.
			var valueField = StatementService.CreateValueField(minOfRange.BuildSqlStatement(), string.Empty);
			portionsStatement.SortFields.Add(valueField.AsSortField(SortedField.SortOrder));

			portionsStatement.GroupFields.Add(calcExpr);

			return portionsStatement;
		}

		/// <summary>
		///     @nodoc
		/// </summary>
		public TMo GetAt<TMo>(int index) where TMo : IBaseObject
		{
			// Casts the untyped base result, which throws InvalidCastException if the row is not a
			// TMo.
			return (TMo) GetAt(index);
		}

		/// <summary>
		///     @nodoc
		/// </summary>
		public override IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion portion)
		{
			// Limits three statements from the current provider to this portion through the base
			// overload: the portion statement, the sort-field statement requested without a sort
			// field, and a second portion statement passed as the third argument.
			var statementPortion =
				GetStatementOfPortion(statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, true), portion);
			var statementSort = GetStatementOfPortion(statementProvider.GetStatementForSortFields<TList>(null, true), portion);
			var statementIds = GetStatementOfPortion(statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, true), portion);
			return new StandardPortionsStatementProvider(statementPortion, statementSort, statementIds);
		}


		/// <summary>
		///     @nodoc
		/// </summary>
		public override IPortionizer GetAlternativePortionizer(IPortionizedReaderPortion currentPortion)
		{
			using (var trace = new TraceScope(DataAccessDependentOPCodes.Portionizer,
				"NumericPortionizer.GetAlternativePortionizer"))
			{
				IPortionizer alternativePortionizer;
				// Numeric narrowing needs a width above 1 and a portion with both bounds and a row
				// count. The bounds are reparsed through their string form as invariant long
				// values.
				if ((rangeSize > 1) && (currentPortion != null) && (null != currentPortion.ValueFrom) &&
					(null != currentPortion.ValueTo) && (currentPortion.CountRows != null))
				{
					var strValueFrom = currentPortion.ValueFrom.ToString();
					var strValueTo = currentPortion.ValueTo.ToString();
					var valueFrom = long.Parse(strValueFrom, NumberFormatInfo.InvariantInfo);
					var valueTo = long.Parse(strValueTo, NumberFormatInfo.InvariantInfo);
					// Key span divided by the number of pages the portion needs, e.g. keys 0–99999
					// with 50000 rows and portion size 500: 99999 / 100 = 999. CountRows smaller
					// than PortionSize makes the divisor zero. The span is taken as its absolute
					// value, since ValueFrom is the larger bound when sorting descending.
					var rangeSizeNew = Math.Abs(valueTo - valueFrom) / (currentPortion.CountRows.Value / virtualReaderSetup.PortionInfo.PortionSize);
					// Rounds the new width to the smallest power of ten that is not below
					// rangeSizeNew / 10. For rangeSizeNew 999: 999 / 10 = 99, the loop steps 1,
					// 10, 100, and the result is 100. Any rangeSizeNew under 20 gives 1.
					int rangeSizeNewMin = 1;
					while (rangeSizeNewMin < rangeSizeNew / 10)
					{
						rangeSizeNewMin *= 10;
					}

					// The new portionizer queries only the rows of this portion.
					var newStatementProvider = GetStatementOfPortion(currentPortion);
					alternativePortionizer = new NumericPortionizer<TList>(
						context,
						services,
						virtualReaderSetup,
						newStatementProvider,
						CancelManager,
						listParam,
						sortFieldIndex,
						rangeSizeNewMin);

				}
				else
				{
					// Otherwise the base class chooses a portionizer from the sort fields, and
					// this may return null.
					alternativePortionizer = GetPortionizerBySortFields(currentPortion);
				}

				// As a last resort, the portion's rows are split into fixed-size pieces.
				if (alternativePortionizer == null)
				{
					var newStatementProvider = GetStatementOfPortion(currentPortion);
					alternativePortionizer = new FixedSizePortionizer<TList>(
						context,
						services,
						newStatementProvider,
						virtualReaderSetup.PortionInfo,
						listParam,
						CancelManager);
				}
				trace.Done();
				return alternativePortionizer;
			}
		}

		#region Implementation of IPortionizer

		/// <summary>
		///     @nodoc
		/// </summary>
		public override object GetPrevPortionValue(object value)
		{
			Guard.ArgumentNotNull(value, "value");
			// Guard throws on null. Parsing the invariant text form accepts integral values of any
			// numeric type, and the method returns the boxed long one below.
			var valueAsLong = long.Parse(value.ToString(), NumberFormatInfo.InvariantInfo);

			return valueAsLong - 1;
		}

		/// <summary>
		///     @nodoc
		/// </summary>
		public override object GetNextPortionValue(object value)
		{
			Guard.ArgumentNotNull(value, "value");

			var valueAsLong = long.Parse(value.ToString(), NumberFormatInfo.InvariantInfo);
			// Returns the boxed long one above the parsed value.
			return valueAsLong + 1;
		}

		/// <summary>
		///     @nodoc
		/// </summary>
		public override int CompareRowValueToPortionValue(object rowValue, object portionValue, bool isValueFrom)
		{
			// Null ranks below any value, and two nulls are equal. Non-null values compare as
			// parsed longs, so row 1500 against bound 1000 gives 1. isValueFrom does not change
			// the result.
			var ret = 0;
			if (rowValue != null)
			{
				if (portionValue != null)
				{
					var rowValueLong = long.Parse(rowValue.ToString(), NumberFormatInfo.InvariantInfo);
					var portionValueLong = long.Parse(portionValue.ToString(), NumberFormatInfo.InvariantInfo);

					ret = Comparer<long>.Default.Compare(rowValueLong, portionValueLong);
				}
				else
				{
					ret = 1;
				}
			}
			else if (portionValue != null)
			{
				ret = -1;
			}
			return ret;
		}

		#endregion
	}
}
