namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Which columns typing in the combo box searches.
    /// </summary>
    public partial class XGridComboBox
    {
        /// <summary>Gets or sets which columns typing searches when none are set: the display members, or the bound member only.</summary>
        public SearchColumnsOption SearchColumnsOption { get; set; }
    }
}
