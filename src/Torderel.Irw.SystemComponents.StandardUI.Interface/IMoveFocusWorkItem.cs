using System.Collections.Generic;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Moves focus between SmartParts at the first and last field; Run attaches it to the top-level
    /// SmartPart.
    /// </summary>
    public interface IMoveFocusWorkItem
    {
        /// <summary>
        /// Liste zur Verfügung stehenden Eintragsfelder.
        /// </summary>
        List<MoveFocusItem> MoveFocusItems { get; }

        /// <summary>
        /// Mit dieser Methode kann der Focus verschoben werden, wenn diach im übergebenen SmartPart auf der ersten oder letzten Position befindet.
        /// </summary>
        /// <param name="topLevelSmartPart">Das SmartPart, in dem die Focus-Steuerung durchzuführen ist</param>
        void Run(ISmartPart topLevelSmartPart);

        /// <summary>
        /// Aktualisiert den Status der ausgegrauten Felder.
        /// </summary>
        void UpdateStatus();
    }
}
