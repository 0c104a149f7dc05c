// Stands in for the co-class of the PDF director's parameter manager (TORDEREL.PDFIntegration.Interop.PDFDirectorBase,
// a COM server of the maker's PDF tool). It implements the embedded interop interface (PDFDirectorInterop.cs), so it lives in the program
// and not in stubs/. On this machine the PDF tool is not installed: creating the manager fails as creating the
// unregistered COM class would.
namespace TORDEREL.PDFIntegration.Interop.PDFDirectorBase
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The PDF parameter manager: the parameter sets (security, page settings) of the PDF output.
    /// </summary>
    public class PDFParamManagerClass : IPDFParamManager
    {
        /// <summary>
        /// Creates the manager; the PDF tool's COM class is not registered here.
        /// </summary>
        public PDFParamManagerClass()
        {
            throw NotInstalled();
        }

        /// <summary>The PDF tool the parameter sets are meant for.</summary>
        public DVBSPDFBASE_PDFTOOL PDFTool
        {
            get { throw NotInstalled(); }
            set { throw NotInstalled(); }
        }

        /// <summary>Opens the parameter sets of the given owner.</summary>
        public void Init(string owner, string path)
        {
            throw NotInstalled();
        }

        /// <summary>The display data (name, owner) of a parameter set.</summary>
        public object GetParamDisplayFromID(int lParamSetID)
        {
            throw NotInstalled();
        }

        /// <summary>The parameter set with the given id.</summary>
        public object GetParamSetFromID(int lParamSetID)
        {
            throw NotInstalled();
        }

        /// <summary>Writes a changed parameter set back.</summary>
        public void SetParamSet(object paramSet)
        {
            throw NotInstalled();
        }

        private static COMException NotInstalled()
        {
            // REGDB_E_CLASSNOTREG: the COM class of the PDF parameter manager is not registered.
            return new COMException("Das PDF-Werkzeug ist auf diesem Rechner nicht installiert.", unchecked((int)0x80040154));
        }
    }
}
