namespace Torderel.Framework.Interface
{
    /// <summary>
    ///     Exports a chart given by its XML description (the chart's ChartDescription) to a file.
    /// </summary>
    public interface ISupportChartExport
    {
        /// <summary>Gets the name of the export (shown in menus).</summary>
        string Name { get; }

        /// <summary>Gets the filter of the file dialog for the export's files.</summary>
        string FileDialogFilter { get; }

        /// <summary>Gets whether the export can run on this machine.</summary>
        /// <returns>True when it can.</returns>
        bool CanExport();

        /// <summary>Exports the chart.</summary>
        /// <param name="chartDescription">The chart's XML description.</param>
        /// <param name="fileName">The target file, or null to ask the user.</param>
        /// <param name="silentExport">True to export without asking.</param>
        /// <param name="macrocodeAllowed">Whether the target may hold macros.</param>
        /// <returns>True when exported, false when the user cancelled.</returns>
        bool Export(string chartDescription, string fileName, bool silentExport, bool macrocodeAllowed);
    }
}
