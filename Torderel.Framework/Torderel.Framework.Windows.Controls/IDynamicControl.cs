namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     An editor control of a grid cell (in fast entry) whose selected text can be copied.
    /// </summary>
    public interface IDynamicControl
    {
        /// <summary>Gets the selected text of the editor.</summary>
        string SelectedText { get; }
    }
}
