namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Collections.Generic;
    using Torderel.Framework;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    /// <summary>
    /// Work Item to handle messages and events
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.StartPageConfigWorkItem")]
    [ActionContext("Application")]
    public class StartPageConfigWorkItem : ApplicationWorkItemBase
    {
        private StartPagesConfigurationSetup setup;
        private StartPageParameter spp;

        [ServiceDependency(Type = typeof(IWorkItemManager))]
        public IWorkItemManager WorkItemManager
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the setup.
        /// </summary>
        /// <value>The setup.</value>
        [ConfigurationDependency(typeof(StartPagesConfigurationSetup))]
        public StartPagesConfigurationSetup Setup
        {
            get { return setup; }
            set { setup = value; }
        }

        /// <summary>
        /// Constructor for the ObjectBuilder
        /// </summary>
        [InjectionConstructor]
        public StartPageConfigWorkItem()
        {
        }

        /// <summary>
        /// Releases the resources used by the <see cref="StartPageConfigWorkItem"/> class.
        /// </summary>
        /// <param name="disposing">True if the method was called by user code, otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called, when work item run
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
        }

        /// <summary>
        /// Called when the WorkItem is terminated.
        /// </summary>
        protected override void OnTerminated()
        {
            Tracer.Information(TraceCategories.Default, "StartPageConfigWorkItem: OnTerminated");
            base.OnTerminated();
        }

        /// <summary>
        /// Starts the starpageconfig.
        /// </summary>
        private void RunStartPageConfig()
        {
            Tracer.Information(TraceCategories.Default, "StartPageConfigWorkItem: RunStartPageConfig");
            IStartPageWorkItem swi = WorkItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.StartPageWorkItem") as IStartPageWorkItem;
            if (swi != null)
            {
                WorkItemBase swibase = swi as WorkItemBase;
                // The parameter is built only on the first run and reused afterwards, so later
                // changes to Setup or to the application profile have no effect until this work
                // item is created again.
                if (spp == null)
                {
                    //fuer startpage und startpageitems haendisch Context setzen:
                    swibase.Context = Context;

                    List<StartPageItem> itemList = new List<StartPageItem>();

                    //Parameter am Swi haendisch: Run(spp)
                    if (Setup != null && Setup.StartPages != null && Setup.StartPages.Count > 0)
                    {

                        foreach (StartPageSetup startpageSetup in Setup.StartPages)
                        {
                            // Profiles match case-insensitively, and only the first matching entry
                            // counts because of the break below.
                            if (!string.IsNullOrEmpty(startpageSetup.AppProfile) && (startpageSetup.AppProfile.Equals(Torderel.Irw.Kernel.ApplicationInstance.Profile, StringComparison.OrdinalIgnoreCase)))
                            {
                                if (startpageSetup.StartPageWorkItems != null && startpageSetup.StartPageWorkItems.Count > 0)
                                {
                                    // Positions start at 1 and follow config order; for three keys
                                    // they become 1, 2 and 3, which the start page turns into
                                    // panels DWSPanel_1 to DWSPanel_3.
                                    int pos = 1;
                                    foreach (StartPageWorkItemSetup workItemSetup in startpageSetup.StartPageWorkItems)
                                    {
                                        itemList.Add(new StartPageItem() { InfoWorkItemKey = workItemSetup.Key, LayoutPosition = pos++ });
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // With no matching profile or no keys, this work item terminates instead of
                    // showing an empty start page.
                    if (itemList.Count > 0)
                    {
                        spp = new StartPageParameter(itemList);
                        spp.Layout = StartPageLayout.OneColumn;
                        swi.Run(spp);
                    }
                    else
                    {
                        // Falls keine Startpage vorhanden, dann Prozess beenden (z.B. Applogon): 
                        this.Terminate();
                    }
                }
                else
                {
                    // The context is copied again on each rerun so the start page follows the
                    // latest main context.
                    swibase.Context = Context;
                    swi.Run(spp);
                }
            }
        }

        /// <summary>
        /// Reacts to the visualization of the call as action on the active page with the explicite event target.
        /// </summary>
        [ActionTarget("View.HomeWindow")]
        public void OnActionTargetHomeWindow()
        {
            RunStartPageConfig();
        }

        /// <summary>
        /// Called to refresh the action trigger, if it is possible to start the startpagesconfig.
        /// </summary>
        /// <param name="result">The result.</param>
        [ActionStatus("View.HomeWindow")]
        public void OnActionStatusHomeWindow(CommandStatusQueryResult result)
        {
            try
            {
                if (result != null)
                {
                    ActionStatusDefault.SetActive(result);
                }
            }
            catch (Exception exc)
            {
                Tracer.Error(TraceCategories.Default, exc);
            }
        }

        [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChanged", ThreadOption.UserInterface)]
        public virtual void OnMainContextChanged(object sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            if (e.Data != null)
            {
                // The context is taken over only when OB or WjBegin changed and the new context is
                // IsMandantBmj; other changes leave it as it was.
                if (e.Data.ContextChangeInfo.OBChanged || e.Data.ContextChangeInfo.WjBeginChanged)
                {
                    if (e.Data.NewContext.IsMandantBmj)
                    {
                        this.Context = e.Data.NewContext;
                    }
                }
            }
        }
    }
}
