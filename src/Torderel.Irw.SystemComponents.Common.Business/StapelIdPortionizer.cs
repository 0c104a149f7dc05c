/*
 * Splits a list sorted on one field into portions that each hold a single distinct value of that
 * field. The grouping query groups by the value itself, so ValueFrom equals ValueTo and CountRows
 * is the number of rows with that value. BuildPortions runs the query under a lock and keeps the
 * result in the inherited portionList. The stepping and comparison overrides treat portion values
 * as boxed ints.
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


namespace Torderel.Irw.SystemComponents.Common.Business
{
	/// <summary>
	/// 	<para>
	/// Portionizer für die StapelID.
	/// </para>
	/// </summary>
	internal class StapelIdPortionizer<T> : PortionizerBase<T>, IPortionizer
		where T : IBaseList
	{
		/// <summary>
		/// Serializes BuildPortions so that concurrent callers build portionList only once.
		/// </summary>
		private readonly object lockBuildPortions = new object();


		/// <summary>
		///     <para>
		/// Constructor
		/// </para>
		/// </summary>
		public StapelIdPortionizer(Context context, StandardServices services, VirtualReaderSetup virtualListSetup,
			IPortionsStatementProvider statementProvider, ListParam listParam, ICancelManager cancelManager,
			int sortFieldIndex)
			: base(context, services, statementProvider, virtualListSetup, listParam, cancelManager, sortFieldIndex)
		{
			Tracer.Information(TraceCategories.VirtualReader, "StapelIdPortionizer called");
			using (var trace = new TraceScope(DataAccessDependentOPCodes.Portionizer, "StapelIdPortionizer started"))
			{
				trace.Done();
			}
		}


		/// <summary>
		/// @nodoc
		/// </summary>
		public override void BuildPortions()
		{
			lock (lockBuildPortions)
			{
				using (var trace = new TraceScope(DataAccessDependentOPCodes.Portionizer,
					"StapelIdPortionizer.BuildPortions"))
				{
					// Only the first call queries; later calls find portionList already set and
					// only close the trace.
					if (portionList == null)
					{
						base.BuildPortions();

						// The inner query is reduced to the sort column, its ordering is removed,
						// and it is used as a derived table.
						var allStatement = statementProvider.GetStatementForSortFields<T>(SortedField, true);

						var selectField = allStatement.SelectFields.GetItemByOutputName(SortedField.Field.OutputName) ??
										  SortedField.Field;
						allStatement.SelectFields.Clear();
						allStatement.SelectFields.Add(selectField);

						allStatement.SortFields.Clear();

						var allRecordsTable = allStatement.AsTable("T0902091429");

						var portionsStatement = StatementService.CreateExtendedSelectStatement();
						portionsStatement.From = allRecordsTable;

						// Both bounds select the same column, so grouping by it gives one row per
						// distinct value. For example, values 7, 7, 8 give portion 7–7 with 2 rows
						// and portion 8–8 with 1 row.
						var rangeStartField = allRecordsTable.CreateField(SortedField.Field.OutputName, "ValueFrom");
						portionsStatement.SelectFields.Add(rangeStartField);
						portionsStatement.SelectFields.Add(allRecordsTable.CreateField(SortedField.Field.OutputName, "ValueTo"));
						portionsStatement.SelectFields.AddCountAllAggregat("CountRows");

						((IExtendedSelectStatement) portionsStatement).GroupFields.Add(rangeStartField);

						var readParam = new ReadParam
						{
							ListInfo = {ListType = ListType.DataObjectList},
							SqlInfo = {Statement = portionsStatement, OriginalStatementMustnotbeChanged = false}
						};
						// No ORDER BY is set on the grouping query; the result and the sort order
						// go to TightenUpList.
						var portionizedReaderPortionList =
							DataAccessService.Read<IPortionizedReaderPortionList>(context, readParam, CancelManager);

						portionList = new PortionListHandler<T>(
							context,
							TightenUpList(portionizedReaderPortionList, SortedField.SortOrder),
							virtualReaderSetup.PortionInfo,
							listParam,
							CancelManager);

						trace.SetIntVal0(portionList.CountAllRows);
						trace.ExtraTrace("CountAllRows");

						// Listeners registered beforehand receive an Added event from 0 to
						// CountAllRows, and after that the list's further count changes.
						if (countChangedDelegate != null)
						{
							portionList.AddCountChangedEventHandler(OnPortionListCountChanged);
							OnPortionListCountChanged(this,
								new VirtualListCountChangedEventArgs(0, portionList.CountAllRows,
									VirtualListCountChangedAction.Added));
						}
					}
					trace.Done();
				}
			}
		}


		/// <summary>
		///     @nodoc
		/// </summary>
		public TMo GetAt<TMo>(int index) where TMo : IBaseObject
		{
			return (TMo) GetAt(index);
		}


		/// <summary>
		///     @nodoc
		/// </summary>
		public override IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion portion)
		{
			// Limits three provider statements to this portion: the portion statement, the
			// sort-field statement requested without a sort field, and a second portion statement
			// as the third argument.
			var statementPortion =
				GetStatementOfPortion(statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);
			var statementSort = GetStatementOfPortion(statementProvider.GetStatementForSortFields<T>(null, true), portion);
			var statementIds = GetStatementOfPortion(statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);
			return new StandardPortionsStatementProvider(statementPortion, statementSort, statementIds);
		}

		#region Implementation of IPortionizer

		/// <summary>
		///     @nodoc
		/// </summary>
		public override object GetPrevPortionValue(object value)
		{
			// This unboxes, so value must be a boxed int: null throws NullReferenceException and
			// any other type throws InvalidCastException. In an unchecked context, int.MinValue -
			// 1 wraps to int.MaxValue.
			var valueAsInt = (int) value;


			return valueAsInt - 1;
		}


		/// <summary>
		///     @nodoc
		/// </summary>
		public override object GetNextPortionValue(object value)
		{
			// Same unboxing rule as GetPrevPortionValue; returns the value plus one.
			var valueAsInt = (int) value;


			return valueAsInt + 1;
		}


		/// <summary>
		///     @nodoc
		/// </summary>
		public override int CompareRowValueToPortionValue(object rowValue, object portionValue, bool isValueFrom)
		{
			// Both arguments must be boxed ints, and null is not accepted. isValueFrom is ignored,
			// and the result is the int comparison of row value to portion value.
			var rowValueInt = (int) rowValue;
			var portionValueInt = (int) portionValue;

			return rowValueInt.CompareTo(portionValueInt);
		}

		#endregion
	}
}
