/*
 * Wraps the RDL XML elements for a custom report item and its data in typed objects:
 * CustomReportItem, AltReportItem, CustomData, the column and row DataHierarchy subclasses, and
 * the DataMembers collection. Each class holds its XElement through its base class and converts to
 * and from XElement implicitly. Each exposes its child elements as properties that read through
 * GetProperty and write through SetProperty, keyed by child name. The paired GetX methods differ
 * from the plain getters: when the child is missing, they create an empty one and attach it.
 * Callers can therefore chain, for example, CustomReportItem.GetCustomData().GetDataRows() to fill
 * a new tree without null checks. New elements come from the static Create methods, which build an
 * empty element named by XmlName.
 */
using System;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// ExpandableObjectConverter lets a PropertyGrid show this object's properties as an expandable
    /// node under the property that holds it; every class in this file carries the same attribute.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class CustomReportItem : ReportItem
    {
        /// <summary>
        /// Element name in the nsRDL namespace; Create uses it, so new elements of this type carry
        /// this name.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "CustomReportItem";

        public CustomReportItem(XElement ele)
            : base(ele)
        {
        }
        /// <summary>
        /// Wrapping goes through ReportFactory with the target type rather than through the
        /// constructor, so the factory decides which object stands for the element; the cast throws
        /// InvalidCastException if the factory yields a different type.
        /// </summary>
        public static implicit operator CustomReportItem(XElement x)
        {
            return (CustomReportItem)ReportFactory.Create(x, typeof(CustomReportItem));
        }
        /// <summary>
        /// Hands back the wrapped XEle itself rather than a copy, so edits through either view
        /// reach the same tree; a null wrapper throws NullReferenceException here.
        /// </summary>
        public static implicit operator XElement(CustomReportItem x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Hides the base Create with the same signature; because static methods are not virtual, a
        /// call through ReportItem reaches the hidden method, not this one.
        /// </summary>
        public new static XElement Create()
        {
            return new XElement(CustomReportItem.XmlName);
        }


        public string Type
        {
            get { return (string)GetProperty("Type", typeof(string)); }
            set { SetProperty("Type", value); }
        }
        public AltReportItem AltReportItem
        {
            get
            {
                return (AltReportItem)GetProperty("AltReportItem", typeof(AltReportItem));
            }
            set
            {
                SetProperty<AltReportItem>("AltReportItem", value);
            }
        }
        /// <summary>
        /// Lazy accessor: returns the existing AltReportItem child, or else builds an empty one,
        /// wraps it, stores it with SetProperty and returns it. Unlike the AltReportItem getter, it
        /// changes the document when the child is missing.
        /// </summary>
        public AltReportItem GetAltReportItem()
        {
            AltReportItem res = (AltReportItem)GetProperty("AltReportItem", typeof(AltReportItem));
            if (res != null)
            {
                return res;
            }
            // Always true at this point, because the non-null case has already returned.
            if (res == null)
            {
                // Create returns a bare XElement; this cast runs AltReportItem's implicit
                // operator, and so ReportFactory, rather than a reference cast.
                res = (AltReportItem)AltReportItem.Create();
                // The new element has no parent until this call, so without it the returned object
                // would never become part of this item.
                SetProperty<AltReportItem>("AltReportItem", res);
            }
            return res;
        }
        public CustomData CustomData
        {
            get
            {
                return (CustomData)GetProperty("CustomData", typeof(CustomData));
            }
            set
            {
                SetProperty<CustomData>("CustomData", value);
            }
        }
        /// <summary>
        /// Same get-or-create steps as GetAltReportItem, for the CustomData child; on an item
        /// without CustomData, it attaches one empty CustomData element and returns its wrapper.
        /// </summary>
        public CustomData GetCustomData()
        {
            CustomData res = (CustomData)GetProperty("CustomData", typeof(CustomData));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (CustomData)CustomData.Create();
                SetProperty<CustomData>("CustomData", res);
            }
            return res;
        }
    }

    /// <summary>
    /// Wraps the AltReportItem element and exposes its single ReportItem child.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class AltReportItem : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "AltReportItem";

        public AltReportItem(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator AltReportItem(XElement x)
        {
            return (AltReportItem)ReportFactory.Create(x, typeof(AltReportItem));
        }
        public static implicit operator XElement(AltReportItem x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(AltReportItem.XmlName);
        }

        /// <summary>
        /// Typed as the base ReportItem; which subclass is returned depends on GetProperty and
        /// ReportFactory.
        /// </summary>
        public ReportItem ReportItem
        {
            get
            {
                return (ReportItem)GetProperty("ReportItem", typeof(ReportItem));
            }
            set
            {
                SetProperty<ReportItem>("ReportItem", value);
            }
        }
        public ReportItem GetReportItem()
        {
            ReportItem res = (ReportItem)GetProperty("ReportItem", typeof(ReportItem));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                // The property here has the same name and type as the class, so ReportItem
                // resolves to the type, and this calls the static ReportItem.Create rather than
                // CustomReportItem's hiding version.
                res = (ReportItem)ReportItem.Create();
                SetProperty<ReportItem>("ReportItem", res);
            }
            return res;
        }
    }

    /// <summary>
    /// Wraps the CustomData element: a data set name, filters, column and row hierarchies, and data
    /// rows, each reached by its child name.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class CustomData : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "CustomData";

        public CustomData(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator CustomData(XElement x)
        {
            return (CustomData)ReportFactory.Create(x, typeof(CustomData));
        }
        public static implicit operator XElement(CustomData x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(CustomData.XmlName);
        }


        public string DataSetName
        {
            get { return (string)GetProperty("DataSetName", typeof(string)); }
            set { SetProperty("DataSetName", value); }
        }
        public Filters Filters
        {
            get
            {
                return (Filters)GetProperty("Filters", typeof(Filters));
            }
            set
            {
                SetProperty<Filters>("Filters", value);
            }
        }
        /// <summary>
        /// Get-or-create for Filters, which attaches an empty Filters element when none exists.
        /// </summary>
        public Filters GetFilters()
        {
            Filters res = (Filters)GetProperty("Filters", typeof(Filters));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (Filters)Filters.Create();
                SetProperty<Filters>("Filters", res);
            }
            return res;
        }
        public DataColumnHierarchy DataColumnHierarchy
        {
            get
            {
                return (DataColumnHierarchy)GetProperty("DataColumnHierarchy", typeof(DataColumnHierarchy));
            }
            set
            {
                SetProperty<DataColumnHierarchy>("DataColumnHierarchy", value);
            }
        }
        /// <summary>
        /// Get-or-create for the column hierarchy. The new element is named DataColumnHierarchy,
        /// not DataHierarchy, because this class's own hiding Create is called.
        /// </summary>
        public DataColumnHierarchy GetDataColumnHierarchy()
        {
            DataColumnHierarchy res = (DataColumnHierarchy)GetProperty("DataColumnHierarchy", typeof(DataColumnHierarchy));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (DataColumnHierarchy)DataColumnHierarchy.Create();
                SetProperty<DataColumnHierarchy>("DataColumnHierarchy", res);
            }
            return res;
        }
        public DataRowHierarchy DataRowHierarchy
        {
            get
            {
                return (DataRowHierarchy)GetProperty("DataRowHierarchy", typeof(DataRowHierarchy));
            }
            set
            {
                SetProperty<DataRowHierarchy>("DataRowHierarchy", value);
            }
        }
        /// <summary>
        /// Same steps as GetDataColumnHierarchy; DataRowHierarchy.Create gives the row element
        /// name.
        /// </summary>
        public DataRowHierarchy GetDataRowHierarchy()
        {
            DataRowHierarchy res = (DataRowHierarchy)GetProperty("DataRowHierarchy", typeof(DataRowHierarchy));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (DataRowHierarchy)DataRowHierarchy.Create();
                SetProperty<DataRowHierarchy>("DataRowHierarchy", res);
            }
            return res;
        }
        public DataRows DataRows
        {
            get
            {
                return (DataRows)GetProperty("DataRows", typeof(DataRows));
            }
            set
            {
                SetProperty<DataRows>("DataRows", value);
            }
        }
        /// <summary>
        /// Get-or-create for DataRows, following the same steps as the methods above.
        /// </summary>
        public DataRows GetDataRows()
        {
            DataRows res = (DataRows)GetProperty("DataRows", typeof(DataRows));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (DataRows)DataRows.Create();
                SetProperty<DataRows>("DataRows", res);
            }
            return res;
        }
    }

    /// <summary>
    /// Shared base for the column and row hierarchies, holding the DataMembers collection. The
    /// subclasses add only their own XmlName and Create, so only the element name tells them apart.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataHierarchy : ReportBase
    {
        /// <summary>
        /// Each subclass declares a static field of the same name that hides this one;
        /// DataHierarchy.XmlName itself stays the base name.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "DataHierarchy";

        public DataHierarchy(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator DataHierarchy(XElement x)
        {
            return (DataHierarchy)ReportFactory.Create(x, typeof(DataHierarchy));
        }
        public static implicit operator XElement(DataHierarchy x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(DataHierarchy.XmlName);
        }

        public DataMembers DataMembers
        {
            get
            {
                return (DataMembers)GetProperty("DataMembers", typeof(DataMembers));
            }
            set
            {
                SetProperty<DataMembers>("DataMembers", value);
            }
        }
        /// <summary>
        /// Creates and attaches an empty DataMembers collection element when none exists; the
        /// instance may be either subclass, and the child goes under that instance's element.
        /// </summary>
        public DataMembers GetDataMembers()
        {
            DataMembers res = (DataMembers)GetProperty("DataMembers", typeof(DataMembers));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (DataMembers)DataMembers.Create();
                SetProperty<DataMembers>("DataMembers", res);
            }
            return res;
        }
    }

    /// <summary>
    /// Inherits DataMembers and GetDataMembers from DataHierarchy; it adds only its element name,
    /// creation and conversions.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataColumnHierarchy : DataHierarchy
    {
        public static readonly XName XmlName = nsRDL + "DataColumnHierarchy";

        public DataColumnHierarchy(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator DataColumnHierarchy(XElement x)
        {
            return (DataColumnHierarchy)ReportFactory.Create(x, typeof(DataColumnHierarchy));
        }
        public static implicit operator XElement(DataColumnHierarchy x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Called from CustomData.GetDataColumnHierarchy, so a new child gets the column element
        /// name rather than the base one.
        /// </summary>
        public new static XElement Create()
        {
            return new XElement(DataColumnHierarchy.XmlName);
        }
    }

    /// <summary>
    /// Row counterpart of DataColumnHierarchy; it also inherits all members from DataHierarchy.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataRowHierarchy : DataHierarchy
    {
        public static readonly XName XmlName = nsRDL + "DataRowHierarchy";

        public DataRowHierarchy(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator DataRowHierarchy(XElement x)
        {
            return (DataRowHierarchy)ReportFactory.Create(x, typeof(DataRowHierarchy));
        }
        public static implicit operator XElement(DataRowHierarchy x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(DataRowHierarchy.XmlName);
        }
    }

    /// <summary>
    /// Typed collection of DataMember entries on top of ReportCollection; this class adds only the
    /// element name, creation and the two conversions.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataMembers : ReportCollection<DataMember>
    {
        public static readonly XName XmlName = nsRDL + "DataMembers";

        public DataMembers(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator DataMembers(XElement x)
        {
            return (DataMembers)ReportFactory.Create(x, typeof(DataMembers));
        }
        public static implicit operator XElement(DataMembers x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(DataMembers.XmlName);
        }
    }
}
