/*
 * Turns one event of an inspected object into a read-only property-grid row. The row is named
 * after the event and grouped under the type that declares it. Its value is an EventInfoConverter
 * built once from the event and the handler delegates passed in. That same object also serves as
 * the row's type converter, so the grid asks it both for the value and for how to show it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Events
{
    #region EventPropertyDescriptor
    /// <summary>
    /// One event of the component as a read-only grid row; its value is the
    /// <see cref="EventInfoConverter"/> that lists the attached listeners.
    /// </summary>
    internal class EventPropertyDescriptor : AbstractPropertyDescriptor
    {
        private readonly object component;
        private readonly EventInfoConverter value;

        public EventPropertyDescriptor(object component, EventInfo eventInfo, Delegate[] handlers)
            : base(eventInfo.Name)
        {
            this.component = component;
            this.value = new EventInfoConverter(eventInfo, handlers);
        }

        public override Type ComponentType
        {
            get { return component.GetType(); }
        }

        public override Type PropertyType
        {
            get { return typeof(EventInfoConverter); }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override string Description
        {
            // For a Click event of type EventHandler this reads "event EventHandler Click".
            get { return "event " + value.EventInfo.EventHandlerType.Name + " " + value.EventInfo.Name; }
        }

        public override TypeConverter Converter
        {
            get { return value; }
        }

        /// <summary>
        /// The passed object is ignored, because the value was fixed at construction; the listed
        /// handlers stay those given to the constructor.
        /// </summary>
        public override object GetValue(object comp)
        {
            return value;
        }

        protected override void FillAttributes(IList attributeList)
        {
            Guard.ArgumentNotNull(attributeList, "attributeList");
            base.FillAttributes(attributeList);
            // A Click event declared on Control lands in the category "Control (Events)", so
            // inherited events are grouped by their declaring class.
            attributeList.Add(new CategoryAttribute(value.EventInfo.DeclaringType.Name + " (Events)"));
        }
    }
    #endregion EventPropertyDescriptor
}
