using System.Collections.Generic;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.ToolWindows;

namespace Torderel.Framework.MicroParts.ContentAreaOptimizer
{
    /// <summary>
    ///     Gives the sheets the whole content area (theatre mode) by hiding the tool windows of a host, and
    ///     brings them back.
    /// </summary>
    public interface IContentAreaOptimizerService
    {
        /// <summary>Gets whether theatre mode is on.</summary>
        bool IsTheaterMode { get; }

        /// <summary>Gets whether theatre mode can be switched for the host: it is on, or a tool window is shown.</summary>
        /// <param name="toolWindowHost">The tool window host.</param>
        /// <returns>True when it can.</returns>
        bool CanToggleTheaterMode(IToolWindowHost toolWindowHost);

        /// <summary>Hides the shown tool windows of the host, or shows those it hid.</summary>
        /// <param name="toolWindowHost">The tool window host.</param>
        void ToggleTheaterMode(IToolWindowHost toolWindowHost);
    }

    /// <summary>
    ///     The optimizer of the framework, registered in the type catalog for <see cref="IContentAreaOptimizerService"/>.
    /// </summary>
    [TypeCatalogEntry(typeof(IContentAreaOptimizerService))]
    public class ContentAreaOptimizerService : IContentAreaOptimizerService
    {
        private readonly List<IToolWindow> hiddenToolWindows = new List<IToolWindow>();

        /// <inheritdoc />
        public bool IsTheaterMode { get; private set; }

        /// <inheritdoc />
        public bool CanToggleTheaterMode(IToolWindowHost toolWindowHost)
        {
            return toolWindowHost != null && (this.IsTheaterMode || toolWindowHost.FindToolWindow(w => w.Visible) != null);
        }

        /// <inheritdoc />
        public void ToggleTheaterMode(IToolWindowHost toolWindowHost)
        {
            if (!this.CanToggleTheaterMode(toolWindowHost))
            {
                return;
            }

            if (this.IsTheaterMode)
            {
                foreach (IToolWindow toolWindow in this.hiddenToolWindows)
                {
                    toolWindow.Visible = true;
                }

                this.hiddenToolWindows.Clear();
                this.IsTheaterMode = false;
                return;
            }

            // The search visits every tool window of the host; the shown ones are collected.
            toolWindowHost.FindToolWindow(w =>
            {
                if (w.Visible)
                {
                    this.hiddenToolWindows.Add(w);
                }

                return false;
            });
            foreach (IToolWindow toolWindow in this.hiddenToolWindows)
            {
                toolWindow.Visible = false;
            }

            this.IsTheaterMode = true;
        }
    }
}
