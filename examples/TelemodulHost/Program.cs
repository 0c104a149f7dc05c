using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;

namespace TelemodulHost
{
    /// <summary>
    /// Does the accounting program's part of the COM start of RWTelemodulPro, where there is no COM:
    /// starts the program in this process as a COM server start would (the program's Main with
    /// "-Embedding" on an STA thread), takes the starter <see cref="RWTelemodulServer"/> through
    /// <see cref="IRWTelemodul"/> and hands it an XML case: WriteDom2File, ReadDomFromFile on the same
    /// name, IsDatenbankModusAktiv, GetMainWindowHandle, SendFile and CloseTM, printing each result.
    /// Given the client's numbers, it writes and sends as the DÜ Formulare do (WriteDom2FileDUEFormulare,
    /// SendFileDUEFormulare); given a database info string as well (--db DATAPATH), it writes and sends through the
    /// calls that switch the program's context to that data path first; given an XML file that is not there, it only
    /// reads the stored case back.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Usage: TelemodulHost [--db DATAPATH] XMLFILE [FILENAME] [MDTID BERATER MANDANT WJBEGIN]. XMLFILE is the case
        /// handed over; FILENAME is the name it is stored under (default: XMLFILE; a ".xml" name is
        /// stored as ".eor" beside it); the four numbers are the client's (WJBEGIN as JJJJMMTT); DATAPATH is the
        /// database info string, the data path of the client's database (it needs the client's numbers).
        /// </summary>
        private static int Main(string[] args)
        {
            string dataBaseInfo = null;
            if (args.Length > 1 && args[0] == "--db")
            {
                dataBaseInfo = args[1];
                args = args.Skip(2).ToArray();
            }

            if (!new[] { 1, 2, 5, 6 }.Contains(args.Length) || (dataBaseInfo != null && args.Length < 5))
            {
                Console.Error.WriteLine("Usage: TelemodulHost [--db DATAPATH] XMLFILE [FILENAME] [MDTID BERATER MANDANT WJBEGIN]");
                return 2;
            }

            XmlDocument document = null;
            if (File.Exists(args[0]))
            {
                document = new XmlDocument();
                document.Load(args[0]);
            }

            string filename = Path.GetFullPath(args.Length % 2 == 0 ? args[1] : args[0]);
            int[] client = args.Length < 5 ? null : args.Skip(args.Length - 4).Select(int.Parse).ToArray();

            IRWTelemodul telemodul = null;
            Exception failure = null;
            ManualResetEvent created = new ManualResetEvent(false);
            ManualResetEvent started = new ManualResetEvent(false);
            Events.StartAppFinished += (sender, e) => started.Set();
            Thread program = new Thread(() =>
            {
                try
                {
                    // COM creates the starter through the class factory on the thread that runs the
                    // program: the starter holds its start mutex there until the welcome screen
                    // raises StartAppFinished on that thread.
                    telemodul = new RWTelemodulServer();
                    created.Set();
                    typeof(RWTelemodulServer).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "-Embedding" } });
                }
                catch (Exception ex)
                {
                    failure = ex.InnerException ?? ex;
                    Console.Error.WriteLine("The program failed: " + failure);
                }
                finally
                {
                    created.Set();
                }
            });
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            created.WaitOne();

            // COM's activation ends once the program has started, and fails when the program ends before (it
            // showed its failure to the user).
            while (!started.WaitOne(100) && program.IsAlive)
            {
            }

            if (telemodul == null || !started.WaitOne(0))
            {
                Console.Error.WriteLine("The program ended before it started.");
                return 1;
            }

            if (document != null && client == null)
            {
                Console.WriteLine("WriteDom2File({0}) = {1}", filename, telemodul.WriteDom2File(filename, document.OuterXml));
            }
            else if (document != null && dataBaseInfo != null)
            {
                Console.WriteLine("WriteDom2File({0}, {1}, {2}) = {3}", filename, dataBaseInfo, string.Join(", ", client),
                    telemodul.WriteDom2File(filename, document.OuterXml, dataBaseInfo, client[0], client[1], client[2], client[3]));
            }
            else if (document != null)
            {
                Console.WriteLine("WriteDom2FileDUEFormulare({0}, {1}) = {2}", filename, string.Join(", ", client),
                    telemodul.WriteDom2FileDUEFormulare(filename, document.OuterXml, client[0], client[1], client[2], client[3]));
            }

            object read = null;
            int readResult;
            try
            {
                readResult = telemodul.ReadDomFromFile(filename, ref read);
            }
            catch (Exception ex)
            {
                // COM hands a call that failed to its caller as the HRESULT of the exception.
                readResult = Marshal.GetHRForException(ex.GetBaseException());
                read = ex.GetBaseException().Message;
            }

            Console.WriteLine("ReadDomFromFile({0}) = {1}", filename, readResult < 0 ? "0x" + readResult.ToString("x8") : readResult.ToString());
            Console.WriteLine(read);

            Console.WriteLine("IsDatenbankModusAktiv() = {0}", telemodul.IsDatenbankModusAktiv());
            Console.WriteLine("GetMainWindowHandle() = 0x{0:x}", telemodul.GetMainWindowHandle().ToInt64());

            if (document != null && client == null)
            {
                telemodul.SendFile(filename);
                Console.WriteLine("SendFile({0}) done", filename);
            }
            else if (document != null && dataBaseInfo != null)
            {
                telemodul.SendFile(filename, dataBaseInfo, client[0], client[1], client[2], client[3]);
                Console.WriteLine("SendFile({0}, {1}, {2}) done", filename, dataBaseInfo, string.Join(", ", client));
            }
            else if (document != null)
            {
                telemodul.SendFileDUEFormulare(filename, client[0], client[1], client[2], client[3]);
                Console.WriteLine("SendFileDUEFormulare({0}, {1}) done", filename, string.Join(", ", client));
            }

            Console.WriteLine("CloseTM() = {0}", telemodul.CloseTM());
            if (!program.Join(TimeSpan.FromMinutes(1)))
            {
                Console.Error.WriteLine("The program did not end after CloseTM.");
                return 1;
            }

            return failure == null ? 0 : 1;
        }
    }
}
