/*
 * Pairs a subsystem enum value with an integer code, laid out sequentially for native interop.
 */
using System;
using System.Runtime.InteropServices;

namespace Torderel.Interop.ERiCCom
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Guid("DF30A6CD-9BD9-4D7D-B491-AA07722247DF")]
    public struct tm_fehler_t
    {
        public tm_subsystem_typ_t subsystem;
        public int kode;
    }
}
