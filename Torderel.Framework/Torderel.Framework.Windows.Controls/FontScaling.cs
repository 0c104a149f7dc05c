using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The scaling of the views to the system's font: the framework's default font is the system's dialog font,
    ///     and sizes laid out for the WinForms default font grow by the ratio of the two font heights.
    /// </summary>
    public static class FontScaling
    {
        /// <summary>Gets the framework's default font: the system's dialog font.</summary>
        public static Font DefaultFont
        {
            get { return SystemFonts.MessageBoxFont ?? Control.DefaultFont; }
        }

        /// <summary>Gets the ratio of the default font's height to the WinForms default font's height.</summary>
        public static double FactorFontHeight
        {
            get { return (double)DefaultFont.Height / Control.DefaultFont.Height; }
        }

        /// <summary>Gets whether the default font differs in height from the WinForms default font.</summary>
        public static bool ScalingNeeded
        {
            get { return Math.Abs(FactorFontHeight - 1) > 0.01; }
        }
    }
}
