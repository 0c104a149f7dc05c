/*
 * Receives calls from the COM event source on the _IERiCEvents interface and forwards each one to
 * a managed delegate. The event provider creates one helper per added handler and sets one
 * delegate field and the cookie from Advise. For a given helper, only that event's method reaches
 * a handler; the others return 0.
 */
using System.Runtime.InteropServices;

namespace Torderel.Interop.ERiCCom
{
    /// <summary>
    /// Hidden in the type library and exposing no class interface, so COM sees the object only
    /// through its _IERiCEvents implementation.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IERiCEvents_SinkHelper : _IERiCEvents
    {
        public _IERiCEvents_ShowMsgBoxEventHandler m_ShowMsgBoxDelegate = null;
        public _IERiCEvents_EricInitProgressDialogEventHandler m_EricInitProgressDialogDelegate = null;
        public _IERiCEvents_EricUpdateProgressDialogEventHandler m_EricUpdateProgressDialogDelegate = null;
        public _IERiCEvents_EricCloseProgressDialogEventHandler m_EricCloseProgressDialogDelegate = null;
        public _IERiCEvents_EricGlobalProgressCallEventHandler m_EricGlobalProgressCallDelegate = null;
        public _IERiCEvents_EricProgressCallEventHandler m_EricProgressCallDelegate = null;
        /// <summary>
        /// Cookie from IConnectionPoint.Advise. The provider passes it to Unadvise when the
        /// matching handler is removed, so it must not change while the helper is registered.
        /// </summary>
        public int m_dwCookie = 0;
        /// <summary>
        /// With no delegate set, returns 0 (the int default) to the COM caller; otherwise returns
        /// whatever the handler returns.
        /// </summary>
        public int ShowMsgBox(string a_szMsg, string a_szTitle, int a_pbButton)
        {
            return m_ShowMsgBoxDelegate != null ? m_ShowMsgBoxDelegate(a_szMsg, a_szTitle, a_pbButton) : default;
        }
        /// <summary>
        /// Passes all twelve arguments through unchanged and in order; like every method here,
        /// returns 0 when its field is null.
        /// </summary>
        public int EricInitProgressDialog(string bsPartnerName, string bsSoftwareHouseName, string bsProductName, string bsProductVersion, string bsVendorName, string bsMsgBoxTitle, string bsDialogTitle, string bsMsg, string bsOperation, string bsEricApi, short nSessionState, short nProcessStep)
        {
            return m_EricInitProgressDialogDelegate != null ? m_EricInitProgressDialogDelegate(bsPartnerName, bsSoftwareHouseName, bsProductName, bsProductVersion, bsVendorName, bsMsgBoxTitle, bsDialogTitle, bsMsg, bsOperation, bsEricApi, nSessionState, nProcessStep) : default;
        }
        public int EricUpdateProgressDialog(string bsEricProgress, string bsEricNutzdaten, string bsEricResult, string bsEricStellennummer, string bsEricReferenzNr, string bsEricAntragsnummer, string bsEricIdsToSign, string bsEricDatenartversion, string bsXmlDokumentDatenartversion, string bsEricApiFunktion, short nEricFuncReturn, short nBytesSent)
        {
            return m_EricUpdateProgressDialogDelegate != null ? m_EricUpdateProgressDialogDelegate(bsEricProgress, bsEricNutzdaten, bsEricResult, bsEricStellennummer, bsEricReferenzNr, bsEricAntragsnummer, bsEricIdsToSign, bsEricDatenartversion, bsXmlDokumentDatenartversion, bsEricApiFunktion, nEricFuncReturn, nBytesSent) : default;
        }
        public int EricCloseProgressDialog()
        {
            return m_EricCloseProgressDialogDelegate != null ? m_EricCloseProgressDialogDelegate() : default;
        }
        public int EricGlobalProgressCall(string bsMessage, int nCurrentValue, int nMaxRange)
        {
            return m_EricGlobalProgressCallDelegate != null ? m_EricGlobalProgressCallDelegate(bsMessage, nCurrentValue, nMaxRange) : default;
        }
        public int EricProgressCall(string bsProgress, int nCurrentValue, int nMaxRange)
        {
            return m_EricProgressCallDelegate != null ? m_EricProgressCallDelegate(bsProgress, nCurrentValue, nMaxRange) : default;
        }
        /// <summary>
        /// Internal, so only code in this assembly, such as the event provider, can create helpers.
        /// </summary>
        internal _IERiCEvents_SinkHelper()
        {
        }
    }
}
