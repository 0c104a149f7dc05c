using System.Xml.Linq;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Die ChartTitles-Eigenschaft des Datenelements enthält eine Liste benannter ChartTitle-Bericht-Items, die das Chart repräsentieren.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartTitles : ReportCollection<ChartTitle>
    {
        /// <summary>ChartTitles-Konstruktor</summary>
        public ChartTitles(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartTitles-Objekt</summary>
        public static implicit operator ChartTitles(XElement x)
        {
            // The factory must return a ChartTitles for this element, or the explicit cast throws.
            return (ChartTitles)ReportFactory.Create(x, typeof(ChartTitles));
        }
                 
        /// <summary>Konvertiert unser ChartTitles-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartTitles x) { return x.XEle; }
         
        
        /// <summary>
        /// Yields an empty element; titles are added as ChartTitle children through the collection.
        /// </summary>
        public static XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        
        public static readonly XName XmlName = nsRDL + "ChartTitles";
    }
    /// <summary>
    /// Die ChartTitle-Eigenschaft des Datenelements enthält den Titel für die Gruppe.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartTitle : ReportBase
    {
        /// <summary>ChartTitle-Konstruktor</summary>
        public ChartTitle(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartTitle-Objekt</summary>
        public static implicit operator ChartTitle(XElement x)
        {
            // Also used for ChartNoDataMessage only indirectly: that subclass has its own
            // operator, and this one casts to ChartTitle. Passing a no-data element here succeeds
            // only if the factory returns a ChartTitle-compatible object.
            return (ChartTitle)ReportFactory.Create(x, typeof(ChartTitle));
        }
                 
        /// <summary>Konvertiert unser ChartTitle-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartTitle x) { return x.XEle; }
         
        
        /// <summary>
        /// Static, so it is not inherited polymorphically. ChartNoDataMessage hides it with its own
        /// Create, and a call through ChartTitle always produces a ChartTitle element.
        /// </summary>
        public static XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        /// <summary>
        /// Die Caption-Eigenschaft des ChartTitle-elements enthält den Bezeichnungstext des Diagrammelements.
        /// </summary>
        public string Caption
        {
            get { return (string)GetProperty("Caption", typeof(string)); }
            set { SetProperty("Caption", value); }
        }
       
        
        /// <summary>
        /// Die Hidden-Eigenschaft des ChartTitle-elements lässt zu, dass ein Bericht auf zwei Arten ausgeführt wird: einmal mit dem angezeigten Element und einmal mit dem ausgeblendeten Element.
        /// </summary>
        public bool Hidden
        {
            // Unboxing to bool needs GetProperty to return a boxed bool. A null result throws here
            // instead of reading as false.
            get { return (bool)GetProperty("Hidden", typeof(bool)); }
            set {  this.SetProperty<bool>("Hidden" ,value); }
        }
        /// <summary>
        /// Die Style-Eigenschaft des ChartTitle-elements stellt alle Styles-Eigenschaften zur Formatierung des Berichtselements bereit.
        /// </summary>
        public Style Style
        {
            get { return (Style)GetProperty("Style", typeof(Style)); }
            set {  this.SetProperty<Style>("Style" ,value); }
        }
 
        /// <summary>
        /// Never returns null. An absent Style is created empty, attached under "Style" and
        /// returned, so formatting can be set directly on the result.
        /// </summary>
        public Style GetStyle()
        {
            var t = (Style)GetProperty("Style", typeof(Style));
            if (t != null)
                return t;
            else if (t == null)
            {            
                // Style.Create gives an XElement; the assignment converts it to the Style wrapper
                // through Style's implicit operator.
                t = Style.Create();
                this.SetProperty<Style>("Style", t);
            }
            return t;
        }
        /// <summary>
        /// Aufzählung der zulässigen Werte der Position-Eigenschaft des ChartTitle-Elements.
        /// </summary>
        public enum PositionEnum 
        {
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "TopCenter" eingestellt.
            /// </summary>
            TopCenter,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "TopLeft" eingestellt.
            /// </summary>
            TopLeft,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "TopRight" eingestellt.
            /// </summary>
            TopRight,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "LeftTop" eingestellt.
            /// </summary>
            LeftTop,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "LeftCenter" eingestellt.
            /// </summary>
            LeftCenter,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "LeftBottom" eingestellt.
            /// </summary>
            LeftBottom,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "RightTop" eingestellt.
            /// </summary>
            RightTop,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "RightCenter" eingestellt.
            /// </summary>
            RightCenter,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "RightBottom" eingestellt.
            /// </summary>
            RightBottom,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "BottomRight" eingestellt.
            /// </summary>
            BottomRight,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "BottomCenter" eingestellt.
            /// </summary>
            BottomCenter,
            /// <summary>
            /// Die Position (ChartTitle)-Eigenschaft ist auf den Wert "BottomLeft" eingestellt.
            /// </summary>
            BottomLeft,
            
        }       
        /// <summary>
        /// Die Position-Eigenschaft des ChartTitle-elements spezifiziert die Position des Textes relativ zum Diagrammzeichnungsbereich.
        /// </summary>
        public PositionEnum Position
        {
            // The enum is cast from whatever GetProperty returns for "Position". The member names
            // must stay spelled as in the XML values for text-based conversion to map them.
            get { return (PositionEnum)GetProperty("Position", typeof(PositionEnum)); }
            set {  this.SetProperty<PositionEnum>("Position" ,value); }
        }
        /// <summary>
        /// Die DockToChartArea-Eigenschaft des ChartTitle-elements bestimmt, ob das Element relativ zum Zeichnungs- oder Diagrammbereich angedockt wird.
        /// </summary>
        public string DockToChartArea
        {
            // Kept as a plain string, not a typed reference; no check is made here that it names
            // an existing chart area.
            get { return (string)GetProperty("DockToChartArea", typeof(string)); }
            set { SetProperty("DockToChartArea", value); }
        }
       
        
        /// <summary>
        /// Die DockOutsideChartArea-Eigenschaft des ChartTitle-elements bestimmt, ob das Diagrammelement im oder außerhalb des Diagrammzeichnungsbereichs gedockt ist.
        /// </summary>
        public bool DockOutsideChartArea
        {
            get { return (bool)GetProperty("DockOutsideChartArea", typeof(bool)); }
            set {  this.SetProperty<bool>("DockOutsideChartArea" ,value); }
        }
        /// <summary>
        /// Die DockOffset-Eigenschaft des ChartTitle-elements bestimmt, in welchem Abstand der Elementbereich vom Diagrammbereich dargestellt wird.
        /// </summary>
        public int DockOffset
        {
            // Unboxing to int requires a boxed int from GetProperty. A missing value throws rather
            // than giving 0.
            get { return (int)GetProperty("DockOffset", typeof(int)); }
            set {  this.SetProperty<int>("DockOffset" ,value); }
        }
        /// <summary>
        /// Die ChartElementPosition-Eigenschaft des ChartTitle-elements ermöglicht die Platzierung eines Diagrammelements innerhalb oder relativ zum Diagrammrechteck.
        /// </summary>
        public ChartElementPosition ChartElementPosition
        {
            get { return (ChartElementPosition)GetProperty("ChartElementPosition", typeof(ChartElementPosition)); }
            set {  this.SetProperty<ChartElementPosition>("ChartElementPosition" ,value); }
        }
 
        /// <summary>
        /// Create-on-demand for ChartElementPosition. The position child exists after this call
        /// even if the caller sets nothing on it.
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
        /// Die ToolTip-Eigenschaft des ChartTitle-elements ermöglicht die Angabe des anzuzeigenden Tooltip-Texts.
        /// </summary>
        public string ToolTip
        {
            get { return (string)GetProperty("ToolTip", typeof(string)); }
            set { SetProperty("ToolTip", value); }
        }
       
        
        /// <summary>
        /// Die ActionInfo-Eigenschaft des ChartTitle-elements gibt alle Aktionen an, die auf das Berichtselement angewendet werden.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get { return (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo)); }
            set {  this.SetProperty<ActionInfo>("ActionInfo" ,value); }
        }
 
        /// <summary>
        /// Create-on-demand for ActionInfo. Calling it attaches an empty ActionInfo element to the
        /// title.
        /// </summary>
        public ActionInfo GetActionInfo()
        {
            var t = (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo));
            if (t != null)
                return t;
            else if (t == null)
            {            
                t = ActionInfo.Create();
                this.SetProperty<ActionInfo>("ActionInfo", t);
            }
            return t;
        }
        /// <summary>
        /// Aufzählung der zulässigen Werte der TextOrientation-Eigenschaft des ChartTitle-Elements.
        /// </summary>
        public enum TextOrientationEnum 
        {
            /// <summary>
            /// Die TextOrientation (ChartTitle)-Eigenschaft ist auf den Wert "Auto" eingestellt.
            /// </summary>
            Auto,
            /// <summary>
            /// Die TextOrientation (ChartTitle)-Eigenschaft ist auf den Wert "Horizontal" eingestellt.
            /// </summary>
            Horizontal,
            /// <summary>
            /// Die TextOrientation (ChartTitle)-Eigenschaft ist auf den Wert "Rotated90" eingestellt.
            /// </summary>
            Rotated90,
            /// <summary>
            /// Die TextOrientation (ChartTitle)-Eigenschaft ist auf den Wert "Rotated270" eingestellt.
            /// </summary>
            Rotated270,
            /// <summary>
            /// Die TextOrientation (ChartTitle)-Eigenschaft ist auf den Wert "Stacked" eingestellt.
            /// </summary>
            Stacked,
            
        }       
        /// <summary>
        /// Die TextOrientation-Eigenschaft des ChartTitle-elements gibt die Ausrichtung des Diagrammtitels an.
        /// </summary>
        public TextOrientationEnum TextOrientation
        {
            // Same rule as Position: the cast depends on GetProperty producing a
            // TextOrientationEnum value.
            get { return (TextOrientationEnum)GetProperty("TextOrientation", typeof(TextOrientationEnum)); }
            set {  this.SetProperty<TextOrientationEnum>("TextOrientation" ,value); }
        }
        /// <summary>
        /// ChartNoDataMessage hides this field with its own XmlName. Code that reads
        /// ChartTitle.XmlName always gets the ChartTitle name, even when working on a no-data
        /// message.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "ChartTitle";
    }
    /// <summary>
    /// Die ChartNoDataMessage-Eigenschaft des Datenelements definiert den Titel, der angezeigt wird, wenn keine Daten im angegebenen Datensatz enthalten sind.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ChartNoDataMessage : ChartTitle
    {
        /// <summary>ChartNoDataMessage-Konstruktor</summary>
        public ChartNoDataMessage(XElement ele) : base(ele) { }

        /// <summary>Konvertiert element in unser ChartNoDataMessage-Objekt</summary>
        public static implicit operator ChartNoDataMessage(XElement x)
        {
            // Casts to the subclass, so the factory must produce a ChartNoDataMessage, not a plain
            // ChartTitle, for this element name.
            return (ChartNoDataMessage)ReportFactory.Create(x, typeof(ChartNoDataMessage));
        }
                 
        /// <summary>Konvertiert unser ChartNoDataMessage-Objekt in ein XElement-Element</summary>
        public static implicit operator XElement(ChartNoDataMessage x) { return x.XEle; }
         
        
        /// <summary>
        /// "new" hides ChartTitle.Create. Only calls made through this type produce a
        /// ChartNoDataMessage element; a call through ChartTitle would produce the wrong element
        /// name.
        /// </summary>
        public static new XElement Create()
        {
            var element = new XElement(XmlName);   
            return element;
        }
        
        /// <summary>
        /// Hides the base XmlName. Static members bind at compile time, so each class's Create uses
        /// its own name. All inherited instance properties operate on an element with this name.
        /// </summary>
        public static new readonly XName XmlName = nsRDL + "ChartNoDataMessage";
    }
}
