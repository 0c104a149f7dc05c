using System.Collections.Generic;
using System.IO;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace PrintHost
{
    /// <summary>
    /// The host's part of the reports' output managers (PrintManagerEmail, PrintManagerBelegverwaltung,
    /// PrintManagerDocOrg, PrintManagerAusgabekorb): the preview offers them, and the arguments NAME=VALUE after the
    /// job's folder are variables of the job (e.g. Email, Subject and Body of the mail, as the accounting program sets
    /// them from the client's data).
    /// </summary>
    public static class Weitergabe
    {
        /// <summary>
        /// The host's part of a report job for its output: its preview offers every output target (Exportieren and
        /// Öffnen mit, JobSubTypes.AlleAusgabeZieleInSeitenansicht), and each argument NAME=VALUE sets a variable of the
        /// job; other arguments are left to the job.
        /// </summary>
        public static void Setzen(IPrintHelperWorkItem print, IEnumerable<string> arguments)
        {
            print.JobSub |= JobSubTypes.AlleAusgabeZieleInSeitenansicht;
            IVariablen variablen = print.JobDefinition.Variablen;
            foreach (string argument in arguments)
            {
                int separator = argument.IndexOf('=');
                if (separator > 0)
                {
                    // A whole number is a number (e.g. Silent=1, the basket's job without its window).
                    string value = argument.Substring(separator + 1);
                    int number;
                    variablen[argument.Substring(0, separator)] = int.TryParse(value, out number) ? (object)number : value;
                }
            }
        }
    }

    /// <summary>
    /// The print host's orders as the document archive's print manager (PrintManagerDocOrg) files a document under
    /// them: the order of a job is its bookings' file (its name without the extension).
    /// </summary>
    [Service(typeof(IAuftragManager), AddOnDemand = true)]
    public sealed class PrintHostAuftragManager : IAuftragManager
    {
        /// <summary>The order number of the current job: the name of its bookings' file, or null without one.</summary>
        public string GetAuftragsnummer()
        {
            return BuchungenService.Datei == null ? null : Path.GetFileNameWithoutExtension(BuchungenService.Datei);
        }
    }
}
