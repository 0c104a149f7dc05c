/*
 * Shows a grid as a report list element whose rows come either from a range string or from XML
 * nodes selected by an XPath expression. Range builds the rows through RangeRegEx. Values needs
 * XmlTag to be set first and binds the matching nodes through a BindingSource. After a cell is
 * edited, the grid signals a change on the edited XML text node and on the node under the Values
 * path. The MaxRows limit and the read-only styling are both deferred between BeginInit and
 * EndInit, then applied again in EndInit.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class Listbox : Torderel.Framework.Windows.Controls.ExtendedGrid, Torderel.Irw.SystemComponents.Reports.Interface.IUIElement, ISupportInitialize
    {
        /// <summary>
        /// A negative value means no row limit; SetRowsDisabled does nothing until this is zero or
        /// more.
        /// </summary>
        int m_MaxRows = -1;
        public Listbox()
            : base()
        {
            this.SingleBand = true;
            this.AutoSize = false;
            // Both handlers are hooked once for the grid's lifetime. The cell handler pushes edits
            // back into the XML, and the data-source handler resizes columns and applies the row
            // limit.
            this.CellUpdate += new EventHandler<Framework.Windows.Controls.CellUpdateEventArgs>(Listbox_CellUpdate);
            this.DataSourceChanged += new EventHandler(Listbox_DataSourceChanged);

        }

        void Listbox_DataSourceChanged(object sender, EventArgs e)
        {
            // Only band 0 is adjusted, which matches the single-band layout forced in the
            // constructor and in Range. Each column is auto-sized and then given a MaxLength of
            // 200.
            IList<GridColumn> cols = this.GetColumns(0);
            for (int i = 0; i < cols.Count; i++)
            {
                cols[i].PerformAutoSize();
                cols[i].MaxLength = 200;
            }
            if (!m_Initializing)
            {
                SetRowsDisabled();
            }
        }

        /// <summary>
        /// Applies the read-only flag to the base grid and picks whole-row selection when
        /// read-only, extended selection otherwise. During initialization it does nothing, and
        /// EndInit calls it again.
        /// </summary>
        private void AdjustReadOnly()
        {
            if (!m_Initializing)
            {
                base.ReadOnly = ReadOnly;
                base.SelectionMode = ReadOnly ? GridSelectionMode.FullRow : GridSelectionMode.Extended;
            }
        }


        public new bool ReadOnly
        {
            get { return base.ReadOnly; }
            set { base.ReadOnly = value; AdjustReadOnly(); }
        }

        public int MaxRows
        {
            get { return m_MaxRows; }
            set { m_MaxRows = value; SetRowsDisabled(); }
        }

        /// <summary>
        /// Shows only the first MaxRows rows. With MaxRows 3 and five rows, indices 0 to 2 stay
        /// visible and 3 and 4 are hidden. A negative limit returns early, so rows hidden earlier
        /// stay hidden.
        /// </summary>
        private void SetRowsDisabled()
        {
            if (m_MaxRows < 0) return;
            IList<GridRow> rows = this.GetRows ();
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Visible = i < m_MaxRows;
            }
        }

        public new object MinValue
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

        public new object MaxValue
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
        public new event EventHandler ValueChanged
        {
            add { m_ValueChanged = (EventHandler)Delegate.Combine(m_ValueChanged, value); }
            remove { m_ValueChanged = (EventHandler)Delegate.Remove(m_ValueChanged, value); }
        }
        /// <summary>
        /// Reads and writes the grid's Text. The setter compares string forms and raises
        /// ValueChanged only when the text actually changes, and unlike the other elements it does
        /// so even during initialization.
        /// </summary>
        public new object Value
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (this.Text != value.ToString())
                {
                    Text = value.ToString();
                    {
                        if (m_ValueChanged != null)
                        {
                            m_ValueChanged(this, EventArgs.Empty);
                        }
                    }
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
                // The rows are built from the range string. The grid is then forced back to a
                // single band with its column headers hidden, so the list shows values only.
                this.DataSource = RangeRegEx.CreateArray(m_Range);
                base.SingleBand = true;
                this.SetColumnHeadersVisible(0, false);
            }
        }
        XPathNavigator m_XmlTag;
        public XPathNavigator XmlTag
        {
            get
            {
                return m_XmlTag;
            }
            set
            {
                m_XmlTag = value;
            }
        }
        string m_Values;
        public string Values
        {
            get
            {
                return m_Values;
            }
            // XmlTag must already hold an XPathNavigatorEx. Otherwise, or when the expression
            // selects no nodes, the data source is left as it was and only the expression is
            // stored.
            set
            {
                m_Values = value;
                XPathNavigatorEx nav = m_XmlTag as XPathNavigatorEx;
                if (nav != null)
                {
                    XPathNodeIterator nodes = nav.Select(m_Values);
                    if (nodes.Count > 0)
                    {
                        Torderel.Irw.SystemComponents.Reports.Kernel.XPathTypeDescriptor.XPathDescriptorList list = new Torderel.Irw.SystemComponents.Reports.Kernel.XPathTypeDescriptor.XPathDescriptorList(nodes);
                        BindingSource src = new BindingSource(list, "");

                        this.DataSource=src;
                    }
                }
            }
        }
        void Listbox_CellUpdate(object sender, CellUpdateEventArgs e)
        {
            GridCell cell = e.UpdatedCell.BindedObject as GridCell;
            if (cell != null)
            {
                XPathNavigatorEx row = cell.GridRow.BindedObject as Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx;
                if (row != null)
                    row = row.SelectSingleNode(cell.ColumnKey + "/text()") as XPathNavigatorEx;
                if (row != null)
                {

                    XmlTextEx txt = (row.GetNode() as XmlTextEx);
                    if (txt != null)
                    {
                        txt.FireNodeChanged();
                    }
                }
            }


            XPathNavigatorEx nav = m_XmlTag as XPathNavigatorEx;
            if (nav != null && m_Values != null)
            {
                nav = nav.SelectSingleNode(m_Values.Replace("/*", "/text()")) as XPathNavigatorEx;
                if (nav != null)
                {
                    XmlTextEx Txt = (nav.GetNode() as XmlTextEx);
                    if (Txt != null)
                    {
                        Txt.FireNodeChanged();
                    }
                }
            }
        }

        #endregion

        bool m_Initializing = false;
        public void BeginInit()
        {
            m_Initializing = true;
        }

        /// <summary>
        /// Leaving initialization re-applies the read-only styling and the row limit, both of which
        /// were skipped while m_Initializing was true.
        /// </summary>
        public void EndInit()
        {
            m_Initializing = false;
            AdjustReadOnly();
            SetRowsDisabled();
        }

        #region IUIElement Members


        System.Drawing.Size Interface.IUIElement.Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                Size = value;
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
