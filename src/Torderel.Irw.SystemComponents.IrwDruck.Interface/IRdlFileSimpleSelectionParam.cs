/*
 * Parameters for picking one RDL file by name and origin character within an application, document
 * type and evaluation type; CreateParam builds a filled instance for a given work item.
 */
using Torderel.Framework.WorkItemModel;




namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
	public interface IRdlFileSimpleSelectionParam
	{
		#region Properties [public]
		string SelectName { get; set; }
		char SelectHerkunft { get; set; }

		string Anwendung { get; set; }
		string Dokumententyp { get; set; }
		string Auswertungstyp { get; set; }

		// optional
		string SBasisName { get; set; }
		string LableText { get; set; }
		string NeuLinkText { get; set; }
		#endregion



		#region Methods Generators [public]
		RdlFileSimpleSelectionParam CreateParam(WorkItem oWorkItem, string strAnwendung, string strAuswerungstyp, string strDokumententyp, bool fNeuanlageZulaessig, string strLableText, char chSelectHerkunft, string strSelectName);
		#endregion
	}
}
