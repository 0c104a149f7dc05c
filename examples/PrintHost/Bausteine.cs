using System;
using System.Collections.Generic;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;

namespace PrintHost
{
    /// <summary>
    /// The dunning text blocks: the text blocks of an application kept for a client's year in the accounting program's
    /// database (u_irw_ReportBausteine) through IrwDruck's block service, as the block editor (IrwDruckBSVWorkItem)
    /// creates, writes and reads them: each NAME=TEXT becomes an individual dunning text block (origin 'I', category
    /// "Mahnung") in German; a name that is already there is refused by the service; then the blocks are read back and
    /// the block editor opens on them.
    /// </summary>
    public static class Bausteine
    {
        /// <summary>The category of the dunning texts.</summary>
        public const string Kategorie = "Mahnung";

        /// <summary>Writes the blocks (NAME=TEXT) of the application for the client and lists the blocks it holds.</summary>
        public static void Run(WorkItem workItem, string anwendung, string berater, string mandant, string wj, IEnumerable<string> texte)
        {
            IContext context = Archiv.Mandant(workItem, berater, mandant, wj);
            IRdlBausteinService service = workItem.Services.Get<IRdlBausteinService>();
            foreach (string text in texte)
            {
                string[] parts = text.Split(new[] { '=' }, 2);
                RdlBausteinServiceParam param = service.NewBausteinServiceParam();
                param.Set(anwendung, Kategorie, string.Empty, string.Empty, 'I', parts[0], parts[0], EnumBausteinTyp.Rdl);
                try
                {
                    RdlBaustein baustein = service.NewBaustein(context, param);
                    baustein.SetRdl("de-DE", parts.Length > 1 ? parts[1] : string.Empty);
                    service.WriteBaustein(baustein);
                    Console.WriteLine("Baustein {0} geschrieben", parts[0]);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Baustein {0}: {1}", parts[0], ex.Message);
                }
            }

            RdlBausteinServiceParam read = service.NewBausteinServiceParam();
            read.Anwendung = new[] { anwendung };
            read.Herkunft = new[] { 'I' };
            read.Kategorie1 = new[] { Kategorie };
            read.TypId = new[] { EnumBausteinTyp.Rdl };
            foreach (RdlBaustein baustein in service.ReadBaustein(context, read))
            {
                foreach (string sprache in baustein.GetSprachen())
                {
                    Console.WriteLine("  Baustein {0}/{1} ({2}): {3}", baustein.Anwendung, baustein.NameIntern, sprache, baustein.GetRdl(sprache));
                }
            }

            // The block editor (IrwDruckBSVWorkItem) on the client's blocks of the application: it reads the client from
            // the top-level work item of its use case; OK and Übernehmen write the changed blocks; the dialog is modal.
            ((WorkItemBase)WorkItemBase.GetTopLevelWorkItem(workItem)).Context = (Context)context;
            var editor = (IIrwDruckBSVWorkItem)workItem.Services.Get<IWorkItemManager>().GetWorkItem(workItem, "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckBSVWorkItem");
            editor.Application = (BSVApplicationTyp)Enum.Parse(typeof(BSVApplicationTyp), anwendung);
            editor.Sprache = BSVSprache.deDE;
            editor.DialogCaption = "Bausteine " + anwendung;
            // The variables a dunning text may use (the editor's variables window; the text boxes insert them).
            editor.ApplicationVariables = new List<IVariable>
            {
                new Variable { DisplayName = "Kunde", TextConstant = "[Kunde]", ToolTip = "Name des Kunden" },
                new Variable { DisplayName = "Betrag", TextConstant = "[Betrag]", ToolTip = "Offener Betrag" }
            };
            Console.WriteLine("Baustein-Editor {0}", anwendung);
            ((WorkItem)editor).Run();
        }
    }
}
