using System;
using Torderel.Framework.Dataelements;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The display format and alignment the controls use for values of a type or a data element.
    /// </summary>
    public static class TypeFormatter
    {
        /// <summary>Gets the format string for values of the type: dates as dates, numbers with group separators.</summary>
        /// <param name="type">The value type (nullable types count as their underlying type).</param>
        /// <returns>The format string, or null for text.</returns>
        public static string GetFormatString(Type type)
        {
            if (type == null)
            {
                return null;
            }

            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(DateTime))
            {
                return "d";
            }

            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
            {
                return "#,##0.00";
            }

            if (type == typeof(int) || type == typeof(long) || type == typeof(short))
            {
                return "#,##0";
            }

            return null;
        }

        /// <summary>Gets the format string for the values of a data element: its decimals, else those of its type.</summary>
        /// <param name="dataelement">The data element, or null.</param>
        /// <returns>The format string, or null for text.</returns>
        public static string GetFormatString(IDataelement dataelement)
        {
            if (dataelement == null)
            {
                return null;
            }

            if (dataelement.BusinessFormat == BusinessFormats.DateTime)
            {
                return "d";
            }

            string format = GetFormatString(dataelement.DotNetFrameworkType);
            BusinessLength length = dataelement.BusinessLength;
            if (format != null && length != null && length.CharactersBehindPeriod.HasValue)
            {
                int decimals = length.CharactersBehindPeriod.Value;
                format = decimals > 0 ? "#,##0." + new string('0', decimals) : "#,##0";
            }

            return format;
        }

        /// <summary>Gets the alignment for values of the type: numbers to the right, all else to the left.</summary>
        /// <param name="type">The value type.</param>
        /// <returns>The alignment.</returns>
        public static Alignment GetFormatAlignment(Type type)
        {
            type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
            bool numeric = type != null && (type == typeof(decimal) || type == typeof(double) || type == typeof(float)
                || type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte));
            return numeric ? Alignment.Right : Alignment.Left;
        }
    }
}
