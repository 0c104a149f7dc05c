/*
 * Shows one event listener delegate as a property-grid row whose value is a method holder built
 * over the delegate's target and method. The constructor builds a MethodPropertyDescriptor and a
 * MethodPropertyValueHolder once. GetValue returns that holder, and the converter and child
 * properties come from the same method descriptor. SetValue ignores the value it is given and
 * invokes the listener method, and RealValue returns the delegate's target object.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils;


namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Events
{
    internal class EventListenerPropertyDescriptor : AbstractPropertyDescriptor, IRealValueHolder
    {
        private readonly Delegate handler;
        private readonly MethodPropertyDescriptor methodPropertyDescriptor;
        private readonly MethodPropertyValueHolder valueHolder;
        
        private TypeConverter converter;

        public enum EnumHelperEnum
        {
            InvokeListener
        }

        /// <summary>
        /// The row is named after the listener method. The handler must be non-null with a non-null
        /// Target: for a static-method delegate, Target is null and Target.GetType() below throws
        /// NullReferenceException.
        /// </summary>
        public EventListenerPropertyDescriptor(Delegate handler) : base(handler.Method.Name)
        {
            this.handler = handler;

            // InvokeListener is passed as its int value, which is 0 because it is the only enum
            // member.
            methodPropertyDescriptor =
                new MethodPropertyDescriptor(
                    this.handler.Target,
                    this.handler.Method,
                    this.handler.Target.GetType(),
                    (int) EnumHelperEnum.InvokeListener);

            // The holder is built once here and handed out by every GetValue call.
            valueHolder = new MethodPropertyValueHolder(methodPropertyDescriptor, this.handler.Method, this);
        }

        public Delegate Handler
        {
            get { return handler; }
        }

        public override string DisplayName
        {
            get { return handler.Method.Name; }
        }

        public override Type ComponentType
        {
            // ComponentType and PropertyType both report the holder's runtime type, which matches
            // the object that GetValue returns.
            get { return valueHolder.GetType(); }
        }

        public override string Description
        {
            get { return MethodUtils.GetMethodSignature(handler.Method); }
        }

        public override Type PropertyType
        {
            get { return valueHolder.GetType(); }
        }

        public override TypeConverter Converter
        {
            get
            {
                // The converter is created on the first request and the same instance is reused
                // afterwards.
                if (converter == null)
                {
                    converter = new MethodEditingConverter(methodPropertyDescriptor, handler.Method);
                }

                return converter;
            }
        }

        public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
        {
            return methodPropertyDescriptor.GetChildProperties(instance, filter);
        }

        /// <summary>
        /// The component argument is ignored, so every call returns the same holder.
        /// </summary>
        public override object GetValue(object component)
        {
            return valueHolder;
        }

        /// <summary>
        /// Any write from the grid triggers the listener method through methodPropertyDescriptor,
        /// and both arguments are discarded.
        /// </summary>
        public override void SetValue(object comp, object value)
        {
            methodPropertyDescriptor.Invoke();
        }

        public object RealValue
        {
            get { return handler.Target; }
        }

        protected override void FillAttributes(IList attributeList)
        {
            Guard.ArgumentNotNull(attributeList, "attributeList");

            base.FillAttributes(attributeList);

            // RefreshProperties.All makes the grid re-read every property after this one is set,
            // so it shows the state left by the invocation.
            attributeList.Add(new RefreshPropertiesAttribute(RefreshProperties.All));
        }
    }
}
