/*
 * Exposes a COM-creatable server that turns each interface call into a static Events call raised
 * inside the running application. Results come back from Events or from the event data. A named
 * mutex is held by the constructing thread from the start, so every interface call blocks until
 * the StartAppFinished handler releases it. After that, each call takes and releases the mutex
 * around its work, so calls from different threads run one at a time. The write methods parse the
 * passed XML and hand it to handlers with the file name and case numbers; the read method
 * serializes what handlers loaded; the send methods split a path into case name and folder before
 * raising two events in order.
 */
using Torderel.Framework.EventModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.DirectStart;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using System.Windows.Forms;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients reach the class only through IRWTelemodul. The
    /// GUID and ProgId given here are the values GetComInfo reads for registration and
    /// unregistration.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [System.Runtime.InteropServices.GuidAttribute("C8ADBCCC-5684-4912-AD24-1D6A1C6D976C")]
    [System.Runtime.InteropServices.ProgId("Torderel.Irw.Telemodul.Starter")]
    public class RWTelemodulServer : IRWTelemodul
    {
        /// <summary>
        /// This flag is static, so every instance shares it, and each constructor resets it to
        /// false. The first StartAppFinished handler to run after a reset releases its mutex and
        /// sets the flag; later handlers open the mutex but skip the release.
        /// </summary>
        static bool isCreatedFinished = false;
        bool isCreated;
        /// <summary>
        /// Events_StartAppFinished replaces this field with a second handle to the same named
        /// mutex. Every later WaitOne, ReleaseMutex and Dispose uses that handle.
        /// </summary>
        Mutex waitForStart;
        /// <summary>
        /// A fresh GUID gives each instance its own mutex name, and the Local\ prefix puts that
        /// name in the session namespace.
        /// </summary>
        string name = @"Local\" + Guid.NewGuid();

        public RWTelemodulServer()
        {
            isCreatedFinished = false;
            // Passing true for initiallyOwned means the constructing thread owns the mutex at
            // once, so calls on other threads wait in WaitOne. Since only the owning thread can
            // release a mutex, the release in Events_StartAppFinished succeeds only if it runs on
            // this thread.
            waitForStart = new Mutex(true, name, out isCreated);
            Events.StartAppFinished += Events_StartAppFinished;
        }

        void Events_StartAppFinished(object sender, EventArgs e)
        {
            // Opens the existing named mutex again; isCreated comes back false because the
            // constructor already made it. Releasing through this handle releases the same kernel
            // object.
            waitForStart = new Mutex(false, name, out isCreated);
            if (!isCreatedFinished)
            {
                waitForStart.ReleaseMutex();
                isCreatedFinished = true;
            }
        }

        public int CloseTM()
        {
            // Waits until start has finished and no other thread is inside a call. The mutex is
            // re-entrant, so a thread that already owns it passes straight through.
            waitForStart.WaitOne();
            try
            {
                Events.RaiseCloseApp(this);
            }
            finally
            {
                waitForStart.ReleaseMutex();
            }
            // Returns 0 whatever the handlers did. If a handler throws, the exception goes to the
            // caller instead of this value.
            return 0;
        }

        /// <summary>
        /// Parses the XML string and raises the write event with the document and file name. The
        /// case numbers stay at TmXmlTaxData's defaults.
        /// </summary>
        public int WriteDom2File(string bstrFilename, string pIXMLDOMDocument2)
        {
            waitForStart.WaitOne();
            try
            {
                string singXmlDocumentString = pIXMLDOMDocument2;
                XmlDocument singnXmlDoc = new XmlDocument();
                try
                {
                    // If the XML is invalid, the error is shown and processing goes on, so
                    // handlers still receive a write event carrying this document.
                    singnXmlDoc.LoadXml(singXmlDocumentString);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(@"Bitte installieren Sie die neueste Version der DÜ Formulare/Rechnungswesen oder Toolbox");
                    Console.WriteLine(ex.Message);
                    MessageBox.Show(@"Bitte installieren Sie die neueste Version der DÜ Formulare/Rechnungswesen oder Toolbox", @"Telemodul DÜ Rechnungswesen", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                TmXmlTaxData data = new TmXmlTaxData();

                data.Filename = bstrFilename;
                data.XmlDocumentTorderel = singnXmlDoc;

                // The mutex is released only after the event handlers return, and also when one throws.
                Events.RaiseTmWriteDom2File(this, new DataEventArgs<TmXmlTaxData>(data));
            }
            finally
            {
                waitForStart.ReleaseMutex();
            }
            return 0;
        }

        /// <summary>
        /// Works like the two-argument overload, but also passes the case numbers mdtId, berater,
        /// mandant and wjBegin in the event data.
        /// </summary>
        public int WriteDom2File(string bstrFilename, string pIXMLDOMDocument2, int mdtId, int berater, int mandant, int wjBegin)
        {
            waitForStart.WaitOne();
            try
            {
                string singXmlDocumentString = pIXMLDOMDocument2;
                XmlDocument singnXmlDoc = new XmlDocument();
                try
                {
                    singnXmlDoc.LoadXml(singXmlDocumentString);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(@"Bitte installieren Sie die neueste Version der DÜ Formulare/Rechnungswesen oder Toolbox");
                    Console.WriteLine(ex.Message);
                    MessageBox.Show(@"Bitte installieren Sie die neueste Version der DÜ Formulare/Rechnungswesen oder Toolbox", @"Telemodul DÜ Rechnungswesen", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                TmXmlTaxData data = new TmXmlTaxData();

                data.Filename = bstrFilename;
                data.XmlDocumentTorderel = singnXmlDoc;
                data.MdtId = mdtId;
                data.WjBegin = wjBegin;
                data.Berater = berater;
                data.Mandant = mandant;

                Events.RaiseTmWriteDom2File(this, new DataEventArgs<TmXmlTaxData>(data));
            }
            finally
            {
                waitForStart.ReleaseMutex();
            }
            return 0;
        }

        /// <summary>
        /// Works like the six-argument overload, but first raises ContextSwitch when
        /// dataBaseInfoString is non-empty, so that event comes before both the parsing and the
        /// write event.
        /// </summary>
        public int WriteDom2File(string bstrFilename, string pIXMLDOMDocument2, string dataBaseInfoString, int mdtId, int berater, int mandant, int wjBegin)
        {
            waitForStart.WaitOne();
            try
            {
                if (!string.IsNullOrEmpty(dataBaseInfoString))
                {
                    Events.RaiseContextSwitch(this, new DataEventArgs<string>(dataBaseInfoString));
                }

                string singXmlDocumentString = pIXMLDOMDocument2;
                XmlDocument singnXmlDoc = new XmlDocument();
                try
                {
                    singnXmlDoc.LoadXml(singXmlDocumentString);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(@"Bitte installieren Sie die neueste Version der DÜ Formulare/Rechnungswesen oder Toolbox");
                    Console.WriteLine(ex.Message);
                    MessageBox.Show(@"Bitte installieren Sie die neueste Version der DÜ Formulare/Rechnungswesen oder Toolbox", @"Telemodul DÜ Rechnungswesen", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                TmXmlTaxData data = new TmXmlTaxData();

                data.Filename = bstrFilename;
                data.XmlDocumentTorderel = singnXmlDoc;
                data.MdtId = mdtId;
                data.WjBegin = wjBegin;
                data.Berater = berater;
                data.Mandant = mandant;

                Events.RaiseTmWriteDom2File(this, new DataEventArgs<TmXmlTaxData>(data));
            }
            finally
            {
                waitForStart.ReleaseMutex();
            }
            return 0;
        }

        /// <summary>
        /// Forwards without taking the mutex itself; the called overload takes and releases it.
        /// </summary>
        public int WriteDom2FileDUEFormulare(string bstrFilename, string pIXMLDOMDocument2, int mdtId, int berater, int mandant, int wjBegin)
        {
            return WriteDom2File(bstrFilename, pIXMLDOMDocument2, mdtId, berater, mandant, wjBegin);
        }

        /// <summary>
        /// Raises the read event so handlers can load the file, then serializes the document they
        /// placed in data and hands it back as a string through the ref parameter.
        /// </summary>
        public int ReadDomFromFile(string bstrFilename, ref object pIXMLDOMDocument2)
        {
            waitForStart.WaitOne();
            int erg = 0;
            try
            {
                TmXmlTaxData data = new TmXmlTaxData();

                data.Filename = bstrFilename;

                // Handlers are expected to fill data.XmlDocumentTorderel; if they leave it null,
                // WriteTo below throws.
                Events.RaiseTmReadDomFromFile(this, new DataEventArgs<TmXmlTaxData>(data));


                // The text builds up in memory in a StringWriter; Flush pushes anything still
                // buffered in the XmlWriter into it before ToString reads it.
                using (var stringWriter = new System.IO.StringWriter())
                using (var xmlTextWriter = System.Xml.XmlWriter.Create(stringWriter))
                {
                    data.XmlDocumentTorderel.WriteTo(xmlTextWriter);
                    xmlTextWriter.Flush();
                    pIXMLDOMDocument2 = stringWriter.ToString();
                }

                // Returns 1 on success; an exception above skips this value and goes to the caller.
                erg = 1;
            }
            finally
            {
                // Released also when a handler fails (a case whose file is not there), so that a later
                // call from another thread does not wait for ever.
                waitForStart.ReleaseMutex();
            }

            return erg;
        }

        /// <summary>
        /// Wraps the single file name in a one-element array and builds one TMCase from it. It then
        /// raises the folder event followed by the case-list event.
        /// </summary>
        public void SendFile(string bstrFilename)
        {
            waitForStart.WaitOne();
            try
            {
                string[] tps = new string[1];
                string fullPath = string.Empty;

                // A null name becomes the empty path; splitting that gives one empty part, so both
                // Fall and the folder end up empty.
                if (bstrFilename != null)
                {
                    fullPath = bstrFilename.ToString();
                }

                tps[0] = fullPath; 
            
                BindingList<TMCase> list = new BindingList<TMCase>();

                list.Clear();
            
                string verzeichnis = string.Empty;
            
                foreach (string path in tps)
                {
                    // Splits on backslash and slash. For C:\a\b.xml, Fall is b.xml and verzeichnis is C:\a.
                    var fileParts = path.Split(@"\/".ToCharArray());

                    TMCase cs = new TMCase();
                    cs.Fall = fileParts[fileParts.GetLength(0) - 1];
                    cs.FilenameFull = path;
                
                
                    if(string.IsNullOrEmpty(verzeichnis))
                    {
                        // A name without a separator (or the empty path of a null name) has no folder:
                        // Fall is the whole name and verzeichnis stays empty.
                        verzeichnis = path.Substring(0, Math.Max(0, cs.FilenameFull.Length - cs.Fall.Length - 1));
                    }

                    list.Add(cs);
                }

                Events.RaiseTmCaseVerzeichnisClicked(this, new DataEventArgs<string>(verzeichnis));
                Events.RaiseTmCaseListClicked(this, new DataEventArgs<BindingList<TMCase>>(list));
            }
            finally
            {
                waitForStart.ReleaseMutex();
            }
        }

        /// <summary>
        /// Works like the one-argument SendFile, but also sets the case numbers and Jahr on the
        /// case.
        /// </summary>
        public void SendFile(string bstrFilename, int mdtId, int berater, int mandant, int wjBegin)
        {
            waitForStart.WaitOne();
            try
            {
                string[] tps = new string[1];
                string fullPath = string.Empty;

                if (bstrFilename != null)
                {
                    fullPath = bstrFilename.ToString();
                }

                tps[0] = fullPath;

                BindingList<TMCase> list = new BindingList<TMCase>();

                list.Clear();

                string verzeichnis = string.Empty;

                foreach (string path in tps)
                {
                    var fileParts = path.Split(@"\/".ToCharArray());

                    TMCase cs = new TMCase();
                    cs.Fall = fileParts[fileParts.GetLength(0) - 1];
                    cs.MdtId = mdtId;
                    cs.FilenameFull = path;
                    cs.WjBegin = wjBegin;
                    cs.Berater = berater;
                    cs.Mandant = mandant;
                    // Jahr is the Year of the date DateTimeHelper builds from wjBegin. If that
                    // conversion throws, no event is raised, and the exception reaches the caller
                    // once the mutex has been released.
                    cs.Jahr = DateTimeHelper.ConvertJJJJMMTTToDateTime(wjBegin).Year;

                    if (string.IsNullOrEmpty(verzeichnis))
                    {
                        // A trailing separator is handled too: for C:\a\ the last split part is
                        // empty, so Fall is empty, and length 5 - 0 - 1 = 4 gives verzeichnis
                        // C:\a.
                        verzeichnis = path.Substring(0, Math.Max(0, cs.FilenameFull.Length - cs.Fall.Length - 1));
                    }

                    list.Add(cs);
                }

                // The folder is sent first and the case list second; both events are raised with
                // the mutex still held.
                Events.RaiseTmCaseVerzeichnisClicked(this, new DataEventArgs<string>(verzeichnis));
                Events.RaiseTmCaseListClicked(this, new DataEventArgs<BindingList<TMCase>>(list));
            }
            finally
            {
                waitForStart.ReleaseMutex();
            }
        }

        /// <summary>
        /// Handlers answer by setting Events.IsDatenbankModusAktiv, which is read once they return.
        /// The true value in the event data is passed along but never read back here.
        /// </summary>
        public int IsDatenbankModusAktiv()
        {
            waitForStart.WaitOne();
            int erg = 0;
            try
            {
                bool temp = true;
                Events.RaiseIsDatenbankModusAktiv(this, new DataEventArgs<bool>(temp));
                erg = Events.IsDatenbankModusAktiv;
            }
            finally
            {
                waitForStart.ReleaseMutex();
            }
            return erg;
        }

        public IntPtr GetMainWindowHandle()
        {
            waitForStart.WaitOne();
            // -1 is only the starting value. It is replaced by whatever Events.GetMainWindowHandle
            // holds after the handlers return; if raising throws, the exception goes to the caller
            // instead.
            IntPtr erg = new IntPtr(-1);
            try
            {
                bool temp = true;
                Events.RaiseGetMainWindowHandle(this, new DataEventArgs<bool>(temp));
                erg = Events.GetMainWindowHandle;
            }
            finally
            {
                waitForStart.ReleaseMutex();
            }
            return erg;
        }

        /// <summary>
        /// Raises ContextSwitch first when dataBaseInfoString is non-empty, then builds and sends
        /// the case as the five-argument SendFile does.
        /// </summary>
        public void SendFile(string bstrFilename, string dataBaseInfoString, int mdtId, int berater, int mandant, int wjBegin)
        {
            waitForStart.WaitOne();
            try
            {
                if(!string.IsNullOrEmpty(dataBaseInfoString))
                {
                    Events.RaiseContextSwitch(this, new DataEventArgs<string>(dataBaseInfoString));
                }

                string[] tps = new string[1];
                string fullPath = string.Empty;

                if (bstrFilename != null)
                {
                    fullPath = bstrFilename.ToString();
                }

                tps[0] = fullPath;

                BindingList<TMCase> list = new BindingList<TMCase>();

                list.Clear();

                string verzeichnis = string.Empty;

                foreach (string path in tps)
                {
                    var fileParts = path.Split(@"\/".ToCharArray());

                    TMCase cs = new TMCase();
                    cs.Fall = fileParts[fileParts.GetLength(0) - 1];
                    cs.MdtId = mdtId;
                    cs.FilenameFull = path;
                    cs.WjBegin = wjBegin;
                    cs.Berater = berater;
                    cs.Mandant = mandant;
                    cs.Jahr = DateTimeHelper.ConvertJJJJMMTTToDateTime(wjBegin).Year;

                    if (string.IsNullOrEmpty(verzeichnis))
                    {
                        verzeichnis = path.Substring(0, Math.Max(0, cs.FilenameFull.Length - cs.Fall.Length - 1));
                    }

                    list.Add(cs);
                }

                Events.RaiseTmCaseVerzeichnisClicked(this, new DataEventArgs<string>(verzeichnis));
                Events.RaiseTmCaseListClicked(this, new DataEventArgs<BindingList<TMCase>>(list));
            }
            finally
            {
                waitForStart.ReleaseMutex();
            }
        }

        /// <summary>
        /// Forwards to the five-argument SendFile, which takes the mutex.
        /// </summary>
        public void SendFileDUEFormulare(string bstrFilename, int mdtId, int berater, int mandant, int wjBegin)
        {
            SendFile(bstrFilename, mdtId, berater, mandant, wjBegin);
        }

        /// <summary>
        /// Hidden from COM. Registers the ProgId and CLSID read from this class's attributes, then
        /// registers the type library file by name.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        internal static void RegisterServer()
        {
            string progid;
            string clsid;
            RWTelemodulServer.GetComInfo(out progid, out clsid);
            RegHelper.RegisterServer(progid, clsid, null);
            RegistrationHelper.RegTlb(@"RWTelemodulPro.Interfaces.tlb");
        }

        /// <summary>
        /// Reverses RegisterServer: unregisters the ProgId and CLSID first, then the type library.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        internal static void UnregisterServer()
        {
            string progid;
            string clsid;
            RWTelemodulServer.GetComInfo(out progid, out clsid);
            RegHelper.UnregisterServer(progid, clsid, null);
            RegistrationHelper.UnRegTlb(@"RWTelemodulPro.Interfaces.tlb");
        }

        /// <summary>
        /// type.GUID returns the value of the class's GuidAttribute, and ToString formats it
        /// without braces. progid is null when no ProgIdAttribute is found.
        /// </summary>
        private static void GetComInfo(out string progid, out string clsid)
        {
            var type = typeof(RWTelemodulServer);
            clsid = type.GUID.ToString();
            var attrs = type.GetCustomAttributes(typeof(ProgIdAttribute), true);
            if (attrs.Length > 0 && attrs[0] is ProgIdAttribute)
            {
                progid = ((ProgIdAttribute)attrs[0]).Value;
            }
            else
            {
                progid = null;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes whichever handle waitForStart holds at this point; once start has finished,
        /// that is the handle opened in Events_StartAppFinished.
        /// </summary>
        public void Dispose()
        {
            waitForStart.Dispose();
        }
        #endregion
    }
}
