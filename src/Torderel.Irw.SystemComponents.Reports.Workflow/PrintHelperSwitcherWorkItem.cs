/*
 * Forwards report output commands (preview, print, the exports, passing to office programs, email,
 * closing the preview) to a PrintHelperWorkItem found inside whatever work item is assigned to the
 * PrintHelperWorkItem property. Every output command goes through DoJob with a JobTypes value.
 * OnActionStatusPrint answers status queries for all of these commands. Until a helper has been
 * found, commands do nothing and their statuses report inactive. Starting the run only writes a
 * trace, so the property can be assigned before or after the run starts.
 */
using System;
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Kernel;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.Reports.Workflow {
  [WorkItem("Torderel.Irw.SystemComponents.Reports.PrintHelperSwitcherWorkItem")]
  [ActionContext("WorkItem")]
  public class PrintHelperSwitcherWorkItem : WorkItemBase, IPrintHelperSwitcherWorkItem {
    [InjectionConstructor]
    public PrintHelperSwitcherWorkItem(){
    }

    protected override void Dispose(Boolean disposing) {
      base.Dispose(disposing);
    }

    /// <summary>
    /// The base start logic runs before the switcher's own step, which currently only writes a
    /// trace entry.
    /// </summary>
    protected override void OnRunStarted() {
      base.OnRunStarted();

      RunPrintHelperSwitcher();
    }

    /// <summary>
    /// The trace is written before base termination so it is logged while the work item is still
    /// intact.
    /// </summary>
    protected override void OnTerminated() {
      Helper.TraceInfo(ReportsOPCodes.Common, "PrintHelperSwitcherWorkItem: OnTerminated");
      base.OnTerminated();
    }

    private void RunPrintHelperSwitcher() {
      Helper.TraceInfo(ReportsOPCodes.Common, "PrintHelperSwitcherWorkItem: RunPrintHelperSwitcher");
    }

    #region IPrintHelperSwitcherWorkItem Member

    /// <summary>
    /// One status handler serves every output command id. The delegate decides each command's
    /// state, so the switcher keeps no per-command status of its own.
    /// </summary>
    [ActionStatus("File.Preview")]
    [ActionStatus("Torderel.Irw.Common.Report.PassToWord")]
    [ActionStatus("Torderel.Irw.Common.Report.PassToExcel")]
    [ActionStatus("Torderel.Irw.Common.Report.Email")]
    [ActionStatus("Torderel.Irw.Common.Report.ExportExcel")]
    [ActionStatus("Torderel.Irw.Common.Report.ExportTxt")]
    [ActionStatus("Torderel.Irw.Common.Report.ExportDokOrg")]
    [ActionStatus("Torderel.Irw.Common.Report.ExportBelegverwaltung")]
    [ActionStatus("Torderel.Irw.Common.Report.ReportPassToStarWriter")]
    [ActionStatus("Torderel.Irw.Common.Report.ExportPDFOnline")]
    [ActionStatus("Torderel.Irw.Common.Report.ExportAusgabekorb")]
    [ActionStatus("Torderel.Irw.Common.Report.ExportRTF")]
    [ActionStatus("Torderel.Irw.Common.Report.ExportPDF")]
    [ActionStatus("Torderel.Irw.Common.Report.PassToStarWriter")]
    [ActionStatus("File.Print")]
    public void OnActionStatusPrint(CommandStatusQueryResult result) {
      // When no helper is assigned, every listed command is marked inactive, so users cannot
      // trigger the silent no-op in DoJob.
      if (m_PrintHelperWorkItem != null) {
        m_PrintHelperWorkItem.OnActionStatusPrint(result);
      } else {
        ActionStatusDefault.SetInactive(result);
      }
    }

    [ActionTarget("File.Preview")]
    public void DoPreview() {
      DoJob(JobTypes.Preview);
    }

    [ActionTarget("File.Print")]
    public void DoPrint() {
      DoJob(JobTypes.Print);
    }

    [ActionTarget("Torderel.Irw.Common.Report.ExportPDF")]
    public void DoExportPDF() {
      DoJob(JobTypes.ExportPDF);
    }

    [ActionTarget("Torderel.Irw.Common.Report.ExportAusgabekorb")]
    public void DoExportAusgabekorb() {
      DoJob(JobTypes.Ausgabekorb);
    }

    [ActionTarget("Torderel.Irw.Common.Report.PassToWord")]
    public void DoPassToWord() {
      DoJob(JobTypes.PassToWord);
    }

    [ActionTarget("Torderel.Irw.Common.Report.PassToExcel")]
    public void DoPassToExcel() {
      DoJob(JobTypes.PassToExcel);
    }

    /// <summary>
    /// This command id maps to JobTypes.JobExportExcel, not to a value named ExportExcel.
    /// </summary>
    [ActionTarget("Torderel.Irw.Common.Report.ExportExcel")]
    public void DoExportExcel() {
      DoJob(JobTypes.JobExportExcel);
    }

    /// <summary>
    /// Both StarWriter command ids run the same job type.
    /// </summary>
    [ActionTarget("Torderel.Irw.Common.Report.ReportPassToStarWriter")]
    [ActionTarget("Torderel.Irw.Common.Report.PassToStarWriter")]
    public void DoPassToStarWriter() {
      DoJob(JobTypes.PassToStarWriter);
    }

    [ActionTarget("Torderel.Irw.Common.Report.ExportRTF")]
    public void DoExportRTF() {
      DoJob(JobTypes.ExportRTF);
    }

    [ActionTarget("Torderel.Irw.Common.Report.ExportTxt")]
    public void DoExportTxt() {
      DoJob(JobTypes.ExportTxt);
    }

    [ActionTarget("Torderel.Irw.Common.Report.ExportDokOrg")]
    public void DoExportDokOrg() {
      DoJob(JobTypes.ExportDokOrg);
    }

    [ActionTarget("Torderel.Irw.Common.Report.ExportBelegverwaltung")]
    public void DoExportBelegverwaltung() {
      DoJob(JobTypes.ExportBelegverwaltung);
    }

    [ActionTarget("Torderel.Irw.Common.Report.Email")]
    public void DoExportEmail() {
      DoJob(JobTypes.Email);
    }

    [ActionTarget("Torderel.Irw.Common.Report.ExportPDFOnline")]
    public void DoExportPDFOnline() {
      DoJob(JobTypes.ExportPDFOnline);
    }

    /// <summary>
    /// This command is not listed in OnActionStatusPrint, so its enabled state is decided
    /// elsewhere. Without a helper it does nothing.
    /// </summary>
    [ActionTarget("Torderel.Irw.SystemComponents.Reports.ShowLayoutUndDrucker")]
    public void ShowLayoutUndDruckerAction() {
      if (m_PrintHelperWorkItem != null) {
        m_PrintHelperWorkItem.ShowLayoutUndDruckerAction();
      }
    }

    /// <summary>
    /// This is the single forwarding point for every output action. With no helper, the call
    /// returns without feedback.
    /// </summary>
    public void DoJob(JobTypes jobtype) {
      if (m_PrintHelperWorkItem != null) {
        m_PrintHelperWorkItem.DoJob(jobtype);
      }
    }

    [ActionTarget("Torderel.Irw.Common.Report.ClosePreview")]
    public void OnClosePreview() {
      if (m_PrintHelperWorkItem != null) {
        m_PrintHelperWorkItem.OnClosePreview();
      }
    }

    #endregion

    private PrintHelperWorkItem m_PrintHelperWorkItem = null;
    /// <summary>
    /// The getter returns the helper that was found, not the work item that was assigned, so
    /// reading the property after setting a parent yields a descendant or null.
    /// </summary>
    public WorkItem PrintHelperWorkItem {
      get { return m_PrintHelperWorkItem; }
      set {
        // Assigning null detaches the helper, and this path skips the search, which would fail on
        // a null parent.
        if (value == null) {
          m_PrintHelperWorkItem = null;
          return;
        }

        // The result is null if no PrintHelperWorkItem exists anywhere under the value, and
        // commands then stay inactive.
        m_PrintHelperWorkItem = FindPrintHelper(value);
        // The switcher's workspace key overrides the helper's key only when it is non-empty, so an
        // empty key leaves the helper's own default unchanged.
        if (m_PrintHelperWorkItem != null && !string.IsNullOrEmpty(DefaultWorkspaceKey))
          m_PrintHelperWorkItem.DefaultWorkspaceKey = DefaultWorkspaceKey;
      }
    }

    private void RemoveActions(WorkItem top) {
      if (top != null) {
        var actionContextLevel = ActionManager.GetActionContextLevel("WorkItem");
        if (actionContextLevel != null) {
          foreach (var context in actionContextLevel.ActionContexts) {
            foreach (var status in context.ActionStatuses) {
              if (this.Equals(status.Target))
                context.RemoveActionStatus(status);
            }
            foreach (var target in context.ActionTargets) {
              if (this.Equals(target.BoundTarget))
                context.RemoveActionTarget(target);
            }
          }
        }

        RemoveActions(PrintWorkItem.FindActivePrintworkItem(top));

        OnUpdateActionTargetAndActionStatusRoutes();
      }
    }

    /// <summary>
    /// The parent itself is returned if it is a helper. Otherwise the search first scans direct
    /// children, then recurses into each child in enumeration order and returns the first match.
    /// For example, if child A has a helper grandchild and child B is itself a helper, B is
    /// returned, because direct children are checked before any recursion.
    /// </summary>
    private static PrintHelperWorkItem FindPrintHelper(WorkItem parent) {
      if (parent is PrintHelperWorkItem) return (PrintHelperWorkItem)parent;

      foreach (KeyValuePair<String, WorkItem> keyValuePair in parent.WorkItems) {
        if (keyValuePair.Value is PrintHelperWorkItem) return (PrintHelperWorkItem)keyValuePair.Value;
      }

      foreach (KeyValuePair<String, WorkItem> keyValuePair in parent.WorkItems) {
        PrintHelperWorkItem pw = FindPrintHelper(keyValuePair.Value);
        if (pw != null)
          return pw;
      }

      return null;
    }
  }
}
