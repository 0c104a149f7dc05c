/*
 * Shows a report's bound data in a grid-style list browser and answers the framework's print,
 * export, copy, refresh and panel commands for it. On run, RunWertekontrolle nests the list
 * browser in a deck view in the default workspace and configures the grid. ShowData then binds
 * each Binding node of the job definition through ListBinding, which resolves the node's Source to
 * an object held in this work item's state. The current row is kept in state under the
 * CurrentSelection key, where CommandExecuter, bs_PositionChanged and started work items read it.
 * Refresh re-runs a parent PrintWorkItem in preview mode, copies its state and rebinds; DoJob
 * hands a copy of the job definition to a PrintNowWorkItem. OnTerminated removes the action
 * context, event handlers and tool window host that the run created.
 */
using System;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.Collections;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Framework.PresentationModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using System.Xml.XPath;
using Torderel.Irw.SystemComponents.Reports.Interface;
using System.ComponentModel;
using Torderel.Framework.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.StateModel;
using System.Collections;
using System.Reflection;
using System.Drawing;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data;
using System.IO;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
	/// <summary>
	/// The ActionStatus and ActionTarget methods below belong to the "WorkItem" action context, the
	/// same level name that AddActions and OnTerminated use.
	/// </summary>
	[ActionContext("WorkItem")]
	[WorkItem("Torderel.Irw.SystemComponents.Reports.WertekontrolleWorkItem")]
	public class WertekontrolleWorkItem : WorkItemBase, ISupportContextRefresh
		, ISupportBestandRefresh
	{

		#region private const fields
		/// <summary>
		/// This state entry acts as a one-shot signal: State_Changed refreshes only while it is
		/// present and removes it first.
		/// </summary>
		const string RefreshKey = "Torderel.Irw.BusinessComponents.Anlag.Stammdaten.Filialen.Refresh";
		#endregion

		#region MemberVariables
		private IExtendedActionManager m_ExtendedActionManager;
		private IActionManager m_ActionManager;
		private IActionSourceHost m_ActionSourceHost;
		private ISmartPartManager m_SmartPartManager;
		private IListBrowserSmartPart m_ListBrowserSmartPart;
		/// <summary>
		/// Set through the JobDefinition state property. RunWertekontrolle, ShowData, ListBinding
		/// and DoJob dereference it, so it must be filled before Run.
		/// </summary>
		private IJobDefinition m_JobDefinition;
		/// <summary>
		/// m_AddnewAction and m_AddnewWorkitem are read by ListBrowserSmartPart_AddNew; a null or
		/// empty value skips that step.
		/// </summary>
		private string m_AddnewAction;
		private string m_AddnewWorkitem;
        private IWorkspace m_Workspace;
		private IWorkItemManager m_WorkItemManager;
		private IDeckWorkspaceView m_DeckWorkspaceView;
		/// <summary>
		/// Stays null unless AddToolWindow reached group.AddNewWindow. The DetailsPanel and
		/// PropertiesPanel handlers use this null check to decide whether a panel exists.
		/// </summary>
		private IToolWindow m_ToolEigenschaftenWindow;
		/// <summary>
		/// Set only when the component created for the tool window is a WorkItem;
		/// bs_PositionChanged pushes the current row into its state.
		/// </summary>
		private WorkItem m_ToolWindowWorkItem;
		/// <summary>
		/// Created lazily by the first push button handled in AddActions and shared by all later
		/// action targets; OnTerminated removes it from the "WorkItem" level.
		/// </summary>
		private IActionContext m_ActionContext;
		#endregion

		#region properties

		/// <summary>
		/// Baumknoten im XML-Design
		/// </summary>
		[State("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
		public IJobDefinition JobDefinition
		{
			// Filled from the state entry named in the State attribute. The getter and setter do
			// no checking, so a missing entry shows up as a null dereference in RunWertekontrolle.
			get
			{
				return m_JobDefinition;
			}
			set
			{
				m_JobDefinition = value;
			}
		}

		/// <summary>
		/// Injected by the framework. A null value is traced but still stored, and DoJob then fails
		/// when it calls GetWorkItem on it.
		/// </summary>
		[ServiceDependency(Type = typeof(IWorkItemManager))]
		public IWorkItemManager WorkItemManager
		{
			get
			{
				return m_WorkItemManager;
			}
			set
			{
				if (value == null)
					Helper.TraceInfo(ReportsOPCodes.Common, "PrintTestWorkItem.WorkItemManager.Set: Null injected.");
				
				m_WorkItemManager = value;
			}
		}

		#endregion

		/// <summary>
		/// Konstruktor des WorkItems
		/// </summary>
		/// <param name="extendedActionManager"></param>
		/// <param name="actionManager"></param>
		/// <param name="actionSourceHost"></param>
		/// <param name="smartpartmanager"></param>
		[InjectionConstructor]
		public WertekontrolleWorkItem
			(
			[ServiceDependency] IExtendedActionManager extendedActionManager,
			[ServiceDependency] IActionManager actionManager,
			[ServiceDependency] IActionSourceHost actionSourceHost,
			[ServiceDependency] ISmartPartManager smartpartmanager
			)
		{
			// The four services are kept for later use by RunWertekontrolle, AddActions,
			// AddContextMenu, RemoveActionFromParent and OnTerminated.
			m_ExtendedActionManager = extendedActionManager;
			m_ActionManager = actionManager;
			m_ActionSourceHost = actionSourceHost;
			m_SmartPartManager = smartpartmanager;
		}

		/// <summary>
		/// overrides OnRunStarted
		/// </summary>
		protected override void OnRunStarted()
		{
			// Base start-up runs first, then the list view is built. Exceptions from
			// RunWertekontrolle, such as the workspace-key exceptions, are not caught here.
			base.OnRunStarted();
			RunWertekontrolle();
		}

		
		/// <summary>
		/// Ausgabe der Liste
		/// </summary>
		private void RunWertekontrolle()
		{
			Helper.TraceInfo(ReportsOPCodes.Common, "WertekontrolleWorkItem: RunWertekontrolle");

			// An empty key throws here, and an unknown key throws after the lookup below. A null
			// key fails already at .Length.
			if (DefaultWorkspaceKey.Length == 0)
			{
				throw new DefaultWorkspaceKeyEmptyException("RunPrintWorkItem");
			}
			m_Workspace = Workspaces.Get(DefaultWorkspaceKey);

			if (m_Workspace == null)
				throw new DefaultWorkspaceKeyNotExistsException();

			// Each smart part is registered under a fresh GUID, so every instance of this work
			// item gets distinct keys.
			m_DeckWorkspaceView = SmartPartManager.AddNewSmartPart<IDeckWorkspaceView>(Guid.NewGuid().ToString(), this);
			m_ListBrowserSmartPart = m_SmartPartManager.AddNewSmartPart<IListBrowserSmartPart>(Guid.NewGuid().ToString(), this);
			if (m_ListBrowserSmartPart.IsAdapter)
			{
				Object o = m_ListBrowserSmartPart.PlatformObject;
			}
			// The deck view takes its tab information from the list browser's platform object; the
			// as-cast yields null if that object is not an ISmartPartInfoProvider.
			m_DeckWorkspaceView.SmartPartInfoProvider = m_ListBrowserSmartPart.PlatformObject as ISmartPartInfoProvider;
			// This assumes the platform grid is an ExtendedGrid; otherwise grd is null and the
			// next line throws.
			ExtendedGrid grd = m_ListBrowserSmartPart.PlatformGrid as ExtendedGrid;
			grd.OwnerWorkItem = this;
			// The list is shown inside the deck first, then the deck inside the outer workspace,
			// which gives the nesting workspace → deck → list.
			m_DeckWorkspaceView.Workspace.Show(m_ListBrowserSmartPart);
			m_Workspace.Show(m_DeckWorkspaceView);


			// Listenobjekt initialisieren
			m_ListBrowserSmartPart.AddNewLinkCaption = "Neue " + JobDefinition.Name + " anlegen";
			m_ListBrowserSmartPart.Title = JobDefinition.Name;
			m_ListBrowserSmartPart.ViewStyle = ListBrowserViewStyle.Grid;
			m_ListBrowserSmartPart.AllowComplexSearch = true;
			m_ListBrowserSmartPart.SelectionMode = Torderel.Framework.PresentationModel.SmartParts.SelectionMode.ExtendedSelect;
			m_ListBrowserSmartPart.MultiSelect = true;
			m_ListBrowserSmartPart.ShowCheckBoxColumn = false;
			m_ListBrowserSmartPart.GridDialogEventActionMappings.CellDoubleClickAction = DialogEventActions.OpenTabPage;
			m_ListBrowserSmartPart.GridDialogEventActionMappings.RowDoubleClickAction = DialogEventActions.OpenTabPage;
			// Grid returns null unless the platform grid is an ExtendedGrid with a created handle.
			// This subscription therefore relies on the Show calls above having created the
			// handle.
			this.Grid.DoubleClickSelectedRow += new EventHandler<DoubleClickEventArgs>(WertekontrolleWorkItem_DoubleClickSelectedRow);

			m_ListBrowserSmartPart.GridDialogEventActionMappings.CellKeyCodeEnterAction = DialogEventActions.OpenTabPage;
			m_ListBrowserSmartPart.GridDialogEventActionMappings.RowKeyCodeEnterAction = DialogEventActions.OpenTabPage;

			// ShowData must run before the block below, which reads the DataSource it sets.
			ShowData();
			if (m_ListBrowserSmartPart.DataSource != null)
			{
				List<string> colnames = new List<string>();
				// BindingSource implements ITypedList, so its browsable item properties become the
				// column keys offered in the search.
				ITypedList typedList = m_ListBrowserSmartPart.DataSource as ITypedList;
				foreach (PropertyDescriptor prop in typedList.GetItemProperties(null))
				{
					if (prop.IsBrowsable)
					{
						colnames.Add(prop.Name);
					}
				}
				m_ListBrowserSmartPart.SetSearchColumnKeys(colnames.ToArray());

				ExtendedGrid ctrl = m_ListBrowserSmartPart.PlatformGrid as ExtendedGrid;
				IList<GridColumn> cols = ctrl.GetColumns(GridColumnListType.DataColumns);
				// Autosizing scans all rows for up to ten data columns and only visible rows above
				// that; 12 columns gives VisibleRows, 10 gives AllRowsInBand.
				PerformAutoSizeType type = PerformAutoSizeType.AllRowsInBand;
				if (cols.Count > 10)
					type = PerformAutoSizeType.VisibleRows;
				foreach (GridColumn col in cols)
				{
					// Multi-line cells are switched on before PerformAutoSize, so sizing sees that
					// setting.
					col.CellMultiLine = true;
					col.PerformAutoSize(type, true);
				}
			}

			// The navigator is not used by AddContextMenu, so this always yields the standard grid
			// context menu.
			AddContextMenu(null);

			// The workspace and deck view are registered with the top-level work item as
			// terminating-responsible. The cast throws if the top-level item is not a
			// WorkItemBase.
			WorkItemBase notifier = (WorkItemBase)WorkItemBase.GetTopLevelWorkItem(this);
			notifier.RegisterTerminatingResponsibleItems(
				m_Workspace,
				m_DeckWorkspaceView);


			// Wegen eines grafischen Fehlers, der bei Anlag-Formular auftritt
			(this.m_DeckWorkspaceView.PlatformObject as System.Windows.Forms.Control).Parent.Size -= new Size(1, 0);
		}

		/// <summary>
		/// Removes the action's status and target under "WorkItem" from the parent. If the
		/// grandparent is a PrintNowWorkItem, it removes them there as well.
		/// </summary>
		void RemoveActionFromParent(string action)
		{
			m_ExtendedActionManager.RemoveActionStatus("WorkItem", action, this.Parent);
			m_ExtendedActionManager.RemoveActionTarget("WorkItem", action, this.Parent);
			PrintNowWorkItem printnow = this.Parent.Parent as PrintNowWorkItem;
			if (printnow != null)
			{

				m_ExtendedActionManager.RemoveActionStatus("WorkItem", action, printnow);
				m_ExtendedActionManager.RemoveActionTarget("WorkItem", action, printnow);
			}
		}

		/// <summary>
		/// Builds the tool window chain host → zone → group → window, attaches the host to the list
		/// browser, then creates the panel content from the XML node. An exception is only traced.
		/// A window created before the failure stays in m_ToolEigenschaftenWindow, so DetailsPanel
		/// can still see it.
		/// </summary>
		void AddToolWindow(XPathNavigator navi)
		{
			if (navi == null)
				return;

			IToolWindowManager twService = this.Services.Get<IToolWindowManager>();
			try
			{
				IToolWindowHost host = twService.AddNewHost(
					"WertekontrolleToolWindow", 
					this);
				IToolWindowZone zone = host.AddNewZone(
					"WertekontrolleEigenschaftenZone", 
					ToolWindowZoneLocation.Right);
				IToolWindowGroup group = zone.AddNewGroup(
					"WertekontrolleEigenschaftenGroup", 
					ToolWindowGroupStyle.MultiHost);
				m_ToolEigenschaftenWindow = group.AddNewWindow(
					"WertekontrolleEigenschaftenWindow", 
					JobDefinition.Name + " bearbeiten");

				host.Attach(m_ListBrowserSmartPart);

				// The created component is tested for each role with its own as-cast. It may be
				// shown as a smart part, kept as a work item, both, or neither.
				object com = ComponentCreater.Create(
					navi, 
					this, 
					false, 
					"WertekontrolleEigenschaftenWindow");

				ISmartPart sp = com as ISmartPart;
				m_ToolWindowWorkItem = com as WorkItem;

				if (sp != null)
				{
					m_ToolEigenschaftenWindow.Show(sp);
				}
			}
			catch (System.Exception exception)
			{
				Helper.TraceError(ReportsOPCodes.Workflow, exception);
			}
		}

		/// <summary>
		/// Fügt das Kontextmenü der Liste hinzu
		/// </summary>
		void AddContextMenu(XPathNavigator navi)
		{
			// The parameter bundles this work item, the action source host, the grid command bar
			// host and the grid. The configuration manager builds the menu from it.
			ICommandBarHost host = m_ListBrowserSmartPart.GridCommandBarHost;

			IKonfigurationsManager mgr = this.Services.Get<IKonfigurationsManager>();
			ContextMenuGridParam param = new ContextMenuGridParam(
				this,
				m_ActionSourceHost,
				host,
				m_ListBrowserSmartPart.PlatformGrid as ExtendedGrid);

			//xml-Navigationsobjekt ist null.
			//es wird das Standardkontextmenü der Katalogliste angewendet.
			mgr.CreateStandardGridContextMenu(param);
		}

		/// <summary>
		/// Erstellt das CommandbarControlTemplate mit Hilfe der im XML-Baum stehenden Werte
		/// </summary>
		/// <param name="navi"></param>
		/// <param name="host"></param>
		/// <param name="parent"></param>
		void AddCommandbarControlTemplate(
			XPathNavigator navi, 
			ICommandBarHost host, 
			ICommandBarControlTemplate parent)
		{
			// Recursive: each ControlTemplate child becomes a template whose key is "x" plus its
			// Key attribute (Key="Copy" gives "xCopy"). Its Style attribute is parsed
			// case-insensitively, and Enum.Parse throws on an empty or unknown style.
			if (navi == null)
				return;

			//alle ChildElemente des aktuellen XML-Nodes holen
			foreach (XPathNavigator uicontrol in navi.SelectChildren(
				"ControlTemplate", ""))
			{
				string templateKey = uicontrol.GetAttribute("Key", "");
				templateKey = "x" + templateKey;
				ICommandBarControlTemplate temp = host.AddNewControlTemplate(
					templateKey,
					uicontrol.GetAttribute("Name", ""),
					(CommandBarControlTemplateStyle)System.Enum.Parse(typeof(CommandBarControlTemplateStyle), uicontrol.GetAttribute("Style", ""), true));

				if (parent == null)
				{
					// Top-level templates are made the grid's body context menu through reflection
					// on a BodyContextMenuKey property. With several top-level templates the last
					// one wins, and a grid type without that property makes GetProperty return
					// null and this line throw.
					m_ListBrowserSmartPart.PlatformGrid.GetType().GetProperty("BodyContextMenuKey").SetValue(m_ListBrowserSmartPart.PlatformGrid, (temp as IKeyedObject).Key, new object[] { });
				}
				else
				{
					parent.AddControlTemplate(temp);
					// Nested templates are added to their parent and get an action. The recursive
					// call then treats the current template as the parent of its own children.
					AddActions(temp, uicontrol);
				}
				//wenn ein Control kommt, welches Kindelemente hat, 
				//wird die Methode AddCommandbarControlTemplate mit den entsprechenden Attributen wiederholt ausgeführt
				AddCommandbarControlTemplate(uicontrol, host, temp);
			}
		}

		/// <summary>
		/// Erstellt die zu einem Element der Commandbar gehörende Action
		/// </summary>
		/// <param name="item"></param>
		/// <param name="navi"></param>
		void AddActions(
			ICommandBarControlTemplate item, 
			XPathNavigator navi)
		{
			// Only push buttons get actions, and a template without a key is skipped. The action
			// and action source are reused if they already exist under the key, otherwise created.
			if (item.Style == CommandBarControlTemplateStyle.PushButton)
			{
				string key = (item as IKeyedObject).Key;
				if (string.IsNullOrEmpty(key))
				{
					return;
				}

				IAction action = this.ActionManager.GetAction(key);
				if (action == null)
				{
					action = m_ActionManager.AddNewAction(key);
				}
				IActionSource actionSource = m_ActionSourceHost.GetActionSource(key);
				if (actionSource == null)
				{
					actionSource = m_ActionSourceHost.AddNewActionSource(key);
				}
				IActionContextLevel actionContextLevel = m_ActionManager.GetActionContextLevel("WorkItem");
				// One action context is shared by all push buttons and activated again on every
				// call, so all targets land in the same context.
				if (m_ActionContext == null)
				{
					m_ActionContext = actionContextLevel.AddNewActionContext();
				}
				m_ActionContext.Activate();

				IActionTarget target = m_ActionContext.AddNewActionTarget(key, key, this);

				// A command is attached only to a target without one, so repeated setup does not
				// stack commands. The delegate captures navi, so a click runs CommandExecuter on
				// that button's XML node.
				if (target.Commands.Count == 0)
				{
					target.AddNewCommand(new CommandExecuter(delegate() { CommandExecuter(navi); }));
				}
			}
		}

		/// <summary>
		/// Starts the configured work item with this work item's workspace key and context, then
		/// executes the configured action, then refreshes. Any exception is traced and not
		/// rethrown.
		/// </summary>
		void ListBrowserSmartPart_AddNew(object sender, EventArgs e)
		{
			//Fehlerbehandlung für Bugzilla Bugs 13554 und 13552:
			try
			{
				if (!string.IsNullOrEmpty(m_AddnewWorkitem))
				{
					IWorkItemManager wim = this.Services.Get<IWorkItemManager>();
					WorkItemBase wi = (WorkItemBase)wim.GetWorkItem(this, m_AddnewWorkitem);
					if (wi != null)
					{
						wi.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
						wi.Context = this.Context;
						wi.Run();
					}
				}

				if (!string.IsNullOrEmpty(m_AddnewAction))
				{
					IAction act = this.ActionManager.GetAction(m_AddnewAction);
					if (act != null)
					{
						act.Execute();
					}
				}

				Refresh();
			}
			catch (Exception exception)
			{
				Helper.TraceError(ReportsOPCodes.Workflow, exception);
			}
		}

		/// <summary>
		/// A node may name both a work item and an action, and both run in that order. The Key
		/// attribute read here is the raw value, without the "x" prefix the template key received.
		/// </summary>
		private void CommandExecuter(XPathNavigator navi)
		{
			try
			{
				if (!string.IsNullOrEmpty(navi.GetAttribute("Workitem", "")))
				{
					IWorkItemManager wim = this.Services.Get<IWorkItemManager>();
					WorkItemBase wi = (WorkItemBase)wim.GetWorkItem(this, navi.GetAttribute("Workitem", ""));
					if (wi != null)
					{
						wi.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
						wi.Context = this.Context;

						// The started work item gets the row currently selected in the grid
						// through the shared CurrentSelection state key.
						wi.State["Torderel.Irw.SystemComponents.Reports.CurrentSelection"] = this.State["Torderel.Irw.SystemComponents.Reports.CurrentSelection"];
						wi.Run();
					}
				}
				if (!string.IsNullOrEmpty(navi.GetAttribute("Key", "")))
				{
					IAction act = this.ActionManager.GetAction(navi.GetAttribute("Key", ""));
					if (act != null)
					{
						act.Execute();
					}
				}
			}
			catch (Exception exception)
			{
				Helper.TraceError(ReportsOPCodes.Workflow, exception);
			}
		}

		/// <summary>
		/// Refresh des Listenobjekts
		/// </summary>
		private void Refresh()
		{
			// Does nothing unless the parent is a PrintWorkItem. The Preview flag is set around
			// print.Run and cleared afterwards, and it ends cleared even if it was set beforehand.
			if (this.ParentAsWorkItemBase is PrintWorkItem)
			{
				PrintWorkItem print = this.ParentAsWorkItemBase as PrintWorkItem;
				(print.JobDefinition as JobDefinition).DataMode |= DataModes.Preview;
				print.Run();
				(print.JobDefinition as JobDefinition).DataMode &= ~DataModes.Preview;
				// Enumerating the state as a NameObjectCollectionBase yields its keys. Every entry
				// of the print work item's state overwrites the same key here before ShowData
				// rebinds.
				foreach (string key in (System.Collections.Specialized.NameObjectCollectionBase)print.State)
				{
					this.State[key] = print.State[key];
				}
				ShowData();
			}
		}

		/// <summary>
		/// Each attribute of the node names a list browser property, and unknown names are skipped.
		/// Properties marked DesignerSerializationVisibility.Content are skipped with a trace.
		/// </summary>
		private void AssignStdProperties(XPathNavigator navi)
		{
			foreach (XPathNavigatorEx attr in
				navi.Select("./@*"))
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties(m_ListBrowserSmartPart)[attr.Name];
				if (prop != null)
				{
					bool noproperty = prop.Attributes.Contains(DesignerSerializationVisibilityAttribute.Content);
					if (noproperty == true)
					{
						Helper.TraceInfo(ReportsOPCodes.Workflow, attr.Name + " has no Property");
						continue;
					}

					object value;
					// Relative attributes are bound through DataBindings to their BindingValue;
					// other attributes are converted once by LoadValue and assigned. The binding
					// path needs the list browser to be a Control, since the as-cast would
					// otherwise give null.
					if (attr.IsRelative)
					{
						((m_ListBrowserSmartPart as Control).DataBindings).Add(prop.Name, attr.Clone(), "BindingValue", true);
					}
					else if (LoadValue(attr, prop.Converter, prop.PropertyType, out value))
					{
						prop.SetValue(m_ListBrowserSmartPart, value);
					}
				}
			}
		}

		/// <summary>
		/// Tries a string converter first, then a byte-array converter fed from base64; an int
		/// property with Int32Converter and the attribute "5" gets 5. Invalid base64 throws
		/// FormatException to the caller. A converter result of null counts as failure and moves on
		/// to the step below.
		/// </summary>
		private static bool LoadValue(XPathNavigator attr, TypeConverter converter, Type outtype, out object value)
		{
			value = null;

			if (converter != null && converter.CanConvertFrom(typeof(string)))
			{
				value = converter.ConvertFromInvariantString(attr.Value);
			}
			else if (converter != null && converter.CanConvertFrom(typeof(byte[])))
			{
				byte[] bvalue = Convert.FromBase64String(attr.Value);
				value = converter.ConvertFrom(bvalue);
			}

			// Binary deserialization runs on the attribute text for any serializable type that no
			// converter produced; the binder admits only that type and simple ones (as UIElementCreator).
			if (value == null && outtype.IsSerializable)
			{
				byte[] bvalue = Convert.FromBase64String(attr.Value);
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
					= new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				formatter.Binder = new Torderel.Irw.SystemComponents.Reports.Presentation.UIElementCreator.ExpectedTypeBinder(outtype);
				MemoryStream ms = new MemoryStream(bvalue);
				value = formatter.Deserialize(ms);
			}

			// True only for a non-null value, so a property is never set to null from XML.
			return (value != null);
		}

		/// <summary>
		/// Each Binding node gets a new BindingSource over ListBinding(Name), and each one replaces
		/// the DataSource, so with several nodes the last one is shown. With no nodes, the
		/// DataSource and selection stay untouched.
		/// </summary>
		private void ShowData()
		{
			XPathNodeIterator nodeIter = m_JobDefinition.Node.CreateNavigator().Select("./Bindings/Binding");
			foreach (XPathNavigator navi in nodeIter)
			{
				BindingSource bs = new BindingSource(ListBinding(navi.GetAttribute("Name", "")), "");
				bs.CurrentChanged += new EventHandler(bs_CurrentChanged);

				bs.PositionChanged += new EventHandler(bs_PositionChanged);
				m_ListBrowserSmartPart.DataSource = bs;
				// The selection is seeded from the new source's first current item, so
				// CommandExecuter has a value before the user moves in the grid. A null binding
				// result leaves it null.
				State["Torderel.Irw.SystemComponents.Reports.CurrentSelection"] = bs.Current;
			}
		}

		void bs_PositionChanged(object sender, EventArgs e)
		{
			BindingSource b = sender as BindingSource;
			if (b != null)
			{
				// Keeps this work item's selection and the tool window work item's selection in
				// step with the grid position.
				State["Torderel.Irw.SystemComponents.Reports.CurrentSelection"] = b.Current;
				if (m_ToolWindowWorkItem != null)
					m_ToolWindowWorkItem.State["Torderel.Irw.SystemComponents.Reports.CurrentSelection"] = b.Current;
			}
		}

		void bs_CurrentChanged(object sender, EventArgs e)
		{
			
		}

        /// <summary>
        /// Holt die Daten einer Binding über einen State-Value
        /// (Value muss auf DataObjectSet/DataObjectList zeigen)
        /// </summary>
        /// <param name="repTableName"></param>
        /// <returns></returns>
        public object ListBinding(string repTableName)
        {
            // Searches the Binding nodes again for one whose Name matches case-insensitively. The
            // Source attribute is split on ':': with exactly two parts the second is used,
            // otherwise the first ("a:b:c" gives "a").
            State state = this.State;
            if (state != null)
            {
                XPathNodeIterator nodeIter = this.JobDefinition.Node.CreateNavigator().Select("./Bindings/Binding");
                foreach (XPathNavigator navi in nodeIter)
                {
                    string[] stateKeys = navi.GetAttribute("Source", "").Split(new char[] { ':' });
                    string stateKey = "";
                    string tabelName = navi.GetAttribute("Name", "");
                    if (string.Compare(tabelName, repTableName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        #region Binding in XML-Datei gefunden

                        if (stateKeys.Length == 2)
                        {
                            stateKey = stateKeys[1];
                        }
                        else
                        {
                            stateKey = stateKeys[0];
                        }

                        object o = null;

                        #region Datenbinding initalisieren

                        // A bracket after at least one character selects a list from a
                        // DataObjectSet. "Kunden[1]" gives subKey "Kunden" and index "1", the list
                        // at position 1, while "Kunden[Orte]" looks the list up by name. A key
                        // that starts with '[' is read as a plain key.
                        int index = stateKey.IndexOf('[');
                        if (index > 0)
                        {
                            string subKey = stateKey.Remove(index);
                            int index1 = stateKey.IndexOf(']');
                            string index2str = stateKey.Substring(index + 1, index1 - index - 1);
                            DataObjectSet dos = state[subKey] as DataObjectSet;
                            if (dos != null)
                            {
                                bool result = true;
                                // An all-digit index is parsed as a position. Empty brackets also
                                // pass this check, and Convert.ToInt32("") then throws
                                // FormatException.
                                for (int i = 0; i < index2str.Length; i++)
                                {
                                    result = Char.IsNumber(index2str, i);
                                    if (result == false)
                                        break;
                                }

                                if (result == true)
                                {
                                    int index2 = Convert.ToInt32(index2str);
                                    o = ((IList<IDataObjectList>)dos.DataObjectLists)[index2] as DataObjectList;
                                }
                                else
                                {
                                    o = dos.DataObjectLists[index2str] as DataObjectList;
                                }
                            }
                        }
                        else
                        {
                            o = state[stateKey];
                            if (o == null)
                            {
                                Helper.TraceInfo(ReportsOPCodes.Common, "State " + stateKey + " ist null oder nicht vorhanden");
                            }
                        }
                        // Returns at the first matching node, and null when the state entry is
                        // missing or is not a DataObjectSet.
                        return o;

                        #endregion Datenbinding initalisieren

                        #endregion Binding in XML-Datei gefunden
                    }
                }
                // Reached when no node matches; a null state also yields null without this trace.
                Helper.TraceInfo(ReportsOPCodes.Common, "Kein Binding in XML-Datei für " + repTableName + " gefunden");
            }
            return null;
        }

        protected override void OnTerminatingResponsibleSmartPartClosing(object sender, WorkspaceCancelEventArgs e)
        {
            base.OnTerminatingResponsibleSmartPartClosing(sender, e);
        }

        /// <summary>
        /// Undoes what RunWertekontrolle, AddActions and AddToolWindow set up, then calls base
        /// last. Removing a newly created delegate works because delegates compare by target and
        /// method.
        /// </summary>
        protected override void OnTerminated()
        {
            Helper.TraceInfo(ReportsOPCodes.Common, "WertekontrolleWorkItem:OnTerminated");
            IActionContextLevel actionContextLevel = m_ActionManager.GetActionContextLevel("WorkItem");
            if (m_ActionContext != null)
            {
                actionContextLevel.RemoveActionContext(m_ActionContext);
            }

            m_ListBrowserSmartPart.AddNew -= new EventHandler(ListBrowserSmartPart_AddNew);

            // Grid is null once the grid's handle is gone, and the handler is then not removed
            // here.
            if (this.Grid != null)
                this.Grid.DoubleClickSelectedRow -= new EventHandler<DoubleClickEventArgs>(WertekontrolleWorkItem_DoubleClickSelectedRow);
            
            IToolWindowManager twService = this.Services.Get<IToolWindowManager>();
            // The host exists only if AddToolWindow got past AddNewHost, so it is removed
            // conditionally.
            if (twService.GetHost("WertekontrolleToolWindow", this) != null)
            {
                twService.RemoveHost("WertekontrolleToolWindow", this);
            }

            m_ActionContext = null;

            m_ActionManager = null;
            m_ActionSourceHost = null;

            m_AddnewAction = null;
            m_AddnewWorkitem = null;
            m_DeckWorkspaceView = null;

            m_ExtendedActionManager = null;
            m_JobDefinition = null;
            m_ListBrowserSmartPart = null;

            m_SmartPartManager = null;
            m_ToolEigenschaftenWindow = null;
            m_ToolWindowWorkItem = null;
            m_WorkItemManager = null;
            m_Workspace = null;
            
            base.OnTerminated();
        }

        /// <summary>
        /// Returns the grid only while it is an ExtendedGrid with a created handle. Before it is on
        /// screen or after it is destroyed, selection and copy checks see null.
        /// </summary>
        ExtendedGrid Grid
        {
            get
            {
                if (this.m_ListBrowserSmartPart != null && this.m_ListBrowserSmartPart.PlatformGrid != null)
                {
                    ExtendedGrid grid = this.m_ListBrowserSmartPart.PlatformGrid as ExtendedGrid;

                    if (grid != null && grid.IsHandleCreated == true)
                    {
                        return grid;
                    }
                }
                return null;

            }
        }
        /// <summary>
        /// False whenever Grid is null, so copy and delete stay inactive without a live grid.
        /// </summary>
        bool hasSelection
        {
            get
            {
                return (Grid != null && Grid.HasSelectedData);
            }
        }

        #region methods um Kommandos entgegenzunehmen

        /// <summary>
        /// Spezialwietwort auf Anfrage ob Statusanzeige der Kommandos File.Print, File.Preview,
        /// angezeigt werden sollen.
        /// </summary>
        /// <param status="result"></param>
        [ActionStatus("File.Print")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportRTF")]
        [ActionStatus("File.Preview")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportDokOrg")]
        [ActionStatus("Torderel.Irw.Common.Report.PassToWord")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportPDF")]
        [ActionStatus("Torderel.Irw.Common.Report.PassToStarWriter")]
        [ActionStatus("Torderel.Irw.Common.Report.PassToStarWriter")]
        public void OnActionStatusPrint(CommandStatusQueryResult result)
        {
            // result is not changed here beyond the null check.
            Guard.ArgumentNotNull(result, "result is null");
            PrintWorkItem item = PrintWorkItem.FindActivePrintworkItem(this);
        }

        /// <summary>
        /// Spezialworkitem auf Kommando File.Preview
        /// </summary>
        [ActionTarget("File.Preview")]
        public void DoPreview()
        {
            // An active PrintWorkItem handles preview and print itself. Otherwise DoJob starts a
            // separate PrintNowWorkItem.
            PrintWorkItem work = PrintWorkItem.FindActivePrintworkItem(this);
            if (work != null)
            {
                work.DoPreview();
            }
            else
                DoJob(JobTypes.Preview);
        }

        /// <summary>
        /// Spezialworkitem auf Kommando File.Print
        /// </summary>
        [ActionTarget("File.Print")]
        public void DoPrint()
        {
            PrintWorkItem work = PrintWorkItem.FindActivePrintworkItem(this);
            if (work != null)
            {
                work.DoPrint();
            }
            else
                DoJob(JobTypes.Print);
        }

        /// <summary>
        /// Spezialworkitem auf Kommando Torderel.Irw.Common.Report.ExportPDF
        ///
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.Report.ExportPDF")]
        public void DoExportPDF()
        {
            //if item has a jobDefinition(normally the only case) then we use that
            //because it already has the correct settings
            DoJob(JobTypes.ExportPDF);
        }

        /// <summary>
        /// Spezialworkitem auf Kommando Torderel.Irw.Common.Report.PassToWord
        ///
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.Report.PassToWord")]
        public void DoPassToWord()
        {
            //if item has a jobDefinition(normally the only case) then we use that
            //because it already has the correct settings
            DoJob(JobTypes.PassToWord);
        }
        /// <summary>
        /// Spezialworkitem auf Kommando Torderel.Irw.Common.Report.PassToStarWriter
        ///
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.Report.PassToStarWriter")]
        public void DoPassToStarWriter()
        {
            //if item has a jobDefinition(normally the only case) then we use that
            //because it already has the correct settings
            DoJob(JobTypes.PassToStarWriter);
        }

        /// <summary>
        /// Spezialworkitem auf Kommando Torderel.Irw.Common.Report.ExportRTF
        ///
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.Report.ExportRTF")]
        public void DoExportRTF()
        {
            //if item has a jobDefinition(normally the only case) then we use that
            //because it already has the correct settings
            DoJob(JobTypes.ExportRTF);
        }

        /// <summary>
        /// Führt den Auftrag der angegebenen Art aus
        ///
        /// </summary>
        public void DoJob(JobTypes jobtype)
        {
            //make a copy of the current jobdefinition
            JobDefinition jobdefinition = new JobDefinition();
            // The copy keeps this work item's own job definition unchanged when the job type and
            // sub-flags are set.
            jobdefinition.Copy(this.JobDefinition);
            jobdefinition.Job = jobtype;
            if (jobtype == JobTypes.Preview)
                jobdefinition.JobSub
                    |= JobSubTypes.PreviewMainToolBar; ;

            //also start the printNow as child for the jobdefinition
            PrintNowWorkItem printnow = (PrintNowWorkItem)m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem");
            // The cast throws if the manager returns another type. The child is shown in the deck
            // view's workspace and gets the copy under the key the JobDefinition property is bound
            // to.
            if (printnow != null)
            {
                printnow.Context = this.Context;
                printnow.DefaultWorkspaceKey = m_DeckWorkspaceView.WorkspaceKey;
                printnow.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = jobdefinition;

                printnow.Run();

                // Only preview stays open after Run; every other job type is terminated at once
                // unless it is already closing.
                if (jobtype != JobTypes.Preview && printnow.Status != WorkItemStatus.Closing)
                {
                    //außer bei der Vorschau wird das Print-Modul wieder beendet
                    printnow.Terminate();
                }
            }
        }

  		/// <summary>
		/// Spezialwietwort auf Anfrage ob Statusanzeige des Kommandos Torderel.Irw.Common.PrintList
		/// angezeigt werden sollen.
		///
		/// </summary>
		/// <param status="result"></param>
		[ActionStatus("Torderel.Irw.Common.PrintList")]
		public void OnActionStatusPrintList(CommandStatusQueryResult result)
		{
			Guard.ArgumentNotNull(result, "result is null");
			// PrintList is always reported active.
			ActionStatusDefault.SetActive(result);
		}

		/// <summary>
		/// Spezialworkitem auf Kommando Torderel.Irw.Common.PrintList
		///
		/// </summary>
		[ActionTarget("Torderel.Irw.Common.PrintList")]
		public void OnActionPrintList()
		{
			string listName = JobDefinition.Name;
			IGridHelper gridHelper = this.Services.Get<IGridHelper>();
			if (gridHelper != null)
			{
				// Grid may be null here if the grid's handle is not created. Without an
				// IGridHelper service nothing happens.
				gridHelper.PrintList(Grid, (IContext)this.Context, listName);
			}
		}



		/// <summary>
		/// Spezialwietwort auf Anfrage ob Statusanzeige des Kommandos View.DetailsPanel
		/// angezeigt werden sollen.
		///
		/// </summary>
		/// <param status="result"></param>
		[ActionStatus("View.DetailsPanel")]
		public void OnActionStatusDetails(CommandStatusQueryResult result)
		{
			Guard.ArgumentNotNull(result, "result is null");
			// Without a tool window, DetailsPanel is hidden; otherwise its checked state mirrors
			// the window's visibility.
			if (m_ToolEigenschaftenWindow == null)
			{
				ActionStatusDefault.SetInvisible(result);
				return;
			}
			result.Visible = true;
			ActionStatusDefault.SetActive(result);
			result.IsChecked = m_ToolEigenschaftenWindow.Visible;
		}

		/// <summary>
		/// Spezialworkitem auf Kommando View.DetailsPanel
		///
		/// </summary>
		[ActionTarget("View.DetailsPanel")]
		public void OnActionDetails()
		{
			// Toggles visibility, unlike OnShowProperties, which only shows the window.
			if (m_ToolEigenschaftenWindow != null)
				m_ToolEigenschaftenWindow.Visible = !m_ToolEigenschaftenWindow.Visible;
		}

		/// <summary>
		/// Spezialwietwort auf Anfrage ob Statusanzeige der Kommandos Torderel.Irw.Common.CopyRow,Edit.Copy
		/// angezeigt werden sollen.
		/// </summary>
		/// <param status="result"></param>
		[ActionStatus("Torderel.Irw.Common.CopySelectedRows")]
		[ActionStatus("Torderel.Irw.Common.CopyAllRows")]
		[ActionStatus("Edit.Copy")]
		[ActionStatus("Torderel.Irw.Common.CopyRow")]
		public void OnActionStatusCopy(CommandStatusQueryResult result)
		{
			// While closing, the handler returns before the guard and leaves result as it was.
			if (this.Status == WorkItemStatus.Closing)
				return;

			Guard.ArgumentNotNull(result, "result is null");

			string cmd = result.CommandName;
			switch (cmd)
			{
				// CopyAllRows is active even without a selection; every other copy command
				// requires one.
				case "Torderel.Irw.Common.CopyAllRows":
					ActionStatusDefault.SetActive(result);
					return;
				default:
					break;
			}
			if (hasSelection)
			{
				ActionStatusDefault.SetActive(result);
			}
			else
			{
				ActionStatusDefault.SetInactive(result);
			}
		}

		/// <summary>
		/// Spezialworkitem auf Kommando Torderel.Irw.Common.CopyRow,Edit.Copy
		///
		/// </summary>
		[ActionTarget("Torderel.Irw.Common.CopyRow")]
		[ActionTarget("Edit.Copy")]
		[ActionTarget("Torderel.Irw.Common.CopySelectedRows")]
		public void OnActionCopy()
		{
			if (hasSelection)
			{
				ClipboardOperators enumVal = ClipboardOperators.SelectedData;
				Grid.Copy(enumVal, false);
			}
		}


		/// <summary>
		/// Spezialworkitem auf Kommando Torderel.Irw.Common.CopyAllRows
		///
		/// </summary>
		[ActionTarget("Torderel.Irw.Common.CopyAllRows")]
		public void OnActionCopyAll()
		{
			if (hasSelection)
			{
				// Copy-all still requires a selection, because the copy mode is tied to the first
				// selected row.
				ClipboardOperators enumVal = ClipboardOperators.BelowFirstSelectedRow;
				Grid.Copy(enumVal, false);
			}
		}

		/// <summary>
		/// Spezialwietwort auf Anfrage ob Statusanzeige der Kommandos Edit.Paste, Torderel.Irw.Common.PasteRowOrRows
		/// angezeigt werden sollen.
		///
		/// </summary>
		/// <param status="result"></param>
		[ActionStatus("Edit.Paste")]
		[ActionStatus("Torderel.Irw.Common.PasteRowOrRows")]
		public void OnActionStatusPasteRowOrRows(CommandStatusQueryResult result)
		{
			Guard.ArgumentNotNull(result, "result is null");
			// Paste and cut are always reported inactive by this work item.
			ActionStatusDefault.SetInactive(result);
		}

		/// <summary>
		/// Spezialwietwort auf Anfrage ob Statusanzeige des Kommandos Edit.Cut
		/// angezeigt werden sollen.
		///
		/// </summary>
		/// <param status="result"></param>
		[ActionStatus("Edit.Cut")]
		public void OnActionStatusCut(CommandStatusQueryResult result)
		{
			Guard.ArgumentNotNull(result, "result is null");
			ActionStatusDefault.SetInactive(result);
		}

		/// <summary>
		/// Spezialwietwort auf Anfrage ob Statusanzeige des Kommandos Torderel.Irw.Common.DeleteRow
		/// angezeigt werden sollen.
		///
		/// </summary>
		/// <param status="result"></param>
		public void OnActionStatusDelete(CommandStatusQueryResult result)
		{
			Guard.ArgumentNotNull(result, "result is null");

			// Delete is active only while the grid has selected data.
			if (hasSelection)
			{
				ActionStatusDefault.SetActive(result);
			}
			else
			{
				ActionStatusDefault.SetInactive(result);
			}
		}

		void WertekontrolleWorkItem_DoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
		{
			// A double-click runs the FilialeBearbeiten action if it is registered; otherwise
			// nothing happens.
			IAction action = this.ActionManager.GetAction("Torderel.Irw.Anlag.Stammdaten.FilialeBearbeiten");
			if (action != null)
			{
				action.Execute();
			}
		}

		/// <summary>
		/// Spezialworkitem auf Kommando Torderel.Irw.Common.DeleteRow
		///
		/// </summary>
		[ActionTarget("Torderel.Irw.Common.DeleteRow")]
		public void OnActionDelete()
		{
			// Delete goes to the FilialeLoeschen action; a missing action is ignored.
			IAction action = this.ActionManager.GetAction("Torderel.Irw.Anlag.Stammdaten.FilialeLoeschen");
			if (action != null)
			{
				action.Execute();
			}
		}

		/// <summary>
		/// Spezialwietwort auf Anfrage ob Statusanzeige von Torderel.Irw.Common.RefreshList, View.Refresh angezeigt werden sollen.
		/// </summary>
		/// <param status="result"></param>
		[ActionStatus("Torderel.Irw.Common.RefreshList")]
		[ActionStatus("View.Refresh")]
		public void OnActionStatusRefreshList(CommandStatusQueryResult result)
		{
			Guard.ArgumentNotNull(result, "result is null");
			// Refresh commands are always active, but OnActionRefreshList only acts while the use
			// case is active.
			ActionStatusDefault.SetActive(result);
		}

		/// <summary>
		/// Spezialworkitem auf Kommando Torderel.Irw.Common.RefreshList, View.Refresh
		/// </summary>
		[ActionTarget("View.Refresh")]
		[ActionTarget("Torderel.Irw.Common.RefreshList")]
		public void OnActionRefreshList()
		{
			// wenn gerade ein Usecase in 'begin-modified' ist, tritt beim Refresh ein 'Absturz'
			// in Contract-Stamm die Meldung 'Object reference not set to an instance of an '
			// da wir den Absturz nicht reproduzieren können und ein Refresh eines ungeänderten
			// DataSets auch keinen Sinn macht, nur wenn der UseCase 'aktiv' ist einen Refresh machen
			if (!this.IsUseCaseActive)
			{
				return;
			}

			Refresh();
		}


		/// <summary>
		/// Spezialworkitem auf Kommando View.PropertiesPanel
		/// </summary>
		[ActionTarget("View.PropertiesPanel")]
		public void OnShowProperties()
		{
			// Shows the window only when both the tool window work item and the window exist and
			// this work item is not closing.
			if (this.Status != WorkItemStatus.Closing && m_ToolWindowWorkItem != null && m_ToolEigenschaftenWindow != null)
			{
				m_ToolEigenschaftenWindow.Visible = true;
			}
		}
		/// <summary>
		/// Spezialwietwort auf Anfrage ob Statusanzeige des
		/// Kommandos View.PropertiesPanel angezeigt werden sollen.
		/// </summary>
		/// <param status="status"></param>
		[ActionStatus("View.PropertiesPanel")]
		public void OnActionStatusProperties(CommandStatusQueryResult status)
		{
			// A null status is ignored here rather than rejected by Guard.
			if (status != null)
			{
				if (this.IsUseCaseActive && m_ToolWindowWorkItem != null)
				{
					ActionStatusDefault.SetActive(status);
				}
				else
				{
					ActionStatusDefault.SetInactive(status);
				}
			}

		}
		#endregion

        #region implements

        public void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
        {
            try
            {
                // Context changes and Bestand changes both lead to the same Refresh. Failures are
                // traced and do not reach the notifier.
                this.Refresh();
            }
            catch (Exception exception)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, exception);
            }
        }

        public void RefreshBecauseOfBestandChanged(RefreshInfo refreshInfo)
        {
            try
            {
                this.Refresh();
            }
            catch (Exception exception)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, exception);
            }
        }
        #endregion

        private void State_Changed(object sender, EventArgs e)
        {
            try
            {
                // The key is removed before Refresh, so the signal is consumed once and later
                // Changed events without a new value do not refresh again. The StateElement cast
                // throws into the catch if the state is another type.
                object stateValue = this.State[RefreshKey];
                if (stateValue != null)
                {
                    ((StateElement)this.State).Remove(RefreshKey);
                    this.Refresh();
                }
            }
            catch (Exception exception)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, exception);
            }
        }

    }
}
