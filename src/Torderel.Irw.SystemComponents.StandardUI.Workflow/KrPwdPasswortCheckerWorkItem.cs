using System;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.PresentationModel.Workspaces;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// Work item class for the kr passwort checker functionality.
    /// </summary>
    [WorkItem( "Torderel.Irw.SystemComponents.StandardUI.KrPwdPasswortCheckerWorkItem" )]
    public class KrPwdPasswortCheckerWorkItem : WorkItemBase, IKrPwdPasswortCheckerWorkItem
    {
        /// <summary>
        /// Becomes true only after a valid password is entered and is reset to false at each start
        /// of the checker.
        /// </summary>
        private bool passwortValid = false;

        /// <summary>Smart part workspace (Popup workspace).</summary>
        private IWorkspace workspacePasswortAbfrage;

        /// <summary>The password checker smart part.</summary>
        private ISmartPart krPwdPasswortCheckerSmartPart;

        /// <summary>
        /// Constructor.
        /// </summary>
        [InjectionConstructor]
        public KrPwdPasswortCheckerWorkItem()
        {
        }

        /// <summary>
        /// Methode for releasing ressources
        /// </summary>
        /// <param name="disposing">Boolean parameter to indicate, if ressources are released or not.</param>
        protected override void Dispose( bool disposing )
        {
            // The IsDisposed check makes a repeated Dispose skip the release; the base still runs
            // each time.
            if ( disposing && !this.IsDisposed )
            {
                this.krPwdPasswortCheckerSmartPart = null;
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Method which is called by the workitem start.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            this.RunKrPwdPasswortChecker();
        }

        /// <summary>
        /// This method is called by the work item itself after the work item will be terminated.
        /// </summary>
        protected override void OnTerminated()
        {
            Tracer.Information( TraceCategories.Default, "KrPwdPasswortCheckerWorkItem: OnTerminated" );

            base.OnTerminated();
        }

        /// <summary>
        /// Method, which is called by the workitem start and executes the functionality of this work item.
        /// </summary>
        private void RunKrPwdPasswortChecker()
        {
            Tracer.Information( TraceCategories.Default, "KrPwdPasswortCheckerWorkItem: RunKrPwdPasswortChecker" );

            this.passwortValid = false;

            // The workspace must exist before the smart part is registered with it, and both
            // before the smart part is shown.
            LoadWorkspaces();

            // create all relevant smart parts
            LoadSmartParts();

            // sets the initially active smart part
            ShowSmartPart();
        }

        /// <summary>
        /// Action method for subscribing event, which was fired by OnPasswortBeendenClicked().
        /// </summary>
        /// <param name="sender">Object, which fired the event.</param>
        /// <param name="e">DataEventArgs.</param>
        #region Actions
        [EventSubscription( "Torderel.Irw.SystemComponents.StandardUI.KrPwdPasswortCheckerBeendenClicked" )]
        public void OnPasswortBeendenClicked( object sender, DataEventArgs<string> e )
        {
            //Close SmartPart
            if ( this.workspacePasswortAbfrage != null )
            {
                // A separate shell workspace is closed as a whole; the main shell workspace is
                // never closed, and there only the smart part is closed.
                if ( this.workspacePasswortAbfrage is IShellWorkspace &&
                     this.workspacePasswortAbfrage.Key != "Torderel.Irw.ShellWorkspace" )
                {
                    this.CloseShellWorkspace( this.workspacePasswortAbfrage as IShellWorkspace );
                }
                else
                {
                    this.workspacePasswortAbfrage.Close( this.krPwdPasswortCheckerSmartPart );
                }
            }

            //Check whether the entered password is valid
            if ( Torderel.Irw.SystemComponents.StandardUI.Interface.KrPwdPasswortCheck.PasswordValid( e.Data ) )
            {
                this.passwortValid = true;
            }
        }
        #endregion
 
        /// <summary>
        /// Method, which loads and initializes the necessary workspaces.
        /// </summary>
        private void LoadWorkspaces()
        {
            // With no default key an empty key is passed to CreateSdiWorkspace.
            this.workspacePasswortAbfrage = this.CreateSdiWorkspace((!string.IsNullOrEmpty(this.DefaultWorkspaceKey)) ? this.DefaultWorkspaceKey : string.Empty);
        }

        /// <summary>
        /// Method, which loads and initializes the necessary smart parts.
        /// </summary>
        private void LoadSmartParts()
        {
            // On a repeated start the earlier smart part is removed first, so only one checker is
            // registered at a time.
            if ( this.krPwdPasswortCheckerSmartPart != null &&
                 this.krPwdPasswortCheckerSmartPart != null )
            {
                this.SmartPartManager.RemoveSmartPart( this.krPwdPasswortCheckerSmartPart, this );
                this.krPwdPasswortCheckerSmartPart = null;
            }

            this.krPwdPasswortCheckerSmartPart = this.SmartPartManager.AddNewSmartPart( "Torderel.Irw.SystemComponents.StandardUI.InternalShares.KrPwdPasswortCheckerSmartPart", "Torderel.Irw.SystemComponents.StandardUI.InternalShares.KrPwdPasswortCheckerSmartPart", this );
             // Registering both makes them end when this work item terminates.
             this.RegisterTerminatingResponsibleItems( this.workspacePasswortAbfrage, this.krPwdPasswortCheckerSmartPart );
        }

        private void ShowSmartPart()
        {
            if ( this.krPwdPasswortCheckerSmartPart != null && this.workspacePasswortAbfrage != null )
            {
                this.workspacePasswortAbfrage.Show( this.krPwdPasswortCheckerSmartPart );
            }
        }

        /// <summary>
        /// Public method to start KrPwdPasswortChecker
        /// </summary>
        public void StartKrPwdPasswortChecker()
        {
            // Runs the same steps as the initial start, so each call creates the workspace and
            // smart part again.
            this.RunKrPwdPasswortChecker();
        }

        /// <summary>
        /// The caller reads the result after the popup has closed; before any entry it is false.
        /// </summary>
        public bool IsPasswortValid()
        {
            return passwortValid;
        }
    }
}
