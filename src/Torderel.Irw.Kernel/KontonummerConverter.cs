using System;
using System.Globalization;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Converts account numbers between their business form (as many digits as the client's
    /// account length, <see cref="IContext.LaengeSachKtoNr"/>) and their technical form, stored
    /// with the maximum length of <see cref="MaxLaenge"/> digits (the business number padded with
    /// zeros on the right: with length 6 the account 123 is stored as 12300).
    /// </summary>
    public static class KontonummerConverter
    {
        /// <summary>The number of digits of a technical (stored) account number.</summary>
        public const short MaxLaenge = 8;

        /// <summary>The technical (stored) number of a business account number.</summary>
        /// <param name="fachlich">The account number as the user knows it.</param>
        /// <param name="laenge">The client's account length.</param>
        public static int ConvertFromFachlichToTechnical(int fachlich, short laenge)
        {
            return fachlich * Factor(laenge);
        }

        /// <summary>The business number of a technical (stored) account number.</summary>
        /// <param name="technical">The stored account number.</param>
        /// <param name="laenge">The client's account length.</param>
        public static int ConvertFromMax(int technical, short laenge)
        {
            return technical / Factor(laenge);
        }

        /// <summary>
        /// The number text of an account number typed in the user interface: the spaces that group
        /// its digits are dropped (null and empty values stay as they are).
        /// </summary>
        public static object GetValueFromUI(object value)
        {
            string text = value as string;
            return text == null ? value : text.Replace(" ", string.Empty).Trim();
        }

        /// <summary>The display format of account numbers of the length: all digits, zeros kept.</summary>
        public static string GetFormatString(short laenge)
        {
            return new string('0', Math.Max((short)1, laenge));
        }

        /// <summary>The display format of the account numbers of the context's client.</summary>
        public static string GetFormatString(IContext context)
        {
            return GetFormatString(context, false);
        }

        /// <summary>
        /// The display format of the account numbers of the context's client; with
        /// <paramref name="optionalePlatzierung"/> digits in front of the account (up to the
        /// technical length) are shown when present.
        /// </summary>
        public static string GetFormatString(IContext context, bool optionalePlatzierung)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            string format = GetFormatString(context.LaengeSachKtoNr);
            return optionalePlatzierung && format.Length < MaxLaenge
                ? new string('#', MaxLaenge - format.Length) + format
                : format;
        }

        private static int Factor(short laenge)
        {
            if (laenge <= 0 || laenge > MaxLaenge)
            {
                throw new ArgumentOutOfRangeException("laenge", laenge, string.Format(CultureInfo.InvariantCulture, "An account length lies between 1 and {0}.", MaxLaenge));
            }

            int factor = 1;
            for (int i = laenge; i < MaxLaenge; i++)
            {
                factor *= 10;
            }

            return factor;
        }
    }
}
