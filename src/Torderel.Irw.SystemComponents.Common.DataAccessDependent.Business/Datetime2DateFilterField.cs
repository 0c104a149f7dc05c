namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
	using Torderel.Framework.Data.StatementManager;
	using Torderel.Irw.Kernel;
	using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
	using Torderel.Irw.SystemComponents.Data.Interface;

	/// <summary>
	/// Datetime2DateFilterField
	/// </summary>
	internal class Datetime2DateFilterField
	{
		/// <summary>
		/// fieldInfo
		/// </summary>
		private IConvertableFilterField fieldInfo;

		/// <summary>
		/// sqlStatementService
		/// </summary>
		private IExtendedSqlStatementService statementService;

		/// <summary>
		/// Creates the filter filed.
		/// </summary>
		/// <param name="filterContextService">The filter context service.</param>
		/// <param name="sqlStatementService">The SQL statement service.</param>
		/// <param name="representedField">The represented field.</param>
		/// <returns>IAggregatFilterField</returns>
		public IAggregatFilterField CreateFilterField(FilterContextService filterContextService, IExtendedSqlStatementService sqlStatementService, IConvertableFilterField representedField)
		{
			// The service and field are stored on the instance because the condition delegate
			// reads them later; each instance must therefore serve only one field.
			this.statementService = sqlStatementService;
			this.fieldInfo = representedField;
			return filterContextService.CreateAggregatFilterField(representedField, this.BuildDatetimeToDateCondition).Value;
		}

		/// <summary>
		/// Builds the string condition.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="fieldCreator">The field creator.</param>
		/// <returns>IForSelect</returns>
		private IForSelect BuildDatetimeToDateCondition(Context context, IFieldCreator fieldCreator)
		{
			IForSelect preFieldForSelect;
			if (fieldCreator != null)
			{
				// A supplied field creator decides how the column is addressed in the statement;
				// without one the plain extended field for the type and property is used.
				preFieldForSelect = fieldCreator.CreateField(context, this.fieldInfo.IrwTypeName, this.fieldInfo.IrwProperty, string.Empty);
			}
			else
			{
				preFieldForSelect = this.statementService.CreateExtendedField(context.DatabaseInfo, this.fieldInfo.IrwTypeName, this.fieldInfo.IrwProperty);
			}

			// Wrapping the column in a conversion to date drops the time part, so a filter value
			// matches any time on that day.
			IConvert convertAggregat = this.statementService.CreateConvertAggregat("date", preFieldForSelect);
			return convertAggregat.ForSelect(string.Empty);
		}
	}
}
