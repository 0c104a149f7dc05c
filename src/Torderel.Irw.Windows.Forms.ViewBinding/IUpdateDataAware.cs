using System.Collections.Generic;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Schnittstelle, die wenn sie implementiert wird, unterstützt der Grid ModusUpdate für die Daten.
    /// </summary>
    public interface IUpdateDataAware
    {
        /// <summary>
        /// updaten wird beginnen
        /// </summary>
        void NotifyBeginDataUpdate(IList<string> stateKeys);

        /// <summary>
        /// updaten abgeschlossen
        /// </summary>
        void NotifyEndDataUpdate(IList<string> stateKeys);
    }
}
