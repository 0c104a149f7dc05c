using System.Xml;
namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// XmlTextEx , der sich Text des Knotens ohne -und- Text &gt;= BindingXPath kommt
    /// </summary>
    internal class XmlTextExOrig : XmlTextEx
    {
        /// <summary>
        /// Text before binding substitution; the node's own text holds the resolved value.
        /// </summary>
        private string m_OrgText;

        /// <summary>
        /// newtext is the resolved value shown as the node text; orgtext is kept for OrigValue.
        /// </summary>
        internal XmlTextExOrig(string newtext, string orgtext, XmlDocument doc)
            : base(newtext, doc)
        {
            m_OrgText = orgtext;
        }

        /// <summary>
        /// Wert dieses Knotens, unabhängig von einem evtl. nachgelagertem Binding.
        /// </summary>
        public override string OrigValue
        {
            get { return m_OrgText; }
        }
    }
}
