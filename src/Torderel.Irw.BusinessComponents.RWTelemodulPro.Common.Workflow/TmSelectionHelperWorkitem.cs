namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    using System;
    using System.Windows.Forms;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;

    /// <summary>
    /// Arbeitseinheit, die einen ListBrowser zur Auswahl der Fälle bereitstellt.
    /// </summary>
    [WorkItem("Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.ITmSelectionHelperWorkitem")]
    public class TmSelectionHelperWorkitem : Torderel.Framework.PresentationModel.UIWorkItem, ITmSelectionHelperWorkitem
    {
        /// <summary>
        /// This stays null until OnRunStarted, so ListBrowserFaelle returns null before the unit
        /// has run.
        /// </summary>
        private IListBrowserSmartPart listBrowserFaelle = null;

        /// <summary>
        /// public access to the ListBrowser
        /// </summary>
        /// <returns>der ListBrowser</returns>
        public IListBrowserSmartPart ListBrowserFaelle()
        {
            return listBrowserFaelle;
        }

        /// <summary>
        /// Gets or sets the smart part manager.
        /// </summary>
        /// <value>The smart part manager.</value>
        [ServiceDependency]
        public ISmartPartManager SmartPartManager
        {
            get;
            set;
        }

        /// <summary>
        /// Beim Starten der Arbeitseinheit aufgerufen.
        /// </summary> 
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // SmartPartManager must be injected by now, or this throws. A fresh Guid gives every
            // start a unique smart part id, so each start adds a new part and the field keeps only
            // the newest one.
            this.listBrowserFaelle = this.SmartPartManager.AddNewSmartPart<IListBrowserSmartPart>(Guid.NewGuid().ToString(), this);
        }

        void ITmSelectionHelperWorkitem.Run()
        {
            base.Run();
        }
    }
}
