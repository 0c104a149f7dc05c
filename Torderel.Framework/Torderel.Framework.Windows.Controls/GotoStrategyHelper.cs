using System.Text;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Helps the grid's goto and simple searches compare texts independently of the German special letters.
    /// </summary>
    public static class GotoStrategyHelper
    {
        /// <summary>
        ///     Replaces the special letters of an upper-case text by their two-letter spellings: Ä by AE, Ö by OE,
        ///     Ü by UE and ß by SS.
        /// </summary>
        /// <param name="upperCaseText">The text in upper case.</param>
        /// <returns>The text with the letters replaced; null stays null.</returns>
        public static string SubstituteUppercaseCharacters(string upperCaseText)
        {
            if (string.IsNullOrEmpty(upperCaseText))
            {
                return upperCaseText;
            }

            var result = new StringBuilder(upperCaseText.Length + 4);
            foreach (char c in upperCaseText)
            {
                switch (c)
                {
                    case 'Ä':
                        result.Append("AE");
                        break;
                    case 'Ö':
                        result.Append("OE");
                        break;
                    case 'Ü':
                        result.Append("UE");
                        break;
                    case 'ß':
                    case 'ẞ':
                        result.Append("SS");
                        break;
                    default:
                        result.Append(c);
                        break;
                }
            }

            return result.ToString();
        }
    }
}
