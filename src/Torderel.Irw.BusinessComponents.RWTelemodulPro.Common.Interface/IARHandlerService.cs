namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Shows the PDF reports of the transmissions in the program registered for PDF files.
    /// </summary>
    public interface IARHandlerService
    {
        /// <summary>
        /// Opens the report document in the registered PDF reader.
        /// </summary>
        /// <param name="strDoc">The report document.</param>
        void ShowPDF(string strDoc);
    }
}
