/*
 * Copies the explicitly set parts of an Infragistics appearance onto an XML element as attributes,
 * so an attribute appears only for a value that differs from its default or unset state. Colors
 * and both text alignments are checked first; font bold, italic, underline, strikeout, name and
 * size follow only when font data exists. The private helper turns the three-state font flags into
 * "True" or "False".
 */
using System.Globalization;

using System.Xml;
using System.Drawing;

using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.SystemComponents.Goal.Business.GridExport
{
    internal static class AppearanceHelper
    {
        #region internal static methods

        /// <summary>
        /// SetAttribute replaces an attribute of the same name, and nothing is removed, so a value
        /// left at default keeps whatever the element already carried.
        /// </summary>
        internal static void WriteAppearance(XmlElement element, Infragistics.Win.AppearanceBase appearance)
        {
            Color foreColor = appearance.ForeColor;
            if (!foreColor.IsEmpty)
            {
                // ColorTranslator.ToHtml gives the name for a named color and #RRGGBB otherwise,
                // so Color.FromArgb(255, 128, 0) becomes "#FF8000" and alpha is not written.
                element.SetAttribute("foreColor", ColorTranslator.ToHtml(appearance.ForeColor));
            }

            Color backColor = appearance.BackColor;
            if (!backColor.IsEmpty)
            {
                element.SetAttribute("backColor", ColorTranslator.ToHtml(appearance.BackColor));
            }

            if (appearance.TextHAlign != Infragistics.Win.HAlign.Default)
            {
                // The enum name is written as it stands, so HAlign.Center becomes "Center".
                element.SetAttribute("horizontalAlign", appearance.TextHAlign.ToString());
            }

            if (appearance.TextVAlign != Infragistics.Win.VAlign.Default)
            {
                element.SetAttribute("verticalAlign", appearance.TextVAlign.ToString());
            }

            // Without font data, no font attribute is written, even though the colors and
            // alignments above may have been.
            if (appearance.HasFontData)
            {
                if (appearance.FontData.Bold != Infragistics.Win.DefaultableBoolean.Default)
                {
                    element.SetAttribute("fontBold", GetDefaultableBooleanAsString(appearance.FontData.Bold));
                }
                if (appearance.FontData.Italic != Infragistics.Win.DefaultableBoolean.Default)
                {
                    element.SetAttribute("fontItalic", GetDefaultableBooleanAsString(appearance.FontData.Italic));
                }
                if (appearance.FontData.Underline != Infragistics.Win.DefaultableBoolean.Default)
                {
                    element.SetAttribute("fontUnderline", GetDefaultableBooleanAsString(appearance.FontData.Underline));
                }
                if (appearance.FontData.Strikeout != Infragistics.Win.DefaultableBoolean.Default)
                {
                    element.SetAttribute("fontStrikeout", GetDefaultableBooleanAsString(appearance.FontData.Strikeout));
                }

                if (appearance.FontData.Name != null)
                {
                    element.SetAttribute("fontName", appearance.FontData.Name);
                }

                // A size of 0 counts as unset; any other size is written in the invariant culture,
                // so 8.25 stays "8.25" even under a comma-decimal culture.
                if (appearance.FontData.SizeInPoints != 0)
                {
                    element.SetAttribute("fontSize", appearance.FontData.SizeInPoints.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        #endregion

        #region private static methods

        /// <summary>
        /// Only True maps to "True" and everything else to "False"; WriteAppearance never passes
        /// Default because it filters that value out first.
        /// </summary>
        private static string GetDefaultableBooleanAsString(Infragistics.Win.DefaultableBoolean value)
        {
            return (value == Infragistics.Win.DefaultableBoolean.True).ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
