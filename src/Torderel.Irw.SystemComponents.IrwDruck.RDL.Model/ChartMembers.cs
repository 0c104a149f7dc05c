using System.Xml.Linq;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Die ChartMembers-Eigenschaft des Datenelements bezeichnet die Member in einer Datengruppierung.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartMembers : ReportCollection<ChartMember>
    {
        /// <summary>ChartMembers-Konstruktor</summary>
        public ChartMembers(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartMembers-Objekt</summary>
        public static implicit operator ChartMembers(XElement x)
        {
            // The cast needs ReportFactory.Create to hand back a ChartMembers for this element.
            // Any other wrapper type throws InvalidCastException here rather than yielding null,
            // so callers get a typed collection or an exception.
            return (ChartMembers)ReportFactory.Create(x, typeof(ChartMembers));
        }
                 
        /// <summary>Konvertiert unser ChartMembers-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartMembers x) { return x.XEle; }
         
        
        /// <summary>
        /// Returns a bare, empty XElement named XmlName, not a wrapper. Callers that assign it to a
        /// ChartMembers variable go through the implicit operator above and therefore through
        /// ReportFactory.
        /// </summary>
        public static XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        
        /// <summary>
        /// Element name in the RDL namespace. It is matched against the XML, so it must keep this
        /// exact spelling and namespace, or existing definitions no longer bind to this type.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "ChartMembers";
    }
    /// <summary>
    /// Die ChartMember-Eigenschaft des Datenelements bezeichnet den Member in einer Datengruppierung.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartMember : ReportBase
    {
        /// <summary>ChartMember-Konstruktor</summary>
        public ChartMember(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartMember-Objekt</summary>
        public static implicit operator ChartMember(XElement x)
        {
            // Same rule as for the collection: the factory must produce a ChartMember for this
            // element, or the cast throws.
            return (ChartMember)ReportFactory.Create(x, typeof(ChartMember));
        }
                 
        /// <summary>Konvertiert unser ChartMember-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartMember x) { return x.XEle; }
         
        
        /// <summary>
        /// Creates only the empty element. Group, sort expressions, nested members and custom
        /// properties are added later through the Get methods, which fill them in on demand.
        /// </summary>
        public static XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        
        /// <summary>
        /// Die Group-Eigenschaft des ChartMember-elements gibt an, wie die Daten in einem Berichtselement gruppiert werden.
        /// </summary>
        public Group Group
        {
            get { return (Group)GetProperty("Group", typeof(Group)); }
            set {  this.SetProperty<Group>("Group" ,value); }
        }
 
        /// <summary>
        /// Unlike the Group getter, which returns null when the child is absent, this method never
        /// returns null. It builds an empty Group element, wraps it through the implicit
        /// conversion, and stores it under "Group" before returning it. Calling it once on a member
        /// without a group therefore changes the XML.
        /// </summary>
        public Group GetGroup()
        {
            var t = (Group)GetProperty("Group", typeof(Group));
            if (t != null)
                return t;
            else if (t == null)
            {            
                // Group.Create returns an XElement. Assigning it to t converts it through Group's
                // implicit operator, so t is the factory-built wrapper of the new element.
                t = Group.Create();
                // Stored before returning, so a second call finds the child through GetProperty
                // and does not create another one.
                this.SetProperty<Group>("Group", t);
            }
            return t;
        }
        /// <summary>
        /// Die SortExpressions-Eigenschaft des ChartMember-elements enthält eine geordnete Liste von Sortierausdrücken, die auf die Datenzeilen innerhalb eines Berichtselements angewendet werden.
        /// </summary>
        public SortExpressions SortExpressions
        {
            get { return (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions)); }
            set {  this.SetProperty<SortExpressions>("SortExpressions" ,value); }
        }
 
        /// <summary>
        /// Create-on-demand counterpart of SortExpressions. An absent child is replaced by an empty
        /// SortExpressions element attached to this member, so callers can add sort entries without
        /// a null check.
        /// </summary>
        public SortExpressions GetSortExpressions()
        {
            var t = (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions));
            if (t != null)
                return t;
            else if (t == null)
            {            
                t = SortExpressions.Create();
                this.SetProperty<SortExpressions>("SortExpressions", t);
            }
            return t;
        }
        /// <summary>
        /// Die ChartMembers-Eigenschaft des ChartMember-elements bezeichnet die Member in einer Datengruppierung.
        /// </summary>
        public ChartMembers ChartMembers
        {
            get { return (ChartMembers)GetProperty("ChartMembers", typeof(ChartMembers)); }
            set {  this.SetProperty<ChartMembers>("ChartMembers" ,value); }
        }
 
        /// <summary>
        /// Create-on-demand for nested members. This is how a hierarchy level is added below this
        /// member; the getter alone returns null for a leaf member.
        /// </summary>
        public ChartMembers GetChartMembers()
        {
            var t = (ChartMembers)GetProperty("ChartMembers", typeof(ChartMembers));
            if (t != null)
                return t;
            else if (t == null)
            {            
                t = ChartMembers.Create();
                this.SetProperty<ChartMembers>("ChartMembers", t);
            }
            return t;
        }
        /// <summary>
        /// Die Label-Eigenschaft des ChartMember-elements enthält den Bezeichnungstext des Diagrammelements.
        /// </summary>
        public object Label
        {
            // Typed as object, so whatever GetProperty yields for "Label" is passed through
            // without conversion. Setting it stores whatever object is given.
            get { return GetProperty("Label", typeof(object)); }
            set {  this.SetProperty<object>("Label" ,value); }
        }
        /// <summary>
        /// Die CustomProperties-Eigenschaft des ChartMember-elements enthält eine Liste benutzerdefinierter, mit Namen versehener Berichtseigenschaften.
        /// </summary>
        public CustomProperties CustomProperties
        {
            get { return (CustomProperties)GetProperty("CustomProperties", typeof(CustomProperties)); }
            set {  this.SetProperty<CustomProperties>("CustomProperties" ,value); }
        }
 
        /// <summary>
        /// Create-on-demand for CustomProperties. After the call the member always has a
        /// CustomProperties child, even if nothing is added to it.
        /// </summary>
        public CustomProperties GetCustomProperties()
        {
            var t = (CustomProperties)GetProperty("CustomProperties", typeof(CustomProperties));
            if (t != null)
                return t;
            else if (t == null)
            {            
                t = CustomProperties.Create();
                this.SetProperty<CustomProperties>("CustomProperties", t);
            }
            return t;
        }
        /// <summary>
        /// Die DataElementName-Eigenschaft des ChartMember-elements enthält einen Benennungsbezeichner des Berichtselements.
        /// </summary>
        public string DataElementName
        {
            get { return (string)GetProperty("DataElementName", typeof(string)); }
            set { SetProperty("DataElementName", value); }
        }
       
         
      
        
        /// <summary>
        /// Aufzählung der zulässigen Werte der DataElementOutput-Eigenschaft des ChartMember-Elements.
        /// </summary>
        public enum DataElementOutputEnum 
        {
            /// <summary>
            /// Die DataElementOutput (ChartMember)-Eigenschaft ist auf den Wert "Auto" eingestellt.
            /// </summary>
            Auto,
            /// <summary>
            /// Die DataElementOutput (ChartMember)-Eigenschaft ist auf den Wert "Output" eingestellt.
            /// </summary>
            Output,
            /// <summary>
            /// Die DataElementOutput (ChartMember)-Eigenschaft ist auf den Wert "NoOutput" eingestellt.
            /// </summary>
            NoOutput,
            
        }       
        /// <summary>
        /// Die DataElementOutput-Eigenschaft des ChartMember-elements gibt an, ob das Berichtselement im Ausgabedokument enthalten ist.
        /// </summary>
        public DataElementOutputEnum DataElementOutput
        {
            // The unboxing cast needs GetProperty to supply a value of DataElementOutputEnum. A
            // null result throws NullReferenceException, and a boxed value of another type throws
            // InvalidCastException.
            get { return (DataElementOutputEnum)GetProperty("DataElementOutput", typeof(DataElementOutputEnum)); }
            set {  this.SetProperty<DataElementOutputEnum>("DataElementOutput" ,value); }
        }
        public static readonly XName XmlName = nsRDL + "ChartMember";
    }
}
