using System;
using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ApplicationModel;
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics;
using System.ComponentModel;
using Torderel.Framework.StateModel;

using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// Der TmMdtNrController stellt die Mandantenummer bereit
    /// </summary>
    public class TmMdtNrController : ControllerBase, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Null until the first Bundesland state change arrives.
        /// </summary>
        private string[] tmBundesland;

        /// <summary>
        /// Onlineoptions für Bundesland
        /// </summary>
        public string[] TmBundesland
        {
            get { return this.tmBundesland; }
            set { this.tmBundesland = value; }
        }

        private string[] tmFinanzamt;

        /// <summary>
        /// Onlineoptions für Finanzamt
        /// </summary>
        public string[] TmFinanzamt
        {
            get { return this.tmFinanzamt; }
            set { this.tmFinanzamt = value; }
        }

        private bool tmSteuernummer;

        /// <summary>
        /// True, wenn Funktion Steuernummernprüfung lizensiert ist
        /// </summary>
        public bool TmSteuernummer
        {
            get { return this.tmSteuernummer; }
            set { this.tmSteuernummer = value; }
        }

        /// <summary>
        /// Backing field for PropertyChanged, so Dispose can drop all subscribers at once.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// OkButton wurde gedrückt
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.NotifyBroadcastMandantennummerOk", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> BroadcastMandantennummerOk;

        /// <summary>
        /// CancelButton wurde gedrückt
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.NotifyBroadcastMandantennummerCancel", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> BroadcastMandantennummerCancel;

        #region overridden methods

        /// <summary>
        /// The Dispose method performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">True, if called from Dispose method(), else from destructor</param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose from clearing the handlers again.
            if (disposing && IsDisposed == false)
            {
                this.propertyChanged = null;
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Übernimmt geänderte Werte für Bundesland, Finanzamt und Steuernummer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Finanzamt", ThreadOption.Sender)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Bundesland", ThreadOption.Sender)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Steuernummer", ThreadOption.Sender)]
        public void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            Guard.ArgumentNotNull(e, "e");
            // Keys other than the three subscribed states are ignored.
            switch (e.Key)
            {
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Bundesland":
                    // The state value must be a string array, otherwise the cast throws.
                    this.TmBundesland = (string[])e.NewValue;
                    if (this.propertyChanged != null)
                        this.propertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmBundesland"));
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Finanzamt":
                    this.TmFinanzamt = (string[])e.NewValue;
                    if (this.propertyChanged != null)
                        this.propertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmFinanzamt"));
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Steuernummer":
                    // A null or non-bool state value makes the unboxing cast throw.
                    this.TmSteuernummer = (bool)e.NewValue;
                    if (this.propertyChanged != null)
                        this.propertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmSteuernummer"));
                    break;
            }
        }

        /// <summary>
        /// Wird ausgelöst, wenn sich ein Wert geändert hat
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this.propertyChanged += value; }
            remove { this.propertyChanged -= value; }
        }

        /// <summary>
        /// Meldet, dass der OkButton gedrückt wurde
        /// </summary>
        internal void BroadcastOk()
        {
            // Nothing is published once the work item is terminated. The event is raised without a
            // null check, so it must have a subscriber.
            if (((WorkItem)WorkItem).Status != WorkItemStatus.Terminated)
            {
                // The published client number is always an empty string.
                string nr = string.Empty;
                this.BroadcastMandantennummerOk(this.WorkItem, new DataEventArgs<string>(nr));
            }
        }

        /// <summary>
        /// Publishes the cancel topic globally with an empty client number, only while the work
        /// item is not terminated.
        /// </summary>
        internal void BroadcastCancel()
        {
            if (((WorkItem)WorkItem).Status != WorkItemStatus.Terminated)
            {
                string nr = string.Empty;
                this.BroadcastMandantennummerCancel(this.WorkItem, new DataEventArgs<string>(nr));
            }
        }

        /// <summary>
        /// prueft ob für die angegebenemBerater/Mandantenkombination
        /// eine Bmj gesammelt wurde, und vom Server bestätigt wurde
        /// </summary>
        /// <param name="berater">Beraternummer</param>
        /// <param name="mandant">Mandant</param>
        /// <param name="jahr">Jahr</param>
        /// <returns>false = Mandant nicht erlaubt (Bmj gesammelt aber nicht bestätigt),
        /// true = Mandant erlaubt (Bmj nicht gesammelt)
        /// </returns>
        internal bool IsBmjAllowed(int berater, int mandant, int jahr)
        {
            // Without a work item or verification service the client counts as allowed.
            bool bmjAllowed = true;
            if (this.WorkItem != null)
            {
                ITmVerwaltungService vs = ((WorkItem)this.WorkItem).Services.Get<ITmVerwaltungService>();
                if (vs != null)
                {
                    bmjAllowed = vs.IsBmjAllowed(berater, mandant, jahr);
                }
            }
            return bmjAllowed;
        }


        #endregion
    }


}
