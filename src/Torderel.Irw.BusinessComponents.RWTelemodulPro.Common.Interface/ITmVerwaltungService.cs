/*
 * Manages stored ITmVerwaltung entries. It queries lists and blob data, deletes by TMCase, finds
 * or assigns ids, and writes entry lists together with their blob lists. It also checks for hidden
 * files and checks Berater, Mandant and Jahr values.
 */
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using System.Collections.Generic;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface ITmVerwaltungService
	{
		ServiceResultValueBase<ITmVerwaltungList> Get(Context context, TmVerwaltungParams param);
		int Delete(Context context, ICollection<TMCase> idsToDelete);
		/// <summary>
		/// The entry is passed by ref, so the method can replace the caller's reference as well as
		/// return an int.
		/// </summary>
		int GetNextId(Context context, ref ITmVerwaltung tmlvCase);
		int GetExistingOrNextId(Context context, ref ITmVerwaltung tmlvCase);
		int GetExistingId(Context context, ITmVerwaltung tmlvCase);
		int GetExistingIdAndDelete(Context context, ref ITmVerwaltung tmlvCase);
		int Write(Context context, ITmVerwaltungList tmlvCaseList, ITmVerwaltung_BlobList tmlvCaseBlobList);
		ServiceResultValueBase<ITmVerwaltung_BlobList> GetBlobData(Context context, TmVerwaltungParams param);
		bool HasHiddenFiles(Context context);
		bool IsBmjAllowed(int? Berater, int? Mandant, int? Jahr);
		bool CheckBM(Context context, int berater, int mandant);
	}
}
