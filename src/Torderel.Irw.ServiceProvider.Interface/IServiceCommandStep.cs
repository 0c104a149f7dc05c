using System.Collections.Generic;

using Torderel.Irw.SystemComponents.ServiceProvider.Interface;

namespace Torderel.Irw.ServiceProvider.Interface
{
    /// <summary>
    /// Service Einzelschritt, eingebunden in einer Daten-Hol-Anfrage über ein Dienst-Container-Objekt.
    /// </summary>
    public interface IServiceCommandStep
    {
        /// <summary>
        /// COCIS-Befehl des Einzelschritts als XML-Text.
        /// </summary>
        string CommandXml { get; set; }
        /// <summary>
        /// Parameter values accompanying CommandXml for this step; the list is owned by the step,
        /// only its contents can change.
        /// </summary>
        List<string> Params { get; }
        /// <summary>
        /// Filled with the step's result after the containing request's Execute; the example reads
        /// it when Execute returns 1.
        /// </summary>
        string ResultData { get; set; }
        Torderel.Irw.SystemComponents.ServiceProvider.Interface.IErrorInfoCollection  ErrorInfoCollection { get; }
        /// <summary>
        /// Per-step status, separate from the Status of the containing request.
        /// </summary>
        int Status { get; set; }
    }
}
