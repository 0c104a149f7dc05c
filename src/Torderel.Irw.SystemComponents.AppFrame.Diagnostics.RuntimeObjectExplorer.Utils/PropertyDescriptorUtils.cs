using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Events;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils
{
    /// <summary>
    /// Builds the event rows of the runtime object explorer.
    /// </summary>
    internal static class PropertyDescriptorUtils
    {
        private const BindingFlags AllInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        private const BindingFlags AllStatic = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;

        /// <summary>
        /// One row per event of the object, public or not, each with the handlers attached to this
        /// instance.
        /// </summary>
        public static PropertyDescriptorCollection GetAllEvents(object component)
        {
            List<PropertyDescriptor> rows = new List<PropertyDescriptor>();
            HashSet<string> names = new HashSet<string>();

            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                foreach (EventInfo eventInfo in type.GetEvents(AllInstance | BindingFlags.DeclaredOnly))
                {
                    if (names.Add(eventInfo.Name))
                    {
                        rows.Add(new EventPropertyDescriptor(component, eventInfo, GetHandlers(component, eventInfo)));
                    }
                }
            }

            return new PropertyDescriptorCollection(rows.ToArray());
        }

        /// <summary>
        /// The handlers attached to the event of this instance. A field-like event keeps them in a
        /// field of the event's name; a component keeps them in its Events list under a static key
        /// named "Event" + name or "EVENT_" + NAME. An event stored otherwise shows no handlers.
        /// </summary>
        public static Delegate[] GetHandlers(object component, EventInfo eventInfo)
        {
            Delegate handler = null;

            FieldInfo backingField = eventInfo.DeclaringType.GetField(eventInfo.Name, AllInstance | BindingFlags.DeclaredOnly);
            if (backingField != null && typeof(Delegate).IsAssignableFrom(backingField.FieldType))
            {
                handler = backingField.GetValue(component) as Delegate;
            }
            else if (component is Component)
            {
                object key = FindEventKey(eventInfo);
                PropertyInfo eventsProperty = typeof(Component).GetProperty("Events", AllInstance);
                EventHandlerList list = eventsProperty.GetValue(component, null) as EventHandlerList;
                if (key != null && list != null)
                {
                    handler = list[key];
                }
            }

            return handler == null ? new Delegate[0] : handler.GetInvocationList();
        }

        private static object FindEventKey(EventInfo eventInfo)
        {
            string[] keyNames = { "Event" + eventInfo.Name, "EVENT_" + eventInfo.Name.ToUpperInvariant(), "Event_" + eventInfo.Name };

            for (Type type = eventInfo.DeclaringType; type != null; type = type.BaseType)
            {
                foreach (string keyName in keyNames)
                {
                    FieldInfo keyField = type.GetField(keyName, AllStatic);
                    if (keyField != null)
                    {
                        return keyField.GetValue(null);
                    }
                }
            }

            return null;
        }
    }
}
