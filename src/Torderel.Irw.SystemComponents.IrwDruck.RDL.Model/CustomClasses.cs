/*
 * Wraps RDL report XML in typed model objects. Each class holds an XElement and reads or writes
 * its child elements and values through the base class's GetProperty and SetProperty. Converting
 * an XElement to a wrapper goes through ReportFactory.Create, and converting back returns the same
 * node. Get-prefixed methods return an existing child, or create, attach and return an empty one.
 * ReportItem computes a cached layout rectangle relative to its parent and an absolute one by
 * adding its ancestors' offsets. It also reads a comma-separated NotAllowedFunctions custom
 * property into flags, which Rectangle combines with its child items.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;

using System.Xml.Linq;
using System.Xml.XPath;


namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    using Torderel.Irw.SystemComponents.IrwDruck.Kernel;

    /// <summary>
    /// Base for positioned report items. Geometry comes from Top, Left, Width and Height in ToMM
    /// units, combined with the parent's rectangle when a size is missing.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ReportItem : ReportElement
    {
        /// <summary>
        /// Element name in the RDL namespace. Create uses it to build an empty element of this
        /// type.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "ReportItem";

        /// <summary>
        /// Element names that count as report items. Subclasses listed here expose their own
        /// XmlName for the same purpose.
        /// </summary>
        public static XName[] ItemsXNames = new XName[] 
        { 
            Textbox.XmlName,
            Rectangle.XmlName,
            Rectangle.XmlName,
            Line.XmlName,
            Tablix.XmlName,
            Image.XmlName,
            Subreport.XmlName,
            Map.XmlName,
            CustomReportItem.XmlName,
            DataRegion.XmlName
        };
        
        /// <summary>
        /// Cache for GetRect. RectangleF.IsEmpty is true when Width or Height is zero or less, so a
        /// rectangle with no area is recomputed on every call. DoPropertyChangedEvent resets the
        /// cache after any property change.
        /// </summary>
        private RectangleF m_Rect = new RectangleF();
       
        
        /// <summary>
        /// Values for DataElementOutput. The getter casts whatever GetProperty returns for that
        /// name to this enum.
        /// </summary>
        public enum DataElementOutputEnum { Auto, Output, NoOutput, ContentsOnly };

        
        //
        // Constructor
        //
        public ReportItem(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Builds the wrapper through ReportFactory.Create with the requested type instead of
        /// calling the constructor directly. The Get-methods' assignments from Create() also pass
        /// through this operator.
        /// </summary>
        public static implicit operator ReportItem(XElement x)
        {
            return (ReportItem)
                ReportFactory.Create(x, typeof(ReportItem));
        }

        /// <summary>
        /// Returns the wrapped node itself, so edits through either side are seen by both. A null
        /// wrapper throws NullReferenceException here.
        /// </summary>
        public static implicit operator XElement(ReportItem x)
        {
            return x.XEle;
        }
        
        
        /// <summary>
        /// Returns a new, detached element with only the RDL name. It is attached once it is passed
        /// to SetProperty on a parent.
        /// </summary>
        public static XElement Create() { return new XElement(XmlName); }

        /// <summary>
        /// May return null when no ActionInfo child exists. Use GetActionInfo when one must be
        /// present.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get { return (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo)); }
            set { SetProperty("ActionInfo", value); }
        }

        /// <summary>
        /// Returns the existing ActionInfo, or creates an empty one and stores it on this item. A
        /// second call therefore returns the stored element instead of creating another.
        /// Visibility, CustomProperties and the other Get-methods below follow the same pattern.
        /// </summary>
        public ActionInfo GetActionInfo()
        {
            ActionInfo item = (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo));
            if (item != null)
                return item;

            //return Empty-Item
            if (item == null)
            {
                // Create returns an XElement, and the implicit operator turns it into an
                // ActionInfo via ReportFactory before it is stored.
                item = ActionInfo.Create();
                SetProperty("ActionInfo", item);
            }
            return item;
        }

        /// <summary>
        /// The four size properties below feed GetRect. An invalid or absent size makes GetRect
        /// fall back to zero for the position or to the parent's remaining space for the extent.
        /// </summary>
        public RDLSize Top
        {
            get { return GetPropertyRDLSize("Top", typeof(RDLSize)); }
            set { SetProperty("Top", value); }
        }

        public RDLSize Left
        {
            get { return GetPropertyRDLSize("Left", typeof(RDLSize)); }
            set { SetProperty("Left", value); }
        }

        public RDLSize Height
        {
            get { return GetPropertyRDLSize("Height", typeof(RDLSize)); }
            set { SetProperty("Height", value); }
        }

        public RDLSize Width
        {
            get { return GetPropertyRDLSize("Width", typeof(RDLSize)); }
            set { SetProperty("Width", value); }
        }
        
        /// <summary>
        /// Cast directly to int, so the result depends on GetProperty returning a boxed int for
        /// this name.
        /// </summary>
        public int ZIndex
        {
            get { return (int)GetProperty("ZIndex", typeof(int)); }
            set { SetProperty("ZIndex", value); }
        }          
        
        public Visibility Visibility
        {
            get { return (Visibility)GetProperty("Visibility", typeof(Visibility)); }
            set { SetProperty("Visibility", value); }
        }

        /// <summary>
        /// Ensures a Visibility child exists before returning it, so callers can set Hidden or
        /// ToggleItem without checking for null.
        /// </summary>
        public Visibility GetVisibility()
        {
            Visibility item = (Visibility)GetProperty("Visibility", typeof(Visibility));
            if (item != null)
                return item;

            //return Empty-Item
            if (item == null)
            {
                item = Visibility.Create();
                SetProperty("Visibility", item);
            }
            return item;
        }

        public string ToolTip
        {
            get { return (string)GetProperty("ToolTip", typeof(string)); }
            set { SetProperty("ToolTip", value); }
        }
        
        public string DocumentMapLabel
        {
            get { return (string)GetProperty("DocumentMapLabel", typeof(string)); }
            set { SetProperty("DocumentMapLabel", value); }
        }

        public string Bookmark
        {
            get { return (string)GetProperty("Bookmark", typeof(string)); }
            set { SetProperty("Bookmark", value); }
        }

        public string RepeatWith
        {
            get { return (string)GetProperty("RepeatWith", typeof(string)); }
            set { SetProperty("RepeatWith", value); }
        }

        /// <summary>
        /// Read by SetListNotAllowedFunctions when the allowed-function flags are built.
        /// </summary>
        public CustomProperties CustomProperties
        {
            get { return (CustomProperties)GetProperty("CustomProperties", typeof(CustomProperties)); }
            set { SetProperty("CustomProperties", value); }
        }

        /// <summary>
        /// Same lazy creation as GetActionInfo, for the custom properties collection.
        /// </summary>
        public CustomProperties GetCustomProperties()
        {
            CustomProperties item = (CustomProperties)GetProperty("CustomProperties", typeof(CustomProperties));
            if (item != null)
                return item;

            //return Empty-Item
            if (item == null)
            {
                item = CustomProperties.Create();
                SetProperty("CustomProperties", item);
            }
            return item;
        }

        public string DataElementName
        {
            get { return (string)GetProperty("DataElementName", typeof(string)); }
            set { SetProperty("DataElementName", value); }
        }

        /// <summary>
        /// Cast from GetProperty's result to the nested enum above.
        /// </summary>
        public DataElementOutputEnum DataElementOutput
        {
            get { return (DataElementOutputEnum)GetProperty("DataElementOutput", typeof(DataElementOutputEnum)); }
            set { SetProperty("DataElementOutput", value); }
        }

        /// <summary>
        /// Computes the item's rectangle relative to its parent and caches it in m_Rect. Inside a
        /// cell, the item takes the cell's full absolute size at the origin. Otherwise each valid
        /// size is used, and a missing Width or Height is the parent's extent minus this item's
        /// Left or Top. Example: Left 10, no Width, parent width 100 gives Width 90.
        /// </summary>
        public override RectangleF GetRect()
        {
            //eintmalige Berechnung
            if (!m_Rect.IsEmpty)
                return m_Rect;

            // Stays at zero size when there is no parent element, so a missing Width becomes -Left
            // and the result counts as empty.
            RectangleF rcParent = new RectangleF();

            //ParentElement
            ReportElement parentReportElement = GetParentElement();

            //if CellContent
            CellContents parentCellContents = Parent as CellContents;
            // Cell contents are checked through Parent. Only the non-cell branch uses
            // GetParentElement.
            if (parentCellContents != null)
            {
                // Position is (0,0) because the cell's own absolute rectangle already carries the
                // location. See GetAbsoluteRect.
                m_Rect = new RectangleF(
                           new PointF()
                          ,new SizeF(parentCellContents.GetAbsoluteRect().Size));
            }            
            else
            {
                //Parent
                if (parentReportElement != null)
                    rcParent = parentReportElement.GetRect();

                //Left
                if (RDLSize.IsValid(Left))
                    m_Rect.X = Left.ToMM();

                //Top
                if (RDLSize.IsValid(Top))
                    m_Rect.Y = Top.ToMM();

                //Width
                if (RDLSize.IsValid(Width))
                    m_Rect.Width = Width.ToMM();
                else
                    m_Rect.Width = rcParent.Width - m_Rect.Left;

                //Height
                if (RDLSize.IsValid(Height))
                    m_Rect.Height = Height.ToMM();
                else
                    m_Rect.Height = rcParent.Height - m_Rect.Top;
            }
            // Returned values are also kept in m_Rect. Only a non-empty result is reused by the
            // next call.
            return m_Rect;            
        }

        /// <summary>
        /// Takes the relative rectangle from GetRect and applies the padding returned by the Style.
        /// Without a Style, the rectangle is returned unchanged.
        /// </summary>
        public RectangleF GetRectWithPadding()
        {
            RectangleF rc = GetRect();
            if (this.Style != null)
            {
                PaddingF p = this.Style.GetPadding();
                rc = rc.Padding(p);
            }

            return rc;
        }

        /// <summary>
        /// Turns the relative rectangle into report coordinates. It finds the nearest ancestor that
        /// maps to a ReportElement or CellContents, then either takes the cell's rectangle or adds
        /// the parent's absolute location. Each parent repeats this, so the offsets add up along
        /// the ancestor chain.
        /// </summary>
        public override RectangleF GetAbsoluteRect()
        {
            // The relative rectangle is computed before the ancestor lookup. Only the non-cell
            // path uses it.
            RectangleF rc = GetRect();

            //ParentReportElement we have to use ReportElements only
            ReportBase parentElement = this.XEle
                                           .Ancestors()
                                           .ToReports().FirstOrDefault(
                                                ee => ee is ReportElement
                                                   || ee is CellContents);
            
            // Only one of these casts can succeed, because the lookup matched one of the two
            // types.
            CellContents parentCellContents = parentElement as CellContents;
            ReportElement parentReportElement = parentElement as ReportElement;
            // Inside a cell, the cell's absolute rectangle is returned as is, position and size.
            // Example: a cell at (40,12) of size 30x5 gives exactly that for its item.
            if (parentCellContents != null)
            {
                RectangleF rcAbsolute = parentCellContents.GetAbsoluteRect();
                return rcAbsolute;
            }

            // Example: parent at absolute (20,30) and this item relative at (5,5) gives (25,35).
            // Without a matching ancestor, the relative rectangle is returned.
            if (parentReportElement != null)
                rc.Offset(parentReportElement.GetAbsoluteRect().Location);

            return rc;
        }


        /// <summary>
        /// Flag cache for IsFunctionAllowed, built by SetListNotAllowedFunctions on the first call
        /// that finds it null. If custom properties exist but none is named NotAllowedFunctions, it
        /// stays null. Then the lifted &amp; yields null, the &gt; 0 test is false, the function is
        /// allowed, and the lookup runs again on the next call.
        /// </summary>
        private CustomPropertieNotAllowedFunctions? mCustomPropertieNotAllowedFunctionsCache = null;

        //Überschreibung wenn eine Funktion auf diesem Steuerelement nicht verfügbar sein soll
        public override bool IsFunctionAllowed(CustomPropertieNotAllowedFunctions function)
        {
            //Cache
            if (!mCustomPropertieNotAllowedFunctionsCache.HasValue && !mCustomPropertieNotAllowedFunctionsCache.HasValue)
                SetListNotAllowedFunctions();
            //noch immer alles leer => default

            //CustopmProperties können benutzt werden bestehende Funktioenn zu unterdrücken
            if ((mCustomPropertieNotAllowedFunctionsCache & function) > 0)
                return false;

            // Reached when no stored flag overlaps the requested function, including when the flag
            // set is Nix or null.
            return true;
        }

        /// <summary>
        /// Builds the flag set from every custom property named NotAllowedFunctions. Each value is
        /// split on commas, each part is parsed case-insensitively as a
        /// CustomPropertieNotAllowedFunctions name, and the results are ORed together. Example: two
        /// properties with values "X,Y" and "Z" give X|Y|Z.
        /// </summary>
        private void SetListNotAllowedFunctions()
        {
            // With no custom properties, the cache is set to Nix instead of being left null, so
            // this method is not called again for this instance.
            if (CustomProperties != null)
            {
                //Custopmproperty mit dem Namen "NotAllowedFunctions"
                var AllCustomProperties =
                    from custom in CustomProperties
                    where custom.GetName() == "NotAllowedFunctions"
                    select custom.Value;

                // OfType<string> drops values that are not strings, including nulls, before
                // splitting. An empty value yields an empty string part.
                foreach (string customValue in AllCustomProperties.OfType<string>().Select(customValue => customValue.Split(',')).SelectMany(strCustomPropertiesSplit => strCustomPropertiesSplit))
                {
                    // Enum.Parse throws ArgumentException for a part that names no enum member, so
                    // one bad entry stops the whole computation.
                    CustomPropertieNotAllowedFunctions parsedFunction = (CustomPropertieNotAllowedFunctions)Enum.Parse(typeof(CustomPropertieNotAllowedFunctions), customValue, true);
                    // The first parsed flag replaces null, and later flags are ORed into it.
                    mCustomPropertieNotAllowedFunctionsCache = mCustomPropertieNotAllowedFunctionsCache.HasValue
                        ? mCustomPropertieNotAllowedFunctionsCache.Value | parsedFunction
                        : parsedFunction;
                }
            }
            else
            {
                // Nix marks a computed cache with no entries, so the HasValue check in
                // IsFunctionAllowed skips recomputation.
                mCustomPropertieNotAllowedFunctionsCache = CustomPropertieNotAllowedFunctions.Nix;
            }
        }

        //Event
        protected override void DoPropertyChangedEvent(string s)
        {
            //Rect löschen nächster Aufruf erneut initialisieren
            m_Rect = RectangleF.Empty;

            //Ancestor
            base.DoPropertyChangedEvent(s);
        }
    }



    /// <summary>
    /// Wrapper for an item's action section. Its only content is the Actions collection.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ActionInfo : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "ActionInfo";    
        
        
        public ActionInfo(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ActionInfo(XElement x)
        {
            return (ActionInfo)
                ReportFactory.Create(x, typeof(ActionInfo));
        }

        public static implicit operator XElement(ActionInfo x)
        {
            return x.XEle;
        }
        
        public static XElement Create() { return new XElement(XmlName); }

        /// <summary>
        /// Null when the element has no Actions child. GetActions creates one on demand.
        /// </summary>
        public Actions Actions
        {
            get { return (Actions)GetProperty("Actions", typeof(Actions)); }
            set { SetProperty("Actions", value); }
        }

        /// <summary>
        /// Returns the Actions collection, creating and attaching an empty one first if needed, so
        /// actions can be added straight away.
        /// </summary>
        public Actions GetActions()
        {
            Actions item = (Actions)GetProperty("Actions", typeof(Actions));
            if (item != null)
                return item;

            //return Empty-Item
            if (item == null)
            {
                // Converted to Actions through the implicit operator before being stored.
                item = Actions.Create();
                SetProperty("Actions", item);
            }
            return item;
        }
    }

    /// <summary>
    /// Typed collection of Action children, with enumeration and item handling inherited from
    /// ReportCollection.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Actions : ReportCollection<Action>
    {
        public static readonly XName XmlName = nsRDL + "Actions";    

        public Actions(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Actions(XElement x)
        {
            return (Actions)
                ReportFactory.Create(x, typeof(Actions));
        }

        public static implicit operator XElement(Actions x)
        {
            return x.XEle;
        }
        
        public static XElement Create() { return new XElement(XmlName); }
    }


    /// <summary>
    /// One action, holding either a hyperlink target or a drillthrough to another report.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Action : ReportBase
    {        
        public static readonly XName XmlName = nsRDL + "Action";

        public Action(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Action(XElement x)
        {
            return (Action)
                ReportFactory.Create(x, typeof(Action));
        }

        public static implicit operator XElement(Action x)
        {
            return x.XEle;
        }
        
        public static XElement Create() { return new XElement(XmlName); }        

        /// <summary>
        /// Read as a Uri. Conversion from the element text is left to GetProperty.
        /// </summary>
        public Uri Hyperlink
        {
            get { return (Uri)GetProperty("Hyperlink", typeof(Uri)); }
            set { SetProperty("Hyperlink", value); }
        }

        public Drillthrough Drillthrough
        {
            get { return (Drillthrough)GetProperty("Drillthrough", typeof(Drillthrough)); }
            set { SetProperty("Drillthrough", value); }
        }

        /// <summary>
        /// Ensures a Drillthrough child exists, so ReportName and Parameters can be set on the
        /// result directly.
        /// </summary>
        public Drillthrough GetDrillthrough()
        {
            Drillthrough item = (Drillthrough)GetProperty("Drillthrough", typeof(Drillthrough));
            if (item != null)
                return item;

            //return Empty-Item
            if (item == null)
            {
                item = Drillthrough.Create();
                SetProperty("Drillthrough", item);
            }
            return item;
        }

    }


    /// <summary>
    /// Target of a drillthrough action: the report name and the parameters passed to it.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Drillthrough : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "Drillthrough";
        
        
        public Drillthrough(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Drillthrough(XElement x)
        {
            return (Drillthrough)
                ReportFactory.Create(x, typeof(Drillthrough));
        }

        public static implicit operator XElement(Drillthrough x)
        {
            return x.XEle;
        }
        
        public static XElement Create() { return new XElement(XmlName); }

        public string ReportName
        {
            get { return (string)GetProperty("ReportName", typeof(string)); }
            set { SetProperty("ReportName", value); }
        }

        public Parameters Parameters
        {
            get { return (Parameters)GetProperty("Parameters", typeof(Parameters)); }
            set { SetProperty("Parameters", value); }
        }

        /// <summary>
        /// Returns the parameter list, creating and storing an empty one when absent, following the
        /// Get pattern used throughout this file.
        /// </summary>
        public Parameters GetParameters()
        {
            Parameters item = (Parameters)GetProperty("Parameters", typeof(Parameters));
            if (item != null)
                return item;

            //return Empty-Item
            if (item == null)
            {
                item = Parameters.Create();
                SetProperty("Parameters", item);
            }
            return item;
        }


    }


    /// <summary>
    /// Visibility settings of a report item: a Hidden flag and the name of the item that toggles
    /// it.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Visibility : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "Visibility";    

        public Visibility(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Visibility(XElement x)
        {
            return (Visibility)
                ReportFactory.Create(x, typeof(Visibility));
        }

        public static implicit operator XElement(Visibility x)
        {
            return x.XEle;
        }
        
        public static XElement Create() { return new XElement(XmlName); }

        /// <summary>
        /// Cast directly to bool, so it depends on GetProperty returning a boxed bool for this
        /// name.
        /// </summary>
        public bool Hidden
        {
            get { return (bool)GetProperty("Hidden", typeof(bool)); }
            set { SetProperty("Hidden", value); }
        }

        public string ToggleItem
        {
            get { return (string)GetProperty("ToggleItem", typeof(string)); }
            set { SetProperty("ToggleItem", value); }
        }
    }


    //Element von Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Line : ReportItem
    {        
        /// <summary>
        /// Element name for lines. It is also listed in ReportItem.ItemsXNames.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "Line";    

        public Line(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Line(XElement x)
        {
            return (Line)
                ReportFactory.Create(x, typeof(Line));
        }

        public static implicit operator XElement(Line x)
        {
            return x.XEle;
        }
        
        public static XElement Create() { return new XElement(XmlName); }


        /// <summary>
        /// Fixed label for this item type, independent of the element's content.
        /// </summary>
        public override string DisplayName
        {
            get { return "Linie"; }
        }

        /// <summary>
        /// Wraps the inherited cached rectangle in Normalize. The layout rectangle is normalized,
        /// while Start and End below stay in the original direction.
        /// </summary>
        public override RectangleF GetRect()
        {
            //Fehlerkorrektur bei der Anordnung y1 > y2
            return base.GetRect().Normalize();
        }

        /// <summary>
        /// Same Normalize step applied to the absolute rectangle from ReportItem.
        /// </summary>
        public override RectangleF GetAbsoluteRect()
        {
            //Fehlerkorrektur bei der Anordnung y1 > y2
            return base.GetAbsoluteRect().Normalize();
        }


        //complient Whidbey
        #region complient Whidbey

        public PointF Start
        {
            // Uses base.GetRect() without Normalize, so Start is the Left/Top point as stored.
            get 
            {
                // Relative to the parent, not absolute.
                return base.GetRect().Location;
            }
        }
        
        /// <summary>
        /// Start plus the stored Width and Height. Unlike GetRect, a missing size counts as 0 here,
        /// not as the parent's remaining space.
        /// </summary>
        public PointF End
        {
            get 
            {
                // Example: Left 10, Top 50, Width 40, no Height gives End (50,50), a horizontal
                // line. If Height were negative, End would lie above Start.
                SizeF s = new SizeF(
                     RDLSize.IsValid(this.Width) ? this.Width.ToMM() : 0
                    , RDLSize.IsValid(this.Height) ? this.Height.ToMM() : 0);

                // PointF plus SizeF offsets the point by the size.
                return base.GetRect().Location + s;
            }
        }

        /// <summary>
        /// The same size used for End, with missing sizes as 0. It is not taken from the normalized
        /// rectangle.
        /// </summary>
        public SizeF LineSize
        {
            get
            {
                return new SizeF(
                     RDLSize.IsValid(this.Width) ? this.Width.ToMM() : 0
                    , RDLSize.IsValid(this.Height) ? this.Height.ToMM() : 0);
            }
        }
        #endregion
    }


    //Element von Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Rectangle : ReportItem
    {
        /// <summary>
        /// Element name for rectangles, which can contain other report items.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "Rectangle";    

        public Rectangle(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Rectangle(XElement x)
        {
            return (Rectangle)
                ReportFactory.Create(x, typeof(Rectangle));
        }

        public static implicit operator XElement(Rectangle x)
        {
            return x.XEle;
        }
        
        public static XElement Create() { return new XElement(XmlName); }

        /// <summary>
        /// Child items inside the rectangle. Null when the element has none.
        /// </summary>
        public ReportItems ReportItems
        {
            get { return (ReportItems)GetProperty("ReportItems", typeof(ReportItems)); }
            set { SetProperty("ReportItems", value); }
        }

        /// <summary>
        /// Returns the child item collection, creating and attaching an empty one first if absent.
        /// </summary>
        public ReportItems GetReportItems()
        {
            ReportItems item = (ReportItems)GetProperty("ReportItems", typeof(ReportItems));
            if (item != null)
                return item;

            //return Empty-Item
            if (item == null)
            {
                item = ReportItems.Create();
                SetProperty("ReportItems", item);
            }
            return item;
        }

        public PageBreak PageBreak
        {
            get { return (PageBreak)GetProperty("PageBreak", typeof(PageBreak)); }
            set { SetProperty("PageBreak", value); }
        }

        public PageBreak GetPageBreak()
        {
            PageBreak item = (PageBreak)GetProperty("PageBreak", typeof(PageBreak));
            if (item != null)
                return item;

            //return Empty-Item
            if (item == null)
            {
                item = PageBreak.Create();
                SetProperty("PageBreak", item);
            }
            return item;
        }

        /// <summary>
        /// Cast directly to bool from GetProperty's result.
        /// </summary>
        public bool KeepTogether
        {
            get { return (bool)GetProperty("KeepTogether", typeof(bool)); }
            set { SetProperty("KeepTogether", value); }
        }

        public bool OmitBorderOnPageBreak
        {
            get { return (bool)GetProperty("OmitBorderOnPageBreak", typeof(bool)); }
            set { SetProperty("OmitBorderOnPageBreak", value); }
        }

        public string LinkToChild
        {
            get { return (string)GetProperty("LinkToChild", typeof(string)); }
            set { SetProperty("LinkToChild", value); }
        }

        public string PageName
        {
            get { return (string)GetProperty("PageName", typeof(string)); }
            set { SetProperty("PageName", value); }
        }


        //Event Version 2006
        protected override void DoPropertyChangedEvent(string s)
        {
            // Keeps the rectangle at least as large as its children's maximum extent from
            // ReportItems.GetMaxSize. Other properties go straight to the base handler.
            switch (s)
            {
                // Example: children reaching 80 and Height set to 60 makes Height 80. A Height of
                // 90 passes through unchanged.
                case "Height":                   
                    {
                        // Zero size when there are no children, so any non-negative height is
                        // accepted.
                        SizeF sReportItems = new SizeF();

                        //Initialisierung
                        if (ReportItems != null)
                            sReportItems = ReportItems.GetMaxSize();

                        // Only too-small values are corrected. Equal values go on to the base
                        // handler.
                        if (Height.ToMM() < sReportItems.Height)
                        {
                            // Goes through the Height setter, so the corrected value is stored by
                            // SetProperty. This call then returns without running the base
                            // handler.
                            Height = (RDLSize)(sReportItems.Height);
                            return;
                        }

                        break;
                    }
                // Same rule as Height, using the children's maximum width.
                case "Width":
                    {
                        SizeF sReportItems = new SizeF();

                        //Initialisierung
                        if (ReportItems != null)
                            sReportItems = ReportItems.GetMaxSize();

                        // Example: children reaching 120 wide and Width set to 100 makes Width
                        // 120.
                        if (Width.ToMM() < sReportItems.Width)
                        {
                            Width = (RDLSize)(sReportItems.Width);
                            return;
                        }

                        break;
                    }
            }

            //Ancestor
            base.DoPropertyChangedEvent(s);
        }


        //complient Whidbey
        #region complient Whidbey
        public override bool hasReportItems
        {
            // Always true for rectangles, since they can hold report items.
            get { return true; }
        }

        /// <summary>
        /// Fixed label for this item type.
        /// </summary>
        public override string DisplayName
        {
            get { return "Rechteck"; }
        }
        

        /// <summary>
        /// A function is allowed only if the child item collection allows it and this rectangle's
        /// own NotAllowedFunctions flags allow it. Without children, only the inherited check
        /// applies.
        /// </summary>
        public override bool IsFunctionAllowed(CustomPropertieNotAllowedFunctions function)
        {
            //Allgemein
            if (ReportItems != null)
                return ReportItems.IsFunctionAllowed(function)
                    && base.IsFunctionAllowed(function);

            //Allgemeinkeit zurückgeben
            return base.IsFunctionAllowed(function);
        }
        #endregion
    }
}
