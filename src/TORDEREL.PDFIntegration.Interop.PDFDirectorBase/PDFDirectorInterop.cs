using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TORDEREL.PDFIntegration.Interop.PDFDirectorBase
{
    /// <summary>
    /// For type equivalence the scope Guid and the type name must match exactly. The member values
    /// cross COM as plain integers and must stay as they are.
    /// </summary>
    [TypeIdentifier("b2f1ed11-cc47-4cc8-afc8-dbcd082ce0e8", "TORDEREL.PDFIntegration.Interop.PDFDirectorBase.DVBSPDFBASE_PDFTOOL")]
    public enum DVBSPDFBASE_PDFTOOL
    {
        DVBSPDF_TOOL_UNKNOWN = 0,
        PSPDF_TOOL_NONE = 0,
        DVBSPDF_TOOL_SKYPDF = 1,
        DVBSPDF_TOOL_ADOBEPDF = 2,
        DVBSPDF_TOOL_ALL = 65535
    }

    /// <summary>
    /// No InterfaceType is given, so the CLR treats this interface as dual and binds through the
    /// vtable. Declaration order therefore defines the slots, unlike the dispatch interfaces used
    /// for printing.
    /// </summary>
    [Guid("6C5262CE-45EF-4D11-B850-12B3E37BCB4C")]
    [TypeIdentifier]
    [ComImport]
    public interface IPDFParamDisplay
    {
        string DisplayName
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>The owner of the parameter set (its DispId is not known from the code).</summary>
        string OwnerName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [ComImport]
    [Guid("0EF59C44-E4D9-4551-938C-17D5A2E6DBD4")]
    [TypeIdentifier]
    public interface IPDFParamManager
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT surfaces as a COMException rather than as a
        /// return value.
        /// </summary>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetParamDisplayFromID([In] int lParamSetID);

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetParamSetFromID([In] int lParamSetID);

        DVBSPDFBASE_PDFTOOL PDFTool
        {
            [DispId(6)]
            get;
            [DispId(6)]
            [param: In]
            set;
        }

        // Init and SetParamSet are called by the print managers; their slots and DispIds are not known from the code.

        /// <summary>Opens the parameter sets of the given owner.</summary>
        void Init([In, MarshalAs(UnmanagedType.BStr)] string owner, [In, MarshalAs(UnmanagedType.BStr)] string path);

        /// <summary>Writes a changed parameter set back.</summary>
        void SetParamSet([In, MarshalAs(UnmanagedType.IDispatch)] object paramSet);
    }

    [TypeIdentifier]
    [ComImport]
    [Guid("6B9B564A-DD68-4308-8125-85069F5813F1")]
    public interface IPDFParamset
    {
        object SecuritySettings { [DispId(1)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>The compression and page settings (an IPDFPageSettingSettings); its DispId is not known from the code.</summary>
        object CompressOptionSettings { [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }
}
