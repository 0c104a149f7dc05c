/*
 * Wraps RDL XML elements in typed classes whose properties read and write child elements of the
 * wrapped XEle through ReportBase's GetProperty and SetProperty. Each class converts to and from
 * XElement implicitly: XElement to wrapper goes through ReportFactory.Create, and each static
 * Create builds a bare element named with the class's XmlName. The Get-prefixed accessors return
 * an existing child or insert an empty one, so callers can write into it without a null check.
 * Body, PageHeader and PageFooter derive layout rectangles from their Height and the parent Page.
 * PageSection and ReportItems answer IsFunctionAllowed by combining their children's answers with
 * the base check.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// ExpandableObjectConverter lets a property grid unfold this object into its own properties;
	/// every class below carries the same attribute for the same reason.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class CodeModules : ReportSimpleCollection<string>
	{
		public CodeModules(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "CodeModules";
		/// <summary>
		/// The factory picks the wrapper, and `as` turns a result of a different type into null, so
		/// this conversion can yield null; the other classes repeat this pattern.
		/// </summary>
		public static implicit operator CodeModules(XElement x)
		{
			return ReportFactory.Create(x, typeof(CodeModules)) as CodeModules;
		}
		/// <summary>
		/// Reads XEle directly, so converting a null wrapper throws NullReferenceException.
		/// </summary>
		public static implicit operator XElement(CodeModules x)
		{
			return x.XEle;
		}
		/// <summary>
		/// Returns a bare XElement rather than a wrapper; assigning it to a wrapper-typed variable,
		/// as GetClass does, runs the implicit conversion through ReportFactory.
		/// </summary>
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Classes : ReportBase
	{
		public Classes(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "Classes";
		public static implicit operator Classes(XElement x)
		{
			return ReportFactory.Create(x, typeof(Classes)) as Classes;
		}
		public static implicit operator XElement(Classes x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		public Class Class
		{
			get { return GetProperty("Class", typeof(Class)) as Class; }
			set { this.SetProperty("Class", value); }
		}

		/// <summary>
		/// Get-or-create: returns the existing Class child, otherwise creates an empty Class
		/// element, stores it with SetProperty and returns it, so callers can set ClassName or
		/// InstanceName right away.
		/// </summary>
		public Class GetClass()
		{
			Class ret = GetProperty("Class", typeof(Class)) as Class;

			if (ret != null)
				return ret;
			if (ret == null)
			{
				// Class.Create() yields an XElement; assigning it to the Class variable wraps it
				// via the implicit operator above.
				ret = Class.Create();
				this.SetProperty("Class", ret);
			}
			return ret;
		}
	}

	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Class : ReportBase
	{
		public Class(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "Class";
		public static implicit operator Class(XElement x)
		{
			return ReportFactory.Create(x, typeof(Class)) as Class;
		}
		public static implicit operator XElement(Class x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		/// <summary>
		/// Both names are read back through GetProperty with typeof(string) and cast; a missing
		/// child gives whatever GetProperty returns for it.
		/// </summary>
		public string ClassName
		{
			get { return (string)GetProperty("ClassName", typeof(string)); }
			set { SetProperty("ClassName", value); }
		}
		public string InstanceName
		{
			get { return (string)GetProperty("InstanceName", typeof(string)); }
			set { SetProperty("InstanceName", value); }
		}
	}

	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ReportElement : ReportBase
	{
		public ReportElement(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "ReportElement";
		public static implicit operator ReportElement(XElement x)
		{
			return ReportFactory.Create(x, typeof(ReportElement)) as ReportElement;
		}
		public static implicit operator XElement(ReportElement x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		/// <summary>
		/// The Style property returns null when no Style child exists; use GetStyle to get one that
		/// is created on demand.
		/// </summary>
		public Style Style
		{
			get { return GetProperty("Style", typeof(Style)) as Style; }
			set { this.SetProperty("Style", value); }
		}

		/// <summary>
		/// Same get-or-create pattern as GetClass, for the Style child.
		/// </summary>
		public Style GetStyle()
		{
			Style ret = GetProperty("Style", typeof(Style)) as Style;

			if (ret != null)
				return ret;
			if (ret == null)
			{
				ret = Style.Create();
				this.SetProperty("Style", ret);
			}
			return ret;
		}



		/// <summary>
		/// The base returns an empty rectangle (all zero); Body, PageHeader and PageFooter override
		/// it with sizes taken from their Height and page.
		/// </summary>
		public virtual RectangleF GetRect()
		{
			return new RectangleF();
		}
		/// <summary>
		/// True when the factory maps the element to ReportElement or any subclass; other wrappers
		/// or null fail the `is` test.
		/// </summary>
		public static bool IsReportElement(XElement xele)
		{
			return ReportFactory.Create(xele, typeof(ReportElement)) is ReportElement;
		}

		/// <summary>
		/// Like GetRect, the base gives an empty rectangle; subclasses place themselves on the
		/// page.
		/// </summary>
		public virtual RectangleF GetAbsoluteRect()
		{
			return new RectangleF();
		}

        /// <summary>
        /// Liefert das parent Element (ohne Subsections.)
        /// </summary>
		public ReportElement GetParentElement()
		{
            // Ancestors() runs from the parent outward, so FirstOrDefault yields the nearest
            // ancestor that wraps as a ReportElement, or null when there is none.
            var element = (from x in  this.XEle.Ancestors().ToReports().OfType<ReportElement>() 
                           select x).FirstOrDefault();
			return element;
		}
	}
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Body : ReportElement
	{
		public Body(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "Body";
		public static implicit operator Body(XElement x)
		{
			return ReportFactory.Create(x, typeof(Body)) as Body;
		}
		public static implicit operator XElement(Body x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		/// <summary>
		/// Null when the Body has no ReportItems child; GetReportItems creates one instead.
		/// </summary>
		public ReportItems ReportItems
		{
			get { return GetProperty("ReportItems", typeof(ReportItems)) as ReportItems; }
			set { this.SetProperty("ReportItems", value); }
		}

		/// <summary>
		/// Get-or-create for the ReportItems child, as in GetClass.
		/// </summary>
		public ReportItems GetReportItems()
		{
			ReportItems ret = GetProperty("ReportItems", typeof(ReportItems)) as ReportItems;

			if (ret != null)
				return ret;

			if (ret == null)
			{
				ret = ReportItems.Create();
				this.SetProperty("ReportItems", ret);
			}

			return ret;
		}

		/// <summary>
		/// Read through GetPropertyRDLSize; the rectangle code below falls back to a default
		/// RDLSize's millimetre value when this is null.
		/// </summary>
		public RDLSize Height
		{
			get { return GetPropertyRDLSize("Height", typeof(RDLSize)); }
			set { SetProperty("Height", value); }
		}

		/// <summary>
		/// Starts at the origin with width 0 and the Height value, then fills any zero side from
		/// the page's body rectangle. Example: Height 50 and body 180 wide gives (0, 0, 180, 50);
		/// with no parent ReportSection the width stays 0.
		/// </summary>
		public override RectangleF GetRect()
		{
			RectangleF ret = new RectangleF(0, 0, 0, Height ?? new RDLSize().ToMM());

			ReportSection sec = this.Parent as ReportSection;
			if (sec == null)
				return ret;

			Page pag = sec.Page;
			if (pag != null)
			{
				RectangleF body = pag.GetBodyRect();
				// A zero height also takes the body height, so an unset Height spans the whole
				// body.
				if (ret.Height == 0)
					ret.Height = body.Height;
				if (ret.Width == 0)
					ret.Width = body.Width;
			}

			return ret;
		}

		/// <summary>
		/// With a page available, the whole body rectangle is returned and the Height computed by
		/// GetRect is not used; otherwise the relative rectangle stands.
		/// </summary>
		public override RectangleF GetAbsoluteRect()
		{
			RectangleF ret = GetRect();
			ReportSection sec = this.Parent as ReportSection;
			if (sec == null)
				return ret;

			Page pag = sec.Page;
			if (pag != null)
			{
				RectangleF body = pag.GetBodyRect();
				return body;
			}
			return ret;
		}

		public override string DisplayName
		{
			get
			{
				return "Detailbereich";
			}
		}

		public override bool hasReportItems
		{
			get
			{
				return true;
			}
		}
	}
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class PageSection : ReportElement
	{
		public PageSection(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "PageSection";
		public static implicit operator PageSection(XElement x)
		{
			return ReportFactory.Create(x, typeof(PageSection)) as PageSection;
		}
		public static implicit operator XElement(PageSection x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		public RDLSize Height
		{
			get { return GetPropertyRDLSize("Height", typeof(RDLSize)); }
			set { SetProperty("Height", value); }
		}


		public bool PrintOnFirstPage
		{
			get { return (bool)GetProperty("PrintOnFirstPage", typeof(bool)); }
			set { SetProperty("PrintOnFirstPage", value); }
		}

		public bool PrintOnLastPage
		{
			get { return (bool)GetProperty("PrintOnLastPage", typeof(bool)); }
			set { SetProperty("PrintOnLastPage", value); }
		}

		public bool PrintBetweenSections
		{
			get { return (bool)GetProperty("PrintBetweenSections", typeof(bool)); }
			set { SetProperty("PrintBetweenSections", value); }
		}

		/// <summary>
		/// Null when there is no ReportItems child; IsFunctionAllowed below treats that as no
		/// items.
		/// </summary>
		public ReportItems ReportItems
		{
			get { return GetProperty("ReportItems", typeof(ReportItems)) as ReportItems; }
			set { this.SetProperty("ReportItems", value); }
		}

		public ReportItems GetReportItems()
		{
			ReportItems ret = GetProperty("ReportItems", typeof(ReportItems)) as ReportItems;

			if (ret != null)
				return ret;

			if (ret == null)
			{
				ret = ReportItems.Create();
				this.SetProperty("ReportItems", ret);
			}

			return ret;
		}

        public override bool IsFunctionAllowed(CustomPropertieNotAllowedFunctions function)
        {
            // A page section allows a function only if every report item it holds allows it and
            // its own base check allows it; a section without a ReportItems element holds no items.
            return (this.ReportItems == null || this.ReportItems.IsFunctionAllowed(function)) && base.IsFunctionAllowed(function);
        }
	}
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class PageHeader : PageSection
	{
		public PageHeader(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "PageHeader";
		public static implicit operator PageHeader(XElement x)
		{
			return ReportFactory.Create(x, typeof(PageHeader)) as PageHeader;
		}
		public static implicit operator XElement(PageHeader x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		/// <summary>
		/// Only the height is set; width and position stay 0, and the parent page is not consulted
		/// here.
		/// </summary>
		public override RectangleF GetRect()
		{
			RectangleF ret = new RectangleF(0, 0, 0, Height ?? new RDLSize().ToMM());
			return ret;
		}

		/// <summary>
		/// Takes the page's full rectangle and cuts it to the header height at the page top.
		/// Example: page (0, 0, 210, 297) and header height 20 give (0, 0, 210, 20).
		/// </summary>
		public override RectangleF GetAbsoluteRect()
		{
			RectangleF ret = GetRect();
			Page sec = this.Parent as Page;
			if (sec != null)
			{
				RectangleF pag = sec.GetRect();
				pag.Height = ret.Height;	//Immer so hoch wie ReportSection, passt nur auf erste Seite
				return pag;

			}
			return ret;
		}

		public override string DisplayName
		{
			get
			{
				return "Kopfbereich";
			}
		}

		public override bool hasReportItems
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// When Height changes to less than the tallest extent of the held items, Height is reset
		/// to that extent and the base handler is skipped for this change. Example: Height set to
		/// 10 while items reach 25 gives Height 25.
		/// </summary>
		protected override void DoPropertyChangedEvent(string s)
		{
			if (s == "Height" && ReportItems != null)
			{
				SizeF s2 = new SizeF();
				s2 = ReportItems.GetMaxSize();
				if (Height.ToMM() < s2.Height)
				{
					// The float extent is cast to RDLSize before it is stored.
					Height = (RDLSize)s2.Height;
					return;
				}
			}

			base.DoPropertyChangedEvent(s);
		}
	}
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class PageFooter : PageSection
	{
		public PageFooter(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "PageFooter";
		public static implicit operator PageFooter(XElement x)
		{
			return ReportFactory.Create(x, typeof(PageFooter)) as PageFooter;
		}
		public static implicit operator XElement(PageFooter x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		/// <summary>
		/// As in PageHeader, only the height is set, from Height or the default size.
		/// </summary>
		public override RectangleF GetRect()
		{
			RectangleF ret = new RectangleF(0, 0, 0, Height ?? new RDLSize().ToMM());
			return ret;
		}

		/// <summary>
		/// Places the footer at the page bottom: Y becomes the page bottom minus the footer height.
		/// Example: page (0, 0, 210, 297) and footer height 15 give (0, 282, 210, 15).
		/// </summary>
		public override RectangleF GetAbsoluteRect()
		{
			RectangleF ret = GetRect();
			Page sec = this.Parent as Page;
			if (sec != null)
			{
				RectangleF pag = sec.GetRect();
				pag.Y = pag.Bottom - ret.Height;
				pag.Height = ret.Height;
				return pag;
			}
			return ret;
		}

		public override string DisplayName
		{
			get
			{
				return "Fußbereich";
			}
		}

		public override bool hasReportItems
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Same height clamp as PageHeader: the footer cannot be set lower than its tallest item.
		/// </summary>
		protected override void DoPropertyChangedEvent(string s)
		{
			if (s == "Height" && ReportItems != null)
			{
				SizeF s2 = new SizeF();
				s2 = ReportItems.GetMaxSize();
				if (Height.ToMM() < s2.Height)
				{
					Height = (RDLSize)s2.Height;
					return;
				}
			}

			base.DoPropertyChangedEvent(s);
		}
	}
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class CustomProperties : ReportCollection<CustomProperty>
	{
		public CustomProperties(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "CustomProperties";
		public static implicit operator CustomProperties(XElement x)
		{
			return ReportFactory.Create(x, typeof(CustomProperties)) as CustomProperties;
		}
		public static implicit operator XElement(CustomProperties x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		/// <summary>
		/// Returns the string form of the named property's Value, or an empty string when no
		/// property has that name.
		/// </summary>
		public string Get(string custompropertyname)
		{
			CustomProperty cp = this[custompropertyname];
			if (cp != null)
				return cp.Value.ToString();
			else
				return "";
		}

		/// <summary>
		/// An unknown name is ignored; this never adds a new CustomProperty.
		/// </summary>
		public void Set(string custompropertyname, string value)
		{
			CustomProperty cp = this[custompropertyname];
			if (cp != null)
				cp.Value = value;
		}

		/// <summary>
		/// Stores the document's XML text as CDATA. An existing XCData value has its text replaced
		/// in place; any other value is replaced by a new XCData. OmitDuplicateNamespaces drops
		/// namespace declarations repeated on inner elements.
		/// </summary>
		public void Set(string custompropertyname, XDocument doc)
		{
			CustomProperty cp = this[custompropertyname];

			if (cp == null)
				return;

			XCData cda = cp.Value as XCData;
			if (cda == null)
				cp.Value = new XCData(doc.ToString(SaveOptions.OmitDuplicateNamespaces));
			else
				cda.Value = doc.ToString(SaveOptions.OmitDuplicateNamespaces);
		}

		/// <summary>
		/// Linear search by GetName; with duplicate names the first match wins, and a missing name
		/// gives null.
		/// </summary>
		public CustomProperty this[string name]
		{
			get
			{
				var cp = this.Children.FirstOrDefault(cp1 => cp1.GetName() == name);
				return cp;
			}
		}

        /// <summary>
        /// Reads the Value child straight from the XML rather than through the Value property. The
        /// first CDATA node is preferred, otherwise the element's text is used. A missing property,
        /// missing Value or blank text gives an empty XDocument; text that is not well-formed XML
        /// makes XDocument.Parse throw.
        /// </summary>
        public XDocument AsXDocument(string custompropertyname)
        {
            CustomProperty cp = this[custompropertyname];
            if (cp == null)
                return new XDocument();

            
            var cle = cp.XEle.Element(nsRDL + "Value");
            if (cle != null)
            {
                var cda = cle.Nodes().OfType<XCData>().FirstOrDefault();
                
                    
                string s = string.Empty;
                if (cda == null)
                {
                    s = cle.Value;
                }
                else
                {
                    s = cda.Value;        
                }

                if (string.IsNullOrWhiteSpace(s))
                    return new XDocument();

                XDocument doc = XDocument.Parse(s);
                return doc;
            }

            return new XDocument();
        }
        
	}

	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class CustomProperty : ReportBase
	{
		public CustomProperty(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "CustomProperty";
		public static implicit operator CustomProperty(XElement x)
		{
			return ReportFactory.Create(x, typeof(CustomProperty)) as CustomProperty;
		}
		public static implicit operator XElement(CustomProperty x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		/// <summary>
		/// Typed as object because the stored value can be plain text or an XCData node, as
		/// CustomProperties.Set writes.
		/// </summary>
		public object Value
		{
			get { return GetProperty("Value", typeof(object)); }
			set { SetProperty("Value", value); }
		}

		/// <summary>
		/// Uses the single-argument GetProperty overload, whose string result is compared directly
		/// by the indexer in CustomProperties.
		/// </summary>
		public string GetName()
		{
			return GetProperty("Name");
		}

		public void SetName(string name)
		{
			SetProperty("Name", name);
		}
	}
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class EmbeddedImages : ReportCollection<EmbeddedImage>
	{
		public EmbeddedImages(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "EmbeddedImages";
		public static implicit operator EmbeddedImages(XElement x)
		{
			return ReportFactory.Create(x, typeof(EmbeddedImages)) as EmbeddedImages;
		}
		public static implicit operator XElement(EmbeddedImages x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class EmbeddedImage : ReportBase
	{
		public EmbeddedImage(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "EmbeddedImage";
		public static implicit operator EmbeddedImage(XElement x)
		{
			return ReportFactory.Create(x, typeof(EmbeddedImage)) as EmbeddedImage;
		}
		public static implicit operator XElement(EmbeddedImage x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		public string MIMEType
		{
			get { return (string)GetProperty("MIMEType", typeof(string)); }
			set { SetProperty("MIMEType", value); }
		}

		/// <summary>
		/// Holds the image as a Base64 string; GetImage decodes it.
		/// </summary>
		public string ImageData
		{
			get { return (string)GetProperty("ImageData", typeof(string)); }
			set { SetProperty("ImageData", value); }
		}

		/// <summary>
		/// A blank ImageData yields a 1x1 placeholder bitmap instead of an error. Otherwise the
		/// text is Base64-decoded, which throws FormatException on bad input, and the bytes are
		/// loaded as an image. The caller owns the returned image and should dispose it.
		/// </summary>
		public System.Drawing.Image GetImage()
		{
			string s = ImageData;
			System.Drawing.Image ret = null;

			if (string.IsNullOrWhiteSpace(s))
				ret = new Bitmap(1, 1);
			else
			{
				var bytes = Convert.FromBase64String(s);
				// GDI+ reads the image lazily from its source stream, so the stream stays open
				// with the image.
				ret = System.Drawing.Image.FromStream(new System.IO.MemoryStream(bytes));
			}

			return ret;
		}
	}


	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Filters : ReportCollection<Filter>
	{
		public Filters(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "Filters";
		public static implicit operator Filters(XElement x)
		{
			return ReportFactory.Create(x, typeof(Filters)) as Filters;
		}
		public static implicit operator XElement(Filters x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Filter : ReportBase
	{
		/// <summary>
		/// Operator values are read back by casting GetProperty's result with typeof(OperatorEnum),
		/// so stored names must match these members.
		/// </summary>
		public enum OperatorEnum
		{
			Equal,
			Like,
			NotEqual,
			GreaterThan,
			GreaterThanOrEqual,
			LessThan,
			LessThanOrEqual,
			TopN,
			BottomN,
			TopPercent,
			BottomPercent,
			In,
			Between,
		}

		public Filter(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "Filter";
		public static implicit operator Filter(XElement x)
		{
			return ReportFactory.Create(x, typeof(Filter)) as Filter;
		}
		public static implicit operator XElement(Filter x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		/// <summary>
		/// Object-typed, so whatever GetProperty yields for the element is passed through uncast.
		/// </summary>
		public object FilterExpression
		{
			get { return GetProperty("FilterExpression", typeof(object)); }
			set { SetProperty("FilterExpression", value); }
		}

		public OperatorEnum Operator
		{
			get { return (OperatorEnum)GetProperty("Operator", typeof(OperatorEnum)); }
			set { SetProperty("Operator", value); }
		}

		public FilterValues FilterValues
		{
			get { return GetProperty("FilterValues", typeof(FilterValues)) as FilterValues; }
			set { this.SetProperty("FilterValues", value); }
		}

		/// <summary>
		/// Get-or-create for the FilterValues child, as in GetClass.
		/// </summary>
		public FilterValues GetFilterValues()
		{
			FilterValues ret = GetProperty("FilterValues", typeof(FilterValues)) as FilterValues;

			if (ret != null)
				return ret;

			if (ret == null)
			{
				ret = FilterValues.Create();
				this.SetProperty("FilterValues", ret);
			}

			return ret;
		}
	}

	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class FilterValues : ReportSimpleCollection<object>
	{
		public FilterValues(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "FilterValues";
		public static implicit operator FilterValues(XElement x)
		{
			return ReportFactory.Create(x, typeof(FilterValues)) as FilterValues;
		}
		public static implicit operator XElement(FilterValues x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
		

	}

	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ReportItems : ReportCollection<ReportItem>
	{
		public ReportItems(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "ReportItems";
		public static implicit operator ReportItems(XElement x)
		{
			return ReportFactory.Create(x, typeof(ReportItems)) as ReportItems;
		}
		/// <summary>
		/// Unlike the other conversions in this file, a null wrapper yields a null element instead
		/// of throwing.
		/// </summary>
		public static implicit operator XElement(ReportItems x)
		{
			if (x != null)
				return x.XEle;
			return null;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}

        /// <summary>
        /// Any stops at the first item that disallows the function and returns false; only when
        /// every item allows it, or the collection is empty, does the base check decide.
        /// </summary>
        public override bool IsFunctionAllowed(CustomPropertieNotAllowedFunctions function)
        {
            if (this.Children.Any(i => !i.IsFunctionAllowed(function))) 
                return false;
            return base.IsFunctionAllowed(function);
        }
	}
}
