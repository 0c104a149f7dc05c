/*
 * Builds a lazily evaluated data source for a designer tree. CreateDataSource yields four fixed
 * report-element entries, then category nodes built from the Variablen resource text, then
 * category nodes from the Datenfelder text when a Report with DataSets is set.
 * CreateVarsOrDataSource groups the rows parsed by ReadText into category and subcategory
 * GridTreeTyp nodes. ReadText keeps only lines that match the two-value array set through
 * VariablenTableInfo, and both methods read that array. Nothing runs until the result is
 * enumerated, and each enumeration reads the resource text again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    public class TreeBuilder
    {
        /// <summary>
        /// Filter pair compared with columns 1 and 2 of each resource row; it is set only through
        /// the write-only VariablenTableInfo, and ReadText replaces it when it is null or has fewer
        /// than two entries.
        /// </summary>
        private string[] m_AnwendungAuswertung;

        public Report Report { get; set; }

        public string[] VariablenTableInfo
        {
            set { m_AnwendungAuswertung = value; }
        }

        public string Anwendung { get; set; }

        /// <summary>
        /// Returns both GridTreeTypElement and GridTreeTyp objects, hence the Object element type;
        /// each flag switches one section, always in the order report elements, variables, data
        /// fields.
        /// </summary>
        public IEnumerable<Object> CreateDataSource(
            bool withReportElemente,
            bool withVariablen = true,
            bool withDatasets = true)
        {
            if (withReportElemente)
            {
                yield return new GridTreeTypElement("Textfeld");
                yield return new GridTreeTypElement("Rechteck");
                yield return new GridTreeTypElement("Bild");
                yield return new GridTreeTypElement("Linie");
            }

            if (withVariablen)
            {
                foreach (GridTreeTyp current in CreateVarsOrDataSource(Resources.Variablen))
                {
                    yield return current;
                }
            }

            // Data-field categories need a Report whose DataSets is not null; only that check
            // touches the data sets, and the entries come from the Datenfelder text.
            if (!withDatasets || Report == null || Report.DataSets == null)
                yield break;

            foreach (GridTreeTyp current in CreateVarsOrDataSource(Resources.Datenfelder))
            {
                yield return current;
            }
        }

        /// <summary>
        /// The argument is the resource text itself, not a file path. Yields nothing unless the
        /// filter holds exactly two entries. Rows are grouped by consecutive runs, so a category
        /// that reappears after another one yields a second, separate node.
        /// </summary>
        private IEnumerable<GridTreeTyp> CreateVarsOrDataSource(string resourcePath)
        {
            // sc holds the previous row; because all its fields start as null, the first row that
            // has a category opens a node.
            var sc = new TextEntry();
            GridTreeTyp l_Kategorie = null;
            GridTreeTyp l_Unterkategorie = null;
            if (m_AnwendungAuswertung != null && m_AnwendungAuswertung.Count() == 2)
            {
                foreach (TextEntry current in ReadText(resourcePath))
                {
                    if (sc.Kategorie != current.Kategorie)
                    {
                        if (l_Unterkategorie != null)
                        {
                            l_Kategorie.List.Add(l_Unterkategorie);
                        }
                        l_Unterkategorie = null;
                        if (l_Kategorie != null)
                        {
                            yield return l_Kategorie;
                        }
                        l_Kategorie = new GridTreeTyp
                        {
                            Name = current.Kategorie,
                            Value = new List<GridTreeTypElement>(),
                            List = new List<GridTreeTyp>()
                        };
                    }
                    // Opens a subcategory when its name changes, or when a category switch has
                    // just reset it and the row still names one; e.g. rows (K1,S) then (K2,S)
                    // leave the name S unchanged, so only the second test gives K2 its own S node.
                    if (sc.Unterkategorie != current.Unterkategorie ||
                        (l_Unterkategorie == null && current.Unterkategorie != null))
                    {
                        if (l_Unterkategorie != null)
                        {
                            l_Kategorie.List.Add(l_Unterkategorie);
                        }
                        l_Unterkategorie = new GridTreeTyp
                        {
                            Name = current.Unterkategorie,
                            Value = new List<GridTreeTypElement>(),
                            List = new List<GridTreeTyp>()
                        };
                    }
                    // Rows without an origin or a display name add no element, but they can still
                    // open category nodes.
                    if (!string.IsNullOrWhiteSpace(current.Variablenherkunft) && !string.IsNullOrWhiteSpace(current.Bezeichnung))
                    {
                        var gte = new GridTreeTypElement { 
                            Value = current.Variablenherkunft,
                            DisplayMember = current.Bezeichnung,
                            Format = current.Format,
                            Description = current.BeschreibenderText,
                        };
                        // Elements go into the open subcategory if there is one, otherwise
                        // straight into the category.
                        if (l_Unterkategorie != null)
                        {
                            l_Unterkategorie.Value.Add(
                                gte
                                );
                        }
                        else if (l_Kategorie != null)
                        {
                            l_Kategorie.Value.Add(
                                gte
                                );
                        }
                    }
                    sc = current;
                }
                // Flushes the last subcategory and category, because no later change of category
                // would emit them.
                if (l_Kategorie != null)
                {
                    if (l_Unterkategorie != null)
                    {
                        l_Kategorie.List.Add(l_Unterkategorie);
                    }
                    yield return l_Kategorie;
                }
            }
        }

        /// <summary>
        /// Parses the resource text line by line; a blank category or subcategory column takes the
        /// value of the previous accepted row.
        /// </summary>
        private IEnumerable<TextEntry> ReadText(string resourceDatei)
        {
            using (var stringReader = new StringReader(resourceDatei))
            {
                // Reads and discards the first line, so it is never parsed as a row.
                string raw = stringReader.ReadLine();
                var textEntry = new TextEntry();
                // Starts from an empty previous entry, so blank category columns in the first
                // accepted row stay null.
                TextEntry prevTextEntry = (TextEntry) textEntry.Clone();
                if (m_AnwendungAuswertung == null || m_AnwendungAuswertung.Count() < 2)
                {
                    m_AnwendungAuswertung = new[] {"keine", "keine"};
                }
                while ((raw = stringReader.ReadLine()) != null)
                {
                    textEntry = new TextEntry();
                    string[] parts = raw.Split(';');
                    // Needs at least eight columns and a case-insensitive match of columns 1 and 2
                    // with the filter pair; e.g. ";A;B;;Sub;x;Name;Var" with filter A,B and
                    // previous category K gives K, Sub, Name and Var, and column 5 is not used.
                    if (parts.Length >= 7 &&
                        string.Equals(parts[1], m_AnwendungAuswertung[0], StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(parts[2], m_AnwendungAuswertung[1], StringComparison.OrdinalIgnoreCase) &&
                        parts.Length >= 8)
                    {
                        textEntry.Kategorie = string.IsNullOrWhiteSpace(parts[3]) ? prevTextEntry.Kategorie : parts[3];
                        textEntry.Unterkategorie = string.IsNullOrWhiteSpace(parts[4]) ? prevTextEntry.Unterkategorie : parts[4];
                        textEntry.Bezeichnung = parts[6];
                        if (parts.Length > 7)
                            textEntry.Variablenherkunft = parts[7];
                        if (parts.Length > 8)
                            textEntry.Format = parts[8];
                        // The description sits in column 10, so the row needs eleven columns;
                        // column 9 is not used.
                        if (parts.Length > 10)
                            textEntry.BeschreibenderText = parts[10];

                        yield return textEntry;
                        // Runs only when the consumer asks for the next row, and rejected rows
                        // never become the previous entry.
                        prevTextEntry = textEntry;
                    }
                }
            }
        }

        #region innere Klassen
        public class GridTreeTypElement
        {
            public GridTreeTypElement()
            {
            }
            public GridTreeTypElement(string display)
            {
                DisplayMember = display;
            }

            [Browsable(true)]
            public string DisplayMember { get; set; }

            [Browsable(false)]
            public Object Value { get; set; }

            [Browsable(false)]
            public string Format { get; set; }

            [Browsable(false)]
            public string Expression { get; set; }

            [Browsable(false)]
            public string Description { get; set; }

            [Browsable(false)]
            public string Example { get; set; }

            public GridTreeTypElement(string itemName, string example)
            {
                DisplayMember = itemName;
                Expression = itemName + "(";
                Description = null;
                Example = example;
            }

            public GridTreeTypElement(string itemName, string expression, string example)
            {
                DisplayMember = itemName;
                Expression = expression;
                Example = example;
            }
        }

        /// <summary>
        /// A tree node: Value holds the elements shown directly under it, and List holds its child
        /// nodes.
        /// </summary>
        public class GridTreeTyp
        {
            public string Name { get; set; }

            public virtual List<GridTreeTypElement> Value { get; set; }

            public List<GridTreeTyp> List { get; set; }
        }

        private sealed class TextEntry : ICloneable
        {
            internal string Kategorie;
            internal string Unterkategorie;
            internal string Variablenherkunft;
            internal string Bezeichnung;
            internal string Format;
            internal string BeschreibenderText;

            public object Clone()
            {
                return new TextEntry
                {
                    BeschreibenderText = BeschreibenderText,
                    Bezeichnung = Bezeichnung,
                    Kategorie = Kategorie,
                    Unterkategorie = Unterkategorie,
                    Variablenherkunft = Variablenherkunft,
                    Format = Format
                };
            }
        }
        #endregion
    }
}
