using Torderel.Framework.ActionModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.GlobalShares;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace PrintHost
{
    /// <summary>
    /// The print process of the product line: the reports start a print job in a process of its own (JobTypes.ExecuteZusatz,
    /// PrintWorkItem) as "IRW.exe -ap:PrintProcess -a:Torderel.Irw.Common.Report.PrintProcess -file:JOBFILE" in the
    /// program folder. The print host's output holds IRW.exe, a copy of itself; its profile PrintProcess starts this work
    /// item, whose action PrintProcess (the command line's -a:) runs the reports' print job work item (PrintJobWorkItem)
    /// on the job file.
    /// </summary>
    [WorkItem("PrintHost.DruckProzessWorkItem")]
    public class DruckProzessWorkItem : WorkItemBase
    {
        [ServiceDependency]
        public IWorkItemManager WorkItemManager { get; set; }

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // The print job switches the main context to the job's: the access manager of the data-access-dependent
            // components permits the switch.
            this.Services.Get<IPlugInManager>().LoadPlugIn("Torderel.IrwBasis.SystemComponents.Common");
            // The print process runs the job itself: a job of its own process is not handed on once more.
            ((ReportServer)this.Services.Get<IReportServer>()).SetConfigValue("IgnoreExecute_Job", "true");
            this.Services.Get<IActionManager>().UpdateActionTargetRoutes(this);
        }

        /// <summary>The action of the command line: the print job work item on the job file the command line names.</summary>
        [ActionTarget(ActionConstants.PrintProcess)]
        public void PrintProcess()
        {
            var printJob = (WorkItemBase)this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintJobWorkItem");
            printJob.ActionKey = ActionConstants.PrintProcess;
            printJob.Run();
        }
    }
}
