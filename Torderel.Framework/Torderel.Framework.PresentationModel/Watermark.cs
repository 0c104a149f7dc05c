using System.Drawing;

namespace Torderel.Framework.PresentationModel
{
    /// <summary>
    /// Draws one image over another, e.g. the lock sign over the image of an action the user may not run.
    /// </summary>
    public static class Watermark
    {
        /// <summary>
        /// Returns a copy of <paramref name="image"/> with <paramref name="watermark"/> drawn over it,
        /// stretched to the size of the image.
        /// </summary>
        /// <param name="image">The image underneath.</param>
        /// <param name="watermark">The image drawn over it.</param>
        /// <returns>The new image.</returns>
        public static Image CreateImageWithWatermark(Image image, Image watermark)
        {
            var result = new Bitmap(image.Width, image.Height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                if (watermark != null)
                {
                    graphics.DrawImage(watermark, 0, 0, image.Width, image.Height);
                }
            }

            return result;
        }
    }
}
