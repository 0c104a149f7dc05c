using System;
using System.Collections.Generic;
using System.IO;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;

namespace PrintHost
{
    /// <summary>
    /// The template management: the report templates of an application kept for a client in the accounting program's
    /// database (u_irw_ReportObjekte) through IrwDruck's report object service, as its callers use it: the designer
    /// (IrwDruckDesignerWorkItem) saves the RDL under NAME (origin 'I', German), the template dialog
    /// (RdlFileWorkItem) copies it to COPY (refused where COPY is there), renames the copy to NEW, lists the
    /// templates and deletes NEW; then the template dialog itself (RdlFileWorkItem, "Listbild verwalten") lists them. The
    /// designer keeps its templates independent of the year (WJ 0), where the dialog's steps then work.
    /// </summary>
    public static class Vorlagen
    {
        /// <summary>The document type of the templates.</summary>
        public const string Dokumententyp = "Report";

        /// <summary>Saves, copies, renames, lists and deletes templates of APPLICATION/TYPE for the client, then opens the dialog.</summary>
        public static void Run(DruckWorkItem workItem, string href, string berater, string mandant, string wj, string rdlFile, string name, string kopie, string neu)
        {
            IContext context = Archiv.Mandant(workItem, berater, mandant, wj);
            IRdlReportObjektService service = workItem.Services.Get<IRdlReportObjektService>();
            string[] names = href.Split('/');
            string anwendung = names[0], typ = names[1];

            // Save (the designer's plain save): one template there, independent of the year, gets the new RDL, else a new
            // one is created in the year-independent context (WJ 0) of the read.
            var jahresunabhaengig = (IContext)((ICloneable)context).Clone();
            jahresunabhaengig.WjBegin = 0;
            RdlReportObjektServiceParam param = Param(service, anwendung, typ, 'I', name);
            IList<RdlReportObjekt> gelesen = service.Read(context, param, false, true);
            if (gelesen.Count == 1)
            {
                gelesen[0].SetRdl("de-DE", 0, 0, 0, File.ReadAllText(rdlFile));
                service.Write(gelesen[0]);
            }
            else
            {
                service.Write(service.CreateReport(jahresunabhaengig, anwendung, typ, Dokumententyp, name, 'I', "de-DE", 0, 0, 0, File.ReadAllText(rdlFile)));
            }
            Console.WriteLine("Vorlage {0} gespeichert", name);

            // The dialog's steps on the templates the designer keeps.
            context = jahresunabhaengig;

            // Copy (the dialog's ReportDuplizieren): a name that is there is refused.
            if (service.Exist(context, anwendung, typ, Dokumententyp, 'I', kopie))
            {
                Console.WriteLine("Vorlage {0}: bereits vorhanden, nicht kopiert", kopie);
            }
            else
            {
                RdlReportObjekt quelle = service.ReadOnReport(context, Param(service, anwendung, typ, 'I', name), true, false);
                service.Write(service.CreateReport(context, quelle, anwendung, typ, Dokumententyp, kopie, 'I'));
                Console.WriteLine("Vorlage {0} nach {1} kopiert", name, kopie);

                // Rename (the dialog's OnReportObjekteRename).
                if (!service.Exist(context, anwendung, typ, Dokumententyp, 'I', neu))
                {
                    service.Rename(service.ReadOnReport(context, Param(service, anwendung, typ, 'I', kopie), false, false), anwendung, typ, Dokumententyp, neu, 'I');
                    Console.WriteLine("Vorlage {0} in {1} umbenannt", kopie, neu);
                }
            }

            Liste(service, context, anwendung, typ);
            // Delete (the dialog's OnDeleteReportObjekte).
            service.Delete(context, Param(service, anwendung, typ, 'I', neu), false);
            Console.WriteLine("Vorlage {0} gelöscht", neu);
            Liste(service, context, anwendung, typ);

            var dialog = (WorkItemBase)workItem.WorkItemManager.GetWorkItem(workItem, "Torderel.Irw.SystemComponents.IrwDruck.RdlFileWorkItem");
            dialog.Context = (Context)context;
            dialog.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam"] = RdlFileParam.CreateDialogAdministrate(anwendung, typ, Dokumententyp, new[] { 'S', 'K', 'I' });
            dialog.Run();
        }

        private static RdlReportObjektServiceParam Param(IRdlReportObjektService service, string anwendung, string typ, char herkunft, string name)
        {
            RdlReportObjektServiceParam param = service.CreateServiceParam();
            param.Anwendung = anwendung;
            param.Auswertungstyp = typ;
            param.Dokumententyp = Dokumententyp;
            param.Herkunft = herkunft;
            param.Name = name;
            return param;
        }

        /// <summary>The templates of APPLICATION/TYPE as the dialog lists them (DatenErmitteln).</summary>
        private static void Liste(IRdlReportObjektService service, IContext context, string anwendung, string typ)
        {
            RdlReportObjektServiceParam param = service.CreateServiceParam();
            param.Anwendung = anwendung;
            param.Auswertungstyp = typ;
            param.Dokumententyp = Dokumententyp;
            foreach (RdlReportObjekt report in service.Read(context, param, true, false))
            {
                Console.WriteLine("  Vorlage {0} {1} ({2}): {3} Zeichen RDL", report.Herkunft, report.Name, report.Guid, report.GetRdl("de-DE", 0, 0, 0).Length);
            }
        }
    }
}
