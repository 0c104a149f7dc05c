/*
 * Namespace-qualified identifiers for the nine option items of the program settings dialog.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public static class ProgrammEinstellungenDialogConstants
	{
		/// <summary>
		/// Each value is the namespace plus a short item name. Because the values are const they
		/// are compiled into callers, so changing one means rebuilding every assembly that uses it.
		/// </summary>
		public const string ExtendedLabelOptionAllgemeinItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem";
		public const string ExtendedLabelOptionAusgabeItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem";
		public const string ExtendedLabelOptionVerfahrenItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem";
		public const string ExtendedLabelOptionPfadeItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem";
		public const string ExtendedLabelOptionProxyItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem";
		public const string ExtendedLabelOptionBeraterItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem";
		public const string ExtendedLabelOptionMandantItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.MandantItem";
		public const string ExtendedLabelOptionUnternehmerItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UnternehmerItem";
		public const string ExtendedLabelOptionUebermittlerItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem";
	}
}
