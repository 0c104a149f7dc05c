/*
 * Calls Lexinform by a LexinformParam choice, optionally with a search term, under a settable
 * application name.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IProgAufrufLexinformService
	{
		bool CallLexinform(LexinformConstants.LexinformParam lexinformParam);
		bool CallLexinformWithParam(LexinformConstants.LexinformParam lexinformParam, string strSchlagwort);
		string ApplicationName
		{
			get;
			set;
		}
	}
}
