/*
 * Factory contract whose CreateExporter returns an IExtendedChartExporter.
 */
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.Goal.Interface
{
    public interface IExtendedChartExportService
    {        
        IExtendedChartExporter CreateExporter();
    }
}
