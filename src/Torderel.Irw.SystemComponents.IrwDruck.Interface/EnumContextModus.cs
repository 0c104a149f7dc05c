using System;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    [Flags]
    public enum EnumContextModus
    {
        /// <summary>
        /// Normal is 0, so HasFlag(Normal) is true for every value.
        /// </summary>
        Normal = 0,
        WJUnabhaengig = 1,
        BearterMandantenUnabhaengig = 2,
        /// <summary>
        /// Reads independently of the financial year like WJUnabhaengig, but the block's context
        /// is still handed to the data access, so its master data is set (unlike
        /// BearterMandantenUnabhaengig) and the block stays writable.
        /// </summary>
        NurSetzen = 4
    }
}
