// Stands in for Microsoft.Reporting.WinForms (the Microsoft report viewer and its LocalReport renderer): a plain
// stand-in that keeps the report definition, its parameters (read from the RDL) and data sources, lists its rendering
// extensions where the caller looks for them (its preview service), and renders the report plainly (Rendering.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Policy;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>Called by a renderer for each stream it writes; returns the stream to write to.</summary>
    public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);

    /// <summary>Handles the subreport processing event.</summary>
    public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);

    /// <summary>The data type of a report parameter.</summary>
    public enum ParameterDataType
    {
        Boolean = 0,
        DateTime = 1,
        Integer = 2,
        Float = 3,
        String = 4
    }

    /// <summary>The state of a report parameter.</summary>
    public enum ParameterState
    {
        HasValidValue = 0,
        MissingValidValue = 1,
        HasOutstandingDependencies = 2,
        DynamicValuesUnavailable = 3
    }

    /// <summary>The severity of a warning.</summary>
    public enum Severity
    {
        Warning = 0,
        Error = 1
    }

    /// <summary>A warning of processing or rendering.</summary>
    public class Warning
    {
        internal Warning(string code, string message, string objectName, string objectType, Severity severity)
        {
            this.Code = code;
            this.Message = message;
            this.ObjectName = objectName;
            this.ObjectType = objectType;
            this.Severity = severity;
        }

        /// <summary>The warning code.</summary>
        public string Code { get; private set; }

        /// <summary>The message.</summary>
        public string Message { get; private set; }

        /// <summary>The name of the report item concerned.</summary>
        public string ObjectName { get; private set; }

        /// <summary>The type of the report item concerned.</summary>
        public string ObjectType { get; private set; }

        /// <summary>The severity.</summary>
        public Severity Severity { get; private set; }
    }

    /// <summary>Thrown when a local report cannot be processed or rendered.</summary>
    public class LocalProcessingException : Exception
    {
        /// <summary>Makes the exception.</summary>
        public LocalProcessingException(string message)
            : base(message)
        {
        }
    }

    /// <summary>A named data source of a report: a list or table of rows.</summary>
    public class ReportDataSource
    {
        /// <summary>Makes the data source.</summary>
        public ReportDataSource(string name, object dataSourceValue)
        {
            this.Name = name;
            this.Value = dataSourceValue;
        }

        /// <summary>The name the report uses.</summary>
        public string Name { get; set; }

        /// <summary>The data.</summary>
        public object Value { get; set; }
    }

    /// <summary>The data sources of a report.</summary>
    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
        /// <summary>The data source with the name, null if there is none.</summary>
        public ReportDataSource this[string name]
        {
            get { return this.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }

    /// <summary>A value given to a report parameter.</summary>
    public class ReportParameter
    {
        /// <summary>Makes the parameter with one value.</summary>
        public ReportParameter(string name, string value)
        {
            this.Name = name;
            this.Values = new List<string> { value };
        }

        /// <summary>The parameter name.</summary>
        public string Name { get; set; }

        /// <summary>The values.</summary>
        public List<string> Values { get; private set; }
    }

    /// <summary>What the report says about one of its parameters, and its current value.</summary>
    public class ReportParameterInfo
    {
        internal ReportParameterInfo(string name, ParameterDataType dataType, IList<string> values)
        {
            this.Name = name;
            this.DataType = dataType;
            this.Values = values;
        }

        /// <summary>The name.</summary>
        public string Name { get; private set; }

        /// <summary>The data type.</summary>
        public ParameterDataType DataType { get; private set; }

        /// <summary>The current values.</summary>
        public IList<string> Values { get; private set; }

        /// <summary>Whether the parameter has a value.</summary>
        public ParameterState State
        {
            get { return this.Values.Count > 0 ? ParameterState.HasValidValue : ParameterState.MissingValidValue; }
        }
    }

    /// <summary>The parameters of a report.</summary>
    public class ReportParameterInfoCollection : ReadOnlyCollection<ReportParameterInfo>
    {
        internal ReportParameterInfoCollection(IList<ReportParameterInfo> list)
            : base(list)
        {
        }
    }

    /// <summary>The page settings of a report.</summary>
    public class ReportPageSettings
    {
        internal ReportPageSettings(PaperSize paperSize, Margins margins, bool isLandscape)
        {
            this.PaperSize = paperSize;
            this.Margins = margins;
            this.IsLandscape = isLandscape;
        }

        /// <summary>The paper size in hundredths of an inch.</summary>
        public PaperSize PaperSize { get; private set; }

        /// <summary>The margins in hundredths of an inch.</summary>
        public Margins Margins { get; private set; }

        /// <summary>Whether the page is wider than high.</summary>
        public bool IsLandscape { get; private set; }
    }

    /// <summary>Data of the subreport processing event.</summary>
    public class SubreportProcessingEventArgs : EventArgs
    {
        internal SubreportProcessingEventArgs(string reportPath, ReportParameterInfoCollection parameters, IList<string> dataSourceNames)
        {
            this.ReportPath = reportPath;
            this.Parameters = parameters;
            this.DataSourceNames = dataSourceNames;
            this.DataSources = new ReportDataSourceCollection();
        }

        /// <summary>The names of the data sets the subreport reads.</summary>
        public IList<string> DataSourceNames { get; private set; }

        /// <summary>The subreport.</summary>
        public string ReportPath { get; private set; }

        /// <summary>The subreport's parameters.</summary>
        public ReportParameterInfoCollection Parameters { get; private set; }

        /// <summary>The data sources the handler supplies.</summary>
        public ReportDataSourceCollection DataSources { get; private set; }
    }

    /// <summary>The common base of reports.</summary>
    public abstract class Report
    {
        /// <summary>The name shown for the report.</summary>
        public string DisplayName { get; set; }
    }

    /// <summary>A report processed and rendered on this machine.</summary>
    public class LocalReport : Report, IDisposable
    {
        private readonly ReportDataSourceCollection dataSources = new ReportDataSourceCollection();
        private readonly Dictionary<string, List<string>> values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, XDocument> subreports = new Dictionary<string, XDocument>(StringComparer.OrdinalIgnoreCase);
        private XDocument definition;
        private string reportPath;

        /// <summary>Raised when a subreport needs its data.</summary>
        public event SubreportProcessingEventHandler SubreportProcessing;

        /// <summary>The data sources.</summary>
        public ReportDataSourceCollection DataSources
        {
            get { return this.dataSources; }
        }

        /// <summary>The file of the report definition; setting it loads the file.</summary>
        public string ReportPath
        {
            get { return this.reportPath; }
            set
            {
                this.reportPath = value;
                if (!string.IsNullOrEmpty(value))
                {
                    this.definition = XDocument.Load(value);
                }
            }
        }

        /// <summary>Whether subreport errors are shown in detail.</summary>
        public bool ShowDetailedSubreportMessages { get; set; }

        /// <summary>Whether hyperlinks are enabled.</summary>
        public bool EnableHyperlinks { get; set; }

        /// <summary>Whether external images are enabled.</summary>
        public bool EnableExternalImages { get; set; }

        /// <summary>Whether a definition is loaded and every parameter without default has a value.</summary>
        public bool IsReadyForRendering
        {
            get { return this.definition != null && this.GetParameters().All(p => p.State == ParameterState.HasValidValue); }
        }

        /// <summary>Loads the report definition.</summary>
        public void LoadReportDefinition(TextReader report)
        {
            this.definition = XDocument.Load(report);
        }

        /// <summary>Loads the definition of a subreport.</summary>
        public void LoadSubreportDefinition(string reportName, TextReader report)
        {
            this.subreports[reportName] = XDocument.Load(report);
        }

        /// <summary>Sets parameter values.</summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter parameter in parameters)
            {
                this.values[parameter.Name] = parameter.Values.ToList();
            }
        }

        /// <summary>The parameters the definition declares, with their values (set ones, else the declared defaults).</summary>
        public ReportParameterInfoCollection GetParameters()
        {
            var result = new List<ReportParameterInfo>();
            if (this.definition != null)
            {
                foreach (XElement parameter in this.definition.Descendants().Where(e => e.Name.LocalName == "ReportParameter"))
                {
                    string name = (string)parameter.Attribute("Name");
                    XElement dataType = parameter.Elements().FirstOrDefault(e => e.Name.LocalName == "DataType");
                    ParameterDataType type;
                    if (dataType == null || !Enum.TryParse(dataType.Value, out type))
                    {
                        type = ParameterDataType.String;
                    }

                    List<string> current;
                    if (!this.values.TryGetValue(name, out current))
                    {
                        XElement defaults = parameter.Elements().FirstOrDefault(e => e.Name.LocalName == "DefaultValue");
                        current = defaults == null ? new List<string>() : defaults.Descendants().Where(e => e.Name.LocalName == "Value").Select(e => e.Value).ToList();
                    }

                    result.Add(new ReportParameterInfo(name, type, current));
                }
            }

            return new ReportParameterInfoCollection(result);
        }

        /// <summary>The page settings the definition declares (A4 portrait where it declares none).</summary>
        public ReportPageSettings GetDefaultPageSettings()
        {
            double width = this.Length("PageWidth", 21.0);
            double height = this.Length("PageHeight", 29.7);
            var margins = new Margins(Hundredths(this.Length("LeftMargin", 2.5)), Hundredths(this.Length("RightMargin", 2.5)), Hundredths(this.Length("TopMargin", 2.5)), Hundredths(this.Length("BottomMargin", 2.5)));
            return new ReportPageSettings(new PaperSize("Custom", Hundredths(width), Hundredths(height)), margins, width > height);
        }

        /// <summary>Renders the report into the streams the callback gives (a page a stream for IMAGE).</summary>
        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            warnings = new Warning[0];
            if (this.definition == null)
            {
                throw new LocalProcessingException("Es ist keine Berichtsdefinition geladen.");
            }

            new PlainRenderer(this.definition, this.dataSources, this.GetParameters(), this.DisplayName).Render(format, deviceInfo, createStream);
        }

        /// <summary>Renders the report to bytes (the first page for IMAGE).</summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            MemoryStream first = null;
            string type = null, extension = null;
            this.Render(format, deviceInfo, (name, ext, enc, mime, seek) =>
            {
                var stream = new MemoryStream();
                if (first == null)
                {
                    first = stream;
                    type = mime;
                    extension = ext;
                }

                return stream;
            }, out warnings);
            mimeType = type;
            encoding = null;
            fileNameExtension = extension;
            streams = new string[0];
            return first == null ? new byte[0] : first.ToArray();
        }

        /// <summary>Drops the processed data, so the next rendering processes the report again.</summary>
        public void Refresh()
        {
            SubreportProcessingEventHandler handler = this.SubreportProcessing;
            if (handler == null)
            {
                return;
            }

            foreach (KeyValuePair<string, XDocument> subreport in this.subreports)
            {
                List<string> dataSets = subreport.Value.Descendants().Where(e => e.Name.LocalName == "DataSet").Select(e => (string)e.Attribute("Name")).ToList();
                handler(this, new SubreportProcessingEventArgs(subreport.Key, new ReportParameterInfoCollection(new List<ReportParameterInfo>()), dataSets));
            }
        }

        /// <summary>Sets the permissions of report expressions; expressions are not run here.</summary>
        public void SetBasePermissionsForSandboxAppDomain(PermissionSet permissions)
        {
            this.Permissions = permissions;
        }

        /// <summary>Lets expressions call the assembly; expressions are not run here.</summary>
        public void AddFullTrustModuleInSandboxAppDomain(StrongName assemblyName)
        {
            this.FullTrustModules.Add(assemblyName);
        }

        /// <summary>Ends the expression sandbox.</summary>
        public void ReleaseSandboxAppDomain()
        {
            this.FullTrustModules.Clear();
        }

        internal PermissionSet Permissions { get; private set; }

        internal List<StrongName> FullTrustModules { get; } = new List<StrongName>();

        /// <inheritdoc />
        public void Dispose()
        {
            this.definition = null;
            this.subreports.Clear();
            this.dataSources.Clear();
        }

        private static int Hundredths(double centimeters)
        {
            return (int)Math.Round(centimeters / 2.54 * 100);
        }

        private double Length(string element, double fallbackCentimeters)
        {
            XElement found = this.definition == null ? null : this.definition.Descendants().FirstOrDefault(e => e.Name.LocalName == element);
            if (found == null)
            {
                return fallbackCentimeters;
            }

            string text = found.Value.Trim();
            double factor = text.EndsWith("mm", StringComparison.Ordinal) ? 0.1 : text.EndsWith("in", StringComparison.Ordinal) ? 2.54 : text.EndsWith("pt", StringComparison.Ordinal) ? 2.54 / 72 : 1;
            double number;
            return double.TryParse(new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray()), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number) ? number * factor : fallbackCentimeters;
        }

        /// <summary>The preview service, which lists the rendering extensions (the report's callers hide or show them).</summary>
        private readonly PreviewService m_previewService = new PreviewService();

        /// <summary>Lists the rendering extensions of the local report.</summary>
        private sealed class PreviewService
        {
            private readonly List<RenderingExtension> extensions = PlainRenderer.Formats.Select(f => new RenderingExtension(f)).ToList();

            private System.Collections.IList ListRenderingExtensions()
            {
                return this.extensions;
            }
        }
    }

    /// <summary>A rendering format of the local report and whether the viewer offers it.</summary>
    public sealed class RenderingExtension
    {
        private bool m_isVisible = true;
        private bool m_isExposedExternally = true;

        internal RenderingExtension(string name)
        {
            this.Name = name;
        }

        /// <summary>The format's name.</summary>
        public string Name { get; private set; }

        /// <summary>Whether the viewer's export menu lists the format.</summary>
        public bool Visible
        {
            get { return this.m_isVisible && this.m_isExposedExternally; }
        }
    }

    /// <summary>The report viewer control: shows a local report.</summary>
    public class ReportViewer : UserControl
    {
        private readonly LocalReport localReport = new LocalReport();

        /// <summary>The report shown.</summary>
        public LocalReport LocalReport
        {
            get { return this.localReport; }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.localReport.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
