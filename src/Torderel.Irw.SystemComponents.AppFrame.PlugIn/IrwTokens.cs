/*
 * Defines fixed dotted string keys, each starting with "irw.", grouped into current-state, help,
 * printer and user sections. Because they are const, each value is compiled directly into the code
 * that references it.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.PlugIn
{
    /// <summary>
    /// Being internal and static, the keys can be referenced only inside this assembly, and the
    /// class holds no state and cannot be instantiated.
    /// </summary>
    internal static class IrwTokens
    {
        #region current tokens

        public const string CurrentIrwBm = @"irw.current.bm";
        public const string CurrentIrwBmj = @"irw.current.bmj";
        /// <summary>
        /// This value and the next contain uppercase letters, unlike most keys here. Default string
        /// equality is case-sensitive, so code matching these keys needs the exact casing.
        /// </summary>
        public const string CurrentIrwBmjPath = @"irw.current.BMJpath";
        public const string CurrentIrwBmPath = @"irw.current.BMpath";
        public const string CurrentMdtId = @"irw.current.mdtid";
        public const string IrwApplicationProfile = @"irw.appProfile";
        public const string IrwCurrentDerivat = @"irw.currentDerivat";
        public const string IrwDataDataPath = @"irw.data.datapath";
        /// <summary>
        /// The stored text is "irw.currentKnownDerivat", so lookups use that value regardless of
        /// the constant's name.
        /// </summary>
        public const string IrwInstalledKnownDerivat = @"irw.currentKnownDerivat";
        public const string IrwProgPath = @"irw.progpath";
        public const string IrwProgramDataPath = @"irw.program.datapath";
        public const string IrwProgramName = @"irw.programName";
        public const string IrwProgramVersion = @"irw.programVersion";

        #endregion

        #region help tokens

        public const string IrwDerivatHelpFileSuffix = @"irw.helpfile.derivat";

        #endregion

        #region printer settings

        public const string IrwDefaultPrinter = @"irw.defaultprinter";
        public const string IrwDefaultPrinterDuplex = @"irw.defaultprinterduplex";

        #endregion

        #region User tokens

        public const string IrwUserId = @"irw.userId";
        public const string IrwUser = @"irw.user";
        public const string IrwUserIdFix = @"irw.userIdFix";
        public const string IrwUserIdBm = @"irw.userIdBm";
        public const string IrwUserIdBmFix = @"irw.userIdBmFix";
        public const string IrwMode = @"irw.mode";

        #endregion
    }
}
