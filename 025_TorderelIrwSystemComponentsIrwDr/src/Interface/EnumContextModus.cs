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
        BearterMandantenUnabhaengig = 2
    }
}
