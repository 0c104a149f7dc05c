using System;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// Carries a single enabled flag with an event; the flag stays writable so a handler can change
    /// it after construction.
    /// </summary>
    public class EnableEventArgs : EventArgs
    {
        private bool enable;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="EnableEventArgs"/> Klasse.
        /// </summary>
        /// <param name="enable">Wert, der den freigeschaltet Zustand angibt.</param>
        public EnableEventArgs(bool enable)
        {
            this.enable = enable;
        }

        /// <summary>
        /// Ruft einen Wert ab, der den freigeschaltet Zustand angibt.
        /// </summary>
        public bool Enable
        {
            get 
            { 
                return this.enable; 
            }
            set 
            { 
                this.enable = value; 
            }
        }
    }
}
