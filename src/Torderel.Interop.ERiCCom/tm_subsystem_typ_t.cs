/*
 * Enumerates eight subsystem values, numbered 0 through 7, which are used by the subsystem field
 * of tm_fehler_t.
 */
using System;
using System.Runtime.InteropServices;

namespace Torderel.Interop.ERiCCom
{
    [Guid("71B5E63F-3CDE-49E2-A408-98AB9AB70A03")]
    public enum tm_subsystem_typ_t
    {
        TM_GLOBAL = 0,
        TM_TRANSFER = 1,
        TM_CRYPT = 2,
        TM_IO = 3,
        TM_PLUGIN = 4,
        TM_PRINT = 5,
        TM_EXTERNAL = 6,
        TM_UTIL = 7
    }
}
