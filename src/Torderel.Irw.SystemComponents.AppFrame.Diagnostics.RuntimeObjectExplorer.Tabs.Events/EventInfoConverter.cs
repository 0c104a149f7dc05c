using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Events
{
    #region EventInfoConverter
    /// <summary>
    /// One event of an object together with the handlers attached to it. It is the value of the
    /// event's grid row and the converter that expands the row into one row per listener.
    /// </summary>
    internal class EventInfoConverter : TypeConverter
    {
        private readonly EventInfo eventInfo;
        private readonly Delegate[] handlers;

        public EventInfoConverter(EventInfo eventInfo, Delegate[] handlers)
        {
            this.eventInfo = eventInfo;
            this.handlers = handlers;
        }

        public EventInfo EventInfo
        {
            get { return eventInfo; }
        }

        /// <summary>
        /// The attached handlers in call order.
        /// </summary>
        public Delegate[] Handlers
        {
            get { return handlers; }
        }

        /// <summary>
        /// One row per listener that has a target object; static handlers have none to show.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            List<PropertyDescriptor> rows = new List<PropertyDescriptor>();
            foreach (Delegate handler in handlers)
            {
                if (handler.Target != null)
                {
                    rows.Add(new EventListenerPropertyDescriptor(handler));
                }
            }

            return new PropertyDescriptorCollection(rows.ToArray());
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return handlers.Length > 0;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return GetProperties();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The number of listeners, e.g. "2 listener(s)".
        /// </summary>
        public override string ToString()
        {
            return handlers.Length + " listener(s)";
        }
    }
    #endregion EventInfoConverter
}
