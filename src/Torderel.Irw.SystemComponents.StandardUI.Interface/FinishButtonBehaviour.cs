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
        /// <summary>
        /// The main action finishes at once; only the middle steps can be chosen.
        /// </summary>
        Auto = 2,
    }
}
