/*
 * Implements a numeric spin box as a report input element, delegating the number, its limits and
 * its text form to a Ranger instance. The spin buttons call Ranger.Inc and Ranger.Dec. Typed text
 * is handed to the Ranger when editing ends. The Ranger's ValueChanged callback writes the
 * resulting text back to the control and raises this element's ValueChanged. Values assigned
 * during initialization are cached as strings and pushed to the Ranger in EndInit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class UpDown : UpDownBase, Torderel.Irw.SystemComponents.Reports.Interface.IUIElement, ISupportInitialize
    {
        Ranger m_Ranger = new Ranger();
        public UpDown()
        {
            this.MinimumSize = new System.Drawing.Size(40, 5);
            // The callback ignores the numeric argument; it only copies the Ranger's text into the
            // box before notifying listeners.
            m_Ranger.ValueChanged += new Ranger.ValueChangedDelegate(delegate(int value, string text) { this.Text = text; if (m_ValueChanged != null) m_ValueChanged(this, EventArgs.Empty); });
        }


        public object MinValue
        {
            get
            {
                return m_Ranger.MinValue;
            }
            set
            {
                int newMinValue;
                // Parsed from the value's string form. Non-integer input such as "1.5" or "abc" is
                // ignored, and the Ranger keeps its previous minimum; MaxValue behaves the same
                // way.
                if (Int32.TryParse(value.ToString(), out newMinValue))
                {
                    m_Ranger.MinValue = newMinValue;
                }
            }
        }

        public object MaxValue
        {
            get
            {
                return m_Ranger.MaxValue;
            }
            set
            {
                int newMaxValue;
                if (Int32.TryParse(value.ToString(), out newMaxValue))
                {
                    m_Ranger.MaxValue = newMaxValue;
                }
            }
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
                return m_Ranger.Value;
            }
            set
            {
                // While initializing, the value is kept as text in m_Value and reaches the Ranger
                // only in EndInit.
                if (m_Initializing)
                {
                    m_Value = value.ToString();
                    return;
                }
                m_Ranger.Text = value.ToString();
            }
        }
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (m_ValueChanged != null)
            {
                m_ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Commits pending typed text through UpdateEditText when focus is lost.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (UserEdit)
            {
                UpdateEditText();
            }
        }

        /// <summary>
        /// Backspace passes through. Any other non-digit key is marked handled and never reaches
        /// the text, so typed input is limited to digits and cannot include a sign or a separator.
        /// </summary>
        protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
        {
            base.OnTextBoxKeyPress(source, e);
            if (e.KeyChar == '\b')
            {
                return;
            }
            if (!Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        object m_Value;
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
        public string Range
        {
            get
            {
                return m_Ranger.Description;
            }
            set
            {
                m_Ranger.Description = value;
            }
        }

        public override void DownButton()
        {
            m_Ranger.Dec();
        }

        public override void UpButton()
        {
            m_Ranger.Inc();
        }

        /// <summary>
        /// Hands the typed text to the Ranger. UserEdit is cleared in finally, so it resets even if
        /// the Ranger throws while taking the text.
        /// </summary>
        void SetValue ()
        {
            try
            {
                this.m_Ranger.Text = this.Text;
            }
            finally
            {
                UserEdit = false;
            }
        }


        /// <summary>
        /// Skipped during initialization. A pending user edit is committed first, then the box
        /// shows the Ranger's text in place of what was typed.
        /// </summary>
        protected override void UpdateEditText()
        {
            if (m_Initializing) return;
            if (UserEdit)
                SetValue ();
            this.Text = this.m_Ranger.Text;
        }

        /// <summary>
        /// SetValue clears UserEdit, so the following UpdateEditText only refreshes the display and
        /// does not commit the text twice.
        /// </summary>
        protected override void ValidateEditText()
        {
            SetValue ();
            UpdateEditText ();
        }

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

        bool m_Initializing = false;
        public void BeginInit()
        {
            m_Initializing = true;
        }

        /// <summary>
        /// Applies the cached value after initialization, once any MinValue, MaxValue and Range
        /// assignments made during it are in place.
        /// </summary>
        public void EndInit()
        {
            m_Initializing = false;
            if (m_Value != null)
            {
                m_Ranger.Text = m_Value.ToString();
            }
        }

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

        bool Torderel.Irw.SystemComponents.Reports.Interface.IUIElement.Visible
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
