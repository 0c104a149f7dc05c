namespace Torderel.Irw.Kernel.DirectStart
{
    /// <summary>
    /// application constants of the DirectStart Framework.
    /// </summary>
    public static class DirectStartConstants
    {
        /// <summary>
        /// launches the direct start server in a single working item.
        /// </summary>
        public const string LaunchedAsServerWorkItem = "Torderel.Irw.Kernel.DirectStart.LaunchedAsServerWorkItem";

        /// <summary>
        /// The launched as server work item state.
        /// </summary>
        public const string LaunchedAsServerWorkItemState = "Torderel.Irw.Kernel.DirectStart.LaunchedAsServer";

        /// <summary>
        /// The client created connection work item state.
        /// </summary>
        public const string ClientCreatedConnectionWorkItemState = "Torderel.Irw.Kernel.DirectStart.ClientCreatedConnection";

        /// <summary>
        /// The active direct start handler state.
        /// </summary>
        public const string ActiveDirectStartHandlerState = "Torderel.Irw.Kernel.DirectStart.ActiveDirectStartHandler";

        /// <summary>
        /// The direct start classifier state.
        /// </summary>
        public const string DirectStartClassifierState = "Torderel.Irw.Kernel.DirectStart.DirectStartClassifier";
    }
}
