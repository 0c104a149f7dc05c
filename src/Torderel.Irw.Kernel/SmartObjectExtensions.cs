using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Reads and writes the properties of a smart data object by position: the positions are the
    /// order in which <typeparamref name="TInterface"/> declares its properties.
    /// </summary>
    /// <typeparam name="TImpl">The smart data object class.</typeparam>
    /// <typeparam name="TInterface">The interface that declares its properties.</typeparam>
    public static class SmartObjectExtensions<TImpl, TInterface>
    {
        private static readonly PropertyInfo[] properties = typeof(TInterface)
            .GetProperties(BindingFlags.Instance | BindingFlags.Public)
            .Where(p => p.GetIndexParameters().Length == 0)
            .OrderBy(p => p.MetadataToken)
            .ToArray();

        /// <summary>The properties, by position.</summary>
        public static IList<PropertyInfo> Properties
        {
            get { return properties; }
        }

        /// <summary>The value of the property at the position.</summary>
        public static object GetValue(TInterface item, int index)
        {
            return properties[index].GetValue(item, null);
        }

        /// <summary>
        /// Sets the property at the position through its setter (so the change is notified),
        /// converting the value to the property's type; null and DBNull give the type's default.
        /// </summary>
        public static void SetValue(TInterface item, int index, object value)
        {
            PropertyInfo property = properties[index];
            property.SetValue(item, Convert(value, property.PropertyType), null);
        }

        /// <summary>The values of all properties, by position.</summary>
        public static object[] ToArray(TInterface item)
        {
            return properties.Select(p => p.GetValue(item, null)).ToArray();
        }

        /// <summary>Copies every property from the source to the destination.</summary>
        public static void Copy(TInterface source, TInterface destination)
        {
            foreach (PropertyInfo property in properties)
            {
                property.SetValue(destination, property.GetValue(source, null), null);
            }
        }

        /// <summary>Sets the properties from the values, by position.</summary>
        public static void Init(TInterface item, object[] values)
        {
            for (int i = 0; i < properties.Length && i < values.Length; i++)
            {
                SetValue(item, i, values[i]);
            }
        }

        /// <summary>Sets the properties from the record's columns of the same name; missing columns are skipped.</summary>
        public static void Init(TInterface item, IDataRecord record)
        {
            Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < record.FieldCount; i++)
            {
                ordinals[record.GetName(i)] = i;
            }
            for (int i = 0; i < properties.Length; i++)
            {
                int ordinal;
                if (ordinals.TryGetValue(properties[i].Name, out ordinal))
                {
                    SetValue(item, i, record.GetValue(ordinal));
                }
            }
        }

        /// <summary>Sets the properties from the record; the array gives each property's column (negative: skipped).</summary>
        public static void Init(TInterface item, IDataRecord record, int[] fieldArray)
        {
            for (int i = 0; i < properties.Length && i < fieldArray.Length; i++)
            {
                if (fieldArray[i] >= 0)
                {
                    SetValue(item, i, record.GetValue(fieldArray[i]));
                }
            }
        }

        private static object Convert(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target == typeof(char) && value is string)
            {
                string text = (string)value;
                return text.Length == 0 ? default(char) : text[0];
            }
            if (target.IsEnum)
            {
                return Enum.ToObject(target, value);
            }
            return System.Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Describes the smart data object to data binding through reflection over its class.
        /// </summary>
        public sealed class TypeDescriptionProvider : System.ComponentModel.TypeDescriptionProvider
        {
            /// <summary>Creates the provider on top of the reflection provider.</summary>
            public TypeDescriptionProvider()
                : base(TypeDescriptor.GetProvider(typeof(object)))
            {
            }
        }
    }
}
