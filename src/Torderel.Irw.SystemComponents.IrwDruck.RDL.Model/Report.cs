/*
 * Wraps the root Report element of an RDL document, exposing its children as typed properties via
 * GetProperty and SetProperty, with Get methods that add a missing child on demand. Loading runs
 * file, stream, XmlReader, XDocument. A document in the 2008 namespace is first renamed into the
 * 2010 namespace and its Page, Body and Width are moved into a new section; then the root is
 * wrapped and ReportCreator.AddEmptyDS runs on it. Body, Width and Page on the report read the
 * first section. EnableEvents keeps a nesting counter as an element annotation, and GetSettings
 * and SetSettings keep path-addressed values as XML in a Settings custom property.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Xml.XPath;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class Report
        : ReportBase
    {
        public Report(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Like the Page conversion, this goes through ReportFactory, and the cast throws
        /// InvalidCastException if the factory's wrapper is not a Report.
        /// </summary>
        public static implicit operator Report(XElement x)
        {
            return (Report)ReportFactory.Create(x, typeof(Report));
        }

        public static implicit operator XElement(Report x)
        {
            return x.XEle;
        }

		/// <summary>
		/// Uses Report.XmlName, the nsRDL Report name declared further down, so the element has no
		/// children. CreateReport is the variant that goes through ReportCreator.
		/// </summary>
		public static XElement Create()
        {
            return new XElement(XmlName);
        }


        #region Eigenschaften
        public string Description
        {
            get
            {
                return (string)GetProperty(@"Description", typeof(string));
            }
            set
            {
                SetProperty(@"Description", value);
            }
        }

        public string Author
        {
            get
            {
                return (string)GetProperty(@"Author", typeof(string));
            }
            set
            {
                SetProperty(@"Author", value);
            }
        }

        public int AutoRefresh
        {
            get
            {
                return (int)GetProperty(@"AutoRefresh", typeof(int));
            }
            set
            {
                SetProperty(@"AutoRefresh", value);
            }
        }

        public DataSources DataSources
        {
            get
            {
                return (DataSources)GetProperty(@"DataSources", typeof(DataSources));
            }
            set
            {
                SetProperty(@"DataSources", value);
            }
        }

        /// <summary>
        /// Get-or-create: if no DataSources element exists, a new one is created and attached via
        /// SetProperty. The result is therefore never null, and a read may modify the report.
        /// </summary>
        public DataSources GetDataSources()
        {
            DataSources prop = (DataSources)GetProperty(@"DataSources", typeof(DataSources));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (DataSources)DataSources.Create();
                SetProperty(@"DataSources", prop);
            }
            return prop;
        }

        public DataSets DataSets
        {
            get
            {
                return (DataSets)GetProperty(@"DataSets", typeof(DataSets));
            }
            set
            {
                SetProperty(@"DataSets", value);
            }
        }

        /// <summary>
        /// Same get-or-create pattern as GetDataSources, for the data sets.
        /// </summary>
        public DataSets GetDataSets()
        {
            DataSets prop = (DataSets)GetProperty(@"DataSets", typeof(DataSets));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (DataSets)DataSets.Create();
                SetProperty(@"DataSets", prop);
            }
            return prop;
        }

        public ReportSections ReportSections
        {
            get
            {
                return (ReportSections)GetProperty(@"ReportSections", typeof(ReportSections));
            }
            set
            {
                SetProperty(@"ReportSections", value);
            }
        }

        /// <summary>
        /// Same get-or-create as GetDataSources. Unlike the ReportSections property used by
        /// FirstSection, this never yields null.
        /// </summary>
        public ReportSections GetReportSections()
        {
            ReportSections prop = (ReportSections)GetProperty(@"ReportSections", typeof(ReportSections));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (ReportSections)ReportSections.Create();
                SetProperty(@"ReportSections", prop);
            }
            return prop;
        }

        public ReportParameters ReportParameters
        {
            get
            {
                return (ReportParameters)GetProperty(@"ReportParameters", typeof(ReportParameters));
            }
            set
            {
                SetProperty(@"ReportParameters", value);
            }
        }

        public ReportParameters GetReportParameters()
        {
            ReportParameters prop = (ReportParameters)GetProperty(@"ReportParameters", typeof(ReportParameters));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (ReportParameters)ReportParameters.Create();
                SetProperty(@"ReportParameters", prop);
            }
            return prop;
        }

        public CustomProperties CustomProperties
        {
            get
            {
                return (CustomProperties)GetProperty(@"CustomProperties", typeof(CustomProperties));
            }
            set
            {
                SetProperty(@"CustomProperties", value);
            }
        }

        /// <summary>
        /// Same get-or-create pattern. SetSettings does not use it and instead assigns a new
        /// collection through the property setter.
        /// </summary>
        public CustomProperties GetCustomProperties()
        {
            CustomProperties prop = (CustomProperties)GetProperty(@"CustomProperties", typeof(CustomProperties));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (CustomProperties)CustomProperties.Create();
                SetProperty(@"CustomProperties", prop);
            }
            return prop;
        }

        public string Code
        {
            get
            {
                return (string)GetProperty(@"Code", typeof(string));
            }
            set
            {
                SetProperty(@"Code", value);
            }
        }

        public EmbeddedImages EmbeddedImages
        {
            get
            {
                return (EmbeddedImages)GetProperty(@"EmbeddedImages", typeof(EmbeddedImages));
            }
            set
            {
                SetProperty(@"EmbeddedImages", value);
            }
        }

        public EmbeddedImages GetEmbeddedImages()
        {
            EmbeddedImages prop = (EmbeddedImages)GetProperty(@"EmbeddedImages", typeof(EmbeddedImages));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (EmbeddedImages)EmbeddedImages.Create();
                SetProperty(@"EmbeddedImages", prop);
            }
            return prop;
        }

        public string Language
        {
            get
            {
                return (string)GetProperty(@"Language", typeof(string));
            }
            set
            {
                SetProperty(@"Language", value);
            }
        }

        public CodeModules CodeModules
        {
            get
            {
                return (CodeModules)GetProperty(@"CodeModules", typeof(CodeModules));
            }
            set
            {
                SetProperty(@"CodeModules", value);
            }
        }

        public CodeModules GetCodeModules()
        {
            CodeModules prop = (CodeModules)GetProperty(@"CodeModules", typeof(CodeModules));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (CodeModules)CodeModules.Create();
                SetProperty(@"CodeModules", prop);
            }
            return prop;
        }

        public Classes Classes
        {
            get
            {
                return (Classes)GetProperty(@"Classes", typeof(Classes));
            }
            set
            {
                SetProperty(@"Classes", value);
            }
        }

        public Classes GetClasses()
        {
            Classes prop = (Classes)GetProperty(@"Classes", typeof(Classes));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (Classes)Classes.Create();
                SetProperty(@"Classes", prop);
            }
            return prop;
        }

        public Variables Variables
        {
            get
            {
                return (Variables)GetProperty(@"Variables", typeof(Variables));
            }
            set
            {
                SetProperty(@"Variables", value);
            }
        }

        public Variables GetVariables()
        {
            Variables prop = (Variables)GetProperty(@"Variables", typeof(Variables));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (Variables)Variables.Create();
                SetProperty(@"Variables", prop);
            }
            return prop;
        }
        /// <summary>
        /// Like AutoRefresh, the bool getters unbox GetProperty's result directly, so they need a
        /// stored value rather than null.
        /// </summary>
        public bool DeferVariableEvaluation
        {
            get
            {
                return (bool)GetProperty(@"DeferVariableEvaluation", typeof(bool));
            }
            set
            {
                SetProperty(@"DeferVariableEvaluation", value);
            }
        }

        public bool ConsumeContainerWhitespace
        {
            get
            {
                return (bool)GetProperty(@"ConsumeContainerWhitespace", typeof(bool));
            }
            set
            {
                SetProperty(@"ConsumeContainerWhitespace", value);
            }
        }

        public string DataTransform
        {
            get
            {
                return (string)GetProperty(@"DataTransform", typeof(string));
            }
            set
            {
                SetProperty(@"DataTransform", value);
            }
        }

        public string DataSchema
        {
            get
            {
                return (string)GetProperty(@"DataSchema", typeof(string));
            }
            set
            {
                SetProperty(@"DataSchema", value);
            }
        }

        public string DataElementName
        {
            get
            {
                return (string)GetProperty(@"DataElementName", typeof(string));
            }
            set
            {
                SetProperty(@"DataElementName", value);
            }
        }

        public enum DataElementStyleEnum
        {
            Attribute,
            Element
        }

        public DataElementStyleEnum DataElementStyle
        {
            get
            {
                return (DataElementStyleEnum)GetProperty(@"DataElementStyle", typeof(DataElementStyleEnum));
            }
            set
            {
                SetProperty(@"DataElementStyle", value);
            }
        }

        public string InitialPageName
        {
            get
            {
                return (string)GetProperty(@"InitialPageName", typeof(string));
            }
            set
            {
                SetProperty(@"InitialPageName", value);
            }
        }
        #endregion


        /// <summary>
        /// Hides the base XmlName. Create, the XDocument conversion and the check in the 2008
        /// conversion all build or compare against this name.
        /// </summary>
        new public static readonly XName XmlName = nsRDL + "Report";

        #region Load Report
        /// <summary>
        /// Looks only for a root named Report in nsRDL. When the root has another name or
        /// namespace, Element returns null, and that null is what reaches ReportFactory.Create.
        /// </summary>
        public static implicit operator Report(XDocument doc)
        {
            var root = doc.Element(Report.nsRDL + "Report");
            var report = (Report)ReportFactory.Create(root, typeof(Report));
            return report;
        }

        /// <summary>
        /// Opens the file read-only and disposes the stream once loading returns. XDocument.Load
        /// has read the whole file into memory by then, so the Report keeps no file handle.
        /// </summary>
        public static Report Load(string filename)
        {
            using (var stream = System.IO.File.OpenRead(filename))
            {
                return Report.Load(stream);
            }
        }

        /// <summary>
        /// With default XmlReaderSettings, disposing the reader leaves the stream open, so the
        /// caller keeps ownership of it.
        /// </summary>
        public static Report Load(System.IO.Stream stream)
        {
            using (var reader = XmlReader.Create(stream))
            {
                return Report.Load(reader);
            }
        }


        public static XElement CreateReport()
        {
            return (XElement)ReportCreator.CreateReport();
        }

        //Namespace auf dem gesamten element setzen
        public static void SetDefaultNamespace(XElement element, XNamespace newXmlns)
        {
            // The current default namespace comes from the element's own scope. If none is
            // declared, this is the empty namespace, and the renaming below then applies to
            // unqualified elements.
            XNamespace currentXmlns = element.GetDefaultNamespace();
            if (currentXmlns == newXmlns) return;

            foreach (var e in element.DescendantsAndSelf())
            {
                // First rewrites every namespace declaration, default or prefixed, whose URI
                // equals the old namespace, so the serialized output declares the new one.
                var nsattribs = e.Attributes().Where(nsa => nsa.IsNamespaceDeclaration && nsa.Value == currentXmlns.NamespaceName);
                foreach (var nsa in nsattribs) nsa.Value = newXmlns.NamespaceName;
            }

            // Then renames each element in the old namespace, keeping its local name; attributes
            // and elements in other namespaces are left as they are. Example: with old nsRDL2008
            // and new nsRDL2010, an element nsRDL2008+Body becomes nsRDL2010+Body.
            foreach (var e in element.DescendantsAndSelf().Where(e => e.Name.Namespace == currentXmlns))
            {
                e.Name = newXmlns.GetName(e.Name.LocalName);
            }
        }


        /// <summary>
        /// The namespace conversion must run before the cast, because the XDocument conversion
        /// finds only a Report root in nsRDL. AddEmptyDS runs only when the cast produced a report.
        /// </summary>
        public static Report Load(XmlReader reader)
        {
            XDocument doc = XDocument.Load(reader);
            doc = ConvertReport2008to2010(doc);
            var report = (Report)doc;
            if (report != null)
            {
                ReportCreator.AddEmptyDS(report);
            }
            return report;
        }

        /// <summary>
        /// Annotation marker whose presence on the report element means events are disabled.
        /// Counter counts how many times they have been disabled, starting at 1 for the first time.
        /// </summary>
        internal class NoEvents
        {
            public int Counter;
            public NoEvents()
            {
                this.Counter = 1;
            }
        }

        /// <summary>
        /// Disabling nests: each false adds one to the counter, each true takes one away, and
        /// events count as enabled only once the annotation is gone. Example: false, false gives
        /// Counter 2; true leaves 1, still disabled; a second true reaches 0 and removes the
        /// annotation. A true with no annotation does nothing. Because the state lives on XEle,
        /// every wrapper over the same element sees it.
        /// </summary>
        public bool EnableEvents
        {
            get
            {
                var ann = XEle.Annotation<NoEvents>();
                return ann == null;
            }

            set
            {
                var ann = XEle.Annotation<NoEvents>();
                if (value)
                {
                    if (ann != null)
                    {
                        ann.Counter--;
                        if (ann.Counter == 0)
                            XEle.RemoveAnnotations<NoEvents>();
                    }
                }
                else
                {
                    if (ann == null)
                        XEle.AddAnnotation(new NoEvents());
                    else
                        ann.Counter++;
                }
            }
        }


        //aus im "alten" Layout vorhandene Elemente
        public Body Body { get { return FirstSection().Body; } }
        /// <summary>
        /// These shortcuts go through FirstSection, so they need a ReportSections element with at
        /// least one section. Otherwise the member access throws NullReferenceException.
        /// </summary>
        public RDLSize Width { get { return FirstSection().Width; } }
        public Page Page { get { return FirstSection().Page; } }

        /// <summary>
        /// Returns null when ReportSections exists but has no children. It throws when
        /// ReportSections itself is missing, because it uses the property getter rather than
        /// GetReportSections.
        /// </summary>
        public ReportSection FirstSection()
        {
            return ReportSections.Children.FirstOrDefault();
        }

        /// <summary>
        /// A document without a root, or whose root is not in the 2008 namespace, is returned
        /// untouched. Only a 2008 report is rewritten, in place.
        /// </summary>
        static XDocument ConvertReport2008to2010(XDocument doc)
        {
            var report = doc.Root;
            if (report == null)
                return doc;

            if (report.Name.Namespace == ReportBase.nsRDL2008)
            {
                Report.SetDefaultNamespace(report, ReportBase.nsRDL2010);
                // After renaming, the root is named nsRDL2010+Report, so this throws unless nsRDL
                // equals the 2010 namespace and the local name is Report.
                if (report.Name != Report.XmlName)
                    throw new ArgumentException("report.Name != Report.XmlName");

                // The new sections element is appended at the end of the report before the moves.
                // Because section stays referenced, the elements moved into it land inside the
                // tree.
                var section = new XElement(ReportSection.XmlName);
                var sections = new XElement(ReportSections.XmlName, section);
                report.Add(sections);

                // Moves only the first direct child of the report with the given name, if there is
                // one. Remove comes before Add because adding an element that still has a parent
                // would clone it instead of moving it.
                Action<XName> moveEle = (XName name) =>
                {
                    var bodyold = report.Element(name);
                    if (bodyold != null)
                    {
                        bodyold.Remove();
                        section.Add(bodyold);
                    }
                };
                // Page, Body and Width end up in the section in that order. Their names are built
                // from nsRDL, so they match the renamed elements only because of the check above.
                moveEle(Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Page.XmlName);
                moveEle(Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Body.XmlName);
                moveEle(Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportBase.nsRDL + "Width");
            }

            return doc;
        }

        /// <summary>
        /// First throws InvalidOperationException when no embedded image has this name, and the
        /// getter access throws if the report has no EmbeddedImages element. Names are compared
        /// with ordinal string equality.
        /// </summary>
        public System.Drawing.Image GetEmbeddedImage(string name)
        {
            var images = EmbeddedImages.Children;
            EmbeddedImage img = images.First((im) => im.Name == name);
            return img.GetImage();
        }

        #endregion

        public override string DisplayName
        {
            get { return "Dokument"; }
        }

        #region Anwendungsabhängige Berichtsparameter

        /// <summary>
        /// Gibt einen zuvor gesetzten Wert zurück
        /// </summary>
        /// <param name="settingspath">Elementname inkl. ggf. Unterelemente: "/Element1/Element2……"</param>
        /// <param name="defaultstring">Default wird zurück geliefert, falls Node nicht vorhanden.</param>
        public string GetSettings(string settingspath, string defaultstring)
        {
            // Returns defaultstring if the custom properties, the Settings document or the node is
            // missing. Otherwise it returns the node's text, including the text of any child
            // elements.
            if (CustomProperties == null) return defaultstring;
            var settingsdoc = CustomProperties.AsXDocument("Settings");
            if (settingsdoc == null) return defaultstring;
            // Example: "/Group/Field" selects /Settings/Group/Field. The path must start with a
            // slash to join the prefix correctly.
            var node = settingsdoc.XPathSelectElement("/Settings" + settingspath);
            
            if (node == null) return defaultstring;
            return node.Value;
        }

        /// <summary>
        /// Setzt und speichert Wert z.B. für Gruppierung, Sortierung der Berichte.
        /// </summary>
        /// <param name="settingspath">Elementname inkl. ggf. Unterelemente: "/Element1/Element2……"</param>
        /// <param name="val">Wert</param>
        public void SetSettings(string settingspath, string val)
        {
            // Creates the custom properties collection through the setter when it is absent, so
            // later calls find it.
            if (CustomProperties == null) CustomProperties = (CustomProperties)CustomProperties.Create();
            var settingsdoc = CustomProperties.AsXDocument("Settings");
            // With no Settings document, or one that prints as empty, a Settings custom property
            // is added and a fresh document with only a Settings root is built. The path is then
            // created in that document.
            if (settingsdoc == null || string.IsNullOrEmpty(settingsdoc.ToString()))
            {
                SetSettingsCustomProperty();
                settingsdoc = new XDocument(new XElement("Settings"));
                settingsdoc = SetXmlNodeSettings(settingspath, settingsdoc);
            }
            // The second lookup covers an existing document that lacks the path.
            // SetXmlNodeSettings changes settingsdoc in place and returns it, so the re-select
            // finds the new node.
            var node = settingsdoc.XPathSelectElement("/Settings" + settingspath);
            if (node == null)
            {
                settingsdoc = SetXmlNodeSettings(settingspath, settingsdoc);
                node = settingsdoc.XPathSelectElement("/Settings" + settingspath);
            }

            // Assigning Value replaces any child elements of the node with this text.
            node.Value = val;

            // The whole document is serialized, with redundant namespace declarations omitted, and
            // written back to the Settings custom property.
            var newxml = settingsdoc.ToString(SaveOptions.OmitDuplicateNamespaces);
            CustomProperties.Set("Settings", newxml);
        }

        /// <summary>
        /// Adds a new custom property named Settings. Within this class it is called only when the
        /// Settings document is missing or empty.
        /// </summary>
        private void SetSettingsCustomProperty()
        {
            var prop = (CustomProperty)CustomProperty.Create();
            prop.SetName("Settings");
            CustomProperties.Add(prop);
        }

        //falls Pfad noch nicht vorhanden wird er erzeugt
        private XDocument SetXmlNodeSettings(string settingspath, XDocument settingsdoc)
        {
            // Empty segments from leading, trailing or doubled slashes are dropped, so "/A//B/"
            // yields A and B.
            string[] paths = settingspath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // Starts at the Settings root element. Each segment is looked up among the current
            // node's children, added when absent, and descended into, so "/A/B" ends with
            // Settings/A/B present. When several children match a segment, Element follows the
            // first.
            XElement node = settingsdoc.XPathSelectElement("Settings");
            foreach (string path in paths)
            {
                if (node.XPathSelectElement(path) == null)
                {
                    node.Add(new XElement(path));
                }
                node = node.Element(path);
            }
            return settingsdoc;
        }

        #endregion

    }
}
