/*
 * Provides the shared base for the Irw domain. It fixes the tracing domain to OPDomain.Irw and
 * declares the application codes that derived types cast to int when they build trace opcodes.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.BusinessComponents
{
    public abstract class IrwDomain : IOPCodeDefinition
    {
        protected const OPDomain DOMAIN = OPDomain.Irw;

        #region Fields
        // ReSharper disable InconsistentNaming
        protected enum Application
        {
            None = 0,
            Application = 2,
            Anlag = 3,
            Bilanz = 4,
            Buchen = 5,
            Common = 6,
            Fibu = 7,
            KontenZuordnungen = 8,
            Kost = 9,
            LuF = 10,
            Migration = 11,
            MwZv = 12,
            Sdd = 13,
            Stammdaten = 14,
            Wipro = 15,
            Zvkw = 16,
            SysCmp = 17,
            Hosting = 18,
            Kommunal = 19,
            Branchendaten = 20,
            Workflow = 21,
            /// <summary>
            /// Other is declared last but holds the value 1. Each code is an explicit number rather
            /// than a position, so a new member needs its own value.
            /// </summary>
            Other = 1
        }
        // ReSharper restore InconsistentNaming
        #endregion
    }
}
