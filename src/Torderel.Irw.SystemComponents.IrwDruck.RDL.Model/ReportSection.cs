/*
 * Wraps one RDL ReportSection element, the container for a Body, a Width and a Page, and exposes
 * those children plus data-output settings as properties backed by GetProperty and SetProperty.
 * Conversions from XElement go through ReportFactory, and Create makes an empty section element in
 * the nsRDL namespace. GetBody and GetPage add a missing child before returning it, while the Body
 * and Page properties return whatever is present. Report reads its Body, Width and Page shortcuts
 * from the first of these sections.
 */
using System.Xml.Schema;
using System.Xml.Linq;
using System.Xml.XPath;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class ReportSection
        : ReportBase
    {
        public ReportSection(XElement ele)
            : base(ele)
        { 
        }

        public static implicit operator ReportSection(XElement x)
        {
            return (ReportSection)ReportFactory.Create(x, typeof(ReportSection));
        }

        public static implicit operator XElement(ReportSection x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Hides the base XmlName. ConvertReport2008to2010 creates its new section with this name.
        /// </summary>
        new public static readonly XName XmlName = nsRDL + "ReportSection";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }


        #region Eigenschaften
        public Body Body
        {
            get
            {
                return (Body)GetProperty(@"Body", typeof(Body));
            }
            set
            {
                SetProperty(@"Body", value);
            }
        }

        /// <summary>
        /// Get-or-create: a section lacking a Body gets a new empty Body element attached, so the
        /// result is not null.
        /// </summary>
        public Body GetBody()
        {
            Body prop = (Body)GetProperty(@"Body", typeof(Body));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (Body)Body.Create();
                SetProperty(@"Body", prop);
            }
            return prop;
        }

        /// <summary>
        /// The 2008 conversion moves the report-level Width element here, and Report.Width reads it
        /// from the first section.
        /// </summary>
        public RDLSize Width
        {
            get
            {
                return GetPropertyRDLSize(@"Width", typeof(RDLSize));
            }
            set
            {
                SetProperty(@"Width", value);
            }
        }

        public Page Page
        {
            get
            {
                return (Page)GetProperty(@"Page", typeof(Page));
            }
            set
            {
                SetProperty(@"Page", value);
            }
        }

        /// <summary>
        /// Page.Create builds a bare Page element, and the cast runs Page's conversion from
        /// XElement through ReportFactory before the new page is attached.
        /// </summary>
        public Page GetPage()
        {
            Page prop = (Page)GetProperty(@"Page", typeof(Page));
            if (prop != null)
            {
                return prop;
            }
            if (prop == null)
            {
                prop = (Page)Page.Create();
                SetProperty(@"Page", prop);
            }
            return prop;
        }

        public enum DataElementOutputEnum
        {
            Output,
            NoOutput,
            ContentsOnly
        }

        /// <summary>
        /// Casts GetProperty's result straight to the enum, so a missing value cannot come back as
        /// null here.
        /// </summary>
        public DataElementOutputEnum DataElementOutput
        {
            get
            {
                return (DataElementOutputEnum)GetProperty(@"DataElementOutput", typeof(DataElementOutputEnum));
            }
            set
            {
                SetProperty(@"DataElementOutput", value);
            }
        }

        public string DataElementName
        {
            get
            {
                return (string)GetProperty(@"DataElementName", typeof(string));
            }
            set
            {
                SetProperty(@"DataElementName", value);
            }
        }
        #endregion

    }
}
