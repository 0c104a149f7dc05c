// Stands in for Aspose.Words.Fonts (the Aspose document library's font settings): the font used where a document
// names none or names one that is missing.
namespace Aspose.Words.Fonts
{
    /// <summary>Font settings.</summary>
    public class FontSettings
    {
        private static string defaultFontName = "Times New Roman";

        /// <summary>The font used where none is given.</summary>
        public static string DefaultFontName
        {
            get { return defaultFontName; }
            set { defaultFontName = value; }
        }
    }
}
