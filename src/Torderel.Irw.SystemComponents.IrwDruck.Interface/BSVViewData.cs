using System;
namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// Power-of-two values allow combinations, e.g. Fibu | Kost = 20. The same holds for the two
    /// enums below.
    /// </summary>
    [Flags]
    public enum BSVApplicationTyp
    {
        Allgemein = 1,
        Anlag = 2,
        Fibu = 4,
        Jahresabschluss = 8,
        Kost = 16,
        Mahnwesen = 32,
        /// <summary>
        /// The dunning application under its stored key "Mahn": the same value as Mahnwesen.
        /// </summary>
        Mahn = Mahnwesen,
    }
    [Flags]
    public enum BSVMahnMahnstufe
    {
        Mahnstufe1 = 1,
        Mahnstufe2 = 2,
        Mahnstufe3 = 4,
    }
    [Flags]
    public enum BSVSprache
    {
        deDE = 1,
        deAT = 2,
        enGB = 4,
        frFR = 8,
        esES = 16,
        itIT = 32
    }
}
