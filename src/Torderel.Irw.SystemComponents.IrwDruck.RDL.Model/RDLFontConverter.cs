namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// TypeConverter, der einen RDL-Style (oder die Textbox, die ihn trägt) in eine Schrift wandelt
    /// </summary>
    public class RDLFontConverter : TypeConverter
    {
        /// <summary>
        /// Kann in eine Schrift konvertiert werden?
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(Font) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Konvertiert einen Style (bei einer Textbox ihren ersten Style mit Schriftart oder -größe) in eine Schrift
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(Font))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            Style st = value as Style;
            if (value is Textbox)
            {
                st = ((Textbox)value).Descendants<Style>().FirstOrDefault(ss => !String.IsNullOrWhiteSpace(ss.FontFamily) || ss.FontSize != null);
            }

            return st != null ? st.CreateFont() : value as Font;
        }
    }
}
