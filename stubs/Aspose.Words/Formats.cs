// Stands in for Aspose.Words' file formats (the Aspose document library's readers and writers): Word 2007 documents
// (DOCX: paragraphs, runs, tables, sections, headers and footers, images) read and written through a small ZIP
// reader and writer on DeflateStream, plain text read, and text, HTML and RTF written.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    /// <summary>Reads and writes the entries of a ZIP file.</summary>
    internal static class Zip
    {
        internal static Dictionary<string, byte[]> Read(byte[] data)
        {
            var entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            int end = data.Length - 22;
            while (end >= 0 && BitConverter.ToUInt32(data, end) != 0x06054b50)
            {
                end--;
            }

            if (end < 0)
            {
                throw new UnsupportedFileFormatException("The ZIP directory is missing.");
            }

            int count = BitConverter.ToUInt16(data, end + 10);
            int offset = (int)BitConverter.ToUInt32(data, end + 16);
            for (int i = 0; i < count; i++)
            {
                int method = BitConverter.ToUInt16(data, offset + 10);
                int compressedSize = (int)BitConverter.ToUInt32(data, offset + 20);
                int nameLength = BitConverter.ToUInt16(data, offset + 28);
                int extraLength = BitConverter.ToUInt16(data, offset + 30);
                int commentLength = BitConverter.ToUInt16(data, offset + 32);
                int local = (int)BitConverter.ToUInt32(data, offset + 42);
                string name = Encoding.UTF8.GetString(data, offset + 46, nameLength);
                int start = local + 30 + BitConverter.ToUInt16(data, local + 26) + BitConverter.ToUInt16(data, local + 28);
                var raw = new MemoryStream(data, start, compressedSize);
                var content = new MemoryStream();
                if (method == 8)
                {
                    using (var inflate = new DeflateStream(raw, CompressionMode.Decompress))
                    {
                        inflate.CopyTo(content);
                    }
                }
                else
                {
                    raw.CopyTo(content);
                }

                entries[name] = content.ToArray();
                offset += 46 + nameLength + extraLength + commentLength;
            }

            return entries;
        }

        internal static void Write(Stream output, IEnumerable<KeyValuePair<string, byte[]>> entries)
        {
            var directory = new MemoryStream();
            var body = new MemoryStream();
            int count = 0;
            foreach (KeyValuePair<string, byte[]> entry in entries)
            {
                byte[] name = Encoding.UTF8.GetBytes(entry.Key);
                var compressed = new MemoryStream();
                using (var deflate = new DeflateStream(compressed, CompressionMode.Compress, true))
                {
                    deflate.Write(entry.Value, 0, entry.Value.Length);
                }

                uint crc = Crc32(entry.Value);
                int local = (int)body.Position;
                WriteHeader(body, 0x04034b50, false, crc, (int)compressed.Length, entry.Value.Length, name, 0);
                compressed.Position = 0;
                compressed.CopyTo(body);
                WriteHeader(directory, 0x02014b50, true, crc, (int)compressed.Length, entry.Value.Length, name, local);
                count++;
            }

            body.Position = 0;
            body.CopyTo(output);
            directory.Position = 0;
            directory.CopyTo(output);
            var writer = new BinaryWriter(output);
            writer.Write(0x06054b50u);
            writer.Write((ushort)0);
            writer.Write((ushort)0);
            writer.Write((ushort)count);
            writer.Write((ushort)count);
            writer.Write((uint)directory.Length);
            writer.Write((uint)body.Length);
            writer.Write((ushort)0);
            writer.Flush();
        }

        private static void WriteHeader(Stream stream, uint signature, bool central, uint crc, int compressedSize, int size, byte[] name, int localOffset)
        {
            var writer = new BinaryWriter(stream);
            writer.Write(signature);
            if (central)
            {
                writer.Write((ushort)20);
            }

            writer.Write((ushort)20);
            writer.Write((ushort)0);
            writer.Write((ushort)8);
            writer.Write((ushort)0);
            writer.Write((ushort)0x21);
            writer.Write(crc);
            writer.Write((uint)compressedSize);
            writer.Write((uint)size);
            writer.Write((ushort)name.Length);
            writer.Write((ushort)0);
            if (central)
            {
                writer.Write((ushort)0);
                writer.Write((ushort)0);
                writer.Write((ushort)0);
                writer.Write(0u);
                writer.Write((uint)localOffset);
            }

            writer.Write(name);
            writer.Flush();
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }

            return ~crc;
        }
    }

    /// <summary>Reads and writes Word 2007 documents (WordprocessingML in a ZIP package).</summary>
    internal static class DocxFormat
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace Rel = "http://schemas.openxmlformats.org/package/2006/relationships";
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly XNamespace Wp = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";

        /// <summary>
        /// Only word/document.xml, its relations and the header, footer and image parts those
        /// relations name are ever opened. styles.xml, numbering.xml and settings.xml are never
        /// read, so style-based formatting and list numbering are lost on load. Aspose.Words loads
        /// styles and lists into the document model.
        /// </summary>
        internal static void Load(Document document, byte[] data)
        {
            Dictionary<string, byte[]> parts = Zip.Read(data);
            byte[] main;
            if (!parts.TryGetValue("word/document.xml", out main))
            {
                throw new UnsupportedFileFormatException("The package holds no word/document.xml.");
            }

            Dictionary<string, string> relations = ReadRelations(parts);
            XElement body = XDocument.Load(new MemoryStream(main)).Root.Element(W + "body");
            document.RemoveAllChildren();
            var section = new Section(document);
            section.AppendChild(new Body(document));
            document.AppendChild(section);
            foreach (XElement element in body.Elements())
            {
                if (element.Name == W + "sectPr")
                {
                    ReadSectionProperties(section, element, parts, relations);
                    continue;
                }

                ReadBlock(document, section.Body, element, parts, relations);
                XElement innerSection = element.Element(W + "pPr") == null ? null : element.Element(W + "pPr").Element(W + "sectPr");
                if (innerSection != null)
                {
                    ReadSectionProperties(section, innerSection, parts, relations);
                    section = new Section(document);
                    section.AppendChild(new Body(document));
                    document.AppendChild(section);
                }
            }

            foreach (Section s in document.Sections)
            {
                if (s.Body.Count == 0)
                {
                    s.Body.AppendChild(new Paragraph(document));
                }
            }
        }

        /// <summary>
        /// No styles, numbering, settings or document-property parts are written, and a paragraph's
        /// IsListItem flag is never emitted as w:numPr, so list formatting does not survive a save.
        /// Aspose.Words writes these parts when it saves DOCX.
        /// </summary>
        internal static void Save(Document document, Stream stream)
        {
            var images = new List<byte[]>();
            var headerParts = new List<KeyValuePair<string, XElement>>();
            var body = new XElement(W + "body");
            foreach (Section section in document.Sections)
            {
                foreach (Node block in section.Body.Children)
                {
                    body.Add(WriteBlock(block, images));
                }

                var sectPr = new XElement(
                    W + "sectPr",
                    new XElement(W + "pgSz", new XAttribute(W + "w", Twips(section.PageSetup.PageWidth)), new XAttribute(W + "h", Twips(section.PageSetup.PageHeight)), section.PageSetup.Orientation == Orientation.Landscape ? new XAttribute(W + "orient", "landscape") : null),
                    new XElement(W + "pgMar", new XAttribute(W + "top", Twips(section.PageSetup.TopMargin)), new XAttribute(W + "right", Twips(section.PageSetup.RightMargin)), new XAttribute(W + "bottom", Twips(section.PageSetup.BottomMargin)), new XAttribute(W + "left", Twips(section.PageSetup.LeftMargin)), new XAttribute(W + "header", Twips(section.PageSetup.HeaderDistance)), new XAttribute(W + "footer", Twips(section.PageSetup.FooterDistance))),
                    section.PageSetup.DifferentFirstPageHeaderFooter ? new XElement(W + "titlePg") : null);
                foreach (HeaderFooter story in section.HeadersFooters)
                {
                    string id = "rIdHf" + headerParts.Count;
                    string kind = story.IsHeader ? "header" : "footer";
                    string type = story.HeaderFooterType == HeaderFooterType.HeaderFirst || story.HeaderFooterType == HeaderFooterType.FooterFirst ? "first" : story.HeaderFooterType == HeaderFooterType.HeaderEven || story.HeaderFooterType == HeaderFooterType.FooterEven ? "even" : "default";
                    sectPr.AddFirst(new XElement(W + (kind + "Reference"), new XAttribute(W + "type", type), new XAttribute(R + "id", id)));
                    headerParts.Add(new KeyValuePair<string, XElement>(kind + headerParts.Count + ".xml", new XElement(W + (story.IsHeader ? "hdr" : "ftr"), new XAttribute(XNamespace.Xmlns + "w", W), new XAttribute(XNamespace.Xmlns + "r", R), story.Children.Select(b => WriteBlock(b, images)))));
                }

                if (section == document.LastSection)
                {
                    body.Add(sectPr);
                }
                else
                {
                    body.Add(new XElement(W + "p", new XElement(W + "pPr", sectPr)));
                }
            }

            var entries = new List<KeyValuePair<string, byte[]>>();
            var contentTypes = new XElement(
                (XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Types",
                new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Default", new XAttribute("Extension", "png"), new XAttribute("ContentType", "image/png")),
                new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Override", new XAttribute("PartName", "/word/document.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml")),
                headerParts.Select(p => new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Override", new XAttribute("PartName", "/word/" + p.Key), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml." + (p.Value.Name.LocalName == "hdr" ? "header" : "footer") + "+xml"))));
            entries.Add(Entry("[Content_Types].xml", contentTypes));
            entries.Add(Entry("_rels/.rels", new XElement(Rel + "Relationships", new XElement(Rel + "Relationship", new XAttribute("Id", "rId1"), new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"), new XAttribute("Target", "word/document.xml")))));
            var documentRelations = new XElement(Rel + "Relationships");
            for (int i = 0; i < images.Count; i++)
            {
                documentRelations.Add(new XElement(Rel + "Relationship", new XAttribute("Id", "rIdImg" + i), new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image"), new XAttribute("Target", "media/image" + i + ".png")));
                // Every image is stored under a .png name, with the single image/png default
                // content type, whatever format its bytes are in. Aspose.Words keeps each image's
                // own format and extension in the package.
                entries.Add(new KeyValuePair<string, byte[]>("word/media/image" + i + ".png", images[i]));
            }

            for (int i = 0; i < headerParts.Count; i++)
            {
                documentRelations.Add(new XElement(Rel + "Relationship", new XAttribute("Id", "rIdHf" + i), new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/" + (headerParts[i].Value.Name.LocalName == "hdr" ? "header" : "footer")), new XAttribute("Target", headerParts[i].Key)));
                entries.Add(Entry("word/" + headerParts[i].Key, headerParts[i].Value));
            }

            entries.Add(Entry("word/_rels/document.xml.rels", documentRelations));
            entries.Add(Entry("word/document.xml", new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W), new XAttribute(XNamespace.Xmlns + "r", R), new XAttribute(XNamespace.Xmlns + "a", A), new XAttribute(XNamespace.Xmlns + "wp", Wp), body)));
            Zip.Write(stream, entries);
        }

        private static KeyValuePair<string, byte[]> Entry(string name, XElement root)
        {
            var stream = new MemoryStream();
            new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(stream);
            return new KeyValuePair<string, byte[]>(name, stream.ToArray());
        }

        private static string Twips(double points)
        {
            return ((int)Math.Round(points * 20)).ToString(CultureInfo.InvariantCulture);
        }

        private static double Points(XElement element, string attribute, double fallback)
        {
            XAttribute value = element == null ? null : element.Attribute(W + attribute);
            double twips;
            return value != null && double.TryParse(value.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out twips) ? twips / 20.0 : fallback;
        }

        private static Dictionary<string, string> ReadRelations(Dictionary<string, byte[]> parts)
        {
            var relations = new Dictionary<string, string>();
            byte[] data;
            if (parts.TryGetValue("word/_rels/document.xml.rels", out data))
            {
                foreach (XElement relation in XDocument.Load(new MemoryStream(data)).Root.Elements(Rel + "Relationship"))
                {
                    relations[(string)relation.Attribute("Id")] = "word/" + ((string)relation.Attribute("Target")).TrimStart('/').Replace("word/", string.Empty);
                }
            }

            return relations;
        }

        private static void ReadSectionProperties(Section section, XElement sectPr, Dictionary<string, byte[]> parts, Dictionary<string, string> relations)
        {
            PageSetup setup = section.PageSetup;
            XElement size = sectPr.Element(W + "pgSz");
            XElement margins = sectPr.Element(W + "pgMar");
            setup.PageWidth = Points(size, "w", setup.PageWidth);
            setup.PageHeight = Points(size, "h", setup.PageHeight);
            setup.TopMargin = Points(margins, "top", setup.TopMargin);
            setup.BottomMargin = Points(margins, "bottom", setup.BottomMargin);
            setup.LeftMargin = Points(margins, "left", setup.LeftMargin);
            setup.RightMargin = Points(margins, "right", setup.RightMargin);
            setup.HeaderDistance = Points(margins, "header", setup.HeaderDistance);
            setup.FooterDistance = Points(margins, "footer", setup.FooterDistance);
            setup.DifferentFirstPageHeaderFooter = sectPr.Element(W + "titlePg") != null;
            foreach (XElement reference in sectPr.Elements().Where(e => e.Name == W + "headerReference" || e.Name == W + "footerReference"))
            {
                string target;
                byte[] data;
                if (!relations.TryGetValue((string)reference.Attribute(R + "id") ?? string.Empty, out target) || !parts.TryGetValue(target, out data))
                {
                    continue;
                }

                bool header = reference.Name == W + "headerReference";
                string type = (string)reference.Attribute(W + "type");
                HeaderFooterType kind = type == "first" ? (header ? HeaderFooterType.HeaderFirst : HeaderFooterType.FooterFirst) : type == "even" ? (header ? HeaderFooterType.HeaderEven : HeaderFooterType.FooterEven) : (header ? HeaderFooterType.HeaderPrimary : HeaderFooterType.FooterPrimary);
                var story = new HeaderFooter(section.Document, kind);
                foreach (XElement block in XDocument.Load(new MemoryStream(data)).Root.Elements())
                {
                    ReadBlock(section.Document, story, block, parts, relations);
                }

                section.AppendChild(story);
            }
        }

        private static void ReadBlock(DocumentBase document, CompositeNode container, XElement element, Dictionary<string, byte[]> parts, Dictionary<string, string> relations)
        {
            if (element.Name == W + "p")
            {
                container.AppendChild(ReadParagraph(document, element, parts, relations));
            }
            else if (element.Name == W + "tbl")
            {
                var table = new Table(document);
                foreach (XElement tr in element.Elements(W + "tr"))
                {
                    var row = new Row(document);
                    XElement height = tr.Element(W + "trPr") == null ? null : tr.Element(W + "trPr").Element(W + "trHeight");
                    if (height != null)
                    {
                        row.RowFormat.Height = Points(height, "val", 0);
                        row.RowFormat.HeightRule = (string)height.Attribute(W + "hRule") == "exact" ? HeightRule.Exactly : HeightRule.AtLeast;
                    }

                    foreach (XElement tc in tr.Elements(W + "tc"))
                    {
                        var cell = new Cell(document);
                        XElement tcPr = tc.Element(W + "tcPr");
                        XElement width = tcPr == null ? null : tcPr.Element(W + "tcW");
                        if (width != null && (string)width.Attribute(W + "type") == "dxa")
                        {
                            cell.CellFormat.Width = Points(width, "w", 0);
                            cell.CellFormat.PreferredWidth = PreferredWidth.FromPoints(cell.CellFormat.Width);
                        }

                        XElement merge = tcPr == null ? null : tcPr.Element(W + "vMerge");
                        if (merge != null)
                        {
                            cell.CellFormat.VerticalMerge = (string)merge.Attribute(W + "val") == "restart" ? CellMerge.First : CellMerge.Previous;
                        }

                        foreach (XElement block in tc.Elements().Where(e => e.Name != W + "tcPr"))
                        {
                            ReadBlock(document, cell, block, parts, relations);
                        }

                        row.AppendChild(cell);
                    }

                    table.AppendChild(row);
                }

                container.AppendChild(table);
            }
            else if (element.Name == W + "sdt")
            {
                XElement content = element.Element(W + "sdtContent");
                if (content != null)
                {
                    foreach (XElement block in content.Elements())
                    {
                        ReadBlock(document, container, block, parts, relations);
                    }
                }
            }
        }

        private static Paragraph ReadParagraph(DocumentBase document, XElement p, Dictionary<string, byte[]> parts, Dictionary<string, string> relations)
        {
            var paragraph = new Paragraph(document);
            XElement pPr = p.Element(W + "pPr");
            if (pPr != null)
            {
                ParagraphFormat format = paragraph.ParagraphFormat;
                string alignment = pPr.Element(W + "jc") == null ? null : (string)pPr.Element(W + "jc").Attribute(W + "val");
                format.Alignment = alignment == "center" ? ParagraphAlignment.Center : alignment == "right" || alignment == "end" ? ParagraphAlignment.Right : alignment == "both" ? ParagraphAlignment.Justify : ParagraphAlignment.Left;
                XElement spacing = pPr.Element(W + "spacing");
                format.SpaceBefore = Points(spacing, "before", 0);
                format.SpaceAfter = Points(spacing, "after", 0);
                XElement indent = pPr.Element(W + "ind");
                format.LeftIndent = Points(indent, "left", 0);
                format.RightIndent = Points(indent, "right", 0);
                format.IsListItem = pPr.Element(W + "numPr") != null;
                XElement tabs = pPr.Element(W + "tabs");
                if (tabs != null)
                {
                    foreach (XElement tab in tabs.Elements(W + "tab"))
                    {
                        string val = (string)tab.Attribute(W + "val");
                        // Tab leaders in the file are ignored, and every stop is given
                        // TabLeader.None. Aspose.Words reads the leader of each tab stop.
                        format.TabStops.Add(Points(tab, "pos", 0), val == "right" ? TabAlignment.Right : val == "center" ? TabAlignment.Center : val == "decimal" ? TabAlignment.Decimal : TabAlignment.Left, TabLeader.None);
                    }
                }

                ReadFont(pPr.Element(W + "rPr"), paragraph.ParagraphBreakFont);
            }

            ReadInline(document, paragraph, p, parts, relations);
            return paragraph;
        }

        private static void ReadInline(DocumentBase document, CompositeNode paragraph, XElement container, Dictionary<string, byte[]> parts, Dictionary<string, string> relations)
        {
            foreach (XElement element in container.Elements())
            {
                if (element.Name == W + "r")
                {
                    ReadRun(document, paragraph, element, parts, relations);
                }
                else if (element.Name == W + "hyperlink" || element.Name == W + "smartTag" || element.Name == W + "ins")
                {
                    // Content inside w:ins is read as ordinary text, and w:del is not among the
                    // handled elements, so its content is dropped. Tracked changes therefore
                    // arrive as if accepted, whereas Aspose.Words keeps them as revisions.
                    ReadInline(document, paragraph, element, parts, relations);
                }
                else if (element.Name == W + "sdt" && element.Element(W + "sdtContent") != null)
                {
                    ReadInline(document, paragraph, element.Element(W + "sdtContent"), parts, relations);
                }
                else if (element.Name == W + "bookmarkStart")
                {
                    paragraph.AppendChild(new BookmarkStart(document, (string)element.Attribute(W + "name")));
                }
                else if (element.Name == W + "bookmarkEnd")
                {
                    string id = (string)element.Attribute(W + "id");
                    XElement start = container.Document.Descendants(W + "bookmarkStart").FirstOrDefault(b => (string)b.Attribute(W + "id") == id);
                    paragraph.AppendChild(new BookmarkEnd(document, start == null ? id : (string)start.Attribute(W + "name")));
                }
                else if (element.Name == W + "fldSimple")
                {
                    string code = (string)element.Attribute(W + "instr") ?? string.Empty;
                    Fields.FieldType type = FieldTypeOf(code);
                    paragraph.AppendChild(new Fields.FieldStart(document, type));
                    paragraph.AppendChild(new Run(document, code));
                    paragraph.AppendChild(new Fields.FieldSeparator(document, type));
                    ReadInline(document, paragraph, element, parts, relations);
                    paragraph.AppendChild(new Fields.FieldEnd(document, type));
                }
            }
        }

        private static Fields.FieldType FieldTypeOf(string code)
        {
            string word = code.Trim().Split(' ').FirstOrDefault() ?? string.Empty;
            switch (word.ToUpperInvariant())
            {
                case "DATE":
                    return Fields.FieldType.FieldDate;
                case "TIME":
                    return Fields.FieldType.FieldTime;
                case "PAGE":
                    return Fields.FieldType.FieldPage;
                case "NUMPAGES":
                    return Fields.FieldType.FieldNumPages;
                case "CREATEDATE":
                    return Fields.FieldType.FieldCreateDate;
                case "SAVEDATE":
                    return Fields.FieldType.FieldSaveDate;
                case "PRINTDATE":
                    return Fields.FieldType.FieldPrintDate;
                case "EDITTIME":
                    return Fields.FieldType.FieldEditTime;
                case "MERGEFIELD":
                    return Fields.FieldType.FieldMergeField;
                default:
                    return Fields.FieldType.FieldUnknown;
            }
        }

        private static void ReadRun(DocumentBase document, CompositeNode paragraph, XElement r, Dictionary<string, byte[]> parts, Dictionary<string, string> relations)
        {
            var font = new Font();
            ReadFont(r.Element(W + "rPr"), font);
            var text = new StringBuilder();
            Action flush = () =>
            {
                if (text.Length > 0)
                {
                    var run = new Run(document, text.ToString());
                    run.SetFont(font.Copy());
                    paragraph.AppendChild(run);
                    text.Clear();
                }
            };

            foreach (XElement element in r.Elements())
            {
                string name = element.Name.LocalName;
                if (name == "t" || name == "instrText")
                {
                    text.Append(element.Value);
                }
                else if (name == "tab")
                {
                    text.Append(ControlChar.TabChar);
                }
                else if (name == "br" || name == "cr")
                {
                    text.Append((string)element.Attribute(W + "type") == "page" ? ControlChar.PageBreakChar : ControlChar.LineBreakChar);
                }
                else if (name == "fldChar")
                {
                    flush();
                    string type = (string)element.Attribute(W + "fldCharType");
                    if (type == "begin")
                    {
                        paragraph.AppendChild(new Fields.FieldStart(document, Fields.FieldType.FieldNone));
                    }
                    else if (type == "separate")
                    {
                        paragraph.AppendChild(new Fields.FieldSeparator(document, Fields.FieldType.FieldNone));
                    }
                    else if (type == "end")
                    {
                        paragraph.AppendChild(new Fields.FieldEnd(document, Fields.FieldType.FieldNone));
                        SetFieldType(paragraph);
                    }
                }
                else if (name == "drawing")
                {
                    flush();
                    paragraph.AppendChild(ReadDrawing(document, element, parts, relations));
                }
            }

            flush();
        }

        /// <summary>Gives the field just ended, and its characters, the type its code names.</summary>
        private static void SetFieldType(CompositeNode paragraph)
        {
            Fields.Field field = ((Fields.FieldChar)paragraph.LastChild).GetField();
            if (field == null)
            {
                return;
            }

            Fields.FieldType type = FieldTypeOf(field.GetFieldCode());
            foreach (Fields.FieldChar c in new Fields.FieldChar[] { field.Start, field.Separator, field.End }.Where(c => c != null))
            {
                c.FieldType = type;
            }
        }

        private static Shape ReadDrawing(DocumentBase document, XElement drawing, Dictionary<string, byte[]> parts, Dictionary<string, string> relations)
        {
            var shape = new Shape(document, ShapeType.Image);
            XElement anchor = drawing.Elements().FirstOrDefault();
            XElement extent = anchor == null ? null : anchor.Element(Wp + "extent");
            if (extent != null)
            {
                shape.Width = (long)extent.Attribute("cx") / 12700.0;
                shape.Height = (long)extent.Attribute("cy") / 12700.0;
            }

            if (anchor != null && anchor.Name == Wp + "anchor")
            {
                shape.WrapType = WrapType.None;
                XElement x = anchor.Element(Wp + "positionH");
                XElement y = anchor.Element(Wp + "positionV");
                shape.RelativeHorizontalPosition = x != null && (string)x.Attribute("relativeFrom") == "page" ? RelativeHorizontalPosition.Page : RelativeHorizontalPosition.Margin;
                shape.RelativeVerticalPosition = y != null && (string)y.Attribute("relativeFrom") == "page" ? RelativeVerticalPosition.Page : RelativeVerticalPosition.Paragraph;
                shape.Left = x != null && x.Element(Wp + "posOffset") != null ? (long)x.Element(Wp + "posOffset") / 12700.0 : 0;
                shape.Top = y != null && y.Element(Wp + "posOffset") != null ? (long)y.Element(Wp + "posOffset") / 12700.0 : 0;
            }

            XElement blip = drawing.Descendants(A + "blip").FirstOrDefault();
            string target;
            byte[] image;
            if (blip != null && relations.TryGetValue((string)blip.Attribute(R + "embed") ?? string.Empty, out target) && parts.TryGetValue(target, out image))
            {
                shape.ImageData.ImageBytes = image;
            }

            return shape;
        }

        private static void ReadFont(XElement rPr, Font font)
        {
            if (rPr == null)
            {
                return;
            }

            font.Bold = On(rPr.Element(W + "b"));
            font.Italic = On(rPr.Element(W + "i"));
            font.StrikeThrough = On(rPr.Element(W + "strike"));
            XElement underline = rPr.Element(W + "u");
            if (underline != null)
            {
                string val = (string)underline.Attribute(W + "val");
                font.Underline = val == "none" ? Underline.None : val == "double" ? Underline.Double : Underline.Single;
            }

            XElement size = rPr.Element(W + "sz");
            if (size != null)
            {
                font.Size = double.Parse((string)size.Attribute(W + "val"), CultureInfo.InvariantCulture) / 2;
            }

            XElement fonts = rPr.Element(W + "rFonts");
            if (fonts != null && fonts.Attribute(W + "ascii") != null)
            {
                font.Name = (string)fonts.Attribute(W + "ascii");
            }

            XElement color = rPr.Element(W + "color");
            string hex = color == null ? null : (string)color.Attribute(W + "val");
            if (hex != null && hex.Length == 6)
            {
                font.Color = ColorTranslator.FromHtml("#" + hex);
            }
        }

        private static bool On(XElement flag)
        {
            if (flag == null)
            {
                return false;
            }

            string val = (string)flag.Attribute(W + "val");
            return val == null || val == "1" || val == "true" || val == "on";
        }

        private static IEnumerable<XElement> WriteBlock(Node block, List<byte[]> images)
        {
            var paragraph = block as Paragraph;
            if (paragraph != null)
            {
                yield return WriteParagraph(paragraph, images);
                yield break;
            }

            var table = block as Table;
            if (table == null)
            {
                yield break;
            }

            // Only an automatic table width is written. Table borders, shading and layout are not
            // carried over here, and the reader ignores w:tblPr as well. Aspose.Words reads and
            // writes table formatting.
            var tbl = new XElement(W + "tbl", new XElement(W + "tblPr", new XElement(W + "tblW", new XAttribute(W + "w", "0"), new XAttribute(W + "type", "auto"))));
            foreach (Row row in table.Rows)
            {
                var tr = new XElement(W + "tr");
                if (row.RowFormat.Height > 0)
                {
                    tr.Add(new XElement(W + "trPr", new XElement(W + "trHeight", new XAttribute(W + "val", Twips(row.RowFormat.Height)), new XAttribute(W + "hRule", row.RowFormat.HeightRule == HeightRule.Exactly ? "exact" : "atLeast"))));
                }

                foreach (Cell cell in row.Cells)
                {
                    var tcPr = new XElement(W + "tcPr", new XElement(W + "tcW", new XAttribute(W + "w", Twips(cell.CellFormat.Width)), new XAttribute(W + "type", cell.CellFormat.Width > 0 ? "dxa" : "auto")));
                    if (cell.CellFormat.VerticalMerge != CellMerge.None)
                    {
                        tcPr.Add(new XElement(W + "vMerge", cell.CellFormat.VerticalMerge == CellMerge.First ? new XAttribute(W + "val", "restart") : null));
                    }

                    var tc = new XElement(W + "tc", tcPr, cell.Children.SelectMany(b => WriteBlock(b, images)));
                    if (!cell.Children.Any(c => c is Paragraph))
                    {
                        tc.Add(new XElement(W + "p"));
                    }

                    tr.Add(tc);
                }

                tbl.Add(tr);
            }

            yield return tbl;
            // An empty paragraph is written after every table, so each load-and-save round trip
            // adds one paragraph per table. Aspose.Words does not insert such paragraphs when
            // saving.
            yield return new XElement(W + "p");
        }

        private static XElement WriteParagraph(Paragraph paragraph, List<byte[]> images)
        {
            ParagraphFormat format = paragraph.ParagraphFormat;
            var p = new XElement(
                W + "p",
                new XElement(
                    W + "pPr",
                    format.TabStops.Count == 0 ? null : new XElement(W + "tabs", format.TabStops.Select(t => new XElement(W + "tab", new XAttribute(W + "val", t.Alignment.ToString().ToLowerInvariant()), new XAttribute(W + "pos", Twips(t.Position))))),
                    new XElement(W + "spacing", new XAttribute(W + "before", Twips(format.SpaceBefore)), new XAttribute(W + "after", Twips(format.SpaceAfter))),
                    new XElement(W + "ind", new XAttribute(W + "left", Twips(format.LeftIndent)), new XAttribute(W + "right", Twips(format.RightIndent))),
                    new XElement(W + "jc", new XAttribute(W + "val", format.Alignment == ParagraphAlignment.Center ? "center" : format.Alignment == ParagraphAlignment.Right ? "right" : format.Alignment == ParagraphAlignment.Justify ? "both" : "left"))));
            foreach (Node node in paragraph.Children)
            {
                var run = node as Run;
                if (run != null)
                {
                    var r = new XElement(W + "r", WriteFont(run.Font));
                    var text = new StringBuilder();
                    foreach (char c in run.Text)
                    {
                        if (c == ControlChar.TabChar || c == ControlChar.LineBreakChar || c == ControlChar.PageBreakChar)
                        {
                            if (text.Length > 0)
                            {
                                r.Add(new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text.ToString()));
                                text.Clear();
                            }

                            r.Add(c == ControlChar.TabChar ? new XElement(W + "tab") : new XElement(W + "br", c == ControlChar.PageBreakChar ? new XAttribute(W + "type", "page") : null));
                        }
                        else
                        {
                            text.Append(c);
                        }
                    }

                    if (text.Length > 0)
                    {
                        r.Add(new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text.ToString()));
                    }

                    p.Add(r);
                }
                else if (node is Fields.FieldChar)
                {
                    string type = node is Fields.FieldStart ? "begin" : node is Fields.FieldSeparator ? "separate" : "end";
                    p.Add(new XElement(W + "r", new XElement(W + "fldChar", new XAttribute(W + "fldCharType", type))));
                }
                else if (node is BookmarkStart)
                {
                    p.Add(new XElement(W + "bookmarkStart", new XAttribute(W + "id", ((BookmarkStart)node).Name.GetHashCode() & 0xFFFF), new XAttribute(W + "name", ((BookmarkStart)node).Name)));
                }
                else if (node is BookmarkEnd)
                {
                    p.Add(new XElement(W + "bookmarkEnd", new XAttribute(W + "id", ((BookmarkEnd)node).Name.GetHashCode() & 0xFFFF)));
                }
                else if (node is Shape && ((Shape)node).HasImage)
                {
                    var shape = (Shape)node;
                    images.Add(shape.ImageData.ImageBytes);
                    string id = "rIdImg" + (images.Count - 1);
                    XNamespace pic = "http://schemas.openxmlformats.org/drawingml/2006/picture";
                    long cx = (long)(shape.Width * 12700);
                    long cy = (long)(shape.Height * 12700);
                    // Every image is written as wp:inline, so a floating image read from wp:anchor
                    // loses its WrapType and position on save. Aspose.Words writes floating shapes
                    // as anchored drawings.
                    p.Add(new XElement(
                        W + "r",
                        new XElement(
                            W + "drawing",
                            new XElement(
                                Wp + "inline",
                                new XElement(Wp + "extent", new XAttribute("cx", cx), new XAttribute("cy", cy)),
                                new XElement(Wp + "docPr", new XAttribute("id", images.Count), new XAttribute("name", "Picture " + images.Count)),
                                new XElement(
                                    A + "graphic",
                                    new XElement(
                                        A + "graphicData",
                                        new XAttribute("uri", pic.NamespaceName),
                                        new XElement(
                                            pic + "pic",
                                            new XElement(pic + "nvPicPr", new XElement(pic + "cNvPr", new XAttribute("id", 0), new XAttribute("name", "image")), new XElement(pic + "cNvPicPr")),
                                            new XElement(pic + "blipFill", new XElement(A + "blip", new XAttribute(R + "embed", id)), new XElement(A + "stretch", new XElement(A + "fillRect"))),
                                            new XElement(pic + "spPr", new XElement(A + "xfrm", new XElement(A + "off", new XAttribute("x", 0), new XAttribute("y", 0)), new XElement(A + "ext", new XAttribute("cx", cx), new XAttribute("cy", cy))), new XElement(A + "prstGeom", new XAttribute("prst", "rect"))))))))));
                }
            }

            return p;
        }

        private static XElement WriteFont(Font font)
        {
            return new XElement(
                W + "rPr",
                new XElement(W + "rFonts", new XAttribute(W + "ascii", font.Name ?? Fonts.FontSettings.DefaultFontName), new XAttribute(W + "hAnsi", font.Name ?? Fonts.FontSettings.DefaultFontName)),
                font.Bold ? new XElement(W + "b") : null,
                font.Italic ? new XElement(W + "i") : null,
                font.StrikeThrough ? new XElement(W + "strike") : null,
                font.Underline != Underline.None ? new XElement(W + "u", new XAttribute(W + "val", font.Underline == Underline.Double ? "double" : "single")) : null,
                font.Color.IsEmpty ? null : new XElement(W + "color", new XAttribute(W + "val", (font.Color.ToArgb() & 0xFFFFFF).ToString("X6", CultureInfo.InvariantCulture))),
                new XElement(W + "sz", new XAttribute(W + "val", ((int)Math.Round(font.Size * 2)).ToString(CultureInfo.InvariantCulture))));
        }
    }

    /// <summary>Reads plain text: each line becomes a paragraph.</summary>
    internal static class TextFormatLoader
    {
        internal static bool LooksLikeText(byte[] bytes)
        {
            return bytes.Take(4096).All(b => b >= 0x20 || b == '\r' || b == '\n' || b == '\t' || b == 0x0c);
        }

        internal static void Load(Document document, byte[] bytes)
        {
            string text = new StreamReader(new MemoryStream(bytes), Encoding.Default, true).ReadToEnd();
            document.RemoveAllChildren();
            var section = new Section(document);
            section.AppendChild(new Body(document));
            document.AppendChild(section);
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
            {
                var paragraph = new Paragraph(document);
                if (line.Length > 0)
                {
                    paragraph.AppendChild(new Run(document, line));
                }

                section.Body.AppendChild(paragraph);
            }
        }
    }

    /// <summary>Writes a document as HTML.</summary>
    internal static class HtmlWriter
    {
        /// <summary>
        /// Only the paragraphs and tables of each section body are written, so headers, footers and
        /// images are left out. Aspose.Words' HTML export includes images and, by default, headers
        /// and footers.
        /// </summary>
        internal static void Write(Document document, Stream stream)
        {
            var html = new StringBuilder("<!DOCTYPE html>\r\n<html><head><meta charset=\"utf-8\"></head><body>\r\n");
            foreach (Section section in document.Sections)
            {
                foreach (Node block in section.Body.Children)
                {
                    WriteBlock(block, html);
                }
            }

            html.Append("</body></html>\r\n");
            byte[] bytes = Encoding.UTF8.GetBytes(html.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        private static void WriteBlock(Node block, StringBuilder html)
        {
            var table = block as Table;
            if (table != null)
            {
                html.Append("<table border=\"1\" style=\"border-collapse:collapse\">\r\n");
                foreach (Row row in table.Rows)
                {
                    html.Append("<tr>");
                    foreach (Cell cell in row.Cells)
                    {
                        html.Append("<td>");
                        foreach (Node child in cell.Children)
                        {
                            WriteBlock(child, html);
                        }

                        html.Append("</td>");
                    }

                    html.Append("</tr>\r\n");
                }

                html.Append("</table>\r\n");
                return;
            }

            var paragraph = block as Paragraph;
            if (paragraph == null)
            {
                return;
            }

            string align = paragraph.ParagraphFormat.Alignment == ParagraphAlignment.Center ? "center" : paragraph.ParagraphFormat.Alignment == ParagraphAlignment.Right ? "right" : paragraph.ParagraphFormat.Alignment == ParagraphAlignment.Justify ? "justify" : "left";
            html.Append("<p style=\"text-align:").Append(align).Append("\">");
            foreach (Run run in paragraph.Runs)
            {
                Font font = run.Font;
                html.AppendFormat(CultureInfo.InvariantCulture, "<span style=\"font-family:'{0}';font-size:{1}pt{2}{3}{4}\">", WebUtility.HtmlEncode(font.Name), font.Size, font.Bold ? ";font-weight:bold" : string.Empty, font.Italic ? ";font-style:italic" : string.Empty, font.Underline != Underline.None ? ";text-decoration:underline" : string.Empty);
                html.Append(WebUtility.HtmlEncode(run.Text).Replace("\v", "<br>").Replace("\t", "&emsp;"));
                html.Append("</span>");
            }

            html.Append("</p>\r\n");
        }
    }

    /// <summary>Writes a document as RTF.</summary>
    internal static class RtfWriter
    {
        /// <summary>
        /// Only page size, margins, body paragraphs and tables are written, so headers, footers and
        /// images are left out. Aspose.Words' RTF export keeps them.
        /// </summary>
        internal static void Write(Document document, Stream stream)
        {
            var fonts = new List<string>();
            var body = new StringBuilder();
            foreach (Section section in document.Sections)
            {
                PageSetup setup = section.PageSetup;
                body.AppendFormat(CultureInfo.InvariantCulture, "\\sectd\\pgwsxn{0}\\pghsxn{1}\\marglsxn{2}\\margrsxn{3}\\margtsxn{4}\\margbsxn{5}\r\n", Twips(setup.PageWidth), Twips(setup.PageHeight), Twips(setup.LeftMargin), Twips(setup.RightMargin), Twips(setup.TopMargin), Twips(setup.BottomMargin));
                foreach (Node block in section.Body.Children)
                {
                    WriteBlock(block, body, fonts, false);
                }

                if (section != document.LastSection)
                {
                    body.Append("\\sect\r\n");
                }
            }

            var rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl");
            for (int i = 0; i < fonts.Count; i++)
            {
                rtf.AppendFormat(CultureInfo.InvariantCulture, "{{\\f{0} {1};}}", i, fonts[i]);
            }

            rtf.Append("}\r\n").Append(body).Append("}");
            byte[] bytes = Encoding.ASCII.GetBytes(rtf.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        private static int Twips(double points)
        {
            return (int)Math.Round(points * 20);
        }

        private static void WriteBlock(Node block, StringBuilder rtf, List<string> fonts, bool inCell)
        {
            var table = block as Table;
            if (table != null)
            {
                foreach (Row row in table.Rows)
                {
                    rtf.Append("\\trowd");
                    double right = 0;
                    foreach (Cell cell in row.Cells)
                    {
                        right += cell.CellFormat.Width > 0 ? cell.CellFormat.Width : 100;
                        rtf.AppendFormat(CultureInfo.InvariantCulture, "\\cellx{0}", Twips(right));
                    }

                    rtf.Append("\r\n");
                    foreach (Cell cell in row.Cells)
                    {
                        foreach (Node child in cell.Children)
                        {
                            WriteBlock(child, rtf, fonts, true);
                        }

                        rtf.Append("\\cell ");
                    }

                    rtf.Append("\\row\r\n");
                }

                return;
            }

            var paragraph = block as Paragraph;
            if (paragraph == null)
            {
                return;
            }

            rtf.Append("\\pard").Append(inCell ? "\\intbl" : string.Empty);
            ParagraphAlignment alignment = paragraph.ParagraphFormat.Alignment;
            rtf.Append(alignment == ParagraphAlignment.Center ? "\\qc" : alignment == ParagraphAlignment.Right ? "\\qr" : alignment == ParagraphAlignment.Justify ? "\\qj" : "\\ql");
            rtf.AppendFormat(CultureInfo.InvariantCulture, "\\sb{0}\\sa{1}\\li{2}\\ri{3} ", Twips(paragraph.ParagraphFormat.SpaceBefore), Twips(paragraph.ParagraphFormat.SpaceAfter), Twips(paragraph.ParagraphFormat.LeftIndent), Twips(paragraph.ParagraphFormat.RightIndent));
            foreach (Run run in paragraph.Runs)
            {
                Font font = run.Font;
                string name = font.Name ?? Fonts.FontSettings.DefaultFontName;
                if (!fonts.Contains(name))
                {
                    fonts.Add(name);
                }

                rtf.AppendFormat(CultureInfo.InvariantCulture, "{{\\f{0}\\fs{1}{2}{3}{4} ", fonts.IndexOf(name), (int)Math.Round(font.Size * 2), font.Bold ? "\\b" : string.Empty, font.Italic ? "\\i" : string.Empty, font.Underline != Underline.None ? "\\ul" : string.Empty);
                foreach (char c in run.Text)
                {
                    if (c == '\\' || c == '{' || c == '}')
                    {
                        rtf.Append('\\').Append(c);
                    }
                    else if (c == ControlChar.TabChar)
                    {
                        rtf.Append("\\tab ");
                    }
                    else if (c == ControlChar.LineBreakChar)
                    {
                        rtf.Append("\\line ");
                    }
                    else if (c == ControlChar.PageBreakChar)
                    {
                        rtf.Append("\\page ");
                    }
                    else if (c > 127)
                    {
                        rtf.AppendFormat(CultureInfo.InvariantCulture, "\\u{0}?", (short)c);
                    }
                    else
                    {
                        rtf.Append(c);
                    }
                }

                rtf.Append('}');
            }

            rtf.Append(inCell ? "\r\n" : "\\par\r\n");
        }
    }
}
