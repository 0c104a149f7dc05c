/*
 * Wraps an RDL Page element, the page setup of a section, as a typed object whose properties read
 * and write its child elements through the base class's GetProperty and SetProperty. Implicit
 * conversions turn an XElement into a Page through ReportFactory and turn a Page back into its
 * underlying element, and Create makes a bare Page element in the nsRDL namespace. GetPageHeader,
 * GetPageFooter and GetStyle attach a new child when none exists, while the plain properties
 * return only what is there. GetRect turns the page size and margins into a rectangle, and
 * GetBodyRect narrows that rectangle by the header and footer heights.
 */
using System.Drawing;
using System.Xml.Schema;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class Page
        : ReportBase
    {
        public Page(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Goes through ReportFactory rather than the constructor, so the cast yields whatever
        /// wrapper the factory makes for the element. The explicit cast throws InvalidCastException
        /// if that wrapper is not a Page.
        /// </summary>
        public static implicit operator Page(XElement x)
        {
            return (Page)ReportFactory.Create(x, typeof(Page));
        }

        public static implicit operator XElement(Page x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Hides the inherited XmlName. Create builds elements with this name, and the 2008 report
        /// conversion moves the element with this name into the new section.
        /// </summary>
        new public static readonly XName XmlName = nsRDL + "Page";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }


        #region Eigenschaften
        public PageHeader PageHeader
        {
            get
            {
                return (PageHeader)GetProperty("PageHeader", typeof(PageHeader));
            }
            set
            {
                SetProperty("PageHeader", value);
            }
        }

        /// <summary>
        /// Unlike the PageHeader getter, this never returns null. If the page has no header, a new
        /// PageHeader element is created, stored via SetProperty and returned, so calling it can
        /// change the document.
        /// </summary>
        public PageHeader GetPageHeader()
        {
            PageHeader prop = (PageHeader)GetProperty("PageHeader", typeof(PageHeader));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (PageHeader)PageHeader.Create();
                SetProperty("PageHeader", prop);
            }
            return prop;
        }

        public PageFooter PageFooter
        {
            get
            {
                return (PageFooter)GetProperty("PageFooter", typeof(PageFooter));
            }
            set
            {
                SetProperty("PageFooter", value);
            }
        }

        /// <summary>
        /// Same get-or-create pattern as GetPageHeader, applied to the footer.
        /// </summary>
        public PageFooter GetPageFooter()
        {
            PageFooter prop = (PageFooter)GetProperty("PageFooter", typeof(PageFooter));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (PageFooter)PageFooter.Create();
                SetProperty("PageFooter", prop);
            }
            return prop;
        }

        /// <summary>
        /// GetRect treats a null result here as a missing height and substitutes a default size.
        /// </summary>
        public RDLSize PageHeight
        {
            get
            {
                return GetPropertyRDLSize("PageHeight", typeof(RDLSize));
            }
            set
            {
                SetProperty("PageHeight", value);
            }
        }

        public RDLSize PageWidth
        {
            get
            {
                return GetPropertyRDLSize("PageWidth", typeof(RDLSize));
            }
            set
            {
                SetProperty("PageWidth", value);
            }
        }

        public RDLSize InteractiveHeight
        {
            get
            {
                return GetPropertyRDLSize("InteractiveHeight", typeof(RDLSize));
            }
            set
            {
                SetProperty("InteractiveHeight", value);
            }
        }

        public RDLSize InteractiveWidth
        {
            get
            {
                return GetPropertyRDLSize("InteractiveWidth", typeof(RDLSize));
            }
            set
            {
                SetProperty("InteractiveWidth", value);
            }
        }

        /// <summary>
        /// The four margins feed GetRect. Each null margin there falls back to the same default as
        /// a missing page size.
        /// </summary>
        public RDLSize LeftMargin
        {
            get
            {
                return GetPropertyRDLSize("LeftMargin", typeof(RDLSize)); ;
            }
            set
            {
                SetProperty("LeftMargin", value);
            }
        }

        public RDLSize RightMargin
        {
            get
            {
                return GetPropertyRDLSize("RightMargin", typeof(RDLSize));
            }
            set
            {
                SetProperty("RightMargin", value);
            }
        }

        public RDLSize TopMargin
        {
            get
            {
                return GetPropertyRDLSize("TopMargin", typeof(RDLSize));
            }
            set
            {
                SetProperty("TopMargin", value);
            }
        }

        public RDLSize BottomMargin
        {
            get
            {
                return GetPropertyRDLSize("BottomMargin", typeof(RDLSize)); ;
            }
            set
            {
                SetProperty("BottomMargin", value);
            }
        }

        /// <summary>
        /// Unboxes GetProperty's result directly, so the getter needs a stored int; a null result
        /// would throw NullReferenceException.
        /// </summary>
        public int Columns
        {
            get
            {
                return (int)GetProperty("Columns", typeof(int));
            }
            set
            {
                SetProperty("Columns", value);
            }
        }

        public RDLSize ColumnSpacing
        {
            get
            {
                return GetPropertyRDLSize("ColumnSpacing", typeof(RDLSize)); ;
            }
            set
            {
                SetProperty("ColumnSpacing", value);
            }
        }

        public Style Style
        {
            get
            {
                return (Style)GetProperty("Style", typeof(Style));
            }
            set
            {
                SetProperty("Style", value);
            }
        }

        /// <summary>
        /// Get-or-create like GetPageHeader: a missing Style element is added to the page before it
        /// is returned.
        /// </summary>
        public Style GetStyle()
        {
            Style prop = (Style)GetProperty("Style", typeof(Style));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (Style)Style.Create();
                SetProperty("Style", prop);
            }
            return prop;
        }
        #endregion

        // Methoden
        public System.Drawing.RectangleF GetRect()
        {
            // Builds the full page at the origin from PageWidth and PageHeight. Any missing value
            // becomes new RDLSize().ToMM() cast back to RDLSize, and each RDLSize reaches the
            // RectangleF constructor through its conversion to float.
            var pageRect = new RectangleF(0, 0, (RDLSize)(PageWidth ?? (RDLSize)new RDLSize().ToMM()), (RDLSize)(PageHeight ?? (RDLSize)new RDLSize().ToMM()));
            // AddMargin receives the margins in left, top, right, bottom order, with the same
            // fallback for missing ones. Its result, not the bare page, is what GetRect returns,
            // and GetAbsoluteRect and GetBodyRect both build on it.
            pageRect = pageRect.AddMargin((RDLSize)(LeftMargin ?? (RDLSize)new RDLSize().ToMM()),
                                        (RDLSize)(TopMargin ?? (RDLSize)new RDLSize().ToMM()),
                                        (RDLSize)(RightMargin ?? (RDLSize)new RDLSize().ToMM()),
                                        (RDLSize)(BottomMargin ?? (RDLSize)new RDLSize().ToMM()));
            return pageRect;
        }

        /// <summary>
        /// Gibt das absolute Rechteck der Seite zurück (abzüglich Ränder)
        /// </summary>
        public System.Drawing.RectangleF GetAbsoluteRect()
        {
            // Returns GetRect unchanged, so both methods give the same rectangle.
            var pageRect = GetRect();
            return pageRect;
        }

        /// <summary>
        /// Starts from the margin-adjusted page rectangle and cuts away a header band at the top
        /// and a footer band at the bottom. A missing header or footer counts as height 0.
        /// </summary>
        public System.Drawing.RectangleF GetBodyRect()
        {
            var pagerectangle = GetRect();
            float headerheight = 0F;
            if (PageHeader != null)
            {
                var pageheaderRect = this.PageHeader.GetRect();
                headerheight = pageheaderRect.Height;
            }
            float footerheight = 0F;
            if (PageFooter != null)
            {
                footerheight = this.PageFooter.GetRect().Height;
            }
            // Only the header shifts Y, while both heights reduce Height. Example: page Y 10,
            // Height 250, header 15, footer 12 gives Y 25, Height 223. Only the heights of the
            // header and footer rectangles are used, not their positions.
            pagerectangle.Y += headerheight;
            pagerectangle.Height -= headerheight + footerheight;
            return pagerectangle;
        }
    }
}
