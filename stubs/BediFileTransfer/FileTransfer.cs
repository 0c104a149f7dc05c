// Stands in for TORDEREL.BEDI.FileTransfer.exe, the transfer program of the maker's document management (component
// K0000183) that the reports' print manager for it (PrintManagerBelegverwaltung.CallBelegVerwaltung) starts for
// each exported report: "CONSULT CLIENT "FILE.pdf"", with the transfer file FILE.xml beside it (each ".pdf" of the
// name made ".xml") (the report
// Common/bediFileTransfer: documentList/kategorie/ordner/register/document with the file and the address for the data
// import). No document management can be had here, so the program files the document where the transfer file places
// it, in the client's folder of the document store ~/Belegverwaltung/CONSULT_CLIENT/KATEGORIE/ORDNER/REGISTER, with
// the transfer file beside it. Exit code 0 when the document was filed, 1 when the arguments or the file are wrong.
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace TORDEREL.BEDI.FileTransfer
{
    /// <summary>The transfer program: files a document in the client's folder of the document store.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int consult, client;
            if (args.Length < 3 || !int.TryParse(args[0], out consult) || !int.TryParse(args[1], out client) || !File.Exists(args[2]))
            {
                Console.Error.WriteLine("Usage: TORDEREL.BEDI.FileTransfer CONSULT CLIENT FILE (an existing document): {0}", string.Join(" ", args));
                return 1;
            }

            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Belegverwaltung", consult + "_" + client);
            // The transfer file is named as the manager names it: the document's name with ".xml" for each ".pdf".
            string transfer = args[2].Replace(".pdf", ".xml");
            if (File.Exists(transfer))
            {
                var document = new XmlDocument();
                document.Load(transfer);
                XmlNode register = document.SelectSingleNode("//documentList/kategorie/ordner/register");
                if (register != null)
                {
                    // The names of category, folder and register, outermost first; an unnamed level files into its parent.
                    folder = new[] { register.ParentNode.ParentNode, register.ParentNode, register }
                        .Select(n => ((XmlElement)n).GetAttribute("name"))
                        .Where(n => n.Length > 0)
                        .Aggregate(folder, (path, name) => Path.Combine(path, string.Concat(name.Split(Path.GetInvalidFileNameChars()))));
                }
            }

            Directory.CreateDirectory(folder);
            string target = Path.Combine(folder, Path.GetFileName(args[2]));
            File.Copy(args[2], target, true);
            if (File.Exists(transfer))
            {
                File.Copy(transfer, Path.Combine(folder, Path.GetFileName(transfer)), true);
            }

            Console.WriteLine("TORDEREL.BEDI.FileTransfer: {0}", target);
            return 0;
        }
    }
}
