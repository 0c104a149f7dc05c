/*
 * Converts between strings and RDLSize for TypeConverter users. Strings are trimmed and handed to
 * RDLSize.TryParse, and blank text becomes a default RDLSize. Converting to string uses
 * RDLSize.ToString, and all other types fall through to TypeConverter.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// Wandelt RDL-Größenangaben ("2.5cm", "10pt") in <see cref="RDLSize"/> und zurück, etwa für das PropertyGrid
    /// und die Seiteneinrichtung.
    /// </summary>
    public class RDLSizeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string is added as a source type; every other source type gets the base
            // converter's answer.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Eine Zeichenkette ohne gültige Zahl mit Einheit ergibt eine FormatException; eine leere eine leere Größe.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                // A non-string value, null included, goes to the base converter.
                return base.ConvertFrom(context, culture, value);
            }

            // Trimming first lets " 2.5cm " parse like "2.5cm" and makes text of only blanks count
            // as empty.
            text = text.Trim();
            if (text.Length == 0)
            {
                return new RDLSize();
            }

            RDLSize size;
            if (!RDLSize.TryParse(text, out size))
            {
                // The message quotes the trimmed text and is formatted with the current culture.
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "'{0}' ist keine gültige Größenangabe.", text));
            }
            return size;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                RDLSize size = value as RDLSize;
                // A value that is not an RDLSize, or null, gives an empty string rather than an
                // exception.
                return size == null ? string.Empty : size.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
