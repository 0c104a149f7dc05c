/*
 * Splits a range text into value/display pairs with a regular expression and turns each match into
 * a myDESingleValue; RangerEval.GetRange consumes the result.
 */
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    class RangeRegEx
    {
        /// <summary>
        /// Returns an empty list for null or empty input and never returns null.
        /// </summary>
        internal static IList CreateArray(string range)
        {
            List<myDESingleValue> liste = new List<myDESingleValue>();
            if (!string.IsNullOrEmpty(range))
            {
                MatchCollection mc = sregex.Matches(range);
                foreach (Match m in mc)
                {
                    string sValue = m.Groups["value"].Value;
                    string dValue = m.Groups["display"].Value;
                    liste.Add(new myDESingleValue(sValue, dValue));
                }
            }
            return liste;
        }
        /// <summary>
        /// Each match is either value='display' at the start or after a comma or semicolon, or a
        /// quoted display on its own; "1='Yes', 2='No'" gives (1, Yes) and (2, No), while "'A';'B'"
        /// leaves value empty.
        /// </summary>
        private static Regex sregex = new Regex(@"(?:(^|(?:\s*[;,]\s*))(?:(?<value>\d+?)\s*=\s*['""](?<display>.+?)['""])|(?:[""'](?<display>.+?)[""']))",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
    }
}
