using System.ComponentModel;
using Torderel.Framework.PresentationModel;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The chart's tie to its work item.
    /// </summary>
    public partial class ExtendedChart : IExtendedDflContext
    {
        /// <summary>Gets or sets the work item that owns the chart.</summary>
        [DefaultValue(null)]
        public UIWorkItem OwnerWorkItem { get; set; }
    }
}
