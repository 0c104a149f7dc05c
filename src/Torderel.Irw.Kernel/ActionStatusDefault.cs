namespace Torderel.Irw.Kernel
{
    using Torderel.Framework.ActionModel;

    /// <summary>
    /// The status settings the [ActionStatus] methods of the application give their actions.
    /// </summary>
    public static class ActionStatusDefault
    {
        /// <summary>
        /// Shows the action and lets it run.
        /// </summary>
        /// <param name="status">The status the action manager asks for.</param>
        public static void SetActive(CommandStatusQueryResult status)
        {
            status.SetActive();
        }

        /// <summary>
        /// Shows the action, but it cannot run.
        /// </summary>
        /// <param name="status">The status the action manager asks for.</param>
        public static void SetInactive(CommandStatusQueryResult status)
        {
            status.SetInactive();
        }

        /// <summary>
        /// Hides the action.
        /// </summary>
        /// <param name="status">The status the action manager asks for.</param>
        public static void SetInvisible(CommandStatusQueryResult status)
        {
            status.SetInvisible();
        }
    }
}
