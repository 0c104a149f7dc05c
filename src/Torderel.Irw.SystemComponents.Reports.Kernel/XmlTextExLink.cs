/*
 * A text node that mirrors a single destination node chosen by an XPath expression evaluated
 * relative to itself. While the owner document resolves BindingXPath, reading Value returns the
 * destination's current value, and writing Value writes through to the destination, bracketed by
 * NodeChanging and NodeChanged notifications. Otherwise reads return the base value and writes are
 * ignored. The three IXmlTextExtender events are forwarded to the destination when that node
 * itself implements IXmlTextExtender. The destination is looked up again on every access, so the
 * link follows changes in the document.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// Textknoten , der seinen Wert von einem anderen Knoten ließt.
    /// </summary>
    /// <remarks>
    /// A &gt;= IXmlTextExtender interface wird zusätzlich implementiert.
    /// Wird in jedem get/set &gt;= Binding ausgewertet
    /// </remarks>
    internal class XmlTextExLink : XmlTextEx, IXmlTextExtender
    {
        /// <summary>
        /// Compiled binding expression; the constructor checks it with Guard.ArgumentNotNull.
        /// m_Attribs holds the ReadOnly and WriteOnly flags that gate reads and writes.
        /// </summary>
        private XPathExpressionEx m_DestExpression;
        private XmlDocumentEx.VarAttribsType m_Attribs;

        internal XmlTextExLink(string orgtext, XPathExpressionEx destexpression, XmlDocumentEx.VarAttribsType attribs, XmlDocument doc)
            : base(orgtext, doc)
        {
            m_Attribs = attribs;
            m_DestExpression = destexpression;
            Guard.ArgumentNotNull(m_DestExpression, "destexpression not set");
        }

        private XPathNavigator GetDest()
        {
            try
            {
                // Falls back to the parent's navigator when this node gives none; only the first
                // matching node is used as the destination.
                XPathNavigator navi = CreateNavigator();
                if (navi == null)
                    navi = ParentNode.CreateNavigator();

                return navi.SelectSingleNode(m_DestExpression.XPathExpression);
            }
            catch (Exception exc)
            {
                // Any evaluation error is traced and reported as no destination, so callers see an
                // empty value or a skipped write rather than an exception.
                Helper.TraceError(ReportsOPCodes.XMLAccess, exc);
            }
            return null;
        }

        private IXmlTextExtender GetDestExtender()
        {
            XPathNavigator navi = GetDest();
            // Only destinations backed by a DOM node can carry an extender; other navigators yield
            // null, and the event accessors then do nothing.
            IHasXmlNode ihas = navi as IHasXmlNode;
            if (ihas != null)
                return ihas.GetNode() as IXmlTextExtender;
            return null;
        }
        public override string Value
        {
            get
            {
                if (doResolve(XmlDocumentEx.ResolveModes.BindingXPath))
                {
                    if ((m_Attribs & XmlDocumentEx.VarAttribsType.WriteOnly) == 0)
                    {
                        XPathNavigator navi = GetDest();
                        if (navi != null)
                            return navi.Value;
                    }
                    // Reached for WriteOnly links and when the expression selects nothing; for
                    // example, a WriteOnly link always reads as an empty string.
                    return "";
                }
                else
                    return base.Value;
            }
            set
            {
                // The comparison uses the getter, so the old value is the destination's current
                // value, and an equal value causes no write and no events. A write is also dropped
                // silently when resolving is off or the link is ReadOnly.
                if ((doResolve(XmlDocumentEx.ResolveModes.BindingXPath) &&
                    ((m_Attribs & XmlDocumentEx.VarAttribsType.ReadOnly) == 0)) &&
                    value != this.Value)
                {
                    XPathNavigator navi = GetDest();
                    if (navi != null)
                    {
                        XmlNodeChangedEventArgs args = new XmlNodeChangedEventArgs(this, null, null, this.Value.ToString(), value.ToString(), XmlNodeChangedAction.Change);
                        try
                        {
                            // A handler can veto the change by throwing: the exception is
                            // swallowed, the destination keeps its value and NodeChanged is not
                            // raised.
                            FireNodeChanging(CreateNavigator() as XPathNavigatorEx, args);
                        }
                        catch
                        {
                            return;
                        }
                        // NodeChanged is raised only after the destination has been updated, with
                        // the same arguments that were passed to NodeChanging.
                        navi.SetValue(value);

                        FireNodeChanged(args);

                    }
                }
            }
        }

        #region IXmlTextExtender Member

        /// <summary>
        /// Links always report true, which XmlAttributeEx.IsRelative passes on for an attribute
        /// that holds a link.
        /// </summary>
        public override bool IsRelative
        {
            get { return true; }
        }
        event EventHandler IXmlTextExtender.BindingValueChanged
        {
            add
            {
                // Each accessor resolves the destination afresh; if the destination changes
                // between add and remove, the handler is removed from a different node than it was
                // added to.
                IXmlTextExtender ext = GetDestExtender();
                if (ext != null)
                    ext.BindingValueChanged += value;
            }
            remove
            {
                IXmlTextExtender ext = GetDestExtender();
                if (ext != null)
                    ext.BindingValueChanged -= value;
            }
        }

        event XmlNodeChangedEventHandler IXmlTextExtender.NodeChanged
        {
            add
            {
                IXmlTextExtender ext = GetDestExtender();
                if (ext != null)
                    ext.NodeChanged += value;
            }
            remove
            {
                IXmlTextExtender ext = GetDestExtender();
                if (ext != null)
                    ext.NodeChanged -= value;
            }
        }
        event XmlNodeChangedEventHandler IXmlTextExtender.NodeChanging
        {
            add
            {
                IXmlTextExtender ext = GetDestExtender();
                if (ext != null)
                    ext.NodeChanging += value;
            }
            remove
            {
                IXmlTextExtender ext = GetDestExtender();
                if (ext != null)
                    ext.NodeChanging -= value;
            }
        }
        #endregion
    }
}
