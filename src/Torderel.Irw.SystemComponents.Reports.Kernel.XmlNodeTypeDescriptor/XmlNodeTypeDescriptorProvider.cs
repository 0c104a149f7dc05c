/*
 * Exposes an XmlNode to System.ComponentModel consumers such as a property grid, where the node's
 * XML attributes and child elements appear as editable string properties. The provider hands out
 * an XmlNodeTypeDescriptor per instance. That descriptor and XmlNodeConverter both build their
 * property lists through CreatePropertyDescriptorCollection, which emits one
 * XmlAttributePropertyDescriptor per attribute and one XmlNodePropertyDescriptor per child
 * element. These descriptors hold the wrapped XmlAttribute or XmlNode, ignore the component
 * argument and read and write that object directly, so edits land in the live document.
 * XmlNodeValueDescriptor is a narrower view that shows only a node's Value attribute.
 */
#region "using..."

using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.XPath;
using System.Drawing.Design;
using System.Collections.Generic;

#endregion // using...

namespace Torderel.Irw.SystemComponents.Reports.Kernel.XmlNodeTypeDescriptor
{
	public class XmlNodeTypeDescriptorProvider : TypeDescriptionProvider
	{
		public XmlNodeTypeDescriptorProvider()
			: base()
		{
		}

		/// <summary>
		/// The instance is cast with as, so a null or non-XmlNode instance yields a descriptor
		/// around a null node; objectType plays no part in the result.
		/// </summary>
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			XmlNode node = instance as XmlNode;
			return new XmlNodeTypeDescriptor(node);
		}

		/// <summary>
		/// Shared static switch read on every CreatePropertyDescriptorCollection call; when false,
		/// XML attributes are left out and only child elements become properties.
		/// </summary>
		internal static bool g_UseAttributes = true;

		/// <summary>
		/// Builds the list in document order, attributes first and then child elements, so &lt;a
		/// x="1"&gt;&lt;b/&gt;&lt;c/&gt;&lt;/a&gt; yields the properties x, b and c. A null or
		/// non-XmlNode value returns an empty collection.
		/// </summary>
		internal static PropertyDescriptorCollection CreatePropertyDescriptorCollection(object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
			XmlNode node = value as XmlNode;
			if (node != null)
			{
				if (g_UseAttributes && node.Attributes != null)
				{
					foreach (XmlAttribute attr in node.Attributes)
					{
						XmlAttributePropertyDescriptor pd = new XmlAttributePropertyDescriptor(attr);
						pdc.Add(pd);
					}
				}

				XmlNodeList childs = node.SelectNodes("./*");
				foreach (XmlNode child in childs)
				{
					XmlElement childElement = child as XmlElement;
					if (childElement != null)
					{
						XmlNodePropertyDescriptor pd = new XmlNodePropertyDescriptor(childElement);
						pdc.Add(pd);
					}
				}
			}
			return pdc;
		}

	}

	public class XmlNodeConverter : TypeConverter
	{
		/// <summary>
		/// Only XmlElement values get the XML-derived properties; any other value, including a
		/// non-element XmlNode such as an attribute, goes to the standard TypeDescriptor lookup.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			XmlNode node = value as XmlElement;
			if (node != null)
			{
				return XmlNodeTypeDescriptorProvider.CreatePropertyDescriptorCollection(value, attributes);
			}
			return TypeDescriptor.GetProperties(value, attributes);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Reports no source types, so callers that check CanConvertFrom first never reach
		/// ConvertFrom.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only string targets are accepted. A null or non-XmlNode value becomes an empty string,
		/// and a node becomes its InnerXml, which is the markup of its children without the node's
		/// own tag, so &lt;a&gt;&lt;b/&gt;&lt;/a&gt; shows as &lt;b/&gt;.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType != typeof(string))
			{
				throw GetConvertToException(value, destinationType);
			}

			XmlNode node = value as XmlNode;
			if (node == null)
			{
				return string.Empty;
			}

			return node.InnerXml;
		}

		/// <summary>
		/// Non-node values come back unchanged; a node is turned into its InnerXml string.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			XmlNode node = value as XmlNode;
			if (node == null)
			{
				return value;
			}

			return node.InnerXml;
		}

	}

	/// <summary>
	/// Presents one XmlAttribute as a writable string property named after the attribute.
	/// </summary>
	public class XmlAttributePropertyDescriptor : PropertyDescriptor
	{
		private XmlAttribute m_Attribute;
		private Attribute[] m_AdditionalAttribute;

		/// <summary>
		/// The attribute must not be null, because its Name is read for the base constructor. The
		/// array assigned to AttributeArray replaces the description and category passed to the
		/// base constructor.
		/// </summary>
		public XmlAttributePropertyDescriptor(XmlAttribute attribute, Attribute[] additional = null)
			: base(attribute.Name, new Attribute[] { new DescriptionAttribute("XmlAttribute"), new CategoryAttribute("Attributes") })
		{
			m_Attribute = attribute;
			m_AdditionalAttribute = additional;
			this.AttributeArray = additional;
		}


		/// <summary>
		/// Two descriptors are equal when they wrap the same XmlAttribute; for an object of any
		/// other type, the comparison is handed to that object's own Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			XmlAttributePropertyDescriptor xapd = obj as XmlAttributePropertyDescriptor;
			if (xapd == null)
			{
				return obj != null && obj.Equals(this);
			}
			return xapd.m_Attribute.Equals(m_Attribute);
		}

		public override int GetHashCode()
		{
			return m_Attribute.GetHashCode();
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Reset writes an empty string, so the attribute stays on the element with an empty value
		/// rather than being removed.
		/// </summary>
		public override void ResetValue(object component)
		{
			SetValue(component, "");
		}

		public override bool CanResetValue(object component)
		{
			return true;
		}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		public override Type ComponentType
		{
			get
			{
				return typeof(XmlAttribute);
			}
		}

		public override Type PropertyType
		{
			get
			{
				return typeof(string);
			}
		}

		/// <summary>
		/// The component argument is ignored; the value always comes from the attribute bound in
		/// the constructor.
		/// </summary>
		public override object GetValue(object component)
		{
			return m_Attribute.Value;
		}

		/// <summary>
		/// A null value is ignored and raises no notification. Otherwise the value's ToString
		/// result is stored and ValueChanged listeners for the component are raised.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			if (value != null)
			{
				m_Attribute.Value = value.ToString();
				OnValueChanged(component, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Presents one child element as a property whose value is the node itself; XmlNodeConverter
	/// renders that node as InnerXml text and expands it into its own attributes and children.
	/// </summary>
	public class XmlNodePropertyDescriptor : PropertyDescriptor
	{
		private XmlNode m_Node;

		/// <summary>
		/// Passing null attributes to the base leaves the attribute set to
		/// CreateAttributeCollection below.
		/// </summary>
		public XmlNodePropertyDescriptor(XmlNode node) : base(node.Name, null)
		{
			m_Node = node;
		}

		/// <summary>
		/// Attributes are built from the node's current state. A non-empty ValidationKey XML
		/// attribute adds a ValidationKeyAttribute carrying its value; a missing or empty one adds
		/// nothing.
		/// </summary>
		protected override AttributeCollection CreateAttributeCollection()
		{
			string validationPath = null;
			if (m_Node.Attributes != null)
			{
				XmlAttribute validationAttribute = m_Node.Attributes["ValidationKey"];
				if (validationAttribute != null)
				{
					validationPath = validationAttribute.Value;
				}
			}

			List<Attribute> attributes = new List<Attribute>();
			// The editor is named by type-name strings, so the editor type is looked up by name
			// when a designer asks for it.
			attributes.AddRange(new Attribute[] {
				new TypeConverterAttribute(typeof(XmlNodeConverter)),
				new CategoryAttribute("Childs"),
				new DescriptionAttribute ("Xmlchildnode"),
				new EditorAttribute (@"Torderel.Irw.SystemComponents.Reports.Kernel.XmlNodeTypeDescriptor.XmlElementEditor", "System.Drawing.Design.UITypeEditor")
			});

			if (!string.IsNullOrEmpty(validationPath))
			{
				attributes.Add(new Torderel.Framework.Validation.ValidationKeyAttribute(validationPath));
			}

			AttributeCollection ac = new AttributeCollection(attributes.ToArray());
			return ac;
		}

		public override bool Equals(object obj)
		{
			XmlNodePropertyDescriptor nodePd = obj as XmlNodePropertyDescriptor;
			if (nodePd == null)
			{
				return false;
			}
			return nodePd.m_Node.Equals(m_Node);
		}

		public override int GetHashCode()
		{
			return m_Node.GetHashCode();
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Clearing InnerXml removes all children and text of the element. The Refresh call tells
		/// TypeDescriptor to drop cached descriptors for the node, so its property list is rebuilt.
		/// </summary>
		public override void ResetValue(object component)
		{
			m_Node.InnerXml = string.Empty;
			TypeDescriptor.Refresh(m_Node);
		}

		public override bool CanResetValue(object component)
		{
			return true;
		}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		public override Type ComponentType
		{
			get
			{
				return typeof(XmlNode);
			}
		}

		public override Type PropertyType
		{
			get
			{
				return typeof(string);
			}
		}

		/// <summary>
		/// Returns the XmlNode rather than a string, although PropertyType is string; the
		/// XmlNodeConverter attribute turns the node into display text.
		/// </summary>
		public override object GetValue(object component)
		{
			XmlNode node = m_Node;
			return node;
		}

		/// <summary>
		/// The string is parsed as XML markup and replaces the element's content, so text that is
		/// not well-formed makes InnerXml throw; null is ignored.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			if (value != null)
			{
				m_Node.InnerXml = value.ToString();
				TypeDescriptor.Refresh(m_Node);
			}
		}

	}

	/// <summary>
	/// Custom type descriptor for one XmlNode: the class name and properties come from the node,
	/// while events, editor and default members are empty.
	/// </summary>
	public class XmlNodeTypeDescriptor : ICustomTypeDescriptor
	{
		private XmlNode m_Node;

		public XmlNodeTypeDescriptor(XmlNode node)
		{
			m_Node = node;
		}

		/// <summary>
		/// If the navigator does not expose its XmlNode through IHasXmlNode, m_Node stays null, and
		/// members that read it, such as GetClassName, then throw.
		/// </summary>
		public XmlNodeTypeDescriptor(XPathNavigator navi)
		{
			IHasXmlNode navinode = navi as IHasXmlNode;
			if (navinode != null)
			{
				m_Node = navinode.GetNode();
			}
		}

		public AttributeCollection GetAttributes()
		{
			return CreateAttributeCollection();
		}

		/// <summary>
		/// Same ValidationKey handling as XmlNodePropertyDescriptor, but no category is added.
		/// </summary>
		private AttributeCollection CreateAttributeCollection()
		{
			string validationPath = null;
			if (m_Node.Attributes != null)
			{
				XmlAttribute validationAttribute = m_Node.Attributes["ValidationKey"];
				if (validationAttribute != null)
				{
					validationPath = validationAttribute.Value;
				}
			}

			List<Attribute> attributes = new List<Attribute>();
			attributes.AddRange(new Attribute[] {
				new TypeConverterAttribute(typeof(XmlNodeConverter)),
				new DescriptionAttribute ("Expand to see child nodes"),
				new EditorAttribute (@"Torderel.Irw.SystemComponents.Reports.Kernel.XmlNodeTypeDescriptor.XmlElementEditor", "System.Drawing.Design.UITypeEditor")
			});

			if (!string.IsNullOrEmpty(validationPath))
			{
				attributes.Add(new Torderel.Framework.Validation.ValidationKeyAttribute(validationPath));
			}

			AttributeCollection ac = new AttributeCollection(attributes.ToArray());

			return ac;
		}

		public string GetClassName()
		{
			return m_Node.Name;
		}

		public string GetComponentName()
		{
			return "Geri";
		}

		public TypeConverter GetConverter()
		{
			return new XmlNodeConverter();
		}

		public EventDescriptor GetDefaultEvent()
		{
			return null;
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}

		public object GetEditor(Type editorBaseType)
		{
			return null;
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return new EventDescriptorCollection(null);
		}

		public EventDescriptorCollection GetEvents()
		{
			return GetEvents(null);
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return XmlNodeTypeDescriptorProvider.CreatePropertyDescriptorCollection(m_Node, attributes);
		}

		/// <summary>
		/// Returns the descriptor rather than the node; the property descriptors built here ignore
		/// the component they receive and act on their bound XML object.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}
	}

	/// <summary>
	/// Narrow descriptor that exposes only the node's "Value" attribute as a single property.
	/// </summary>
	public class XmlNodeValueDescriptor : ICustomTypeDescriptor
	{
		private XmlNode m_Node;

		public XmlNodeValueDescriptor(XPathNavigator navi)
		{
			IHasXmlNode navinode = navi as IHasXmlNode;
			if (navinode != null)
			{
				m_Node = navinode.GetNode();
			}
		}

		/// <summary>
		/// Returns an empty set, so no converter or editor is advertised for the node through
		/// attributes.
		/// </summary>
		public AttributeCollection GetAttributes()
		{
			return new AttributeCollection(new Attribute[0]);
		}

		public string GetClassName()
		{
			return m_Node.Name;
		}

		public string GetComponentName()
		{
			return "Geri";
		}

		public TypeConverter GetConverter()
		{
			return new XmlNodeConverter();
		}

		public EventDescriptor GetDefaultEvent()
		{
			return null;
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}

		public object GetEditor(Type editorBaseType)
		{
			return null;
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return new EventDescriptorCollection(null);
		}

		public EventDescriptorCollection GetEvents()
		{
			return GetEvents(null);
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The node must carry a Value attribute; a missing one yields null, and the
			// XmlAttributePropertyDescriptor constructor throws when it reads the name.
			return new PropertyDescriptorCollection(new PropertyDescriptor[] { new XmlAttributePropertyDescriptor(m_Node.Attributes["Value"], new Attribute[0]) });
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}
	}
}
