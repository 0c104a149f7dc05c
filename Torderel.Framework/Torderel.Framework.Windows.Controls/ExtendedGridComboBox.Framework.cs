using System.ComponentModel;
using Torderel.Framework.PresentationModel;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The combo box's tie to its work item.
    /// </summary>
    public partial class ExtendedGridComboBox : IExtendedDflContext
    {
        /// <summary>Gets or sets the work item that owns the combo box; its drop-down grid shares it.</summary>
        [DefaultValue(null)]
        public UIWorkItem OwnerWorkItem
        {
            get { return this.DropDownControl.OwnerWorkItem; }
            set { this.DropDownControl.OwnerWorkItem = value; }
        }
    }
}
