using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.ObjectExplorer;
using Torderel.Framework.PresentationModel.ToolWindows;

namespace Torderel.Framework.MicroParts.ToggleOverview
{
    /// <summary>
    ///     Toggles the overview: the navigation bar's tool window between pinned beside the sheets and minimized to
    ///     its tab, and back to the page last chosen in it.
    /// </summary>
    public interface IToggleOverviewUIHelper
    {
        /// <summary>Gets or sets the tool window of the navigation bar.</summary>
        IToolWindow NavigationBarToolWindow { get; set; }

        /// <summary>Gets or sets the page of the navigation bar last chosen.</summary>
        IObjectExplorerHostPage LastSelectedNavigationBarPage { get; set; }

        /// <summary>Gets whether the overview can be toggled now.</summary>
        bool CanToggle { get; }

        /// <summary>Minimizes the shown overview, or shows the minimized one on the page last chosen.</summary>
        void Toggle();
    }

    /// <summary>
    ///     The toggle helper of the framework, registered in the type catalog for <see cref="IToggleOverviewUIHelper"/>.
    /// </summary>
    [TypeCatalogEntry(typeof(IToggleOverviewUIHelper))]
    public class ToggleOverviewUIHelper : IToggleOverviewUIHelper
    {
        /// <inheritdoc />
        public IToolWindow NavigationBarToolWindow { get; set; }

        /// <inheritdoc />
        public IObjectExplorerHostPage LastSelectedNavigationBarPage { get; set; }

        /// <inheritdoc />
        public bool CanToggle
        {
            get
            {
                return this.NavigationBarToolWindow != null
                    && this.NavigationBarToolWindow.Visible
                    && (this.NavigationBarToolWindow.AllowUnpinning || !this.NavigationBarToolWindow.Pinned);
            }
        }

        /// <inheritdoc />
        public void Toggle()
        {
            if (!this.CanToggle)
            {
                return;
            }

            bool show = !this.NavigationBarToolWindow.Pinned;
            this.NavigationBarToolWindow.Pinned = show;
            if (show && this.LastSelectedNavigationBarPage != null)
            {
                this.LastSelectedNavigationBarPage.Selected = true;
            }
        }
    }
}
