using System.ComponentModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The combo box's tie to its work item.
    /// </summary>
    public partial class ExtendedGridComboBox
    {
        /// <summary>Gets or sets the work item that owns the combo box; its drop-down grid shares it.</summary>
        [DefaultValue(null)]
        public UIWorkItem OwnerWorkItem
        {
            get { return this.DropDownControl.OwnerWorkItem; }
            set { this.DropDownControl.OwnerWorkItem = value; }
        }
    }

    /// <summary>
    ///     Which columns typing in the combo box searches.
    /// </summary>
    public partial class XGridComboBox
    {
        /// <summary>Gets or sets which columns typing searches: the display members, or the bound member only.</summary>
        public SearchColumnsOption SearchColumnsOption { get; set; }
    }
}
