/*
 * Embedded bitmap resource names, one per trace level, matching TraceLevelConstants entry for
 * entry.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal static class TraceLevelBitmapConstants
    {
        /// <summary>
        /// Each name is the namespace plus the Bitmaps folder plus the file name, and it must match
        /// the embedded resource name exactly, including case.
        /// </summary>
        public const string Critical = "Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Critical.bmp";
        public const string Error = "Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Error.bmp";
        public const string Information = "Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Information.bmp";
        public const string Unknown = "Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Unknown.bmp";
        public const string Verbose = "Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Verbose.bmp";
        public const string Warning = "Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Warning.bmp";
    }
}
