// Stands in for TORDEREL.Crystal.Interop.CRAXDRT11 (the Crystal Reports runtime automation library): a plain
// stand-in, the report model of sections, report objects, fields, formula and parameter fields, database tables and
// export options that the project's Crystal engine sets up. Nothing is rendered: no Crystal runtime is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TORDEREL.Crystal.Interop.CRAXDRT11
{
    /// <summary>Horizontal alignment of a field.</summary>
    public enum CRAlignment
    {
        crDefaultAlign = 0,
        crLeftAlign = 1,
        crHorCenterAlign = 2,
        crRightAlign = 3,
        crJustified = 4
    }

    /// <summary>Currency symbol placement kinds.</summary>
    public enum CRCurrencySymbolType
    {
        crCSTNoSymbol = 0,
        crCSTFixedSymbol = 1,
        crCSTFloatingSymbol = 2
    }

    /// <summary>Currency symbol positions.</summary>
    public enum CRCurrencyPositionType
    {
        crLeadingCurrencyInsideNegative = 0,
        crLeadingCurrencyOutsideNegative = 1,
        crTrailingCurrencyInsideNegative = 2,
        crTrailingCurrencyOutsideNegative = 3
    }

    /// <summary>Kinds of report objects.</summary>
    public enum CRObjectKind
    {
        crFieldObject = 1,
        crTextObject = 2,
        crLineObject = 3,
        crBoxObject = 4,
        crSubreportObject = 5,
        crOleObject = 6,
        crBlobFieldObject = 9
    }

    /// <summary>Line styles.</summary>
    public enum CRLineStyle
    {
        crLSNoLine = 0,
        crLSSingleLine = 1,
        crLSDoubleLine = 2,
        crLSDashLine = 3,
        crLSDotLine = 4
    }

    /// <summary>Formula syntaxes.</summary>
    public enum CRFormulaSyntax
    {
        crCrystalSyntaxFormula = 0,
        crBasicSyntaxFormula = 1
    }

    /// <summary>Export destinations.</summary>
    public enum CRExportDestinationType
    {
        crEDTDiskFile = 1,
        crEDTApplication = 5
    }

    /// <summary>How pages map to Excel areas.</summary>
    public enum CRExcelExportPageAreaPair
    {
        crEEPAPWithPageSideBySide = 1
    }

    /// <summary>Report area kinds.</summary>
    public enum CRAreaKind
    {
        crReportHeader = 1,
        crPageHeader = 2,
        crGroupHeader = 3,
        crDetail = 4,
        crGroupFooter = 5,
        crPageFooter = 7,
        crReportFooter = 8
    }

    /// <summary>A named collection indexed by 1-based number or by name.</summary>
    public class NamedCollection<T> : IEnumerable
        where T : class
    {
        private readonly List<T> items = new List<T>();
        private readonly Func<T, string> nameOf;

        internal NamedCollection(Func<T, string> nameOf)
        {
            this.nameOf = nameOf;
        }

        /// <summary>The number of items.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>The item with the 1-based number or the name.</summary>
        public object this[object index]
        {
            get
            {
                string name = index as string;
                return name != null ? this.items.FirstOrDefault(i => this.nameOf(i) == name) : this.items[Convert.ToInt32(index, CultureInfo.InvariantCulture) - 1];
            }
        }

        internal void AddItem(T item)
        {
            this.items.Add(item);
        }

        internal void RemoveItem(T item)
        {
            this.items.Remove(item);
        }

        internal void ClearItems()
        {
            this.items.Clear();
        }

        internal IEnumerable<T> Items
        {
            get { return this.items; }
        }

        /// <summary>Enumerates the items.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.ToList().GetEnumerator();
        }
    }

    /// <summary>The font of a field.</summary>
    public class FieldFont
    {
        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>The size.</summary>
        public object Size { get; set; }

        /// <summary>Bold.</summary>
        public bool Bold { get; set; }

        /// <summary>Italic.</summary>
        public bool Italic { get; set; }
    }

    /// <summary>An object placed in a section.</summary>
    public interface IReportObject
    {
        string Name { get; set; }

        CRObjectKind Kind { get; }

        int Left { get; set; }

        int Top { get; set; }

        int Width { get; set; }

        int Height { get; set; }

        bool Suppress { get; set; }

        CRLineStyle BottomLineStyle { get; set; }
    }

    /// <summary>A field shown in a section.</summary>
    public interface IFieldObject : IReportObject
    {
        object Field { get; set; }

        CRAlignment HorAlignment { get; set; }

        FieldFont Font { get; }

        CRCurrencySymbolType CurrencySymbolType { get; set; }

        CRCurrencyPositionType CurrencyPositionType { get; set; }

        string CurrencySymbol { get; set; }
    }

    /// <summary>An embedded OLE object (e.g. an image).</summary>
    public interface ICROleObject : IReportObject
    {
    }

    /// <summary>A database field holding binary data (e.g. an image).</summary>
    public interface IBlobFieldObject : IReportObject
    {
    }

    /// <summary>A report object of the model.</summary>
    public partial class ReportObject : IReportObject, IFieldObject, ICROleObject, IBlobFieldObject
    {
        private readonly FieldFont font = new FieldFont();

        internal ReportObject(string name, CRObjectKind kind)
        {
            this.Name = name;
            this.Kind = kind;
        }

        public string Name { get; set; }

        public CRObjectKind Kind { get; private set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Suppress { get; set; }

        public CRLineStyle BottomLineStyle { get; set; }

        public object Field { get; set; }

        public CRAlignment HorAlignment { get; set; }

        public FieldFont Font
        {
            get { return this.font; }
        }

        public CRCurrencySymbolType CurrencySymbolType { get; set; }

        public CRCurrencyPositionType CurrencyPositionType { get; set; }

        public string CurrencySymbol { get; set; }
    }

    /// <summary>A subreport placed in a section.</summary>
    public class SubreportObject : ReportObject
    {
        private readonly ReportClass subreport;

        internal SubreportObject(string name, ReportClass subreport)
            : base(name, CRObjectKind.crSubreportObject)
        {
            this.subreport = subreport;
        }

        /// <summary>The subreport.</summary>
        public Report OpenSubreport()
        {
            return this.subreport;
        }
    }

    /// <summary>The objects of a section.</summary>
    public interface IReportObjects : IEnumerable
    {
        int Count { get; }

        object this[object index] { get; }
    }

    /// <summary>The objects of a section.</summary>
    public class ReportObjects : NamedCollection<ReportObject>, IReportObjects
    {
        internal ReportObjects()
            : base(o => o.Name)
        {
        }
    }

    /// <summary>A section of a report.</summary>
    public interface ISection
    {
        string Name { get; }

        ReportObjects ReportObjects { get; }

        bool Suppress { get; set; }
    }

    /// <summary>A section of a report.</summary>
    public partial class Section : ISection
    {
        private readonly ReportObjects reportObjects = new ReportObjects();

        internal Section(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }

        public ReportObjects ReportObjects
        {
            get { return this.reportObjects; }
        }

        public bool Suppress { get; set; }
    }

    /// <summary>The sections of a report.</summary>
    public interface ISections : IEnumerable
    {
        int Count { get; }

        object this[object index] { get; }
    }

    /// <summary>The sections of a report.</summary>
    public class Sections : NamedCollection<Section>, ISections
    {
        internal Sections()
            : base(s => s.Name)
        {
        }
    }

    /// <summary>A formula field.</summary>
    public interface IFormulaFieldDefinition
    {
        string Text { get; set; }

        void Check(out bool isOk, out string errorText);
    }

    /// <summary>A formula field.</summary>
    public class FormulaFieldDefinition : IFormulaFieldDefinition
    {
        internal FormulaFieldDefinition(string name, Report parent)
        {
            this.Name = name;
            this.Parent = parent;
        }

        /// <summary>The report the field belongs to.</summary>
        public Report Parent { get; private set; }

        /// <summary>The field name as formulas refer to it: {@Name}.</summary>
        public string FormulaFieldName
        {
            get { return "{@" + this.Name + "}"; }
        }

        /// <summary>
        /// Checks the formula: braces, brackets, parentheses and quotes must be balanced. Formulas are not evaluated
        /// here; there is no Crystal runtime.
        /// </summary>
        public void Check(out bool isOk, out string errorText)
        {
            string text = this.Text ?? string.Empty;
            var open = new Stack<char>();
            char quote = '\0';
            foreach (char c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                }
                else if (c == '(' || c == '[' || c == '{')
                {
                    open.Push(c);
                }
                else if (c == ')' || c == ']' || c == '}')
                {
                    char expected = c == ')' ? '(' : c == ']' ? '[' : '{';
                    if (open.Count == 0 || open.Pop() != expected)
                    {
                        isOk = false;
                        errorText = "Unerwartetes '" + c + "'.";
                        return;
                    }
                }
            }

            isOk = quote == '\0' && open.Count == 0;
            errorText = isOk ? string.Empty : quote != '\0' ? "Eine Zeichenkette ist nicht abgeschlossen." : "Es fehlt ein schließendes Klammerzeichen.";
        }

        /// <summary>The name.</summary>
        public string Name { get; private set; }

        /// <summary>The formula text.</summary>
        public string Text { get; set; }

        /// <summary>The syntax of the text.</summary>
        public CRFormulaSyntax Syntax { get; set; }

        /// <summary>The value type.</summary>
        public int ValueType { get; set; }
    }

    /// <summary>The formula fields of a report.</summary>
    public interface IFormulaFieldDefinitions : IEnumerable
    {
        FormulaFieldDefinition GetItemByName(string name);
    }

    /// <summary>The formula fields of a report.</summary>
    public class FormulaFieldDefinitions : NamedCollection<FormulaFieldDefinition>, IFormulaFieldDefinitions
    {
        internal FormulaFieldDefinitions()
            : base(f => f.Name)
        {
        }

        internal Report Owner { get; set; }

        /// <summary>The formula field with the name; a new one if there is none.</summary>
        public FormulaFieldDefinition GetItemByName(string name)
        {
            FormulaFieldDefinition field = this.Items.FirstOrDefault(f => f.Name == name);
            if (field == null)
            {
                field = new FormulaFieldDefinition(name, this.Owner);
                this.AddItem(field);
            }

            return field;
        }

        /// <summary>Adds a formula field.</summary>
        public FormulaFieldDefinition Add(string name, string text)
        {
            var field = new FormulaFieldDefinition(name, this.Owner) { Text = text };
            this.AddItem(field);
            return field;
        }

        /// <summary>Removes the formula field with the 1-based number or name.</summary>
        public void Delete(object index)
        {
            this.RemoveItem((FormulaFieldDefinition)this[index]);
        }
    }

    /// <summary>A parameter field.</summary>
    public class ParameterFieldDefinition
    {
        private readonly List<object> currentValues = new List<object>();

        internal ParameterFieldDefinition(string name)
        {
            this.Name = name;
        }

        /// <summary>The name.</summary>
        public string Name { get; private set; }

        /// <summary>The parameter name as the report shows it.</summary>
        public string ParameterFieldName
        {
            get { return this.Name; }
        }

        /// <summary>The value type.</summary>
        public int ValueType { get; set; }

        /// <summary>The default value.</summary>
        public object DefaultValue
        {
            get { return this.defaultValue; }
            set
            {
                this.defaultValue = value;
                this.IsDefaultValueSet = true;
            }
        }

        private object defaultValue;

        /// <summary>Whether a default value was given.</summary>
        public bool IsDefaultValueSet { get; private set; }

        /// <summary>Whether the user may not change the value.</summary>
        public bool DisallowEditing { get; set; }

        /// <summary>Sets the one current value.</summary>
        public void SetCurrentValue(object value, object valueType)
        {
            this.currentValues.Clear();
            this.currentValues.Add(value);
        }

        /// <summary>The first current value.</summary>
        public object CurrentValue
        {
            get { return this.currentValues.FirstOrDefault(); }
        }
    }

    /// <summary>The parameter fields of a report.</summary>
    public class ParameterFieldDefinitions : NamedCollection<ParameterFieldDefinition>
    {
        internal ParameterFieldDefinitions()
            : base(p => p.Name)
        {
        }
    }

    /// <summary>A connection property of a database table.</summary>
    public class ConnectionProperty
    {
        internal ConnectionProperty(string name)
        {
            this.Name = name;
        }

        /// <summary>The name.</summary>
        public string Name { get; private set; }

        /// <summary>The value.</summary>
        public object Value { get; set; }
    }

    /// <summary>The connection properties of a database table.</summary>
    public class ConnectionProperties : NamedCollection<ConnectionProperty>
    {
        internal ConnectionProperties()
            : base(p => p.Name)
        {
        }

        /// <summary>Adds a property.</summary>
        public void Add(string name, object value)
        {
            this.DeleteAll(name);
            this.AddItem(new ConnectionProperty(name) { Value = value });
        }

        /// <summary>Removes the property with the name.</summary>
        public void Delete(object index)
        {
            var property = this[index] as ConnectionProperty;
            if (property != null)
            {
                this.RemoveItem(property);
            }
        }

        /// <summary>Removes all properties, or those with the name.</summary>
        public void DeleteAll(string name = null)
        {
            foreach (ConnectionProperty property in this.Items.Where(p => name == null || p.Name == name).ToList())
            {
                this.RemoveItem(property);
            }
        }
    }

    /// <summary>A table the report reads.</summary>
    public partial class DatabaseTable
    {
        private readonly ConnectionProperties connectionProperties = new ConnectionProperties();

        internal DatabaseTable(string name)
        {
            this.Name = name;
            this.Location = name;
        }

        /// <summary>The name.</summary>
        public string Name { get; private set; }

        /// <summary>The location (table or method name).</summary>
        public string Location { get; set; }

        /// <summary>The database driver DLL.</summary>
        public string DllName { get; set; }

        /// <summary>The connection properties.</summary>
        public ConnectionProperties ConnectionProperties
        {
            get { return this.connectionProperties; }
        }

        /// <summary>The data set as source (an ADO record set).</summary>
        public void SetDataSource(object data, object dataTag, object tableNumber)
        {
            this.DataSource = data;
        }

        internal object DataSource { get; private set; }
    }

    /// <summary>The tables of a report.</summary>
    public class DatabaseTables : NamedCollection<DatabaseTable>
    {
        internal DatabaseTables()
            : base(t => t.Name)
        {
        }
    }

    /// <summary>The database of a report.</summary>
    public class Database
    {
        private readonly DatabaseTables tables = new DatabaseTables();

        /// <summary>The tables.</summary>
        public DatabaseTables Tables
        {
            get { return this.tables; }
        }
    }

    /// <summary>The export settings of a report.</summary>
    public class ExportOptions
    {
        public CRExportDestinationType DestinationType { get; set; }

        public CRAreaKind ExcelAreaType { get; set; }

        public bool ExcelChopPageHeader { get; set; }

        public bool ExcelExportAllPages { get; set; }

        public CRExcelExportPageAreaPair ExcelExportPageAreaPair { get; set; }

        public bool ExcelMaintainColumnAlignment { get; set; }

        public bool ExcelMaintainRelativeObjectPosition { get; set; }

        public bool ExcelUseConstantColumnWidth { get; set; }

        public bool ExcelUseFormatInDataOnly { get; set; }

        public bool ExcelShowGridlines { get; set; }

        public bool ExcelPageBreaks { get; set; }

        public bool UseDefaultCharactersPerInch { get; set; }

        public int UserDefinedCharactersPerInch { get; set; }

        public string DiskFileName { get; set; }
    }

    /// <summary>An area of a report (report, page or group header or footer, details).</summary>
    public interface IArea
    {
        string Name { get; }

        CRAreaKind Kind { get; }

        bool Suppress { get; set; }
    }

    /// <summary>An area of a report.</summary>
    public class Area : IArea
    {
        internal Area(string name, CRAreaKind kind)
        {
            this.Name = name;
            this.Kind = kind;
        }

        public string Name { get; private set; }

        public CRAreaKind Kind { get; private set; }

        public bool Suppress { get; set; }
    }

    /// <summary>The areas of a report.</summary>
    public interface IAreas : IEnumerable
    {
        int Count { get; }

        object this[object index] { get; }
    }

    /// <summary>The areas of a report.</summary>
    public class Areas : NamedCollection<Area>, IAreas
    {
        internal Areas()
            : base(a => a.Name)
        {
        }
    }

    /// <summary>A report.</summary>
    public interface IReport
    {
        Areas Areas { get; }

        string SQLQueryString { get; set; }

        string RecordSelectionFormula { get; set; }

        CRFormulaSyntax FormulaSyntax { get; set; }

        CRFormulaSyntax LastGetFormulaSyntax { get; }

        void DiscardSavedData();

        Sections Sections { get; }

        Database Database { get; }

        FormulaFieldDefinitions FormulaFields { get; }

        ParameterFieldDefinitions ParameterFields { get; }

        ExportOptions ExportOptions { get; }

        string ReportTitle { get; set; }
    }

    /// <summary>A report, as the type library names it.</summary>
    public interface Report : IReport
    {
    }

    /// <summary>A report of the model.</summary>
    public partial class ReportClass : Report
    {
        private readonly Sections sections = new Sections();
        private readonly Database database = new Database();
        private readonly FormulaFieldDefinitions formulaFields = new FormulaFieldDefinitions();
        private readonly ParameterFieldDefinitions parameterFields = new ParameterFieldDefinitions();
        private readonly ExportOptions exportOptions = new ExportOptions();
        private readonly Areas areas = new Areas();

        /// <summary>Makes an empty report.</summary>
        public ReportClass()
        {
            this.formulaFields.Owner = this;
        }

        public Areas Areas
        {
            get { return this.areas; }
        }

        public string SQLQueryString { get; set; }

        public string RecordSelectionFormula { get; set; }

        public CRFormulaSyntax FormulaSyntax { get; set; }

        public CRFormulaSyntax LastGetFormulaSyntax
        {
            get { return this.FormulaSyntax; }
        }

        /// <summary>Drops data saved with the report: the tables' data sources are let go.</summary>
        public void DiscardSavedData()
        {
            foreach (DatabaseTable table in this.database.Tables)
            {
                table.SetDataSource(null, null, null);
            }
        }

        public Sections Sections
        {
            get { return this.sections; }
        }

        public Database Database
        {
            get { return this.database; }
        }

        public FormulaFieldDefinitions FormulaFields
        {
            get { return this.formulaFields; }
        }

        public ParameterFieldDefinitions ParameterFields
        {
            get { return this.parameterFields; }
        }

        public ExportOptions ExportOptions
        {
            get { return this.exportOptions; }
        }

        public string ReportTitle { get; set; }
    }
}
