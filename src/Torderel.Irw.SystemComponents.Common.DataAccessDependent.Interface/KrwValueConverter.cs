#region

using System;
using System.ComponentModel;
using System.Globalization;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	///   A type converter that supports both, own format strings in datasets und nulltext like behaviour.
	/// </summary>
	public class KrwValueConverter : TypeConverterBase
	{
		#region Fields

		/// <summary>
		///   A local variable with a factor that will be applied to some datatypes like int, double and decimal.
		/// </summary>
		private object faktor;

		/// <summary>
		///   The use formatstring.
		/// </summary>
		private string formatString;

		/// <summary>
		///   The use null text.
		/// </summary>
		private string nullText;

		/// <summary>
		///   The use null value.
		/// </summary>
		private object nullValue;

		/// <summary>
		///   The use RAW format string.
		/// </summary>
		private string rawFormatString;

		/// <summary>
		///   The culture that is used for the format string
		/// </summary>
		private CultureInfo ownCulture = CultureInfo.CurrentCulture;

		#endregion

		#region Constructor / Destructor

		/// <summary>
		///   Initializes a new instance of the <see cref="KrwValueConverter" /> class.
		/// </summary>
		/// <param name="formatString"> The format string. </param>
		public KrwValueConverter(string formatString)
		{
			// Only the format string is set; the factor stays null, so no scaling takes place.
			this.formatString = formatString;
		}
		#endregion

		#region Methods


		/// <summary>
		///   Initializes a new instance of the <see cref="KrwValueConverter" /> class.
		/// </summary>
		/// <param name="faktor"> The faktor. </param>
		public KrwValueConverter(object faktor)
		{
			// Only the factor is set; without a format string the scaled value is returned as a
			// number, not text.
			this.faktor = faktor;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="KrwValueConverter" /> class.
		/// </summary>
		/// <param name="formatString"> The format string. </param>
		/// <param name="rawFormatString"> The raw format string. </param>
		/// <param name="faktor"> The faktor. </param>
		public KrwValueConverter(string formatString, string rawFormatString, object faktor)
		{
			// When rawFormatString is set it takes precedence over formatString at conversion
			// time.
			this.formatString = formatString;
			this.rawFormatString = rawFormatString;
			this.faktor = faktor;
		}
		#endregion

		#region Properties

		/// <summary>
		///   Gets or sets the null text.
		/// </summary>
		/// <value> The null text. </value>
		public string NullText
		{
			get { return this.nullText; }
			set { this.nullText = value; }
		}

		/// <summary>
		///   Gets or sets the null value.
		/// </summary>
		/// <value> The null value. </value>
		public object NullValue
		{
			get { return this.nullValue; }
			set { this.nullValue = value; }
		}



		/// <summary>
		///   Gets or sets the format string.
		/// </summary>
		/// <value> The format string. </value>
		public string FormatString
		{
			get { return this.formatString; }
			set { this.formatString = value; }
		}

		/// <summary>
		///   Gets or sets the raw format string.
		/// </summary>
		/// <value> The raw format string. </value>
		public string RawFormatString
		{
			get { return this.rawFormatString; }
			set { this.rawFormatString = value; }
		}

		/// <summary>
		///   Gets or sets the faktor.
		/// </summary>
		/// <value> The faktor. </value>
		public object Faktor
		{
			get { return this.faktor; }
			set { this.faktor = value; }
		}

		/// <summary>
		/// Gets or Sets the culture that is used in the format string.
		/// </summary>
		public CultureInfo Culture
		{
			get { return this.ownCulture; }
			set { this.ownCulture = value; }
		}
		#endregion

		#region Helper

		/// <summary>
		/// Gets a value indicating whether the type is a numeric type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">Is thrown, when the parameter is <see langword="null"/></exception>
		public static bool IsNumericType(Type type)
		{
			// Throws for a null type before the checks below.
			Guard.ArgumentNotNull(type, "type");

			// Every primitive except bool and char counts as numeric, plus decimal; for example
			// int, double, byte and IntPtr pass, string does not.
			return (type.IsPrimitive || type == typeof (decimal))
			       && type != typeof (bool) && type != typeof (char);
		}
		#endregion

		#region Overrides of TypeConverterBase

		/// <summary>
		///   Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">
		///   An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that
		///   provides a format context.
		/// </param>
		/// <param name="destinationType">A <see cref="T:System.Type" /> that represents the type you wish to convert to.</param>
		/// <returns>
		///   true if this converter can perform the conversion; otherwise, false.
		/// </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Every destination type is accepted; the conversion itself decides what it returns.
			return true;
		}


		/// <summary>
		///   Converts the given object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">
		///   An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format
		///   context.
		/// </param>
		/// <param name="culture">
		///   A <see cref="T:System.Globalization.CultureInfo" />. If null is passed, the current culture is
		///   assumed.
		/// </param>
		/// <param name="value">The <see cref="T:System.Object" /> to convert.</param>
		/// <param name="destinationType">The <see cref="T:System.Type" /> to convert the <paramref name="value" /> parameter to.</param>
		/// <returns>
		///   An <see cref="T:System.Object" /> that represents the converted value.
		/// </returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
		                                 Type destinationType)
		{
			try
			{
				if (value != null && !Equals(value, this.nullValue))
				{
					// Numeric values are compared by their formatted text, so values that print
					// the same are shown as null text; with format "#0", 0.4 and 0 both give "0".
					if (this.nullValue != null && IsNumericType(this.nullValue.GetType()) && IsNumericType(value.GetType()))
					{
						// The format the value is shown in is used: the raw format string when one is
						// set, else the format string. When neither is set, "#0" is used, which rounds
						// to a whole number.
						string format = string.IsNullOrEmpty(this.rawFormatString) ? "{0:" + (this.FormatString ?? "#0") + "}" : this.rawFormatString;
						string v1 = string.Format(CultureInfo.InvariantCulture, format, value);
						string v2 = string.Format(CultureInfo.InvariantCulture, format, nullValue);

						if (v1 == v2)
						{
							return this.nullText;
						}
					}
					// Scaling applies only to double, int and decimal; other types pass through
					// unscaled. A value of 12 with factor 0.5 becomes 6.0 as a double.
					if (this.faktor != null)
					{
						if (value is double || value is int || value is decimal)
						{
							// Both factor and value are converted through double, so decimal input
							// loses decimal precision and the result is always a double.
							double faktor = (double) Convert.ChangeType(this.faktor, typeof (double), CultureInfo.InvariantCulture);
							double original = (double) Convert.ChangeType(value, typeof (double), CultureInfo.InvariantCulture);

							value = original*faktor;
						}
					}

					if (
						!string.IsNullOrEmpty(this.formatString)
						&& string.IsNullOrEmpty(this.rawFormatString))
					{
						// The plain format string is wrapped once into a composite format and
						// stored, so later changes to FormatString no longer apply while this raw
						// string is kept.
						this.rawFormatString = "{0:" + this.formatString + "}";
					}

					if (!string.IsNullOrEmpty(this.rawFormatString))
					{
						// Formatting uses the converter's own culture, not the culture passed to
						// ConvertTo.
						value = string.Format(this.Culture, this.rawFormatString, value);
					}
				}
				else
				{
					// Null values, and values that are equal to the null value, are
					// shown as the null text.
					return this.nullText;
				}
			}
			catch
			{
			}

			// After any exception the value is returned as far as it was converted, possibly
			// already scaled but not yet formatted.
			return value;
		}
		#endregion
	}
}
