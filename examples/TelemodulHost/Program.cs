using System;
using System.IO;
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
    /// name, IsDatenbankModusAktiv, SendFile and CloseTM, printing each result.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Usage: TelemodulHost XMLFILE [FILENAME]. XMLFILE is the case handed over; FILENAME is the
        /// name it is stored under (default: XMLFILE; a ".xml" name is stored as ".eor" beside it).
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: TelemodulHost XMLFILE [FILENAME]");
                return 2;
            }

            XmlDocument document = new XmlDocument();
            document.Load(args[0]);
            string filename = Path.GetFullPath(args.Length > 1 ? args[1] : args[0]);

            IRWTelemodul telemodul = null;
            Exception failure = null;
            ManualResetEvent created = new ManualResetEvent(false);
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
            if (telemodul == null)
            {
                return 1;
            }

            Console.WriteLine("WriteDom2File({0}) = {1}", filename, telemodul.WriteDom2File(filename, document.OuterXml));

            object read = null;
            int readResult = telemodul.ReadDomFromFile(filename, ref read);
            Console.WriteLine("ReadDomFromFile({0}) = {1}", filename, readResult);
            Console.WriteLine(read);

            Console.WriteLine("IsDatenbankModusAktiv() = {0}", telemodul.IsDatenbankModusAktiv());

            telemodul.SendFile(filename);
            Console.WriteLine("SendFile({0}) done", filename);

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
