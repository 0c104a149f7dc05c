/*
 * Exposes one child element of an XML node as a component-model property, so data binding can read
 * and write it like an ordinary field. The descriptor takes its name from the navigator's current
 * node when it is built. GetValue and SetValue then look up the same-named child under whatever
 * navigator is passed as the component, and use that child's text node. Reads convert through the
 * navigator's ValueAs. Writes go through XmlDocumentEx.Convert2String. The property type is string
 * unless another is given.
 */
using System;
using System.ComponentModel;
using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.Reports.Kernel.XPathTypeDescriptor
{
    internal class XPathPropertyDescriptor : PropertyDescriptor
    {
        string m_Name;
        Type m_Type;

        /// <summary>
        /// Only the node name is kept from navi; the navigator itself is not stored, so later moves
        /// of navi do not affect the descriptor.
        /// </summary>
        public XPathPropertyDescriptor(XPathNavigator navi, Attribute[] attrs, Type type)
            : base(navi.Name, attrs)
        {
            m_Name = navi.Name;
            m_Type = type;
        }

        public XPathPropertyDescriptor(XPathNavigator navi, Attribute[] attrs)
            : this(navi, attrs, typeof(string))
        {
        }

        public override bool Equals(object obj)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return m_Name.GetHashCode();
        }

        public override bool IsReadOnly
        {
            // Read-only status comes solely from the attrs passed to the constructor.
            get { return Attributes.Contains(ReadOnlyAttribute.Yes); }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(XPathNavigator); }
        }

        public override Type PropertyType
        {
            get { return m_Type; }
        }

        public override object GetValue(object component)
        {
            // A missing child element yields an empty string, while an empty text node yields
            // whatever ValueAs gives for empty text.
            var navi = GetTextNav(component);
            if (navi != null)
            {
                return navi.ValueAs(m_Type);
            }
            return "";
        }

        XPathNavigator GetTextNav(object component)
        {
            // The component is cloned so the caller's navigator keeps its position while this one
            // walks down to the text node.
            var navi = (component as XPathNavigator).Clone() as XPathNavigatorEx;
            if (navi.MoveToChild(m_Name, ""))
            {
                if (navi.MoveToChild(XPathNodeType.Text))
                {
                    return navi;
                }
                // A child element without text gets an empty text node added, so even a GetValue
                // call can change the document.
                navi.AppendText("", false);
                if (navi.MoveToChild(XPathNodeType.Text))
                {
                    return navi;
                }
            }
            //ParentKnoten kann in Algorithmen auf null liegen
            return null;
        }

        public override void SetValue(object component, object value)
        {
            var navi = GetTextNav(component);
            if (navi != null)
            {
                // Writes nothing when the child element is missing.
                navi.SetValue(XmlDocumentEx.Convert2String(value));
            }
        }

    }
}
