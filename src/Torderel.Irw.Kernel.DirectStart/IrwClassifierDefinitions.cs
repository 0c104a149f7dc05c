namespace Torderel.Irw.Kernel.DirectStart
{
    /// <summary>
    /// Irw specific Classifier for DirectStart
    /// </summary>
    public static class IrwClassifierDefinitions
    {
        /// <summary>
        /// From IRW Kernel ProgramLink Contract 1.2 (supports CRM-212592)
        /// </summary>
        public const int ActionId = 43;

        /// <summary>
        /// From IRW Kernel ProgramLink Contract 1.2 (supports CRM-212592)
        /// </summary>
        public const int ClientGuid = 44;

        /// <summary>
        /// From IRW Kernel ProgramLink Contract 1.2 (supports CRM-212592)
        /// </summary>
        public const int ApplicationProfile = 45;

        /// <summary>
        /// From IRW Kernel ProgramLink Contract 1.2 (supports CRM-212592)
        /// </summary>
        public const int ExecuteAction = 49;
    }
}
