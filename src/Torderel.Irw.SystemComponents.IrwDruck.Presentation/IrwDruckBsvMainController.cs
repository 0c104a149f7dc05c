namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    using System;
    using Torderel.Framework.EventModel;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// Controller für die Bausteinverwaltung
    /// </summary>
    public class IrwDruckBsvMainController : ControllerBase
    {
        #region Collected State

        /// <summary>
        /// Wird ausgelöst, um die im Sammlungszustand gespeicherten Daten zu schreiben.
        /// </summary>
        [EventPublication("IRWDruck.BSV.SaveBausteine", PublicationScope.Global)]
        public event EventHandler<EventArgs> SaveData;

        #endregion

        #region Events

        /// <summary>
        /// Dieses Ereignis fordert auf, die Änderungen der Bausteine in den Zustand zu schreiben
        /// </summary>
        [EventPublication("IRWDruck.BSV.WriteBausteinChangesIntoState", PublicationScope.Global)]
        public event EventHandler<EventArgs> WriteBausteinChangesIntoState;

        #endregion

        #region Instance Methods

        /// <summary>
        /// Lässt die Änderungen der Bausteine in den Zustand schreiben und löst anschließend das Speichern aus
        /// </summary>
        public void Save()
        {            
            // Order matters: subscribers must first copy their edits into the shared state, then
            // the save reads that state.
            BroadcastWriteBausteinChangesIntoState();
            // Passes null instead of EventArgs.Empty; subscribers must not dereference the
            // arguments.
            this.SaveData(this, null);
        }

        #endregion
        #region Methods

        private void BroadcastWriteBausteinChangesIntoState()
        {
            // Raised without a null check, so a controller with no subscriber throws here.
            WriteBausteinChangesIntoState(this, null);
        }

        /// <summary>
        /// Gibt die von der Instanz verwendeten Ressourcen frei.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        
        #endregion
    }
}
