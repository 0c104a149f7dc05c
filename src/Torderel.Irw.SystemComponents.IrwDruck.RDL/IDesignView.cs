/*
 * Exposes the selected report elements as an array and the current model report, both read-write.
 */
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    public interface IDesignView
    {
        ReportBase[] SelectedReportElements
        {
            get;
            set;
        }

        /// <summary>currently selected report</summary>
        Model.Report Report
        {
            get;
            set;
        }
    }
}
