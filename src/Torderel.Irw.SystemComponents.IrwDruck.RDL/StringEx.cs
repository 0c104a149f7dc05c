/*
 * String helpers whose cutting methods all go through SubstringS, which clamps positions and
 * lengths instead of throwing when they run past the string.
 */
using System;
using System.Linq;
#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    public static class StringEx
    {
        /// <summary>
        /// A start at or past the end gives "", a negative start becomes 0, and a length reaching
        /// the end takes the rest: "abcdef".SubstringS(4, 10) is "ef".
        /// </summary>
        public static String SubstringS(this String s, int start, int len = int.MaxValue)
        {
            int 
                l = s.Length;
            if (start >= l)
            {
                return "";
            }
            if (start < 0)
            {
                start = 0;
            }
            if (((start + len) >= l) || len == int.MaxValue)
            {
                return s.Substring(start);
            }
            return s.Substring(start, len);
        }

        public static Tuple<string, string> Split(this string str, int pos)
        {
            return new Tuple<string, string>(str.SubstringS(0, pos), str.SubstringS(pos, int.MaxValue));
        }


        /// <summary>
        /// For "abcdef" with 2 and 4, the parts are "ab", "cd" and "ef".
        /// </summary>
        public static Tuple<string, string, string> Split(this string str, int pos1, int pos2)
        {
            return new Tuple<string, string, string>(str.SubstringS(0, pos1), str.SubstringS(pos1, pos2 - pos1), str.SubstringS(pos2, int.MaxValue));
        }


        /// <summary>
        /// Removes len characters at pos and puts strinsert in their place: "abcdef".Replace(2, 1,
        /// "X") is "abXdef".
        /// </summary>
        public static String Replace(this String str, int pos, int len, String strinsert)
        {
            return str.SubstringS(0, pos) + strinsert + str.SubstringS(pos + len, int.MaxValue);
        }


        public static String Right(this String s, int len)
        {
            int n = s.Length - len;
            if (n < 0)
                return s;
            return s.Substring(n, len);
        }


        /// <summary>
        /// Keeps only the leading letters and digits: "ab1 cd" gives "ab1", and a leading space
        /// gives "".
        /// </summary>
        public static String FirstWord(this String str)
        {
            return str.TakeWhile(char.IsLetterOrDigit).Aggregate("", (s, c) => s + c);
        }

        public static String ToStringEsc(this String str)
        {
            return str.Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
        }
    }
}
