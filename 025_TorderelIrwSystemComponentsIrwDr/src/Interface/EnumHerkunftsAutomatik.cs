using System;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    [Flags]
    public enum EnumHerkunftsAutomatik
    {
        /// <summary>
        /// Deaktiviert = 0 means no flag is set, and HasFlag(Deaktiviert) always returns true.
        /// </summary>
        Deaktiviert = 0,
        IvorKvorS = 1,
        ImitVorKmitVorSohneWj = 2
    }
}
