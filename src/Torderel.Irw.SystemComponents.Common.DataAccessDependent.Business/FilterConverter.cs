using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using IFilter = Torderel.Irw.SystemComponents.Data.Interface.IFilter;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// Converts Filters to Filters
    /// </summary>
    internal class FilterConverter
    {
        /// <summary>
        /// Ensures that no instances of this type will be created.
        /// </summary>
        private FilterConverter()
        {
        }

        /// <summary>
        /// Converts a IFilter to a IFilter
        /// </summary>
        /// <param name="context">The current <see cref="Context" />.<br />
        /// Die aktuelle <see cref="Context" />.</param>
        /// <param name="statementService">The statement service.<br />
        /// Der StatementService.</param>
        /// <param name="deManager">The dataelement manager.<br />
        /// Der Dataelement-Manager.</param>
        /// <param name="filterToConvert">The filter that should be converted.
        /// <br />Der zu konvertierende Filter.</param>
        /// <param name="fieldCreator">An optional field creator (can be null)- By providing a field creator the
        /// result filter may be prepared for a joined statement.<br />
        /// Ein optionaler Feld-Ersteller (kann Null sein). Durch Angabe
        /// eines Feld-Erstellers wird der zu verwendende Filter bereits für einen zu verbindenden Join vorbereitet.</param>
        /// <returns>Returns the converted filter.<br />
        /// Gibt den konvertierten Filter zurück.</returns>
        public static IFilter Convert(Context context, IExtendedSqlStatementService statementService, IDataelementManager deManager, Torderel.Framework.FilterModel.IFilter filterToConvert, IFieldCreator fieldCreator)
        {
            // A null fieldCreator is allowed; the converters then create fields through the
            // statement service.
            Guard.ArgumentNotNull(statementService, "statementService");
            Guard.ArgumentNotNull(deManager, "deManager");
            Guard.ArgumentNotNull(filterToConvert, "filterToConvert");

            IFilter filter = statementService.CreateFilter();

            // A null collation is passed, so the comparisons use no explicit collation.
            ExpressionConverter expressionConverter = new ExpressionConverter(statementService, deManager, fieldCreator, null);

            ICondition expressionCondition;
            // The return value is ignored; only a non-empty condition is added to the filter.
            expressionConverter.TryConvert(context, filterToConvert.Context, filterToConvert.Expression, out expressionCondition);
            if (expressionCondition != null && expressionCondition.Count > 0)
            {
                filter.And.Add(expressionCondition);
            }

            // Special fields are converted in a second pass over the same root and ANDed with the
            // expression condition.
            if (filterToConvert.Expression != null && filterToConvert.Expression.Root != null)
            {
                SpecialFieldConverter specialFieldConverter = new SpecialFieldConverter(statementService, deManager, fieldCreator, null);

                ICondition fieldCondition = specialFieldConverter.Convert(context, filterToConvert.Context, filterToConvert.Expression.Root);
                if (fieldCondition != null && fieldCondition.Count > 0)
                {
                    filter.And.Add(fieldCondition);
                }
            }

            return filter;
        }
    }
}
