using System.Text;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Converts cost-centre numbers (Kostenstellennummern, data elements 1277 and 10015) typed in
    /// the user interface into the form the database keeps: at most <see cref="MaxLaenge"/>
    /// characters (seven places and a check digit), otherwise as typed, since the filter's value
    /// converter of these data elements passes the stored value on unchanged.
    /// </summary>
    public static class KostenstelleConverter
    {
        /// <summary>The number of characters of a stored cost-centre number.</summary>
        public const int MaxLaenge = 8;

        /// <summary>
        /// The cost-centre number without the characters it cannot hold: like the spaces that group
        /// the digits of an account number, white space and control characters are dropped (null
        /// stays null).
        /// </summary>
        /// <param name="kst">The text typed.</param>
        public static string IgnoreInvalidKstCharacters(string kst)
        {
            if (kst == null)
            {
                return null;
            }

            var result = new StringBuilder(kst.Length);
            foreach (char c in kst)
            {
                if (!char.IsWhiteSpace(c) && !char.IsControl(c))
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// The cost-centre number cut to the <see cref="MaxLaenge"/> characters the database keeps,
        /// without surrounding white space (null stays null).
        /// </summary>
        /// <param name="kst">The cost-centre number.</param>
        public static string TrimKstToDbFormat(string kst)
        {
            if (kst == null)
            {
                return null;
            }

            string trimmed = kst.Trim();
            return trimmed.Length > MaxLaenge ? trimmed.Substring(0, MaxLaenge) : trimmed;
        }
    }
}
