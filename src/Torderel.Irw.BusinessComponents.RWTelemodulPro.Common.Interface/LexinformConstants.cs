/*
 * Holds the LexinformParam choices; None is 0 and the others follow in declared order.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public static class LexinformConstants
	{
		public enum LexinformParam
		{
			None,
			Lexinform,
			ElektronischesWissen,
			ElektronischesWissenAbc,
			ElektronischesWissenAbcCompact,
			ElektronischesWissenMitSchlagwort
		}
	}
}
