/*
 * Declares the operations on RdlReportObjekt records: existence checks, filtered reads, writes of
 * one or many, creating new or derived reports, renaming, deleting and a Test call. Lookups take
 * an IContext and either identifying strings with an origin char, or a RdlReportObjektServiceParam
 * as returned by CreateServiceParam.
 */
using System.Collections.Generic;

using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    public interface IRdlReportObjektService
	{
        bool Exist(IContext oContext, string strAnwendung, string strAuswertungstyp, string strDokumententyp, char chHerkunft, string strName);
        IList<RdlReportObjekt> Read(IContext oContext, RdlReportObjektServiceParam oParam, bool fReadOnly, bool fWJUnabhaengig);
        /// <summary>
        /// Takes the same filter and the same two flags as Read, but returns a single
        /// RdlReportObjekt instead of a list.
        /// </summary>
        RdlReportObjekt ReadOnReport(IContext oContext, RdlReportObjektServiceParam oParam, bool fReadOnly, bool fWJUnabhaengig);
		void Write(RdlReportObjekt oReport);
        void Write(IList<RdlReportObjekt> oReportListe);
		bool Exist(RdlReportObjekt oReport);
		RdlReportObjekt CreateReport(IContext oContext, string strAnwendung, string strAuswertungstyp, string strDokumententyp, string strName, char chHerkunft, string strSprache, int iGruppe1, int iGruppe2, int iGruppe3, string strRdl);
		/// <summary>
		/// These three overloads derive a report from an existing one, with a new name and origin
		/// and, in the longer ones, a new application, evaluation type, document type and context.
		/// </summary>
		RdlReportObjekt CreateReport(RdlReportObjekt oRdlReportObjekt, string strNewName, char chNewHerkunft);
		RdlReportObjekt CreateReport(RdlReportObjekt oRdlReportObjekt, string strNewAnwendung, string strNewAuswertungstyp, string strNewDokumententyp, string strNewName, char chNewHerkunft);
		RdlReportObjekt CreateReport(IContext oContext, RdlReportObjekt oRdlReportObjekt, string strNewAnwendung, string strNewAuswertungstyp, string strNewDokumententyp, string strNewName, char chNewHerkunft);
		RdlReportObjektServiceParam CreateServiceParam();
		void Delete(RdlReportObjekt oReport);
        void Delete(IContext oContext, RdlReportObjektServiceParam oParam, bool fSchreibschutzNichtBeachten);
		void Rename(RdlReportObjekt oRdlReportObjektNew, RdlReportObjekt oRdlReportObjektDelete);
		void Rename(RdlReportObjekt oRdlReportObjekt, string strNewAnwendung, string strNewAuswertungstyp, string strNewDokumententyp, string strNewName, char chNewHerkunft);
		void Test(IContext oContext);
    }
}
