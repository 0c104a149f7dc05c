/*
 * A placeholder text node that holds raw binding text until Prepare classifies it and swaps itself
 * in its parent for a concrete node, which Prepare returns. Text with one-time bindings is
 * substituted at once. Text that is exactly one xpath binding becomes a snapshot (XmlTextExOrig),
 * a live link (XmlTextExLink) or an XmlElementExRelative, depending on what the expression
 * selects. All other text becomes an XmlTextExXPath that is evaluated on each read. Nothing
 * happens while the owner document's resolve mode excludes BindingXPath.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using Torderel.Framework;
using System.Text.RegularExpressions;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// Textknoten, der während seiner Prepare() Phase Klammern auswertet. Änndert Element-Knotentyp.
    /// </summary>
    /// <remarks>
    /// Führt die Bindings aus und ersetzt sich durch 0-n Nodes vom Typ &gt;= XmlTextEx
    /// </remarks>
    internal class XmlTextExUnknown : XmlText, IXmlNodePrepare
    {
        /// <summary>
        /// Guards against re-entry while this node is being replaced; it is reset in the finally
        /// block, so a later Prepare can run again if the node is still in place.
        /// </summary>
        private bool m_InsidePreparation;

        public XmlTextExUnknown(string text, XmlDocument doc)
            : base(text, doc)
        {
        }

        /// <summary>
        /// Wert wird durch den OnValueChange() gesetzt
        /// </summary>
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Every write throws; callers must Prepare first and write to the replacement
                // node.
                throw new ApplicationException("XmlTextExUnknown hat kein Value");
            }
        }

        #region IXmlNodePrepare Member
        public XmlNode Prepare()
        {
            XmlDocumentEx doc = this.OwnerDocument as XmlDocumentEx;
            if ((doc != null) && ((doc.ResolveMode & XmlDocumentEx.ResolveModes.BindingXPath) != XmlDocumentEx.ResolveModes.BindingXPath))
            {
                return this;
            }
            if (!this.m_InsidePreparation)
            {
                this.m_InsidePreparation = true;
                try
                {
                    string text = this.Value;
                    if (string.IsNullOrEmpty(text))
                    {
                        // Empty text returns null and leaves this node in the tree unreplaced.
                        return null;
                    }
                    string newText;
                    if (this.ParentNode != null)
                    {
                        // One-time bindings are substituted into newText; count is the number
                        // replaced, and the node is swapped only when it is positive.
                        int count = XmlDocumentEx.DoReplace(this, XmlDocumentEx.s_RegexOneTimeBinding, text, out newText, null);
                        if (count > 0)
                        {
                            // The owner document creates the replacement, so it may itself be
                            // prepareable; in that case it is prepared recursively and its result
                            // returned, so the substituted text is classified again.
                            XmlText textNode = this.OwnerDocument.CreateTextNode(newText);
                            this.ParentNode.ReplaceChild(textNode, this);
                            IXmlNodePrepare prepare = textNode as IXmlNodePrepare;
                            if (prepare != null)
                            {
                                return prepare.Prepare();
                            }
                            return textNode;
                        }

                        // Expressions are evaluated relative to the parent rather than this node,
                        // which is about to be removed.
                        XPathNavigatorEx navi = this.ParentNode.CreateNavigator() as XPathNavigatorEx;
                        Match match = XmlDocumentEx.s_RegexOnlyBinding.Match(text);
                        if (match.Success)
                        {
                            XmlDocumentEx.VarAttribsType attribs = XmlDocumentEx.GetVarAttribs(match);
                            string expr = match.Groups["expr"].Value;
                            // Escaped single quotes in the captured expression are unescaped
                            // before compiling.
                            expr = expr.Replace("\\'", "'");
                            if (string.Compare(match.Groups["type"].Value, "xpath", StringComparison.OrdinalIgnoreCase) ==
                                0)
                            {
                                XPathExpressionEx expression = XPathExpressionEx.Create(expr);
                                if ((expression.XPathExpression.ReturnType == XPathResultType.NodeSet)
                                    || (expression.XPathExpression.ReturnType == XPathResultType.String)
                                    || (expression.XPathExpression.ReturnType == XPathResultType.Any)
                                )
                                {
                                    object result = expression.Execute(navi);
                                    // A String or Any expression whose result is not a node set
                                    // falls through to the default XmlTextExXPath below, which
                                    // uses ReadWrite instead of the binding's own flags.
                                    XPathNodeIterator resultIterator = result as XPathNodeIterator;
                                    if (resultIterator != null)
                                    {
                                        // The clone is walked so that the result iterator itself
                                        // stays at its start position.
                                        XPathNodeIterator iterator = resultIterator.Clone();
                                        if (iterator.MoveNext())
                                        {
                                            // Count is the total number of selected nodes. For
                                            // example, one attribute node gives 1 and takes the
                                            // snapshot or link path, while two nodes or a single
                                            // element node fall through to XmlElementExRelative.
                                            if (iterator.Count == 1)
                                            {
                                                if ((iterator.Current.NodeType == XPathNodeType.Attribute) ||
                                                    (iterator.Current.NodeType == XPathNodeType.Text))
                                                {
                                                    if ((attribs & XmlDocumentEx.VarAttribsType.OneTime) ==
                                                        XmlDocumentEx.VarAttribsType.OneTime)
                                                    {
                                                        // OneTime copies the selected value now and keeps
                                                        // the binding text as OrigValue, so later changes to
                                                        // the source are not seen.
                                                        XmlTextExOrig origNode = new XmlTextExOrig(iterator.Current.Value, text, this.OwnerDocument);
                                                        this.ParentNode.ReplaceChild(origNode, this);

                                                        return origNode;
                                                    }
                                                    else
                                                    {
                                                        // Without OneTime the node becomes a live link that
                                                        // re-selects and reads its destination on each
                                                        // access.
                                                        XmlTextExLink linkNode = new XmlTextExLink(text, expression, attribs, this.OwnerDocument);
                                                        this.ParentNode.ReplaceChild(linkNode, this);

                                                        return linkNode;
                                                    }
                                                }
                                            }

                                            // Notlösung, um im Falle eines Bindings auf mehrere Knoten wenigstens nicht alle zu verlieren.
                                            // Erstmal nur 1. Knoten holen und das dann als XPath auffassen. Ist notwendig für Übersetzung von AxValues.xml
                                            XmlElementExRelative relativeNode = new XmlElementExRelative(text, expression, "", "XmlElementExRelative", "", this.OwnerDocument);
                                            try
                                            {
                                                // A failing replacement is ignored and the relative
                                                // node is still returned, so the caller may receive
                                                // a node that is not in the tree.
                                                this.ParentNode.ReplaceChild(relativeNode, this);
                                            }
                                            catch (InvalidOperationException) // #74421
                                            {
                                            }
                                            return relativeNode;
                                        }
                                        else
                                        {
                                            // No node matched yet; a link is still created and
                                            // reads as empty until the expression finds a
                                            // destination.
                                            XmlTextExLink emptyLinkNode = new XmlTextExLink(text, expression, attribs, this.OwnerDocument);
                                            this.ParentNode.ReplaceChild(emptyLinkNode, this);
                                            return emptyLinkNode;
                                        }
                                    }
                                }
                                else
                                {
                                    // Reached for Number or Boolean expressions; the text is kept
                                    // as an XPath node that re-evaluates on every read and keeps
                                    // the binding's flags.
                                    XmlTextExXPath xpathNode = new XmlTextExXPath(text, attribs, this.OwnerDocument);
                                    this.ParentNode.ReplaceChild(xpathNode, this);

                                    return xpathNode;
                                }
                            }
                        }
                    }
                    // Reached when there is no parent, no single-binding match, a type other than
                    // xpath, or a result that is not a node set; without a parent the node is
                    // created but not attached.
                    XmlTextExXPath defaultNode = new XmlTextExXPath(text, XmlDocumentEx.VarAttribsType.ReadWrite, this.OwnerDocument);
                    if (this.ParentNode != null)
                    {
                        this.ParentNode.ReplaceChild(defaultNode, this);
                    }
                    return defaultNode;
                }
                finally
                {
                    this.m_InsidePreparation = false;
                }
            }
            else
            {
                // A re-entrant call returns this node unchanged.
                return this;
            }
        }
        #endregion
    }
}
