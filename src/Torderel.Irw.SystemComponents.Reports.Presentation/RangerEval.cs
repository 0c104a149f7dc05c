/*
 * Parses range texts: GetMinMax reads a numeric min..max pair, and GetRange turns a quoted value
 * list into myDESingleValue entries through RangeRegEx.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    class RangerEval
    {
        /// <summary>
        /// For "3..10" this sets min to 3 and max to 10 and returns true; a number too big for
        /// Int32 returns false after TryParse has reset that ref value to 0.
        /// </summary>
        internal static bool GetMinMax(string s, ref int min, ref int max)
        {
            Match m = sregex.Match(s);
            if (m.Success)
            {
                string val = m.Groups["valuevon"].Value;
                if (!Int32.TryParse(val, out min)) return false;
                val = m.Groups["valuebis"].Value;
                if (!Int32.TryParse(val, out max)) return false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// CreateArray always returns a List, so the cast holds, and the result is true only when
        /// at least one pair matched.
        /// </summary>
        internal static bool GetRange(string s, ref List<myDESingleValue> liste)
        {
            liste = (List<myDESingleValue>)RangeRegEx.CreateArray(s);
            return (liste != null && liste.Count > 0);
        }
        /// <summary>
        /// IgnorePatternWhitespace drops the appended line break from the pattern, leaving only the
        /// anchored digits..digits form.
        /// </summary>
        private static Regex sregex = new Regex("" +
            @"^(?<valuevon>\d+?)\.\.(?<valuebis>\d+?)$" + "\r\n",
                                RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

    }
}
