/*
 * Declares the dual COM interface exposed by the telemodul launcher, callable both through
 * IDispatch and through its vtable, under the interface id held in RWTeleStarterConstants. COM
 * clients bind to the vtable by position, so the members must stay in their declared order.
 * PreserveSig makes each int result reach callers unchanged instead of being turned into an
 * exception.
 */
using System.Runtime.InteropServices;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    [ComVisible(true)]
    [Guid(RWTeleStarterConstants.IRWTelemodulInterfaceId)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRWTelemodul
    {
        [PreserveSig]
        int CloseTM();

        [PreserveSig]
        int WriteDom2File(string bstrFilename, string pIXMLDOMDocument2);

        /// <summary>
        /// The document travels as a raw IUnknown passed by reference, so the callee can hand a
        /// different COM object back to the caller.
        /// </summary>
        [PreserveSig]
        int ReadDomFromFile(string bstrFilename, [MarshalAs(UnmanagedType.IUnknown)] ref object pIXMLDOMDocument2);

        [PreserveSig]
        void SendFile(string bstrFilename);

        [PreserveSig]
        void Dispose();

        [PreserveSig]
        void SendFile(string bstrFilename, int mdtId, int berater, int mandant, int wjBegin);

        [PreserveSig]
        int WriteDom2File(string bstrFilename, string pIXMLDOMDocument2, int mdtId, int berater, int mandant, int wjBegin);

        [PreserveSig]
        void SendFile(string bstrFilename, string dataBaseInfoString, int mdtId, int berater, int mandant, int wjBegin);

        [PreserveSig]
        int WriteDom2File(string bstrFilename, string pIXMLDOMDocument2, string dataBaseInfoString, int mdtId, int berater, int mandant, int wjBegin);

        [PreserveSig]
        void SendFileDUEFormulare(string bstrFilename, int mdtId, int berater, int mandant, int wjBegin);

        [PreserveSig]
        int WriteDom2FileDUEFormulare(string bstrFilename, string pIXMLDOMDocument2, int mdtId, int berater, int mandant, int wjBegin);

        [PreserveSig]
        int IsDatenbankModusAktiv();

        [PreserveSig]
        System.IntPtr GetMainWindowHandle();
    }
}
