/*
 * Connects managed delegates to a COM object's outgoing event interface using the connection-point
 * protocol. The constructor keeps only a weak reference to the container. The first add call runs
 * Init, which looks up the connection point and creates the shared list of sink helpers. Each add
 * call creates a new sink helper, registers it with Advise, and stores the returned cookie and the
 * one delegate it carries. Each remove call finds the first helper holding an equal delegate and
 * unregisters it by cookie; when that was the last helper of any kind, it releases the connection
 * point, so a later add starts over through Init. Every add and remove call locks on the instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Torderel.Interop.ERiCCom
{
    internal sealed partial class _IERiCEvents_EventProvider : _IERiCEvents_Event, IDisposable
    {
        /// <summary>
        /// Weak, so the provider does not keep the COM container alive. Init reads Target, so the
        /// container must still be reachable when the first handler is added; otherwise the cast
        /// yields null and the FindConnectionPoint call throws NullReferenceException.
        /// </summary>
        private readonly System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler, for all six event kinds in a single list. It is
        /// null before Init and after the last helper is removed, at the same moments as
        /// m_ConnectionPoint, so a non-null list in a remove method means the connection point is
        /// live.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means not connected; every add method tests this field to decide whether Init must
        /// run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Runs only under the instance lock, from an add method, when m_ConnectionPoint is null.
        /// It resolves the connection point for the interface identifier built from the byte array,
        /// then starts a fresh, empty helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            Guid tmpIID = new Guid(new byte[] { 0x2F, 0xEF, 0xAB, 0xD4, 0xC2, 0x79, 0xDD, 0x49, 0x9D, 0x6D, 0xCA, 0x40, 0x2A, 0x6D, 0xE3, 0x6D });
            var pConnPointContainer = (IConnectionPointContainer)m_wkConnectionPointContainer.Target;
            // The connection point arrives through the out parameter and is stored in the field
            // only after the call returns, so a throwing lookup leaves the provider unconnected.
            pConnPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// Registers the handler as its own COM sink. Each call does a separate Advise, so adding
        /// the same delegate twice gives two cookies, and the handler is called twice per event.
        /// </summary>
        public void add_ShowMsgBox(_IERiCEvents_ShowMsgBoxEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();
                var tmpSinkHelper = new _IERiCEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise runs before the delegate is assigned, so an event raised in between
                // reaches the helper with a null delegate and gets 0 back. If Advise throws, the
                // helper is never added to the list.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_ShowMsgBoxDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }
        /// <summary>
        /// Removes only the first helper whose ShowMsgBox delegate equals the handler (same method
        /// and target). Helpers for other event kinds are skipped because this field is null in
        /// them. Returns quietly when nothing is connected or nothing matches.
        /// </summary>
        public void remove_ShowMsgBox(_IERiCEvents_ShowMsgBoxEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                // tmpCnt is the count before removal, so a value of 1 means the list becomes
                // empty. Example: with helpers A and B, removing A sees 2 and keeps the connection
                // point; removing B afterwards sees 1 and releases it.
                int tmpCnt = m_aEventSinkHelpers.Count;
                for (int tmpIndx = 0; tmpIndx < tmpCnt; tmpIndx++)
                {
                    var tmpSinkHelper = (_IERiCEvents_SinkHelper)m_aEventSinkHelpers[tmpIndx];
                    if (tmpSinkHelper.m_ShowMsgBoxDelegate != null && tmpSinkHelper.m_ShowMsgBoxDelegate.Equals(handler))
                    {
                        // The break right after this block stops the loop before it can use the
                        // shifted indices and the stale tmpCnt.
                        m_aEventSinkHelpers.RemoveAt(tmpIndx);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if (tmpCnt <= 1)
                        {
                            // Drops the wrapper's reference to the connection point, then clears
                            // both fields together so the next add runs Init and looks the
                            // connection point up again.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as add_ShowMsgBox; only the delegate field set on the helper differs.
        /// </summary>
        public void add_EricInitProgressDialog(_IERiCEvents_EricInitProgressDialogEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();
                var tmpSinkHelper = new _IERiCEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_EricInitProgressDialogDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }
        /// <summary>
        /// Same matching and release rules as remove_ShowMsgBox, comparing the init-progress-dialog
        /// field.
        /// </summary>
        public void remove_EricInitProgressDialog(_IERiCEvents_EricInitProgressDialogEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int tmpCnt = m_aEventSinkHelpers.Count;
                for (int tmpIndx = 0; tmpIndx < tmpCnt; tmpIndx++)
                {
                    var tmpSinkHelper = (_IERiCEvents_SinkHelper)m_aEventSinkHelpers[tmpIndx];
                    if (tmpSinkHelper.m_EricInitProgressDialogDelegate != null && tmpSinkHelper.m_EricInitProgressDialogDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndx);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        // Because the list is shared, release happens only when this was the last
                        // helper of any event kind, not the last of this kind.
                        if (tmpCnt <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as add_ShowMsgBox, storing the handler in the update-progress-dialog field.
        /// </summary>
        public void add_EricUpdateProgressDialog(_IERiCEvents_EricUpdateProgressDialogEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();
                var tmpSinkHelper = new _IERiCEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_EricUpdateProgressDialogDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }
        /// <summary>
        /// Same matching and release rules as remove_ShowMsgBox, comparing the
        /// update-progress-dialog field.
        /// </summary>
        public void remove_EricUpdateProgressDialog(_IERiCEvents_EricUpdateProgressDialogEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int tmpCnt = m_aEventSinkHelpers.Count;
                for (int tmpIndx = 0; tmpIndx < tmpCnt; tmpIndx++)
                {
                    var tmpSinkHelper = (_IERiCEvents_SinkHelper)m_aEventSinkHelpers[tmpIndx];
                    if (tmpSinkHelper.m_EricUpdateProgressDialogDelegate != null && tmpSinkHelper.m_EricUpdateProgressDialogDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndx);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if (tmpCnt <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as add_ShowMsgBox, storing the handler in the close-progress-dialog field.
        /// </summary>
        public void add_EricCloseProgressDialog(_IERiCEvents_EricCloseProgressDialogEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();
                var tmpSinkHelper = new _IERiCEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_EricCloseProgressDialogDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }
        /// <summary>
        /// Same matching and release rules as remove_ShowMsgBox, comparing the
        /// close-progress-dialog field.
        /// </summary>
        public void remove_EricCloseProgressDialog(_IERiCEvents_EricCloseProgressDialogEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int tmpCnt = m_aEventSinkHelpers.Count;
                for (int tmpIndx = 0; tmpIndx < tmpCnt; tmpIndx++)
                {
                    var tmpSinkHelper = (_IERiCEvents_SinkHelper)m_aEventSinkHelpers[tmpIndx];
                    if (tmpSinkHelper.m_EricCloseProgressDialogDelegate != null && tmpSinkHelper.m_EricCloseProgressDialogDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndx);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if (tmpCnt <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as add_ShowMsgBox, storing the handler in the global-progress field.
        /// </summary>
        public void add_EricGlobalProgressCall(_IERiCEvents_EricGlobalProgressCallEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();
                var tmpSinkHelper = new _IERiCEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_EricGlobalProgressCallDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }
        /// <summary>
        /// Same matching and release rules as remove_ShowMsgBox, comparing the global-progress
        /// field.
        /// </summary>
        public void remove_EricGlobalProgressCall(_IERiCEvents_EricGlobalProgressCallEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int tmpCnt = m_aEventSinkHelpers.Count;
                for (int tmpIndx = 0; tmpIndx < tmpCnt; tmpIndx++)
                {
                    var tmpSinkHelper = (_IERiCEvents_SinkHelper)m_aEventSinkHelpers[tmpIndx];
                    if (tmpSinkHelper.m_EricGlobalProgressCallDelegate != null && tmpSinkHelper.m_EricGlobalProgressCallDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndx);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if (tmpCnt <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as add_ShowMsgBox, storing the handler in the progress-call field.
        /// </summary>
        public void add_EricProgressCall(_IERiCEvents_EricProgressCallEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();
                var tmpSinkHelper = new _IERiCEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_EricProgressCallDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }
        /// <summary>
        /// Same matching and release rules as remove_ShowMsgBox, comparing the progress-call field.
        /// </summary>
        public void remove_EricProgressCall(_IERiCEvents_EricProgressCallEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int tmpCnt = m_aEventSinkHelpers.Count;
                for (int tmpIndx = 0; tmpIndx < tmpCnt; tmpIndx++)
                {
                    var tmpSinkHelper = (_IERiCEvents_SinkHelper)m_aEventSinkHelpers[tmpIndx];
                    if (tmpSinkHelper.m_EricProgressCallDelegate != null && tmpSinkHelper.m_EricProgressCallDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndx);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if (tmpCnt <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException when the object does not implement
        /// IConnectionPointContainer. No connection is made here; that waits for the first add
        /// call.
        /// </summary>
        public _IERiCEvents_EventProvider(object pContainer)
        {
            m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)pContainer);
        }

        /// <summary>
        /// Runs Finalize directly, then calls GC.SuppressFinalize so the garbage collector does not
        /// run the finalizer a second time.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
