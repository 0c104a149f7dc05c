namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Holds the main context of the application: the client and fiscal year the shell works on.
    /// Its implementation publishes the context switch to the modules.
    /// </summary>
    public interface IMainContextManager
    {
        /// <summary>The current main context.</summary>
        Context MainContext { get; set; }

        /// <summary>Sets up the main context when the shell starts.</summary>
        /// <param name="context">The first main context.</param>
        void InitMainContext(Context context);

        /// <summary>Opens the current main context again, so every module reloads.</summary>
        /// <returns>Whether the context was reopened.</returns>
        bool ReOpenMainContext();
    }

    /// <summary>
    /// The main context manager's switches: <see cref="Change"/> puts a new context instance in
    /// place, <see cref="Modify"/> patches the current instance.
    /// </summary>
    public interface IExtendedMainContextManager
    {
        /// <summary>Sets up the main context when the shell starts.</summary>
        /// <param name="context">The first main context.</param>
        void InitMainContext(Context context);

        /// <summary>Replaces the main context by the new instance.</summary>
        /// <param name="newContext">The new context.</param>
        /// <param name="closeAllMdiChilds">Whether every MDI window is closed first.</param>
        /// <returns>Whether the switch was made (false when cancelled).</returns>
        bool Change(Context newContext, bool closeAllMdiChilds);

        /// <summary>Takes the values of the new context into the current main context instance.</summary>
        /// <param name="newContext">The context whose values are taken.</param>
        /// <param name="closeAllMdiChilds">Whether every MDI window is closed first.</param>
        /// <returns>Whether the change was made (false when cancelled).</returns>
        bool Modify(Context newContext, bool closeAllMdiChilds);
    }
}
