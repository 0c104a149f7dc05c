/*
 * A text node whose stored text may contain any number of XPath bindings, substituted anew on
 * every read while the owner document resolves BindingXPath. Each binding expression is compiled
 * once per node and cached, evaluated relative to this node through XmlDocumentEx.Execute, and
 * turned into text by XmlDocumentEx.EvalEvaluateResult. Writes replace the stored template text,
 * not any bound target.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// Textknoten , der seinen Wert von einem XPath ließt.
    /// </summary>
    /// <remarks>Wird in jedem get/set neu ausgewertet</remarks>
    internal class XmlTextExXPath : XmlTextEx
    {

        /// <summary>
        /// ReadOnly blocks writes and WriteOnly makes reads return an empty string.
        /// </summary>
        private XmlDocumentEx.VarAttribsType m_Attribs;

        // Zwischenspeicher der bereits übersetzten XPath-Ausdrücke
        private Dictionary<string, XPathExpressionEx> m_ExpressionMap = new Dictionary<string, XPathExpressionEx>();

        internal XmlTextExXPath(string orgtext, XmlDocumentEx.VarAttribsType attribs, XmlDocument doc)
            : base(orgtext, doc)
        {
            m_Attribs = attribs;
        }

        private object EvaluateXPath(string xpath)
        {
            try
            {
                XPathExpressionEx expression;
                // The cache is keyed by the exact expression text and is not cleared here, so it
                // grows with the number of distinct expressions this node evaluates.
                if (!m_ExpressionMap.TryGetValue(xpath, out expression))
                {
                    expression = XPathExpressionEx.Create(xpath);
                    m_ExpressionMap.Add(xpath, expression);
                }

                return XmlDocumentEx.Execute(expression, this);
            }
            catch (Exception exc)
            {
                // Compile and evaluation errors are traced and yield null, which is still passed
                // on to EvalEvaluateResult.
                Helper.TraceError(ReportsOPCodes.XMLAccess, exc);
            }
            return null;
        }
        private string EvaluateXPathText(XmlNode node, string xpath)
        {
            var tmp = EvaluateXPath(xpath);
            return XmlDocumentEx.EvalEvaluateResult(xpath, tmp);
        }

        public override string Value
        {
            get
            {
                if ((m_Attribs & XmlDocumentEx.VarAttribsType.WriteOnly) == 0)
                {
                    // base.Value is the stored template; with resolving off it is returned with
                    // the binding text intact.
                    string value = base.Value;
                    if (this.doResolve(XmlDocumentEx.ResolveModes.BindingXPath))
                    {
                        // Each s_RegexBinding match in the template is replaced by the evaluated
                        // text of its expression, and the result is written back into value.
                        XmlDocumentEx.DoReplace(this, XmlDocumentEx.s_RegexBinding, value, out value,
                            EvaluateXPathText);
                    }
                    return value;
                }
                return "";
            }
            set
            {
                // Writes to a ReadOnly node are ignored silently.
                if ((m_Attribs & XmlDocumentEx.VarAttribsType.ReadOnly) == 0)
                    base.Value = value;
            }
        }

        #region IXmlTextExtender Member

        public override bool IsRelative
        {
            get
            {
                return true;
            }
        }
        #endregion

    }
}
