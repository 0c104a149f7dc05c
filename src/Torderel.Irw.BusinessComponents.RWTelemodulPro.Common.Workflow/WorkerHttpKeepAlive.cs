/*
 * Runs a background loop that waits on a handshake semaphore one second at a time and, after 59
 * waits without a signal, fetches a fixed XML resource over HTTP and writes the body to the
 * console. A proxy from the options is used if one is set. Either a signal on the semaphore or a
 * call to RequestStop ends the loop. Both the semaphore and the options must be assigned before
 * DoWork starts, because the loop dereferences them. A 407 reply from the proxy shows a message
 * box asking for proxy settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using System.Windows.Forms;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    public class WorkerHttpKeepAlive
    {
        // Semaphore für End-Handshake
        private Semaphore hKeepAliveSemaphore;
        /// <summary>
        /// DoWork waits on this semaphore and treats one successful wait as the end signal, so it
        /// must be set before the loop runs.
        /// </summary>
        public Semaphore KeepAliveSemaphore
        {
            get { return hKeepAliveSemaphore; }
            set { hKeepAliveSemaphore = value; }
        }
        private OptionenAlle myOptionenAlle;
        /// <summary>
        /// Supplies the proxy address, port, user and password, which are read again for each
        /// request. It must be non-null by the time the counter reaches 59.
        /// </summary>
        public OptionenAlle MyOptionenAlle
        {
            get { return myOptionenAlle; }
            set { myOptionenAlle = value; }
        }

        // Volatile is used as hint to the compiler that this data
        // member will be accessed by multiple threads.
        private volatile bool _shouldStop;

        public void DoWork()
        {
            bool nHanshake = false;
            int iCount = 0;
            while (!_shouldStop)
            {
                Console.WriteLine(Resource.WorkerHttpKeepAlive_DoWork_worker_thread__working___);
                // Start, Wenn Warten auf KeepAliveSemaphore. 1 Sekunde lang.
                nHanshake = hKeepAliveSemaphore.WaitOne(1000);
                if (false == nHanshake)
                {
                    iCount++;
                }
                else if (true == nHanshake)
                {
                    _shouldStop = true;
                }

                // The counter reaches 59 after 59 one-second timeouts. It is reset to 0 before the
                // request, so the next cycle starts again from zero.
                if (false == _shouldStop && iCount == 59)
                {
                    iCount = 0;
                    StringBuilder sb = new StringBuilder();
                    var buffer = new byte[8192];
                    var req = (HttpWebRequest)WebRequest.Create("http://download.example/files/pub/download/keepalive.xml");
                    if (myOptionenAlle.OptionenProxy.StrProxyAdresse != string.Empty && myOptionenAlle.OptionenProxy.StrProxyPort != string.Empty)
                    {
                        req.Proxy = new WebProxy("http://" + myOptionenAlle.OptionenProxy.StrProxyAdresse + ":" + myOptionenAlle.OptionenProxy.StrProxyPort);
                    }
                    if (myOptionenAlle.OptionenProxy.ReadProxyPasswort() != string.Empty && myOptionenAlle.OptionenProxy.StrProxyUser != string.Empty)
                    {
                        req.Proxy.Credentials = new NetworkCredential(myOptionenAlle.OptionenProxy.StrProxyUser, myOptionenAlle.OptionenProxy.ReadProxyPasswort());
                    }

                    HttpWebResponse resp = null;
                    try
                    {
                        // Exceptions other than WebException are not caught here and leave DoWork.
                        resp = (HttpWebResponse)req.GetResponse();
                    }
                    catch (WebException ex)
                    {
                        // Only a 407 reply is reported to the user. Any other WebException is
                        // swallowed and resp stays null, so the read below is skipped.
                        if (ex.Response is HttpWebResponse && (((ex.Response as HttpWebResponse).StatusCode) == HttpStatusCode.ProxyAuthenticationRequired))
                        {
                            MessageBoxIcon Icon;
                            MessageBoxButtons Buttons;
                            Icon = MessageBoxIcon.Asterisk;
                            Buttons = MessageBoxButtons.OK;
                            Icon = MessageBoxIcon.Asterisk;
                            MessageBox.Show("Der Remoteserver hat einen Fehler zurückgegeben:\r\n(407) Proxyauthentifizierung erforderlich.\r\nBitte hinterlegen Sie in den Telemodul-Einstellungen einen Proxyserver.",
                                "TM DÜ Rechnungswesen", Buttons, Icon);

                        }
                    }


                    if (resp != null)
                    {
                        Stream stream = resp.GetResponseStream();

                        string input = null;
                        int bytesRead = 0;
                        do
                        {
                            // Reads up to 8192 bytes per call until Read returns 0, decoding each
                            // chunk as ASCII and appending it.
                            bytesRead = stream.Read(buffer, 0, buffer.Length);
                            if (bytesRead != 0)
                            {
                                input = Encoding.ASCII.GetString(buffer, 0, bytesRead);
                                sb.Append(input);
                            }
                        } while (bytesRead > 0);

                        Console.WriteLine(sb.ToString());
                    }
                }
            }
            Console.WriteLine(Resource.WorkerHttpKeepAlive_DoWork_worker_thread__terminating_gracefully_);
        }

        /// <summary>
        /// Sets the volatile flag from another thread. The loop sees it after its current wait of
        /// up to one second, or after a request in progress completes.
        /// </summary>
        public void RequestStop()
        {
            _shouldStop = true;
        }
    }
}
