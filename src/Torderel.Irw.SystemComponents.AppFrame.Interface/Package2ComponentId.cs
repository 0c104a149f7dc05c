/*
 * Describes one package: its module type, derivative number, the ids of its basis, derivative and
 * data components, and how it is licensed. The protected constructor does all the work, and the
 * public overloads cast the ComponentType to int and pass either a LicenseType or a licence id.
 * Missing derivative and data ids fall back to the basis id, and the licence id is then either
 * given explicitly or taken from one of those ids.
 */
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    public class Package2ComponentId
    {
        public enum ComponentType
        {
            Unknown = -2,
            /// <summary>
            /// Package and Any share the value -1, so a comparison cannot tell them apart.
            /// </summary>
            Package = -1,
            // A package for every application instance; ReadConfigDb only considers these.
            Any = -1,
            Basis = 0,
            Derivat = 1,
            Data = 2,
            RWBasis = 3,
            OtherModul = 4
        }

        public enum LicenseType
        {
            NoSws = 0x00,
            Basis = 0x01,
            Derivat = 0x02,
            SwsComponent = 0x03,
            GenLicense = 0x04,
            // Licensed by the package's basis component.
            Licensed = Basis
        }

        public int Modul { get; set; }
        public int Derivat { get; set; }
        public string PackageId { get; set; }
        public string BasisId { get; set; }
        public string DerivatId { get; set; }
        public string DataId { get; set; }
        public LicenseType License { get; set; }
        public string LicenseId { get; set; }
        public string AlternativeInstallCheckComponentId { get; set; }
        public string MdtZaehlerFktName { get; set; }
        public int ProgrammEinstellungsderivatId { get; set; }

        /// <summary>
        /// Leaves every property at its default: License is NoSws, the ids are null, and no
        /// basis-id fallback is applied.
        /// </summary>
        public Package2ComponentId() {}

        protected Package2ComponentId(int modul, int derivat, string packageId, string basisId, string derivatId, string dataId, LicenseType licenseType, string licenseId, string altCheckId)
        {
            Modul = modul;
            Derivat = derivat;
            PackageId = packageId;
            BasisId = basisId;
            // These fallbacks must come before the licence step, which reads DerivatId.
            DerivatId = derivatId ?? basisId;
            DataId = dataId ?? basisId;
            License = licenseType;
            LicenseId = licenseId;
            // A non-empty licence id overrides the passed licenseType.
            if (!string.IsNullOrEmpty(LicenseId))
            {
                License = LicenseType.SwsComponent;
            }
            else
            {
                // Example: licenseType Derivat, basisId "B", derivatId null, no licence id gives
                // DerivatId "B" and LicenseId "B". NoSws, GenLicense or SwsComponent without an id
                // leave LicenseId null.
                LicenseId = (License == LicenseType.Basis ? BasisId : (License == LicenseType.Derivat ? DerivatId : null));
            }
            AlternativeInstallCheckComponentId = altCheckId;
        }

        public Package2ComponentId(
            ComponentType modul, 
            int derivat, 
            string packageId, 
            string basisId, 
            string derivatId, 
            string dataId, 
            LicenseType licenseType)
        : this((int)modul, derivat, packageId, basisId, derivatId, dataId, licenseType, null, null)
        {
        }

        /// <summary>
        /// Passes no licence id, so licensing follows licenseType.
        /// </summary>
        public Package2ComponentId(
            ComponentType modul,
            int derivat,
            string packageId,
            string basisId,
            string derivatId,
            string dataId,
            LicenseType licenseType,
            string altCheckId)
            : this((int)modul, derivat, packageId, basisId, derivatId, dataId, licenseType, null, altCheckId)
        {
        }

        /// <summary>
        /// Passes Basis as the type, so a null or empty licenseId gives Basis licensing with
        /// LicenseId set to BasisId, and any other value gives SwsComponent.
        /// </summary>
        public Package2ComponentId(
            ComponentType modul, 
            int derivat, 
            string packageId, 
            string basisId, 
            string derivatId, 
            string dataId, 
            string licenseId)
        : this((int)modul, derivat, packageId, basisId, derivatId, dataId, LicenseType.Basis, licenseId, null)
        {
        }

        public Package2ComponentId(
            ComponentType modul,
            int derivat,
            string packageId,
            string basisId,
            string derivatId,
            string dataId,
            string licenseId,
            string altCheckId)
            : this((int)modul, derivat, packageId, basisId, derivatId, dataId, LicenseType.Basis, licenseId, altCheckId)
        {
        }
    }
}
