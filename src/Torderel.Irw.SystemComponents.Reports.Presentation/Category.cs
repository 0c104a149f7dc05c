/*
 * Adapts an enclosing property-view control to the IUIElement contract, so a category entry can be
 * shown, hidden, resized and enabled through the same interface as the real input controls. The
 * constructor searches up the parent chain for that view once. After that, Size, Visible and
 * Enabled act on that ancestor rather than on a control of their own. It holds no value: Value
 * reads as null and writes are dropped, so Default has no effect either.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class Category : Torderel.Irw.SystemComponents.Reports.Interface.IUIElement
    {
        /// <summary>
        /// The nearest ancestor whose type's full name ends in ".XmlPropertyView". It stays null
        /// when no such ancestor exists, and in that case Size, Visible and Enabled throw
        /// NullReferenceException.
        /// </summary>
        Control m_Parent;
        public Category(System.Xml.XPath.XPathNavigator navi, Control parent)
        {
            Control p=parent;
            // Walks upward from the given control and stops at the first match, so the closest
            // matching view wins over any outer one.
            while (p != null)
            {
                if(p.GetType().FullName.EndsWith(".XmlPropertyView"))
                {
                    m_Parent=p;
                    break;
                }
                p = p.Parent;
            }
        }

        public object MinValue
        {
            get;
            set;
        }

        public object MaxValue
        {
            get;
            set;
        }

        #region IUIElement Members

        private EventHandler m_ValueChanged;
        public event EventHandler ValueChanged
        {
            add { m_ValueChanged = (EventHandler)Delegate.Combine(m_ValueChanged, value); }
            remove { m_ValueChanged = (EventHandler)Delegate.Remove(m_ValueChanged, value); }
        }
        public object Value
        {
            get
            {
                return null;
            }

            set
            {
            }
        }
        long m_DEID;
        public long DEID
        {
            get
            {
                return m_DEID;
            }
            set
            {
                m_DEID = value;
            }
        }

        public object Default
        {
            set
            {
                Value = value;
            }

        }
        public System.Drawing.Size Size
        {
            get
            {
                return m_Parent.Size;
            }
            set
            {
                m_Parent.Size = value;
            }
        }

        public bool Visible
        {
            get
            {
                return m_Parent.Visible;
            }
            set
            {
                m_Parent.Visible = value;
            }
        }

        public string DisplayName
        {
            get
            {
              return "";
            }
            set
            {
            }
        }

        public string Range
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public bool Enabled
        {
            get
            {
                return m_Parent.Enabled;

            }
            set
            {
                m_Parent.Enabled = value;
            }
        }

        /// <summary>
        /// Alias for Enabled, so both names read and write the ancestor view's Enabled state.
        /// </summary>
        public bool Enable
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }
        #endregion

        #region IUIElement Members



        #endregion


    }
}
