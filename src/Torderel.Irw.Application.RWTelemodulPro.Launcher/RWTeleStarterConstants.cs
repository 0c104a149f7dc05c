/*
 * Collects the GUIDs and the ProgID that identify the launcher's COM server, its class factory and
 * the IRWTelemodul interface.
 */
namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    public static class RWTeleStarterConstants
    {
        /// <summary>
        /// zweiter Type Lib guid zur IClassfactory
        /// </summary>
        public const string ClassFactoryInterfaceId = "00000001-0000-0000-C000-000000000046";

        /// <summary>
        /// These are the standard COM ids for IDispatch and IUnknown, kept next to the class
        /// factory id.
        /// </summary>
        public const string DispatchInterfaceId = "00020400-0000-0000-C000-000000000046";
        public const string UnknownInterfaceId = "00000000-0000-0000-C000-000000000046";

        public const string ClassFactoryClsId = "E5A9F2B5-7EBF-40BD-8C3D-91E2E7E82233";
        public const string ServerClsId = "C8ADBCCC-5684-4912-AD24-1D6A1C6D976C";

        public const string IRWTelemodulInterfaceId = "CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340";

        public const string ServerProgId = "Torderel.Irw.Telemodul.Starter";
    }
}
