using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// The work item of the start page.
    /// </summary>
    public interface IStartPageWorkItem
    {
        /// <summary>
        /// Shows the start page and starts its info work items.
        /// </summary>
        /// <param name="startpageparams">Layout, title, help key and info work items of the page.</param>
        void Run(StartPageParameter startpageparams);
    }

    /// <summary>
    /// An info work item of the start page that can be refreshed.
    /// </summary>
    public interface IStartPageItem
    {
        /// <summary>Reads the shown data again.</summary>
        void Refresh();
    }

    /// <summary>
    /// An info work item of the start page and the panel it shows in.
    /// </summary>
    public class StartPageItem
    {
        /// <summary>Gets or sets the key of the info work item.</summary>
        public string InfoWorkItemKey { get; set; }

        /// <summary>Gets or sets the position (from 1) of the panel the item shows in.</summary>
        public int LayoutPosition { get; set; }
    }

    /// <summary>
    /// What the start page shows: its layout, title, help key and info work items.
    /// </summary>
    public class StartPageParameter
    {
        /// <summary>
        /// Initializes a new instance with the info work items.
        /// </summary>
        /// <param name="startPageItems">The info work items.</param>
        public StartPageParameter(IEnumerable<StartPageItem> startPageItems)
        {
            this.StartPageitemlist = new List<StartPageItem>(startPageItems ?? new StartPageItem[0]);
            this.Title = string.Empty;
            this.HelpKey = string.Empty;
        }

        /// <summary>Gets the info work items.</summary>
        public IList<StartPageItem> StartPageitemlist { get; private set; }

        /// <summary>Gets or sets the layout.</summary>
        public StartPageLayout Layout { get; set; }

        /// <summary>Gets or sets the title.</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets the key of the help topic.</summary>
        public string HelpKey { get; set; }
    }
}
