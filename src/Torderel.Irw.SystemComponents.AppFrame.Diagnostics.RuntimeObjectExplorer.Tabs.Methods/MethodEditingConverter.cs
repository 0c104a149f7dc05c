using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods
{
    #region MethodEditingConverter
    /// <summary>
    /// Shows a method row as its value holder's text and lets the grid invoke it: a method that
    /// needs no input offers the single choice "Invoke", any other takes its arguments as text.
    /// The rows under the method are those of its last result.
    /// </summary>
    internal class MethodEditingConverter : TypeConverter
    {
        /// <summary>
        /// The only choice offered for a method that can be invoked without input.
        /// </summary>
        internal const string InvokeChoice = "Invoke";

        private readonly MethodPropertyDescriptor method;
        private readonly MethodInfo methodInfo;

        /// <summary>
        /// Used when the grid creates the converter from the attribute of the value holder; the
        /// method then comes from the value.
        /// </summary>
        public MethodEditingConverter()
        {
        }

        public MethodEditingConverter(MethodPropertyDescriptor method, MethodInfo methodInfo)
        {
            this.method = method;
            this.methodInfo = methodInfo;
        }

        /// <summary>
        /// The method row this converter edits.
        /// </summary>
        public MethodPropertyDescriptor Method
        {
            get { return method; }
        }

        /// <summary>
        /// Whether the method has the standard event handler signature (object sender, an EventArgs
        /// e), so it can be invoked with the monitored object and empty event data.
        /// </summary>
        public static bool HasStandardParameters(MethodInfo methodInfo)
        {
            ParameterInfo[] parameters = methodInfo.GetParameters();
            return parameters.Length == 2
                && parameters[0].ParameterType == typeof(object)
                && typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType)
                && (parameters[1].ParameterType == typeof(EventArgs) || parameters[1].ParameterType.GetConstructor(Type.EmptyTypes) != null);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Text is handed on unchanged; setting it on the row invokes the method.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string ? value : base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return value == null ? string.Empty : value.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return CanInvokeWithoutInput();
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new object[] { InvokeChoice });
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            MethodPropertyDescriptor row = method;
            MethodPropertyValueHolder holder = value as MethodPropertyValueHolder;
            if (row == null && holder != null)
            {
                row = holder.Method;
            }

            return row == null ? PropertyDescriptorCollection.Empty : row.GetChildProperties(value, attributes);
        }

        private bool CanInvokeWithoutInput()
        {
            return methodInfo != null && (methodInfo.GetParameters().Length == 0 || HasStandardParameters(methodInfo));
        }
    }
    #endregion MethodEditingConverter
}
