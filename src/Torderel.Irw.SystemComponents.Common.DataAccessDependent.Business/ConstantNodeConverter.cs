/*
 * Turns a constant node of a filter expression into the value a condition compares against.
 * ConstantNodeValueConverter is tried first, and its result is returned unchanged. Otherwise, for
 * a convertible field with a non-string operator, the text is looked up in the field's value list,
 * then passed through the data-element type converter, and kept raw when both give null. String
 * operators and non-convertible fields keep the raw node value. The optional ExtendValueDelegate
 * is applied only on this fallback path. The static type-converter method is public so other code
 * can convert with the same rules.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Dataelements;
using Torderel.Framework.FilterModel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    class ConstantNodeConverter : ConverterBase
    {
        public ConstantNodeConverter(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
            : base(statementService, deManager, fieldCreator, collation)
        { }

        /// <summary>
        /// Backing field, created on first access through the property below.
        /// </summary>
        ConstantNodeValueConverter useOnlyInConstantNodeValueConverterProperty;
        private ConstantNodeValueConverter ConstantNodeValueConverter
        {
            get
            {
                if (useOnlyInConstantNodeValueConverterProperty == null)
                {
                    useOnlyInConstantNodeValueConverterProperty = new ConstantNodeValueConverter();
                }
                return useOnlyInConstantNodeValueConverterProperty;
            }
        }
        /// <summary>
        /// Lets a caller adjust a resolved fallback value; CompareNodeRightNodeConverter passes its
        /// extender through to here.
        /// </summary>
        public delegate object ExtendValueDelegate(object value);
        public object Convert(Framework.FilterModel.IFilterField filterField, IOperator op, IConstantNode node, ExtendValueDelegate extendValue)
        {
            object value;
            if (!this.ConstantNodeValueConverter.TryConvert(node, out value))
            {
                IConvertableFilterField fieldInfo = filterField as IConvertableFilterField;

                if (fieldInfo != null)
                {
                    if (OperatorConverter.IsStringOperator(op) == false)
                    {
                        // ValueList must be a ListBasedDictionary<string, object> or null; any
                        // other type makes this cast throw.
                        value = ConvertValueViaValueList((Torderel.Framework.Collections.ListBasedDictionary<string, object>)fieldInfo.FieldInfo.ValueList, node.Value);
                        if (value == null)
                        {
                            value = ConvertValueViaTypeConverter(fieldInfo, node.Value);
                        }

                        // If the value list and the type converter both give null, the node's raw
                        // value is kept.
                        if (value == null)
                        {
                            value = node.Value;

                        }
                    }
                    else
                    {
                        value = node.Value;
                    }
                }
                else
                {
                    value = node.Value;
                }
                // Applied even when the value is null, so the delegate must accept null.
                if (extendValue != null)
                {
                    value = extendValue(value);
                }
            }
            return value;
        }

        private object ConvertValueViaTypeConverter(IConvertableFilterField fieldInfo, object valueToConvert)
        {
            return ConvertValueViaTypeConverter(this.DeManager, fieldInfo.DeId, fieldInfo.PropertyType, fieldInfo.TypeConverter, fieldInfo.GetPropertyDescriptor(), valueToConvert);
        }

        /// <summary>
        /// Returns the mapped value only when the list is non-empty and contains the text as a key.
        /// The node value must be a string, or the cast throws. A key mapped to null looks the same
        /// as a missing key, so the type converter then runs.
        /// </summary>
        private static object ConvertValueViaValueList(Torderel.Framework.Collections.ListBasedDictionary<string, object> valueList, object valueToConvert)
        {
            object result = null;
            if (valueList != null && valueList.Count > 0)
            {
                string value = (string)valueToConvert;
                if (valueList.Keys.Contains(value))
                {
                    result = valueList[value];
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null whenever deId has no value, whatever the input. With both a type converter
        /// and a descriptor present, it tries a culture-aware conversion, and a FormatException
        /// leaves the result null. Any null result then goes to DataelementValueTypeConverter,
        /// which also runs when valueToConvert is null.
        /// </summary>
        public static object ConvertValueViaTypeConverter(IDataelementManager deManager, int? deId, Type propertyType, TypeConverter typeConverter, PropertyDescriptor propertyDescriptor, object valueToConvert)
        {
            object result = null;
            if (deId.HasValue)
            {
                if ((typeConverter != null) && (propertyDescriptor != null))
                {
                    Guard.ArgumentNotNull(deManager, "deManager");
                    // The context carries the property descriptor and the data element manager so
                    // the type converter can reach data-element information during conversion.
                    ITypeDescriptorContext context = new DataelementValueTypeDescriptorContext(null, null, propertyDescriptor, deManager);
                    if (valueToConvert != null && typeConverter.CanConvertFrom(context, valueToConvert.GetType()))
                    {
                        try
                        {
                            // Parsing uses the thread's current culture, so the same text can give
                            // different values under different cultures.
                            result = typeConverter.ConvertFrom(context, CultureInfo.CurrentCulture, valueToConvert);
                        }
                        catch (FormatException)
                        {
                            // Bei Sondertexten sollte der Text nicht in BusinessWert konvertiert werden
                        }
                    }
                }
                // Also reached when CanConvertFrom refused the source type or the conversion above
                // threw a FormatException.
                if (result == null)
                {
                    DataelementValueTypeConverter dataelementValueTypeconverter = new DataelementValueTypeConverter();
                    result = dataelementValueTypeconverter.ConvertFrom(valueToConvert);
                }
            }

            return result;
        }
    }
}
