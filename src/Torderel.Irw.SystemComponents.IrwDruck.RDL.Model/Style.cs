/*
 * Wraps an RDL Style element and exposes its formatting settings (borders, background, font, text
 * layout, padding and shadow) as typed properties backed by child elements. Each nested element
 * comes in two forms: the property returns null when the child is absent, while the matching Get
 * method creates and stores an empty child first. CreateFont combines GetFontStyle,
 * GetFontfamilyName and GetFontSize into a System.Drawing.Font. The AsBorder methods merge one
 * side border over the general Border, and GetPadding returns the four paddings in millimeters.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Style : ReportBase
    {
        #region construction

        public Style(XElement ele)
            : base(ele)
        {
        }
        #endregion

        #region conversion

        /// <summary>
        /// ReportFactory picks the wrapper type, and the cast requires a Style.
        /// </summary>
        public static implicit operator Style(XElement x)
        {
            return (Style)ReportFactory.Create(x, typeof(Style));
        }

        public static implicit operator XElement(Style x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Returns only the empty element. Wrapping happens when the element is converted to Style.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(Style.XmlName);
        }

        #endregion

        public static readonly XName XmlName = ReportBase.nsRDL + "Style";
        #region public Border Border
        /// <summary>
        /// May be null when the element has no Border child. GetBorder is the variant that creates
        /// one.
        /// </summary>
        public Border Border
        {
            get { return (Border)GetProperty("Border", typeof(Border)); }
            set { this.SetProperty<Border>("Border", value); }
        }
        /// <summary>
        /// Looks the Border up first and returns it if present. Otherwise an empty Border element
        /// is created, wrapped, stored with SetProperty and returned. The second null test is
        /// reached only when the lookup gave null.
        /// </summary>
        public Border GetBorder()
        {
            Border val = (Border)GetProperty("Border", typeof(Border));
            if (val != null)
                return val;
            if (val == null)
            {
                // Border.Create returns an XElement, and assigning it to val runs Border's
                // implicit operator, which wraps it through ReportFactory.
                val = Border.Create();
                this.SetProperty<Border>("Border", val);
            }
            return val;
        }
        #endregion
        #region public TopBorder TopBorder
        /// <summary>
        /// Null when there is no TopBorder child. TopBorderAsBorder turns a present one into a full
        /// Border.
        /// </summary>
        public TopBorder TopBorder
        {
            get { return (TopBorder)GetProperty("TopBorder", typeof(TopBorder)); }
            set { this.SetProperty<TopBorder>("TopBorder", value); }
        }
        /// <summary>
        /// Same lookup-or-create order as GetBorder, applied to the TopBorder child.
        /// </summary>
        public TopBorder GetTopBorder()
        {
            TopBorder val = (TopBorder)GetProperty("TopBorder", typeof(TopBorder));
            if (val != null)
                return val;
            if (val == null)
            {
                // The XElement from TopBorder.Create becomes a TopBorder through its implicit
                // operator.
                val = TopBorder.Create();
                this.SetProperty<TopBorder>("TopBorder", val);
            }
            return val;
        }
        #endregion
        #region public BottomBorder BottomBorder
        public BottomBorder BottomBorder
        {
            get { return (BottomBorder)GetProperty("BottomBorder", typeof(BottomBorder)); }
            set { this.SetProperty<BottomBorder>("BottomBorder", value); }
        }
        /// <summary>
        /// Returns the existing BottomBorder, or creates, stores and returns an empty one when it
        /// is missing.
        /// </summary>
        public BottomBorder GetBottomBorder()
        {
            BottomBorder val = (BottomBorder)GetProperty("BottomBorder", typeof(BottomBorder));
            if (val != null)
                return val;
            if (val == null)
            {
                val = BottomBorder.Create();
                this.SetProperty<BottomBorder>("BottomBorder", val);
            }
            return val;
        }
        #endregion
        #region public LeftBorder LeftBorder
        public LeftBorder LeftBorder
        {
            get { return (LeftBorder)GetProperty("LeftBorder", typeof(LeftBorder)); }
            set { this.SetProperty<LeftBorder>("LeftBorder", value); }
        }
        /// <summary>
        /// Lookup-or-create for LeftBorder, following the same steps as GetBorder.
        /// </summary>
        public LeftBorder GetLeftBorder()
        {
            LeftBorder val = (LeftBorder)GetProperty("LeftBorder", typeof(LeftBorder));
            if (val != null)
                return val;
            if (val == null)
            {
                val = LeftBorder.Create();
                this.SetProperty<LeftBorder>("LeftBorder", val);
            }
            return val;
        }
        #endregion
        #region public RightBorder RightBorder
        public RightBorder RightBorder
        {
            get { return (RightBorder)GetProperty("RightBorder", typeof(RightBorder)); }
            set { this.SetProperty<RightBorder>("RightBorder", value); }
        }
        /// <summary>
        /// Lookup-or-create for RightBorder. The empty element is wrapped through RightBorder's
        /// implicit operator before it is stored.
        /// </summary>
        public RightBorder GetRightBorder()
        {
            RightBorder val = (RightBorder)GetProperty("RightBorder", typeof(RightBorder));
            if (val != null)
                return val;
            if (val == null)
            {
                val = RightBorder.Create();
                this.SetProperty<RightBorder>("RightBorder", val);
            }
            return val;
        }
        #endregion
        #region public RDLColor BackgroundColor
        public RDLColor BackgroundColor
        {
            get { return (RDLColor)GetProperty("BackgroundColor", typeof(RDLColor)); }
            set { SetProperty("BackgroundColor", value); }
        }
        #endregion
        #region public BackgroundGradientTypeEnum BackgroundGradientType
        /// <summary>
        /// BackgroundGradientType
        /// </summary>
        public enum BackgroundGradientTypeEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// None
            /// </summary>
            None,
            /// <summary>
            /// LeftRight
            /// </summary>
            LeftRight,
            /// <summary>
            /// TopBottom
            /// </summary>
            TopBottom,
            /// <summary>
            /// Center
            /// </summary>
            Center,
            /// <summary>
            /// DiagonalLeft
            /// </summary>
            DiagonalLeft,
            /// <summary>
            /// DiagonalRight
            /// </summary>
            DiagonalRight,
            /// <summary>
            /// HorizontalCenter
            /// </summary>
            HorizontalCenter,
            /// <summary>
            /// VerticalCenter
            /// </summary>
            VerticalCenter,
        }
        /// <summary>
        /// Enum properties like this one read through GetProperty with the enum type and write
        /// through the generic SetProperty&lt;T&gt;. String, color and size properties use the
        /// non-generic SetProperty.
        /// </summary>
        public BackgroundGradientTypeEnum BackgroundGradientType
        {
            get { return (BackgroundGradientTypeEnum)GetProperty("BackgroundGradientType", typeof(BackgroundGradientTypeEnum)); }
            set { this.SetProperty<BackgroundGradientTypeEnum>("BackgroundGradientType", value); }
        }
        #endregion
        #region public RDLColor BackgroundGradientEndColor
        public RDLColor BackgroundGradientEndColor
        {
            get { return (RDLColor)GetProperty("BackgroundGradientEndColor", typeof(RDLColor)); }
            set { SetProperty("BackgroundGradientEndColor", value); }
        }
        #endregion
        #region public BackgroundImage BackgroundImage
        /// <summary>
        /// Returns only the wrapper. The image itself is loaded by BackgroundImage.GetImage, which
        /// decides by its Source how to find it.
        /// </summary>
        public BackgroundImage BackgroundImage
        {
            get { return (BackgroundImage)GetProperty("BackgroundImage", typeof(BackgroundImage)); }
            set { this.SetProperty<BackgroundImage>("BackgroundImage", value); }
        }
        /// <summary>
        /// Creates an empty BackgroundImage element when none is stored. The XElement from
        /// BackgroundImage.Create is wrapped through its implicit operator before SetProperty
        /// stores it.
        /// </summary>
        public BackgroundImage GetBackgroundImage()
        {
            BackgroundImage val = (BackgroundImage)GetProperty("BackgroundImage", typeof(BackgroundImage));
            if (val != null)
                return val;
            if (val == null)
            {
                val = BackgroundImage.Create();
                this.SetProperty<BackgroundImage>("BackgroundImage", val);
            }
            return val;
        }
        #endregion
        #region public FontStyleEnum FontStyle
        /// <summary>
        /// FontStyle
        /// </summary>
        public enum FontStyleEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// Normal
            /// </summary>
            Normal,
            /// <summary>
            /// Italic
            /// </summary>
            Italic,
        }
        /// <summary>
        /// Only Italic affects GetFontStyle. Normal and Default both leave the drawing style
        /// without the italic flag.
        /// </summary>
        public FontStyleEnum FontStyle
        {
            get { return (FontStyleEnum)GetProperty("FontStyle", typeof(FontStyleEnum)); }
            set { this.SetProperty<FontStyleEnum>("FontStyle", value); }
        }
        #endregion
        #region public string FontFamily
        /// <summary>
        /// Returns the stored text unchanged. GetFontfamilyName replaces a blank value with Arial.
        /// </summary>
        public string FontFamily
        {
            get { return (string)GetProperty("FontFamily", typeof(string)); }
            set { SetProperty("FontFamily", value); }
        }
        #endregion
        #region public RDLSize FontSize
        /// <summary>
        /// Null when no size is stored, in which case GetFontSize uses 10pt.
        /// </summary>
        public RDLSize FontSize
        {
            get { return GetPropertyRDLSize("FontSize", typeof(RDLSize)); }
            set { SetProperty("FontSize", value); }
        }
        #endregion
        #region public FontWeightEnum FontWeight
        /// <summary>
        /// FontWeight
        /// </summary>
        public enum FontWeightEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// Thin
            /// </summary>
            Thin,
            /// <summary>
            /// ExtraLight
            /// </summary>
            ExtraLight,
            /// <summary>
            /// Light
            /// </summary>
            Light,
            /// <summary>
            /// Normal
            /// </summary>
            Normal,
            /// <summary>
            /// Medium
            /// </summary>
            Medium,
            /// <summary>
            /// SemiBold
            /// </summary>
            SemiBold,
            /// <summary>
            /// Bold
            /// </summary>
            Bold,
            /// <summary>
            /// ExtraBold
            /// </summary>
            ExtraBold,
            /// <summary>
            /// Heavy
            /// </summary>
            Heavy,
        }
        /// <summary>
        /// GetFontStyle sets the bold flag only for exactly Bold. SemiBold, ExtraBold, Heavy and
        /// all lighter weights give no bold flag.
        /// </summary>
        public FontWeightEnum FontWeight
        {
            get { return (FontWeightEnum)GetProperty("FontWeight", typeof(FontWeightEnum)); }
            set { this.SetProperty<FontWeightEnum>("FontWeight", value); }
        }
        #endregion
        #region public string Format
        public string Format
        {
            get { return (string)GetProperty("Format", typeof(string)); }
            set { SetProperty("Format", value); }
        }
        #endregion
        #region public TextDecorationEnum TextDecoration
        /// <summary>
        /// TextDecoration
        /// </summary>
        public enum TextDecorationEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// None
            /// </summary>
            None,
            /// <summary>
            /// Underline
            /// </summary>
            Underline,
            /// <summary>
            /// Overline
            /// </summary>
            Overline,
            /// <summary>
            /// LineThrough
            /// </summary>
            LineThrough,
        }
        public TextDecorationEnum TextDecoration
        {
            get { return (TextDecorationEnum)GetProperty("TextDecoration", typeof(TextDecorationEnum)); }
            set { this.SetProperty<TextDecorationEnum>("TextDecoration", value); }
        }
        #endregion
        #region public TextAlignEnum TextAlign
        /// <summary>
        /// TextAlign
        /// </summary>
        public enum TextAlignEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// General
            /// </summary>
            General,
            /// <summary>
            /// Left
            /// </summary>
            Left,
            /// <summary>
            /// Center
            /// </summary>
            Center,
            /// <summary>
            /// Right
            /// </summary>
            Right,
        }
        public TextAlignEnum TextAlign
        {
            get { return (TextAlignEnum)GetProperty("TextAlign", typeof(TextAlignEnum)); }
            set { this.SetProperty<TextAlignEnum>("TextAlign", value); }
        }
        #endregion
        #region public VerticalAlignEnum VerticalAlign
        /// <summary>
        /// VerticalAlign
        /// </summary>
        public enum VerticalAlignEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// Top
            /// </summary>
            Top,
            /// <summary>
            /// Middle
            /// </summary>
            Middle,
            /// <summary>
            /// Bottom
            /// </summary>
            Bottom,
        }
        public VerticalAlignEnum VerticalAlign
        {
            get { return (VerticalAlignEnum)GetProperty("VerticalAlign", typeof(VerticalAlignEnum)); }
            set { this.SetProperty<VerticalAlignEnum>("VerticalAlign", value); }
        }
        #endregion
        #region public RDLColor Color
        public RDLColor Color
        {
            get { return (RDLColor)GetProperty("Color", typeof(RDLColor)); }
            set { SetProperty("Color", value); }
        }
        #endregion
        #region public RDLSize PaddingLeft
        /// <summary>
        /// The four paddings are independent sizes. GetPadding reads all four and converts each one
        /// to millimeters.
        /// </summary>
        public RDLSize PaddingLeft
        {
            get { return GetPropertyRDLSize("PaddingLeft", typeof(RDLSize)); }
            set { SetProperty("PaddingLeft", value); }
        }
        #endregion
        #region public RDLSize PaddingRight
        public RDLSize PaddingRight
        {
            get { return GetPropertyRDLSize("PaddingRight", typeof(RDLSize)); }
            set { SetProperty("PaddingRight", value); }
        }
        #endregion
        #region public RDLSize PaddingTop
        public RDLSize PaddingTop
        {
            get { return GetPropertyRDLSize("PaddingTop", typeof(RDLSize)); }
            set { SetProperty("PaddingTop", value); }
        }
        #endregion
        #region public RDLSize PaddingBottom
        public RDLSize PaddingBottom
        {
            get { return GetPropertyRDLSize("PaddingBottom", typeof(RDLSize)); }
            set { SetProperty("PaddingBottom", value); }
        }
        #endregion
        #region public RDLSize LineHeight
        public RDLSize LineHeight
        {
            get { return GetPropertyRDLSize("LineHeight", typeof(RDLSize)); }
            set { SetProperty("LineHeight", value); }
        }
        #endregion
        #region public DirectionEnum Direction
        /// <summary>
        /// Direction
        /// </summary>
        public enum DirectionEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// LTR
            /// </summary>
            LTR,
            /// <summary>
            /// RTL
            /// </summary>
            RTL,
        }
        public DirectionEnum Direction
        {
            get { return (DirectionEnum)GetProperty("Direction", typeof(DirectionEnum)); }
            set { this.SetProperty<DirectionEnum>("Direction", value); }
        }
        #endregion
        #region public WritingModeEnum WritingMode
        /// <summary>
        /// WritingMode
        /// </summary>
        public enum WritingModeEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// Horizontal
            /// </summary>
            Horizontal,
            /// <summary>
            /// Vertical
            /// </summary>
            Vertical,
            /// <summary>
            /// Rotate270
            /// </summary>
            Rotate270,
        }
        public WritingModeEnum WritingMode
        {
            get { return (WritingModeEnum)GetProperty("WritingMode", typeof(WritingModeEnum)); }
            set { this.SetProperty<WritingModeEnum>("WritingMode", value); }
        }
        #endregion
        #region public string Language
        public string Language
        {
            get { return (string)GetProperty("Language", typeof(string)); }
            set { SetProperty("Language", value); }
        }
        #endregion
        #region public CalendarEnum Calendar
        /// <summary>
        /// Calendar
        /// </summary>
        public enum CalendarEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// Gregorian
            /// </summary>
            Gregorian,
            /// <summary>
            /// GregorianArabic
            /// </summary>
            GregorianArabic,
            /// <summary>
            /// GregorianMiddleEastFrench
            /// </summary>
            GregorianMiddleEastFrench,
            /// <summary>
            /// GregorianTransliteratedEnglish
            /// </summary>
            GregorianTransliteratedEnglish,
            /// <summary>
            /// GregorianTransliteratedFrench
            /// </summary>
            GregorianTransliteratedFrench,
            /// <summary>
            /// GregorianUSEnglish
            /// </summary>
            GregorianUSEnglish,
            /// <summary>
            /// Hebrew
            /// </summary>
            Hebrew,
            /// <summary>
            /// Hijri
            /// </summary>
            Hijri,
            /// <summary>
            /// Japanese
            /// </summary>
            Japanese,
            /// <summary>
            /// Korean
            /// </summary>
            Korean,
            /// <summary>
            /// Taiwan
            /// </summary>
            Taiwan,
            /// <summary>
            /// ThaiBuddhist
            /// </summary>
            ThaiBuddhist,
        }
        public CalendarEnum Calendar
        {
            get { return (CalendarEnum)GetProperty("Calendar", typeof(CalendarEnum)); }
            set { this.SetProperty<CalendarEnum>("Calendar", value); }
        }
        #endregion
        #region public string NumeralLanguage
        public string NumeralLanguage
        {
            get { return (string)GetProperty("NumeralLanguage", typeof(string)); }
            set { SetProperty("NumeralLanguage", value); }
        }
        #endregion
        #region public int NumeralVariant
        public int NumeralVariant
        {
            // Unlike the enum and size properties, this value is unboxed directly to int from the
            // result of GetProperty.
            get { return (int)GetProperty("NumeralVariant", typeof(int)); }
            set { this.SetProperty<int>("NumeralVariant", value); }
        }
        #endregion
        #region public TextEffectEnum TextEffect
        /// <summary>
        /// TextEffect
        /// </summary>
        public enum TextEffectEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// None
            /// </summary>
            None,
            /// <summary>
            /// Shadow
            /// </summary>
            Shadow,
            /// <summary>
            /// Emboss
            /// </summary>
            Emboss,
            /// <summary>
            /// Embed
            /// </summary>
            Embed,
            /// <summary>
            /// Frame
            /// </summary>
            Frame,
        }
        public TextEffectEnum TextEffect
        {
            get { return (TextEffectEnum)GetProperty("TextEffect", typeof(TextEffectEnum)); }
            set { this.SetProperty<TextEffectEnum>("TextEffect", value); }
        }
        #endregion
        #region public BackgroundHatchTypeEnum BackgroundHatchType
        /// <summary>
        /// BackgroundHatchType
        /// </summary>
        public enum BackgroundHatchTypeEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// None
            /// </summary>
            None,
            /// <summary>
            /// BackwardDiagonal
            /// </summary>
            BackwardDiagonal,
            /// <summary>
            /// Cross
            /// </summary>
            Cross,
            /// <summary>
            /// DarkDownwardDiagonal
            /// </summary>
            DarkDownwardDiagonal,
            /// <summary>
            /// DarkHorizontal
            /// </summary>
            DarkHorizontal,
            /// <summary>
            /// DarkUpwardDiagonal
            /// </summary>
            DarkUpwardDiagonal,
            /// <summary>
            /// DarkVertical
            /// </summary>
            DarkVertical,
            /// <summary>
            /// DashedDownwardDiagonal
            /// </summary>
            DashedDownwardDiagonal,
            /// <summary>
            /// DashedHorizontal
            /// </summary>
            DashedHorizontal,
            /// <summary>
            /// DashedUpwardDiagonal
            /// </summary>
            DashedUpwardDiagonal,
            /// <summary>
            /// DashedVertical
            /// </summary>
            DashedVertical,
            /// <summary>
            /// DiagonalBrick
            /// </summary>
            DiagonalBrick,
            /// <summary>
            /// DiagonalCross
            /// </summary>
            DiagonalCross,
            /// <summary>
            /// Divot
            /// </summary>
            Divot,
            /// <summary>
            /// DottedDiamond
            /// </summary>
            DottedDiamond,
            /// <summary>
            /// DottedGrid
            /// </summary>
            DottedGrid,
            /// <summary>
            /// ForwardDiagonal
            /// </summary>
            ForwardDiagonal,
            /// <summary>
            /// Horizontal
            /// </summary>
            Horizontal,
            /// <summary>
            /// HorizontalBrick
            /// </summary>
            HorizontalBrick,
            /// <summary>
            /// LargeCheckerBoard
            /// </summary>
            LargeCheckerBoard,
            /// <summary>
            /// LargeConfetti
            /// </summary>
            LargeConfetti,
            /// <summary>
            /// LargeGrid
            /// </summary>
            LargeGrid,
            /// <summary>
            /// LightDownwardDiagonal
            /// </summary>
            LightDownwardDiagonal,
            /// <summary>
            /// LightHorizontal
            /// </summary>
            LightHorizontal,
            /// <summary>
            /// LightUpwardDiagonal
            /// </summary>
            LightUpwardDiagonal,
            /// <summary>
            /// LightVertical
            /// </summary>
            LightVertical,
            /// <summary>
            /// NarrowHorizontal
            /// </summary>
            NarrowHorizontal,
            /// <summary>
            /// NarrowVertical
            /// </summary>
            NarrowVertical,
            /// <summary>
            /// OutlinedDiamond
            /// </summary>
            OutlinedDiamond,
            /// <summary>
            /// Percent05
            /// </summary>
            Percent05,
            /// <summary>
            /// Percent10
            /// </summary>
            Percent10,
            /// <summary>
            /// Percent20
            /// </summary>
            Percent20,
            /// <summary>
            /// Percent25
            /// </summary>
            Percent25,
            /// <summary>
            /// Percent30
            /// </summary>
            Percent30,
            /// <summary>
            /// Percent40
            /// </summary>
            Percent40,
            /// <summary>
            /// Percent50
            /// </summary>
            Percent50,
            /// <summary>
            /// Percent60
            /// </summary>
            Percent60,
            /// <summary>
            /// Percent70
            /// </summary>
            Percent70,
            /// <summary>
            /// Percent75
            /// </summary>
            Percent75,
            /// <summary>
            /// Percent80
            /// </summary>
            Percent80,
            /// <summary>
            /// Percent90
            /// </summary>
            Percent90,
            /// <summary>
            /// Plaid
            /// </summary>
            Plaid,
            /// <summary>
            /// Shingle
            /// </summary>
            Shingle,
            /// <summary>
            /// SmallCheckerBoard
            /// </summary>
            SmallCheckerBoard,
            /// <summary>
            /// SmallConfetti
            /// </summary>
            SmallConfetti,
            /// <summary>
            /// SmallGrid
            /// </summary>
            SmallGrid,
            /// <summary>
            /// SolidDiamond
            /// </summary>
            SolidDiamond,
            /// <summary>
            /// Sphere
            /// </summary>
            Sphere,
            /// <summary>
            /// Trellis
            /// </summary>
            Trellis,
            /// <summary>
            /// Vertical
            /// </summary>
            Vertical,
            /// <summary>
            /// Wave
            /// </summary>
            Wave,
            /// <summary>
            /// Weave
            /// </summary>
            Weave,
            /// <summary>
            /// WideDownwardDiagonal
            /// </summary>
            WideDownwardDiagonal,
            /// <summary>
            /// WideUpwardDiagonal
            /// </summary>
            WideUpwardDiagonal,
            /// <summary>
            /// ZigZag
            /// </summary>
            ZigZag,
        }
        public BackgroundHatchTypeEnum BackgroundHatchType
        {
            get { return (BackgroundHatchTypeEnum)GetProperty("BackgroundHatchType", typeof(BackgroundHatchTypeEnum)); }
            set { this.SetProperty<BackgroundHatchTypeEnum>("BackgroundHatchType", value); }
        }
        #endregion
        #region public RDLColor ShadowColor
        /// <summary>
        /// Shadow color and offset are stored and returned only. Nothing in this class turns them
        /// into drawing objects.
        /// </summary>
        public RDLColor ShadowColor
        {
            get { return (RDLColor)GetProperty("ShadowColor", typeof(RDLColor)); }
            set { SetProperty("ShadowColor", value); }
        }
        #endregion
        #region public RDLSize ShadowOffset
        public RDLSize ShadowOffset
        {
            get { return GetPropertyRDLSize("ShadowOffset", typeof(RDLSize)); }
            set { SetProperty("ShadowOffset", value); }
        }
        #endregion

        /// <summary>
        /// Builds the font in points from the requested style, family name and size. When the
        /// family is installed but lacks the requested style, the style is adjusted so the Font
        /// constructor gets a combination the family supports.
        /// </summary>
        public Font CreateFont()
        {
            // The style is worked out before the family lookup because the availability checks
            // below test it.
            FontStyle fStyle = GetFontStyle();
            string fontfamilyname = GetFontfamilyName();

            // The family is looked up by exact, case-sensitive name among the installed families.
            // If none matches, fontfamily is null and the requested style is kept unchanged.
            // System.Drawing.FontFamily is spelled out because the bare name FontFamily in an
            // expression binds to the string property.
            FontFamily fontfamily = System.Drawing.FontFamily.Families.FirstOrDefault(ff => ff.Name == fontfamilyname);
            if( fontfamily != null && !fontfamily.IsStyleAvailable(fStyle) )
            {
                // Enum.GetValues returns FontStyle values in ascending order (Regular, Bold,
                // Italic, Underline, Strikeout), so this picks the lowest style the family
                // supports. If the family supports none, FirstOrDefault yields the zero value,
                // Regular.
                FontStyle fontstyleavailable = ((FontStyle[])Enum.GetValues(typeof(FontStyle))).Cast<FontStyle>().FirstOrDefault(fontfamily.IsStyleAvailable);
                // Suppose Italic is requested on a family offering only Bold: fontstyleavailable
                // is Bold, Italic|Bold is unavailable, and Bold alone is used. Requesting Regular
                // on that family gives Regular|Bold, which is available, so Bold is used.
                if (!fontfamily.IsStyleAvailable(fStyle | fontstyleavailable))
                    // Modifikator nicht Style machbar, dann eine Standard Style nehmen, falls vorhanden.
                    fStyle = fontstyleavailable;
                else
                    // Falls moeglich beide Modifikatoren zusamen nehmen.
                    fStyle |= fontstyleavailable;
            }

            // The size is taken in points, the unit passed to the Font constructor below.
            float fFontSize = GetFontSize();

            // The requested family name is passed here, not the matched FontFamily object, so an
            // unmatched name still reaches the constructor.
            return new Font(fontfamilyname, fFontSize, fStyle, GraphicsUnit.Point);
        }

        /// <summary>
        /// Gibt die Schriftgroesse in Point zurueck.
        /// </summary>
        public float GetFontSize()
        {
            // A FontSize of 12pt gives 12. A missing FontSize gives 10 from the fallback before
            // the conversion.
            float fFontSize = (FontSize ?? new RDLSize("10pt")).ToUnitType(RDLSize.UnitType.point);
            // Immer Point, ToPoint gibt so wie convert in rdl die absolute Groesse. Seite Breitear als z.b. em

            return fFontSize;
        }

        /// <summary>
        /// Gibt den Namen der Schriftart zurueck.
        /// </summary>
        public string GetFontfamilyName()
        {
            string fontfamilyname = "Arial";
            // Names that are empty or whitespace only count as absent, so they also give Arial.
            if (!string.IsNullOrWhiteSpace(FontFamily))
                fontfamilyname = FontFamily;
            return fontfamilyname;
        }

        /// <summary>
        /// Gibt den Styl der Schrfteart zurueck.
        /// </summary>
        public FontStyle GetFontStyle()
        {
            // The type is qualified because the bare FontStyle here would bind to the
            // FontStyleEnum property. Flags are ORed onto Regular, whose value is zero.
            FontStyle fontStyle = System.Drawing.FontStyle.Regular;
            if (FontWeight == FontWeightEnum.Bold)
                fontStyle |= System.Drawing.FontStyle.Bold;
            if ((TextDecoration & TextDecorationEnum.Underline) == TextDecorationEnum.Underline)
                fontStyle |= System.Drawing.FontStyle.Underline;
            if ((TextDecoration & TextDecorationEnum.LineThrough) == TextDecorationEnum.LineThrough)
                fontStyle |= System.Drawing.FontStyle.Strikeout;
            // Italic is the only FontStyleEnum value with an effect here. CreateFont may still
            // change the combined result when the family lacks it.
            if (FontStyle == FontStyleEnum.Italic)
                fontStyle |= System.Drawing.FontStyle.Italic;
            return fontStyle;
        }

        /// <summary>
        /// Default Style
        /// </summary>
        public static Style DefaultStyle
        {
            // Calls ReportCreator.CreateDefaultStyle on every access, and nothing is cached in
            // this class.
            get
            {
                return ReportCreator.CreateDefaultStyle();
            }
        }

        /// <summary>
        /// Kombiniert LeftBorder mit den allgemeinen Border.
        /// </summary>
        public Border LeftBorderAsBorder()
        {
            // With no LeftBorder child the result is null rather than the general Border. With
            // one, Combine works on a copy of the general Border, or on a new element when Border
            // is null, so edits to the result leave this style's elements unchanged.
            if (LeftBorder == null)
                return null;
            // LeftBorder converts to XElement through its implicit operator to fill Combine's
            // sideborder parameter.
            return Border.Combine(Border, LeftBorder);
        }

        /// <summary>
        /// Kombiniert RightBorder mit den allgemeinen Border.
        /// </summary>
        public Border RightBorderAsBorder()
        {
            // Null without a RightBorder child. Otherwise the right side's set values override a
            // copy of the general Border.
            if (RightBorder == null)
                return null;
            return Border.Combine(Border, RightBorder);
        }

        /// <summary>
        /// Kombiniert TopBorder mit den allgemeinen Border.
        /// </summary>
        public Border TopBorderAsBorder()
        {
            // Null without a TopBorder child. Otherwise the top side's Style, Width and Color take
            // precedence wherever they are set and not default.
            if (TopBorder == null)
                return null;
            return Border.Combine(Border, TopBorder);
        }

        /// <summary>
        /// Kobiniert BottomBorder mit den allgemeinen Border.
        /// </summary>
        public Border BottomBorderAsBorder()
        {
            // Null without a BottomBorder child. Otherwise the result is a new Border, detached
            // from this style, with the bottom side's values laid over the general ones.
            if (BottomBorder == null)
                return null;
            return Border.Combine(Border, BottomBorder);
        }

        /// <summary>
        /// Rueckgabe der Padddings in mm.
        /// </summary>
        public PaddingF GetPadding()
        {
            // The argument order is left, top, right, bottom. Each missing padding becomes a
            // default-constructed RDLSize before ToMM converts it.
            return new PaddingF((PaddingLeft ?? new RDLSize()).ToMM(), (PaddingTop ?? new RDLSize()).ToMM(), (PaddingRight ?? new RDLSize()).ToMM(), (PaddingBottom ?? new RDLSize()).ToMM());
        }
    }
}
