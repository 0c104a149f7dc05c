/*
 * Wraps one RDL report-definition XElement, held in m_Ele, and reads and writes its RDL properties
 * as child elements in the nsRDL namespace. The constructor tags the element with a
 * ReportAnnotation that points back to the wrapper; Tags reads that annotation, and Dispose
 * removes it. Typed reads go through GetProperty(string, Type), which turns missing elements,
 * expressions, enums, value types and nested elements into results. Writes go through the
 * SetProperty overloads, which convert values with GetStringValue and raise PropertyChanged.
 * Path-based access (GetProperties, SetCreateProperties) chains these calls across nested
 * wrappers, and ReportFactory.Create builds the wrappers for related elements.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    using Torderel.Framework.Diagnostics;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// Basisklasse der RDL-Reportelemente mit Zugriff auf die Eigenschaften des zugrunde liegenden XML-Elements
    /// </summary>
    public class ReportBase : INotifyPropertyChanged, IDisposable
    {
        public static readonly XNamespace nsRDL2008 = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition";

        public static readonly XNamespace nsRDL2010 = "http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition";

        /// <summary>
        /// Default namespace for every property lookup and for XmlName; it is the 2010 namespace,
        /// so children in the 2008 namespace are not found by the property methods.
        /// </summary>
        public static readonly XNamespace nsRDL = nsRDL2010;

        /// <summary>
        /// One shared resolver instance, handed out by DefaultNamespaceResolver.
        /// </summary>
        private static readonly IXmlNamespaceResolver g_DefaultNamespaceResolver = new XmlNamespaceResolver();

        public static readonly XName XmlName = nsRDL + "ReportBase";

        /// <summary>
        /// The wrapped element; every property read and write goes straight to it, so other
        /// wrappers of the same element see the changes at once.
        /// </summary>
        protected XElement m_Ele;

        /// <summary>
        /// Builds a bare, detached element named XmlName with no children or attributes.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Lets an XElement be used where a ReportBase is expected; the cast throws
        /// InvalidCastException if the factory returns an object of another type.
        /// </summary>
        public static implicit operator ReportBase(XElement x)
        {
            return (ReportBase)ReportFactory.Create(x, typeof(ReportBase));
        }

        /// <summary>
        /// Each construction adds another ReportAnnotation to the element, and Annotation&lt;T&gt;
        /// in Tags and Dispose picks up the first one found.
        /// </summary>
        public ReportBase(XElement ele)
        {
            m_Ele = ele;

            // Denn augenscheinlich werden die Reports mehrmals geholt, so konnte man den Event auch bei mehrcallen aufrufen
            m_Ele.AddAnnotation(
                new ReportFactory.ReportAnnotation
                {
                    Save = this,
                });
        }

        public XElement XEle
        {
            get
            {
                return m_Ele;
            }

            set
            {
                m_Ele = value;
            }
        }

        /// <summary>
        /// Reads and writes the unqualified Name attribute; a missing attribute reads as "", and
        /// the setter needs a non-null value because XAttribute rejects null.
        /// </summary>
        public string Name
        {
            get
            {
                XAttribute a = m_Ele.Attribute("Name");
                if (a == null)
                {
                    return "";
                }

                return a.Value;
            }

            set
            {
                XAttribute a = m_Ele.Attribute("Name");
                if (a == null)
                {
                    a = new XAttribute("Name", value);
                    m_Ele.Add(a);
                }
                else
                {
                    a.Value = value;
                }
            }
        }

        /// <summary>
        /// Local name only, without namespace; an element made by Create shows "ReportBase".
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                return this.XEle.Name.LocalName;
            }
        }

        /// <summary>
        /// Builds a new wrapper on every access, so Ancestor and Ancestors create one per level
        /// they visit.
        /// </summary>
        public ReportBase Parent
        {
            get
            {
                return ReportFactory.Create(this.XEle.Parent) as ReportBase;
            }
        }

        public void Remove()
        {
            this.XEle.Remove();
        }

        /// <summary>
        /// Formats values for element text; XmlConvert gives culture-independent forms, e.g. 1.5
        /// becomes "1.5" and true becomes "true", and a DateTime keeps its Kind. Null stays null,
        /// and SetProperty(string, string) treats that as a removal.
        /// </summary>
        internal static string GetStringValue(object value)
        {
            if (value == null)
            {
                return null;
            }

            string stringValue;
            if (value is string)
            {
                stringValue = (string)value;
            }
            else if (value is double)
            {
                stringValue = XmlConvert.ToString((double)value);
            }
            else if (value is float)
            {
                stringValue = XmlConvert.ToString((float)value);
            }
            else if (value is decimal)
            {
                stringValue = XmlConvert.ToString((decimal)value);
            }
            else if (value is bool)
            {
                stringValue = XmlConvert.ToString((bool)value);
            }
            else if (value is DateTime)
            {
                stringValue = XmlConvert.ToString(((DateTime)value), XmlDateTimeSerializationMode.RoundtripKind);
            }
            else if (value is DateTimeOffset)
            {
                stringValue = XmlConvert.ToString((DateTimeOffset)value);
            }
            else if (value is TimeSpan)
            {
                stringValue = XmlConvert.ToString((TimeSpan)value);
            }
            else
            {
                stringValue = value.ToString();
            }

            return stringValue;
        }

        /// <summary>
        /// Leading spaces are skipped, so "  =Fields!A.Value" counts as an expression, while ""
        /// does not; val must not be null.
        /// </summary>
        public static bool IsExpression(string val)
        {
            val = val.TrimStart(' ');
            return val.Length > 0 && val[0] == '=';
        }

        /// <summary>
        /// Removes only the first child with that name in the RDL namespace.
        /// </summary>
        public void RemoveProperty(string name)
        {
            XElement e = this.m_Ele.Element(nsRDL + name);
            if (e != null)
            {
                e.Remove();
            }
        }

        /// <summary>
        /// Missing elements read as ""; Value joins all text below the element.
        /// </summary>
        public string GetProperty(string name)
        {
            XElement e = this.m_Ele.Element(nsRDL + name);
            if (e == null)
            {
                return "";
            }

            return  e.Value;
        }

        /// <summary>
        /// Calls a public parameterless method "Get"+name if the type has one, or else reads a
        /// property called name; what is created, if anything, depends on that member, and a result
        /// that is not a ReportBase gives null.
        /// </summary>
        public virtual ReportBase GetOrCreateElement(string name)
        {
            MethodInfo m = this.GetType().GetMethod("Get" + name);
            ReportBase retval = null;

            if (m != null)
            {
                retval = m.Invoke(this, new object[] { }) as ReportBase; 
            }
            else
            {
                var p = this.GetType().GetProperty(name);
                if (p != null)
                {
                    retval = p.GetValue(this, new object[] { }) as ReportBase;
                }
            }

            return retval;
        }

        

        /// <summary>
        /// Central typed reader: s names a child in the RDL namespace (blank means this element),
        /// and t picks how its content is converted. Without a child: string gives "", classes give
        /// null, enums give boxed int 0, other value types give 0 converted to t.
        /// </summary>
        public object GetProperty(string s, Type t)
        {
            if (t == typeof(ReportItem))
            { // In asp.net wird die gmeinchaft des Typs in RR hier nicht erkannt 
                // This lookup uses the plain name at any depth, not the namespaced direct child;
                // when the factory result is not a ReportItem, the code carries on with the
                // general handling below.
                XElement ele = m_Ele.Descendants(s).FirstOrDefault();
                object o = ReportFactory.Create(ele, t);
                if (o is ReportItem)
                {
                    return o;
                }
            }

            if (t == typeof(RDLSize))
            {
                return GetPropertyRDLSize(s, null);
            }

            // A blank s means the element itself is converted, as GetPropertyRDLSize also does.
            XElement e = string.IsNullOrWhiteSpace(s) ? m_Ele : m_Ele.Element(nsRDL + s);

            if (e != null)
            {
                if (t == null)
                {
                    // Unspesifiziert 
                    return ReportFactory.Create(e, null);
                }
                else
                {
                    if (t == typeof(string))
                    {
                        // kein generic String zulassen !
                        return e.Value;
                    }
                    else
                    {
                        if (t == typeof(object))
                        {
                            // kein generic Object zulassen !
                            return e.Value;
                        }
                        else
                        {
                            // > Wert oder Klasse prüfbars
                            if (!e.HasElements && IsExpression(e.Value))
                            {
                                // Ausdruck
                                return t.IsEnum ? 0 : (object)null;
                            }
                            else
                            {
                                // Wert oder komplexe Klasse
                                if (t.IsEnum)
                                {
                                    // Enum.Parse is case-sensitive and throws on unknown text;
                                    // EnumParse is the lenient variant.
                                    return Enum.Parse(t, e.Value);
                                }
                                else
                                {
                                    if (t.IsValueType)
                                    {
                                        // Convert.ChangeType uses the invariant culture, so the
                                        // text parses the same way as XmlConvert writes it in
                                        // GetStringValue.
                                        return Convert.ChangeType(e.Value, t, CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        // Sicherheitshalber vinf einzeilen initialisieren siehe VSTS 81341
                                        Guard.ArgumentMatchesCondition(t.IsClass, "no class");
                                        // Non-expression class values, nested or plain, are
                                        // wrapped by the factory as type t.
                                        object cl = ReportFactory.Create(e, t);
                                        return cl;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            { // Kein Element vorhanden
                if (t != null)
                {
                    if (t == typeof(string))
                    { // Leerstring
                        return "";
                    }
                    else if (t.IsClass)
                    { // Klasse
                        return null;
                    }
                    else if (t.IsEnum)
                    { // Enum
                        return 0;
                    }
                    else if (t.IsValueType)
                    { // Wert, also ValueBaseType

                        return Convert.ChangeType(0, t);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The unused object parameter only tells this overload apart from the generic GetProperty;
        /// a missing element gives null, not a default size.
        /// </summary>
        public RDLSize GetPropertyRDLSize(string s, object o /* Um von der generischen Methode unterscheidbar zu bleibenb */)
        {
            XElement e = string.IsNullOrWhiteSpace(s) ? m_Ele : m_Ele.Element(nsRDL + s);

            if (e == null)
            {
                return null; 
            }
            return new RDLSize(e.Value);
        }

        /// <summary>
        /// Limited to reference types, so value types must be read with GetProperty(string, Type);
        /// a result of a different class becomes null through the as cast.
        /// </summary>
        public T GetProperty<T>(string s)
            where T : class
        {
            object o = GetProperty(s, typeof(T));

            return o as T;
        }

        /// <summary>
        /// Genau wie GetProperty&lt;T&gt; nur ein vorgegebener naler Default-Wert wird verwendet wenn die Property nicht vorhanden ist
        /// </summary>
        public T GetProperty<T>(string s, T defaultvalue)
            where T : class
        {
            var val = GetProperty<T>(s);
            if (val == null)
            {
                val = defaultvalue;
            }

            return val;
        }

        /// <summary>
        /// Walks the path one child at a time, each step wrapped with no requested type; the first
        /// step that does not yield a ReportBase ends the walk and its value (possibly null) is
        /// returned, while an empty path returns this.
        /// </summary>
        public object GetProperties(string[] propertyPath)
        { // 2010-10-04 GET Eigenschaften Implemenation ngabe String[] mit optimierung außen (Ancestors = parallel enumeration)
            ReportBase rb = this;

            if (propertyPath.Length > 0)
            {
                foreach (string propertyNAme in propertyPath)
                {
                    {
                        object obj = rb.GetProperty(propertyNAme, null);
                        ReportBase report = obj as ReportBase;
                        if (report == null)
                        {
                            return obj;
                        }

                        rb = report;
                    }
                }
            }

            return rb;
        }

        /// <summary>
        /// Non-wrapper values, null included, are stored as text through the string overload; a
        /// wrapper value is put in as an element, and in that case PropertyChanged fires even if
        /// nothing changed.
        /// </summary>
        public void SetProperty<T>(string s, T val)
        {
            var reportBase = val as ReportBase;
            if (reportBase == null)
            {
                SetProperty(s, GetStringValue(val));
            }
            else
            {
                var e = m_Ele.Element(nsRDL + s);
                // For the ReportItem name, the first child of any name is replaced instead of a
                // namespaced match.
                if (s == ReportItem.XmlName.LocalName)
                {   // asp.net specer für die Hilfsdarstellung, SOLLTE EIGENTLICH GAR NICHT SEIN 
                    e = m_Ele.Elements().FirstOrDefault();
                }
                if (e == null)
                {
                    // A new element is appended after the existing children.
                    m_Ele.Add(reportBase.XEle);
                }
                else
                {
                    e.ReplaceWith(reportBase.XEle);
                }

                this.DoPropertyChangedEvent(s);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the child element's local name as the property name.
        /// </summary>
        protected virtual void DoPropertyChangedEvent(string s)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(s));
            }
        }

        /// <summary>
        /// Forwards the size's Value to another SetProperty overload; val must not be null.
        /// </summary>
        public void SetProperty(string s, RDLSize val)
        {
            this.SetProperty(s, val.Value);
        }

        public void SetProperty(string s, RDLColor val)
        {
            this.SetProperty(s, val.Value);
        }

        /// <summary>
        /// Empty or null text removes the element without raising PropertyChanged; otherwise the
        /// event fires only when the text really changes.
        /// </summary>
        public void SetProperty(string s, string val)
        {
            XElement e = m_Ele.Element(nsRDL + s);

            if (string.IsNullOrEmpty(val))
            {
                if (e != null)
                {
                    e.Remove();
                }

                return;
            }

            if (e == null)
            {
                e = new XElement(nsRDL + s);
                m_Ele.Add(e);
            }

            if (e.Value != val)
            {
                e.Value = val;
                this.DoPropertyChangedEvent(s);
            }
        }

        /// <summary>
        /// ACHTUNG DIE GET ROUTIENEN ruin uch gar nicht auf die Bufferung ! 
        /// </summary>
        public void SetCreateProperties(string[] propertyPath, object value)
        { //  SET Eigenschaften Implemenation ngabe String[] mit optimierung außen 
            ReportBase rb = this;

            int i = 0;
            while (i < propertyPath.Length - 1)
            {
                string s = propertyPath[i];
                // When the current wrapper's class derives from a generic base, the remaining path
                // is applied to every child element separately, e.g. path {A, B, C} at a generic
                // node at A sends {B, C} to each child.
                if (rb.GetType().BaseType.IsGenericType)
                {
                    string[] subPropertyPath = new string[propertyPath.Length - (i + 1)];
                    Array.Copy(propertyPath, i + 1, subPropertyPath, 0, subPropertyPath.Length);
                    foreach (XElement ele in rb.m_Ele.Elements())
                    {
                        // Für jeden getguial im Block aufrufen
                        ReportBase subRb = (ReportBase)ReportFactory.Create(ele);
                        subRb.SetCreateProperties(subPropertyPath, value);
                    }
                    // Für alle TribleItems (aller Gruppen und der Eigentlichen aufrufen
                    return;
                }

                // GetOrCreateElement may return null; then nothing is set.
                rb = rb.GetOrCreateElement(s);
                if (rb == null)
                {
                    return;
                }

                i++;
            }

            if (rb != null)
            {
                rb.SetProperty(propertyPath[i], value);
            }
        }

        /// <summary>
        /// ToReports wraps every descendant element, and only those whose wrapper is of type T are
        /// kept.
        /// </summary>
        public IEnumerable<T> Descendants<T>()
        {
            return m_Ele.Descendants().ToReports().OfType<T>();
        }

        /// <summary>
        /// Returns the nearest enclosing wrapper of type T, or null once Parent yields null.
        /// </summary>
        public T Ancestor<T>()
            where T : ReportBase
        {
            if (this.Parent != null)
            {
                var p = this.Parent as T;
                if (p != null)
                {
                    return p;
                }

                return this.Parent.Ancestor<T>();
            }

            return null;
        }

        /// <summary>
        /// Yields every enclosing wrapper of type T, nearest first, by recursion through Parent.
        /// </summary>
        public IEnumerable<T> Ancestors<T>()
            where T : ReportBase
        {
            if (this.Parent != null)
            {
                var p = this.Parent as T;
                if (p != null)
                {
                    yield return p;
                }

                foreach (var px in this.Parent.Ancestors<T>())
                {
                    yield return px;
                }
            }
        }

        /// <summary>
        /// Konvertiert einem RDL-Height-Width String in mm-Wert
        /// </summary>
        /// <param name="width">Height oder Width</param>
        public static float ToFloat(string width)
        {
            if (string.IsNullOrWhiteSpace(width))
            {
                width = "1pt";
            }

            return new RDLSize(width).ToMM();
        }

        /// <summary>
        /// Gibt das Report-Objekt der eigenen Element-Instanz zurück
        /// </summary>
        public Report GetReport()
        {
            return (Report)XEle.Ancestors(Report.XmlName).FirstOrDefault();
        }

        public virtual bool hasReportItems
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Searches all descendants, not the element itself, for a Name attribute; SingleOrDefault
        /// throws InvalidOperationException if two elements share the name.
        /// </summary>
        public ReportBase FindElementByName(string name)
        {
            var e = this.XEle.Descendants().SingleOrDefault((ele) =>
            {
                var atr = ele.Attribute("Name");
                return atr != null && atr.Value == name;
            });

            if (e == null)
            {
                return null;
            }

            return ReportFactory.Create(e) as ReportBase;
        }

        public static IXmlNamespaceResolver DefaultNamespaceResolver
        {
            get
            {
                return g_DefaultNamespaceResolver;
            }
        }

        /// <summary>
        /// Deep copy of the element with no parent; it is not wrapped.
        /// </summary>
        public XElement Clone()
        {
            return new XElement(this.XEle);
        }

        public static ReportBase FromXElement(XElement xele)
        {
            return ReportFactory.Create(xele) as ReportBase;
        }

        /// <summary>
        /// Bit flags that can be combined, e.g. Delete | Copy is 0x5; Nix is the empty set.
        /// </summary>
        [Flags]
        public enum CustomPropertieNotAllowedFunctions
        {
            Nix = 0x0,
            Delete = 0x1,
            Move = 0x2,
            Copy = 0x4,
            Edit = 0x8,
            TextEdit = 0x10
        }

        /// <summary>
        /// Zeigt einem MindscpaceReportcontainerAuf dessen Element die Editorfunktion aufgerufen werden soll welche Editierfunktionen es gibt
        /// </summary>
        public virtual bool IsFunctionAllowed(CustomPropertieNotAllowedFunctions function)
        {
            return true;
        }

        /// <summary>
        /// Without an annotation a new empty dictionary is returned each time, so entries written
        /// to it are lost.
        /// </summary>
        public IDictionary<string, object> Tags
        {
            get
            {
                var ann = XEle.Annotation<ReportFactory.ReportAnnotation>();
                if (ann == null)
                {
                    return new Dictionary<string, object>();
                }

                return ann.Tags;
            }
        }

        public static T EnumParse<T>(string value)
            where T : struct
        {
            T ct;
            if (Enum.TryParse<T>(value, true, out ct))
            {
                return ct;
            }

            return default(T);
        }

        /// <summary>
        /// Removes every ReportAnnotation from the element but disposes only the first one; the
        /// element stays in its tree, and after XEle is set to null, members that use XEle throw.
        /// </summary>
        public void Dispose()
        {
            var ann = XEle.Annotation<ReportFactory.ReportAnnotation>();

            if (ann != null)
            {
                XEle.RemoveAnnotations(typeof(ReportFactory.ReportAnnotation));

                ann.Dispose();
            }

            XEle = null;
        }
    }
}
