using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

using System.Xml;
using System.Xml.XPath;

using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
  ///<summary>
  /// Standard Element, welches dem System bekannte Attribute kennt - <see cref="IXmlNodePrepare"/> 
  ///</summary>
  public class XmlElementEx : XmlElement, IXmlNodePrepare
  {
    private bool m_InsidePreparation;

    ///<summary>
    /// Constructor
    ///</summary>
    public XmlElementEx(string prefix, string localName, string namespaceURI, XmlDocument doc)
      : base(prefix, localName, namespaceURI, doc)
    {
    }

    /// <summary>
    /// Prüfe ob ein <paramref name="resolveModes"/> in den <c>ResolveMode</c> des Document aktiv ist.
    /// </summary>
    /// <param name="resolveModes"></param>
    /// <returns>true wenn resolvemode aktiv ist, ansonsten false</returns>
    protected bool doResolve(XmlDocumentEx.ResolveModes resolveModes)
    {
      var doc = OwnerDocument as XmlDocumentEx;
      return doc != null && (doc.ResolveMode & resolveModes) == resolveModes;
    }

    ///<summary>
    /// Prepare execute any necessary changes in the node behind it. The system guaranties to call the method before
    /// the system access to this <c>XmlNode</c>
    ///</summary>
    public XmlNode Prepare()
    {
      
      // The guard stops recursion while EnableNode is evaluated, since evaluating can call Prepare
      // on this node again.
      if (!m_InsidePreparation)
      {
        try
        {
          m_InsidePreparation = true;
            // Check ob der Knoten ein Standard - Attribut besitzt
            bool fSuccess = EvalStdAttributes(this);
            if (!fSuccess)
            {
              // Null tells the caller to treat the node as disabled.
              return null;
            }
        }
        finally
        {
          m_InsidePreparation = false;
        }
      }
      return this;
    }

    /// <summary>
    /// Bearbeitet die standard Attribute des Konten. z.B. EnableNode
    /// </summary>
    /// <remarks>
    /// Kann man Kontext unabh. bearbeiten
    /// </remarks>
    /// <param name="node"></param>
    /// <returns></returns>
    protected static bool EvalStdAttributes(XmlElement node)
    {
      bool fSuccess = true;
      var doc = node.OwnerDocument as XmlDocumentEx;
      if(doc!=null && doc.IsResolve(XmlDocumentEx.ResolveModes.EnableNode))
      {
        XmlAttribute a_enable = node.GetAttributeNode("EnableNode");
        if (a_enable != null)
        {
          string val = a_enable.Value;
          // "true" or "false" is used as it is. Any other non-empty value is evaluated as XPath,
          // and a result that is not a bool counts as false.
          if (!string.IsNullOrEmpty(val) && !Boolean.TryParse(val, out fSuccess))
          {
            object x = XPathExpressionEx.EvalExpression(node.CreateNavigator() as XPathNavigatorEx, val);
            fSuccess = false;
            if (x is bool)
              fSuccess = (bool)x;
            // Writes the result back, so later calls take the fast Boolean.TryParse path.
            a_enable.Value = fSuccess.ToString();
          }
        }
      }
      return (fSuccess);
    }

    #region Overrides of XmlElement
    /// <summary>
    /// Liefert den ParentNode des Elementes.
    /// </summary>
    public override XmlNode ParentNode
    {
      get
      {
        return base.ParentNode;
      }
    }

    #endregion

  }
}
