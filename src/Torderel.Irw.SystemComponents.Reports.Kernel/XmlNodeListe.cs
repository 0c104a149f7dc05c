/*
 * Holds a list of XmlNode objects and attaches a type converter, so such lists can be bound to
 * component properties. The list can be filled from any enumerable, from an XPath iterator over
 * XmlNode-backed navigators, or through Select with an XPath over a node. XmlNodeListeConverter
 * builds the list from single nodes, arrays or other enumerables. It turns the list back into
 * text, string arrays or node arrays, and can split one node's text into quoted items through
 * GetStrings.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;

using Torderel.Framework.Diagnostics;

using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	[TypeConverter(typeof(XmlNodeListeConverter))]
	public class XmlNodeListe : IList
	{
		private ArrayList m_Liste;

		public XmlNodeListe()
		{
			m_Liste = new ArrayList();
		}

		/// <summary>
		/// Copies the items at construction, so later changes to the enumerable do not affect this
		/// list.
		/// </summary>
		public XmlNodeListe(IEnumerable enumerable)
		{
			Guard.ArgumentNotNull(enumerable, "no enumerable specified");

			m_Liste = new ArrayList();
			foreach (object item in enumerable)
			{
				m_Liste.Add(item);
			}
		}

		/// <summary>
		/// ArrayList.Adapter wraps the given list instead of copying it, so changes go both ways,
		/// and a fixed-size list such as an array rejects Add and Insert.
		/// </summary>
		public XmlNodeListe(IList list)
		{
			m_Liste = ArrayList.Adapter(list);
		}

		/// <summary>
		/// Every navigator must implement IHasXmlNode; otherwise the cast throws
		/// InvalidCastException.
		/// </summary>
		public XmlNodeListe(XPathNodeIterator iterator)
		{
			Guard.ArgumentNotNull(iterator, "no iterator specified");
			m_Liste = new ArrayList();

			while (iterator.MoveNext())
			{
				IHasXmlNode navi = (IHasXmlNode)iterator.Current;
				m_Liste.Add(navi.GetNode());
			}
		}

		public XmlNode this[int i]
		{
			get
			{
				return Node(i);
			}
			set
			{
			}
		}

		/// <summary>
		/// Items are read with as, so an item that is not an XmlNode comes back as null; an
		/// out-of-range index throws.
		/// </summary>
		public XmlNode Node(int index)
		{
			return m_Liste[index] as XmlNode;
		}

		public IEnumerator GetEnumerator()
		{
			return m_Liste.GetEnumerator();
		}

		public int Count
		{
			get
			{
				return m_Liste.Count;
			}
		}

		public void Add(XmlNode node)
		{
			m_Liste.Add(node);
		}

		/// <summary>
		/// Throws InvalidCastException if any item is not an XmlNode.
		/// </summary>
		public XmlNode[] ToArray()
		{
			return (XmlNode[])m_Liste.ToArray(typeof(XmlNode));
		}

		/// <summary>
		/// The XPath is compiled against a navigator on doc, so relative paths start at that node;
		/// the result holds the matched XmlNodes in iteration order.
		/// </summary>
		public static XmlNodeListe Select(XmlNode doc, string xpath)
		{
			Guard.ArgumentNotNull(doc, "no doc specified");
			Guard.ArgumentNotNullOrEmptyString(xpath, "no xpath specified");

			XPathNavigator navi = doc.CreateNavigator();
			XPathExpression xpathExpr = navi.Compile(xpath);
			XmlNodeListe liste = new XmlNodeListe(navi.Select(xpathExpr));
			return liste;
		}

		private bool Contains(XmlNode value)
		{
			return m_Liste.Contains(value);
		}

		public int IndexOf(XmlNode value)
		{
			return m_Liste.IndexOf(value);
		}

		private void Insert(int index, XmlNode value)
		{
			m_Liste.Insert(index, value);
		}

		private void Remove(XmlNode value)
		{
			m_Liste.Remove(value);
		}

		public void CopyTo(XmlNode[] array, int index)
		{
			m_Liste.CopyTo(array, index);
		}

		#region IList-Member

		bool IList.IsReadOnly
		{
			get
			{
				return true;
			}
		}

		object IList.this[int index]
		{
			get
			{
				return Node(index);
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		void IList.RemoveAt(int index)
		{
			m_Liste.RemoveAt(index);
		}

		void IList.Insert(int index, object value)
		{
			m_Liste.Insert(index, value);
		}

		void IList.Remove(object value)
		{
			m_Liste.Remove(value);
		}

		bool IList.Contains(object value)
		{
			return m_Liste.Contains(value);
		}

		void IList.Clear()
		{
			m_Liste.Clear();
		}

		public int IndexOf(object value)
		{
			return m_Liste.IndexOf(value);
		}

		int IList.Add(object value)
		{
			return m_Liste.Add(value);
		}

		#endregion // IList-Member

		#region ICollection-Member

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public void CopyTo(Array array, int index)
		{
			m_Liste.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get
			{
				return m_Liste.SyncRoot;
			}
		}

		#endregion //  ICollection-Member

	}

	internal class XmlNodeListeConverter : TypeConverter
	{
		/// <summary>
		/// Starts true for XmlNodeListe and for any type that implements IEnumerable, found by
		/// interface name. For array types the element type alone decides, so XmlNode[] gives true
		/// and string[] gives false unless the base converter accepts it.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			Guard.ArgumentNotNull(type, "no type specified");

			bool result = type == typeof(XmlNodeListe);

			result |= type.GetInterface(typeof(IEnumerable).Name) != null;

			if (type.GetElementType() != null)
			{
				result = type.GetElementType() == typeof(XmlNode);
			}

			result |= base.CanConvertFrom(context, type);

			return result;
		}

		/// <summary>
		/// Accepts IList types and any target when the context property's type is an IList. An
		/// array type otherwise counts only with string or XmlNode elements, so int[] is refused
		/// even though it implements IList.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			bool result = false;

			result |= type.GetInterface(typeof(IList).Name) != null;

			Type et = type.GetElementType();
			if (et != null)
			{
				result = et == typeof(string) || et == typeof(XmlNode);
			}

			if (context != null && context.PropertyDescriptor.PropertyType.GetInterface(typeof(IList).Name) != null)
			{
				result = true;
			}

			result |= base.CanConvertTo(context, type);
			return result;
		}

		/// <summary>
		/// The checks run from most to least specific. One node becomes a one-item list, and
		/// XmlNode[] is wrapped through the IList constructor. An XmlNodeList or any other
		/// enumerable is copied item by item.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value == null) { return value; }
			XmlNode node = value as XmlNode;
			if (node != null)
			{
				return new XmlNodeListe(new XmlNode[] { node });
			}
			XmlNode[] nodes = value as XmlNode[];
			if (nodes != null)
			{
				return new XmlNodeListe(nodes);
			}
			XmlNodeList nodeList = value as XmlNodeList;
			if (nodeList != null)
			{
				return new XmlNodeListe(nodeList);
			}
			IEnumerable items = value as IEnumerable;
			if (items != null)
			{
				return new XmlNodeListe(items);
			}
			return base.ConvertFrom(context, culture, value);
		}


		/// <summary>
		/// Keeps the text between quote pairs and drops everything else, so 'a', 'b'; 'c' gives a,
		/// b and c. An opening quote may be closed by either quote character, and quoted text
		/// cannot contain a quote. An empty pair such as '' yields nothing, and null or empty input
		/// gives an empty array.
		/// </summary>
		public static string[] GetStrings(string str)
		{
			if (str == null || str.Length == 0)
			{
				return new string[] { };
			}
			Regex regex = new Regex(@"([""'])(?<str>[^""']+)[""'][\s,;]*", RegexOptions.IgnorePatternWhitespace | RegexOptions.Singleline | RegexOptions.IgnoreCase);
			MatchCollection matches = regex.Matches(str);
			ArrayList liste = new ArrayList();
			foreach (Match m in matches)
			{
				liste.Add(m.Groups["str"].Value);
			}
			return (string[])liste.ToArray(typeof(string));
		}

		/// <summary>
		/// Every branch except the final base call requires value to be an XmlNodeListe.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			XmlNodeListe liste = value as XmlNodeListe;

			if (destinationType == typeof(XmlNode[]))
			{
				return liste.ToArray();
			}

			if (destinationType == typeof(string))
			{
				// Only the first node's InnerText is used; an empty list gives an empty string.
				if (liste.Count > 0)
				{
					return liste[0].InnerText;
				}
				else
				{
					return "";
				}
			}

			// When the converter serves a list-typed property, the instance's existing list is
			// cleared and refilled with each node's InnerText, and that same list object is
			// returned.
			if (context != null && context.PropertyDescriptor.PropertyType.GetInterface(typeof(IList).Name) != null)
			{
				IList result = (IList)context.PropertyDescriptor.GetValue(context.Instance);
				result.Clear();
				foreach (XmlNode node in liste)
				{
					result.Add(node.InnerText);
				}
				return result;
			}

			if (destinationType.GetInterface(typeof(IList).Name) != null)
			{
				// A single node whose text holds quoted items is split, so the text 'x','y' gives
				// {x, y}. With no quoted item, or with several nodes, each node contributes its
				// whole InnerText.
				if (liste.Count == 1)
				{
					string[] posser = GetStrings(liste[0].InnerText);
					if (posser.Length > 0) return posser;
				}
				string[] result = new string[liste.Count];
				int i = 0;
				foreach (XmlNode node in liste)
				{
					result[i++] = node.InnerText;
				}
				return result;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

}
