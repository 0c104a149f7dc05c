using System;
using System.Data;
using Torderel.Framework.Data;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business
{
	/// <summary> 
	/// Portionizer for StringMos.
	/// </summary>
	/// <typeparam name="T">Specifies the type of the MO.</typeparam>
	internal class StringPortionizer<T> : PortionizerBase<T>, IPortionizer where T : IBaseList
	{
		#region member variables
		private readonly object lockBuildPortions = new object();
		#endregion member variables

		#region constructor
		/// <summary>
		/// Initializes a new instance of the StringPortionizer class.
		/// </summary>
		/// <param name="context"><see cref="IContext"/>.</param>
		/// <param name="services">Some framework services.</param>
		/// <param name="virtualReaderSetup">Provides all information to access the data.</param>
		/// <param name="statementProvider">Dealing with the kind of access to the data.</param>
		/// <param name="listParam">Specifies additional parameters for data converting.</param>
		/// <param name="cancelManager"><see cref="ICancelManager"/>.</param>
		/// <param name="sortFieldIndex">Index of the field in the sort fields collection, which should be used for portionizing.</param>
		public StringPortionizer(Context context, StandardServices services, VirtualReaderSetup virtualReaderSetup, IPortionsStatementProvider statementProvider,
								 ListParam listParam, ICancelManager cancelManager, int sortFieldIndex)
			: base(context, services, statementProvider, virtualReaderSetup, listParam, cancelManager, sortFieldIndex)
		{
			Tracer.Information(TraceCategories.VirtualReader, "StringPortionizer called");

			using (TraceScope scope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "StringPortionizer started"))
			{
				scope.Done();
			}
		}
		#endregion constructor

		#region PortionizerBase<T> Members
		/// <summary>
		/// Build the portionized read information
		/// for string-sorted lists.
		/// </summary>
		public override void BuildPortions()
		{
			// The lock keeps concurrent calls, for example from fast grid scrolling, from building
			// the portion list twice.
			lock (lockBuildPortions) // one BuildPortion is often running (wenn beim abarbeiten von grids der scroll sehr schnell gescrollt wird (demozwecke))
			{
				using (TraceScope scope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "StringPortionizer.BuildPortions"))
				{
					// Portions are built only once; later calls only close the trace scope.
					if (portionList == null)
					{
						//Base-BuildPortions (hier ggf. TotalRows)
						base.BuildPortions();

						//Portions-SELECT (Values v und CountRows)
						IExtendedSelectStatement selectStatement = BuildCountStatement();

						// count the all values (CountRows)
						IPortionizedReaderPortionList portionedList = new PortionizedReaderPortionSmartList { TemporalDataVersion = DataAccessService.GetTemporalDataVersion(context) };
						IPortionizedReaderPortion curPortion = null;
						using (IDataReader reader = DataAccessService.ExecuteReader<IPortionizedReaderPortionList>(context, selectStatement, CancelManager))
						{
							bool firstLoop = true;
							IPortionizedReaderPortion tempPortion = new PortionizedReaderPortionSmart();

							// für jedes Item der SortField-Werte-Liste:
							while (reader.Read())
							{
								// The first row opens the first portion directly; every further
								// row is read into tempPortion and either merged or starts a new
								// portion.
								if (firstLoop)
								{
									firstLoop = false;
									curPortion = portionedList.NewPortionizedReaderPortion();
									FillPortion(curPortion, reader);
								}
								else
								{
									// get a portion of data and check, if this could be a portion or not
									FillPortion(tempPortion, reader);

									// Neighbouring values are merged only while their combined
									// count stays strictly below PortionSize; with PortionSize
									// 100, counts 40 and 59 merge into 99, but 40 and 60 start a
									// new portion. A single value whose own count reaches
									// PortionSize still forms one portion, because rows with the
									// same value are never split.
									if ((curPortion.CountRows + tempPortion.CountRows) < virtualReaderSetup.PortionInfo.PortionSize) // then merge the portions
									{
										curPortion.CountRows += tempPortion.CountRows;
										// Only ValueTo moves on a merge, so ValueFrom keeps the
										// first value of the merged run.
										curPortion.ValueTo = tempPortion.ValueTo;
									}
									else // new Portion
									{
										portionedList.Add(curPortion);
										// tempPortion is reused for every row, so the portion that
										// starts here must be a copy; keeping the reference would
										// let the next FillPortion overwrite it.
										curPortion = tempPortion.Copy();
									}
								}
							}
						}
						// An empty result leaves curPortion null and no portion is added.
						// Otherwise the last open portion has not been added inside the loop and
						// is added here.
						if (curPortion != null)
						{
							portionedList.Add(curPortion);
						}

						portionList = new PortionListHandler<T>(context, portionedList, virtualReaderSetup.PortionInfo, listParam, CancelManager);

						scope.SetIntVal0(portionList.CountAllRows);
						scope.ExtraTrace("CountAllRows");

						if (countChangedDelegate != null)
						{
							//Nach der letzten TotalRows-Meldung startet der PortionLoader.
							//Dieser triggert ggf. durch die erste portionList.CountAllRows - Ermittlung erneut einen countChangedDelegate - Aufruf
							//-> dieser Aufruf muß als Startwert 0 haben, sonst zeigt GetListCount() falsch an
							portionList.AddCountChangedEventHandler(OnPortionListCountChanged);
							// The first count notification starts at 0 so that a later
							// notification raised by the portion loader counts on from a known
							// start.
							OnPortionListCountChanged(this, new VirtualListCountChangedEventArgs(0, portionList.CountAllRows, VirtualListCountChangedAction.Add));
						}
					}
					scope.Done();
				}
			}
		}

		private static void FillPortion(IPortionizedReaderPortion target, IDataReader source)
		{
			// A NULL sort value becomes a null bound, which GetStatementOfPortion turns into an IS
			// NULL condition.
			if (!source.IsDBNull(0)) target.ValueFrom = source.GetString(0); else target.ValueFrom = null;
			if (!source.IsDBNull(1)) target.ValueTo = source.GetString(1); else target.ValueTo = null;
			target.CountRows = source.GetInt32(2);
			// Counts come from an exact GROUP BY, so nothing is estimated.
			target.Estimated = 0;
		}

		/// <summary>
		/// Builds a statement that selects each distinct sort value twice, as ValueFrom and
		/// ValueTo, with its row count, grouped and sorted in the list's sort order. The reader in
		/// BuildPortions depends on this column order: ValueFrom, ValueTo, CountRows.
		/// </summary>
		private IExtendedSelectStatement BuildCountStatement()
		{
			//selectStatement is the Select from Portions Statement
			IExtendedSelectStatement selectStatement = statementProvider.GetStatementForSortFields<T>(SortedField, true);

			// Erzeugen des Selects für die Portions
			// exchange fields from SortFields into SelectFields and set a count(*)
			IForSelect fieldselect = selectStatement.SelectFields.GetItemByOutputName(SortedField.Field.OutputName);
			if (fieldselect == null)
				fieldselect = SortedField.Field;

			// The inner query is reduced to the sort column alone, so the outer GROUP BY sees only
			// that column.
			selectStatement.SelectFields.Clear();
			selectStatement.SelectFields.Add(fieldselect);

			// Remove the sortfields else we will not get a postgres group by clause
			selectStatement.SortFields.Clear();

			// The sort statement was not used - even with an explixit group by on outout name

			ISubSelectAsTable subQuery = selectStatement.AsTable("T0901291250");
			// The outer query reads the sort column from the wrapped inner query by its output
			// name.
			IField outFieldQuery = subQuery.CreateField(SortedField.Field.OutputName, string.Empty);

			// We need to create a new statement
			IExtendedSelectStatement newSelectStatement = StatementService.CreateExtendedSelectStatement();
			newSelectStatement.From = subQuery;

			// Now use the query as subquery - with the hope that the query will be optimised by the database
			const string sValueFrom = "ValueFrom";
			const string sValueTo = "ValueTo";

			IField outFieldFrom = StatementService.CreateField(outFieldQuery.DataSource, outFieldQuery.NameInDatabase, sValueFrom);
			IField outFieldTo = StatementService.CreateField(outFieldQuery.DataSource, outFieldQuery.NameInDatabase, sValueTo);

			newSelectStatement.SelectFields.Add(outFieldFrom);
			newSelectStatement.SelectFields.Add(outFieldTo);

			// At least add the count aggregate
			newSelectStatement.SelectFields.AddCountAllAggregat("CountRows");

			// Add the sort as defined by the original innput parameters
			newSelectStatement.SortFields.Add(outFieldQuery.AsSortField(SortedField.SortOrder));

			// Now grpup
			newSelectStatement.GroupFields.Add(outFieldQuery);

			return newSelectStatement;
		}


		/// <summary>
		/// Enumerates over the portionized values of this portionizer and returns the value of the specified index.
		/// </summary>
		/// <typeparam name="TMo">The type of the MO you want to get. It has to derive from <see cref="IBaseObject"/>.</typeparam>
		/// <param name="index">Specifies the index of the <see cref="TMo"/> value to get.</param>
		/// <returns>The portionized value at the specified index, casted to type TMo.</returns>
		public TMo GetAt<TMo>(int index) where TMo : IBaseObject
		{
			return (TMo)GetAt(index);
		}

		/// <summary>
		/// Gets the statement to load the specified portion.
		/// </summary>
		/// <param name="portion">Specifies the portion to load.</param>
		/// <returns>The <see cref="IPortionsStatementProvider"/> which contains all three statements necessary to load the MO instances.</returns>
		public override IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion portion)
		{
			// The same portion restriction is applied to the full, sort-field and id-only
			// statements, so that all three return the same rows.
			IExtendedSelectStatement statementForPortions = GetStatementOfPortion(statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);
			IExtendedSelectStatement statementForSortFieldData = GetStatementOfPortion(statementProvider.GetStatementForSortFields<T>(null, true), portion);
			IExtendedSelectStatement statementForIdOnlyData = GetStatementOfPortion(statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true), portion);

			return new StandardPortionsStatementProvider(statementForPortions, statementForSortFieldData, statementForIdOnlyData);
		}

		/// <summary>
		/// Get the part of a statement that has the restriction for the portion.
		/// </summary>
		/// <param name="baseStatement">The statement we use without the WHERE part that deals with the portion.</param>
		/// <param name="portion">Specifies the portion to work with.</param>
		/// <returns>
		/// The <see cref="IExtendedSelectStatement"/> that contains all of our statements.
		/// </returns>
		protected override IExtendedSelectStatement GetStatementOfPortion(IExtendedSelectStatement baseStatement, IPortionizedReaderPortion portion)
		{
			Guard.ArgumentNotNull(portion, "portion");

			IExtendedSelectStatement resultStatement = null;
			// A null base statement produces a null result, with no condition added.
			if (baseStatement != null)
			{
				// The base statement is cloned so that it stays free of this portion's conditions
				// and can be used again for other portions.
				resultStatement = baseStatement.Clone();

				IForSelect field = resultStatement.SelectFields.GetItemByOutputName(SortedField.Field.OutputName);
				if (field == null)
					field = SortedField.Field;

				// When a portion holds only one value, an equality check is used, or IS NULL when
				// that value is NULL.
				if (ArePortionValuesEqual(portion))
				{
					if (portion.ValueFrom != null)
					{
						ICompareElement newCompare = StatementService.CreateCompareElement(field, portion.ValueFrom, CompareType.Equals);
						resultStatement.Where.And.Add(newCompare);
					}
					else
					{
						IIsNullCondition isNull = StatementService.CreateIsNullCondition(field, false);
						resultStatement.Where.And.Add(isNull);
					}
				}
				else
				{
					// Both bounds are inclusive, since ValueFrom and ValueTo are the portion's own
					// first and last value. When sorting descending the comparisons are mirrored.
					if (portion.ValueFrom != null && portion.ValueTo != null)
					{
						if (SortedField.SortOrder == SortOrder.Ascending)
						{
							ICompareElement newCompareFrom = StatementService.CreateCompareElement(field, portion.ValueFrom, CompareType.GreaterThanEquals);
							resultStatement.Where.And.Add(newCompareFrom);
							ICompareElement newCompareTo = StatementService.CreateCompareElement(field, portion.ValueTo, CompareType.LessEqual);
							resultStatement.Where.And.Add(newCompareTo);
						}
						else
						{
							ICompareElement newCompareFrom = StatementService.CreateCompareElement(field, portion.ValueFrom, CompareType.LessEqual);
							resultStatement.Where.And.Add(newCompareFrom);
							ICompareElement newCompareTo = StatementService.CreateCompareElement(field, portion.ValueTo, CompareType.GreaterThanEquals);
							resultStatement.Where.And.Add(newCompareTo);
						}
					}
					else if (portion.ValueFrom != null)
					{
						IOrCondition newOr = StatementService.CreateOrCondition();
						if (SortedField.SortOrder == SortOrder.Ascending)
						{
              ICompareElement newCompare = StatementService.CreateCompareElement(field, portion.ValueFrom, CompareType.GreaterThanEquals);
							newOr.Add(newCompare);
						}
						else
						{
							ICompareElement newCompare = StatementService.CreateCompareElement(field, portion.ValueFrom, CompareType.LessEqual);
							newOr.Add(newCompare);
						}
						IIsNullCondition isNull = StatementService.CreateIsNullCondition(field, false);
						newOr.Add(isNull);
						resultStatement.Where.And.Add(newOr);
					}
					else if (portion.ValueTo != null)
					{
						IOrCondition newOr = StatementService.CreateOrCondition();
						if (SortedField.SortOrder == SortOrder.Ascending)
						{
							ICompareElement newCompare = StatementService.CreateCompareElement(field, portion.ValueTo, CompareType.LessEqual);
							newOr.Add(newCompare);
						}
						else
						{
							ICompareElement newCompare = StatementService.CreateCompareElement(field, portion.ValueTo, CompareType.GreaterThanEquals);
							newOr.Add(newCompare);
						}
						IIsNullCondition isNull = StatementService.CreateIsNullCondition(field, false);
						newOr.Add(isNull);
						resultStatement.Where.And.Add(newOr);
					}
					else
					{
						IIsNullCondition isNull = StatementService.CreateIsNullCondition(field, false);
						resultStatement.Where.And.Add(isNull);
					}
				}
			}
			return resultStatement;
		}

		/// <summary>
		/// Gets the previous portion value of the specified value.
		/// </summary>
		/// <param name="value">Specifies the value to load the previous one for.</param>
		/// <returns>The previous portion value of the specified value. If there is no previos one, null is returned.</returns>
		public override object GetPrevPortionValue(object value)
		{
			return null;
		}

		/// <summary>
		/// Gets the next portion value of the specified value.
		/// </summary>
		/// <param name="value">Specifies the value to load the next one for.</param>
		/// <returns>The next portion value of the specified value. If there is no next one, null is returned.</returns>
		public override object GetNextPortionValue(object value)
		{
			return null;
		}
		#endregion PortionizerBase<T> Members

		#region PortionizerBase Members
		/// <summary>
		/// Compares the value of a row with the portion value.
		/// </summary>
		/// <param name="rowValue">Specifies the row value.</param>
		/// <param name="portionValue">Specifies the portion value. This can be an <see cref="IPortionizedReaderPortion.ValueFrom"/> or an <see cref="IPortionizedReaderPortion.ValueTo"/>.</param>
		/// <param name="isValueFrom">True, if the portionValue specifies a <see cref="IPortionizedReaderPortion.ValueFrom"/> instance; otherwise false.</param>
		/// <returns>One of the following values if successful:
		/// Value Meaning Less than zero <paramref name="portionValue"/> follows <paramref name="rowValue"/> in the sort order.
		/// Zero <paramref name="portionValue"/> and <paramref name="rowValue"/> appear in the same order in the sort.
		/// Greater than zero <paramref name="portionValue"/> precedes <paramref name="rowValue"/> in the sort order.
		///</returns>
		public override int CompareRowValueToPortionValue(object rowValue, object portionValue, bool isValueFrom)
		{
			string s1 = (string)rowValue;
			string s2 = (string)portionValue;
			// An ordinal comparison is used, so the result follows the code points of the
			// characters and may differ from the database collation used for sorting. Null sorts
			// before any string.
			return string.Compare(s1, s2, StringComparison.Ordinal);
		}
		#endregion PortionizerBase Members
	}
}
