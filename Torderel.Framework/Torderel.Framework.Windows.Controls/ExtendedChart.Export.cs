using System.Windows.Forms;
using Torderel.Framework.Interface;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The chart's export: a registered exporter adds an export entry to the chart's context menu.
    /// </summary>
    public partial class ExtendedChart
    {
        private ISupportChartExport chartExporter;

        /// <summary>Registers the exporter the chart's context menu exports with.</summary>
        /// <param name="exporter">The exporter (an <see cref="ISupportChartExport"/>), or null to remove the export entry.</param>
        public void RegisterChartExporter(object exporter)
        {
            this.chartExporter = exporter as ISupportChartExport;
            if (this.chartExporter == null || !this.chartExporter.CanExport())
            {
                this.ContextMenuStrip = null;
                return;
            }

            var menu = new ContextMenuStrip();
            menu.Items.Add(this.chartExporter.Name ?? "Export", null, (sender, e) => this.chartExporter.Export(this.ChartDescription, null, false, false));
            this.ContextMenuStrip = menu;
        }
    }
}
