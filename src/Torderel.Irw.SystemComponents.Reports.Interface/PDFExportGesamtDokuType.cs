namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Gibt an, wie im PDF-Job die Teildokumente behandelt werden sollen.
	/// </summary>
	public enum PDFExportGesamtDokuType
	{
		/// <summary>
		/// One document for each report. Val2_GesamtDokument follows with the value 2.
		/// </summary>
		Val0_EinzelDokument = 0,

	        /// <summary>
        	/// Entspricht: Ordnerstruktur im Dateisystem
        	/// </summary>
        	Val1_DokumentProPaket = 1,

	        /// <summary>
        	/// Entspricht: komplette Ordnerstruktur einer Kanzlei / eines Rechenzentrums
	        /// </summary>
       		Val2_GesamtDokument
	}
}
