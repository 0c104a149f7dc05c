namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    using Torderel.Framework.Interop.WinApi.Graphics;
    using Torderel.Irw.SystemComponents.IrwDruck.Interface;
    using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
    using System.Drawing;
    using System.Globalization;
    using Image = System.Drawing.Image;

    /// <summary>
    /// Helper-Methoden für die Druckkomponente
    /// </summary>
    public static class ReportHelper
    {
        //  Factors for UnitConverter
        public const float Inch2MM = 25.4f;
        /// <summary>
        /// Computed as a constant; 1/25.4 is about 0.03937.
        /// </summary>
        public const float MMToInch = (1.0f / 25.4f);

        /// <summary>
        /// Truncated toward zero: 10 mm at 96 DPI gives 37.79, so the result is 37.
        /// </summary>
        public static int ToPixels(double mm, double dpi)
        {
            return (int)(mm * dpi * MMToInch);
        }

        /// <summary>
        /// 96 pixels at 96 DPI gives 25.4 mm; a dpi of 0 gives infinity, not an exception.
        /// </summary>
        public static float ToMillimeters(this int pixels, double dpi)
        {
            return (float)(pixels * (double)Inch2MM / dpi);
        }
        public static float ToMillimeters(float pixels, double dpi)
        {
            return (float)(pixels * (double)Inch2MM / dpi);
        }

        /// <summary>
        /// Value is in whole inches; 1.5 in at 96 DPI gives 144.
        /// </summary>
        public static int InchToPixels(float value, float dpi)
        {
            return (int)(value * dpi);
        }

        /// <summary>
        /// Gets a string holding the requestes amount of hundreths. The return string is expected to be the
        /// rdl standards compliant value in [In] e.g. in a typical rdl content: &lt;Left&gt;0in&lt;/Left&gt;
        /// </summary>
        /// <example>
        /// Usage:
        ///            // Lets say we have to pixels that are 20 apart in horizontal direction.
        ///            int p_iLeft1 = 20;
        ///            int p_iLeft2 = 40;
        ///            // they should be 2mm apart in reality. We need to determine a Left distance
        ///            int p_DeltaMM = 200;
        ///            // fist we get the "200/100mm" delta into pixels
        ///            string deltaMMinPixels = ReportConvert.ToPixels(200d / 100d, dpi).ToString() + "px";
        ///            // and then compute the position in in using a hundredth value.
        ///            string computedPosition = ((p_iLeft1 + 20) / 100d).ToString(CultureInfo.InvariantCulture) + "in";
        /// </example>
        /// <param name="hundrethsOfInch">Hundreths of inch</param>
        /// <returns>A string containing the amount of &lt;defined inch&gt; transferred to inches</returns>
        public static string ToInches(this int hundrethsOfInch)
        {
            // Invariant culture keeps the dot as decimal separator; 150 gives "1.5in".
            return ((double)(hundrethsOfInch / 100d)).ToString(CultureInfo.InvariantCulture) + "in";
        }

        /// <summary>
        /// Computes the DPI per input. Errors when 0 is input.
        /// </summary>
        /// <param name="sizeinpixel">size in pixel</param>
        /// <param name="sizeinmm">size in mm</param>
        /// <returns>the DPI you requeststed</returns>
        public static float ToDPI(float sizeinpixel, float sizeinmm)
        {
            // 378 px over 100 mm gives about 96 DPI; a size of 0 gives infinity instead of an
            // exception.
            return sizeinpixel / (sizeinmm * ReportHelper.MMToInch);
        }

        /// <summary>
        /// This method will resize an image nearly like the clipper does before rending it
        /// </summary>
        /// <param name="oldImage">the image to process</param>
        /// <returns>the resized image</returns>
        public static Image CorrectSizeLikeRDLEngine(this Image oldImage)
        {
            // copy http://rdl.codeplex.com/SourceControl/latest#RdlEngine/Render/ImageConsolidate.cs
            if (oldImage != null)
            {
                // per definitionem we are not fullfilling the rdl engines request if we do not have 96 dpi
                // and this deviation affects rendering the preview or the printed rdl by 20-60 px!
                if (oldImage.HorizontalResolution != 96 || oldImage.VerticalResolution != 96)
                {
                    // if this image is not a metafile than recreate it as such
                    if (!(oldImage is System.Drawing.Imaging.Metafile))
                    {
                        // The new Bitmap takes the screen resolution, which normally is 96 DPI;
                        // metafiles are returned unchanged.
                        return new Bitmap(oldImage, oldImage.Width, oldImage.Height);
                    }
                }
            }

            return oldImage;
        }
    }
}
