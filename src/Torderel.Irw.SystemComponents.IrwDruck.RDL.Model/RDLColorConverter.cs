namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;

    /// <summary>Provides a type converter to convert Color objects to and from various other representations.</summary>
    public class RDLColorConverter : ColorConverter
    {
        /// <summary>Returns whether this converter can convert an object from the given type to the type of this converter, using the specified context.</summary>
        /// <returns>true if this converter can perform the specified conversion; otherwise, false.</returns>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you want to convert from.</param>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Color is accepted in addition to what the base converter takes, e.g. strings.
            return (base.CanConvertFrom(context, sourceType) || (sourceType == typeof(Color)));
        }

        /// <summary>Returns whether this converter can convert the object to the specified type, using the specified context.</summary>
        /// <returns>true if this converter can perform the specified conversion; otherwise, false.</returns>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (
                base.CanConvertTo(context, destinationType) ||
                (destinationType == typeof(Color)) ||
                (destinationType == typeof(InstanceDescriptor)));
        }

        /// <summary>Converts the given object to the type of this converter, using the specified context and culture information.</summary>
        /// <returns>An Object that represents the converted value.</returns>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The Object to convert.</param>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A missing value is treated as black instead of passed to the base converter.
            if (value == null)
            {
                value = "Black";
            }

            object o = base.ConvertFrom(context, culture, value);
            if (o is Color)
            {
                // The result is an RDLColor built from Color.ToString, not a Color; conversions
                // that yield anything else return null.
                return new RDLColor(((Color)o).ToString());
            }

            return null;
        }

        /// <summary>Converts the given value object to the specified type, using the specified context and culture information.</summary>
        /// <returns>An Object that represents the converted value.</returns>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo object. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            RDLColor rdlColor = value as RDLColor;

            // der Value kommt als RDLColor rein, muss aber in Color konvertiert werden
            if (rdlColor != null)
            {
                // The base converter only knows Color, so RDLColor has to be unwrapped first. An
                // expression is no colour and goes on as its text.
                value = ReportBase.IsExpression(rdlColor.ToString()) ? (object)rdlColor.ToString() : rdlColor.ToColor();
            }

            object o;

            // jetzt können wir den Basis-Converter nutzen da der Value entsprechend angepasst wurde
            if (destinationType == typeof(InstanceDescriptor) && (value != null))
            {
                // The designer serializes through the RDLColor(string) constructor, so that
                // constructor must keep existing.
                ConstructorInfo ci = typeof(RDLColor).GetConstructor(new Type[] { typeof(string) });
                o = new InstanceDescriptor(ci, new object[] { value.ToString() });
            }
            else
            {
                // A null value, or any target other than InstanceDescriptor, goes to the base
                // converter.
                o = base.ConvertTo(context, culture, value, destinationType);
            }

            return o;
        }
    }
}
