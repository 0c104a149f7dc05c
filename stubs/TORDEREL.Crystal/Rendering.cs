// The report file and the plain renderer of the Crystal Reports runtime stand-in (Craxdrt.cs). A Crystal report file
// (.rpt) cannot be read without the runtime, so the stand-in's reports are XML files of the same model: tables, parameter
// and formula fields, areas of sections of text and field objects with their positions in twips:
//   <Report Title="" RecordSelection="">
//     <Table Name="Positionen" Location="Table01" DllName="crdb_com.dll"><Property Name="Program ID" Value="..." /></Table>
//     <Parameter Name="{?parTableName01}" Default="Positionen" />
//     <Formula Name="Summe">Sum({Positionen.Betrag})</Formula>
//     <Area Kind="ReportHeader|PageHeader|GroupHeader|Detail|GroupFooter|ReportFooter|PageFooter">
//       <Section Name="DetailSection1" Height="300">
//         <Text Name="" Left="0" Top="0" Size="10" Bold="false">text</Text> <Field Name="" Left="0" Field="{Positionen.Artikel}" />
// No report engine is rebuilt: the report is laid out plainly on A4 pages with half-inch margins, in the areas' order
// (the report header on the first page, the page header and footer on every page, the details once per row of the first
// table, a group's header and footer once around them), and its values computed from its own model and data: a table's
// rows come from its data source (an ADO record set) or from the COM data provider its "Program ID" names (the class
// registered under that ProgID, whose method named by the table's location is called with the report's parameters of
// its arguments' names). A formula may hold literals, numbers, field, formula and parameter references, + - * / &,
// comparisons, and/or/not, PageNumber, TotalPageCount and the functions ToText, Sum, Count and Variable (the user
// function library's, see u2l.c); what else it says shows as #Error. Lines, boxes, pictures and subreports are not drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TORDEREL.DruckService.Interop.DVBSPrintSrv;

namespace TORDEREL.Crystal.Interop.CRAXDRT11
{
    public partial class ReportObject
    {
        /// <summary>The text of a text object.</summary>
        internal string Text;
    }

    public partial class Section
    {
        /// <summary>The area the section belongs to.</summary>
        internal Area Area;

        /// <summary>The height in twips.</summary>
        internal int Height;
    }

    public partial class ReportClass
    {
        /// <summary>Opens a report file of the stand-in (see the top of this file); fails as the runtime does when the
        /// file is missing or no report.</summary>
        internal static ReportClass Open(string fileName)
        {
            XElement root;
            try
            {
                root = XDocument.Load(fileName).Root;
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException || ex is UnauthorizedAccessException)
            {
                throw new COMException("Laden des Berichts fehlgeschlagen: " + fileName, ex);
            }

            var report = new ReportClass { ReportTitle = (string)root.Attribute("Title"), RecordSelectionFormula = (string)root.Attribute("RecordSelection") ?? string.Empty };
            foreach (XElement element in root.Elements("Table"))
            {
                var table = new DatabaseTable((string)element.Attribute("Name")) { DllName = (string)element.Attribute("DllName") };
                table.Location = (string)element.Attribute("Location") ?? table.Name;
                foreach (XElement property in element.Elements("Property"))
                {
                    table.ConnectionProperties.Add((string)property.Attribute("Name"), (string)property.Attribute("Value"));
                }

                report.Database.Tables.AddItem(table);
            }

            foreach (XElement element in root.Elements("Parameter"))
            {
                var parameter = new ParameterFieldDefinition((string)element.Attribute("Name"));
                if (element.Attribute("Default") != null)
                {
                    parameter.DefaultValue = (string)element.Attribute("Default");
                }

                report.ParameterFields.AddItem(parameter);
            }

            foreach (XElement element in root.Elements("Formula"))
            {
                report.FormulaFields.Add((string)element.Attribute("Name"), element.Value);
            }

            int number = 0;
            foreach (XElement element in root.Elements("Area"))
            {
                var kind = (CRAreaKind)Enum.Parse(typeof(CRAreaKind), "cr" + (string)element.Attribute("Kind"));
                var area = new Area((string)element.Attribute("Name") ?? kind.ToString() + ++number, kind);
                report.Areas.AddItem(area);
                foreach (XElement sectionElement in element.Elements("Section"))
                {
                    var section = new Section((string)sectionElement.Attribute("Name")) { Area = area, Height = (int?)sectionElement.Attribute("Height") ?? 250 };
                    section.Suppress = (bool?)sectionElement.Attribute("Suppress") ?? false;
                    foreach (XElement objectElement in sectionElement.Elements())
                    {
                        // An element other than Text, Field, Line or Box makes this lookup throw
                        // KeyNotFoundException. So a report with a picture or subreport fails to
                        // open here, while the runtime opens it.
                        var kinds = new Dictionary<string, CRObjectKind> { { "Text", CRObjectKind.crTextObject }, { "Field", CRObjectKind.crFieldObject }, { "Line", CRObjectKind.crLineObject }, { "Box", CRObjectKind.crBoxObject } };
                        var item = new ReportObject((string)objectElement.Attribute("Name"), kinds[objectElement.Name.LocalName])
                        {
                            Left = (int?)objectElement.Attribute("Left") ?? 0,
                            Top = (int?)objectElement.Attribute("Top") ?? 0,
                            Width = (int?)objectElement.Attribute("Width") ?? 1440,
                            Height = (int?)objectElement.Attribute("Height") ?? 250,
                            Field = (string)objectElement.Attribute("Field"),
                            Text = objectElement.Value
                        };
                        item.Font.Size = (float?)objectElement.Attribute("Size") ?? 10f;
                        item.Font.Bold = (bool?)objectElement.Attribute("Bold") ?? false;
                        section.ReportObjects.AddItem(item);
                    }

                    report.Sections.AddItem(section);
                }
            }

            return report;
        }

        /// <summary>Lays the report out on pages with its data.</summary>
        internal List<OutputPage> Render()
        {
            return new ReportRenderer(this).Render();
        }
    }

    /// <summary>Lays a report out and computes its values (see the top of this file).</summary>
    internal sealed class ReportRenderer
    {
        private const int PageWidth = 11906;
        private const int PageHeight = 16838;
        private const int Margin = 720;

        private readonly ReportClass m_Report;
        private readonly Dictionary<string, List<Dictionary<string, object>>> m_Rows = new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> m_Current = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private List<OutputPage> m_Pages;
        private string m_MainTable;
        private int m_Y;
        private int m_TotalPages;

        internal ReportRenderer(ReportClass report)
        {
            m_Report = report;
        }

        /// <summary>The pages of the report: laid out twice, the second time with the number of pages known.</summary>
        internal List<OutputPage> Render()
        {
            foreach (DatabaseTable table in m_Report.Database.Tables)
            {
                m_Rows[table.Name] = Read(table.DataSource as interop.adodb.dll.Recordset ?? Provide(table));
                m_MainTable = m_MainTable ?? table.Name;
            }

            List<Dictionary<string, object>> rows = m_MainTable == null ? new List<Dictionary<string, object>> { null } : m_Rows[m_MainTable];
            if (m_MainTable != null && !string.IsNullOrWhiteSpace(m_Report.RecordSelectionFormula))
            {
                rows = rows.Where((row, index) => { m_Current[m_MainTable] = index; return Convert.ToBoolean(new FormulaEvaluator(this).Evaluate(m_Report.RecordSelectionFormula), CultureInfo.InvariantCulture); }).ToList();
                m_Rows[m_MainTable] = rows;
            }

            Layout(rows.Count);
            m_TotalPages = m_Pages.Count;
            Layout(rows.Count);
            return m_Pages;
        }

        /// <summary>The number of the page being laid out.</summary>
        internal int PageNumber
        {
            get { return m_Pages.Count; }
        }

        internal int TotalPageCount
        {
            get { return m_TotalPages; }
        }

        internal ReportClass Report
        {
            get { return m_Report; }
        }

        /// <summary>The rows of a table.</summary>
        internal List<Dictionary<string, object>> Rows(string table)
        {
            List<Dictionary<string, object>> rows;
            if (!m_Rows.TryGetValue(table, out rows))
            {
                throw new FormatException("Unbekannte Tabelle " + table);
            }

            return rows;
        }

        /// <summary>A field of a table's current row (null where the table has no rows).</summary>
        internal object Field(string table, string field)
        {
            List<Dictionary<string, object>> rows = Rows(table);
            int current;
            m_Current.TryGetValue(table, out current);
            if (rows.Count == 0)
            {
                return null;
            }

            object value;
            // The current row moves only for the main table, so a field of any other table reads
            // that table's first row on every detail. Crystal Reports instead joins a report's
            // linked tables into one set of records.
            if (!rows[Math.Min(current, rows.Count - 1)].TryGetValue(field, out value))
            {
                throw new FormatException("Unbekanntes Feld " + table + "." + field);
            }

            return value is DBNull ? null : value;
        }

        private void Layout(int rowCount)
        {
            m_Pages = new List<OutputPage>();
            SetRow(0);
            StartPage(true);
            Place(CRAreaKind.crGroupHeader);
            for (int row = 0; row < rowCount; row++)
            {
                SetRow(row);
                Place(CRAreaKind.crDetail);
            }

            Place(CRAreaKind.crGroupFooter);
            Place(CRAreaKind.crReportFooter);
            EndPage();
        }

        private void SetRow(int row)
        {
            if (m_MainTable != null)
            {
                m_Current[m_MainTable] = row;
            }
        }

        private IEnumerable<Section> Sections(CRAreaKind kind)
        {
            return m_Report.Sections.Items.Where(s => s.Area != null && s.Area.Kind == kind && !s.Suppress && !s.Area.Suppress);
        }

        private void StartPage(bool first)
        {
            m_Pages.Add(new OutputPage { Width = Mm(PageWidth), Height = Mm(PageHeight) });
            m_Y = Margin;
            if (first)
            {
                Sections(CRAreaKind.crReportHeader).ToList().ForEach(s => Place(s, false));
            }

            Sections(CRAreaKind.crPageHeader).ToList().ForEach(s => Place(s, false));
        }

        private void EndPage()
        {
            m_Y = PageHeight - Margin - Sections(CRAreaKind.crPageFooter).Sum(s => s.Height);
            Sections(CRAreaKind.crPageFooter).ToList().ForEach(s => Place(s, false));
        }

        private void Place(CRAreaKind kind)
        {
            Sections(kind).ToList().ForEach(s => Place(s, true));
        }

        /// <summary>Places a section's texts at the current height; one that does not fit goes on a new page.</summary>
        private void Place(Section section, bool flowing)
        {
            if (flowing && m_Y + section.Height > PageHeight - Margin - Sections(CRAreaKind.crPageFooter).Sum(s => s.Height) && m_Y > Margin)
            {
                EndPage();
                StartPage(false);
            }

            foreach (ReportObject item in section.ReportObjects.Items.Where(o => !o.Suppress))
            {
                string text = item.Kind == CRObjectKind.crTextObject ? item.Text : item.Kind == CRObjectKind.crFieldObject ? Value(item.Field) : null;
                if (text != null)
                {
                    m_Pages[m_Pages.Count - 1].Texts.Add(new OutputText { X = Mm(Margin + item.Left), Y = Mm(m_Y + item.Top), Size = Convert.ToSingle(item.Font.Size, CultureInfo.InvariantCulture), Bold = item.Font.Bold, Text = text });
                }
            }

            m_Y += section.Height;
        }

        /// <summary>A field object's text: the value of its field (a reference such as {Table.Field} or {@Formula}).</summary>
        private string Value(object field)
        {
            var formula = field as FormulaFieldDefinition;
            var parameter = field as ParameterFieldDefinition;
            string reference = formula != null ? formula.FormulaFieldName : parameter != null ? parameter.Name : Convert.ToString(field, CultureInfo.InvariantCulture);
            try
            {
                return FormulaEvaluator.Text(new FormulaEvaluator(this).Evaluate(reference));
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is DivideByZeroException)
            {
                return "#Error";
            }
        }

        /// <summary>The rows of a record set from its first on, each a field's value by its name.</summary>
        private static List<Dictionary<string, object>> Read(interop.adodb.dll.Recordset records)
        {
            var rows = new List<Dictionary<string, object>>();
            if (records == null)
            {
                return rows;
            }

            for (records.MoveFirst(); !records.EOF; records.MoveNext())
            {
                var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                interop.adodb.dll.Fields fields = records.Fields;
                for (int i = 0; i < fields.Count; i++)
                {
                    interop.adodb.dll.Field field = fields[i];
                    row[field.Name] = field.Value;
                }

                rows.Add(row);
            }

            return rows;
        }

        /// <summary>The record set of a table from its COM data provider: the class registered under the table's
        /// "Program ID", its method of the table's location called with the report's parameters of its arguments' names.</summary>
        private interop.adodb.dll.Recordset Provide(DatabaseTable table)
        {
            var programId = table.ConnectionProperties["Program ID"] as ConnectionProperty;
            if (programId == null)
            {
                return null;
            }

            // Only types of assemblies already loaded into the process are searched for the
            // ProgID. The runtime's COM data provider creates the class through its COM
            // registration instead.
            Type provider = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(a => a.Value == (string)programId.Value));
            if (provider == null)
            {
                throw new COMException("Die Datenquelle " + programId.Value + " ist nicht registriert.", unchecked((int)0x800401F3));
            }

            MethodInfo method = provider.GetMethod(table.Location);
            object[] arguments = method.GetParameters()
                .Select(p => m_Report.ParameterFields.Items.FirstOrDefault(f => f.Name == "{?" + p.Name + "}"))
                .Select(f => f == null ? null : f.CurrentValue ?? f.DefaultValue)
                .ToArray();
            return (interop.adodb.dll.Recordset)method.Invoke(Activator.CreateInstance(provider), arguments);
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        private static float Mm(int twips)
        {
            return twips * 25.4f / 1440;
        }
    }

    /// <summary>Computes a formula of the report (see the top of this file); a formula it cannot compute throws a
    /// FormatException.</summary>
    internal sealed class FormulaEvaluator
    {
        private readonly ReportRenderer m_Renderer;
        private readonly int m_Depth;
        private string m_Text;
        private int m_Position;

        internal FormulaEvaluator(ReportRenderer renderer, int depth = 0)
        {
            if (depth > 20)
            {
                throw new FormatException("Die Formeln verweisen im Kreis aufeinander.");
            }

            m_Renderer = renderer;
            m_Depth = depth;
        }

        [DllImport("u2lTorderel.Irw.net.dll")]
        private static extern IntPtr UflObject(int job);

        internal object Evaluate(string formula)
        {
            m_Text = formula ?? string.Empty;
            m_Position = 0;
            object value = m_Text.Trim().Length == 0 ? null : Or();
            Skip();
            // Statements after a semicolon are not run: anything but whitespace or further
            // semicolons after the first expression throws. So a Crystal formula of several
            // statements, whose value is its last one, shows #Error here.
            while (m_Position < m_Text.Length && m_Text[m_Position] == ';')
            {
                m_Position++;
                Skip();
            }

            if (m_Position < m_Text.Length)
            {
                throw new FormatException("Unerwartet: " + m_Text.Substring(m_Position));
            }

            return value;
        }

        /// <summary>A value as the report shows it: numbers with two decimals (whole numbers without), dates short.</summary>
        internal static string Text(object value)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("d", CultureInfo.CurrentCulture);
            }

            if (value is int || value is long || value is short)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString("N0", CultureInfo.CurrentCulture);
            }

            if (value is decimal || value is double || value is float)
            {
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString("N2", CultureInfo.CurrentCulture);
            }

            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        private object Or()
        {
            object value = And();
            while (Keyword("or"))
            {
                bool right = Convert.ToBoolean(And(), CultureInfo.InvariantCulture);
                value = Convert.ToBoolean(value, CultureInfo.InvariantCulture) || right;
            }

            return value;
        }

        private object And()
        {
            object value = Not();
            while (Keyword("and"))
            {
                bool right = Convert.ToBoolean(Not(), CultureInfo.InvariantCulture);
                value = Convert.ToBoolean(value, CultureInfo.InvariantCulture) && right;
            }

            return value;
        }

        private object Not()
        {
            return Keyword("not") ? !Convert.ToBoolean(Not(), CultureInfo.InvariantCulture) : (object)Comparison();
        }

        private object Comparison()
        {
            object left = Sum();
            foreach (string op in new[] { "<>", "<=", ">=", "=", "<", ">" })
            {
                if (Symbol(op))
                {
                    object right = Sum();
                    int compare = IsNumber(left) && IsNumber(right) ? Number(left).CompareTo(Number(right)) : string.CompareOrdinal(Text(left), Text(right));
                    return op == "=" ? compare == 0 : op == "<>" ? compare != 0 : op == "<" ? compare < 0 : op == ">" ? compare > 0 : op == "<=" ? compare <= 0 : compare >= 0;
                }
            }

            return left;
        }

        private object Sum()
        {
            object value = Product();
            while (true)
            {
                if (Symbol("&"))
                {
                    value = Text(value) + Text(Product());
                }
                else if (Symbol("+"))
                {
                    object right = Product();
                    // A date added to a number is not a date here: IsNumber fails for a DateTime,
                    // so both sides are joined as text. In Crystal, Date + Number gives the date
                    // that many days later.
                    value = IsNumber(value) && IsNumber(right) ? (object)(Number(value) + Number(right)) : Text(value) + Text(right);
                }
                else if (Symbol("-"))
                {
                    // Number cannot convert a DateTime, so subtracting dates throws
                    // InvalidCastException and shows #Error. Crystal's Date - Date gives the
                    // number of days between them.
                    value = Number(value) - Number(Product());
                }
                else
                {
                    return value;
                }
            }
        }

        private object Product()
        {
            object value = Unary();
            while (true)
            {
                if (Symbol("*"))
                {
                    value = Number(value) * Number(Unary());
                }
                else if (Symbol("/"))
                {
                    value = Number(value) / Number(Unary());
                }
                else
                {
                    return value;
                }
            }
        }

        private object Unary()
        {
            return Symbol("-") ? -Number(Unary()) : Primary();
        }

        private object Primary()
        {
            Skip();
            if (m_Position >= m_Text.Length)
            {
                throw new FormatException("Unerwartetes Ende der Formel.");
            }

            char c = m_Text[m_Position];
            if (c == '"' || c == '\'')
            {
                var literal = new StringBuilder();
                for (m_Position++; ; m_Position++)
                {
                    if (m_Position >= m_Text.Length)
                    {
                        throw new FormatException("Eine Zeichenkette ist nicht abgeschlossen.");
                    }

                    if (m_Text[m_Position] == c)
                    {
                        if (m_Position + 1 < m_Text.Length && m_Text[m_Position + 1] == c)
                        {
                            literal.Append(c);
                            m_Position++;
                            continue;
                        }

                        m_Position++;
                        return literal.ToString();
                    }

                    literal.Append(m_Text[m_Position]);
                }
            }

            if (char.IsDigit(c))
            {
                int start = m_Position;
                while (m_Position < m_Text.Length && (char.IsDigit(m_Text[m_Position]) || m_Text[m_Position] == '.'))
                {
                    m_Position++;
                }

                return decimal.Parse(m_Text.Substring(start, m_Position - start), CultureInfo.InvariantCulture);
            }

            if (c == '{')
            {
                return Reference(ReferenceName());
            }

            if (Symbol("("))
            {
                object value = Or();
                Expect(")");
                return value;
            }

            string name = Identifier();
            switch (name.ToLowerInvariant())
            {
                case "pagenumber":
                    return (decimal)m_Renderer.PageNumber;
                case "totalpagecount":
                    return (decimal)m_Renderer.TotalPageCount;
                case "true":
                    return true;
                case "false":
                    return false;
                case "sum":
                case "count":
                    Expect("(");
                    string[] field = ReferenceName().Split(new[] { '.' }, 2);
                    Expect(")");
                    if (field.Length != 2)
                    {
                        throw new FormatException(name + " braucht ein Datenbankfeld.");
                    }

                    List<Dictionary<string, object>> rows = m_Renderer.Rows(field[0]);
                    return name.ToLowerInvariant() == "count" ? rows.Count(r => Value(r, field[1]) != null) : (object)rows.Sum(r => Value(r, field[1]) == null ? 0m : Number(Value(r, field[1])));
                case "totext":
                    List<object> arguments = Arguments();
                    if (arguments.Count > 1 && IsNumber(arguments[0]))
                    {
                        string format = arguments[1] is string ? (string)arguments[1] : "N" + Number(arguments[1]).ToString("0", CultureInfo.InvariantCulture);
                        return Number(arguments[0]).ToString(format, CultureInfo.CurrentCulture);
                    }

                    return Text(arguments[0]);
                case "variable":
                    List<object> names = Arguments();
                    return Variable(names.Count > 1 ? Text(names[0]) : string.Empty, Text(names[names.Count - 1]));
                default:
                    throw new FormatException("Unbekannt: " + name);
            }
        }

        /// <summary>The value of a reference: {@formula}, {?parameter} or {table.field}.</summary>
        private object Reference(string name)
        {
            if (name.StartsWith("@", StringComparison.Ordinal))
            {
                FormulaFieldDefinition formula = m_Renderer.Report.FormulaFields.Items.FirstOrDefault(f => f.Name == name.Substring(1));
                if (formula == null)
                {
                    throw new FormatException("Unbekannte Formel " + name);
                }

                return new FormulaEvaluator(m_Renderer, m_Depth + 1).Evaluate(formula.Text);
            }

            if (name.StartsWith("?", StringComparison.Ordinal))
            {
                ParameterFieldDefinition parameter = m_Renderer.Report.ParameterFields.Items.FirstOrDefault(p => p.Name == "{" + name + "}");
                if (parameter == null)
                {
                    throw new FormatException("Unbekannter Parameter " + name);
                }

                return parameter.CurrentValue ?? parameter.DefaultValue;
            }

            string[] parts = name.Split(new[] { '.' }, 2);
            if (parts.Length != 2)
            {
                throw new FormatException("Unbekanntes Feld " + name);
            }

            return m_Renderer.Field(parts[0], parts[1]);
        }

        /// <summary>A report variable through the user function library that the program handed its callback (job 1).</summary>
        private static object Variable(string guid, string name)
        {
            IntPtr callback;
            try
            {
                callback = UflObject(1);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                throw new FormatException("Die Funktionsbibliothek u2lTorderel.Irw.net ist nicht geladen.", ex);
            }

            if (callback == IntPtr.Zero)
            {
                throw new FormatException("Das Programm hat der Funktionsbibliothek nichts übergeben.");
            }

            object target = Marshal.GetObjectForIUnknown(callback);
            return target.GetType().GetMethod("Variable").Invoke(target, new object[] { 1, guid, name });
        }

        private static object Value(Dictionary<string, object> row, string field)
        {
            object value;
            if (!row.TryGetValue(field, out value))
            {
                throw new FormatException("Unbekanntes Feld " + field);
            }

            return value is DBNull ? null : value;
        }

        private List<object> Arguments()
        {
            var arguments = new List<object>();
            Expect("(");
            if (!Symbol(")"))
            {
                do
                {
                    arguments.Add(Or());
                }
                while (Symbol(","));
                Expect(")");
            }

            return arguments;
        }

        private string ReferenceName()
        {
            Expect("{");
            int end = m_Text.IndexOf('}', m_Position);
            if (end < 0)
            {
                throw new FormatException("Es fehlt eine schließende Klammer.");
            }

            string name = m_Text.Substring(m_Position, end - m_Position).Trim();
            m_Position = end + 1;
            return name;
        }

        private string Identifier()
        {
            int start = m_Position;
            while (m_Position < m_Text.Length && (char.IsLetterOrDigit(m_Text[m_Position]) || m_Text[m_Position] == '_'))
            {
                m_Position++;
            }

            if (start == m_Position)
            {
                throw new FormatException("Unerwartet: " + m_Text.Substring(m_Position));
            }

            return m_Text.Substring(start, m_Position - start);
        }

        private bool Keyword(string keyword)
        {
            Skip();
            int end = m_Position + keyword.Length;
            if (end <= m_Text.Length && string.Compare(m_Text, m_Position, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) == 0
                && (end == m_Text.Length || !char.IsLetterOrDigit(m_Text[end])))
            {
                m_Position = end;
                return true;
            }

            return false;
        }

        private bool Symbol(string symbol)
        {
            Skip();
            if (string.CompareOrdinal(m_Text, m_Position, symbol, 0, symbol.Length) == 0)
            {
                m_Position += symbol.Length;
                return true;
            }

            return false;
        }

        private void Expect(string symbol)
        {
            if (!Symbol(symbol))
            {
                throw new FormatException("Es fehlt '" + symbol + "'.");
            }
        }

        private void Skip()
        {
            while (m_Position < m_Text.Length && char.IsWhiteSpace(m_Text[m_Position]))
            {
                m_Position++;
            }
        }

        private static bool IsNumber(object value)
        {
            return value is decimal || value is int || value is long || value is short || value is double || value is float;
        }

        private static decimal Number(object value)
        {
            return value == null ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
    }
}
