using System;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// Describes one printer choice; only the shown properties make up its state.
    /// </summary>
    public class Printer
    {
        /// <summary>
        /// Standarddrucker Konstante.
        /// </summary>
        public const string Standarddrucker = "Standarddrucker";

        /// <summary>
        /// Ermittelt/Setzt den Index des Druckers.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Ermittelt/Setzt den Anzeigenamen des Druckers.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Ermittelt/Setzt den Geräte-Bezeichner des Druckers.
        /// </summary>
        public string SettingName { get; set; }


        /// <summary>
        /// Ermittelt/Setzt einen Booleschen Wert, welcher der Drucker als Standard kennzeichnet.
        /// </summary>
        /// <value>
        /// 	<c>true</c> wenn der Drucker Standard ist, andernsfalls <c>false</c>.
        /// </value>
        public bool IsStandard { get; set; }
    }
}
