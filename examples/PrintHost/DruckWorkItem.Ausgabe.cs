using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.GlobalShares;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Presentation;

namespace PrintHost
{
    /// <summary>
    /// The print host's jobs on the reports' output windows and managers: each opens the part by the
    /// work item key, job type or action the reports name, as a program of the product line does.
    /// </summary>
    public partial class DruckWorkItem
    {
        /// <summary>
        /// The reports' print helper on a report of the host's archive with the bookings of the file as its rows, the
        /// job's variables and the export folder, shown in the host's view (as the job "report" prepares it).
        /// </summary>
        private IPrintHelperWorkItem PrintHelper(string href, string dataFile, string folder)
        {
            string[] names = href.Split('/');
            PrintHostLauncher.ExportPath = folder;
            BuchungenService.Datei = dataFile;
            var helper = (WorkItemBase)this.WorkItemManager.GetWorkItem(this, WorkItemConstants.PrintHelperWorkItem);
            helper.DefaultWorkspaceKey = this.ShowView();
            ((IPrintHelperWorkItem)helper).PropertyWorkspace = string.Empty;
            helper.State["Positionen"] = Daten.Read(dataFile).DefaultView;
            helper.Run();
            var print = (IPrintHelperWorkItem)helper;
            print.ReportApplication = names[0];
            print.ReportName = names[1];
            print.JobDefinition.Variablen["Kunde"] = Path.GetFileNameWithoutExtension(dataFile);
            return print;
        }

        /// <summary>
        /// Job "umschalter": the print helper switcher (PrintHelperSwitcherWorkItem, key WorkItemConstants:15) holds
        /// the print helper of the report and takes the output actions (print, preview, exports) for it in place of the
        /// helper's own; the action named
        /// is asked for its status and run through the action manager. The shell closes after a job that is not the
        /// preview.
        /// </summary>
        private void Umschalter(string href, string dataFile, string actionKey, string folder)
        {
            IPrintHelperWorkItem print = this.PrintHelper(href, dataFile, folder);
            var switcher = (WorkItemBase)this.WorkItemManager.GetWorkItem(this, WorkItemConstants.PrintHelperSwitcherWorkItem);
            switcher.DefaultWorkspaceKey = ((WorkItemBase)print).DefaultWorkspaceKey;
            ((IPrintHelperSwitcherWorkItem)switcher).PrintHelperWorkItem = (WorkItem)print;
            switcher.Run();
            // The switcher takes the helper's actions: the helper's own action context is taken out of the routing.
            this.EventTopics["topic://IActionManager/DeactivateActionContext"].Fire(this, new ActionContextEventArgs(print), this, PublicationScope.Global);
            IActionManager actionManager = this.Services.Get<IActionManager>();
            actionManager.UpdateActionTargetRoutes(switcher);
            actionManager.UpdateActionStatusRoutes(switcher);
            IAction action = actionManager.GetAction(actionKey);
            CommandStatusQueryResult status = action == null ? null : action.QueryStatus();
            Console.WriteLine("Umschalter {0}: {1} ({2})", actionKey, status == null ? "unbekannt" : status.Executable ? "aktiv" : "inaktiv",
                action == null ? string.Empty : string.Join(", ", action.Targets.Select(t => t.BoundTarget.GetType().Name)));
            if (status != null && status.Executable)
            {
                action.Execute();
            }

            Directory.CreateDirectory(folder);
            Console.WriteLine("Umschalter {0}: {1}", href, string.Join(", ", Directory.GetFiles(folder)));
            if (actionKey != "File.Preview")
            {
                this.CloseShell();
            }
        }
        /// <summary>
        /// Job "pdfonline": the dialog of the PDF online export (PdfOnlineDialogWorkitem, key WorkItemConstants:53,
        /// view PdfOnlineDialogView) for a package of the department (Fibu or Kost, the applications whose print helper
        /// offers the action ExportPDFOnline) and the client's recipient; what the user confirms (recipient, reply address,
        /// subject, letter) the dialog keeps in the client's settings of the department, which are printed once it closed.
        /// </summary>
        private void PdfOnline(string fachbereich, string paket, string email)
        {
            // The dialog opens over the active use case: the host's.
            this.Activate();
            var dialog = (IPdfOnlineDialogWorkitem)this.WorkItemManager.GetWorkItem(this, WorkItemConstants.PdfOnlineDialogWorkitem);
            dialog.WorkItem = this;
            dialog.Fachbereich = fachbereich;
            dialog.Paketname = paket;
            dialog.Email = email;
            dialog.Auswertungsliste = new List<string> { paket };
            // The dialog is modal: Run returns when it closed.
            ((WorkItem)dialog).Run();
            string key = "PdfOnlineSettings_" + fachbereich + "_" + this.Context.Consult + this.Context.Client;
            var settings = this.Services.Get<ISettingsManager>().ReadSettings<PdfOnlineSettings>(key);
            Console.WriteLine("PDF online {0}: an {1}, Antwort an {2}, Betreff {3}", key, settings.EMailEmfaenger, settings.EMailAbsender, settings.Betreff);
            this.CloseShell();
        }
        /// <summary>
        /// Job "layoutvarianten": the layout variants window (LayoutVariantenWorkItem, key WorkItemConstants:19, view
        /// LayoutVariantenView) on the reports and layouts of Common/DS_All; the layouts chosen there go to the print
        /// service, whose properties dialog "Eigenschaften" opens for them. The window is modal: the shell closes after it.
        /// </summary>
        private void LayoutVarianten()
        {
            this.Activate();
            var varianten = (WorkItemBase)this.WorkItemManager.GetWorkItem(this, WorkItemConstants.LayoutVariantenWorkItem);
            varianten.DefaultWorkspaceKey = this.ShowView();
            varianten.Run();
            Console.WriteLine("Layoutvarianten geschlossen");
            this.CloseShell();
        }
    }
}
