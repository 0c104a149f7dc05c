namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// The type of requested change state.
    /// </summary>
    public enum ChangeStateRequestType
    {
        /// <summary>
        /// Switches the application to the operation scope
        /// </summary>
        SwitchTo = 0,

        /// <summary>
        /// starts the preconfigured operation
        /// </summary>
        DoAction = 1
    }
}
