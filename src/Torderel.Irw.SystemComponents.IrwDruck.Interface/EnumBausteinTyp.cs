using System;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    [Flags]
    public enum EnumBausteinTyp
    {
        Baustein = 1,
        BausteinKopf = 2,
        /// <summary>
        /// 3 has the same bits as Baustein | BausteinKopf, so only equality tells these values
        /// apart.
        /// </summary>
        BausteinFuss = 3,
        FliestextMahn = 4,
        /// <summary>
        /// A block holding RDL, the kind the block management (BSV) reads and creates.
        /// </summary>
        Rdl = 5
    }
}
