namespace Torderel.Irw.Kernel.DirectStart
{
    /// <summary>
    /// The start modes.
    /// </summary>
    public enum LaunchMode
    {
        /// <summary>
        /// The run application.
        /// </summary>
        RunApp = 0,

        /// <summary>
        /// The run as server.
        /// </summary>
        RunAsServer = 1,

        /// <summary>
        /// The run for registration.
        /// </summary>
        RunForRegister = 2
    }
}
