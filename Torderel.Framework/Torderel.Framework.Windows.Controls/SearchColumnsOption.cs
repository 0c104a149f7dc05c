namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Which columns typing in a <see cref="XGridComboBox"/> searches when no search columns are set.
    /// </summary>
    public enum SearchColumnsOption
    {
        /// <summary>The display members (all visible columns when none are set).</summary>
        UseAllDisplayMembers,
        /// <summary>The bound member (the value member) only.</summary>
        BindingMember
    }
}
