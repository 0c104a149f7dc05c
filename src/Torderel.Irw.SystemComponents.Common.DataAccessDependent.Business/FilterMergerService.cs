using System;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Framework = Torderel.Framework;

using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// Bereitstellung von Services zum mergen von Filter in Statements 
    /// </summary>
    [Framework.PlugInModel.Service(typeof(IFilterMergerService), AddOnDemand = true)]
    public class FilterMergerService : IFilterMergerService
    {
        /// <summary>
        /// Der benötigte FilterConverterService
        /// </summary>
        private readonly IFilterConverterService filterConverter;

        /// <summary>
        /// The statement service.
        /// </summary>
        private readonly IExtendedSqlStatementService statementService;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="filterConverter"></param>
        /// <param name="statementService"></param>
        [Framework.ObjectBuilder.InjectionConstructor]
        public FilterMergerService(
            [Framework.ServiceModel.ServiceDependency] IFilterConverterService filterConverter,
            [Framework.ServiceModel.ServiceDependency] IExtendedSqlStatementService statementService)
        {
            Framework.Diagnostics.Guard.ArgumentNotNull(filterConverter, "filterConverter");
            Framework.Diagnostics.Guard.ArgumentNotNull(statementService, "statementService");

            this.filterConverter = filterConverter;
            this.statementService = statementService;
        }

        #region IFilterMergerService

        /// <summary>
        /// merged eine IRW-Filter in ein IRW-Sql-Filter
        /// </summary>
        /// <param name="context">der zu Verarbeitung zu verwendeten irw-context</param>
        /// <param name="param">Parameter für den FilterConvert </param>
        /// <param name="baseFilter">das zu mergende IRW-Sql-Filter</param>
        /// <returns>das gemergte IRW-Sql-Filter</returns>
        public ServiceResultValueBase<Data.Interface.IFilter> MergeFilterToFilter(Context context, FilterConverterParams param, 
                                                                                    Data.Interface.IFilter baseFilter)
        {
            return MergeFilterToFilter(context, param, baseFilter,null);
        }

        /// <summary>
        /// merged eine IRW-Filter in ein IRW-Sql-Filter
        /// </summary>
        /// <param name="context">der zu Verarbeitung zu verwendeten irw-context</param>
        /// <param name="param">Parameter für den FilterConvert </param>
        /// <param name="baseFilter">das zu mergende IRW-Sql-Filter</param>
        /// <param name="fieldCreator">FieldCreator, to be used when resolving fields.</param>
        /// <returns>das gemergte IRW-Sql-Filter</returns>
        public ServiceResultValueBase<Data.Interface.IFilter> MergeFilterToFilter(Context context, FilterConverterParams param,
                                                                                    Data.Interface.IFilter baseFilter, 
                                                                                    IFieldCreator fieldCreator)
        {
            Framework.Diagnostics.Guard.ArgumentNotNull(baseFilter, "baseFilter");
            
            Data.Interface.IFilter retval = (Data.Interface.IFilter)baseFilter;
            
            var converted = this.filterConverter.Convert(context, param, fieldCreator);
            if (converted == null)
            {
                return null;
            }
            Data.Interface.IFilter filter = converted.Value;

            // An empty or null converted filter adds nothing, so the base filter is returned
            // unchanged.
            if ( (filter != null) && ( filter.Count > 0) )
            {
                retval.And.Add(filter);
            }

            return new ServiceResultValueBase<Data.Interface.IFilter>(retval);
        }

        /// <summary>
        /// Merged ein IRW-Filter in ein IRW-Sql-Statement
        /// </summary>
        /// <param name="context">der zu Verarbeitung zu verwendeten irw-context</param>
        /// <param name="param">Parameter für den FilterConvert </param>
        /// <param name="baseStatement">das zu mergende IRW-Sql-Statement</param>
        /// <param name="typeName">Irw-Typ-Name</param>
        /// <returns>Das gemergte IRW-Sql-Statement</returns>
        public ServiceResultValueBase<Data.Interface.IExtendedSelectStatement> MergeFilterToStatement(
                                                                Context context, FilterConverterParams param,
                                                                Data.Interface.IExtendedSelectStatement baseStatement, string typeName)
        {
            Framework.Diagnostics.Guard.ArgumentNotNull(baseStatement, "baseStatement");

            Data.Interface.IExtendedSelectStatement retval;

            var converted = this.filterConverter.Convert(context, param);
            if (converted == null)
            {
                return null;
            }
            Data.Interface.IFilter filter = converted.Value;

            if ((filter != null) && (filter.Count > 0))
            {
                retval = statementService.CreateExtendedSelectStatement();
                Framework.Data.StatementManager.ISubSelectAsTable subSelect = baseStatement.AsTable(typeName);
                retval.From = subSelect;
                // The outer select exposes the same columns by output name, so callers see the
                // same result shape as the base statement.
                foreach (Framework.Data.StatementManager.IForSelect field in baseStatement.SelectFields)
                {
                    retval.SelectFields.Add(subSelect.CreateField(field.OutputName, string.Empty));
                }
                retval.Where.And.Add(filter);
                // Kopiere die SortFields aus dem selectStatement in die Subquery, damit die Reihenfolge der Ausgabe nicht verändert wird.
                foreach (Framework.Data.StatementManager.ISortField field in baseStatement.SortFields)
                {
                    Framework.Data.StatementManager.IField castedField = subSelect.CreateField(field.Field.OutputName, string.Empty);
                    retval.SortFields.Add(castedField, field.SortOrder);
                }
                // Lösche die sortierung aus dem original SelectStatement, da es sich darum nun um die Extern-Abfrage handelt
                baseStatement.SortFields.Clear();
            }
            else
            {
                retval = baseStatement;
            }
            return new ServiceResultValueBase<Data.Interface.IExtendedSelectStatement>(retval);
        }

        /// <summary>
        /// Merged ein IRW-Filter in ein IRW-Sql-Statement
        /// </summary>
        /// <param name="context">der zu Verarbeitung zu verwendeten irw-context</param>
        /// <param name="param">Parameter für den FilterConvert </param>
        /// <param name="baseStatement">das zu mergende IRW-Sql-Statement</param>
        /// <param name="fieldCreator">FieldCreator, to be used when resolving fields.</param>
        /// <returns>Das gemergte IRW-Sql-Statement</returns>
        public ServiceResultValueBase<Data.Interface.IExtendedSelectStatement> MergeFilterToStatement(
                                                                Context context, FilterConverterParams param,
                                                                Data.Interface.IExtendedSelectStatement baseStatement, IFieldCreator fieldCreator)
        {
            Framework.Diagnostics.Guard.ArgumentNotNull(baseStatement, "baseStatement");

            Data.Interface.IExtendedSelectStatement retval = baseStatement.Clone();
            var converted = this.filterConverter.Convert(context, param, fieldCreator);
            if (converted == null)
            {
                return null;
            }
            Data.Interface.IFilter filter = converted.Value;
            if ((filter != null) && (filter.Count > 0))
            {
                retval.Where.And.Add(filter);
            }
            return new ServiceResultValueBase<Data.Interface.IExtendedSelectStatement>(retval);
        }

        #endregion
    }

}
