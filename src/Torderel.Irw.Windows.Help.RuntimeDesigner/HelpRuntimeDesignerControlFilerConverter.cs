/*
 * Maps a string to the HelpRuntimeDesignerControlFilter member whose name matches exactly and
 * case-sensitively, falling back to Standard when none matches, including for null or empty input.
 */
using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal static class HelpRuntimeDesignerControlFilerConverter
    {
        /// <summary>
        /// Converts the string to enum.
        /// </summary>
        /// <param name="controlFilterAsString">The control filter as string.</param>
        public static HelpRuntimeDesignerControlFilter ConvertToEnum(string controlFilterAsString)
        {
            foreach (var value in Enum.GetValues(typeof(HelpRuntimeDesignerControlFilter)))
            {
                // Member names are compared by string equality, so a numeric string such as "1"
                // never matches.
                if (value.ToString() == controlFilterAsString)
                {
                    return (HelpRuntimeDesignerControlFilter)value;
                }
            }
            return HelpRuntimeDesignerControlFilter.Standard;
        }
    }
}
