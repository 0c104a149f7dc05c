/*
 * Creates, reads, writes and deletes RDL blocks; a selection is described by a parameter object
 * from NewBausteinServiceParam, and ReadBaustein returns the blocks it matches as a list.
 */
using System.Collections.Generic;

using Torderel.Irw.Kernel;



namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
	public interface IRdlBausteinService
	{
		RdlBausteinServiceParam NewBausteinServiceParam();

		RdlBaustein NewBaustein(IContext oContextIn, RdlBausteinServiceParam oParam);
		RdlBaustein NewBaustein(IContext oContextIn, RdlBausteinServiceParam oParam, RdlBaustein oBausteinQuelle);

		IList<RdlBaustein> ReadBaustein(IContext oContext, RdlBausteinServiceParam oParam);

		/// <summary>
		/// Takes the selection as single values instead of a parameter object and returns a string
		/// rather than blocks.
		/// </summary>
		string ReadBausteinSprache(IContext oContext, bool fWjUUnabhaengig, string strSptachId, char chHerkunft, string strAnwendung, string strKategorie1, string strKategorie2, string strKategorie3, string strNameIntern);


		void WriteBaustein(RdlBaustein oRdlBaustein);
		void WriteBaustein(IList<RdlBaustein> oListeRdlBausteine);


		void DeleteBaustein(RdlBaustein oRdlBaustein);
		void DeleteBausteinTotal(RdlBaustein oRdlBaustein);
	}
}
