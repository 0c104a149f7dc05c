using System;
using System.Collections.Generic;

using Torderel.Irw.SystemComponents.ServiceProvider.Interface;

namespace Torderel.Irw.ServiceProvider.Interface
{
    /// <summary>
    /// Container-Service-Objekt. Es verwaltet eine oder mehrere logisch miteinander verbundene 
    /// Befehlsanfragen an einen bestimmten Dienst.
    /// 
    /// Beispiel:
    /// 
    /// using Torderel.Irw.SystemComponents.ServiceProvider.Interface;
    /// using Torderel.Irw.ServiceProvider.Interface;
    /// 
    /// using (IServiceRequestCompound serviceRequest = (IServiceRequestCompound)ServiceProviderFactory.GetObject(typeof(IServiceRequestCompound)))
    /// {
    ///     serviceRequest.Endpoint.PlugIn = "handle";
    ///     IServiceCommandStep cmdStep = serviceRequest.CreateCommandStep();
    ///     cmdStep.CommandXml = "<Getitemnotfound mode=\"compound\"><Gets></Gets></Getitemnotfound>";
    ///     if (serviceRequest.Execute() == 1)
    ///     { 
    ///         string result = cmdStep.ResultData;
    ///     }
    /// }
    /// </summary>
    public interface IServiceRequestCompound : IDisposable
    {
        /// <summary>
        /// Kommunikationsspeziefische Informationen für die delegierte Dienstanforderung.
        /// </summary>
        IServiceEndpoint Endpoint { get; set; }
        
        /// <summary>
        /// Kontextinformationen für die gesamte Anfrage.
        /// Das Format des Context-XMLs ist abhänging vom angeforderten Plugin.
        /// </summary>
        string ContextXml { get; set; }
        
        /// <summary>
        /// Liste mit den COCIS-Einzelschritten innerhalb einer Anfrage.
        /// Jeder Einzelschritt wird durch ein IServiceCommandStep-Objekt repräsentiert.
        /// </summary>
        List<IServiceCommandStep> Commands { get; }
 
        /// <summary>
        /// Für das Objekt ermittelte Fehlerinformationen.
        /// </summary>
        Torderel.Irw.SystemComponents.ServiceProvider.Interface.IErrorInfoCollection ErrorInfoCollection { get; }
        
        /// <summary>
        /// Status des Objekts
        /// 0 - Objekt im Vor-Auftrag-Zustand davor gab es Probleme z.b. mit den Auftragsdaten
        /// 1 - Objekt im ordnungsgemässe Zustand
        /// 5 - Ein Pop-Up kann nach OK Aktion neu aufgerufen werden
        /// 6 - Transiente Fehler, ein neuer Versuch lohnt sich höchstwahrscheinlich
        /// 7 - Fehlerzustände allgemein
        /// </summary>
        int Status { get; }

        /// <summary>
        /// Ausführen der Anforderung
        /// Rückgabewert:
        /// -1 Fehler beim Ausführen der Anfrage.
        ///  0 Positive Rückgabe aber nicht alle Einzelschritte wurden ausgeführt. Abhängig vom Plugin kann ein Einzelschritt Ergebnisdaten liefern.
        ///  1 Positive Rückgabe, es wurden aber keine Einzelschritte ausgeführt. Abhängig vom Plugin kann es kein Einzelschritt Ergebnisdaten liefern.
        /// </summary>
        /// <returns></returns>
        int Execute();
    }
}
