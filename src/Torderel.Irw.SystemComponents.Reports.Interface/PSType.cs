/*
 * Enum with None (0) and two kinds, IRW_PS (1) and RTF_PS (2).
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	public enum PSType
	{
		None = 0,
		IRW_PS,
		RTF_PS
	}	
}
