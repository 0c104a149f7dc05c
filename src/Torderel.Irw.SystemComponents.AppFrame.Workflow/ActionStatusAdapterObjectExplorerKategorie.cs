/*
 * Keeps an object explorer page's visibility in step with the status of a bound action. The base
 * adapter gets a new GUID string as its key, with the page as target. On each status, ApplyStatus
 * writes the page's Visible flag only when it differs from the action's Visible value. When hiding
 * the page that is the selected explorer bar group, it moves the selection to the first page of
 * the host that is still visible. Errors during the update are traced and not rethrown.
 */
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel.ObjectExplorer;
using Infragistics.Win.UltraWinExplorerBar;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Interception of the enabled/disabled and visible/hidden status of an action for <see cref="IObjectExplorerHostPage"/>.
    /// <para>
    /// This is a copy of the implementation in Framework.
    /// Used to disable Workspace catgegories which should be invisible and therefore disabled.
    /// </para>
    /// </summary>
    internal sealed class ActionStatusAdapterObjectExplorerKategorie : ActionStatusAdapter
    {
        private readonly IObjectExplorerHostPage objectExplorerHostPage;

        public ActionStatusAdapterObjectExplorerKategorie(IObjectExplorerHostPage objectExplorerHostPage, IAction action)
            : base(System.Guid.NewGuid().ToString(), objectExplorerHostPage, action)
        {
            this.objectExplorerHostPage = objectExplorerHostPage;
        }

        protected override void ApplyStatus(IActionStatus actionStatus)
        {
            try
            {
                // A null status leaves the page as it is; no default visibility is applied here.
                if (actionStatus != null && this.objectExplorerHostPage != null)
                {
                    if (actionStatus.Visible == false)
                    {
                        // Visible is written only on a real change, so the selection handling
                        // below runs only when a shown page is hidden.
                        if (this.objectExplorerHostPage.Visible)
                        {
                            this.objectExplorerHostPage.Visible = false;
                            // The page was just set invisible, so the scan in
                            // SelectFirstVisiblePage skips it and picks another page.
                            if (this.objectExplorerHostPage.PlatformObject is UltraExplorerBarGroup && ((UltraExplorerBarGroup)this.objectExplorerHostPage.PlatformObject).Selected)
                            {
                                SelectFirstVisiblePage(this.objectExplorerHostPage.Host);
                            }
                        }
                    }
                    else if (!this.objectExplorerHostPage.Visible)
                    {
                        this.objectExplorerHostPage.Visible = true;
                    }
                }
            }
            catch (System.Exception exception)
            {
                Tracer.Error(TraceCategories.Default, exception);
            }
        }

        private static void SelectFirstVisiblePage(IObjectExplorerHost objectExplorerHost)
        {
            if (objectExplorerHost != null)
            {
                // Selects the first page in Pages order whose Visible is true; if no page is
                // visible, nothing is selected.
                foreach (IObjectExplorerHostPage page in objectExplorerHost.Pages)
                {
                    if (page != null && page.Visible)
                    {
                        page.Selected = true;
                        break;
                    }
                }
            }
        }
    }
}
