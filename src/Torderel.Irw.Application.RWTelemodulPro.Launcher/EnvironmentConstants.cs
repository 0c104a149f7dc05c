/*
 * Groups three sets of numeric codes: license kinds, components and data categories. Every value
 * is given explicitly, so the integers stay fixed when stored or compared; Component.Package is
 * the only negative one.
 */
namespace Torderel.Irw.Application.RWTelemodulPro.Launcher 
{
   public static class EnvironmentConstants
   {
      public enum LicenseType
      {
         NoSws = 0,
         Basis = 1,
         Derivat = 2,
         SwsComponent = 3,
         GenLicense = 4
      } //LicenseType

      public enum Component
      {
         Package = -1,
         Basis = 0,
         Derivat = 1,
         Data = 2,
         RWBasis = 3,
         ModulAnlag = 4,
         ModulKost = 5,
         StandardDataArchive = 6,
         MusterDataArchive = 7
      } //Component  

      public enum DataCategory
      {
         Data = 0,
         Import = 1,
         Export = 2,
         Settings = 3,
         Druckkomponenten = 4,
         Archiv = 5
      } //DataCategory

	}
}
