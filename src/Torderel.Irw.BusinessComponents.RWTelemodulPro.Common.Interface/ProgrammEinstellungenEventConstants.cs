namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public static class ProgrammEinstellungenEventConstants
	{
		/// <summary>
		/// Event topic published when the program settings change. Publisher and subscribers must
		/// use this exact string.
		/// </summary>
		public const string ProgrammEinstellungenChanged = "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProgrammEinstellungenChanged";
	}
}
