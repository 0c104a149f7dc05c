using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    /// <summary>
    /// Inhalt eines Elemente-Werkzeugfensters des Designers (Bitmaske für ContentTyp): die im Bericht enthaltenen
    /// Elemente (Fenster "Verwendete Elemente", 1) und die verfügbaren Gestaltungselemente, Platzhalter und
    /// Datenelemente (Fenster "Verfügbare Elemente", 2 | 4 | 8 = 14).
    /// </summary>
    [Flags]
    public enum wndEleContents
    {
        enthalteneElemente = 1,
        reportGrafik = 2,
        reportFelder = 4,
        reportDaten = 8,
        alle = enthalteneElemente | reportGrafik | reportFelder | reportDaten
    }
}
