/*
 * Shows the report tree of a diagnostics document in an ExtendedGrid and writes the grid's
 * selection back into that document for the work item. IRWAllPage builds the grid when the control
 * is created. On each archive change it takes the work item's document, wraps the nodes matched by
 * /Reports in an XMLReportsList and binds that list. XMLReportsList keeps copies of the nodes and
 * exposes read-only columns through three PropertyDescriptor subclasses: attribute values, a
 * joined conditions text, and a "Childs" property whose value is another list, which gives the
 * grid its nested bands. Document changes are gathered into one PropertyDescriptorChanged
 * notification at the next application idle.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Torderel.Framework;
using Torderel.Framework.EventModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports;
using System.Collections.Generic;
using System.Collections.Specialized;


namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	/// <summary>
	/// DiagnosticsWorkItem must be set before the control is created, because OnCreateControl calls
	/// Init, which reads the work item's document and subscribes to its events.
	/// </summary>
	public class IRWAllPage : System.Windows.Forms.UserControl
	{
		private DiagnosticsWorkItem m_DiagnosticsWorkItem;
		private ExtendedGrid m_Grid;
		/// <summary>
		/// Document of the current archive; CreateDoc replaces it on every archive change, and
		/// grid_SelectionChanged edits it in place.
		/// </summary>
		private XmlDocumentEx m_Doc =  null;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DiagnosticsWorkItem DiagnosticsWorkItem
		{
			get { return m_DiagnosticsWorkItem; }
			set { m_DiagnosticsWorkItem = value; }
		}

		/// <summary>
		/// The work item's server is cast with as, so this yields null when it is some other type,
		/// and throws if DiagnosticsWorkItem itself is null.
		/// </summary>
		public ReportServer ReportServer
		{
			get
			{
				return DiagnosticsWorkItem.ReportServer as ReportServer;
			}
		}

		public IRWAllPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Removing the handlers with new delegate instances works because delegate removal
		/// compares target and method, and it drops the work item's references to this control.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			if (m_DiagnosticsWorkItem != null)
			{
				m_DiagnosticsWorkItem.CurrentSelectionChanged -= new EventHandler(DiagnosticsWorkItem_CurrentSelectionChanged);
				m_DiagnosticsWorkItem.ArchiveChanged -= new EventHandler<DataEventArgs<string>>(DiagnosticsWorkItem_ArchiveChanged);
				m_DiagnosticsWorkItem = null;
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Init runs here, so the grid and all subscriptions are created together with the
		/// control's handle.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl ();

			Init();
		}

		private void Init()
		{
			m_Grid = new ExtendedGrid();
			m_Grid.Dock = DockStyle.Fill;
			m_Grid.Visible = true;
			// Setting Parent adds the grid to this control's Controls collection, so Dock.Fill
			// sizes it to the page.
			m_Grid.Parent = this as Control;

			// The first fill calls the archive handler directly with a null sender, so the sender
			// check at its end adds the SelectionDrag handler exactly once, and the work item's
			// events are subscribed only after the grid exists.
			DiagnosticsWorkItem_ArchiveChanged(null, new DataEventArgs<string>(""));
			

			m_Grid.RowInitialize += new EventHandler<RowInitializeEventArgs>(grid_RowInitialize);
			m_Grid.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(grid_SelectionChanged);
			m_Grid.RowExpanded += new EventHandler<RowEventArgs>(grid_RowExpanded);
			
			DiagnosticsWorkItem.CurrentSelectionChanged +=new EventHandler(DiagnosticsWorkItem_CurrentSelectionChanged);
			DiagnosticsWorkItem.ArchiveChanged +=new EventHandler<DataEventArgs<string>>(DiagnosticsWorkItem_ArchiveChanged);
		}

		private void DiagnosticsWorkItem_CurrentSelectionChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// GetDocument must return an XPathNavigatorEx; with any other result the as cast gives
		/// null and reading DocEx throws.
		/// </summary>
		private void CreateDoc()
		{
			m_Doc = (DiagnosticsWorkItem.GetDocument() as Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx).DocEx;
		}

		/// <summary>
		/// Reloads the document and rebinds the grid. If the grid already has a BindingSource, only
		/// that source's DataSource is swapped so the existing binding is kept; otherwise the list
		/// is bound directly. "/Reports" matches the root Reports element, so the list normally has
		/// one item; with no such element it is empty and has no columns.
		/// </summary>
		private void DiagnosticsWorkItem_ArchiveChanged(object sender, DataEventArgs<string> e)
		{
			CreateDoc();

			BindingSource navi = m_Grid.DataSource as BindingSource;
			IBindingList list = new XMLReportsList(m_Doc.CreateNavigator().Select("/Reports") );
			if (navi == null)
			{
				m_Grid.DataSource = list;
			}
			else 
			{
				navi.DataSource = list;
			}

			// Grid settings are reapplied on every rebind: all headers are hidden and band 0 is
			// autosized, and grid_RowInitialize turns headers back on for bands that hold Report
			// rows.
			m_Grid.MultiSelect = true;
			m_Grid.PerformAutoSizeIncludeHeaders = true;
			m_Grid.PerformAutoSizeType = PerformAutoSizeType.RowsWithBoundedObject;
			m_Grid.SetAllColumnHeadersVisible(false);
			m_Grid.PerformAutoSize(0);
			// For real archive changes the grid is bound to the new document's list; the drag
			// handler is added on the first fill only, so a gesture starts one drag.
			if (sender != null)
			{ return; }
			m_Grid.SelectionDrag += new EventHandler<CancelEventArgs>(m_Grid_SelectionDrag);
      
		}

		/// <summary>
		/// Starts a copy drag of a single file. The file is the work item's CurrentHRef resolved
		/// through ReportServer, not the grid's selection, and an empty href starts no drag.
		/// DoDragDrop does not return until the drop ends.
		/// </summary>
		void m_Grid_SelectionDrag(object sender, CancelEventArgs e)
		{
			string href = DiagnosticsWorkItem.CurrentHRef;
			if (!string.IsNullOrEmpty(href))
			{
				string path = ReportServer.GetReportFile(href);
				DataObject dataObject = new DataObject();
				var fileCollection = new StringCollection();
				fileCollection.Add(path);
				dataObject.SetFileDropList(fileCollection);
				m_Grid.DoDragDrop(dataObject, DragDropEffects.Copy);
			}
		}


		/// <summary>
		/// Keeps one SelectedReports element under /Reports, emptying it or creating it first.
		/// AppendChild with a navigator copies the subtree, so each selected row's node is
		/// duplicated under SelectedReports, and only the copies get Selected="true". Example:
		/// selecting two Report rows yields SelectedReports holding two Report copies, each with
		/// Selected="true". A selected Reports row is copied but not marked, because only Report
		/// children are matched.
		/// </summary>
		private void grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			XPathNavigator currentSelectionNavi = m_Doc.CreateNavigator().SelectSingleNode("/Reports/SelectedReports");
			if (currentSelectionNavi != null)
			{ currentSelectionNavi.InnerXml = ""; }
			else 
			{
				m_Doc.CreateNavigator().SelectSingleNode("/Reports").AppendChildElement("", "SelectedReports", "", "");
				currentSelectionNavi = m_Doc.CreateNavigator().SelectSingleNode("/Reports/SelectedReports");
			}
			if (e.Selection.Rows.Count > 0)
			{
				List<Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx> reportList = new List<Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx>();
            
				foreach (GridRow row in e.Selection.Rows)
				{
					Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx navi = row.BindedObject as Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx;
					currentSelectionNavi.AppendChild(navi);
				}
				foreach (Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx navi in currentSelectionNavi.SelectChildren("Report", ""))
				{
					navi.CreateAttribute("", "Selected", "", "true");
				}

			}
			// The work item always receives the SelectedReports navigator, which is empty when no
			// rows are selected.
			DiagnosticsWorkItem.CurrentSelection = currentSelectionNavi;

		}

		/// <summary>
		/// Shows column headers for the band of any Report row. Rows bound to other nodes leave
		/// their band's headers hidden from the rebind, and the second argument is always true
		/// inside this branch.
		/// </summary>
		private void grid_RowInitialize(object sender, RowInitializeEventArgs e)
		{
			ExtendedGrid grid = sender as ExtendedGrid;
			Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx navi = e.CurrentRow.BindedObject as Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx;
			if (navi == null)
			{ return; }
			if (navi.Name == "Report")
			{
				grid.SetColumnHeadersVisible(e.CurrentRow.BandIndex, navi.Name == "Report");
			}
		}

		/// <summary>
		/// Expanding a top-band row autosizes band 1 by its bound text; rows in deeper bands are
		/// not resized here.
		/// </summary>
		private void grid_RowExpanded(object sender, RowEventArgs e)
		{
			if (e.CurrentRow.BandIndex == 0)
			{
				m_Grid.PerformAutoSize(e.CurrentRow.BandIndex + 1, PerformAutoSizeType.RowsWithBoundedText, false);
			}
			Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx navi1 = e.CurrentRow.BindedObject as Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx;
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.components = new System.ComponentModel.Container();
		}
	}
	/// <summary>
	/// Read-only string column whose value is the row's attribute of this name, with no namespace.
	/// GetAttribute gives an empty string when the attribute is missing, and a component that is
	/// not an XPathNavigator also gives "". SetValue and ResetValue do nothing.
	/// </summary>
	internal class XmlReportAttributeDescriptor:PropertyDescriptor
	{
		private string m_Name;
		public XmlReportAttributeDescriptor(string name)
			:base(name, new Attribute[]{new BrowsableAttribute(true), new ReadOnlyAttribute(true)})
		{
			m_Name = name;			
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
			get
			{
				return true;
			}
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
			get
			{
				return typeof(XPathNavigator);
			}
		}

		public override Type PropertyType
		{
			get
			{
				return typeof(System.String);
			}
		}
		public override object GetValue(object component)
		{
			XPathNavigator xpn = component as XPathNavigator;
			if (xpn != null)
			{
				return xpn.GetAttribute(m_Name, "");
			}

			return "";
		}

		public override void SetValue(object component, object value)
		{
		}
	}
	/// <summary>
	/// Read-only "Conditions" column built from the Conditions/Condition children of a Report
	/// element; other rows give "".
	/// </summary>
	internal class XmlReportConditionsDescriptor:PropertyDescriptor
	{ 
		public XmlReportConditionsDescriptor()
			:base("Conditions", new Attribute[]{new BrowsableAttribute(true), new ReadOnlyAttribute(true)})
		{
		}
		public override bool Equals(object obj)
		{
			return false;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}
		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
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
			get
			{
				return typeof(XPathNavigator);
			}
		}

		public override Type PropertyType
		{
			get
			{
				return typeof(System.String);
			}
		}
		/// <summary>
		/// Each non-empty Value is appended with a trailing comma, and each Reason is appended
		/// after "\n\r" unless its Value is "none" in any case. Example: conditions (A, reason r1)
		/// and (none, reason r2) give "A,none,\n\rr1". A reason with an empty Value is still kept.
		/// </summary>
		public override object GetValue(object component)
		{
			XPathNavigator xpn = component as XPathNavigator;
			string conditions = "";
			string reasons = "";
			if (xpn != null && xpn.Name == "Report")
			{
				XPathNodeIterator iter = xpn.Select("Conditions/Condition");
				while (iter.MoveNext() == true)
				{
					string condition = "";
					string reason = "";
					XPathNavigator xpn2 = iter.Current.SelectSingleNode("Value/text()");
					if (xpn2 != null)
					{ condition = xpn2.Value; }

					xpn2 = iter.Current.SelectSingleNode("Reason/text()");
					if (xpn2 != null)
					{ reason = xpn2.Value; }
					if (!string.IsNullOrEmpty(condition))
					{ conditions += condition + ","; }
					if (string.Compare(condition, "none", StringComparison.OrdinalIgnoreCase) != 0 && !string.IsNullOrEmpty(reason))
					{ reasons += "\n\r" + reason; }
				}
			}
			return  conditions + reasons;
		}

		public override void SetValue(object component, object value)
		{
		}
	}
	/// <summary>
	/// "Childs" column whose value is a nested XMLReportsList; this is what gives the grid its
	/// child bands. IsReadOnly depends on the attributes passed in, and the list passes only
	/// Browsable, so it is false there.
	/// </summary>
	internal class XmlReportDescriptor:PropertyDescriptor
	{
		public XmlReportDescriptor(Attribute[] attrs)
			:base("Childs", attrs)
		{

		}
		public override bool Equals(object obj)
		{
			return false;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		public override bool IsReadOnly
		{
			get
			{
				return Attributes.Contains(ReadOnlyAttribute.Yes);
			}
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
			get
			{
				return typeof(XMLReportsList);
			}
		}

		public override Type PropertyType
		{
			get
			{
				return typeof(XMLReportsList);
			}
		}
		/// <summary>
		/// Each call builds a new list of the row's Reports children and its Report children that
		/// have a non-empty GUID attribute. Report elements with no GUID attribute are left out,
		/// and a component that is not a navigator gives null.
		/// </summary>
		public override object GetValue(object component)
		{
			XPathNavigator xpn = component as XPathNavigator;
			if (xpn != null)
			{
				XPathNodeIterator tempIter = xpn.Select("Reports | Report[@GUID!='']");
				return new XMLReportsList(tempIter);
			}
			return null;
		}

		public override void SetValue(object component, object value)
		{
		}
	}

	/// <summary>
	/// Fixed list of node copies taken from an iterator when it is built. Nodes added to the
	/// document later are not shown until a new list is built. All members that change the list's
	/// structure throw.
	/// </summary>
	public class XMLReportsList: IBindingList, IList, ITypedList
	{
		private List<XPathNavigator> m_List;
		private bool m_ReadOnly = false;
		private XmlDocumentEx m_Doc;
		/// <summary>
		/// Backing delegate for ListChanged; the custom accessors below use its null state to
		/// decide when to attach to m_Doc.
		/// </summary>
		private ListChangedEventHandler m_ListChanged;

		/// <summary>
		/// Columns depend on the first item: an empty list gets no columns, any first item gets the
		/// six fixed columns, and a Reports first item also gets "Childs". Each call sets
		/// m_ReadOnly, so IsReadOnly stays false until the grid first asks for item properties.
		/// </summary>
		private PropertyDescriptorCollection CreatePropertyDescriptorCollection(XPathNavigator navi)
		{
			PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
			m_ReadOnly = true;
			if (navi != null)
			{
				XPathNavigator tempNavi = navi.Clone();
				pdc.Add(new XmlReportAttributeDescriptor("Name"));
				pdc.Add(new XmlReportAttributeDescriptor("GUID"));
				pdc.Add(new XmlReportAttributeDescriptor("DisplayName"));
				pdc.Add(new XmlReportAttributeDescriptor("DisplayDetails"));
				pdc.Add(new XmlReportAttributeDescriptor("DetailsOnline"));
				pdc.Add(new XmlReportConditionsDescriptor());

				if (navi.Name == "Reports")
				{
					XmlReportDescriptor ctdscr = new XmlReportDescriptor(new Attribute[] { new BrowsableAttribute(true) });
					pdc.Add(ctdscr);
				}
			}
			return pdc;
		}
		/// <summary>
		/// The iterator is cloned so the caller's position is not used up, and each Current is
		/// cloned because an iterator reuses its Current navigator while moving. With no nodes,
		/// m_Doc stays null and the list never attaches to a document.
		/// </summary>
		public XMLReportsList(XPathNodeIterator iter)
		{
			m_List = new List<XPathNavigator>();
			int i = 0;
			iter = iter.Clone();
			while (iter.MoveNext())
			{
				if (i == 0)
				{
					// One document per list, taken from the first node; every node is assumed to
					// be in that document.
					m_Doc = (iter.Current as XPathNavigatorEx).DocEx;
				}
				m_List.Add(iter.Current.Clone());
				i++;
			}
		}
		/// <summary>
		/// Removing before adding keeps exactly one Idle subscription, so twenty node changes made
		/// before the next idle still produce a single notification.
		/// </summary>
		private void doc_NodeChanged(object sender, XmlNodeChangedEventArgs e)
		{
			System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);
			System.Windows.Forms.Application.Idle +=new EventHandler(Application_Idle);
		}
		/// <summary>
		/// Unsubscribes first so it runs once per burst of changes, then raises
		/// PropertyDescriptorChanged so bound controls read the columns again.
		/// </summary>
		private void Application_Idle(object sender, EventArgs e)
		{
			System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);
			if (m_ListChanged != null)
			{ m_ListChanged(this, new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, 0)); }
		}

		#region ITypedList Members

		/// <summary>
		/// listAccessors is ignored; columns always come from this list's first item.
		/// </summary>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return CreatePropertyDescriptorCollection(m_List.Count > 0 ? m_List[0] : null);
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return "text";
		}

		#endregion

		#region IBindingList Members

		public void AddIndex(PropertyDescriptor property)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public object AddNew()
		{
			return null;
		}

		public bool AllowEdit
		{
			get { return true; }
		}

		public bool AllowNew
		{
			get { return false; }
		}

		public bool AllowRemove
		{
			get { return false; }
		}

		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		/// <summary>
		/// Returns the index of the first item whose property value equals the key string, or -1. A
		/// key that is not a string, or is empty, gives -1 without searching.
		/// </summary>
		public int Find(PropertyDescriptor property, object key)
		{
			string find = key as string;
			if (string.IsNullOrEmpty (find))
            {return -1;}
			return m_List.FindIndex(n => (property.GetValue (n).Equals(find)));
		}

		public bool IsSorted
		{
			get { throw new NotImplementedException("The method or operation is not implemented."); }
		}

		/// <summary>
		/// The list listens to its document only while someone listens to the list, so the
		/// document does not keep the child lists alive that the grid reads and drops again.
		/// </summary>
		public event ListChangedEventHandler ListChanged
		{
			// The document is attached when the first handler arrives, and only if the list has a
			// document.
			add
			{
				if (m_ListChanged == null && m_Doc != null)
				{ m_Doc.NodeChanged += new XmlNodeChangedEventHandler(doc_NodeChanged); }
				m_ListChanged += value;
			}
			// The document is detached once the last handler is removed.
			remove
			{
				m_ListChanged -= value;
				if (m_ListChanged == null && m_Doc != null)
				{ m_Doc.NodeChanged -= new XmlNodeChangedEventHandler(doc_NodeChanged); }
			}
		}

		public void RemoveIndex(PropertyDescriptor property)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public void RemoveSort()
		{
			throw new NotImplementedException("RemoveSort.");
		}

		public ListSortDirection SortDirection
		{
			get { throw new NotImplementedException("SortDirection."); }
		}

		public PropertyDescriptor SortProperty
		{
			get { throw new NotImplementedException("SortProperty."); }
		}

		public bool SupportsChangeNotification
		{
			get { return false; }
		}

		public bool SupportsSearching
		{
			get { return false; }
		}

		public bool SupportsSorting
		{
			get { return false; }
		}

		#endregion

		#region IList Members

		public int Add(object value)
		{
			throw new NotImplementedException("Add.");
		}

		public void Clear()
		{
			throw new NotImplementedException("Clear.");
		}

		public bool Contains(object value)
		{
			throw new NotImplementedException("Contains.");
		}

		public int IndexOf(object value)
		{
			throw new NotImplementedException("IndexOf.");
		}

		public void Insert(int index, object value)
		{
			throw new NotImplementedException("Insert.");
		}

		public bool IsFixedSize
		{
			get { return true; }
		}

		public bool IsReadOnly
		{
			get { return m_ReadOnly; }
		}

		public void Remove(object value)
		{
			throw new NotImplementedException("Remove.");
		}

		public void RemoveAt(int index)
		{
			throw new NotImplementedException("RemoveAt.");
		}

		/// <summary>
		/// Returns the stored navigator, not a copy, so moving it changes what this index refers
		/// to.
		/// </summary>
		public object this[int index]
		{
			get
			{
				object returnValue = m_List[index];
				return returnValue;
			}
			set
			{
				throw new NotImplementedException("this.set[].");
			}
		}

		#endregion

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			throw new NotImplementedException("CopyTo.");
		}

		public int Count
		{
			get { return m_List.Count; }
		}

		public bool IsSynchronized
		{
			get { throw new NotImplementedException("IsSynchronized."); }
		}

		public object SyncRoot
		{
			get { throw new NotImplementedException("SyncRoot."); }
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Enumerates the fixed copies in the order the iterator produced them.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		#endregion
	}
	/// <summary>
	/// Live view over one node's children instead of a fixed copy: Count and the indexer read the
	/// wrapped node each time. It attaches to the document's NodeChanged in its constructor and
	/// never detaches. Columns are the six fixed ones plus "Childs" when the wrapped node is
	/// Reports.
	/// </summary>
	public class XMLReportsList1 : IBindingList, IList, ITypedList
	{
		private XPathNavigatorEx m_Navi;
		private bool m_ReadOnly = false;

		private PropertyDescriptorCollection CreatePropertyDescriptorCollection()
		{
			PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
			m_ReadOnly = true;
			pdc.Add(new XmlReportAttributeDescriptor("Name"));
			pdc.Add(new XmlReportAttributeDescriptor("GUID"));
			pdc.Add(new XmlReportAttributeDescriptor("DisplayName"));
			pdc.Add(new XmlReportAttributeDescriptor("DisplayDetails"));
			pdc.Add(new XmlReportAttributeDescriptor("DetailsOnline"));
			pdc.Add(new XmlReportConditionsDescriptor());
			
			if (m_Navi.Name == "Reports")
			{
				XmlReportDescriptor ctdscr = new XmlReportDescriptor(new Attribute[] { new BrowsableAttribute(true) });
				pdc.Add(ctdscr);
			}

			return pdc;
		}
		/// <summary>
		/// The clone of the given navigator must be an XPathNavigatorEx; otherwise reading DocEx
		/// throws.
		/// </summary>
		public XMLReportsList1(XPathNavigator navi)
		{
			m_Navi = navi.Clone() as XPathNavigatorEx;
			XmlDocumentEx doc = m_Navi.DocEx;
			doc.NodeChanged +=new XmlNodeChangedEventHandler(doc_NodeChanged);
		}
		private void doc_NodeChanged(object sender, XmlNodeChangedEventArgs e)
		{
			System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);
			System.Windows.Forms.Application.Idle +=new EventHandler(Application_Idle);
		}
		/// <summary>
		/// Raises ListChanged only if it has subscribers, once per burst of document changes.
		/// </summary>
		private void Application_Idle(object sender, EventArgs e)
		{
			System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);
			if (ListChanged != null)
			{ ListChanged(this, new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, 0)); }
		}

		#region ITypedList Members

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return CreatePropertyDescriptorCollection();
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return "text";
		}

		#endregion

		#region IBindingList Members

		public void AddIndex(PropertyDescriptor property)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public object AddNew()
		{
			return null;
		}

		public bool AllowEdit
		{
			get { return true; }
		}

		public bool AllowNew
		{
			get { return false; }
		}

		public bool AllowRemove
		{
			get { return false; }
		}

		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public int Find(PropertyDescriptor property, object key)
		{
			return -1;
		}

		public bool IsSorted
		{
			get { throw new NotImplementedException("The method or operation is not implemented."); }
		}

		public event ListChangedEventHandler ListChanged;

		public void RemoveIndex(PropertyDescriptor property)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public void RemoveSort()
		{
			throw new NotImplementedException("RemoveSort.");
		}

		public ListSortDirection SortDirection
		{
			get { throw new NotImplementedException("SortDirection."); }
		}

		public PropertyDescriptor SortProperty
		{
			get { throw new NotImplementedException("SortProperty."); }
		}

		public bool SupportsChangeNotification
		{
			get { return false; }
		}

		public bool SupportsSearching
		{
			get { return false; }
		}

		public bool SupportsSorting
		{
			get { return false; }
		}

		#endregion

		#region IList Members

		public int Add(object value)
		{
			throw new NotImplementedException("Add.");
		}

		public void Clear()
		{
			throw new NotImplementedException("Clear.");
		}

		public bool Contains(object value)
		{
			throw new NotImplementedException("Contains.");
		}

		public int IndexOf(object value)
		{
			throw new NotImplementedException("IndexOf.");
		}

		public void Insert(int index, object value)
		{
			throw new NotImplementedException("Insert.");
		}

		public bool IsFixedSize
		{
			get { return true; }
		}

		public bool IsReadOnly
		{
			get { return m_ReadOnly; }
		}

		public void Remove(object value)
		{
			throw new NotImplementedException("Remove.");
		}

		public void RemoveAt(int index)
		{
			throw new NotImplementedException("RemoveAt.");
		}

		public object this[int index]
		{
			get
			{
				// The index counts all child nodes, text and comments included, while the
				// enumerator returns only element children, so the two differ when a node has
				// non-element children.
				return ((IHasXmlNode)m_Navi).GetNode().ChildNodes[index].CreateNavigator();
			}
			set
			{
				throw new NotImplementedException("this.set[].");
			}
		}

		#endregion

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			throw new NotImplementedException("CopyTo.");
		}

		public int Count
		{
			// Counts on the same basis as the indexer, that is, all child nodes.
			get { return ((IHasXmlNode)m_Navi).GetNode().ChildNodes.Count; }
		}

		public bool IsSynchronized
		{
			get { throw new NotImplementedException("IsSynchronized."); }
		}

		public object SyncRoot
		{
			get { throw new NotImplementedException("SyncRoot."); }
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return ((XPathNavigator)m_Navi).SelectChildren(XPathNodeType.Element).GetEnumerator(); 
		}

		#endregion
	}
}
