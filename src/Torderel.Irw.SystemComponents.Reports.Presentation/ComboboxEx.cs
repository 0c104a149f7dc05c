/*
 * Provides a drop-down list grid combobox used as a report input element, whose value can be
 * requested before any rows exist. A value set before the drop-down grid has data is kept in
 * m_SelectedValue. The grid's DataSourceChanged handler is subscribed once the handle is created.
 * On the first data source that has a ValueMember, that handler learns the value column's type,
 * converts and applies the pending value, and then lays out the columns. Each selection change in
 * the base control raises ValueChanged. BeginInit and EndInit mute only the event raised by the
 * Value setter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	/// <summary>
	/// Zusammenfassende Beschreibung für ComboboxEx.
	/// </summary>
	public class ComboboxEx : XGridComboBox, IUIElement, ISupportInitialize
	{
		/// <summary>
		/// Type of the ValueMember column, read once the grid has data; while it is null, SetSel
		/// assigns values without converting them.
		/// </summary>
		private Type			m_ValueMemberDataType;
		/// <summary>
		/// Value requested while no row could be selected; DropDownControl_DataSourceChanged
		/// applies it once and then clears it.
		/// </summary>
		private object			m_SelectedValue;

		/// <summary>
		/// Backing delegate for ValueChanged; both the Value setter and every base
		/// SelectedItemChanged raise it.
		/// </summary>
		private event EventHandler		ValueChange;		//	Interface
		private Int64					m_DEID;
		private String					m_Range;

		/// <summary>
		/// True between BeginInit and EndInit; only the Value setter checks it.
		/// </summary>
		private bool					m_Initializing	= false;

		/// <summary>
		/// Semicolon-separated column names that ShowHideColumns leaves visible.
		/// </summary>
		private String					m_VisibleColumns;

		public ComboboxEx()
			: base()
		{
			// Layout is suspended while several size-affecting properties are set, then resumed
			// with false so no layout pass is forced here.
			base.SuspendLayout();
			Visible=true;
			Enabled=true;
			ColumnHeadersVisible=true;
			DropDownStyle=ComboBoxStyle.DropDownList;

			// Subscribing before CreateControl below lets this handler see the handle created in
			// the constructor.
			HandleCreated += new EventHandler(ComboboxEx_HandleCreated);
			base.SelectedItemChanged += new EventHandler(ComboboxEx_SelectedItemChanged);
			AfterShowDropDown += new EventHandler(ComboboxEx_AfterShowDropDown);

			MinimumSize=new System.Drawing.Size(30, 21);
			AutoSize=true;
			CreateControl();
			base.ResumeLayout(false);

			MouseWheel+=new MouseEventHandler(ComboboxEx_MouseWheel);
		}

		/// <summary>
		/// The wheel is marked handled so that scrolling over the box does not step through the
		/// list; WinForms passes HandledMouseEventArgs for MouseWheel, which this cast relies on.
		/// </summary>
		private void ComboboxEx_MouseWheel(object sender, MouseEventArgs e)
		{
			((HandledMouseEventArgs)e).Handled=true;
		}

		/// <summary>
		/// Detaches every handler this class attaches, including both DataSourceChanged handlers,
		/// whichever of them is still subscribed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			MouseWheel-=new MouseEventHandler(ComboboxEx_MouseWheel);
			
			HandleCreated -= new EventHandler(ComboboxEx_HandleCreated);
			AfterShowDropDown -= new EventHandler(ComboboxEx_AfterShowDropDown);
			DropDownControl.DataSourceChanged -= new EventHandler(DropDownControl_DataSourceChanged);
			DropDownControl.DataSourceChanged -= new EventHandler(DropDownControl_DataSourceChangedClearSelection);
			base.SelectedItemChanged -= new EventHandler(ComboboxEx_SelectedItemChanged);
			
			base.Dispose(disposing);
		}

		private void ComboboxEx_HandleCreated(object sender, EventArgs e)
		{
			// Runs only once, so a recreated handle does not add a second DataSourceChanged
			// subscription.
			HandleCreated -= new EventHandler(ComboboxEx_HandleCreated);

			if (DropDownControl != null)
				DropDownControl.DataSourceChanged += new EventHandler(DropDownControl_DataSourceChanged);
		}

		private void ComboboxEx_AfterShowDropDown(object sender, EventArgs e)
		{
			if (DropDownControl!=null)
				DropDownControl.RefreshRows(RefreshRow.Current, true);
		}

		private void DropDownControl_DataSourceChanged(object sender, System.EventArgs e)
		{
			// Changes that arrive before both ValueMember and DataSource are set are ignored, and
			// the handler stays attached for a later change.
			if (String.IsNullOrEmpty(ValueMember) || DataSource==null)
				return;

			// After the first complete data source, this handler detaches, so the pending-value
			// logic below runs at most once.
			DropDownControl.DataSourceChanged -= new EventHandler(DropDownControl_DataSourceChanged);
			
			if (ClearSelectionAfterDataSource)
			{
				// When enabled, later data source changes clear the selection through
				// DropDownControl_DataSourceChangedClearSelection.
				DropDownControl.DataSourceChanged += new EventHandler(DropDownControl_DataSourceChangedClearSelection);
			}

			DropDownControl.PerformAutoSizeType = Framework.Windows.Controls.PerformAutoSizeType.Both;
			
			GridColumn column = DropDownControl.GetColumn(0, ValueMember);
			// For example, if this column is Int32, a pending string "5" is converted to the
			// integer 5 in SetSel before it is matched against the rows.
			m_ValueMemberDataType = column.DataType;

			if (m_SelectedValue != null)
			{
				SetSel(m_SelectedValue);

				if (ForceSelection)
				{
					// With ForceSelection set, a pending value that matches no row falls back to
					// the first visible row; any exception here is swallowed and leaves no
					// selection.
					if (SelectedValue == null)
					{
						try
						{
							SelectedRow = DropDownControl.GetRowAtVisibleIndex(0);
						}
						catch
						{
						}
					}
				}
			}
			// Cleared whether or not the value matched a row.
			m_SelectedValue = null;

			// Spaltenkopf mexhen
			column = DropDownControl.GetColumn(0, 0);
			// Applies ColHeaderLines to the first column of grid 0.
			if (column!=null)
				column.ColHeaderLines=m_ColHeaderLines;

			// InternalValue-Spalte vesteckt halten. Wird wahrsich erstmal nie sichtbar gemacht
			column=DropDownControl.GetColumn(0, "InternalValue");
			// Hides the InternalValue column, which Range uses as the value member.
			if (column!=null)
				column.Visible=false;

			ShowHideColumns();
		}

		private void DropDownControl_DataSourceChangedClearSelection(object sender, System.EventArgs e)
		{
			ClearSelection();
		}

		/// <summary>
		/// Converts the value to the column type and selects it; a failed conversion (for example
		/// "abc" to Int64) or a failed assignment is traced, and the selection stays unchanged.
		/// </summary>
		private void SetSel(object o)
		{
			try
			{
				if (m_ValueMemberDataType!=null)
					o = System.Convert.ChangeType(o, m_ValueMemberDataType);
				
				this.SelectedValue = o;
			}
			catch (Exception ex)
			{
				Helper.TraceException(ReportsOPCodes.UIPropsElements, ex);
			}
		}

		public new Size Size
		{
			get { return base.Size; }
			set { base.Size=value; }
		}

		#region IUIElement Member
		public object MinValue
		{
			get
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}
			set
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}
		}

		public object MaxValue
		{
			get
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}
			set
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}
		}

		public event EventHandler ValueChanged
		{
			add { ValueChange += value; }
			remove { ValueChange -= value; }
		}

		public object Value
		{
			get
			{
				object o = this.SelectedValue;
				// Rows built from a Range hold myDESingleValue objects, so callers receive the
				// InternalValue inside the row instead of the row object.
				myDESingleValue dsv = o as myDESingleValue;
				if (dsv!=null)
					return dsv.InternalValue;

				return o;
			}
			set
			{
				// This is a reference comparison, so two separately boxed equal numbers count as
				// different.
				if (SelectedValue!=value)
				{
					if (DataSource!=null)
						SetSel(value);

					// If nothing could be selected (no data yet, or no match), the value is kept
					// for DropDownControl_DataSourceChanged and no event is raised.
					if (SelectedValue==null)
					{
						m_SelectedValue=value;
					}
					else
					{
						if (m_Initializing==false && ValueChange!=null)
							ValueChange(this, EventArgs.Empty);
					}
				}
			}
		}

		public Int64 DEID
		{
			get { return m_DEID; }
			set 
			{ 
				// Setting an element ID also hides the column headers.
				ColumnHeadersVisible=false;
				m_DEID=value; 
			}
		}

		public String Range
		{
			get { return m_Range; }
			set 
			{ 
				m_Range=value;
				ColumnHeadersVisible=false;
				// The members are set before DataSource so that DropDownControl_DataSourceChanged
				// already sees ValueMember when the rows arrive.
				DisplayMember="StringValue";
				ValueMember="InternalValue";
	
				DataSource=RangeRegEx.CreateArray(m_Range);
			}
		}

		public object Default
		{
			// Write-only; it goes through Value, so the pending-value handling and the event
			// apply.
			set { this.Value=value; }
		}
		#endregion

		#region IUIElement Member
		bool IUIElement.Visible
		{
			get { return base.Visible;	}
			set { base.Visible=value;	}
		}

		bool IUIElement.Enabled
		{
			get { return base.Enabled;	}
			set { base.Enabled=value;	}
		}
		#endregion

		private int m_ColHeaderLines				= 1;
		public int ColHeaderLines
		{
			get { return m_ColHeaderLines; }
			set	{ m_ColHeaderLines=value; }
		}

		#region Event-Verlinkung für IUIElement.ValueChanged
		private void ComboboxEx_SelectedItemChanged(object sender, EventArgs e)
		{
			// Raised on every base selection change, even during initialization.
			if (ValueChange!=null)
				ValueChange(this, EventArgs.Empty);
		}
		#endregion

		#region ISupportInitialize Member
		public void BeginInit()
		{
			m_Initializing=true;
		}

		public void EndInit()
		{
			m_Initializing=false;
		}
		#endregion

		#region Anpassungen
		/// <summary>
		/// SelectedValue wird geloescht nachdem DataSource initalisiert wurde.
		/// Filter usw hat die Auswahl des Users jedoch erhalten, weil nachtraeglich den DProps zugewiesen
		/// Feature #45036 Nach dem Laden wird spezifizierte DE zurueckgesetzt 
		/// </summary>
        public Boolean ClearSelectionAfterDataSource
		{
			get;
			set;
		}

		/// <summary>
		/// Read only when a pending value is applied in DropDownControl_DataSourceChanged.
		/// </summary>
		public Boolean ForceSelection
		{
			get;
			set;
		}

		public String DisplayMember
		{
			get { return base.DisplayMember; }
			set 
			{
				// A list such as "Name;City" becomes the display members ["Name","City"] with a
				// space separator; empty entries are dropped, so "Name;" also takes this path and
				// yields ["Name"].
				if (value.Contains(";"))
				{
					base.SetDisplayMembers(value.Split(new Char[]{';'}, StringSplitOptions.RemoveEmptyEntries), " ");
				}
				else
				{
					base.DisplayMember=value;
				}
			}
		}

		public String VisibleColumns
		{
			get { return this.m_VisibleColumns; }
			set 
			{
				this.m_VisibleColumns=value;
				// Applied at once; the data source handler calls ShowHideColumns again.
				ShowHideColumns();
			}
		}

		private void ShowHideColumns()
		{
			// For "Name;Code", every column of grid 0 is hidden, then only Name and Code are shown
			// again; unknown names are skipped.
			if (DropDownControl!=null && !String.IsNullOrEmpty(m_VisibleColumns))
			{
				String[] columns=m_VisibleColumns.Split(new Char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
				// A value made only of semicolons splits to nothing, so visibility is left
				// unchanged.
				if (columns.Length>0)
				{
					foreach (GridColumn column in DropDownControl.GetColumns(0))
					{
						column.Visible=false;
					}

					GridColumn column2;
					foreach (String colname in columns)
					{
						column2=DropDownControl.GetColumn(0, colname);
						if (column2!=null)
							column2.Visible=true;
					}
				}
			}

			// The grid is resized to fit whichever columns are visible.
			DropDownControl.PerformAutoSize(0);
		}


		#endregion

	}

}
