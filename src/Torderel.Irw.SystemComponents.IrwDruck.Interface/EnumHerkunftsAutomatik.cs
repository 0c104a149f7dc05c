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
        ImitVorKmitVorSohneWj = 2,
        /// <summary>
        /// Origin automatic for the block management: the levels are read I before K before S,
        /// all from the database with the same context, like IvorKvorS.
        /// </summary>
        Standard_Datenbank = 4
    }
}
