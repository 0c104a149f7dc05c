/*
 * Two enums, print manager targets and PS types, each numbered from 0 in declared order.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public enum PrintManagerType
	{
		PC,
		RZ,
		DocOrg,
		Belegverwaltung,
		Email
	}
	public enum PSType
	{
		None,
		IRW_PS,
		RTF_PS
	}
}
