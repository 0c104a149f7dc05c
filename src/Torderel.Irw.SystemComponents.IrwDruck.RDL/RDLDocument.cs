using System.Xml;
using System.Xml.XPath;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// A copy of an RDL document that the print job preprocesses: the RDL may hold a
    /// Preprocessors element (in its own namespace, addressed with the prefix "dr") whose
    /// Preprocess children each name a service call as the text of their first child element.
    /// Each Preprocess is run once; a handled one is marked with the attribute Handled="true".
    /// </summary>
    public class RDLDocument : XmlDocumentEx
    {
        private const string HandledAttribute = "Handled";

        private readonly XmlNamespaceManager m_NamespaceManager;

        /// <summary>
        /// Copies the RDL; from an <see cref="XmlDocumentEx"/> the report server, variables,
        /// href and resolve mode are taken over too.
        /// </summary>
        public RDLDocument(IXPathNavigable rdl)
            : base(rdl is XmlDocumentEx ? ((XmlDocumentEx)rdl).ReportServer : null,
                   rdl is XmlDocumentEx ? ((XmlDocumentEx)rdl).Variablen : null)
        {
            Guard.ArgumentNotNull(rdl, "rdl");
            var source = rdl as XmlDocumentEx;
            if (source != null)
            {
                this.HRef = source.HRef;
                this.ResolveMode = source.ResolveMode;
            }
            using (XmlReader reader = rdl.CreateNavigator().ReadSubtree())
            {
                this.Load(reader);
            }
            m_NamespaceManager = new XmlNamespaceManager(this.NameTable);
            XmlElement preprocessors = this.SelectPreprocessors();
            if (preprocessors != null)
            {
                m_NamespaceManager.AddNamespace("dr", preprocessors.NamespaceURI);
            }
        }

        /// <summary>
        /// The namespaces of the preprocessor markup: "dr" is the namespace of the
        /// Preprocessors element (unbound when the RDL has none).
        /// </summary>
        public XmlNamespaceManager NamespaceManager
        {
            get { return m_NamespaceManager; }
        }

        /// <summary>
        /// The Preprocessors element of the RDL, or null when it has none.
        /// </summary>
        public XmlElement SelectPreprocessors()
        {
            return this.SelectSingleNode("//*[local-name()='Preprocessors']") as XmlElement;
        }

        /// <summary>
        /// The service call of the first Preprocess below <paramref name="preprocessors"/> that
        /// is not handled yet, or null when all are handled.
        /// </summary>
        public XmlNode GetUnHandledServiceCalls(XmlElement preprocessors)
        {
            Guard.ArgumentNotNull(preprocessors, "preprocessors");
            return preprocessors.SelectSingleNode("dr:Preprocess[not(@" + HandledAttribute + "='true')]/*[1]", m_NamespaceManager);
        }

        /// <summary>
        /// Marks a Preprocess as handled, so that its service call is not returned again.
        /// </summary>
        public void SetHandled(XmlNode preprocess)
        {
            Guard.ArgumentNotNull(preprocess, "preprocess");
            ((XmlElement)preprocess).SetAttribute(HandledAttribute, "true");
        }
    }
}
