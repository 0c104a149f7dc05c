namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Auswertungen
{
    using Torderel.Framework.Messages;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.RWTelemodulPro;

    /// <summary>
    /// The evaluation "Alle Benutzer" (Auswertungen, action Torderel.Irw.RWTelemodulPro.Auswertungen.AllUsers) that
    /// the entry point launches as a use case. The Telemodul keeps no users of its own: the user menu's entries and
    /// the other evaluations answer that they are not implemented, so this one does the same and ends.
    /// </summary>
    [WorkItem("Torderel.Irw.BusinessComponents.RWTelemodulPro.Auswertungen.AllUsersWorkItem")]
    public class AllUsersWorkItem : WorkItemBase
    {
        /// <summary>
        /// Gets or sets the <see cref="IMessageManager" />.
        /// </summary>
        [ServiceDependency]
        public IMessageManager MessageManager { get; set; }

        /// <summary>
        /// Shows the not-implemented message and ends the use case.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            this.MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);
            this.Terminate();
        }
    }
}
