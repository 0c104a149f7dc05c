/*
 * Parameters and results of an RDL file dialog: the dialog type and the lists limiting which
 * applications, document types, evaluation types and origins are shown go in, and the chosen file
 * comes back in the Result properties.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
  public interface IRdlFileParam
  {
    #region Properties [public]
    RdlFileParam.EnumDialogTyp DialogTyp { get; set; }
    bool MultiSelect { get; set; }
    string NeuName { get; set; }
    string NeuHerkunftt { get; set; }
    string[] ListeAnzeigeAnwendung			{ get; set; }
    string[] ListeAnzeigeDokumententyp	{ get; set; }
    string[] ListeAnzeigeAuswertungstyp { get; set; }
    char[] ListeAnzeigeHerkunft			{ get; set; }
    string VorschlagsName { get; set; }
    char VorschlagsHerkunft { get; set; }
    string SBasisName { get; set; }


    /// <summary>
    /// These hold the choice made in the dialog; IsResultOk has no setter, so its value comes from
    /// the implementation.
    /// </summary>
    string ResultAnwendung { get; set; }
    string ResultAuswertungstyp { get; set; }
    string ResultDokumententyp { get; set; }
    char ResultHerkunft { get; set; }
    string ResultName { get; set; }


    bool IsResultOk { get; }
    #endregion



    #region Methods Generators [public]
    /// <summary>
    /// The three generators return a filled RdlFileParam for opening, saving without a base, and
    /// administering files.
    /// </summary>
    RdlFileParam CreateDialogOpen(string strAnwendung, string strAuswerungstyp, string strDokumententyp, char[] chaHerkunft);

    RdlFileParam CreateDialogSaveOhneBasis(string strNeuAnwendung, string strNeuAuswerungstyp, string strNeuDokumententyp, char[] chNeuHerkunft, string strVorschlagsname, char chVorschlagsHerkunft);

    RdlFileParam CreateDialogAdministrate(string strAnwendung, string strAuswerungstyp, string strDokumententyp, char[] chaHerkunft);
    #endregion
  }
}
