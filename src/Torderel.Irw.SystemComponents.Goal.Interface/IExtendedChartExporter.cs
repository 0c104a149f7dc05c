/*
 * Exports either an ExtendedChart or a text description to a file, returning a bool; CanExport
 * reports availability.
 */
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.Goal.Interface
{
    public interface IExtendedChartExporter
    {
        bool Export(ExtendedChart extendedChart, string fileName, bool silentExport, string caption);
        bool Export(string description, string fileName, bool silentExport, string caption);
        bool CanExport();
    }
}
