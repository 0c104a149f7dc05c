/*
 * Turns property values into display text and parses text back, choosing the rule from the data
 * element that GetDataelement finds for the descriptor context. ConvertFrom parses non-blank
 * account-number text through KontonummerConverter and passes everything else to
 * DataelementValueTypeConverter. ConvertTo tries these in order: a value-range entry, the
 * context's account-number format, the element's decimal places, then date and plain culture text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Dataelements;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Converts the values of a property by its data element: a value range's value to its shown
    /// text and back, an account number in the format of the context's account length, other
    /// values to and from text in the element's type.
    /// </summary>
    public class StandardTypeConverter : TypeConverterBase
    {
        private readonly IContext context;
        /// <summary>
        /// CanConvertFrom and ConvertFrom both use this converter for anything that is not
        /// account-number text, so the accepted source types match what can be parsed.
        /// </summary>
        private readonly DataelementValueTypeConverter fromText = new DataelementValueTypeConverter();

        /// <summary>Initializes a converter for the client of the context (null: no client).</summary>
        public StandardTypeConverter(IContext context)
        {
            this.context = context;
        }

        /// <inheritdoc/>
        public override bool CanConvertFrom(ITypeDescriptorContext typeDescriptorContext, Type sourceType)
        {
            return this.fromText.CanConvertFrom(typeDescriptorContext, sourceType);
        }

        /// <inheritdoc/>
        public override bool CanConvertTo(ITypeDescriptorContext typeDescriptorContext, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(typeDescriptorContext, destinationType);
        }

        /// <inheritdoc/>
        public override object ConvertFrom(ITypeDescriptorContext typeDescriptorContext, CultureInfo culture, object value)
        {
            IDataelement dataelement = GetDataelement(typeDescriptorContext);
            string text = value as string;
            // Blank text and values that are not strings skip the account-number parse and go to
            // fromText instead.
            if (dataelement != null && dataelement.BusinessFormat == BusinessFormats.AccountNumber && !string.IsNullOrWhiteSpace(text))
            {
                return Convert.ToInt32(KontonummerConverter.GetValueFromUI(text), CultureInfo.InvariantCulture);
            }

            return this.fromText.ConvertFrom(typeDescriptorContext, culture, value);
        }

        /// <inheritdoc/>
        public override object ConvertTo(ITypeDescriptorContext typeDescriptorContext, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string))
            {
                return base.ConvertTo(typeDescriptorContext, culture, value, destinationType);
            }

            // Null and DBNull become an empty string before any data element lookup.
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }

            culture = culture ?? CultureInfo.CurrentCulture;
            IDataelement dataelement = GetDataelement(typeDescriptorContext);
            if (dataelement != null)
            {
                string shown = value.ToString();
                // The match compares the value's ToString text, so an int 3 matches an internal
                // value "3" and shows its DisplayString. This takes precedence over the account
                // and number formats.
                ISingleValue single = dataelement.ValueRangeElements.FirstOrDefault(v => v.InternalValue == shown);
                if (single != null)
                {
                    return single.DisplayString;
                }

                // Without a context there is no account length, so account numbers fall through to
                // the length or default formatting.
                if (dataelement.BusinessFormat == BusinessFormats.AccountNumber && this.context != null)
                {
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(KontonummerConverter.GetFormatString(this.context), culture);
                }

                BusinessLength length = dataelement.BusinessLength;
                IFormattable number = value as IFormattable;
                // DateTime is excluded because it is IFormattable too. With CharactersBehindPeriod
                // 2 the format is "N2", so 1234.5 under de-DE gives "1.234,50".
                if (number != null && !(value is DateTime) && length != null && length.CharactersBehindPeriod.HasValue)
                {
                    return number.ToString("N" + length.CharactersBehindPeriod.Value.ToString(CultureInfo.InvariantCulture), culture);
                }
            }

            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                // A date at midnight shows only the culture's short date, and any other time shows
                // the full default text.
                return date.TimeOfDay == TimeSpan.Zero ? date.ToString("d", culture) : date.ToString(culture);
            }

            return Convert.ToString(value, culture);
        }
    }
}
