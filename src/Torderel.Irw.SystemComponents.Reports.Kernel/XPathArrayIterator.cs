/*
 * Provides an XPathNodeIterator over an in-memory list of navigators, so a node set can be stored,
 * counted and walked. Positions are 1-based: m_Index is 0 before the first MoveNext, and Current
 * returns list[m_Index - 1]. Navigators added through Add are clones, fixed at the position they
 * had when added.
 */
using System;
using System.Xml.XPath;
using System.Collections;
using System.Diagnostics;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	[DebuggerDisplay("Position={CurrentPosition}, Current={index < 1 ? null : (object) new System.Xml.XPath.XPathNavigator.DebuggerDisplayProxy(Current)}")]
	public class XPathArrayIterator : XPathNodeIterator
	{
		private int m_Index;
		private IList m_List;

		/// <summary>
		/// The list is used as given, not copied, so later changes to it show through this iterator
		/// and through AsList.
		/// </summary>
		public XPathArrayIterator(IList list)
		{
			m_List = list;
		}

		public XPathArrayIterator(XPathNodeIterator nodeIterator)
		{
			m_List = new ArrayList();
			AddRange(nodeIterator);
		}

		public override XPathNodeIterator Clone()
		{
			// The copy holds the same items and starts at this iterator's position.
			XPathArrayIterator clone = new XPathArrayIterator(new ArrayList(m_List));
			clone.m_Index = m_Index;
			return clone;
		}

		public override IEnumerator GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		/// <summary>
		/// With two items, MoveNext moves to 1 and then to 2. A third call returns false and leaves
		/// the position at 2, so Current still returns the last item.
		/// </summary>
		public override bool MoveNext()
		{
			if (m_Index == m_List.Count) { return false; }
			m_Index++;
			return true;
		}

		public void Reset()
		{
			m_Index = 0;
		}

		public void Add(XPathNavigator navi)
		{
			m_List.Add(navi.Clone());
		}

		public void AddRange(XPathNodeIterator nodeIterator)
		{
			while (nodeIterator.MoveNext())
			{
				Add(nodeIterator.Current);
			}
		}

		public IList AsList
		{
			get
			{
				return m_List;
			}
		}

		public override int Count
		{
			get
			{
				return m_List.Count;
			}
		}

		public override XPathNavigator Current
		{
			get
			{
				if (m_Index < 1)
				{
					throw new InvalidOperationException("no current");
				}

				return (XPathNavigator)m_List[m_Index - 1];
			}
		}

		public override int CurrentPosition
		{
			get
			{
				return m_Index;
			}
		}

	}
}
