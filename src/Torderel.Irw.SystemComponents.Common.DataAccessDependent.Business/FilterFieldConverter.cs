/*
 * Turns filter fields into selectable statement fields and turns the constant on the right of a
 * comparison into a condition. Aggregate fields are resolved first, then convertible fields.
 * Convertible fields are built through the optional field creator when present and through the
 * statement service otherwise. Condition building expects the constant converter to return either
 * a custom converter, which then builds the condition itself, or a ready ICondition.
 */
using System;

using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Dataelements;
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    internal class FilterFieldConverter : ConverterBase
    {
        /// <summary>
        /// Kept alongside the inherited StatementService and used for the CreateExtendedField calls
        /// below.
        /// </summary>
        private readonly IExtendedSqlStatementService statementService;

        public FilterFieldConverter(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
            : base(statementService, deManager, fieldCreator, collation)
        {
            this.statementService = statementService;
        }

        /// <summary>
        /// An aggregate field is handled before the convertible check. With a field creator, its
        /// CreateField result is used unless it is null; in that case, or without a creator, the
        /// extended field is built from the context's DatabaseInfo. Any other field kind is passed
        /// to Guard with a false condition.
        /// </summary>
        public IForSelect ConvertFilterFieldToForSelect(Context context, IFilterField filterField)
        {
            IForSelect filterFieldAsForSelect = null;
            var aggregatFilterfield = filterField as IAggregatFilterField;
            if (aggregatFilterfield != null)
            {
                filterFieldAsForSelect = aggregatFilterfield.CreateConditionField(context, this.FieldCreator);
            }
            else
            {
                var convertableFilterField = filterField as IConvertableFilterField;
                if (convertableFilterField != null)
                {
                    if (this.FieldCreator == null)
                    {
                        filterFieldAsForSelect = this.statementService.CreateExtendedField(context.DatabaseInfo, convertableFilterField.IrwTypeName, convertableFilterField.IrwProperty);
                    }
                    else
                    {
                        filterFieldAsForSelect = this.FieldCreator.CreateField(context, convertableFilterField.IrwTypeName, convertableFilterField.IrwProperty, String.Empty);
                        if (filterFieldAsForSelect == null)
                        {
                            filterFieldAsForSelect = this.statementService.CreateExtendedField(context.DatabaseInfo, convertableFilterField.IrwTypeName, convertableFilterField.IrwProperty);
                        }
                    }
                }
                else
                {
                    Guard.ArgumentMatchesCondition(false, "filterField is not an IConvertableFilterField" );
                }
            }

            return filterFieldAsForSelect;
        }

        public ICondition ConvertToCondition(Context context, IExpressionNode rightNode, IFilterField filterField, IOperator op)
        {
            ICondition condition = null;

            // A right node that is not a constant reaches the constant converter as null.
            object rightObject = this.ConstantNodeConverter.Convert(filterField, op, rightNode as IConstantNode, null);
            if (rightObject != null)
            {
                ICustomFiltervalueToConditionConverter customConverter = rightObject as ICustomFiltervalueToConditionConverter;
                IConvertableFilterField convertableFilterField = filterField as IConvertableFilterField;
                // The custom path needs a convertible field; without a field creator the custom
                // converter receives a null select field.
                if (customConverter != null && convertableFilterField != null)
                {
                    IForSelect filterFieldForSelect = null;
                    if (this.FieldCreator != null)
                    {
                        filterFieldForSelect = this.FieldCreator.CreateField(context, convertableFilterField.IrwTypeName, convertableFilterField.IrwProperty, String.Empty);
                    }

                    condition = customConverter.Convert(context, this.StatementService, convertableFilterField, filterFieldForSelect, this.FieldCreator, op, rightObject);
                }
                else
                {
                    if (convertableFilterField != null && this.FieldCreator != null)
                    {
                        this.FieldCreator.CreateField(context, convertableFilterField.IrwTypeName, convertableFilterField.IrwProperty, String.Empty);
                    }

                    // Any converted value that is neither a custom converter paired with a
                    // convertible field nor an ICondition yields null.
                    condition = rightObject as ICondition;
                }
            }

            return condition;
        }
    }
}
