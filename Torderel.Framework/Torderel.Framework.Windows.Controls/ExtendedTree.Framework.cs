using System.ComponentModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The tree's ties to its work item and command bars.
    /// </summary>
    public partial class ExtendedTree : IExtendedDflContext
    {
        /// <summary>Gets or sets the work item that owns the tree.</summary>
        [DefaultValue(null)]
        public UIWorkItem OwnerWorkItem { get; set; }

        /// <summary>Gets or sets the host of the tree's context menus.</summary>
        [DefaultValue(null)]
        public ICommandBarHost CommandBarHost { get; set; }
    }
}
