/*
 * Presents a static link label as a report input element: it satisfies IUIElement and
 * ISupportInitialize but carries no editable value. The constructor turns on auto-sizing and the
 * default info image. DisplayName maps to the label's Text, and the interface's Size, Visible and
 * Enabled are implemented explicitly by forwarding to the base control. MinValue, MaxValue and
 * DEID are plain stored values with no effect on display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class LinkLabel : Torderel.Framework.Windows.Controls.ExtendedLinkLabel, Torderel.Irw.SystemComponents.Reports.Interface.IUIElement, ISupportInitialize
    {
        public LinkLabel()
        {
            this.AutoSize = true;
            this.DefaultImageType = Torderel.Framework.Windows.Controls.DefaultImageType.Info;
            this.UseDefaultImageContent = true;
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
        /// <summary>
        /// Always reads null and ignores writes, so assigning Default leaves the label unchanged.
        /// </summary>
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

        /// <summary>
        /// The caption shown by the link label; reads and writes go straight to the base Text.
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
        /// Same state as Enabled under a second name. The explicit IUIElement.Enabled below reaches
        /// the same state through base.Enabled.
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
        /// Tracks the ISupportInitialize bracket: true after BeginInit and false again after
        /// EndInit.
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
        /// Explicit implementations like this one are reached only through an IUIElement reference.
        /// They forward to the base control's own Size, Visible and Enabled.
        /// </summary>
        System.Drawing.Size Torderel.Irw.SystemComponents.Reports.Interface.IUIElement.Size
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
