/*
 * Wraps the Windows Forms checkbox as a report UI element whose Value is a nullable boolean:
 * checked or unchecked maps to true or false, and the indeterminate state maps to null. Values
 * come in through the Value setter or Default, which parse their text and raise ValueChanged. The
 * OnCheckedChanged override raises the same event for checked changes, including user clicks.
 * BeginInit and EndInit toggle a flag that silences only the setter's own raises. Size, visibility
 * and enabled state pass straight through to the base control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    /// <summary>
    /// Checkbox element whose value is its checked state; unparseable values show as indeterminate.
    /// </summary>
    public class CheckBox : System.Windows.Forms.CheckBox, Torderel.Irw.SystemComponents.Reports.Interface.IUIElement, ISupportInitialize
    {

        public CheckBox()
        {
            // AutoSize lets the box grow to fit the caption assigned through DisplayName.
            this.AutoSize = true;
        }
        protected override void Dispose(bool disposing)
        {
            // Handlers are dropped on dispose so subscribers are not kept alive by this control.
            m_ValueChanged = null;
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// MinValue and MaxValue are only stored; nothing in this class reads them.
        /// </summary>
        public object MinValue
        {
            get
            {
                return m_MinValue;
            }
            set
            {
                m_MinValue = value;
            }
        }

        public object MaxValue
        {
            get
            {
                return m_MaxValue;
            }
            set
            {
                m_MaxValue = value;
            }
        }

        #region IUIElement Members

        /// <summary>
        /// The delegate is kept in a field so that Dispose can clear it and both the Value setter
        /// and OnCheckedChanged can invoke it directly.
        /// </summary>
        private EventHandler m_ValueChanged;
        public event EventHandler ValueChanged
        {
            add { m_ValueChanged = (EventHandler)Delegate.Combine(m_ValueChanged, value); }
            remove { m_ValueChanged = (EventHandler)Delegate.Remove(m_ValueChanged, value); }
        }
        /// <summary>
        /// Reading returns null when indeterminate and the boxed Checked flag otherwise. For
        /// example, after setting "False" the getter returns false, and after setting "maybe" it
        /// returns null.
        /// </summary>
        public object Value
        {
            get
            {
                if (this.CheckState == System.Windows.Forms.CheckState.Indeterminate)
                {
                    return null;
                }
                return this.Checked;
            }
            set
            {
                try
                {
                    Boolean newState = false;
                    // Only text that parses as a boolean sets the state; null or anything else
                    // sets indeterminate.
                    if (value != null && bool.TryParse(value.ToString(), out newState))
                    {
                        // The comparison skips the assignment and the event when the parsed value
                        // already matches the Checked flag.
                        if (this.Checked != newState)
                        {
                            this.Checked = newState;
                            // An event is raised directly here, and OnCheckedChanged may raise
                            // another for the same change.
                            if (!m_Initializing)
                            {
                                if (m_ValueChanged != null)
                                {
                                    m_ValueChanged(this, EventArgs.Empty);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Indeterminate is set only once; repeating an invalid value raises no
                        // further event.
                        if(this.CheckState != System.Windows.Forms.CheckState.Indeterminate)
                        {
                            this.CheckState = System.Windows.Forms.CheckState.Indeterminate;
                            if (!m_Initializing)
                            {
                                if (m_ValueChanged != null)
                                {
                                    m_ValueChanged(this, EventArgs.Empty);
                                }
                            }
                        }
                    }
                }
                catch (System.FormatException ex)
                {
                    // A FormatException is traced and swallowed, so callers of this setter never
                    // see it.
                    Kernel.Helper.TraceException(ReportsOPCodes.UIPropsElements, ex);
                    Kernel.Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("cant set {0} to Combobox-Value " + '\n' + "Exception:{1}", value, ex));
                }
            }
        }
        object m_MinValue;
        object m_MaxValue;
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

        /// <summary>
        /// Default is a write-only alias for Value, so applying a default parses the value and
        /// raises events exactly as a Value assignment does.
        /// </summary>
        public object Default
        {
            set
            {
                Value = value;
            }
        }
        /// <summary>
        /// DisplayName reads and writes the checkbox caption text.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        /// <summary>
        /// Range is not supported: the getter returns null and assignments are discarded.
        /// </summary>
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
        /// <summary>
        /// Raises ValueChanged even during initialization; the base handler is not called, so
        /// CheckedChanged subscribers are not notified.
        /// </summary>
        protected override void OnCheckedChanged(EventArgs e)
        {

            if (m_ValueChanged != null)
            {
                m_ValueChanged(this, EventArgs.Empty);
            }


        }
        /// <summary>
        /// Enable is a second name for the control's Enabled property.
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

        /// <summary>
        /// This is a plain flag, not a counter, so the first EndInit ends initialization even after
        /// nested BeginInit calls.
        /// </summary>
        bool m_Initializing = false;
        public void BeginInit()
        {
            m_Initializing = true;
        }

        public void EndInit()
        {
            m_Initializing = false;
        }
        #endregion

        #region IUIElement Members

        /// <summary>
        /// The explicit interface members forward to the base control, so the interface reads and
        /// writes the control's real size, visibility and enabled state.
        /// </summary>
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
