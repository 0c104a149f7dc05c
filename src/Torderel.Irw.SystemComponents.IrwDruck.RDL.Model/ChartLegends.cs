using System.Xml.Linq;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Die ChartLegends-Eigenschaft des Datenelements enthält eine Liste benannter ChartLegend-Bericht-Items, die das Chart repräsentieren.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartLegends : ReportCollection<ChartLegend>
    {
        /// <summary>ChartLegends-Konstruktor</summary>
        public ChartLegends(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartLegends-Objekt</summary>
        public static implicit operator ChartLegends(XElement x)
        {
            // The factory must return a ChartLegends for the element, or the cast throws.
            return (ChartLegends)ReportFactory.Create(x, typeof(ChartLegends));
        }
                 
        /// <summary>Konvertiert unser ChartLegends-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartLegends x) { return x.XEle; }
         
        
        /// <summary>
        /// Empty collection element; legends are added as ChartLegend children.
        /// </summary>
        public static XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        
        public static readonly XName XmlName = nsRDL + "ChartLegends";
    }
    /// <summary>
    /// Die ChartLegend-Eigenschaft des Datenelements ist eine Liste von Legend-Bericht-Items.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartLegend : ReportBase
    {
        /// <summary>ChartLegend-Konstruktor</summary>
        public ChartLegend(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartLegend-Objekt</summary>
        public static implicit operator ChartLegend(XElement x)
        {
            // Cast rule as for the other wrappers: a factory result of another type throws
            // InvalidCastException.
            return (ChartLegend)ReportFactory.Create(x, typeof(ChartLegend));
        }
                 
        /// <summary>Konvertiert unser ChartLegend-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartLegend x) { return x.XEle; }
         
        
        /// <summary>
        /// Bare legend element. Style, position, legend title and the other children are created
        /// later through the Get methods.
        /// </summary>
        public static XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        
        /// <summary>
        /// Die Hidden-Eigenschaft des ChartLegend-elements lässt zu, dass ein Bericht auf zwei Arten ausgeführt wird: einmal mit dem angezeigten Element und einmal mit dem ausgeblendeten Element.
        /// </summary>
        public bool Hidden
        {
            // Unboxing to bool requires a boxed bool from GetProperty. A null result throws
            // instead of meaning "visible".
            get { return (bool)GetProperty("Hidden", typeof(bool)); }
            set {  this.SetProperty<bool>("Hidden" ,value); }
        }
        /// <summary>
        /// Die Style-Eigenschaft des ChartLegend-elements stellt alle Styles-Eigenschaften zur Formatierung des Berichtselements bereit.
        /// </summary>
        public Style Style
        {
            get { return (Style)GetProperty("Style", typeof(Style)); }
            set {  this.SetProperty<Style>("Style" ,value); }
        }
 
        /// <summary>
        /// Never returns null. A missing Style is created, attached under "Style" and returned.
        /// </summary>
        public Style GetStyle()
        {
            var t = (Style)GetProperty("Style", typeof(Style));
            if (t != null)
                return t;
            else if (t == null)
            {            
                // The XElement from Style.Create becomes a Style wrapper through the implicit
                // conversion on assignment.
                t = Style.Create();
                this.SetProperty<Style>("Style", t);
            }
            return t;
        }
        /// <summary>
        /// Aufzählung der zulässigen Werte der Position-Eigenschaft des ChartLegend-Elements.
        /// </summary>
        public enum PositionEnum 
        {
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "RightTop" eingestellt.
            /// </summary>
            RightTop,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "TopLeft" eingestellt.
            /// </summary>
            TopLeft,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "TopCenter" eingestellt.
            /// </summary>
            TopCenter,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "TopRight" eingestellt.
            /// </summary>
            TopRight,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "LeftTop" eingestellt.
            /// </summary>
            LeftTop,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "LeftCenter" eingestellt.
            /// </summary>
            LeftCenter,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "LeftBottom" eingestellt.
            /// </summary>
            LeftBottom,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "RightCenter" eingestellt.
            /// </summary>
            RightCenter,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "RightBottom" eingestellt.
            /// </summary>
            RightBottom,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "BottomRight" eingestellt.
            /// </summary>
            BottomRight,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "BottomCenter" eingestellt.
            /// </summary>
            BottomCenter,
            /// <summary>
            /// Die Position (ChartLegend)-Eigenschaft ist auf den Wert "BottomLeft" eingestellt.
            /// </summary>
            BottomLeft,
            
        }       
        /// <summary>
        /// Die Position-Eigenschaft des ChartLegend-elements gibt die Position der Legende in einem Diagramm an.
        /// </summary>
        public PositionEnum Position
        {
            // The legend's PositionEnum is a separate type from ChartTitle.PositionEnum despite
            // the same member names. Their member order differs (RightTop first here, TopCenter
            // first there), so casting numeric values between the two maps to different positions.
            get { return (PositionEnum)GetProperty("Position", typeof(PositionEnum)); }
            set {  this.SetProperty<PositionEnum>("Position" ,value); }
        }
        /// <summary>
        /// Aufzählung der zulässigen Werte der Layout-Eigenschaft des ChartLegend-Elements.
        /// </summary>
        public enum LayoutEnum 
        {
            /// <summary>
            /// Die Layout (ChartLegend)-Eigenschaft ist auf den Wert "AutoTable" eingestellt.
            /// </summary>
            AutoTable,
            /// <summary>
            /// Die Layout (ChartLegend)-Eigenschaft ist auf den Wert "Column" eingestellt.
            /// </summary>
            Column,
            /// <summary>
            /// Die Layout (ChartLegend)-Eigenschaft ist auf den Wert "Row" eingestellt.
            /// </summary>
            Row,
            /// <summary>
            /// Die Layout (ChartLegend)-Eigenschaft ist auf den Wert "WideTable" eingestellt.
            /// </summary>
            WideTable,
            /// <summary>
            /// Die Layout (ChartLegend)-Eigenschaft ist auf den Wert "TallTable" eingestellt.
            /// </summary>
            TallTable,
            
        }       
        /// <summary>
        /// Die Layout-Eigenschaft des ChartLegend-elements gibt das Diagrammlayout an.
        /// </summary>
        public LayoutEnum Layout
        {
            // Cast from the stored value; it needs a LayoutEnum value from GetProperty.
            get { return (LayoutEnum)GetProperty("Layout", typeof(LayoutEnum)); }
            set {  this.SetProperty<LayoutEnum>("Layout" ,value); }
        }
        /// <summary>
        /// Die DockToChartArea-Eigenschaft des ChartLegend-elements bestimmt, ob das Element relativ zum Zeichnungs- oder Diagrammbereich angedockt wird.
        /// </summary>
        public string DockToChartArea
        {
            // Plain string reference to a chart area. It is not validated here.
            get { return (string)GetProperty("DockToChartArea", typeof(string)); }
            set { SetProperty("DockToChartArea", value); }
        }
       
        
        /// <summary>
        /// Die DockOutsideChartArea-Eigenschaft des ChartLegend-elements bestimmt, ob das Diagrammelement im oder außerhalb des Diagrammzeichnungsbereichs gedockt ist.
        /// </summary>
        public bool DockOutsideChartArea
        {
            // A null from GetProperty throws on unboxing instead of reading as false.
            get { return (bool)GetProperty("DockOutsideChartArea", typeof(bool)); }
            set {  this.SetProperty<bool>("DockOutsideChartArea" ,value); }
        }
        /// <summary>
        /// Die ChartElementPosition-Eigenschaft des ChartLegend-elements ermöglicht die Platzierung eines Diagrammelements innerhalb oder relativ zum Diagrammrechteck.
        /// </summary>
        public ChartElementPosition ChartElementPosition
        {
            get { return (ChartElementPosition)GetProperty("ChartElementPosition", typeof(ChartElementPosition)); }
            set {  this.SetProperty<ChartElementPosition>("ChartElementPosition" ,value); }
        }
 
        /// <summary>
        /// Create-on-demand for ChartElementPosition. After the call the legend always carries this
        /// child.
        /// </summary>
        public ChartElementPosition GetChartElementPosition()
        {
            var t = (ChartElementPosition)GetProperty("ChartElementPosition", typeof(ChartElementPosition));
            if (t != null)
                return t;
            else if (t == null)
            {            
                t = ChartElementPosition.Create();
                this.SetProperty<ChartElementPosition>("ChartElementPosition", t);
            }
            return t;
        }
        /// <summary>
        /// Die ChartLegendTitle-Eigenschaft des ChartLegend-elements enthält Informationen zum Styling und zur Formatierung eines Diagrammlegendentitels.
        /// </summary>
        public ChartLegendTitle ChartLegendTitle
        {
            get { return (ChartLegendTitle)GetProperty("ChartLegendTitle", typeof(ChartLegendTitle)); }
            set {  this.SetProperty<ChartLegendTitle>("ChartLegendTitle" ,value); }
        }
 
        /// <summary>
        /// Create-on-demand for the legend title. Calling it attaches an empty ChartLegendTitle
        /// element, which may change how the legend is rendered even if no caption is set.
        /// </summary>
        public ChartLegendTitle GetChartLegendTitle()
        {
            var t = (ChartLegendTitle)GetProperty("ChartLegendTitle", typeof(ChartLegendTitle));
            if (t != null)
                return t;
            else if (t == null)
            {            
                // Converted to the wrapper through ChartLegendTitle's implicit operator, so it
                // must be the factory type for this name.
                t = ChartLegendTitle.Create();
                this.SetProperty<ChartLegendTitle>("ChartLegendTitle", t);
            }
            return t;
        }
        /// <summary>
        /// Die AutoFitTextDisabled-Eigenschaft des ChartLegend-elements spezifiziert, dass Text automatisch von der Anzeige-Engine auf die verfügbare Größe angepasst wird.
        /// </summary>
        public bool AutoFitTextDisabled
        {
            // Unboxing to bool; the value must come back as a boxed bool.
            get { return (bool)GetProperty("AutoFitTextDisabled", typeof(bool)); }
            set {  this.SetProperty<bool>("AutoFitTextDisabled" ,value); }
        }
        /// <summary>
        /// Die MinFontSize-Eigenschaft des ChartLegend-elements spezifiziert die anwendbare Mindestgröße des Elements.
        /// </summary>
        public RDLSize MinFontSize
        {
            // Unlike the other getters, this uses GetPropertyRDLSize with no cast at the call
            // site, so size parsing is left to that helper. The setter goes through the untyped
            // SetProperty.
            get { return GetPropertyRDLSize("MinFontSize", typeof(RDLSize)); }
            set { SetProperty("MinFontSize", value); }
        }
       
         
      
        
        /// <summary>
        /// Aufzählung der zulässigen Werte der HeaderSeparator-Eigenschaft des ChartLegend-Elements.
        /// </summary>
        public enum HeaderSeparatorEnum 
        {
            /// <summary>
            /// Die HeaderSeparator (ChartLegend)-Eigenschaft ist auf den Wert "None" eingestellt.
            /// </summary>
            None,
            /// <summary>
            /// Die HeaderSeparator (ChartLegend)-Eigenschaft ist auf den Wert "Line" eingestellt.
            /// </summary>
            Line,
            /// <summary>
            /// Die HeaderSeparator (ChartLegend)-Eigenschaft ist auf den Wert "ThickLine" eingestellt.
            /// </summary>
            ThickLine,
            /// <summary>
            /// Die HeaderSeparator (ChartLegend)-Eigenschaft ist auf den Wert "DoubleLine" eingestellt.
            /// </summary>
            DoubleLine,
            /// <summary>
            /// Die HeaderSeparator (ChartLegend)-Eigenschaft ist auf den Wert "DashLine" eingestellt.
            /// </summary>
            DashLine,
            /// <summary>
            /// Die HeaderSeparator (ChartLegend)-Eigenschaft ist auf den Wert "DotLine" eingestellt.
            /// </summary>
            DotLine,
            /// <summary>
            /// Die HeaderSeparator (ChartLegend)-Eigenschaft ist auf den Wert "GradientLine" eingestellt.
            /// </summary>
            GradientLine,
            /// <summary>
            /// Die HeaderSeparator (ChartLegend)-Eigenschaft ist auf den Wert "ThickGradientLine" eingestellt.
            /// </summary>
            ThickGradientLine,
            
        }       
        /// <summary>
        /// Die HeaderSeparator-Eigenschaft des ChartLegend-elements gibt den Typ des Trennzeichens zwischen Kopfzeilen und Elementen in der Legende an.
        /// </summary>
        public HeaderSeparatorEnum HeaderSeparator
        {
            // HeaderSeparatorEnum, ColumnSeparatorEnum and ChartLegendTitle.TitleSeparatorEnum
            // share member names but are distinct types. A value of one cannot be assigned to
            // another without an explicit conversion.
            get { return (HeaderSeparatorEnum)GetProperty("HeaderSeparator", typeof(HeaderSeparatorEnum)); }
            set {  this.SetProperty<HeaderSeparatorEnum>("HeaderSeparator" ,value); }
        }
        /// <summary>
        /// Die HeaderSeparatorColor-Eigenschaft des ChartLegend-elements gibt die Farbe des Kopfzeilen- und Elementtrennzeichens an.
        /// </summary>
        public RDLColor HeaderSeparatorColor
        {
            // Reference-type cast; a missing value yields null only if GetProperty returns null or
            // an RDLColor.
            get { return (RDLColor)GetProperty("HeaderSeparatorColor", typeof(RDLColor)); }
            set { SetProperty("HeaderSeparatorColor", value); }
        }
       
         
      
        
        /// <summary>
        /// Aufzählung der zulässigen Werte der ColumnSeparator-Eigenschaft des ChartLegend-Elements.
        /// </summary>
        public enum ColumnSeparatorEnum 
        {
            /// <summary>
            /// Die ColumnSeparator (ChartLegend)-Eigenschaft ist auf den Wert "None" eingestellt.
            /// </summary>
            None,
            /// <summary>
            /// Die ColumnSeparator (ChartLegend)-Eigenschaft ist auf den Wert "Line" eingestellt.
            /// </summary>
            Line,
            /// <summary>
            /// Die ColumnSeparator (ChartLegend)-Eigenschaft ist auf den Wert "ThickLine" eingestellt.
            /// </summary>
            ThickLine,
            /// <summary>
            /// Die ColumnSeparator (ChartLegend)-Eigenschaft ist auf den Wert "DoubleLine" eingestellt.
            /// </summary>
            DoubleLine,
            /// <summary>
            /// Die ColumnSeparator (ChartLegend)-Eigenschaft ist auf den Wert "DashLine" eingestellt.
            /// </summary>
            DashLine,
            /// <summary>
            /// Die ColumnSeparator (ChartLegend)-Eigenschaft ist auf den Wert "DotLine" eingestellt.
            /// </summary>
            DotLine,
            /// <summary>
            /// Die ColumnSeparator (ChartLegend)-Eigenschaft ist auf den Wert "GradientLine" eingestellt.
            /// </summary>
            GradientLine,
            /// <summary>
            /// Die ColumnSeparator (ChartLegend)-Eigenschaft ist auf den Wert "ThickGradientLine" eingestellt.
            /// </summary>
            ThickGradientLine,
            
        }       
        /// <summary>
        /// Die ColumnSeparator-Eigenschaft des ChartLegend-elements gibt den Typ des Trennzeichens zwischen Spalten in der Legende an.
        /// </summary>
        public ColumnSeparatorEnum ColumnSeparator
        {
            // Cast needs a ColumnSeparatorEnum value; a stored value of another separator enum
            // throws.
            get { return (ColumnSeparatorEnum)GetProperty("ColumnSeparator", typeof(ColumnSeparatorEnum)); }
            set {  this.SetProperty<ColumnSeparatorEnum>("ColumnSeparator" ,value); }
        }
        /// <summary>
        /// Die ColumnSeparatorColor-Eigenschaft des ChartLegend-elements gibt die Farbe eines Spaltentrennzeichens an.
        /// </summary>
        public RDLColor ColumnSeparatorColor
        {
            // Color of the column separator; the cast throws if GetProperty returns a type other
            // than RDLColor.
            get { return (RDLColor)GetProperty("ColumnSeparatorColor", typeof(RDLColor)); }
            set { SetProperty("ColumnSeparatorColor", value); }
        }
        /// <summary>
        /// Die ColumnSpacing-Eigenschaft des ChartLegend-elements gibt den Prozentsatz der Gesamtbreite der Legende an, die aus Spaltenabständen besteht.
        /// </summary>
        public int ColumnSpacing
        {
            // Percentage of the legend width, per its summary. The int type rules out fractions,
            // and no range check is made here, so values outside 0..100 pass through. Unboxing
            // needs a boxed int.
            get { return (int)GetProperty("ColumnSpacing", typeof(int)); }
            set {  this.SetProperty<int>("ColumnSpacing" ,value); }
        }
        /// <summary>
        /// Die InterlacedRows-Eigenschaft des ChartLegend-elements spezifiziert abwechselnde Zeilenschattierung in Tabellen oder Matrizen.
        /// </summary>
        public bool InterlacedRows
        {
            // A missing value throws on unboxing rather than reading as false.
            get { return (bool)GetProperty("InterlacedRows", typeof(bool)); }
            set {  this.SetProperty<bool>("InterlacedRows" ,value); }
        }
        /// <summary>
        /// Die InterlacedRowsColor-Eigenschaft des ChartLegend-elements gibt die alternierende Zeilenfarbe für Zeilen in der Legende an.
        /// </summary>
        public RDLColor InterlacedRowsColor
        {
            // Alternate row color; used only when InterlacedRows is on, per the property's
            // meaning.
            get { return (RDLColor)GetProperty("InterlacedRowsColor", typeof(RDLColor)); }
            set { SetProperty("InterlacedRowsColor", value); }
        }
       
         
      
        
        /// <summary>
        /// Die EquallySpacedItems-Eigenschaft des ChartLegend-elements lässt zu, dass Legendenelemente vertikal verteilt werden, entsprechend der maximalen Höhe.
        /// </summary>
        public bool EquallySpacedItems
        {
            // Unboxing to bool as with the other flags.
            get { return (bool)GetProperty("EquallySpacedItems", typeof(bool)); }
            set {  this.SetProperty<bool>("EquallySpacedItems" ,value); }
        }
        /// <summary>
        /// Aufzählung der zulässigen Werte der Reversed-Eigenschaft des ChartLegend-Elements.
        /// </summary>
        public enum ReversedEnum 
        {
            /// <summary>
            /// Die Reversed (ChartLegend)-Eigenschaft ist auf den Wert "Auto" eingestellt.
            /// </summary>
            Auto,
            /// <summary>
            /// Die Reversed (ChartLegend)-Eigenschaft ist auf den Wert "True" eingestellt.
            /// </summary>
            True,
            /// <summary>
            /// Die Reversed (ChartLegend)-Eigenschaft ist auf den Wert "False" eingestellt.
            /// </summary>
            False,
            
        }       
        /// <summary>
        /// Die Reversed-Eigenschaft des ChartLegend-elements gibt die umgekehrte Reihenfolge der in der Legende angezeigten Elemente an.
        /// </summary>
        public ReversedEnum Reversed
        {
            // Tri-state, not bool: Auto leaves the decision to the renderer, while True and False
            // force the order. Mapping this to a bool would lose Auto.
            get { return (ReversedEnum)GetProperty("Reversed", typeof(ReversedEnum)); }
            set {  this.SetProperty<ReversedEnum>("Reversed" ,value); }
        }
        /// <summary>
        /// Die MaxAutoSize-Eigenschaft des ChartLegend-elements gibt den Prozentsatz der Gesamtbreite der Legende bis zur Umbrechung.
        /// </summary>
        public int MaxAutoSize
        {
            // Percentage limit per its summary, an int with no range check. For example 50 allows
            // the legend to grow to half of the reference size. A null from GetProperty throws on
            // unboxing.
            get { return (int)GetProperty("MaxAutoSize", typeof(int)); }
            set {  this.SetProperty<int>("MaxAutoSize" ,value); }
        }
        /// <summary>
        /// Die TextWrapThreshold-Eigenschaft des ChartLegend-elements gibt den Prozentsatz der Spaltenbreite an, bevor ein Umbruch bei der Umstellung auf Mehrfachzeilen erfolgt.
        /// </summary>
        public int TextWrapThreshold
        {
            // Percentage of column width before wrapping, an int with no range check here.
            get { return (int)GetProperty("TextWrapThreshold", typeof(int)); }
            set {  this.SetProperty<int>("TextWrapThreshold" ,value); }
        }
        /// <summary>
        /// Must match the XML element name exactly for the factory and lookups to bind this type.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "ChartLegend";
    }
    /// <summary>
    /// Die ChartLegendTitle-Eigenschaft des Datenelements enthält Informationen zum Styling und zur Formatierung eines Diagrammlegendentitels.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartLegendTitle : ReportBase
    {
        /// <summary>ChartLegendTitle-Konstruktor</summary>
        public ChartLegendTitle(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartLegendTitle-Objekt</summary>
        public static implicit operator ChartLegendTitle(XElement x)
        {
            // The factory must return a ChartLegendTitle for this element, or the cast throws.
            return (ChartLegendTitle)ReportFactory.Create(x, typeof(ChartLegendTitle));
        }
                 
        /// <summary>Konvertiert unser ChartLegendTitle-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartLegendTitle x) { return x.XEle; }
         
        
        /// <summary>
        /// Empty title element; the caption and style are set afterwards.
        /// </summary>
        public static XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        /// <summary>
        /// Die Caption-Eigenschaft des ChartLegendTitle-elements enthält den Bezeichnungstext des Diagrammelements.
        /// </summary>
        public string Caption
        {
            // Reads the caption as a string; a missing caption gives null only if GetProperty
            // returns null for it.
            get { return (string)GetProperty("Caption", typeof(string)); }
            set { SetProperty("Caption", value); }
        }
       
         
      
        
        /// <summary>
        /// Aufzählung der zulässigen Werte der TitleSeparator-Eigenschaft des ChartLegendTitle-Elements.
        /// </summary>
        public enum TitleSeparatorEnum 
        {
            /// <summary>
            /// Die TitleSeparator (ChartLegendTitle)-Eigenschaft ist auf den Wert "None" eingestellt.
            /// </summary>
            None,
            /// <summary>
            /// Die TitleSeparator (ChartLegendTitle)-Eigenschaft ist auf den Wert "Line" eingestellt.
            /// </summary>
            Line,
            /// <summary>
            /// Die TitleSeparator (ChartLegendTitle)-Eigenschaft ist auf den Wert "ThickLine" eingestellt.
            /// </summary>
            ThickLine,
            /// <summary>
            /// Die TitleSeparator (ChartLegendTitle)-Eigenschaft ist auf den Wert "DoubleLine" eingestellt.
            /// </summary>
            DoubleLine,
            /// <summary>
            /// Die TitleSeparator (ChartLegendTitle)-Eigenschaft ist auf den Wert "DashLine" eingestellt.
            /// </summary>
            DashLine,
            /// <summary>
            /// Die TitleSeparator (ChartLegendTitle)-Eigenschaft ist auf den Wert "DotLine" eingestellt.
            /// </summary>
            DotLine,
            /// <summary>
            /// Die TitleSeparator (ChartLegendTitle)-Eigenschaft ist auf den Wert "GradientLine" eingestellt.
            /// </summary>
            GradientLine,
            /// <summary>
            /// Die TitleSeparator (ChartLegendTitle)-Eigenschaft ist auf den Wert "ThickGradientLine" eingestellt.
            /// </summary>
            ThickGradientLine,
            
        }       
        /// <summary>
        /// Die TitleSeparator-Eigenschaft des ChartLegendTitle-elements gibt den Typ des Trennzeichens für Legenden-Titel an.
        /// </summary>
        public TitleSeparatorEnum TitleSeparator
        {
            // Cast needs a TitleSeparatorEnum value from GetProperty.
            get { return (TitleSeparatorEnum)GetProperty("TitleSeparator", typeof(TitleSeparatorEnum)); }
            set {  this.SetProperty<TitleSeparatorEnum>("TitleSeparator" ,value); }
        }
        /// <summary>
        /// Die Style-Eigenschaft des ChartLegendTitle-elements stellt alle Styles-Eigenschaften zur Formatierung des Berichtselements bereit.
        /// </summary>
        public Style Style
        {
            get { return (Style)GetProperty("Style", typeof(Style)); }
            set {  this.SetProperty<Style>("Style" ,value); }
        }
 
        /// <summary>
        /// Never returns null. It creates, attaches and returns an empty Style when absent.
        /// </summary>
        public Style GetStyle()
        {
            var t = (Style)GetProperty("Style", typeof(Style));
            if (t != null)
                return t;
            else if (t == null)
            {            
                // The XElement from Style.Create is wrapped through Style's implicit operator.
                t = Style.Create();
                this.SetProperty<Style>("Style", t);
            }
            return t;
        }
        public static readonly XName XmlName = nsRDL + "ChartLegendTitle";
    }
    /// <summary>
    /// Die ChartCategoryAxes-Eigenschaft des Datenelements enthält die beschreibenden Informationen für die im Diagramm repräsentierten Kategorie-Achsen.
    /// </summary>
    /// <remarks> 
    /// \(*) ChartAxis im ChartCategoryAxes-Element ist Pflicht (1..1) (Reportdesigner-Definition ChartElementCollection)
    /// </remarks>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartCategoryAxes : ReportBase
    {
        /// <summary>ChartCategoryAxes-Konstruktor</summary>
        public ChartCategoryAxes(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartCategoryAxes-Objekt</summary>
        public static implicit operator ChartCategoryAxes(XElement x)
        {
            // Factory result must be a ChartCategoryAxes, or the cast throws.
            return (ChartCategoryAxes)ReportFactory.Create(x, typeof(ChartCategoryAxes));
        }
                 
        /// <summary>Konvertiert unser ChartCategoryAxes-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartCategoryAxes x) { return x.XEle; }
         
        
        /// <summary>
        /// Creates the container without its ChartAxis child, although the remarks describe
        /// ChartAxis as required (1..1). Call GetChartAxis before saving so the element has its
        /// axis.
        /// </summary>
        public static XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        /// <summary>
        /// Die ChartAxis-Eigenschaft des ChartCategoryAxes-elements (optional kanonisch) enhält die beschreibenden Informationen, die zur Verwendung der Kategorie-Achse notwendig sind.
        /// </summary>
        public ChartAxis ChartAxis
        {
            // Returns null while the required axis child is absent.
            get { return (ChartAxis)GetProperty("ChartAxis", typeof(ChartAxis)); }
            set {  this.SetProperty<ChartAxis>("ChartAxis" ,value); }
        }
 
        /// <summary>
        /// Ensures the required single ChartAxis exists. It creates and attaches one on the first
        /// call and returns the same child afterwards, so it never adds a second axis.
        /// </summary>
        public ChartAxis GetChartAxis()
        {
            var t = (ChartAxis)GetProperty("ChartAxis", typeof(ChartAxis));
            if (t != null)
                return t;
            else if (t == null)
            {            
                // ChartAxis.Create yields an XElement, converted to the wrapper on assignment.
                t = ChartAxis.Create();
                this.SetProperty<ChartAxis>("ChartAxis", t);
            }
            return t;
        }
        public static readonly XName XmlName = nsRDL + "ChartCategoryAxes";
    }
    /// <summary>
    /// Die ChartValueAxes-Eigenschaft des Datenelements enthält die Beschreibungsinformationen für die im Diagramm repräsentierten Werte-Achsen.
    /// </summary>
    /// <remarks> 
    /// \(*) ChartAxis im ChartValueAxes-Element ist Pflicht (1..1) (Reportdesigner-Definition ChartElementCollection)
    /// </remarks>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartValueAxes : ReportBase
    {
        /// <summary>ChartValueAxes-Konstruktor</summary>
        public ChartValueAxes(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartValueAxes-Objekt</summary>
        public static implicit operator ChartValueAxes(XElement x)
        {
            // Factory result must be a ChartValueAxes, or the cast throws.
            return (ChartValueAxes)ReportFactory.Create(x, typeof(ChartValueAxes));
        }
                 
        /// <summary>Konvertiert unser ChartValueAxes-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartValueAxes x) { return x.XEle; }
         
        
        /// <summary>
        /// Creates the container without its required ChartAxis; GetChartAxis adds it.
        /// </summary>
        public static XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        /// <summary>
        /// Die ChartAxis-Eigenschaft des ChartValueAxes-elements (optional kanonisch) enhält die beschreibenden Informationen, die zur Verwendung der Werte-Achse notwendig sind.
        /// </summary>
        public ChartAxis ChartAxis
        {
            // Returns null while the required axis child is absent.
            get { return (ChartAxis)GetProperty("ChartAxis", typeof(ChartAxis)); }
            set {  this.SetProperty<ChartAxis>("ChartAxis" ,value); }
        }
 
        /// <summary>
        /// Ensures the required single ChartAxis exists. It creates it once and returns the
        /// existing child on later calls.
        /// </summary>
        public ChartAxis GetChartAxis()
        {
            var t = (ChartAxis)GetProperty("ChartAxis", typeof(ChartAxis));
            if (t != null)
                return t;
            else if (t == null)
            {            
                // Converted to the ChartAxis wrapper through its implicit operator.
                t = ChartAxis.Create();
                this.SetProperty<ChartAxis>("ChartAxis", t);
            }
            return t;
        }
        public static readonly XName XmlName = nsRDL + "ChartValueAxes";
    }
}
