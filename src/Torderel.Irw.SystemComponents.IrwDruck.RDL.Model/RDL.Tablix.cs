using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using static Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportBase;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Die Klasse TablixCorner ist die Containerklasse, die die Zeilen des Ecken-Tablix-Elements enthält.
    /// zum Beispiel: public TablixCornerRows TablixCornerRows { get; set; }
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixCorner : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixCorner(XElement ele)
            : base(ele)
        {
        }

        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixCorner-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixCorner.</returns>
        public static implicit operator TablixCorner(XElement x)
        { return (TablixCorner)ReportFactory.Create(x, typeof(TablixCorner)); }

        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixCorner.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixCorner x)
        { return x.XEle; }

        public static XElement Create()
        {
            // Produces a detached, empty element under this class's own XmlName, which hides the
            // base name. The caller must attach it, for example through SetProperty.
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft TablixCornerRows ab oder legt sie fest.
        /// </summary>
        /// <value>TablixCornerRows.</value>
        public TablixCornerRows TablixCornerRows
        {
            get { return (TablixCornerRows)GetProperty("TablixCornerRows", typeof(TablixCornerRows)); }
            set { SetProperty("TablixCornerRows", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft TablixCornerRows-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>TablixCornerRows-Objekt.</returns>
        public TablixCornerRows GetTablixCornerRows()
        {
            // Unlike the TablixCornerRows property, this getter creates and attaches the child
            // when it is missing, so calling it changes the document.
            TablixCornerRows r = (TablixCornerRows)GetProperty("TablixCornerRows", typeof(TablixCornerRows));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (TablixCornerRows)TablixCornerRows.Create();
                // Attaching the new element makes later reads of the property return this same
                // element instead of creating another one.
                SetProperty("TablixCornerRows", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixCorner";
    } 

    /// <summary>
    /// Die Klasse TablixCornerRows ist die Klasse, die TablixCornerRow-Objekte in Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportCollection<TablixCornerRow> enthält.
    /// zum Beispiel: public Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportCollection<TablixCornerRow> TablixCornerRows { get; set; }
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixCornerRows : ReportCollection<TablixCornerRow>
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixCornerRows(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixCornerRows-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixCornerRows.</returns>
        public static implicit operator TablixCornerRows(XElement x)
        { return (TablixCornerRows)ReportFactory.Create(x, typeof(TablixCornerRows)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixCornerRows.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixCornerRows x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixCornerRows";
    }
    
    /// <summary>
    /// Die Klasse TablixCornerRow Eine TablixCornerRow-Klasse repräsentiert eine einzelne Zeile innerhalb des Tablix-Corner-Element.
    /// zum Beispiel: public TablixCornerCell TablixCornerCell { get; set; }
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixCornerRow : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixCornerRow(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixCornerRow-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixCornerRow.</returns>
        public static implicit operator TablixCornerRow(XElement x)
        { return (TablixCornerRow)ReportFactory.Create(x, typeof(TablixCornerRow)); }

        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixCornerRow.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixCornerRow x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft TablixCornerCell ab oder legt sie fest.
        /// </summary>
        /// <value>TablixCornerCell.</value>
        public TablixCornerCell TablixCornerCell
        {
            get { return (TablixCornerCell)GetProperty("TablixCornerCell", typeof(TablixCornerCell)); }
            set { SetProperty("TablixCornerCell", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft TablixCornerCell-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>TablixCornerCell-Objekt.</returns>
        public TablixCornerCell GetTablixCornerCell()
        {
            // This creates an empty TablixCornerCell on demand, so a read through this method
            // always returns a non-null value but may add XML.
            TablixCornerCell r = (TablixCornerCell)GetProperty("TablixCornerCell", typeof(TablixCornerCell));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (TablixCornerCell)TablixCornerCell.Create();
                SetProperty("TablixCornerCell", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixCornerRow";
    }
    
    /// <summary>
    /// Die Klasse TablixCornerCell ist die Klasse, die alle Inhalte der TablixCornerCell-Klasse erklärt
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixCornerCell : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixCornerCell(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixCornerCell-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixCornerCell.</returns>
        public static implicit operator TablixCornerCell(XElement x)
        { return (TablixCornerCell)ReportFactory.Create(x, typeof(TablixCornerCell)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixCornerCell.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixCornerCell x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft CellContents ab oder legt sie fest.
        /// </summary>
        /// <value>CellContents.</value>
        public CellContents CellContents
        {
            get { return (CellContents)GetProperty("CellContents", typeof(CellContents)); }
            set { SetProperty("CellContents", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft CellContents-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>CellContents-Objekt.</returns>
        public CellContents GetCellContents()
        {
            // Missing contents are created and attached here. Callers that only want to inspect
            // the cell should use the CellContents property, which can return null.
            CellContents r = (CellContents)GetProperty("CellContents", typeof(CellContents));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (CellContents)CellContents.Create();
                SetProperty("CellContents", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixCornerCell";
    }

    /// <summary>
    /// Die Klasse TablixHierarchy ist die Klasse, die die Struktur der Tablix-Zeilen bzw. -Spaltenmitgliedern definiert. 
    /// Der Wert des Hierarchieelements kann entsprechend sowohl für die TablixRowHierarchy an TablixHierarchy als auch für die TablixColumnHierarchy an TablixHierarchy übergeben werden
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixHierarchy : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixHierarchy(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixHierarchy-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixHierarchy.</returns>
        public static implicit operator TablixHierarchy(XElement x)
        { return (TablixHierarchy)ReportFactory.Create(x, typeof(TablixHierarchy)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixHierarchy.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixHierarchy x)
        { return x.XEle; }

        /// <summary>
        /// The element name is always TablixHierarchy. The row and column subclasses each declare
        /// their own Create to get their own element name.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft TablixMembers ab oder legt sie fest.
        /// </summary>
        /// <value>TablixMembers.</value>
        public TablixMembers TablixMembers
        {
            get { return (TablixMembers)GetProperty("TablixMembers", typeof(TablixMembers)); }
            set { SetProperty("TablixMembers", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft TablixMembers-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>TablixMembers-Objekt.</returns>
        public TablixMembers GetTablixMembers()
        {
            // The member list is created on demand. A hierarchy read through this method therefore
            // never reports null, only an empty collection.
            TablixMembers r = (TablixMembers)GetProperty("TablixMembers", typeof(TablixMembers));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (TablixMembers)TablixMembers.Create();
                SetProperty("TablixMembers", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixHierarchy";
    }
    
    /// <summary>
    /// Die Klasse TablixRowHierarchy ist die Klasse, die die Gruppenstruktur der Zeilen innerhalb der TablixHierarchyklasse verwaltet
    /// zum Beispiel: public TablixMembers TablixMembers { get; set; }
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixRowHierarchy : TablixHierarchy
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixRowHierarchy(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixRowHierarchy-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixRowHierarchy.</returns>
        public static implicit operator TablixRowHierarchy(XElement x)
        { return (TablixRowHierarchy)ReportFactory.Create(x, typeof(TablixRowHierarchy)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixRowHierarchy.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixRowHierarchy x)
        { return x.XEle; }

        /// <summary>
        /// This Create hides the base one so the element is named TablixRowHierarchy rather than
        /// TablixHierarchy.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixRowHierarchy";
    }
    
    /// <summary>
    /// Die Klasse TablixColumnHierarchy ist die Klasse, die die Gruppenstruktur der Spalten innerhalb der TablixHierarchyklasse verwaltet
    /// zum Beispiel: public TablixMembers TablixMembers { get; set; }
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixColumnHierarchy : TablixHierarchy
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixColumnHierarchy(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixColumnHierarchy-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixColumnHierarchy.</returns>
        public static implicit operator TablixColumnHierarchy(XElement x)
        { return (TablixColumnHierarchy)ReportFactory.Create(x, typeof(TablixColumnHierarchy)); }

        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixColumnHierarchy.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixColumnHierarchy x)
        { return x.XEle; }

        /// <summary>
        /// This Create hides the base one so the element is named TablixColumnHierarchy rather than
        /// TablixHierarchy.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixColumnHierarchy";
    }
    
    /// <summary>
    /// Die Klasse TablixMembers ist die Klasse, die die einzelnen Zeilen- bzw. Spaltenelemente innerhalb der hierarchischen Struktur des Tablix definiert. 
    /// Entsprechend der Definition in der Gruppe kann die Anzahl an Zeilen bzw. Spalten bestimmt werden.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixMembers : ReportCollection<TablixMember>
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixMembers(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixMembers-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixMembers.</returns>
        public static implicit operator TablixMembers(XElement x)
        { return (TablixMembers)ReportFactory.Create(x, typeof(TablixMembers)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixMembers.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixMembers x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixMembers";
    }
    
    /// <summary>
    /// Die Klasse TablixMember ist die Klasse, die die Definition für die einzelnen Elemente innerhalb der Tablix-Gruppe zuweist, wenn das Hierarchieelement die zugeordneten Zeilen- oder Spaltenelemente enthält. 
    /// Wird das Hierarchieelement in eine TablixRowHierarchy integriert, sind diese Zeilenelemente zugeordnet. Ist das Hierarchieelement in der TablixColumnHierarchy eingebettet, steuert dieses Tablix-Element die Spaltenstruktur.
    /// zum Beispiel: public Group Group { get; set; }
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixMember : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElement Vorgang.
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixMember(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixMember-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixMember.</returns>
        public static implicit operator TablixMember(XElement x)
        { return (TablixMember)ReportFactory.Create(x, typeof(TablixMember)); }

        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixMember.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixMember x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft Group ab oder legt sie fest.
        /// </summary>
        /// <value>Group.</value>
        public Group Group
        {
            get { return (Group)GetProperty("Group", typeof(Group)); }
            set { SetProperty("Group", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft Group-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>Group-Objekt.</returns>
        public Group GetGroup()
        {
            // The Group is created and attached when it is absent, which turns a member without
            // grouping into one with an empty Group element.
            Group r = (Group)GetProperty("Group", typeof(Group));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (Group)Group.Create();
                SetProperty("Group", r);
            }
            return r;
        }
        
        /// <summary>
        /// Ruft SortExpressions ab oder legt sie fest.
        /// </summary>
        /// <value>SortExpressions.</value>
        public SortExpressions SortExpressions
        {
            get { return (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions)); }
            set { SetProperty("SortExpressions", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft SortExpressions-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>SortExpressions-Objekt.</returns>
        public SortExpressions GetSortExpressions()
        {
            // This creates an empty SortExpressions element when none exists, so even a pure read
            // leaves that element in the document.
            SortExpressions r = (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (SortExpressions)SortExpressions.Create();
                SetProperty("SortExpressions", r);
            }
            return r;
        }
        
        /// <summary>
        /// Ruft TablixHeader ab oder legt sie fest.
        /// </summary>
        /// <value>TablixHeader.</value>
        public TablixHeader TablixHeader
        {
            get { return (TablixHeader)GetProperty("TablixHeader", typeof(TablixHeader)); }
            set { SetProperty("TablixHeader", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft TablixHeader-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>TablixHeader-Objekt.</returns>
        public TablixHeader GetTablixHeader()
        {
            // A missing header is created here. Its Size and CellContents remain unset until they
            // are assigned.
            TablixHeader r = (TablixHeader)GetProperty("TablixHeader", typeof(TablixHeader));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (TablixHeader)TablixHeader.Create();
                SetProperty("TablixHeader", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft TablixMembers ab oder legt sie fest.
        /// </summary>
        /// <value>TablixMembers.</value>
        public TablixMembers TablixMembers
        {
            get { return (TablixMembers)GetProperty("TablixMembers", typeof(TablixMembers)); }
            set { SetProperty("TablixMembers", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft TablixMembers-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>TablixMembers-Objekt.</returns>
        public TablixMembers GetTablixMembers()
        {
            // Child members are created on demand. This adds a nested TablixMembers under the
            // member when it had none.
            TablixMembers r = (TablixMembers)GetProperty("TablixMembers", typeof(TablixMembers));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (TablixMembers)TablixMembers.Create();
                SetProperty("TablixMembers", r);
            }
            return r;
        }
        
        /// <summary>
        /// Ruft CustomProperties ab oder legt sie fest.
        /// </summary>
        /// <value>CustomProperties.</value>
        public CustomProperties CustomProperties
        {
            get { return (CustomProperties)GetProperty("CustomProperties", typeof(CustomProperties)); }
            set { SetProperty("CustomProperties", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft CustomProperties-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>CustomProperties-Objekt.</returns>
        public CustomProperties GetCustomProperties()
        {
            // An empty CustomProperties element is attached when missing.
            CustomProperties r = (CustomProperties)GetProperty("CustomProperties", typeof(CustomProperties));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (CustomProperties)CustomProperties.Create();
                SetProperty("CustomProperties", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft den FixedData ab und legt ihn fest
        /// </summary>
        /// <value>true, false.</value>
        public bool FixedData
        {
            get { return (bool)GetProperty("FixedData", typeof(bool)); }
            set { SetProperty("FixedData", value); }
        }

        /// <summary>
        /// Ruft Visibility ab oder legt sie fest.
        /// </summary>
        /// <value>Visibility.</value>
        public Visibility Visibility
        {
            get { return (Visibility)GetProperty("Visibility", typeof(Visibility)); }
            set { SetProperty("Visibility", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft Visibility-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>Visibility-Objekt.</returns>
        public Visibility GetVisibility()
        {
            // A missing Visibility element is created and attached, so the member gains it even if
            // the caller only reads.
            Visibility r = (Visibility)GetProperty("Visibility", typeof(Visibility));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (Visibility)Visibility.Create();
                SetProperty("Visibility", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft die Eigenschaft HideIfNoRows ab und legt dieser fest.
        /// </summary>
        /// <value>true, false.</value>
        public bool HideIfNoRows
        {
            get { return (bool)GetProperty("HideIfNoRows", typeof(bool)); }
            set { SetProperty("HideIfNoRows", value); }
        }

        /// <summary>
        /// Ruft die Eigenschaft KeepWithGroup ab oder legt diese fest.
        /// </summary>
        /// <value>KeepWithGroup.</value>
        public KeepWithGroupEnum KeepWithGroup
        {
            get { return (KeepWithGroupEnum)GetProperty("KeepWithGroup", typeof(KeepWithGroupEnum)); }
            set { SetProperty("KeepWithGroup", value); }
        }

        /// <summary>
        /// Ruft RepeatOnNewPage ab oder legt sie fest.
        /// </summary>
        /// <value>true, false.</value>
        public bool RepeatOnNewPage
        {
            get { return (bool)GetProperty("RepeatOnNewPage", typeof(bool)); }
            set { SetProperty("RepeatOnNewPage", value); }
        }

        /// <summary>
        /// Ruft den DataElementName ab oder legt diesen fest.
        /// </summary>
        /// <value>Der DataElementName.</value>
        public string DataElementName
        {
            get { return (string)GetProperty("DataElementName", typeof(string)); }
            set { SetProperty("DataElementName", value); }
        }

        /// <summary>
        /// Ruft DataElementOutput ab oder legt sie fest.
        /// </summary>
        /// <value>DataElementOutput.</value>
        public DataElementOutputEnum DataElementOutput
        {
            // This uses the TablixMember enum, whose members differ from
            // TablixCell.DataElementOutputEnum.
            get { return (DataElementOutputEnum)GetProperty("DataElementOutput", typeof(DataElementOutputEnum)); }
            set { SetProperty("DataElementOutput", value); }
        }

        /// <summary>
        /// Ruft den KeepTogether ab und legt ihn fest.
        /// </summary>
        /// <value>KeepTogether.</value>
        public bool KeepTogether
        {
            get { return (bool)GetProperty("KeepTogether", typeof(bool)); }
            set { SetProperty("KeepTogether", value); }
        }

        
        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixMember";
        /// <summary>
        /// Beschreibt, wie die Ausgabe des Datenelements gesteuert wird.
        /// Verwenden von: "DataElementOutput", TablixMember.DataElementOutputEnum.NoOutput
        /// </summary>
        public enum DataElementOutputEnum
        {
            /// <summary>
            /// (Standard) Resultiert in Ausgabe entsprechend der Standard-XML-Datenerweiterung,
            /// d. h. unterdrückt für Gruppen, genau wie jedes andere Gruppierungselement
            /// </summary>
            Auto,

            /// <summary>
            /// Ausgabe des DataElement
            /// </summary>
            Output,

            /// <summary>
            /// Unterdrückung des DataElement
            /// </summary>
            NoOutput,
        }

        /// <summary>
        /// Bei der Option KeepWithGroup können Sie angeben, ob ein Feld vor oder nach der Gruppe ausgedruckt wird
        /// </summary>
        public enum KeepWithGroupEnum
        {
            /// <summary>
            /// Kein Ausdruck im Vorfeld oder nachträglich
            /// </summary>
            None,

            /// <summary>
            /// Drucken Sie das InFrontOf-Feld.
            /// </summary>
            Before,

            /// <summary>
            /// Das angrenzende Feld wird nachträglich ausgedruckt.
            /// </summary>
            After,
}
    }

    /// <summary>
    /// Die Klasse TablixHeader ist die Klasse, die den Header und seinen Inhalt im Tablix-Element beschreibt
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixHeader : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixHeader(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixHeader-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixHeader.</returns>
        public static implicit operator TablixHeader(XElement x)
        { return (TablixHeader)ReportFactory.Create(x, typeof(TablixHeader)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixHeader.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixHeader x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft die Größe ab und legt diese fest
        /// </summary>
        /// <value>Die Größe.</value>
        public RDLSize Size { get { return GetPropertyRDLSize("Size", typeof(RDLSize)); } set { SetProperty("Size", value); } }
        
        /// <summary>
        /// Ruft CellContents ab oder legt sie fest.
        /// </summary>
        /// <value>CellContents.</value>
        public CellContents CellContents
        {
            get { return (CellContents)GetProperty("CellContents", typeof(CellContents)); }
            set { SetProperty("CellContents", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft CellContents-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>CellContents-Objekt.</returns>
        public CellContents GetCellContents()
        {
            // Header contents are created on demand, so a header read this way always has a
            // CellContents element afterwards.
            CellContents r = (CellContents)GetProperty("CellContents", typeof(CellContents));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (CellContents)CellContents.Create();
                SetProperty("CellContents", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixHeader";
    }
    
    /// <summary>
    /// Die Klasse CellContents beschreibt den Inhalt einer Zelle einer Tablix bzw. -Matrix
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CellContents : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public CellContents(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein CellContents-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>CellContents.</returns>
        public static implicit operator CellContents(XElement x)
        { return (CellContents)ReportFactory.Create(x, typeof(CellContents)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">CellContents.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(CellContents x)
        { return x.XEle; }

        /// <summary>
        /// The new element has no report item, so ReportItem returns null until one is set.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }
        
        /// <summary>
        /// Ruft ColSpan ab und legt ihn fest.
        /// </summary>
        /// <value>ColSpan.</value>
        public int ColSpan
        {
            get { return (int)GetProperty("ColSpan", typeof(int)); }
            set { SetProperty("ColSpan", value); }
        }

        /// <summary>
        /// Ruft den rowspan ab und legt diesen fest.
        /// </summary>
        /// <value>RowSpan.</value>
        public int RowSpan
        {
            get { return (int)GetProperty("RowSpan", typeof(int)); }
            set { SetProperty("RowSpan", value); }
        }

        /// <summary>
        /// Ruft ReportItem ab oder legt sie fest.
        /// </summary>
        /// <value>ReportItem.</value>
        public ReportItem ReportItem
        {
            get
            {
                // The first descendant in document order is taken as the report item, which is
                // normally the first child element. When that first element is a ColSpan, the cell
                // is treated as holding no report item and null is returned.
                XElement e = XEle.Descendants().FirstOrDefault();
                if (e == null || e.Name.LocalName == "ColSpan")
                    return null;
                return (ReportItem)e;
            }
            set
            {
                // The setter replaces the first descendant that is not a ColSpan, or appends when
                // there is none, so a cell keeps at most one item in that slot. The value must not be
                // null, because its XEle is read.
                XElement e = XEle.Descendants().FirstOrDefault(x => x.Name.LocalName != "ColSpan");
                if (e == null)
                {
                    // An empty CellContents gets the item as its only child.
                    XEle.Add(value.XEle);
                }
                else
                    e.ReplaceWith(value.XEle);
            }
        }
        /// <summary>
        /// Wir verwenden dies, um AbsoluteTablixCellContentsRect
        /// zwischenzuspeichern, das Berechnung dauert lange!
        /// </summary>
        internal RectangleF CacheRect
        {
            // Until the Tablix fills the cache, this returns an empty rectangle rather than null,
            // so internal readers never need a null check.
            get { return m_CacheRect ?? new RectangleF(); }
            set { m_CacheRect = value; }
        }
        /// <summary>
        /// Null means "not yet computed". This is distinct from a computed empty rectangle, and
        /// GetAbsoluteRect relies on that difference.
        /// </summary>
        private System.Nullable<RectangleF> m_CacheRect = null;

        /// <summary>
        /// Resets the cache so the next GetAbsoluteRect asks the Tablix to recompute. Call this
        /// whenever the layout the rectangle was derived from changes.
        /// </summary>
        internal void ClearCacheRect()
        {
            m_CacheRect = null;
        }
        
        /// <summary>
        /// Ruft den absoluten Rechteck ab.
        /// </summary>
        /// <returns>Das RectangleF.</returns>
        public RectangleF GetAbsoluteRect()
        {
            // A CellContents that is not inside a Tablix, for example a detached element, yields
            // an empty rectangle instead of throwing.
            Tablix t = GetTablix();
            if (t == null)
                return new RectangleF();
            // One CalcCellContentsRects call is expected to fill the cache of this cell along with
            // the others. If it leaves this cell's cache unset, the .Value on the next line throws
            // InvalidOperationException.
            if (!m_CacheRect.HasValue) t.CalcCellContentsRects();
            // The cached rectangle is relative to the Tablix. It is copied here, so the Offset
            // below does not alter the cache.
            RectangleF r = m_CacheRect.Value;
            // Moves the rectangle into absolute coordinates. For example, a cached (10, 5) inside
            // a Tablix at (100, 200) becomes (110, 205), keeping its size.
            r.Offset(t.GetAbsoluteRect().Location);
            return r;
        }

        /// <summary>
        /// Ruft das Tablix ab.
        /// </summary>
        /// <returns>Das Tablix.</returns>
        public Tablix GetTablix()
        {
            // Ancestors run from the parent upward, so the nearest enclosing Tablix wins for
            // nested tables. The result is null when no ancestor is a Tablix.
            return XEle.Ancestors().ToReports().OfType<Tablix>().FirstOrDefault();
        }
        
        /// <summary>
        /// Ruft den XmlName ab.
        /// </summary>
        /// <value>Der XmlName.</value>
        new public static readonly XName XmlName = ReportBase.nsRDL + "CellContents";
    }

    /// <summary>
    /// Die Klasse TablixBody ist die Klasse, die das Tablix-Tabellen-/Matrixelement darstellt
    /// zum Beispiel: public TablixColumns TablixColumns { get; set; }
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixBody : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixBody(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixBody-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixBody.</returns>
        public static implicit operator TablixBody(XElement x)
        { return (TablixBody)ReportFactory.Create(x, typeof(TablixBody)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixBody.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixBody x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft TablixColumns ab oder legt sie fest.
        /// </summary>
        /// <value>TablixColumns.</value>
        public TablixColumns TablixColumns
        {
            get { return (TablixColumns)GetProperty("TablixColumns", typeof(TablixColumns)); }
            set { SetProperty("TablixColumns", value); }
        }
        
        ///<summary>
        /// Ruft die Eigenschaft TablixColumns-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>TablixColumns-Objekt.</returns>
        public TablixColumns GetTablixColumns()
        {
            // Column definitions are created on demand as an empty collection when the body has
            // none.
            TablixColumns r = (TablixColumns)GetProperty("TablixColumns", typeof(TablixColumns));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (TablixColumns)TablixColumns.Create();
                SetProperty("TablixColumns", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft die TablixRows ab und legt diese fest.
        /// </summary>
        /// <value>TablixRows.</value>
        public TablixRows TablixRows
        {
            get { return (TablixRows)GetProperty("TablixRows", typeof(TablixRows)); }
            set { SetProperty("TablixRows", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft TablixRows-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>TablixRows-Objekt.</returns>
        public TablixRows GetTablixRows()
        {
            // Row definitions are created on demand as an empty collection when the body has none.
            TablixRows r = (TablixRows)GetProperty("TablixRows", typeof(TablixRows));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (TablixRows)TablixRows.Create();
                SetProperty("TablixRows", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixBody";
    }

    /// <summary>
    /// Die Klasse TablixColumns ist die Klasse, die die TablixColumn bzw. -Columns in Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportCollection<TablixColumn> enthalten kann
    /// zum Beispiel: public Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportCollection<TablixColumn> TablixColumns { get; set; }
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixColumns : ReportCollection<TablixColumn>
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixColumns(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixColumns-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixColumns.</returns>
        public static implicit operator TablixColumns(XElement x)
        { return (TablixColumns)ReportFactory.Create(x, typeof(TablixColumns)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixColumns.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixColumns x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixColumns";
    }

    /// <summary>
    /// Die Klasse TablixColumn ist die Klasse, die das Format einer Spalte einer Tablix bzw. -Matrix beschreibt
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixColumn : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixColumn(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixColumn-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixColumn.</returns>
        public static implicit operator TablixColumn(XElement x)
        { return (TablixColumn)ReportFactory.Create(x, typeof(TablixColumn)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixColumn.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixColumn x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft die Breite der Spalte ab und legt diese Breite fest.
        /// </summary>
        /// <value>Breite.</value>
        public RDLSize Width { get { return GetPropertyRDLSize("Width", typeof(RDLSize)); } set { SetProperty("Width", value); } }
        
        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        new public static readonly XName XmlName = ReportBase.nsRDL + "TablixColumn";
    }
    
    /// <summary>
    /// Die Klasse TablixRows ist die Klasse, die um TablixRow bzw. Zeilen im Tablix erweitert werden kann
    /// zum Beispiel: public Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportCollection<TablixRow> TablixRows { get; set; }
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixRows : ReportCollection<TablixRow>
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixRows(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixRows-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixRows.</returns>
        public static implicit operator TablixRows(XElement x)
        { return (TablixRows)ReportFactory.Create(x, typeof(TablixRows)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixRows.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixRows x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixRows";
    }

    /// <summary>
    /// Die Klasse TablixRow ist die Klasse, die das Format einer Zeile innerhalb einer Tablix definiert
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixRow : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixRow(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixRow-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixRow.</returns>
        public static implicit operator TablixRow(XElement x)
        { return (TablixRow)ReportFactory.Create(x, typeof(TablixRow)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixRow.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixRow x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft die Höhe der Zeile ab und legt diese fest.
        /// </summary>
        /// <value>Die Höhe.</value>
        public RDLSize Height { get { return GetPropertyRDLSize("Height", typeof(RDLSize)); } set { SetProperty("Height", value); } }
        
        /// <summary>
        /// Ruft TablixCells ab oder legt sie fest.
        /// </summary>
        /// <value>TablixCells.</value>
        public TablixCells TablixCells
        {
            get { return (TablixCells)GetProperty("TablixCells", typeof(TablixCells)); }
            set { SetProperty("TablixCells", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft TablixCells-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>TablixCells-Objekt.</returns>
        public TablixCells GetTablixCells()
        {
            // The cell list of a row is created on demand when missing.
            TablixCells r = (TablixCells)GetProperty("TablixCells", typeof(TablixCells));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (TablixCells)TablixCells.Create();
                SetProperty("TablixCells", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixRow";
    }
    
    /// <summary>
    /// Die Klasse TablixCells ist die Klasse, die die TablixCell-Objekte enthält
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixCells : ReportCollection<TablixCell>
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixCells(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixCells-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixCells.</returns>
        public static implicit operator TablixCells(XElement x)
        { return (TablixCells)ReportFactory.Create(x, typeof(TablixCells)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixCells.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixCells x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixCells";
    }

    /// <summary>
    /// Die Klasse TablixCell ist die Klasse, die das Zellenelement des Tablix-Containers beschreibt
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TablixCell : ReportBase
    {
        ///<summary>
        /// Der Konstruktor übernimmt den entsprechenden XElemnt Vorgang
        ///</summary>
        ///<param name="ele">XElement.</param>
        public TablixCell(XElement ele)
            : base(ele)
        {
        }
        ///<summary>
        /// Der implizite Operator wandelt ein XElement in ein TablixCell-Objekt um.
        ///</summary>
        ///<param name="x">XElement.</param>
        ///<returns>TablixCell.</returns>
        public static implicit operator TablixCell(XElement x)
        { return (TablixCell)ReportFactory.Create(x, typeof(TablixCell)); }
        ///<summary>
        /// Der implizite Operator liefert das zugrunde liegende XEle.
        ///</summary>
        ///<param name="x">TablixCell.</param>
        ///<returns>XElement.</returns>
        public static implicit operator XElement(TablixCell x)
        { return x.XEle; }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }
        
        /// <summary>
        /// Ruft CellContents ab oder legt sie fest.
        /// </summary>
        /// <value>CellContents.</value>
        public CellContents CellContents
        {
            get { return (CellContents)GetProperty("CellContents", typeof(CellContents)); }
            set { SetProperty("CellContents", value); }
        }

        ///<summary>
        /// Ruft die Eigenschaft CellContents-Objekt ohne eine nullReference Ausnahme zurück.
        /// Diese Methode erstellt ein neues Objekt, falls die Eigenschaft nicht existiert.
        ///</summary>
        ///<returns>CellContents-Objekt.</returns>
        public CellContents GetCellContents()
        {
            // The contents of a body cell are created on demand, which leaves an empty
            // CellContents element in the cell.
            CellContents r = (CellContents)GetProperty("CellContents", typeof(CellContents));
            if (r != null)
                return r;
            if (r == null)
            {
                // Property wird erzeugt
                r = (CellContents)CellContents.Create();
                SetProperty("CellContents", r);
            }
            return r;
        }

        /// <summary>
        /// Ruft den DataElementName ab oder legt ihn fest.
        /// </summary>
        /// <value>Der DataElementName.</value>
        public string DataElementName
        {
            get { return (string)GetProperty("DataElementName", typeof(string)); }
            set { SetProperty("DataElementName", value); }
        }

        /// <summary>
        /// Ruft die Eigenschaft DataElementOutput ab und legt sie fest.
        /// </summary>
        /// <value>DataElementOutput.</value>
        public DataElementOutputEnum DataElementOutput
        {
            // This uses the TablixCell enum, whose values differ from the TablixMember enum of the
            // same name. The two must not be mixed when the value is set.
            get { return (DataElementOutputEnum)GetProperty("DataElementOutput", typeof(DataElementOutputEnum)); }
            set { SetProperty("DataElementOutput", value); }
        }

        
        /// <summary>
        /// Ruft den XmlName ab
        /// </summary>
        /// <value>XmlName.</value>
        public new static readonly XName XmlName = ReportBase.nsRDL + "TablixCell";
        /// <summary>
        /// Beschreibt, wie die DataElementOutput des Datenelements gesteuert wird.
        /// Verwenden von: "DataElementOutput", TablixCell.DataElementOutputEnum.NoOutput
        /// </summary>
        public enum DataElementOutputEnum
        {
            /// <summary>
            /// (Standard) Elementierung der Daten in der Zelle ohne Elementierung des Zellenelements
            /// </summary>
            ContentsOnly,

            /// <summary>
            /// Elementierung der Daten in der Zelle und Elementierung des Zellenelements
            /// </summary>
            Output,

            /// <summary>
            /// Unterdrückung sowohl der Datenelementierung als auch der Zellenelementierung
            /// </summary>
            NoOutput,
        }
    }
}
