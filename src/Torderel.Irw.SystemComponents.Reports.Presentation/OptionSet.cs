/*
 * Renders a group of option buttons whose choices come from a range string, exposing the selected
 * item as the element's Value. Range binds the choices with fixed display and value member names.
 * It then sizes the control to its widest caption and total item height. A value assigned between
 * BeginInit and EndInit is kept in m_selvalinit and selected again in EndInit, after the choices
 * may have been bound, followed by a fresh size calculation. Selection changes raise ValueChanged
 * and then AfterValueChanged.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class OptionSet : Torderel.Framework.Windows.Controls.ExtendedOptionSet, Torderel.Irw.SystemComponents.Reports.Interface.IUIElement, ISupportInitialize
    {
        object m_MinValue;
        object m_MaxValue;
        /// <summary>
        /// Last value assigned through Value. EndInit re-selects it and then clears it, so a value
        /// set before the data source was bound is not lost.
        /// </summary>
        object m_selvalinit;

        public OptionSet()
        {
            this.SelectedItemChanged += new EventHandler(OptionSet_SelectedItemChanged);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing with a new delegate works because delegates compare by target and
            // method, not by instance.
            this.SelectedItemChanged -= new EventHandler(OptionSet_SelectedItemChanged);
            base.Dispose(disposing);
        }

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
                return SelectedValue;
            }
            // Assigns the selection and remembers it for EndInit; ValueChanged is raised here only
            // outside initialization.
            set
            {
                if (this.SelectedValue != value)
                {
                    this.SelectedValue = value;
                    m_selvalinit = value;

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
        public long DEID
        {
            get
            {
                return base.DataElementId;
            }
            set
            {
                base.DataElementId = value;
            }
        }

        public object Default
        {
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
                // The member names must be set before DataSource, because CalcNewSize reads
                // DisplayMember to find each item's caption.
                this.DisplayMember = "StringValue";
                this.ValueMember = "InternalValue";
                this.DataSource = RangeRegEx.CreateArray(m_Range);
                CalcNewSize();
            }
        }

        public event EventHandler AfterValueChanged;
        #endregion

        /// <summary>
        /// ValueChanged listeners run before AfterValueChanged listeners on every selection change.
        /// </summary>
        void OptionSet_SelectedItemChanged(object sender, EventArgs e)
        {
            if (m_ValueChanged != null) m_ValueChanged(this, EventArgs.Empty);
            if (AfterValueChanged != null) AfterValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Width is the widest measured caption, and height is the sum of caption heights, each
        /// plus the vertical item spacing. The last spacing is then taken off, margins are added,
        /// and 25 extra goes on the width. Example: captions 40 and 60 wide, 13 high, spacing 4 and
        /// margins 0 give 60 by 34, then 85 by 30 before scaling through UIStdSettings.Scale.
        /// </summary>
        void CalcNewSize()
        {
            // assumes DataSource and DisplayMember are both already set properly.
            IList list = DataSource as IList;
            // An ITypedList supplies a property descriptor for DisplayMember. A plain IList falls
            // back to reflection on the first item's type. An empty list or a missing property
            // leaves the size at zero before margins.
            ITypedList typedList = DataSource as ITypedList;

            Size calculated = new Size();
            if (typedList != null)
            {
                // get the underlying type from the list...
                PropertyDescriptor prop =
                typedList.GetItemProperties(null)[this.DisplayMember];
                foreach (object o in list)
                {
                    // get the item display member and check the size...
                    string itemText = prop.GetValue(o).ToString();
                    Size itemSize = TextRenderer.MeasureText(itemText, this.Font, calculated);
                    calculated.Width = Math.Max(calculated.Width, itemSize.Width);
                    calculated.Height += itemSize.Height + base.ItemSpacingVertical;
                }
            }
            else if (list != null)
            {
                if (list.Count > 0)
                {
                    // use reflection...
                    System.Reflection.PropertyInfo prop = list[0].GetType().GetProperty(this.DisplayMember);
                    if (prop != null)
                    {
                        // get the item display member and check the size...
                        foreach (object o in list)
                        {
                            string itemText = prop.GetValue(o, null).ToString();
                            Size itemSize = TextRenderer.MeasureText(itemText, this.Font, calculated);
                            calculated.Width = Math.Max(calculated.Width, itemSize.Width);
                            calculated.Height += itemSize.Height + base.ItemSpacingVertical;
                        }
                    }
                }
            }
            else
            {
                // A data source that is neither kind of list gets a fixed 300 by 55 before margins
                // and scaling.
                calculated = new Size(300, 55);
            }
            calculated.Height += (this.Margin.Top + this.Margin.Bottom - base.ItemSpacingVertical);
            calculated.Width += (25 + this.Margin.Left + this.Margin.Right);
            calculated = Presentation.UIStdSettings.Scale(calculated);
            this.Size = calculated;
        }
        bool m_Initializing = false;
        public void BeginInit()
        {
            m_Initializing = true;
        }

        /// <summary>
        /// Re-selects the value cached during initialization and recomputes the size, because Range
        /// and Value may have been assigned in either order.
        /// </summary>
        public void EndInit()
        {
            m_Initializing = false;
            if (m_selvalinit != null)
            {
                this.SelectedValue = m_selvalinit;
            }
            m_selvalinit = null;
            CalcNewSize();
        }

        #region IUIElement Members

        Size Interface.IUIElement.Size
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

        bool Interface.IUIElement.Visible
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

        bool Interface.IUIElement.Enabled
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
