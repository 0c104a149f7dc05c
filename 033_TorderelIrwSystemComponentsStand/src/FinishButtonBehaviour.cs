namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// When Finish is enabled: Activated means always, and LastPage means only on the last page.
    /// </summary>
    public enum FinishButtonBehaviour
    {
        /// <summary>
        /// Finish can be used on every page.
        /// </summary>
        Activated = 0,
        /// <summary>
        /// Finish only becomes available on the last page.
        /// </summary>
        LastPage = 1,
    }
}
