// Stands in for the tax office server's plausibility check (behind the ERiC library): the rules an Elster tax
// return must keep, and a small PDF writer for the transmission protocol that ERiC prints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Torderel.Interop.ERiCCom
{
    /// <summary>A broken rule: the field, the rule and what is wrong.</summary>
    internal sealed class Verstoss
    {
        /// <summary>
        /// Keeps the three texts as given. Pruefe fills Feld with an element's local name or a
        /// path, and Regel with a rule key such as Pflichtfeld, Wertebereich, Betrag or Datum.
        /// </summary>
        internal Verstoss(string feld, string regel, string text)
        {
            this.Feld = feld;
            this.Regel = regel;
            this.Text = text;
        }

        internal string Feld { get; private set; }

        internal string Regel { get; private set; }

        internal string Text { get; private set; }
    }

    /// <summary>The rules of an Elster return (tax returns of the procedure ElsterAnmeldung).</summary>
    internal static class Regelpruefung
    {
        /// <summary>
        /// Allowed DatenArt and Vorgang values, compared case-sensitively with the trimmed element
        /// text, so 'ustva' is rejected but ' UStVA' passes.
        /// </summary>
        private static readonly string[] DatenArten = { "UStVA", "LStA" };
        private static readonly string[] Vorgaenge = { "send-Auth", "send-NoSig" };

        /// <summary>
        /// Collects every broken rule rather than stopping at the first. It returns early only
        /// where later checks would have nothing to read: a wrong root, a missing Nutzdatenblock or
        /// a missing Steuerfall. An empty list means the document passed. Elements are matched by
        /// local name only, so any namespace is accepted.
        /// </summary>
        internal static List<Verstoss> Pruefe(XDocument document, string datenartVersion)
        {
            var verstoesse = new List<Verstoss>();
            XElement root = document.Root;
            if (root.Name.LocalName != "Elster")
            {
                verstoesse.Add(new Verstoss(root.Name.LocalName, "Wurzelelement", "Das Dokument ist kein Elster-Dokument (Wurzelelement 'Elster' fehlt)."));
                return verstoesse;
            }

            // A missing header is reported, but checking goes on with the data part. Kind looks
            // only at direct children of Elster, while Pflicht searches the whole subtree of the
            // header.
            XElement header = Kind(root, "TransferHeader");
            if (header == null)
            {
                verstoesse.Add(new Verstoss("TransferHeader", "Pflichtfeld", "Der TransferHeader fehlt."));
            }
            else
            {
                Pflicht(header, "Verfahren", v => v == "ElsterAnmeldung", "Das Verfahren muss 'ElsterAnmeldung' sein.", verstoesse);
                Pflicht(header, "DatenArt", v => DatenArten.Contains(v), "Die Datenart muss UStVA oder LStA sein.", verstoesse);
                Pflicht(header, "Vorgang", v => Vorgaenge.Contains(v), "Der Vorgang muss 'send-Auth' oder 'send-NoSig' sein.", verstoesse);
                Pflicht(header, "HerstellerID", v => v.Length > 0, "Die Hersteller-ID fehlt.", verstoesse);
                Pflicht(header, "DatenLieferant", v => v.Length > 0, "Der Datenlieferant fehlt.", verstoesse);
            }

            XElement datenTeil = Kind(root, "DatenTeil");
            // The Nutzdatenblock may sit at any depth under DatenTeil. The first one in document
            // order is used, and any further blocks are not checked.
            XElement nutzdaten = datenTeil == null ? null : datenTeil.Descendants().FirstOrDefault(e => e.Name.LocalName == "Nutzdatenblock");
            if (nutzdaten == null)
            {
                verstoesse.Add(new Verstoss("DatenTeil/Nutzdatenblock", "Pflichtfeld", "Der Datenteil enthält keinen Nutzdatenblock."));
                return verstoesse;
            }

            XElement empfaenger = nutzdaten.Descendants().FirstOrDefault(e => e.Name.LocalName == "Empfaenger");
            // Empfaenger is optional here. When present, its trimmed text must be exactly four
            // digits, so '123' or '12345' is reported.
            if (empfaenger != null && !Regex.IsMatch(empfaenger.Value.Trim(), "^[0-9]{4}$"))
            {
                verstoesse.Add(new Verstoss("Empfaenger", "Finanzamtsnummer", "Der Empfänger muss eine vierstellige Finanzamtsnummer sein: '" + empfaenger.Value + "'."));
            }

            XElement erstellt = nutzdaten.Descendants().FirstOrDefault(e => e.Name.LocalName == "Erstellungsdatum");
            DateTime datum;
            // Also optional. The value must be exactly eight digits in year, month, day order and
            // name a real calendar day, so a month of 13 fails. The parsed value is not used.
            if (erstellt != null && !DateTime.TryParseExact(erstellt.Value.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out datum))
            {
                verstoesse.Add(new Verstoss("Erstellungsdatum", "Datum", "Das Erstellungsdatum muss ein Datum JJJJMMTT sein: '" + erstellt.Value + "'."));
            }

            XElement steuerfall = nutzdaten.Descendants().FirstOrDefault(e => e.Name.LocalName == "Steuerfall");
            if (steuerfall == null)
            {
                verstoesse.Add(new Verstoss("Steuerfall", "Pflichtfeld", "Der Steuerfall fehlt."));
                return verstoesse;
            }

            // Without a UStVA or LStA child, the Steuerfall itself is searched, so year, period
            // and tax number may also sit directly below it.
            XElement anmeldung = steuerfall.Elements().FirstOrDefault(e => e.Name.LocalName == "Umsatzsteuervoranmeldung" || e.Name.LocalName == "Lohnsteueranmeldung") ?? steuerfall;
            // The upper bound follows the machine clock: if the current year is Y, then Y+1 passes
            // and Y+2 fails. The four-digit regex runs first, so int.Parse only ever sees four
            // digits.
            Pflicht(anmeldung, "Jahr", v => Regex.IsMatch(v, "^[0-9]{4}$") && int.Parse(v, CultureInfo.InvariantCulture) >= 2000 && int.Parse(v, CultureInfo.InvariantCulture) <= DateTime.Now.Year + 1, "Das Jahr muss vierstellig und zwischen 2000 und dem nächsten Jahr liegen.", verstoesse);
            // Months are 01 to 12 and quarters 41 to 44, so '1', '13' and '40' all fail.
            Pflicht(anmeldung, "Zeitraum", v => Regex.IsMatch(v, "^(0[1-9]|1[0-2]|4[1-4])$"), "Der Zeitraum muss ein Monat (01-12) oder ein Quartal (41-44) sein.", verstoesse);
            Pflicht(anmeldung, "Steuernummer", ERiCClassClass.IsSteuernummer, "Die Steuernummer muss 13-stellig im bundeseinheitlichen Format sein.", verstoesse);
            // Kz09 is no amount: it carries the adviser's and client's details as text.
            foreach (XElement kennzahl in anmeldung.Descendants().Where(e => Regex.IsMatch(e.Name.LocalName, "^Kz[0-9]{2}$") && e.Name.LocalName != "Kz09"))
            {
                // Each KzNN element at any depth below the return is checked. It must be an
                // optional minus, then digits, then at most one '.' or ',' followed by one or two
                // decimals. '-1234,5' passes; '1.234,50' and an empty value fail.
                if (!Regex.IsMatch(kennzahl.Value.Trim(), @"^-?[0-9]+([.,][0-9]{1,2})?$"))
                {
                    verstoesse.Add(new Verstoss(kennzahl.Name.LocalName, "Betrag", "Der Betrag muss eine Zahl mit höchstens zwei Nachkommastellen sein: '" + kennzahl.Value + "'."));
                }
            }

            return verstoesse;
        }

        /// <summary>
        /// Returns the trimmed text of the first element anywhere in the document with this local
        /// name, or null when there is none. No rule is checked.
        /// </summary>
        internal static string Wert(XDocument document, string name)
        {
            XElement element = document.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? null : element.Value.Trim();
        }

        /// <summary>
        /// Looks at direct children only, matched by local name, and returns null when none
        /// matches.
        /// </summary>
        private static XElement Kind(XElement parent, string name)
        {
            return parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        }

        /// <summary>
        /// A missing field is reported as Pflichtfeld, and a present but invalid one as
        /// Wertebereich with its trimmed value appended. Only the first descendant with the name is
        /// checked, and the predicate always gets trimmed text.
        /// </summary>
        private static void Pflicht(XElement parent, string name, Func<string, bool> gueltig, string text, List<Verstoss> verstoesse)
        {
            XElement element = parent.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            if (element == null)
            {
                verstoesse.Add(new Verstoss(name, "Pflichtfeld", "Das Feld " + name + " fehlt."));
            }
            else if (!gueltig(element.Value.Trim()))
            {
                verstoesse.Add(new Verstoss(name, "Wertebereich", text + " Wert: '" + element.Value.Trim() + "'."));
            }
        }
    }

    /// <summary>Writes lines of text as a PDF of A4 pages in Helvetica.</summary>
    internal static class SimplePdf
    {
        /// <summary>
        /// Objects are numbered by list position plus one: 1 is the catalog, 2 the page tree, 3 the
        /// font, then a content stream and a page object for each page. Lengths and offsets are
        /// counted in bytes of the code page 1252 output, so non-ASCII characters still yield a
        /// matching xref table.
        /// </summary>
        internal static void Write(string path, IEnumerable<string> lines)
        {
            List<string> all = lines.ToList();
            const int perPage = 60;
            // Ceiling of Count/60 with at least one page: 0 lines give one empty page, 60 lines
            // give one page, and 61 lines give two.
            int pages = Math.Max(1, (all.Count + perPage - 1) / perPage);
            // Slot 1 stays null until the numbers of all page objects are known.
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            for (int page = 0; page < pages; page++)
            {
                // Sets 10-point F1, the first baseline at y 800 and 12-point leading. The '
                // operator moves down one line before showing text, so the first line lands at 788
                // and the sixtieth at 80.
                var content = new StringBuilder("BT /F1 10 Tf 50 800 Td 12 TL\n");
                foreach (string line in all.Skip(page * perPage).Take(perPage))
                {
                    content.Append('(').Append(Escape(line)).Append(") '\n");
                }

                content.Append("ET");
                // The content stream takes the next object number. Its /Length is the byte count
                // in the output encoding, not the character count.
                objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Length {0} >>\nstream\n{1}\nendstream", Latin1(content.ToString()).Length, content));
                // objects.Count now equals the number of the stream just added. On the first page,
                // for example, the stream is object 4 and this page object is 5.
                objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {0} 0 R >>", objects.Count));
                kids.Add(objects.Count + " 0 R");
            }

            // Fills the reserved slot with every page reference, for example '5 0 R 7 0 R' for two
            // pages.
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + pages + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                // Records the byte offset of each object from the start of the file, as the xref
                // table needs.
                offsets.Add(Latin1(pdf.ToString()).Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }

            int xref = Latin1(pdf.ToString()).Length;
            // Entry 0 is the fixed free head of the list, so both the table and /Size count one
            // more than the objects.
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                // Each entry is a ten-digit offset, generation 00000 and n. The trailing space
                // pads it to the fixed 20-byte line.
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }

            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(path, Latin1(pdf.ToString()));
        }

        private static byte[] Latin1(string text)
        {
            return Encoding.GetEncoding(1252).GetBytes(text);
        }

        private static string Escape(string line)
        {
            // Backslashes are doubled first, so the backslashes added before parentheses are not
            // doubled again.
            return line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}
