// Stands in for Torderel.Ags.V2.AgsSilent.Exe, the maker's mail program (component B0002010) that the reports' e-mail
// print manager (PrintManagerEmail.CallEmail) starts with the job file it wrote ("JOB.xml" ["LOG.xml"]): the
// job-list of the report Common/AGS_Email with its documents (doc/@path) and its mails (jobs/EMail: @to, @subject,
// body, attachments/file/@ref). No mail server can be had here, so each mail is written as a MIME message with its
// attachments into the outbox folder ~/Postausgang (one .eml a mail), where a mail program would send it from. With a
// log file named, the program writes its state there (ags-log/joblist/state: done, or error) as the manager reads it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Torderel.Ags.V2
{
    /// <summary>The mail program: writes the mails of a job file to the outbox.</summary>
    public static class AgsSilent
    {
        /// <summary>Writes the job's mails; exit code 0 when every mail was written, 1 otherwise.</summary>
        public static int Main(string[] args)
        {
            string state = "error";
            try
            {
                if (args.Length == 0 || !File.Exists(args[0]))
                {
                    Console.Error.WriteLine("AgsSilent: job file missing: {0}", args.Length == 0 ? string.Empty : args[0]);
                    return 1;
                }

                var job = new XmlDocument();
                job.Load(args[0]);
                var documents = new Dictionary<string, string>();
                foreach (XmlElement doc in job.SelectNodes("/job-list/documents/doc"))
                {
                    documents[doc.GetAttribute("ref")] = doc.GetAttribute("path");
                }

                string outbox = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Postausgang");
                Directory.CreateDirectory(outbox);
                foreach (XmlElement mail in job.SelectNodes("/job-list/jobs/EMail"))
                {
                    string file = Path.Combine(outbox, DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".eml");
                    File.WriteAllText(file, Message(mail, documents), Encoding.ASCII);
                    Console.WriteLine("AgsSilent: {0}", file);
                }

                state = "done";
                return 0;
            }
            finally
            {
                if (args.Length > 1 && args[1].Length > 0)
                {
                    File.WriteAllText(args[1], "<ags-log><joblist><state>" + state + "</state></joblist></ags-log>");
                }
            }
        }

        /// <summary>The mail as a MIME message: the text, then each attachment whose document exists, in base64.</summary>
        private static string Message(XmlElement mail, Dictionary<string, string> documents)
        {
            const string Boundary = "----=_AgsSilent";
            var text = new StringBuilder();
            text.Append("To: ").Append(mail.GetAttribute("to")).Append("\r\n");
            text.Append("Subject: =?utf-8?B?").Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(mail.GetAttribute("subject")))).Append("?=\r\n");
            text.Append("MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"").Append(Boundary).Append("\"\r\n\r\n");
            XmlNode body = mail.SelectSingleNode("body");
            text.Append("--").Append(Boundary).Append("\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: base64\r\n\r\n");
            text.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(body == null ? string.Empty : body.InnerText), Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
            foreach (XmlElement attachment in mail.SelectNodes("attachments/file"))
            {
                string path;
                if (documents.TryGetValue(attachment.GetAttribute("ref"), out path) && File.Exists(path))
                {
                    text.Append("--").Append(Boundary).Append("\r\nContent-Type: application/octet-stream; name=\"").Append(Path.GetFileName(path)).Append("\"\r\n");
                    text.Append("Content-Disposition: attachment; filename=\"").Append(Path.GetFileName(path)).Append("\"\r\nContent-Transfer-Encoding: base64\r\n\r\n");
                    text.Append(Convert.ToBase64String(File.ReadAllBytes(path), Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
                }
            }

            text.Append("--").Append(Boundary).Append("--\r\n");
            return text.ToString();
        }
    }
}
