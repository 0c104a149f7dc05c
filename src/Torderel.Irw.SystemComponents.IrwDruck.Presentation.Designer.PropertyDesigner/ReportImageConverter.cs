using System;
using System.ComponentModel;
using System.Globalization;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner
{
    /// <summary>
    /// Provides a <see cref="TypeConverter"/> for an image in a report
    /// </summary>
    public class ReportImageConverter : TypeConverter
    {
        /// <summary>
        /// Used to allow or forbid conversion from a specified type
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Read only display: text typed in the grid is never turned back into an image.
            return false;
        }

        /// <summary>
        /// Used to allow or forbid conversion to a specified type
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Indicates whether this object supports a standard set of values that can be picked from a list
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and formatting information.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and formatting information.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                Image img = value as Image;
                if (img != null)
                {
                    // An image without a value shows as empty instead of a bare source label.
                    if (img.Value == null) return "";
                    // Shown as "source: value", so an image with source S and value V reads "S:
                    // V".
                    return String.Format("{0}: {1}", img.Source, img.Value);
                }

                BackgroundImage bgImg = value as BackgroundImage;
                if (bgImg != null)
                {
                    // A background image with only white space as its value also shows empty.
                    if (String.IsNullOrWhiteSpace(bgImg.Value)) return "";
                    return String.Format("{0}: {1}", bgImg.Source, bgImg.Value);
                }
            }
            // Anything not an Image or BackgroundImage falls back to the default text.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
