using System;
using System.Xml.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model {
    /// <summary>
    /// Represents the DataMember RDL element.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataMember: ReportBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataMember"/> class.
        /// </summary>
        public DataMember(XElement ele) : base(ele) {}

        /// <summary>
        /// XML interconnection operator. Converts an XML element into a corresponding report object.
        /// </summary>
        public static implicit operator DataMember(XElement x) {
            // Wrapping goes through the factory with the target type. Whatever the factory returns
            // must be a DataMember, or the cast throws InvalidCastException.
            return (DataMember)ReportFactory.Create(x, typeof(DataMember));
        }

        /// <summary>
        /// XML interconnection operator. Converts a report object into a corresponding XML element.
        /// </summary>
        public static implicit operator XElement(DataMember x) {
            // Returns the wrapped element itself, so changes made through either side show up in
            // the same XML. A null operand throws NullReferenceException here.
            return x.XEle;
        }

        /// <summary>
        /// Creates an XML element which corresponds to a report object of this class.
        /// </summary>
        public static XElement Create() {
            // The element is created empty, with no children. Optional children appear only when a
            // Get method or setter adds them.
            return new XElement(XmlName);
        }

//------------------------------------------------------------------
// Child elements of an DataMember RDL element 
//------------------------------------------------------------------

        /// <summary>
        /// Gets or sets the 'Group' child element of this XML document element.  
        /// </summary>
        /// <value>
        /// The 'Group' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'Group' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// It describes nested and recursive data for reporting.
        /// </value>
        public Group Group {
            get {
                // Returns null when the 'Group' child is absent. Reading never adds a child; use
                // GetGroup when the element must exist.
                return (Group)GetProperty("Group", typeof(Group));
            }
            set {
                // Writing goes through the base class under the local name "Group". That name must
                // match the element name used by the getter and by GetGroup.
                SetProperty<Group>("Group", value);
            }
        }
        /// <summary>
        /// Returns the 'Group' child element of this XML document element.  
        /// </summary>
        /// <returns>
        /// The 'Group' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'Group' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// It describes nested and recursive data for reporting.
        /// </returns>
        public Group GetGroup() {
            // Get-or-create: an existing 'Group' child is returned unchanged, so repeated calls
            // yield the same underlying element and never add a second one.
            Group t = (Group)GetProperty("Group", typeof(Group));
            if (t != null)
                return t;
            if (t == null) {
                // Create() yields a bare XElement in the RDL namespace. The cast runs the implicit
                // operator, so the wrapper comes from ReportFactory rather than a direct
                // constructor call.
                t = (Group)Group.Create();
                // Writing the new child back is what attaches it to this element. Without this
                // step the returned object would stay detached, and edits to it would not reach
                // the document.
                SetProperty<Group>("Group", t);
            }
            return t;
        }

        /// <summary>
        /// Gets or sets the 'SortExpressions' child element of this XML document element.  
        /// </summary>
        /// <value>
        /// The 'SortExpressions' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'SortExpressions' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// It is the collector element for sorting definitions.
        /// </value>
        public SortExpressions SortExpressions {
            get {
                // Returns null when the 'SortExpressions' child is absent. Use GetSortExpressions
                // to create it on demand.
                return (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions));
            }
            set {
                SetProperty<SortExpressions>("SortExpressions", value);
            }
        }
        /// <summary>
        /// Returns the 'SortExpressions' child element of this XML document element.  
        /// </summary>
        /// <returns>
        /// The 'SortExpressions' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'SortExpressions' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// It is the collector element for sorting definitions.
        /// </returns>
        public SortExpressions GetSortExpressions() {
            // Get-or-create, same pattern as GetGroup: an existing child is returned, otherwise an
            // empty 'SortExpressions' element is created, attached, and returned.
            SortExpressions t = (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions));
            if (t != null)
                return t;
            if (t == null) {
                t = (SortExpressions)SortExpressions.Create();
                SetProperty<SortExpressions>("SortExpressions", t);
            }
            return t;
        }

        /// <summary>
        /// Gets or sets the 'CustomProperties' child element of this XML document element.  
        /// </summary>
        /// <value>
        /// The 'CustomProperties' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'CustomProperties' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// It contains custom properties associated with objects defined in the report.
        /// </value>
        public CustomProperties CustomProperties {
            get {
                // Returns null when the 'CustomProperties' child is absent. Reading leaves the
                // document unchanged.
                return (CustomProperties)GetProperty("CustomProperties", typeof(CustomProperties));
            }
            set {
                SetProperty<CustomProperties>("CustomProperties", value);
            }
        }
        /// <summary>
        /// Returns the 'CustomProperties' child element of this XML document element.  
        /// </summary>
        /// <returns>
        /// The 'CustomProperties' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'CustomProperties' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// It contains custom properties associated with objects defined in the report.
        /// </returns>
        public CustomProperties GetCustomProperties() {
            // Get-or-create: after this call the 'CustomProperties' child is always present on
            // this element.
            CustomProperties t = (CustomProperties)GetProperty("CustomProperties", typeof(CustomProperties));
            if (t != null)
                return t;
            if (t == null) {
                t = (CustomProperties)CustomProperties.Create();
                SetProperty<CustomProperties>("CustomProperties", t);
            }
            return t;
        }

        /// <summary>
        /// Gets or sets the 'DataMembers' child element of this XML document element.  
        /// </summary>
        /// <value>
        /// The 'DataMembers' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'DataMembers' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// Collection of data mapped to XML or relational data structures.
        /// </value>
        public DataMembers DataMembers {
            get {
                // Returns null when there is no nested 'DataMembers' child. Members can nest to
                // any depth through this property.
                return (DataMembers)GetProperty("DataMembers", typeof(DataMembers));
            }
            set {
                SetProperty<DataMembers>("DataMembers", value);
            }
        }
        /// <summary>
        /// Returns the 'DataMembers' child element of this XML document element.  
        /// </summary>
        /// <returns>
        /// The 'DataMembers' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'DataMembers' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// Collection of data mapped to XML or relational data structures.
        /// </returns>
        public DataMembers GetDataMembers() {
            // Get-or-create for the nested collection. Each call on a member that already has one
            // returns that existing collection.
            DataMembers t = (DataMembers)GetProperty("DataMembers", typeof(DataMembers));
            if (t != null)
                return t;
            if (t == null) {
                t = (DataMembers)DataMembers.Create();
                SetProperty<DataMembers>("DataMembers", t);
            }
            return t;
        }

//------------------------------------------------------------------
// Single-value child elements of an DataMember RDL element 
//------------------------------------------------------------------
                
        /// <summary>
        /// Gets or sets the 'Subtotal' child element of the 'DataMember' RDL element.
        /// </summary>
        /// <value>
        /// The 'Subtotal' <see cref="bool"/> value.
        /// <br/>
        /// It corresponds to the value of the 'Subtotal' single-value child element of this RDL element.
        /// In RDL documents this element is an optional element.
        /// It specifies whether to insert this value in the total/subtotal groups.
        /// <br/>
        /// Type: <paramref name="System.Boolean"/>; Unit: <paramref name="none"/>; Mandatory: <paramref name="False"/>; Default: <paramref name="false"/>. This value is a 'bool'-value.
        /// </value>
        public bool Subtotal {
            get {
                // The stored value is unboxed as bool. GetProperty must supply a bool for
                // "Subtotal", because the cast accepts no other type.
                return (bool)GetProperty("Subtotal", typeof(bool));
            }
            set {
                // Stored under the child name "Subtotal". Its conversion to element text is left
                // to SetProperty.
                SetProperty<bool>("Subtotal", value);
            }
        }


//------------------------------------------------------------------
// The RDL namespace 
//------------------------------------------------------------------

        public new static readonly XName XmlName = nsRDL + "DataMember";
    }

    /// <summary>
    /// Represents the DataRows RDL element.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataRows: ReportCollection<DataRow> {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataRows"/> class.
        /// </summary>
        public DataRows(XElement ele) : base(ele) {}

        /// <summary>
        /// XML interconnection operator. Converts an XML element into a corresponding report object.
        /// </summary>
        public static implicit operator DataRows(XElement x) {
            // The factory is asked for a DataRows instance. A result of any other type makes this
            // cast throw.
            return (DataRows)ReportFactory.Create(x, typeof(DataRows));
        }

        /// <summary>
        /// XML interconnection operator. Converts a report object into a corresponding XML element.
        /// </summary>
        public static implicit operator XElement(DataRows x) {
            return x.XEle;
        }

        /// <summary>
        /// Creates an XML element which corresponds to a report object of this class.
        /// </summary>
        public static XElement Create() {
            // Creates an empty collection element. Rows are added through the ReportCollection
            // base.
            return new XElement(XmlName);
        }


//------------------------------------------------------------------
// The RDL namespace 
//------------------------------------------------------------------

        public new static readonly XName XmlName = nsRDL + "DataRows";
    }

    /// <summary>
    /// Represents the DataRow RDL element.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataRow: ReportBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataRow"/> class.
        /// </summary>
        public DataRow(XElement ele) : base(ele) {}

        /// <summary>
        /// XML interconnection operator. Converts an XML element into a corresponding report object.
        /// </summary>
        public static implicit operator DataRow(XElement x) {
            // Conversion through the factory. Like the other wrappers, it must return a DataRow.
            return (DataRow)ReportFactory.Create(x, typeof(DataRow));
        }

        /// <summary>
        /// XML interconnection operator. Converts a report object into a corresponding XML element.
        /// </summary>
        public static implicit operator XElement(DataRow x) {
            return x.XEle;
        }

        /// <summary>
        /// Creates an XML element which corresponds to a report object of this class.
        /// </summary>
        public static XElement Create() {
            return new XElement(XmlName);
        }

//------------------------------------------------------------------
// Child elements of an DataRow RDL element 
//------------------------------------------------------------------

        /// <summary>
        /// Gets or sets the 'DataCell' child element of this XML document element.  
        /// </summary>
        /// <value>
        /// The 'DataCell' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'DataCell' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// </value>
        public DataCell DataCell {
            get {
                // Returns null when the row has no 'DataCell' child.
                return (DataCell)GetProperty("DataCell", typeof(DataCell));
            }
            set {
                SetProperty<DataCell>("DataCell", value);
            }
        }
        /// <summary>
        /// Returns the 'DataCell' child element of this XML document element.  
        /// </summary>
        /// <returns>
        /// The 'DataCell' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'DataCell' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// </returns>
        public DataCell GetDataCell() {
            // Get-or-create: returns the row's existing cell, or creates and attaches an empty
            // one.
            DataCell t = (DataCell)GetProperty("DataCell", typeof(DataCell));
            if (t != null)
                return t;
            if (t == null) {
                // The cast from the new XElement runs the implicit operator, so the cell wrapper
                // comes from ReportFactory.
                t = (DataCell)DataCell.Create();
                SetProperty<DataCell>("DataCell", t);
            }
            return t;
        }


//------------------------------------------------------------------
// The RDL namespace 
//------------------------------------------------------------------

        public new static readonly XName XmlName = nsRDL + "DataRow";
    }

    /// <summary>
    /// Represents the DataCell RDL element.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataCell: ReportBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataCell"/> class.
        /// </summary>
        public DataCell(XElement ele) : base(ele) {}

        /// <summary>
        /// XML interconnection operator. Converts an XML element into a corresponding report object.
        /// </summary>
        public static implicit operator DataCell(XElement x) {
            // Conversion through the factory. It must return a DataCell.
            return (DataCell)ReportFactory.Create(x, typeof(DataCell));
        }

        /// <summary>
        /// XML interconnection operator. Converts a report object into a corresponding XML element.
        /// </summary>
        public static implicit operator XElement(DataCell x) {
            return x.XEle;
        }

        /// <summary>
        /// Creates an XML element which corresponds to a report object of this class.
        /// </summary>
        public static XElement Create() {
            return new XElement(XmlName);
        }

//------------------------------------------------------------------
// Child elements of an DataCell RDL element 
//------------------------------------------------------------------

        /// <summary>
        /// Gets or sets the 'DataValue' child element of this XML document element.  
        /// </summary>
        /// <value>
        /// The 'DataValue' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'DataValue' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// </value>
        public DataValue DataValue {
            get {
                // Returns null when the cell has no 'DataValue' child.
                return (DataValue)GetProperty("DataValue", typeof(DataValue));
            }
            set {
                SetProperty<DataValue>("DataValue", value);
            }
        }
        /// <summary>
        /// Returns the 'DataValue' child element of this XML document element.  
        /// </summary>
        /// <returns>
        /// The 'DataValue' <see cref="XElement"/>.
        /// <br/>
        /// It corresponds to the value of the 'DataValue' reoccurring RDL element.
        /// In RDL documents this element is an optional element.
        /// </returns>
        public DataValue GetDataValue() {
            // Get-or-create: ensures the cell has a 'DataValue' child and returns it.
            DataValue t = (DataValue)GetProperty("DataValue", typeof(DataValue));
            if (t != null)
                return t;
            if (t == null) {
                t = (DataValue)DataValue.Create();
                // Attaching the new element here is what makes later writes to Value land in this
                // cell.
                SetProperty<DataValue>("DataValue", t);
            }
            return t;
        }


//------------------------------------------------------------------
// The RDL namespace 
//------------------------------------------------------------------

        public new static readonly XName XmlName = nsRDL + "DataCell";
    }

    /// <summary>
    /// Represents the DataValue RDL element.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataValue: ReportBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataValue"/> class.
        /// </summary>
        public DataValue(XElement ele) : base(ele) {}

        /// <summary>
        /// XML interconnection operator. Converts an XML element into a corresponding report object.
        /// </summary>
        public static implicit operator DataValue(XElement x) {
            // Conversion through the factory. It must return a DataValue.
            return (DataValue)ReportFactory.Create(x, typeof(DataValue));
        }

        /// <summary>
        /// XML interconnection operator. Converts a report object into a corresponding XML element.
        /// </summary>
        public static implicit operator XElement(DataValue x) {
            return x.XEle;
        }

        /// <summary>
        /// Creates an XML element which corresponds to a report object of this class.
        /// </summary>
        public static XElement Create() {
            return new XElement(XmlName);
        }

//------------------------------------------------------------------
// Single-value child elements of an DataValue RDL element 
//------------------------------------------------------------------
                
        /// <summary>
        /// Gets or sets the 'Value' child element of the 'DataValue' RDL element.
        /// </summary>
        /// <value>
        /// The 'Value' <see cref="object"/> value.
        /// <br/>
        /// It corresponds to the value of the 'Value' single-value child element of this RDL element.
        /// In RDL documents this element is an optional element.
        /// The data value for the cell.
        /// <br/>
        /// Type: <paramref name="System.Object"/>; Unit: <paramref name="string"/>; Mandatory: <paramref name="False"/>; Default: <paramref name="null"/>. This value is a 'object'-value.
        /// </value>
        public object Value {
            get {
                // The value is typed as object, so whatever GetProperty returns for "Value" passes
                // through without conversion, including null.
                return (object)GetProperty("Value", typeof(object));
            }
            set {
                // Any object is accepted here. How it is turned into element content is left to
                // SetProperty.
                SetProperty<object>("Value", value);
            }
        }


//------------------------------------------------------------------
// The RDL namespace 
//------------------------------------------------------------------

        public new static readonly XName XmlName = nsRDL + "DataValue";
    }
}
