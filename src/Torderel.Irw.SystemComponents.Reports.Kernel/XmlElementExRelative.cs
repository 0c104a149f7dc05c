/*
 * An element whose content is produced by an XPath expression evaluated against its parent. When
 * the owner document resolves binding XPaths, Prepare runs the expression, caches the matched
 * nodes and returns the first, and MoveNext and MovePrevious then step through that cache.
 * Otherwise, or when nothing matches, Prepare returns the first child, which the constructor
 * creates as a text node holding the given value.
 */
#region "using..."

using System;
using System.Xml;
using System.Xml.XPath;
using Torderel.Framework.Diagnostics;

#endregion // using...

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	public class XmlElementExRelative : XmlElementEx, IXmlNodePrepare
	{
		private XPathExpressionEx m_Expression;
		/// <summary>
		/// Re-entry guard: a Prepare call reached while the expression is executing skips
		/// evaluation and returns the first child.
		/// </summary>
		private bool m_InsidePreparation = false;
		private int m_Listpos;
		private System.Collections.Generic.List<XmlNode> m_Liste;

		public XmlElementExRelative(String value, XPathExpressionEx expression, string prefix, string localName, string namespaceURI, XmlDocument doc) : base(prefix, localName, namespaceURI, doc)
		{
			m_Expression = expression;

			XmlAttribute helpAttr = OwnerDocument.CreateAttribute("help");
			helpAttr.Value = m_Expression.PrintQuery();
			Attributes.Append(helpAttr);

			XmlTextEx textNode = new XmlTextEx(value, doc);
			AppendChild(textNode);
		}

		public XmlNode Prepare()
		{
			if (doResolve(XmlDocumentEx.ResolveModes.BindingXPath) && !m_InsidePreparation)
			{
				m_InsidePreparation = true;
				try
				{
					XPathNavigatorEx parentNonDataNavi = ParentNode.CreateNavigator() as XPathNavigatorEx;
					object result = m_Expression.Execute(parentNonDataNavi);
					XPathNodeIterator xpni = result as XPathNodeIterator;

					m_Liste = new System.Collections.Generic.List<XmlNode>();
					while (xpni != null && xpni.MoveNext())
					{
						m_Liste.Add((xpni.Current as XPathNavigatorEx).GetNode());
					}

					m_Listpos = 0;

					XmlNode node = null;

					if (m_Liste.Count > 0)
					{
						node = m_Liste[0];
						return node;
					}
				}
				finally
				{
					m_InsidePreparation = false;
				}
			}
			return (ChildNodes[0]);
		}

		internal XmlElementEx MovePrevious()
		{
			XmlElementEx result = null;

			if (doResolve(XmlDocumentEx.ResolveModes.BindingXPath))
			{
				m_Listpos--;

				if (m_Listpos >= 0)
				{
					result = m_Liste[m_Listpos] as XmlElementEx;
				}
			}

			return result;
		}

		/// <summary>
		/// The position keeps moving past either end. With three cached nodes, MoveNext gives
		/// positions 1, 2 and then null at 3, and a following MovePrevious returns to 2. Matches
		/// that are not XmlElementEx also come back as null. Prepare must fill the cache before
		/// either method is called.
		/// </summary>
		internal XmlElementEx MoveNext()
		{
			XmlElementEx result = null;

			if (doResolve(XmlDocumentEx.ResolveModes.BindingXPath))
			{
				m_Listpos++;

				if (m_Listpos >= 0 && m_Liste.Count > m_Listpos)
				{
					result = m_Liste[m_Listpos] as XmlElementEx;
				}
			}
			else
			{
				return null;
			}

			return result;
		}

	}
}
