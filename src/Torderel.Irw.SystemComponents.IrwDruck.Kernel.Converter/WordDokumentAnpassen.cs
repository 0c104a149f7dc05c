/*
 * Reads an RTF report file, reshapes its body tables according to an XML column description, and
 * writes the result back to the same file. Raw RTF text is first scanned for polyline drawing
 * objects, then the file is loaded with Aspose.Words. The column and header settings from the XML
 * are read into the class's lists and counters, and every direct body table is rewritten column by
 * column. For certain job types, the parsed polylines are finally redrawn as line shapes anchored
 * to a table paragraph. All helpers address cells through RealCol, which counts the configured
 * columns from the right end of each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.XPath;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;
using System.Drawing;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using TabAlignment = Aspose.Words.TabAlignment;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    /// <summary>
    /// Works on one file named in the constructor. Counters and lists are only ever added to, so a
    /// second AuswertungAnpassen on the same instance would count columns and drawings twice.
    /// </summary>
    internal class WordDokumentAnpassen
    {
        #region Private Fields

        /// <summary>
        /// Set only inside AuswertungAnpassen; BuildLine and PutSpaceInEmptyCells need it and so
        /// run only after the document is loaded.
        /// </summary>
        private Document _doc;

        /// <summary>
        /// Configured columns in XML order; the position in this list is the relative column index
        /// that RealCol maps to a cell.
        /// </summary>
        private readonly List<Column> _sollColumns = new List<Column>();
        /// <summary>
        /// Number of configured columns; RealCol subtracts it from the row's cell count, so the
        /// configured columns are always the last cells of a row.
        /// </summary>
        private int _sollSpaltenDerAuswertung;
        /// <summary>
        /// Number of columns with Aktion "neu"; TabelleAnpassen appends this many cloned cells to
        /// each row.
        /// </summary>
        private int _insertColumns;
        /// <summary>
        /// Header replacement rules; fields that were absent in the XML hold -1.
        /// </summary>
        private readonly List<Ueberschrift> _ueberschriften = new List<Ueberschrift>();
        private readonly string _filename;

        /// <summary>
        /// Width of one digit in millimetres, used by KorrigiereUnterstreichung; stays 0 when the
        /// XML has no Ziffernbreite node.
        /// </summary>
        private double _ziffernBreite;

        /// <summary>
        /// Polylines parsed from the raw RTF text that have at least one vertex and a known
        /// section.
        /// </summary>
        private readonly List<RtfBuchhalternase> _rtfBuchhalternasen = new List<RtfBuchhalternase>();

        #endregion

        #region Construction

        /// <summary>
        /// Only stores the path; the file is read twice and overwritten in AuswertungAnpassen.
        /// </summary>
        public WordDokumentAnpassen(string sFilename)
        {
            _filename = sFilename;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Works on the raw RTF text rather than the Aspose document, so the drawing coordinates
        /// are taken exactly as written in the file. Each group is tagged with the index of the
        /// section it lies in.
        /// </summary>
        private void GetRtfBuchhalternasen()
        {
            var rtfDocument = File.ReadAllText(_filename);
            var sectionStartIndexes = GetStartIndexesForSections(rtfDocument);
            var index = 0;
            int startIndex;
            // Each match starts a drawing-object destination group; the search resumes after the
            // extracted text so no group is read twice.
            while ((startIndex = rtfDocument.IndexOf("{\\*\\do\\", index, StringComparison.Ordinal)) >= 0)
            {
                // The group text ends at the first closing brace after its start, so a nested
                // group ends it early; without any brace the rest of the file is taken.
                var endIndex = rtfDocument.IndexOf("}", startIndex, StringComparison.Ordinal);
                string rtfString;
                if (endIndex >= 0)
                {
                    rtfString = rtfDocument.Substring(startIndex, endIndex - startIndex + 1);
                    index = endIndex + 1;
                }
                else
                {
                    rtfString = rtfDocument.Substring(startIndex);
                    index = rtfDocument.Length;
                }
                var buchhalternase = new RtfBuchhalternase(rtfString)
                                         {
                                             SectionIndex = GetSectionIndex(sectionStartIndexes, startIndex)
                                         };
                // AnzahlScheitelpunkte is -1 when the x and y vertex counts differ and 0 when the
                // group is not a polyline, so both kinds are dropped here, as are groups for which
                // GetSectionIndex found no section.
                if (buchhalternase.AnzahlScheitelpunkte > 0)
                {
                    if (buchhalternase.SectionIndex >= 0)
                    {
                        _rtfBuchhalternasen.Add(buchhalternase);
                    }
                }
            }
        }

        /// <summary>
        /// Returns ascending positions where sections begin, with 0 always first for the text
        /// before any section break. For example, "\sectd" is skipped because a letter follows,
        /// "\\sect" is skipped because the backslash is escaped, and "\sect " is added.
        /// </summary>
        private List<int> GetStartIndexesForSections(string rtfDocument)
        {
            var result = new List<int>();
            var index = 0;
            int keywordIndex;
            const string keyword = "\\sect";
            result.Add(0);
            while ((keywordIndex = rtfDocument.IndexOf(keyword, index, StringComparison.Ordinal)) >= 0)
            {
                // The search continues after the keyword even when the match is rejected, so the
                // loop always advances.
                index = keywordIndex + keyword.Length;
                // Gefundenen Index müssen "\sect\" oder "\sect " oder "{\sect}" ein wenig überprüfen:
                // Den Anfang und das Ende
                if (keywordIndex > 0)
                {
                    var c = rtfDocument[keywordIndex - 1];
                    // vor dem "\" darf kein "\" stehen
                    if (c == '\\') continue;
                }
                if (keywordIndex + keyword.Length < rtfDocument.Length)
                {
                    var c = rtfDocument[keywordIndex + keyword.Length];
                    // nach "\sect" darf kein Buchstabe kommen
                    if ((c >= 'a') && (c <= 'z') || (c >= 'A') && (c <= 'Z')) continue;
                }
                result.Add(keywordIndex);
            }
            return result;
        }

        /// <summary>
        /// Returns i when starts[i] &lt; index &lt; starts[i+1], or the last i when index lies
        /// beyond the last start. For example, starts [0, 500, 900] with index 600 give 1 and index
        /// 950 gives 2. An index equal to a start, including 0, matches nothing and gives -1.
        /// </summary>
        private int GetSectionIndex(List<int> sectionStartIndexes, int index)
        {
            var result = -1;
            for (var i = 0; i < sectionStartIndexes.Count; i++)
            {
                if (index > sectionStartIndexes[i])
                {
                    if ((i == sectionStartIndexes.Count - 1) || (index < sectionStartIndexes[i+1]))
                    {
                        result = i;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds one straight segment between vertex linienIndex and linienIndex+1, so a polyline
        /// with n vertices yields n-1 shapes; an index outside that range gives null.
        /// </summary>
        private Shape BuildLine(RtfBuchhalternase buchhalternase, int linienIndex)
        {
            if (linienIndex < 0 || linienIndex >= buchhalternase.AnzahlScheitelpunkte - 1) return null;
            var line = new Shape(_doc, ShapeType.Line);

            var left = buchhalternase.GetInchLeft(linienIndex);
            var top = buchhalternase.GetInchTop(linienIndex);
            var right = buchhalternase.GetInchRight(linienIndex);
            var buttom = buchhalternase.GetInchButtom(linienIndex);
            // The helpers return inches, which are turned into points for the Aspose bounds; left
            // and right are the smaller and larger x, so the box never has a negative width.
            RectangleF bounds = RectangleF.FromLTRB(
                (float) ConvertUtil.InchToPoint(left),
                (float) ConvertUtil.InchToPoint(top),
                (float)ConvertUtil.InchToPoint(right),
                (float)ConvertUtil.InchToPoint(buttom));

            line.Bounds = bounds;
            line.RelativeVerticalPosition = buchhalternase.GetRelativeVerticalPosition();
            line.RelativeHorizontalPosition = buchhalternase.GetRelativeHorizontalPosition();
            // Together with the paragraph-relative vertical position, this sets how the segment is
            // drawn inside its bounding box.
            line.FlipOrientation = FlipOrientation.Horizontal;
            // RTF line widths are in twips and there are 20 twips per point; for example, dplinew
            // 15 gives 0.75 pt.
            line.StrokeWeight = buchhalternase.Linienstaerke / 20d;
            line.StrokeColor = Color.Black;
            
            return line;
        }

        #endregion

        #region Public Methodes        
    
        /// <summary>
        /// Call order matters: drawings are read from the raw text before the document is loaded,
        /// digit width and column settings are read before any table is changed, and the file is
        /// saved last, overwriting the input.
        /// </summary>
        public void AuswertungAnpassen(XPathNavigator xAuswertung)
        {
            // The navigator must be an XPathNavigatorEx carrying a JobType variable, otherwise the
            // casts throw.
            var navEx = (XPathNavigatorEx) xAuswertung;
            var jobType = (Reports.Interface.JobTypes) navEx.Variablen["JobType"];

            var enabledBuchhalternasen = jobType == Reports.Interface.JobTypes.Jahn_PDF ||
                                         jobType == Reports.Interface.JobTypes.Jahn_Streaming ||
                                         jobType == Reports.Interface.JobTypes.Jahn_FremdAdressierung;

            // Runs before the file is opened as a document; both reads use the same unchanged
            // file.
            GetRtfBuchhalternasen();
            
            using (Stream stream = File.Open(_filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Position = 0;
                _doc = new Document(stream);
            }

            SetZiffernBreite(xAuswertung);
            SpaltenInformationenAuswerten(xAuswertung);
         
            // Only tables that are direct children of a section body are adjusted; tables nested
            // in cells or placed elsewhere are left as they are.
            for (var i = 0; i < _doc.Sections.Count; i++)
            {
                var section = _doc.Sections[i];
                for (var j = 0; j < section.Body.ChildNodes.Count; j++)
                {
                    var node = section.Body.ChildNodes[j];
                    if (node.NodeType == NodeType.Table)
                    {
                        var table = (Table) node;
                        TabelleAnpassen(table);
                    }
                }
            }

            // Linie nach der letzten Unterstreichung der ersten Spalte hinzufügen (nur bei bestimmten Druckaufträgen)
            if (enabledBuchhalternasen)
            {
                // An anchor is the first paragraph of the first cell of the first row of a table;
                // at most one is taken per section.
                var ankerParagraphen = new List<AnkerParagraph>();

                // suche alle letzen Unterstreichungsparagraphen
                for (var i = 0; i < _doc.Sections.Count; i++)
                {
                    var section = _doc.Sections[i];
                    for (var j = 0; j < section.Body.ChildNodes.Count; j++)
                    {
                        var node = section.Body.ChildNodes[j];
                        if (node.NodeType == NodeType.Table)
                        {
                            var table = (Table) node;
                            if (table.FirstRow != null)
                            {
                                var x = 0;
                                // Looks at the relative columns 0 up to the smaller of the row's
                                // cell count and the configured column count.
                                for (var c = 0; c < Math.Min(table.FirstRow.Cells.Count, _sollSpaltenDerAuswertung); c++)
                                {
                                    if (IsUnterstreichungsZelle(table.FirstRow, c, Underline.Single))
                                    {
                                        x++;
                                    }
                                }
                                // A table qualifies only when exactly three of those cells are
                                // single-underline cells as defined by IsUnterstreichungsZelle.
                                if (x == 3)
                                {
                                    var ankerParagraph = new AnkerParagraph
                                                             {
                                                                 Paragraph = table.FirstRow.FirstCell.FirstParagraph,
                                                                 SectionIndex = i,
                                                                 IsProcessed = false
                                                             };
                                    ankerParagraphen.Add(ankerParagraph);
                                    // Stops at the first qualifying table of the section, so later
                                    // tables in it never become anchors.
                                    break;
                                }
                            }
                        }
                    }
                }
                // The first pass pairs each drawing with an anchor in its own section. The second
                // pass pairs the leftovers with an anchor in the following section.
                if (_rtfBuchhalternasen.Count > 0)
                {
                    ProcessBuchhalternasen(ankerParagraphen, 0);
                    ProcessBuchhalternasen(ankerParagraphen, 1);
                }
            }

            _doc.Save(_filename);
        }

        /// <summary>
        /// A drawing in RTF section s is matched to an anchor whose section index is s plus offset.
        /// Both are marked processed, so each drawing is drawn once and each anchor receives at
        /// most one drawing.
        /// </summary>
        private void ProcessBuchhalternasen(List<AnkerParagraph> ankerParagraphen, int offset)
        {
            foreach (var buchhalternase in _rtfBuchhalternasen)
            {
                if (buchhalternase.IsProcessed) continue;
                foreach (var ap in ankerParagraphen)
                {
                    if (ap.IsProcessed) continue;
                    // RTF section indices come from counting \sect keywords, while anchor indices
                    // come from the Aspose section list.
                    if ((buchhalternase.SectionIndex + offset == ap.SectionIndex))
                    {
                        for (var i = 0; i < buchhalternase.AnzahlScheitelpunkte - 1; i++)
                        {
                            var line = BuildLine(buchhalternase, i);
                            if (line != null)
                            {
                                ap.Paragraph.AppendChild(line);
                            }
                        }
                        ap.IsProcessed = true;
                        buchhalternase.IsProcessed = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Must finish before TabelleAnpassen, because RealCol, the cell insertion and the
        /// validation all depend on the totals gathered here.
        /// </summary>
        private void SpaltenInformationenAuswerten(XPathNavigator xAuswertung)
        {
            //********SPALTEN********//
            foreach (XPathNavigator xSpalte in xAuswertung.Select("./Spalten/Spalte"))
            {
                _sollSpaltenDerAuswertung += 1;
                var col = new Column
                              {
                                  HerkunftsSpalte = xSpalte.GetAttribute("HerkunftsSpalte", ""),
                                  HerkunftsBedingung = xSpalte.GetAttribute("HerkunftsBedingung", ""),
                                  Nr = xSpalte.GetAttribute("Nr", ""),
                                  Aktion = xSpalte.GetAttribute("Aktion", "")
                              };
                col.SetAlignment(xSpalte.GetAttribute("Ausrichtung", ""));
                col.SetBreite(xSpalte.GetAttribute("Breite", ""));
                col.SetDezimalTabulator(xSpalte.GetAttribute("DezimalTabulator", ""));
                col.SetKorrekturUnterstreichung(xSpalte.GetAttribute("KorrekturUnterstreichung", ""));
                col.RemoveUnderline = xSpalte.GetAttribute("RemoveUnderline", "") == "true";
                // Only the exact value "neu" counts as an inserted column.
                if (col.Aktion == "neu")
                {
                    _insertColumns += 1;
                }
                _sollColumns.Add(col);
            }

            foreach (XPathNavigator xSpalte in xAuswertung.Select("./Ueberschriften/Ueberschrift"))
            {
                var spaltennummer = xSpalte.GetAttribute("Spaltennr", "");
                var bedingungsspalte = xSpalte.GetAttribute("Bedingungsspalte", "");
                var quellspalte = xSpalte.GetAttribute("Quellspalte", "");
                var zeichenAnzahl = xSpalte.GetAttribute("ZeichenAnzahl", "");
                // Numeric attributes are parsed only when present; a present but non-numeric value
                // makes int.Parse throw.
                var ueberschrift = new Ueberschrift
                                       {
                                           Text = xSpalte.GetAttribute("Text", ""),
                                           BedingungText = xSpalte.GetAttribute("Bedingungstext", ""),
                                           Spaltennummer = spaltennummer.Length > 0 ? int.Parse(spaltennummer) : -1,
                                           BedingungSpalte = bedingungsspalte.Length > 0 ? int.Parse(bedingungsspalte) : -1,
                                           Quellspalte = quellspalte.Length > 0 ? int.Parse(quellspalte) : -1,
                                           ZeichenVon = xSpalte.GetAttribute("ZeichenVon", ""),
                                           ZeichenAnzahl = zeichenAnzahl.Length > 0 ? int.Parse(zeichenAnzahl) : -1,
                                       };
                _ueberschriften.Add(ueberschrift);
            }

            // Runs after all columns are read, because the valid range of a source column depends
            // on the final totals.
            foreach (var c in _sollColumns)
            {
                if (c.HerkunftsSpalte1Nr != null)
                    CheckHerkunftsspalte(c.HerkunftsSpalte1Nr, c.HerkunftsSpalte1Art, c.Nr);
                if (c.HerkunftsSpalte2Nr != null)
                    CheckHerkunftsspalte(c.HerkunftsSpalte2Nr, c.HerkunftsSpalte2Art, c.Nr);
            }
        }

        /// <summary>
        /// With 6 configured columns of which 1 is "neu", a "neu" source must be below 6 and an
        /// "alt" source below 5. A number that fails to parse becomes 0 and passes whenever these
        /// limits are above 0.
        /// </summary>
        private void CheckHerkunftsspalte(string herkunftsSpalte, string HerkunftsSpaltenArt, string colNr)
        {
            int HerkunftsSpaltenNr;
            int.TryParse(herkunftsSpalte, out HerkunftsSpaltenNr);
            // Any other Art value is not checked at all.
            if (((HerkunftsSpaltenArt == "neu") && (HerkunftsSpaltenNr >= _sollSpaltenDerAuswertung)) ||
                ((HerkunftsSpaltenArt == "alt") && (HerkunftsSpaltenNr >= (_sollSpaltenDerAuswertung - _insertColumns))))
            {
                string message = String.Format("Die Herkunftsspalte : {0} der Spalte {1} existiert nicht",
                                               HerkunftsSpaltenNr, colNr);
                MessageBox.Show(message, "Word Dokument anpassen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw new Exception("Word Dokument anpassen: " + message);
            }
        }

        /// <summary>
        /// Returns the first rule whose target column equals colIndex and whose condition cell's
        /// first run equals BedingungText. BedingungSpalte indexes the row's captured paragraph
        /// list directly, as a physical cell position, without RealCol.
        /// </summary>
        private Ueberschrift GetUeberschriftZumErsetzen(List<Paragraph> paragraphs, int colIndex)
        {
            foreach (var ueberschrift in _ueberschriften)
            {
                if ((ueberschrift.Spaltennummer == colIndex) && 
                    (ueberschrift.BedingungSpalte >= 0) &&
                    (ueberschrift.BedingungSpalte < paragraphs.Count))
                {
                    // The list entry is null for a cell without a paragraph, which is why it is
                    // checked here.
                    var par = paragraphs[ueberschrift.BedingungSpalte];
                    if (par != null && (par.Runs.Count > 0) && (par.Runs[0].Text == ueberschrift.BedingungText))
                    {
                        return ueberschrift;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the text of the source cell, again as a physical position in the captured list,
        /// and trims it. For example, "Konto 4711" with ZeichenVon "rechts" and ZeichenAnzahl 4
        /// gives "4711". Any other ZeichenVon value returns the whole trimmed text.
        /// </summary>
        private string GetUeberschriftsTextZumErsetzen(List<Paragraph> paragraphs, Ueberschrift ueberschrift)
        {
            if (ueberschrift.Quellspalte < 0)
            {
                return string.Empty;
            }
            if (ueberschrift.Quellspalte >= paragraphs.Count)
            {
                return string.Empty;
            }
            var par = paragraphs[ueberschrift.Quellspalte];
            if (par == null)
            {
                return string.Empty;
            }
            if (par.Runs.Count == 0)
            {
                return string.Empty;
            }
            // Trim also removes the paragraph break character that GetText includes at the end.
            var resultString = par.GetText().Trim();
            if (ueberschrift.ZeichenVon == "rechts")
            {
                var startIndex = resultString.Length - ueberschrift.ZeichenAnzahl;
                // Takes the last ZeichenAnzahl characters, or the whole text if it is shorter.
                resultString = resultString.Substring(startIndex < 0 ? 0 : startIndex, Math.Min(ueberschrift.ZeichenAnzahl, resultString.Length));
            }
            else if (ueberschrift.ZeichenVon == "links")
            {
                // Takes the first ZeichenAnzahl characters, or the whole text if it is shorter.
                resultString = resultString.Substring(0, Math.Min(ueberschrift.ZeichenAnzahl, resultString.Length));
            }
            return resultString;
        }

        private void UeberschriftErsetzen(Row row, int colIndex, string neueUberschrift)
        {
            SetTextInCell(row, colIndex, neueUberschrift);
        }

        /// <summary>
        /// First pass: every row is rebuilt one configured column at a time. Second pass: underline
        /// corrections run only after all rows are final, because they read values from
        /// neighbouring rows.
        /// </summary>
        private void TabelleAnpassen(Table table)
        {
            for (var r = 0; r < table.Rows.Count; r++)
            {
                var row = table.Rows[r];
                // Snapshot of each cell's first paragraph before anything in the row changes.
                // "alt" sources read these copies, while "neu" sources read the live cells, which
                // earlier columns of this loop may already have rewritten.
                var paragraphs = new List<Paragraph>();
                var colIndex = 0;
                // Die einzelnen Paragraphen der Zeilen ablegen
                foreach (Cell cell in row.Cells)
                {
                    Paragraph par = null;
                    var paragraph = cell.FirstParagraph;
                    if (paragraph != null)
                    {
                        // A deep clone, so later edits to the cell do not change the snapshot.
                        par = (Paragraph)paragraph.Clone(true);
                    }
                    paragraphs.Add(par);
                }
                // Neue Spalten einfügen
                if (_insertColumns > 0)
                {
                    // One cell is cloned from the last cell for each column marked "neu", so
                    // RealCol lines up for the new columns. The paragraph list above was captured
                    // before this, so it still holds the old cells.
                    for (var n = 0; n < _insertColumns; n++)
                    {
                        var cell = (Cell)row.Cells[row.Cells.Count - 1].Clone(true);
                        row.Cells.Add(cell);
                    }
                }

                // alle SOLL-Spalten der Auswertung in die Tabellenzeile einarbeiten
                colIndex = 0;
                // Columns are handled left to right. A "neu" source therefore sees a computed
                // result only if its column index is lower than the current one.
                foreach (Column column in _sollColumns)
                {
                    // breite setzen
                    ColSetWidth(row, colIndex, column.Breite);

                    // den Headertext ersetzen
                    Ueberschrift ueberschriftZumErsetzen = null;
                    // A matching header rule takes precedence; in that case no source column is
                    // copied into this cell.
                    if ((ueberschriftZumErsetzen = GetUeberschriftZumErsetzen(paragraphs, colIndex)) != null)
                    {
                        if (ueberschriftZumErsetzen.Text.Length > 0)
                        {
                            UeberschriftErsetzen(row, colIndex, ueberschriftZumErsetzen.Text);
                        }
                        else
                        {
                            UeberschriftErsetzen(row, colIndex, GetUeberschriftsTextZumErsetzen(paragraphs, ueberschriftZumErsetzen));
                        }
                    }

                    // Herkunftsspalte anhängen
                    else if (column.HerkunftsSpalteOperator == null)
                    {
                        // A single source column; when HerkunftsSpalte had neither 2 nor 5 parts,
                        // HerkunftsSpalte1Nr is null, TryParse fails, and the cell keeps its
                        // content.
                        int herkunftsSpalteNr;
                        if (int.TryParse(column.HerkunftsSpalte1Nr, out herkunftsSpalteNr))
                        {
                            // RealCol is computed on the row after the cells were appended, but
                            // the index is used on the pre-insertion snapshot list; the bounds
                            // check covers indices past its end.
                            var realCol = RealCol(row, herkunftsSpalteNr);
                            Paragraph par = null;
                            if (realCol < paragraphs.Count)
                            {
                                par = paragraphs[realCol];
                            }
                            if (par != null)
                            {
                                var newpar = (Paragraph)par.Clone(true);
                                if (newpar != null)
                                {
                                    // With this condition, only values containing a comma are
                                    // copied, and their runs go into the cell's existing first
                                    // paragraph. Otherwise the cloned paragraph replaces that
                                    // first paragraph as a whole.
                                    if (column.HerkunftsBedingung == "HerkunftNotEmpty")
                                    {
                                        if (IsWert(newpar.GetText()))
                                        {
                                            SetTextInCell(row, colIndex, newpar);
                                        }
                                    }
                                    else
                                    {
                                        SetParagraphInCell(row, colIndex, newpar);
                                    }
                                }
                            }
                        }
                    }

                    // Operator (- / + ) und 2 Spalten (alte / neue) anhängen
                    else
                    {
                        // The 5-part form guarantees both numbers are set; a non-numeric number
                        // throws here.
                        var spalte1Nr = int.Parse(column.HerkunftsSpalte1Nr);
                        var spalte2Nr = int.Parse(column.HerkunftsSpalte2Nr);
                        // U+0007 is the cell-end mark that Cell.GetText appends, so it is trimmed
                        // along with tabs and line breaks.
                        var invalidcharacters = new char[] { '\u0007', '\t', '\r', '\n' };
                        var s1 = "";
                        var s2 = "";

                        var realcol = RealCol(row, spalte1Nr);
                        Paragraph par = null;
                        // "alt" reads the snapshot taken before insertion, any other Art reads the
                        // current cell text.
                        if (column.HerkunftsSpalte1Art == "alt")
                        {
                            if (realcol < paragraphs.Count)
                            {
                                s1 = paragraphs[realcol].GetText();
                            }
                        }
                        else if (realcol < row.Cells.Count)
                        {
                            s1 = row.Cells[realcol].GetText();
                        }
                        s1 = s1.Trim(invalidcharacters);
                        realcol = RealCol(row, spalte2Nr);
                        par = null;
                        if (column.HerkunftsSpalte2Art == "alt")
                        {
                            if (realcol < paragraphs.Count)
                            {
                                s2 = paragraphs[realcol].GetText();
                            }
                        }
                        else if (realcol < row.Cells.Count)
                        {
                            s2 = row.Cells[realcol].GetText();
                        }
                        s2 = s2.Trim(invalidcharacters);
                        // The formatting comes from the snapshot of the cell just left of colIndex
                        // as a physical index, so an operator column at colIndex 0 would index -1
                        // and throw.
                        par = paragraphs[colIndex - 1];
                        var newpar = (Paragraph)par.Clone(true);
                        SetParagraphInCell(row, colIndex, newpar);

                        // Two or more dots and no comma mark text that is not a number (for
                        // example "1.2.3"), and the cell is cleared instead of calculated.
                        var countPoints1 = s1.Count(c => c == '.');
                        var countPoints2 = s2.Count(c => c == '.');
                        var countKomma1 = s1.Count(c => c == ',');
                        var countKomma2 = s2.Count(c => c == ',');
                        if ((countPoints1 >= 2) && (countKomma1 == 0) ||
                            (countPoints2 >= 2) && (countKomma2 == 0))
                        {
                            // Irgendwelche Texte löschen
                            SetTextInCell(row, colIndex, "");
                        }
                        else
                        {
                            decimal d1;
                            decimal d2;
                            // Parsing uses the current culture. Under a culture with "," as
                            // decimal separator and "." as group separator, "1.234,50" minus
                            // "2.000,00" gives -765.50.
                            if (decimal.TryParse(s1, out d1) && decimal.TryParse(s2, out d2))
                            {
                                if (column.HerkunftsSpalteOperator == "-")
                                {
                                    var difference = d1 - d2;
                                    // The second format section writes negatives with a trailing
                                    // minus and no leading sign, so -765.50 becomes "765,50-"
                                    // under such a culture.
                                    SetTextInCell(row, colIndex, string.Format("{0:###,###,###,###,##0.00;###,###,###,###,##0.00-}",
                                                                               difference));
                                }
                                else if (column.HerkunftsSpalteOperator == "+")
                                {
                                    var sum = d1 + d2;
                                    SetTextInCell(row, colIndex, string.Format("{0:###,###,###,###,##0.00;###,###,###,###,##0.00-}", sum));
                                }
                            }
                            else if(!IsUnterstreichungsZelle(row, colIndex, Underline.Single) && !IsUnterstreichungsZelle(row, colIndex, Underline.Double))
                            {
                                SetTextInCell(row, colIndex, "");  // Als Fallback irgendeinen Text in die Spalte schreiben
                            }
                        }
                    }

                    // These steps run for every configured column, whichever branch filled it.
                    RemoveTabulatorInEmptyCells(row, colIndex);

                    if (colIndex == 1)
                    {
                        PutSpaceInEmptyCells(row, colIndex);
                    }
                    
                    // Dezimaltabulator setzen
                    SetDezimalTabulator(row, colIndex, column.DezimalTabulator);

                    // underline entfernen
                    if (column.RemoveUnderline)
                    {
                        RemoveUnderline(row, colIndex);
                    }

                    // Allg. Ausrichtungsverhalten für Texte
                    if ((!IsWert(row.Cells[RealCol(row, colIndex)].FirstParagraph.GetText())) &&
                        !IsUnterstreichungsZelle(row, colIndex, Underline.Double) &&
                        !IsUnterstreichungsZelle(row, colIndex, Underline.Single))
                    {
                        // Only cells without a comma value that are not underline cells get the
                        // configured alignment; an unrecognised Ausrichtung leaves Alignment at
                        // its default 0.
                        row.Cells[RealCol(row, colIndex)].FirstParagraph.ParagraphFormat.Alignment = (ParagraphAlignment)(column.Alignment);
                    }

                    colIndex += 1;
                }
            }
            // Columns with a KorrekturUnterstreichung value of 0 or less are skipped.
            for (var r = 0; r < table.Rows.Count; r++)
            {
                var row = table.Rows[r];
                var colIndex = 0;
                foreach (var column in _sollColumns)
                {
                    if (column.KorrekturUnterstreichung > 0)
                    {
                        KorrigiereUnterstreichung(table, row, r, colIndex, column.DezimalTabulator, Underline.Single);
                        KorrigiereUnterstreichung(table, row, r, colIndex, column.DezimalTabulator, Underline.Double);
                    }
                    colIndex += 1;
                }
            }
        }

        /// <summary>
        /// Replaces the single decimal tab of an underline cell with three tabs sized to the
        /// neighbouring value. With a 40 mm decimal tab, a digit width of 2 mm and "12.345,67", the
        /// factor is 5.5, giving a left tab at 29 mm, the decimal tab at 40 mm and a right tab at
        /// 45 mm. With digit width 0, the left and right tabs fall on the decimal tab.
        /// </summary>
        private void KorrigiereUnterstreichung(Table table, Row row, int rowIndex, int colIndex, double dezimalTabulatorInMm,
            Underline underlineStyle)
        {
            if (!IsUnterstreichungsZelle(row, colIndex, underlineStyle)) return;

            var wert = "";

            // A single underline looks for a value in the next two rows, a double underline in the
            // previous two.
            if (underlineStyle == Underline.Single)
            {
                wert = GetWert(table, rowIndex + 1, rowIndex + 2, colIndex);
            }
            else if (underlineStyle == Underline.Double)
            {
                wert = GetWert(table, rowIndex - 1, rowIndex - 2, colIndex);
            }
            if (wert == "") return;
            var realCol = RealCol(row, colIndex);
            Paragraph paragraph = row.Cells[realCol].FirstParagraph;
            if (paragraph == null) return;
            // Distance from the decimal tab back to where the digits start, so the underline
            // begins at the value's first digit.
            var neuerDezimalTabulatorInMm = dezimalTabulatorInMm - GetFaktorVorkomma(wert)*_ziffernBreite;
            var neuerEndTabulatorInMm = dezimalTabulatorInMm + 2.5*_ziffernBreite;

            paragraph.ParagraphFormat.TabStops.Clear();
            paragraph.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(neuerDezimalTabulatorInMm), TabAlignment.Left, TabLeader.None);
            paragraph.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(dezimalTabulatorInMm), TabAlignment.Decimal, TabLeader.None);
            paragraph.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(neuerEndTabulatorInMm), TabAlignment.Right, TabLeader.None);
        }

        /// <summary>
        /// Counts how wide the part before the decimal comma is, in digit widths: each digit counts
        /// 1 and each group dot counts 0.5, and counting stops at the first comma. Other characters
        /// count nothing; for example, "12.345,67" gives 5.5.
        /// </summary>
        private double GetFaktorVorkomma(string wert)
        {
            double faktor = 0;
            foreach (var c in wert)
            {
                if ((c >= '0') && (c <= '9'))
                {
                    faktor += 1d;
                }
                else if (c == '.')
                {
                    faktor += 0.5d;
                }
                else if (c == ',')
                {
                    break;
                }
            }
            return faktor;
        }

        /// <summary>
        /// Returns the first run of the cell's first paragraph when it contains a comma, otherwise
        /// an empty string.
        /// </summary>
        private string GetWert(Table table, int rowIndex, int relCol)
        {
            Row row = table.Rows[rowIndex];
            var realCol = RealCol(row, relCol);
            var paragraph = row.Cells[realCol].FirstParagraph;
            if (paragraph == null || paragraph.Runs.Count == 0) return "";
            if (IsWert(paragraph.Runs[0].Text))
            {
                return paragraph.Runs[0].Text;
            }
            return "";
        }

        /// <summary>
        /// Walks from the start row to the end row inclusive, in either direction, and returns the
        /// first value found. It stops at the table edge, so with start r+1 and end r+2 on the last
        /// row, nothing is returned.
        /// </summary>
        private string GetWert(Table table, int startRowIndex, int endRowIndex, int relCol)
        {
            if (startRowIndex < 0 || startRowIndex >= table.Rows.Count)
            {
                return "";
            }
            int step;
            if (startRowIndex <= endRowIndex)
            {
                step = +1;
            }
            else
            {
                step = -1;
            }

            for (var rowIndex = startRowIndex; rowIndex != endRowIndex + step; rowIndex += step)
            {
                if (rowIndex < 0 || rowIndex >= table.Rows.Count) break;
                var wert = GetWert(table, rowIndex, relCol);
                if (wert.Length > 0) return wert;
            }
            return "";
        }

        /// <summary>
        /// The configured columns are the last cells of the row. With 7 cells and 5 configured
        /// columns, relative column 0 is cell 2. No bounds check is made, so a row with fewer cells
        /// than configured columns gives a negative index.
        /// </summary>
        private int RealCol(Row row, int relativeCol)
        {
            var countCols = row.Cells.Count;

            var realColIndex = countCols - _sollSpaltenDerAuswertung + relativeCol;
            return realColIndex;
        }

        /// <summary>
        /// Sets both the width and the preferred width. Widths of 0 or -1, which means no Breite
        /// was given, leave the cell as it is.
        /// </summary>
        private void ColSetWidth(Row row, int relCol, int widthInMm)
        {
            if (widthInMm > 0)
            {
                var realCol = RealCol(row, relCol);
                row.Cells[realCol].CellFormat.Width = ConvertUtil.MillimeterToPoint(widthInMm);
                row.Cells[realCol].CellFormat.PreferredWidth = PreferredWidth.FromPoints(
                    ConvertUtil.MillimeterToPoint(widthInMm));
            }
        }

        private void SetZiffernBreite(string ziffernBreite)
        {
            if (string.IsNullOrEmpty(ziffernBreite)) return;
            if (ziffernBreite.EndsWith("mm"))
            {
                ziffernBreite = ziffernBreite.Substring(0, ziffernBreite.Length - 2);
            }
            // An optional "mm" suffix is removed before parsing; parsing uses the current culture
            // and throws on other text.
            _ziffernBreite = double.Parse(ziffernBreite);
        }

        private void SetZiffernBreite(XPathNavigator xAuswertung)
        {
            var xZiffernBreite = xAuswertung.SelectSingleNode("./Ziffernbreite");
            if (xZiffernBreite != null)
            {
                SetZiffernBreite(xZiffernBreite.Value);
            }    
        }

        /// <summary>
        /// A position of 0, meaning no DezimalTabulator was given, leaves the cell alone. Only
        /// paragraphs containing a comma value lose their existing tabs and get the single decimal
        /// tab.
        /// </summary>
        private void SetDezimalTabulator(Row row, int relCol, double tabulatorPositionInMm)
        {
            if (tabulatorPositionInMm > 0)
            {
                int realCol = RealCol(row, relCol);
                foreach (Paragraph par in row.Cells[realCol].Paragraphs)
                {
                    bool parHasText = false; // Nur Zeilen mit Text ausrichten
                    foreach (Run run in par.Runs)
                    {
                        if (IsWert(run.Text))
                        {
                            parHasText = true;
                            break;
                        }
                    }
                    // Paragraphs without such a value keep their previous tab stops.
                    if (parHasText)
                    {
                        par.ParagraphFormat.TabStops.Clear();
                        par.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(tabulatorPositionInMm),
                                                         TabAlignment.Decimal, TabLeader.None);
                    }
                }
            }
        }

        /// <summary>
        /// A paragraph with no runs has its tab stops removed.
        /// </summary>
        private void RemoveTabulatorInEmptyCells(Row row, int relCol)
        {
            int realCol = RealCol(row, relCol);
            foreach (Paragraph par in row.Cells[realCol].Paragraphs)
            {
                if (par.Runs.Count == 0)
                {
                    par.ParagraphFormat.TabStops.Clear();
                }
            }
        }

        /// <summary>
        /// Called only for relative column 1; empty paragraphs get a single space run.
        /// </summary>
        private void PutSpaceInEmptyCells(Row row, int relCol)
        {
            int realCol = RealCol(row, relCol);
            foreach (Paragraph par in row.Cells[realCol].Paragraphs)
            {
                if (par.Runs.Count == 0)
                {
                    par.Runs.Add(new Run(_doc, " "));
                }
            }
        }

        /// <summary>
        /// Drops only the first paragraph and appends the new one at the end, so a cell with
        /// several paragraphs ends up with the new one after them.
        /// </summary>
        private void SetParagraphInCell(Row row, int relCol, Paragraph par)
        {
            var realCol = RealCol(row, relCol);
            if (row.Cells[realCol].Paragraphs.Count > 0)
            {
                row.Cells[realCol].Paragraphs.RemoveAt(0);
            }
            row.Cells[realCol].Paragraphs.Add(par);
        }

        /// <summary>
        /// Copies the runs of par into the cell's existing first paragraph, which keeps that
        /// paragraph's own formatting. If par has more than one run and any contains a comma value,
        /// runs that are a single tab are left out.
        /// </summary>
        private void SetTextInCell(Row row, int relCol, Paragraph par)
        {
            var realCol = RealCol(row, relCol);
            bool hasVorspannECs = false;

            // testen ob Paragraph der Einegabe einen länge > 1 hat und einen tab :
            if (par.Runs.Count > 1)
            {
                foreach (Run run in par.Runs)
                {
                    if (IsWert(run.Text))
                    {
                        // Vorspannzeichen im Paragraph Parameter
                        hasVorspannECs = true;
                    }
                }
            }

            Paragraph cellParagraph = row.Cells[realCol].FirstParagraph;

            if (cellParagraph != null)
            {
                cellParagraph.Runs.Clear();
                foreach (Run run in par.Runs)
                {
                    Run newRun = (Run)run.Clone(false);
                    // Without a comma value, every run, tabs included, is copied.
                    if (!hasVorspannECs || newRun.Text != "\t")
                    {
                        cellParagraph.Runs.Add(newRun);
                    }
                }
            }
        }

        /// <summary>
        /// All runs are replaced by a single new run with default formatting; a cell without a
        /// paragraph is left unchanged.
        /// </summary>
        private void SetTextInCell(Row row, int relCol, string text)
        {
            int realCol = RealCol(row, relCol);
            Paragraph paragraph = row.Cells[realCol].FirstParagraph;
            if (paragraph != null)
            {
                paragraph.Runs.Clear();
                paragraph.Runs.Add(new Run(row.ParentTable.Document, text));
            }
        }

        /// <summary>
        /// Detects cells whose underline is drawn by underlined tab runs rather than by text. With
        /// two runs, both must be tabs in the given style. With more runs, the first three must be
        /// tabs, the first not underlined and the next two in the style, and further runs are not
        /// checked. Fewer than two runs never match.
        /// </summary>
        private bool IsUnterstreichungsZelle(Row row, int relCol, Underline underlineStyle)
        {
            int realCol = RealCol(row, relCol);
            Paragraph paragraph = row.Cells[realCol].FirstParagraph;

            if (paragraph == null) return false;

            if (paragraph.Runs.Count == 2) // Wenn auswertung vom Benutzer angepasst wird
            {
                if ((paragraph.Runs[0].Text != "\t") || (paragraph.Runs[1].Text != "\t"))
                {
                    return false;
                }
                if ((paragraph.Runs[0].Font.Underline != underlineStyle) ||
                    (paragraph.Runs[1].Font.Underline != underlineStyle))
                {
                    return false;
                }
            }
            else if (paragraph.Runs.Count > 2) // Wenn auswertung vom Programm erstellt wird.
            {
                if ((paragraph.Runs[0].Text != "\t") || (paragraph.Runs[1].Text != "\t") ||
                    (paragraph.Runs[2].Text != "\t"))
                {
                    return false;
                }
                if (paragraph.Runs[0].Font.Underline != Underline.None)
                {
                    return false;
                }
                if ((paragraph.Runs[1].Font.Underline != underlineStyle) ||
                    (paragraph.Runs[2].Font.Underline != underlineStyle))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only runs holding a comma value lose their underline; tab runs keep theirs.
        /// </summary>
        private void RemoveUnderline(Row row, int relCol)
        {
            int realCol = RealCol(row, relCol);
            foreach (Paragraph par in row.Cells[realCol].Paragraphs)
            {
                foreach (Run run in par.Runs)
                {
                    if (IsWert(run.Text))
                    {
                        run.Font.Underline = Underline.None;
                    }
                }
            }
        }

        /// <summary>
        /// A value is any text containing a comma, the decimal separator these reports use; an
        /// empty string is not a value.
        /// </summary>
        private bool IsWert(string s)
        {
            return s.Contains(',');
        }

        #endregion
    
        #region helper classes

        /// <summary>
        /// One configured column. Public so it can be created from XML, but used only by the
        /// enclosing class.
        /// </summary>
        public class Column
        {
            private string _herkunftsSpalte;
            public int Breite { get; set; }
            public int Alignment { get; set; }

            public string Nr { get; set; }
            public string Aktion { get; set; }
            public double DezimalTabulator { get; set; }
            public bool RemoveUnderline { get; set; }
            public int KorrekturUnterstreichung { get; set; }
            /// <summary>
            /// Splitting on spaces recognises "3 alt" as one source and "2 alt - 4 neu" as two
            /// sources with an operator. Any other number of parts sets nothing, and parts from an
            /// earlier assignment are not cleared.
            /// </summary>
            public string HerkunftsSpalte
            {
                get
                {
                    return _herkunftsSpalte;
                }
                set
                {
                    _herkunftsSpalte = value;
                    var stringSeperators = new[] { " " };
                    var herkunft = HerkunftsSpalte.Split(stringSeperators, StringSplitOptions.RemoveEmptyEntries);
                    if (herkunft.Count() == 2)  // ein Herkunftsspalte
                    {
                        HerkunftsSpalte1Nr = herkunft[0];
                        HerkunftsSpalte1Art = herkunft[1];
                    }
                    else if (herkunft.Count() == 5)  // zwei Herkunftsspalten mit Operator
                    {
                        HerkunftsSpalte1Nr = herkunft[0];
                        HerkunftsSpalte1Art = herkunft[1];
                        HerkunftsSpalteOperator = herkunft[2];
                        HerkunftsSpalte2Nr = herkunft[3];
                        HerkunftsSpalte2Art = herkunft[4];
                    }
                }
            }
            public string HerkunftsBedingung { get; set; }
            public string HerkunftsSpalteOperator { get; set; }

            public string HerkunftsSpalte1Nr { get; set; }
            public string HerkunftsSpalte1Art { get; set; }
            public string HerkunftsSpalte2Nr { get; set; }
            public string HerkunftsSpalte2Art { get; set; }

            public Column()
            {
            }

            /// <summary>
            /// Maps the German alignment words to Aspose values; any other text leaves Alignment
            /// unchanged.
            /// </summary>
            public void SetAlignment(string sAlignment)
            {
                if (sAlignment == "links")
                {
                    Alignment = (int)ParagraphAlignment.Left;
                }
                else if (sAlignment == "rechts")
                {
                    Alignment = (int)ParagraphAlignment.Right;
                }
                else if (sAlignment == "zentriert")
                {
                    Alignment = (int)ParagraphAlignment.Center;
                }
            }

            /// <summary>
            /// An empty value becomes -1, meaning no width; "25mm" gives 25, and a decimal value
            /// such as "25.5" throws, since width is an int.
            /// </summary>
            public void SetBreite(string breite)
            {
                if (breite != "")
                {
                    if (breite.EndsWith("mm"))
                    {
                        breite = breite.Substring(0, breite.Length - 2);
                    }
                    Breite = int.Parse(breite);
                }
                else
                {
                    Breite = -1;
                }
            }

            /// <summary>
            /// An empty value leaves 0, which SetDezimalTabulator treats as no tab; parsing follows
            /// the current culture.
            /// </summary>
            public void SetDezimalTabulator(string dezimalTabulator)
            {
                if (string.IsNullOrEmpty(dezimalTabulator)) return;
                if (dezimalTabulator.EndsWith("mm"))
                {
                    dezimalTabulator = dezimalTabulator.Substring(0, dezimalTabulator.Length - 2);
                }
                DezimalTabulator = double.Parse(dezimalTabulator);
            }

            /// <summary>
            /// An empty value leaves 0, which skips the underline correction for this column.
            /// </summary>
            public void SetKorrekturUnterstreichung(string korrekturUnterstreichung)
            {
                if (string.IsNullOrEmpty(korrekturUnterstreichung)) return;
                KorrekturUnterstreichung = int.Parse(korrekturUnterstreichung);
            }
        }

        /// <summary>
        /// A header rule; Spaltennummer is a relative column, while BedingungSpalte and Quellspalte
        /// are physical positions in the row.
        /// </summary>
        private class Ueberschrift
        {
            public int Spaltennummer { get; set; }
            public string Text { get; set; }
            public int BedingungSpalte { get; set; }
            public string BedingungText { get; set; }
            public int Quellspalte { get; set; }
            public string ZeichenVon { get; set; }
            public int ZeichenAnzahl { get; set; }
        }

        /// <summary>
        /// A paragraph that can receive one drawing, with the section it lies in.
        /// </summary>
        private class AnkerParagraph
        {
            public Paragraph Paragraph { get; set; }
            public int SectionIndex { get; set; }
            public bool IsProcessed { get; set; }
        }

        /// <summary>
        /// A polyline taken from an RTF drawing-object group. Vertex coordinates are twips relative
        /// to the drawing position given by dpx and dpy.
        /// </summary>
        private class RtfBuchhalternase
        {
            private const string Dplinew = "dplinew";
            private const string Dpptx = "dpptx";
            private const string Dppty = "dppty";
            private const string Dpxsize = "dpxsize";
            private const string Dpysize = "dpysize";
            private const string Dpx = "dpx";
            private const string Dpy = "dpy";

            /// <summary>
            /// Filled in the order the dpptx and dppty keywords appear, so vertex i pairs the i-th
            /// x with the i-th y.
            /// </summary>
            private readonly List<int> _xKoordinateScheitelpunkte;
            private readonly List<int> _yKoordinateScheitelpunkte;

            public int Linienstaerke { get; private set;}
            public int OffsetAnkerX { get; private set; }
            public int OffsetAnkerY { get; private set; }
            public int SizeX { get; private set; }
            public int SizeY { get; private set; }
            public int SectionIndex { get; set; }
            public bool IsProcessed { get; set; }

            /// <summary>
            /// -1 signals unequal x and y counts; callers treat anything below 1 as unusable.
            /// </summary>
            public int AnzahlScheitelpunkte
            {
                get
                {
                    if (_xKoordinateScheitelpunkte.Count == _yKoordinateScheitelpunkte.Count)
                    {
                        return _xKoordinateScheitelpunkte.Count;
                    }
                    return -1;
                }
            }

            public int GetScheitelpunktXKoordinate(int index)
            {
                return _xKoordinateScheitelpunkte[index];
            }

            public int GetScheitelpunktYKoordinate(int index)
            {
                return _yKoordinateScheitelpunkte[index];
            }

            public RtfBuchhalternase(string rtfString)
            {
                _xKoordinateScheitelpunkte = new List<int>();
                _yKoordinateScheitelpunkte = new List<int>();
                IsProcessed = false;
                // Only polyline drawings are parsed; for other groups both lists stay empty and
                // the count is 0.
                if (rtfString.Contains(@"\do\") && rtfString.Contains(@"\dppolyline\"))
                {
                    // Splitting on backslashes and braces leaves each keyword with its number, for
                    // example "dpptx120".
                    foreach (var token in rtfString.Split(new[] { '\\', '}' }))
                    {
                        // Order matters: "dpxsize" and "dpysize" are tested before "dpx" and
                        // "dpy", which are their prefixes.
                        if (token.StartsWith(Dplinew))
                        {
                            Linienstaerke = GetTokenValue(token, Dplinew.Length);
                        }
                        else if (token.StartsWith(Dpptx))
                        {
                            _xKoordinateScheitelpunkte.Add(GetTokenValue(token, Dpptx.Length));
                        }
                        else if (token.StartsWith(Dppty))
                        {
                            _yKoordinateScheitelpunkte.Add(GetTokenValue(token, Dppty.Length));
                        }
                        else if (token.StartsWith(Dpxsize))
                        {
                            SizeX = GetTokenValue(token, Dpxsize.Length);
                        }
                        else if (token.StartsWith(Dpysize))
                        {
                            SizeY = GetTokenValue(token, Dpysize.Length);
                        }
                        else if (token.StartsWith(Dpx))
                        {
                            OffsetAnkerX = GetTokenValue(token, Dpx.Length);
                        }
                        else if (token.StartsWith(Dpy))
                        {
                            OffsetAnkerY = GetTokenValue(token, Dpy.Length);
                        }
                    }
                }
            }

            /// <summary>
            /// The number follows the keyword directly; int.Parse accepts surrounding whitespace
            /// but throws on any other trailing text.
            /// </summary>
            private static int GetTokenValue(string token, int valueStartIndex)
            {
                return int.Parse(token.Substring(valueStartIndex));
            }

            /// <summary>
            /// For example, 720 twips give 0.5 inch.
            /// </summary>
            private static double ToInch(int twips)
            {
                return twips / 1440.0; // 1 inch = 72 point = 1440 twips
            }

            /// <summary>
            /// For example, vertex x values 2880 and 0 with OffsetAnkerX 1440 give left 1.0 inch
            /// and right 3.0 inches.
            /// </summary>
            public double GetInchLeft(int linienIndex)
            {
                var left = Math.Min(GetScheitelpunktXKoordinate(linienIndex), GetScheitelpunktXKoordinate(linienIndex + 1));
                return ToInch(left + OffsetAnkerX);
            }

            public double GetInchRight(int linienIndex)
            {
                var right = Math.Max(GetScheitelpunktXKoordinate(linienIndex), GetScheitelpunktXKoordinate(linienIndex + 1));
                return ToInch(right + OffsetAnkerX);
            }

            /// <summary>
            /// Segment 0 has top 0. Every later segment uses the negated y of vertex 0, so only the
            /// first vertex's y affects height.
            /// </summary>
            public double GetInchTop(int linienIndex)
            {
                if (linienIndex == 0) return 0;
                return 0 - ToInch(GetScheitelpunktYKoordinate(0));
            }

            /// <summary>
            /// Segments 0 and 1 have bottom 0 and later ones use the negated y of vertex 0. Segment
            /// 0 therefore lies at y 0, segment 1 spans from -y0 to 0, and later segments lie at
            /// -y0.
            /// </summary>
            public double GetInchButtom(int linienIndex)
            {
                if ((linienIndex == 0) || (linienIndex == 1)) return 0;
                return 0 - ToInch(GetScheitelpunktYKoordinate(0));
            }

            /// <summary>
            /// Vertical positions are measured from the anchor paragraph, horizontal ones from the
            /// page.
            /// </summary>
            public RelativeVerticalPosition GetRelativeVerticalPosition()
            {
                return RelativeVerticalPosition.Paragraph;
            }

            public RelativeHorizontalPosition GetRelativeHorizontalPosition()
            {
                return RelativeHorizontalPosition.Page;
            }

        }

        #endregion
    }
}
