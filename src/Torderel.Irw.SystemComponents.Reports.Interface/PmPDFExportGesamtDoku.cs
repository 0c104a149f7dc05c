namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// The print manager's reading of <see cref="PrintManagerSettings.PDFExportGesamtDoku"/>: the
	/// same three values as <see cref="PDFExportGesamtDokuType"/>, named after what the document
	/// management output does with them.
	/// </summary>
	public enum PmPDFExportGesamtDoku
	{
		/// <summary>
		/// Each report is exported as a document of its own (0).
		/// </summary>
		JederBerichtAlsEigenesDokument = PDFExportGesamtDokuType.Val0_EinzelDokument,

		/// <summary>
		/// Each package is exported as a document of its own (1).
		/// </summary>
		JedesPaketAlsEigenesDokument = PDFExportGesamtDokuType.Val1_DokumentProPaket,

		/// <summary>
		/// Everything is collected and exported at the end as one document (2).
		/// </summary>
		AmEndeExportieren = PDFExportGesamtDokuType.Val2_GesamtDokument
	}
}
