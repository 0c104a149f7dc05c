/*
 * Display names for the trace levels; each string equals a TraceLevels member name, so the enum's
 * ToString gives identical text.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal static class TraceLevelConstants
    {
        public const string Critical = "Critical";
        public const string Error = "Error";
        public const string Information = "Information";
        public const string Unknown = "Unknown";
        public const string Verbose = "Verbose";
        public const string Warning = "Warning";
    }
}
