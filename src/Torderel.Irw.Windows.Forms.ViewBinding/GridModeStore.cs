using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// The mode of a grid before a switch (see <see cref="GridListBrowserExtensions.SwitchToVirtualMode"/>), so
    /// that <see cref="GridListBrowserExtensions.ResetToStore"/> can put it back.
    /// </summary>
    public class GridModeStore
    {
        /// <summary>Gets or sets the grid mode.</summary>
        public GridMode GridMode { get; set; }

        /// <summary>Gets or sets what a click on a column header does.</summary>
        public GridHeaderClickAction HeaderClickAction { get; set; }

        /// <summary>Gets or sets the simple search provider.</summary>
        public ISimpleSearchProvider SimpleSearchProvider { get; set; }
    }
}
