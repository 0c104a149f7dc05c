namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// TypeConverter für die Schriftart eines RDL-Styles
    /// </summary>
    public class RDLStyleFontConverter : TypeConverter
    {
        /// <summary>
        /// Kann aus einem String oder Font konvertiert werden?
        /// </summary>
        /// <param name="context">Kontext</param>
        /// <param name="sourceType">Quelltyö</param>
        /// <returns>Ja oder Nein</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) ||
                   sourceType == typeof(Font);
        }

        /// <summary>
        /// Kann in einen String oder Style konvertiert werden?
        /// </summary>
        /// <param name="context">Kontext</param>
        /// <param name="destinationType">Resultierender Typ</param>
        /// <returns>Ja oder Nein</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) ||
                 destinationType == typeof(Style);
        }

        /// <summary>
        /// Konvertiert aus einem zugelassenen Quelltyö in den RDL-Style
        /// </summary>
        /// <param name="context">Kontext</param>
        /// <param name="culture">Kultur</param>
        /// <param name="value">das zu konvertierende Element</param>
        /// <returns>resultierender Wert</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // wenn der Kontext null ist, dann können wir nix machen
            if (context == null)
            {
                // Without a context there is no Style instance to change.
                return null;
            }

            if (value == null)
            {
                // Wird beim Konstruiren des Objekts aufgerufen wenn die Eigenschaften in den Designer geladen werden.
                // Implmentiert um eine Exception welche einen Verarbeitungsabbruch verursacht abzufangen
                return null;
            }

            if (value is Font)
            {
                return ModifyStyle(context.Instance as Style, (Font)value);
            }

            if (!(value is string))
            {
                // Other non-string values go to the base TypeConverter.
                return base.ConvertFrom(context, culture, value);
            }

            // Surrounding spaces are removed before the string is handed to FontConverter.
            string s = ((string)value).Trim();

            // Font parsen
            Font f = new FontConverter().ConvertFrom(context, culture, s) as Font;

            // Styleobjekt anpassen
            return ModifyStyle(context.Instance as Style, f);
        }

        /// <summary>
        /// Konvertiert aus einem RDL-Style in den Zieltyp den wir gerade haben wollen
        /// </summary>
        /// <param name="context">Der Kontext</param>
        /// <param name="culture">die zu verwendende Kultur</param>
        /// <param name="value">Der zu konvertierende Wert</param>
        /// <param name="destinationType">der resultierende Typ</param>
        /// <returns>einen Wert unser enwünschten Zieltyps</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Accepts a Font, a Style or a Textbox; for other values f stays null.
            Font f = value as Font;
            Style st = value as Style;

            // Takes the first nested Style that sets a family or a size, so empty styles are
            // skipped.
            if (value is Textbox)
            {
                // the text is in class style
                st = ((Textbox)value).Descendants<Style>().FirstOrDefault(ss => !String.IsNullOrWhiteSpace(ss.FontFamily) || ss.FontSize != null);
            }

            // Ist die Quelle ein Style-Objekt, dann konvertiere ich das in ein Font
            if (st != null)
            {
                // A Style found here takes precedence over a Font passed in.
                f = st.CreateFont();
            }

            // jetzt nehmen wir den normalen weiter
            object ret = new FontConverter().ConvertTo(context, culture, f, destinationType);

            return ret;
        }

        /// <summary>
        /// Passt den RDL-Style anhand des Fonts an
        /// </summary>
        /// <param name="style">der zu aendernde Style</param>
        /// <param name="font">der zu verwendende Font</param>
        /// <returns>das angepasste Styleobjekt</returns>
        public static Style ModifyStyle(Style style, Font font)
        {
            // Without a style a new one is created, so the caller always gets a non-null result.
            if (style == null)
            {
                style = (Style)Style.Create();
            }

            // Font must not be null; a failed parse in ConvertFrom therefore throws here.
            style.FontFamily = font.FontFamily.Name;
            // The size is rounded to whole points, so 10.5 pt becomes 10 pt (banker's rounding),
            // and 11.5 pt becomes 12 pt.
            style.FontSize = new RDLSize((float)Math.Round(font.SizeInPoints), RDLSize.UnitType.point);
            style.FontStyle = font.Italic ? Style.FontStyleEnum.Italic : Style.FontStyleEnum.Normal;
            style.FontWeight = font.Bold ? Style.FontWeightEnum.Bold : Style.FontWeightEnum.Normal;

            // Only one decoration is kept: strikeout wins over underline.
            if (font.Strikeout)
            {
                style.TextDecoration = Style.TextDecorationEnum.LineThrough;
            }
            else if (font.Underline)
            {
                style.TextDecoration = Style.TextDecorationEnum.Underline;
            }
            else
            {
                style.TextDecoration = Style.TextDecorationEnum.Default;
            }

            // und das dann zurück geben
            return style;
        }
    }
}
