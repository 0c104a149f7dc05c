using System;
using System.Globalization;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Converts the useful life (Nutzungsdauer, data element 1602) between the text of the user
    /// interface and the whole number the data keeps. The sources name no other display form, so
    /// the number is shown and typed as it is kept.
    /// </summary>
    public static class NutzungsdauerConverter
    {
        /// <summary>
        /// The useful life typed in the user interface as the number the data keeps.
        /// </summary>
        /// <param name="value">The text typed.</param>
        /// <returns>The useful life (an <see cref="int"/>).</returns>
        /// <exception cref="FormatException">The text is not a whole number of zero or more; the filter's validation takes this as the error.</exception>
        public static object ConvertTo(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            int result = int.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture);
            if (result < 0)
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "A useful life is not negative: {0}.", value));
            }

            return result;
        }

        /// <summary>The text the user interface shows for the useful life.</summary>
        /// <param name="value">The useful life as the data keeps it.</param>
        public static string ConvertFrom(int value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }
    }
}
