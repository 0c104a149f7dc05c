using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;

using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods
{
    #region MethodPropertyDescriptor
    /// <summary>
    /// One method of the monitored object, shown as a grid row. Setting the row's value invokes the
    /// method; the result is kept as <see cref="ValueOfLastRun"/> and can be expanded.
    /// </summary>
    internal class MethodPropertyDescriptor : AbstractPropertyDescriptor
    {
        /// <summary>
        /// Stands for the result of a method that returns nothing, so a run is still visible.
        /// </summary>
        private const string VoidResult = "(void)";

        private readonly object monitoredObject;
        private readonly MethodInfo method;
        private readonly Type ownerType;
        private readonly int depth;
        private readonly MethodPropertyValueHolder valueHolder;

        private TypeConverter converter;

        /// <summary>
        /// The row is named by the full signature, so overloads get rows of their own.
        /// </summary>
        public MethodPropertyDescriptor(object monitoredObject, MethodInfo method, Type ownerType, int depth)
            : base(MethodUtils.GetMethodSignature(method))
        {
            this.monitoredObject = monitoredObject;
            this.method = method;
            this.ownerType = ownerType;
            this.depth = depth;
            this.valueHolder = new MethodPropertyValueHolder(this, method, null);
        }

        /// <summary>
        /// The object whose method this row invokes.
        /// </summary>
        public object MonitoredObject
        {
            get { return monitoredObject; }
        }

        public MethodInfo MethodInfo
        {
            get { return method; }
        }

        public int ParametersCount
        {
            get { return method.GetParameters().Length; }
        }

        /// <summary>
        /// The result of the last invocation, "(void)" for a method without result; null until the
        /// method has run.
        /// </summary>
        public object ValueOfLastRun { get; private set; }

        public override string DisplayName
        {
            get { return method.Name + "(" + MethodUtils.GetParameterList(method) + ")"; }
        }

        public override string Description
        {
            get { return MethodUtils.GetMethodSignature(method); }
        }

        public override Type ComponentType
        {
            get { return monitoredObject.GetType(); }
        }

        public override Type PropertyType
        {
            get { return valueHolder.GetType(); }
        }

        public override TypeConverter Converter
        {
            get
            {
                if (converter == null)
                {
                    converter = new MethodEditingConverter(this, method);
                }

                return converter;
            }
        }

        public override object GetValue(object component)
        {
            return valueHolder;
        }

        /// <summary>
        /// Invokes the method. Text entered for a method that needs arguments holds them, separated
        /// by commas; any other value just triggers the call.
        /// </summary>
        public override void SetValue(object comp, object value)
        {
            string text = value as string;
            if (ParametersCount > 0 && !MethodEditingConverter.HasStandardParameters(method) && text != null)
            {
                Invoke(ParseArguments(text));
            }
            else
            {
                Invoke();
            }
        }

        /// <summary>
        /// Invokes the method without input: no arguments, or for an event handler signature the
        /// monitored object as sender and empty event data.
        /// </summary>
        public object Invoke()
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];

            if (MethodEditingConverter.HasStandardParameters(method))
            {
                arguments[0] = monitoredObject;
                Type eventArgsType = parameters[1].ParameterType;
                arguments[1] = eventArgsType == typeof(EventArgs) ? EventArgs.Empty : Activator.CreateInstance(eventArgsType);
            }
            else if (parameters.Length > 0)
            {
                throw new InvalidOperationException("The method " + method.Name + " needs arguments: " + MethodUtils.GetParameterList(method));
            }

            return Invoke(arguments);
        }

        /// <summary>
        /// Invokes the method with the given arguments and keeps the result. An exception of the
        /// method itself is passed on unwrapped, so the grid shows its message.
        /// </summary>
        public object Invoke(object[] arguments)
        {
            object result;
            try
            {
                result = method.Invoke(method.IsStatic ? null : monitoredObject, arguments);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException ?? ex;
            }

            ValueOfLastRun = method.ReturnType == typeof(void) ? VoidResult : result;
            return result;
        }

        /// <summary>
        /// The rows under the method: the properties of the last result, none before the first run.
        /// </summary>
        public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
        {
            if (ValueOfLastRun == null || ValueOfLastRun is string)
            {
                return PropertyDescriptorCollection.Empty;
            }

            return TypeDescriptor.GetProperties(ValueOfLastRun, filter);
        }

        protected override void FillAttributes(IList attributeList)
        {
            Guard.ArgumentNotNull(attributeList, "attributeList");
            base.FillAttributes(attributeList);

            // Groups rows like the fields tab, e.g. "1. Foo (public Methods)".
            attributeList.Add(new CategoryAttribute(depth + ". " + ownerType.Name + " (" + MethodUtils.GetMethodAccess(method) + " Methods)"));
            attributeList.Add(new EditorAttribute(typeof(MethodEditor), typeof(UITypeEditor)));
            attributeList.Add(new RefreshPropertiesAttribute(RefreshProperties.All));
        }

        /// <summary>
        /// Converts comma separated text into one argument per parameter, each with the converter
        /// of its parameter type.
        /// </summary>
        private object[] ParseArguments(string text)
        {
            ParameterInfo[] parameters = method.GetParameters();
            string[] parts = parameters.Length == 1 ? new[] { text } : text.Split(',');
            if (parts.Length != parameters.Length)
            {
                throw new ArgumentException("Expected " + parameters.Length + " comma separated arguments: " + MethodUtils.GetParameterList(method));
            }

            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                arguments[i] = TypeDescriptor.GetConverter(parameters[i].ParameterType).ConvertFromString(null, CultureInfo.CurrentCulture, parts[i].Trim());
            }

            return arguments;
        }
    }
    #endregion MethodPropertyDescriptor
}
