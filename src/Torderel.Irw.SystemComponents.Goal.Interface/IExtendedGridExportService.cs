/*
 * Factory contract whose CreateExporter returns an IExtendedGridExporter.
 */
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.Goal.Interface
{
    public interface IExtendedGridExportService
    {        
        IExtendedGridExporter CreateExporter();
    }
}
