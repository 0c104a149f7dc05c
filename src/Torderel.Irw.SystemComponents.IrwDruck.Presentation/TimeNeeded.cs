using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    /// <summary>
    /// Hilfsklasse, um z.B. im Using-Block nach bestimmten Methodenaufrufen die Laufzeit zu ermitteln
    ///  wird zu Debugging-Zwecken eingesetzt
    /// </summary>
    internal class TimeNeeded : IDisposable
    {
        /// <summary>
        /// Zeitpunkt des start des Block/Aufrufes
        /// </summary>
        private DateTime? m_Current = null;
        /// <summary>
        /// Optionaler Text kann im Using-Block Informationen zu dem letzten Aufruf mitgeben
        /// </summary>
        private string m_Name;
        /// <summary>
        /// konstruktor für Zeitmessung
        /// </summary>
        /// <param name="name">Vermerk als Name zu welchem Aufruf nun die Zeit gemessen wird</param>
        /// <param name="print">wird True übergeben, dann wird Zeit gemessen ist False übergeben nicht</param>
        public TimeNeeded(string name, bool print)
        {
            // Without print, m_Current stays null, so Dispose does nothing and the instance costs
            // only the allocation.
            if (print)
            {
                m_Current = DateTime.Now;
                m_Name = name;
            }
        }
        /// <summary>
        /// Dispose des Controllers falls er ausserhalb eines Using-Blockes aufgerufen wird
        ///  hier keine funktion der Klasse
        /// </summary>
        public void Dispose()
        {
            // A null start time means measuring was switched off in the constructor.
            if (m_Current != null)
            {
                // The elapsed span is computed here but nothing is written out or returned.
                var spann = DateTime.Now - (DateTime)m_Current;
            }
        }
    }
}
