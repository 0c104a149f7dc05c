/*
 * Element type created for XInclude include elements. When the owner document has XInclude
 * resolution on, Prepare checks EnableNode and then replaces the element with the content chosen
 * by its href and xpointer attributes through DoIncludeCopy. It returns the first inserted node,
 * or null when the element is disabled or expansion fails.
 */
using System;

using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

using System.Xml;
using System.Xml.XPath;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
  public class XmlElementExRefCopy : XmlElementEx, IXmlNodePrepare
  {
    /// <summary>
    /// Separate reentrancy flag: a nested Prepare call during expansion returns the element
    /// unchanged.
    /// </summary>
    private bool m_InsidePreparation;

    public XmlElementExRefCopy(string prefix, string localName, string namespaceURI, XmlDocument doc)
      : base(prefix, localName, namespaceURI, doc)
    {
    }
    #region Implementation of IXmlNodePrepare

    ///<summary>
    /// Prepare execute any necessary changes in the node behind it. The system guaranties to call the method before
    /// the system access to this <c>XmlNode</c>
    ///</summary>
    public XmlNode Prepare()
    {
      
      if (!m_InsidePreparation)
      {
        m_InsidePreparation = true;

        try
        {
          if (doResolve(XmlDocumentEx.ResolveModes.XInclude))
          {
            bool fSuccess = EvalStdAttributes(this);
            if (!fSuccess)
              return null;
            return XmlDocumentEx.DoIncludeCopy(this, GetAttribute("href"), GetAttribute("xpointer"));
          }
        }
        catch (Exception ex)
        {
          // Any exception is traced and reported as null.
          Helper.TraceError(ReportsOPCodes.Common, ex);
          return null;
        }
        finally
        {
          m_InsidePreparation = false;
        }
      }
      return this;
    }

    #endregion
  }
}
