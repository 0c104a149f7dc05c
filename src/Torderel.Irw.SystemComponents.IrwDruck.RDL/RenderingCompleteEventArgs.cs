using System;
using Microsoft.Reporting.WinForms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// Ergebnis eines Rendervorgangs von <see cref="Report"/>: Erfolg, Abbruch, Ausnahme und Warnungen der
    /// Berichts-Engine. Die Felder werden vom Renderlauf direkt befüllt (Warnings als out-Argument).
    /// </summary>
    public class RenderingCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// Warnungen der Engine; leer, solange nichts gerendert wurde.
        /// </summary>
        public Warning[] Warnings = new Warning[0];

        /// <summary>
        /// true, wenn das Rendern fehlerfrei durchlief.
        /// </summary>
        public bool Success;

        /// <summary>
        /// true, wenn das Rendern abgebrochen wurde.
        /// </summary>
        public bool Canceled;

        /// <summary>
        /// Die Ausnahme, an der das Rendern scheiterte, sonst null.
        /// </summary>
        public Exception ReportException;
    }
}
