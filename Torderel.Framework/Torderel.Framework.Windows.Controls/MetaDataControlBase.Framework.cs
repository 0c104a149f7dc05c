using System.ComponentModel;
using Torderel.Framework.PresentationModel;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The edit control's tie to its work item.
    /// </summary>
    public abstract partial class MetaDataControlBase : IExtendedDflContext
    {
        /// <summary>Gets or sets the work item that owns the control (its actions and context menus).</summary>
        [DefaultValue(null)]
        public UIWorkItem OwnerWorkItem { get; set; }
    }
}
