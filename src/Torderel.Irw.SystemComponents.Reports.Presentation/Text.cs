/*
 * Wraps an extended text box as a report input element that can return its content as a typed
 * value. ValueType names the target type. When that type is not string, the Value getter converts
 * the text with Convert.ChangeType. Otherwise it returns the text with the control characters \x1E
 * and \x1F removed, and the setter strips them the same way before writing. ValueChanged fires on
 * a real change outside initialization, and also every time focus leaves the box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class Text : Torderel.Framework.Windows.Controls.ExtendedTextBox, Torderel.Irw.SystemComponents.Reports.Interface.IUIElement, ISupportInitialize
    {
        private object m_MinValue;
        private object m_MaxValue;
        private Type m_ValueType = typeof(string);

        public Text()
        {
            this.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
            this.TextBoxType = Torderel.Framework.Windows.Controls.ExtendedTextBox.TextBoxTypes.Line;
        }

        #region IUIElement Members


        /// <summary>
        /// Hides Control.Visible with a forwarding property, which also serves as this class's
        /// implicit IUIElement.Visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        public object MinValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; }
        }

        public object MaxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; }
        }

        /// <summary>
        /// Keeps every character of s that is not in invalchars, in order; an empty string gives an
        /// empty result.
        /// </summary>
        static string RemoveInvalidChars (string s, char[] invalchars)
        {
            return new string(s.Where(c => !invalchars.Contains(c)).ToArray());
        }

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
                // With ValueType "Int32" and text "42", this returns the int 42. Empty text skips
                // conversion and returns an empty string even for a non-string type. Text that
                // cannot be parsed makes Convert.ChangeType throw FormatException.
                if (m_ValueType != typeof(string)
                    && !String.IsNullOrEmpty (this.Text))
                {
                    return Convert.ChangeType (this.Text, m_ValueType);
                }
                else
                {
                    return RemoveInvalidChars (this.Text, new char[]{'\x1E', '\x1F'});
                }
            }
            set
            {
                string str = RemoveInvalidChars(value.ToString(), new char[] { '\x1E', '\x1F' });
                // Compared after stripping, so a value that differs only by the removed characters
                // causes no update and no event.
                if (this.Text != str)
                {
                    Text = str;
                    if (!m_Initializing)
                    {
                        if (m_ValueChanged != null)
                        {
                            m_ValueChanged (this, EventArgs.Empty);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Raises ValueChanged on every exit from the box, whether or not the text changed, and
        /// regardless of initialization.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (m_ValueChanged != null)
            {
                m_ValueChanged(this, EventArgs.Empty);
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
            get
            {
                return Value;
            }
            set
            {
                Value = value;
            }
        }
        string m_Range;
        public string Range
        {
            get
            {
                return m_Range;
            }
            set
            {
                m_Range = value;
            }
        }
        bool m_Initializing = false;
        public void BeginInit()
        {
            m_Initializing = true;
        }

        public void EndInit()
        {
            m_Initializing = false;
        }

        public string ValueType
        {
            get
            {
                return m_ValueType.Name;
            }
            set
            {
                // Tries the name as given, then with a "System." prefix, so "Int32" resolves to
                // System.Int32; the getter then returns the short name "Int32".
                m_ValueType = Type.GetType(value) ?? Type.GetType("System." + value);
            }
        }

        #endregion

        #region IUIElement Members

        Size Torderel.Irw.SystemComponents.Reports.Interface.IUIElement.Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        bool Torderel.Irw.SystemComponents.Reports.Interface.IUIElement.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        #endregion
    }
}
