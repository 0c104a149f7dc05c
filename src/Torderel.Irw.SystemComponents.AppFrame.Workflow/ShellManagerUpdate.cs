/*
 * Service behind IShellManagerUpdate, added on demand, that wraps the injected IShellManager. It
 * re-raises the shell manager's MDI tab selecting and selected events with itself as sender. It
 * also forwards global UI update, status query and action refresh calls. Because ShellManager has
 * a public setter, every forwarding member checks it for null first and does nothing, or returns
 * false, when it is missing.
 */
using System;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    // AddOnDemand wegen DLL "Unuse-Fähigkeit" der Torderel.Irw.SystemComponents.AppFrame.UseCases.ShellManagerManualUpdate
    [Service(typeof(IShellManagerUpdate), AddOnDemand = true)]
    public class ShellManagerUpdate : ServiceBase, IShellManagerUpdate
	{
        #region Properties (1) 

        public IShellManager ShellManager{ get; set; }

		#endregion Properties 


		#region Constructors (1) 

        /// <summary>
        /// Standard Konstruktor
        /// </summary>
        [InjectionConstructor]
        public ShellManagerUpdate([ServiceDependency] IShellManager shellManager)
        {
            Guard.ArgumentNotNull(shellManager, "shellManager");
            
            ShellManager = shellManager;
            // The handlers are attached once here and nothing in this class detaches them, so the
            // shell manager keeps this service referenced.
            shellManager.MdiTabSelecting += OnMdiTabSelecting;
            shellManager.MdiTabSelected += OnMdiTabSelected;
        }

		#endregion Constructors 


		#region Events (2) 

        public event EventHandler<MdiTabSelectingEventArg> MdiTabSelecting;
        public event EventHandler<MdiTabSelectedEventArgs> MdiTabSelected;

		#endregion Events 


        #region Methods (4) 

        /// <summary>
        /// Subscribers see this service as sender, not the shell manager. When nobody is
        /// subscribed, the event is skipped.
        /// </summary>
        private void OnMdiTabSelecting(object sender, MdiTabSelectingEventArg e)
		{
            if (MdiTabSelecting != null)
            {
                MdiTabSelecting(this, e);
            }
		}


        private void OnMdiTabSelected(object sender, MdiTabSelectedEventArgs e)
        {
            if (MdiTabSelected != null)
            {
                MdiTabSelected(this, e);
            }
        }
        #endregion Methods 



        #region IShellManagerUpdate Members

        public bool IsUpdatingGlobalUI
        {
            get { return ShellManager != null && ShellManager.IsUpdatingGlobalUI; }
        }

        public void BeginUpdateGlobalUI()
        {
            if (ShellManager != null)
            {
                ShellManager.BeginUpdateGlobalUI();
            }
        }

        public void EndUpdateGlobalUI()
        {
            if (ShellManager != null)
            {
                ShellManager.EndUpdateGlobalUI();
            }
        }
        /// <summary>
        /// Bug 36119 Fehler in UpdateUI. 
        /// Die Methode ist nur noch aus Kompatibilitätsgründen. Vorher:         
        /// - lief sie langsam, weswegen eigene Methode QueryStatus() mit Default-Werten geschaffen wurde.
        /// - mußte beginAndEndUpdateargument false gesetzt werden, weswegen das nun ignoriert wird und Default-Werte angenommen werden.
        /// requestUpdateMainPopUps wurde immer true gesetzt.
        /// </summary>
        [Obsolete("This method is obsolete, use QueryStatus-Method instead")]
        public void QueryStatus(bool beginAndEndUpdate, bool requestUpdateMainPopUps)
        {
            // Both arguments are ignored; the behaviour is the same as the parameterless
            // QueryStatus.
            if (ShellManager != null)
            {
                ShellManager.QueryStatus();
            }
        }

        public void QueryStatus()
        {
            if (ShellManager != null)
            {
                ShellManager.QueryStatus();
            }
        }

        public bool IsMdiTabSelecting
        {
            get {return ShellManager != null &&  ShellManager.IsMdiTabSelecting; }
        }

        [Obsolete("This method is obsolete, use UpdateUseCaseActions instead")]
        public void PublishRequestUpdateUseCaseActions()
        {
            // Forwards to the same shell manager call as UpdateUseCaseActions.
            if (ShellManager != null)
            {
                ShellManager.UpdateUseCaseActions();
            }
        }
        
        public void UpdateSmartPartActionHierarchy()
        {
            if (ShellManager != null)
            {
                ShellManager.UpdateSmartPartActionHierarchy();
            }
        }

        public void UpdateUseCaseActions()
        {
            if (ShellManager != null)
            {
                ShellManager.UpdateUseCaseActions();
            }
        }
        
        #endregion
    }
}
