// Stands in for the online provision of report packages ("Auswertungspakete online", the maker's online service for
// clients), to which the reports' print manager for it (PrintManagerPdfOnline, job PassTo_PDFOnline) hands the
// exported PDFs of a package with the data of the PDF-online dialog (PdfOnlineDialogView: <PDFOnlineMail> with
// Paketname, emailTo, emailReply, Betreff, Anschreiben and the Aktion withMail or noMail). No online server can be had
// here, so the package is kept in the client's folder ~/Auswertungspakete_online/CONSULT_CLIENT/FACHBEREICH/PAKET: the
// PDFs, the dialog's data as given (PDFOnlineMail.xml) and, for withMail, the notification of the recipient
// (Benachrichtigung.eml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Torderel.PdfOnline
{
    /// <summary>The online provision of report packages: a folder per client, department and package.</summary>
    public static class OnlineBereitstellung
    {
        /// <summary>
        /// Provides the files of a package for the client and, when the data ask for it, notifies the recipient.
        /// </summary>
        /// <param name="consult">The consultant number.</param>
        /// <param name="client">The client number.</param>
        /// <param name="fachbereich">The department (the report application, e.g. Fibu).</param>
        /// <param name="dateien">The exported PDFs of the package.</param>
        /// <param name="mailDaten">The dialog's data (&lt;PDFOnlineMail&gt;).</param>
        /// <returns>The folder that holds the package.</returns>
        public static string Bereitstellen(int consult, int client, string fachbereich, IList<string> dateien, string mailDaten)
        {
            XElement data = XElement.Parse(mailDaten).Element("Data");
            string paket = (string)data.Element("Paketname");
            if (dateien.Count == 0 || string.IsNullOrWhiteSpace(paket))
            {
                throw new ArgumentException("Ein Paket braucht einen Namen und mindestens eine Auswertung.");
            }

            string missing = dateien.FirstOrDefault(f => !File.Exists(f));
            if (missing != null)
            {
                throw new FileNotFoundException("Die Auswertung wurde nicht gefunden.", missing);
            }

            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Auswertungspakete_online",
                consult + "_" + client, fachbereich, string.Join("_", paket.Split(Path.GetInvalidFileNameChars())));
            Directory.CreateDirectory(folder);
            foreach (string datei in dateien)
            {
                File.Copy(datei, Path.Combine(folder, Path.GetFileName(datei)), true);
            }

            File.WriteAllText(Path.Combine(folder, "PDFOnlineMail.xml"), mailDaten, new UTF8Encoding(false));
            if ((string)XElement.Parse(mailDaten).Element("Meta").Element("Aktion") == "withMail")
            {
                File.WriteAllText(Path.Combine(folder, "Benachrichtigung.eml"),
                    "To: " + (string)data.Element("emailTo") + "\r\nReply-To: " + (string)data.Element("emailReply") +
                    "\r\nSubject: " + (string)data.Element("Betreff") + "\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n" +
                    (string)data.Element("Anschreiben") + "\r\n\r\n" + string.Join("\r\n", dateien.Select(Path.GetFileName)) + "\r\n", new UTF8Encoding(false));
            }

            return folder;
        }
    }
}
