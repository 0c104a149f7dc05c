/*
 * Declares two COM interfaces that are matched to external types by their GUIDs. TypeIdentifier
 * marks them as embedded local types, so type equivalence lets them stand in for full interop
 * definitions. IPDFParamManager returns a late-bound object for a parameter set ID, and
 * IPDFParamDisplay exposes a display name marshaled as a BSTR.
 */
namespace TORDEREL.PDFIntegration.Interop.PDFDirectorBase
{
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("6C5262CE-45EF-4D11-B850-12B3E37BCB4C")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IPDFParamDisplay
    {

        // UI-Name zurueckliefern. Dispatch-Id muss <> 0 sein, damit <MarshalAs> gueltig wird.
        string DisplayName
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
    }

    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("0EF59C44-E4D9-4551-938C-17D5A2E6DBD4")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IPDFParamManager
    {

        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object GetParamDisplayFromID([global::System.Runtime.InteropServices.InAttribute()] int lParamSetID);
    }
}
