namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Torderel.Framework;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Torderel.Framework.PresentationModel.SmartParts;

    /// <summary>
    /// Work Item to handle messages and events
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.StartPageWorkItem")]
    [ActionContext("WorkItem")]
    public class StartPageWorkItem : WorkItemBase, IStartPageWorkItem
    {
        private IList<IStartPageItem> startPageItems = new List<IStartPageItem>();
        private IWorkspace workspace;
        private ISmartPart StartPageSmartPart;

        [ServiceDependency(Type = typeof(IWorkItemManager))]
        public IWorkItemManager WorkItemManager
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StartPageWorkItem"/> class.
        /// </summary>
        [InjectionConstructor]
        public StartPageWorkItem()
        {
        }
        
        /// <summary>
        /// Releases the resources used by the <see cref="StartPageWorkItem"/> class.
        /// </summary>
        /// <param name="disposing">True if the method was called by user code, otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                startPageItems.Clear();
                StartPageSmartPart = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called, when work item run
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            // The handler is added on every run start, so repeated runs of the same instance
            // refresh the items more than once per activation.
            this.UseCaseActivated += new EventHandler(StartPageWorkItem_UseCaseActivated);
        }

        private void StartPageWorkItem_UseCaseActivated(object sender, EventArgs e)
        {
            this.RefreshAll();
        }

        /// <summary>
        /// Called when the WorkItem is terminated.
        /// </summary>
        protected override void OnTerminated()
        {
            Tracer.Information(TraceCategories.Default, "StartPageWorkItem: OnTerminated");
            
            base.OnTerminated();
        }

        /// <summary>
        /// Starts the StartUp Page
        /// </summary>
        /// <param name="startpageparams">Start Page parameter.</param>
        public void Run(StartPageParameter startpageparams)
        {
            base.Run();

            InternalRun(startpageparams);    
            
            LoadHelpExplorer();

        }

        /// <summary>
        /// Zeigt die Startseite in der Standardarbeitsflaeche an und startet die Info-WorkItems.
        /// </summary>
        /// <param name="startpageparams">Start Page parameter.</param>
        private void InternalRun(StartPageParameter startpageparams)
        {
            // The default workspace key has to be set by the caller before Run, otherwise the
            // start page has nowhere to show.
            if (DefaultWorkspaceKey.Length == 0)
            {
                throw new DefaultWorkspaceKeyEmptyException("RunStartPageWorkItem");
            }

            workspace = Workspaces.Get(DefaultWorkspaceKey);
            if (workspace == null)
            {
                // Die angegebene Standardarbeitsflaeche ist im aktuellen WorkItem nicht vorhanden.
                throw new DefaultWorkspaceKeyNotExistsException();
            }
            
            //Layout:
            State["Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageLayout"] = startpageparams.Layout;

            State["Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageTitle"] = startpageparams.Title;

            State["Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageHelpKey"] = startpageparams.HelpKey;

            StartPageSmartPart = this.SmartPartManager.AddNewSmartPart(
                "Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageSmartPart",
                "Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageSmartPart", this);

            // Ties the lifetime of the workspace and smart part to this work item so they end
            // together.
            RegisterTerminatingResponsibleItems(workspace, StartPageSmartPart);
            
            // StartPage 
            workspace.Show(StartPageSmartPart);

            // An empty item list still shows the bare start page; only the one-column layout
            // starts any info work items.
            if (startpageparams.StartPageitemlist.GetEnumerator().MoveNext())
            {
                if (startpageparams.Layout == StartPageLayout.OneColumn)
                {
                    foreach (StartPageItem spi in startpageparams.StartPageitemlist)
                    {
                        // Keys that do not resolve to a WorkItemBase are skipped silently, leaving
                        // their panel empty.
                        WorkItemBase biwi = WorkItemManager.GetWorkItem(this, spi.InfoWorkItemKey) as WorkItemBase;

                        if (biwi != null)
                        {
                            //StartPage-Liste, um Refresh pro Astab zu ermoeglichen:
                            AddToStartePageItems(biwi as IStartPageItem);

                            biwi.Context = Context;
                            // The panel name is built with the current culture; for position 2 it
                            // becomes "DWSPanel_2".
                            biwi.DefaultWorkspaceKey = "DWSPanel_" + spi.LayoutPosition.ToString(System.Globalization.CultureInfo.CurrentCulture);
                            biwi.Run();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the help explorer tool window.
        /// </summary>
        private void LoadHelpExplorer()
        {
            // register help explorer workitem 
            IHelpExplorerWorkItem wi = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.HelpExplorerWorkItem") as IHelpExplorerWorkItem;
            if (wi != null)
            {
                // The help tool window is attached to the start page smart part, so this must run
                // after InternalRun has created it.
                wi.CreateToolWindow(StartPageSmartPart);
            }
        }

        void Refresh(IStartPageItem obj)
        {
            if (obj != null)
            {
                obj.Refresh();
            }
        }

        private void AddToStartePageItems(IStartPageItem iStartPageItem)
        {
            Guard.ArgumentNotNull(iStartPageItem, "WorkItem does not implement IStartPageItem interface.");
            startPageItems.Add(iStartPageItem);
        }

        private void RefreshAll()
        {
            // Each run appends its items again without clearing the list, so a rerun refreshes
            // both old and new entries.
            startPageItems.ForEach(Refresh);
        }

        /// <summary>
        /// Called to refresh the visual effect of the action.
        /// </summary>
        /// <param name="result">The result.</param>
        [ActionStatus("View.Refresh")]
        public void OnActionStatus(CommandStatusQueryResult result)
        {
            ActionStatusDefault.SetActive(result);
        }

        /// <summary>
        /// Refreshs the list view.
        /// </summary>
        [ActionTarget("View.Refresh")]
        public void OnRefreshList()
        {
            this.RefreshAll();
        }
    }
}
