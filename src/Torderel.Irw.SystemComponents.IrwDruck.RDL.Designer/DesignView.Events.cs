using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    public partial class DesignView
    {
        /// <summary>Handlers of <see cref="SelectedReportElementsChanged"/>.</summary>
        private EventHandler m_SelectedReportElementsChanged;

        /// <summary>Handlers of <see cref="ReportChanged"/>, raised on the next idle after a change.</summary>
        private EventHandler m_ReportChanged;
    }
}
