using System;
using System.ComponentModel;
using System.Globalization;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner
{
    /// <summary>
    /// Provides a <see cref="BooleanConverter"/> that shows and reads the values in German ("Ja", "Nein")
    /// </summary>
    public class BooleanconverterDE : BooleanConverter
    {
        private const string Ja = "Ja";
        private const string Nein = "Nein";

        /// <summary>
        /// Converts "Ja" and "Nein" (any case) to a boolean; other texts go to the base converter
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                if (string.Equals(text, Ja, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (string.Equals(text, Nein, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts a boolean to "Ja" or "Nein"
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
            {
                return (bool)value ? Ja : Nein;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
