using System;

namespace Torderel.Irw.SystemComponents.Reports.Kernel.Auswertungsverwaltung
{
    /// <summary>
    /// Enthält die Verschiedenen Auswertungszustände bei der Verwaltung von ausgewählten Auswertungen.
    /// </summary>
    [Flags]
    public enum Auswertungszustand
    {
        /// <summary>
        /// Es hat sich nichts an diesem Zustand verändert
        /// </summary>
        neutral = 1,

        /// <summary>
        /// Die Auswertung war bereits schonmal da
        /// </summary>
        neu = 2,


        /// <summary>
        /// Dieses Fenster wurde bereits geöffnet (z.B. ein Ersatzfenster)
        /// </summary>
        geoeffnet = 4,
    }
}
