/*
 * Builds a window where the user picks report layouts from a tree of available reports and sends
 * the chosen ones to a print manager's property dialog. When the work item run starts,
 * RunLayoutVarianten resolves the default workspace, creates and shows the layout smart part, and
 * obtains an item-selector work item. CreateData fills that selector's source tree from the
 * "DS_All" report document, filtered by the Action attributes. When the "EigenschaftenActivated"
 * topic fires, OnEigenschaftenActivated reads the selector's target items and passes each
 * report/layout pair with its doc type to the print manager. The selector field is shared by all
 * of these, and Dispose removes the handlers that RunLayoutVarianten attached to it.
 */
using System;
using System.Xml.XPath;

// Framework USings
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.PresentationModel.SmartParts;

// IRW Kernel USings
using Torderel.Irw.Kernel;

// IRW SystemComponents USings
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
	/// <summary>
	/// Work item that hosts the layout-variant selection; all real work starts in OnRunStarted and
	/// needs the services and workspaces of its parent work item.
	/// </summary>
	[WorkItem("Torderel.Irw.SystemComponents.Reports.LayoutVariantenWorkItem")]
	public class LayoutVariantenWorkItem : WorkItemBase
	{
				
		/// <summary>
		/// Resolved from DefaultWorkspaceKey in RunLayoutVarianten, where a missing workspace
		/// throws; cleared in Dispose.
		/// </summary>
		private IWorkspace workspace;

		/// <summary>
		/// Created in RunLayoutVarianten, registered with the SDI workspace and shown in it;
		/// cleared in Dispose.
		/// </summary>
		private ISmartPart layoutVariantenSmartPart;

		/// <summary>
		/// Set in RunLayoutVarianten; its target items are what OnEigenschaftenActivated prints,
		/// and Dispose detaches the handlers hooked onto it before nulling it.
		/// </summary>
		private Torderel.Framework.MicroParts.ItemSelector.IItemSelectorWorkItem itemSelectorWorkItem;

		/// <summary>
		/// Row payload for the selector: layout rows from AddItems carry all three values, while
		/// sub-report group rows get only AuswertName, so their DocType stays null.
		/// </summary>
		private class MyData
		{
			string auswertName;
			string listbildName;
			string docType;


			public string AuswertName
			{
				get { return this.auswertName; }
				set { this.auswertName = value; }
			}

			public string ListbildName
			{
				get { return this.listbildName; }
				set { this.listbildName = value; }
			}

			public string DocType
			{
				get { return this.docType; }
				set { this.docType = value; }
			}
		}

		/// <summary>
		/// Minimal presentation for selector rows: only Text, Hint, Image, LargeImage and Visible
		/// hold values, and every binding, update, Manager and Key member throws
		/// NotSupportedException.
		/// </summary>
		private class MyDataPresentation : Torderel.Framework.PresentationModel.IPresentation, Torderel.Framework.Collections.IKeyedObject, System.ICloneable
		{
			string text;
			string hint;
			System.Drawing.Image image;
			System.Drawing.Image largeImage;
			bool visible;

			#region IPresentation-Members

			public Torderel.Framework.PresentationModel.IPresentationBinding AddNewPresentationBinding(Torderel.Framework.PresentationModel.IPresentationAdapter presentationAdapter)
			{
				throw new NotSupportedException("The method or operation is not implemented.");
			}
			
			public Torderel.Framework.PresentationModel.IPresentationBinding AddNewPresentationBinding(object target, string targetPropertyName, string sourcePropertyName)
			{
				throw new NotSupportedException("The method or operation is not implemented.");
			}

			public Torderel.Framework.PresentationModel.IPresentationBinding GetPresentationBinding(string key)
			{
				throw new NotSupportedException("The method or operation is not implemented.");
			}

			public string Hint
			{
				get { return this.hint; }
				set 
				{
					// PropertyChanged is raised only when the value really changes; the same
					// pattern is used by Image, LargeImage and Visible.
					if (this.hint != value)
					{
						this.hint = value;
						if (this.PropertyChanged != null)
							PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Hint"));
					}
				}
			}

			public System.Drawing.Image Image
			{
				get { return this.image; }
				set
				{
					if (this.image != value)
					{
						this.image = value;
						if (this.PropertyChanged != null)
							PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Image"));
					}
				}
			}

			public System.Drawing.Image LargeImage
			{
				get { return this.largeImage; }
				set
				{
					if (this.largeImage != value)
					{
						this.largeImage = value;
						if (this.PropertyChanged != null)
							PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("LargeImage"));
					}
				}
			}

			public Torderel.Framework.PresentationModel.IPresentationManager Manager
			{
				get { throw new NotSupportedException("The method or operation is not implemented."); }
			}

			public System.Collections.ObjectModel.ReadOnlyCollection<Torderel.Framework.PresentationModel.IPresentationBinding> PresentationBindings
			{
				get { throw new NotSupportedException("The method or operation is not implemented."); }
			}

			public event System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> PropertyChanged;

			public void RemovePresentationBinding(string key)
			{
				throw new NotSupportedException("The method or operation is not implemented.");
			}

			public void RemovePresentationBinding(Torderel.Framework.PresentationModel.IPresentationBinding presentationBindingToRemove)
			{
				throw new NotSupportedException("The method or operation is not implemented.");
			}

			public string ResourceDataHandlerRef
			{
				get{throw new NotSupportedException("The method or operation is not implemented.");}
				set{throw new NotSupportedException("The method or operation is not implemented.");}
			}

			/// <summary>
			/// Unlike the other properties, setting Text raises no PropertyChanged; ToString
			/// returns it, so it is the text shown for the row.
			/// </summary>
			public string Text
			{
				get { return this.text; }
				set { this.text = value; }
			}

			public void Update()
			{
				throw new NotSupportedException("The method or operation is not implemented.");
			}

			public void Update(string resourceDataHandlerKey)
			{
				throw new NotSupportedException("The method or operation is not implemented.");
			}

			public void UpdateResourceDataBinding()
			{
				throw new NotSupportedException("The method or operation is not implemented.");
			}

			public void UpdateResourceDataBinding(string resourceDataHandlerKey)
			{
				throw new NotSupportedException("The method or operation is not implemented.");
			}

			public void Update(string resourceDataHandlerKey, bool useFallback)
			{
				throw new NotSupportedException();
			}

			public void UpdateResourceDataBinding(string resourceDataHandlerKey, bool useFallback)
			{
				throw new NotSupportedException();
			}

			public bool Visible
			{
				get { return this.visible; }
				set
				{
					if (this.visible != value)
					{
						this.visible = value;
						if (this.PropertyChanged != null)
							PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Visible"));
					}
				}
			}

			#endregion IPresentation-Members



			#region IKeyedObject-Members

			/// <summary>
			/// Any caller that needs a key for these rows gets NotSupportedException.
			/// </summary>
			public string Key
			{
				get { throw new NotSupportedException("The method or operation is not implemented."); }
			}

			#endregion IKeyedObject-Members

			/// <summary>
			/// String-Represenation
			/// </summary>
			/// <returns>the Text-Property</returns>
			public override string ToString()
			{
				return Text;
			}

			#region ICloneable-Members

			/// <summary>
			/// The copy is built through the property setters; it has no subscribers yet, so no
			/// PropertyChanged is raised.
			/// </summary>
			public object Clone()
			{
				return new MyDataPresentation()
				{
					Hint = this.Hint,
					Image = this.Image,
					Text = this.Text,
					Visible = this.Visible
				};
			}

			#endregion ICloneable-Members
		}


		#region Service and Action Methoden


		/// <summary>
		/// Raised in OnActivated with this work item as context; paired with
		/// DeactivateActionContext in OnDeactivated.
		/// </summary>
		[EventPublication("topic://IActionManager/ActivateActionContext")]
		public event EventHandler<Torderel.Framework.ActionModel.ActionContextEventArgs> ActivateActionContext;


		[EventPublication("topic://IActionManager/DeactivateActionContext")]
		public event EventHandler<Torderel.Framework.ActionModel.ActionContextEventArgs> DeactivateActionContext;


		/// <summary>
		/// Runs on the UI thread, since it opens the print manager's properties dialog.
		/// </summary>
		[EventSubscription("EigenschaftenActivated", ThreadOption.UserInterface)]
		public void OnEigenschaftenActivated(object sender, EventArgs e)
		{
			// If no IPrintManagerFactory service is registered, the event does nothing.
			IPrintManagerFactory factory = base.Services.Get(typeof(IPrintManagerFactory)) as IPrintManagerFactory;
			if (factory != null)
			{
				// The manager is used in a fixed order: StartManager, AddDoc for each selected
				// layout, ShowProperties, then EndManager.
				IPrintManager manger = factory.Create(PrintManagerType.Default, null);
				manger.StartManager();

				string auswertung, docType;
				MyData targetItem;
				foreach (Torderel.Framework.Collections.HierarchicalCollectionItem targetCollectionItem in this.itemSelectorWorkItem.DataItem.DataProvider.TargetItems)
				{
					targetItem = targetCollectionItem.Data as MyData; 
					// A row with AuswertName "Umsatz" and ListbildName "Standard" is added as
					// "Umsatz - Standard".
					auswertung = targetItem.AuswertName + " - " + targetItem.ListbildName;
					docType = targetItem.DocType;
									
					// String concatenation never yields null, so in practice this filters on
					// docType: group rows, whose DocType was never set, are skipped.
					if (auswertung != null && docType != null)
					{
						
						// Each AddDoc has its own try, so a failing document is traced and the
						// rest are still added.
						try
						{
							manger.AddDoc(auswertung, docType);
						}
						catch (Exception ex)
						{
							Helper.TraceError(ReportsOPCodes.Workflow, ex);
						}
						
					}
				
				}

				// The properties dialog is shown only after all selected documents were added.
				manger.ShowProperties(true);

				manger.EndManager();
			}
		}


		#endregion Service and Action Methoden


		#region Constructor/Disposer

		[InjectionConstructor]
		public LayoutVariantenWorkItem()
		{
		}

		/// <summary>
		/// Undoes the three subscriptions made in RunLayoutVarianten; the null checks cover a work
		/// item that is disposed before it ever ran.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// IsDisposed keeps a second Dispose call from unhooking again.
				if (!IsDisposed)
				{
			
					//Eventhandler vom Baum entfernen
					UIWorkItem uiItemSelectorWorkItem = this.itemSelectorWorkItem as UIWorkItem;
					if (uiItemSelectorWorkItem != null)
					{
						if (uiItemSelectorWorkItem.SmartParts != null)
						{
							uiItemSelectorWorkItem.SmartParts.Added -= new EventHandler<DataEventArgs<ISmartPart>>(SmartParts_Added);
						}
					}

					if (this.itemSelectorWorkItem != null && this.itemSelectorWorkItem.DataItem != null)
					{
						this.itemSelectorWorkItem.DataItem.TargetChange -= new EventHandler<Torderel.Framework.MicroParts.ItemSelector.ItemSelectorCollectionChangeEventArgs>(DataItem_TargetChange);

					}

					if (this.itemSelectorWorkItem != null)
					{
						this.itemSelectorWorkItem.SmartPartReady -= itemSelectorWorkItem_SmartPartReady;
					}

					this.itemSelectorWorkItem = null;
					this.layoutVariantenSmartPart = null;
					this.workspace = null;
				}
			}
			// Called whether or not disposing is true.
			base.Dispose(disposing);
		}

		#endregion Constructor/Disposer

		#region Overrides

		/// <summary>
		/// Activation and deactivation publish matching action-context events so the actions are
		/// added and removed again.
		/// </summary>
		protected override void OnActivated()
		{
			base.OnActivated();

			// wenn aktiviert werden die Actions an die Action-Kollektion 
			// in AppWindows-Workspace übergeben
			if (this.ActivateActionContext != null)
			{
				this.ActivateActionContext(this, new Framework.ActionModel.ActionContextEventArgs(this));
			}

		}

		protected override void OnDeactivated()
		{
			base.OnDeactivated();

			// wenn deaktiviert werden die Actions an die Action-Kollektion
			// vom AppWindows-Workspace entfernt in AppWindows-Workspace
			if (this.DeactivateActionContext != null)
			{
				this.DeactivateActionContext(this, new Framework.ActionModel.ActionContextEventArgs(this));
			}

		}

		/// <summary>
		/// Run entry point: the whole UI is built only after the base run has started.
		/// </summary>
		protected override void OnRunStarted()
		{
			base.OnRunStarted();
			RunLayoutVarianten();
		}

		protected override void OnTerminated()
		{
			Helper.TraceInfo(ReportsOPCodes.Common, "LayoutVariantenWorkItem: OnTerminated");
			base.OnTerminated();
		}
		#endregion Overrides

		/// <summary>
		/// Throws DefaultWorkspaceKeyEmptyException if no default key is set and
		/// DefaultWorkspaceKeyNotExistsException if the key is not found, before any UI is created.
		/// </summary>
		private void RunLayoutVarianten()
		{

			Helper.TraceInfo(ReportsOPCodes.Common, "LayoutVariantenWorkItem: RunLayoutVarianten");

			if (DefaultWorkspaceKey.Length == 0)
			{
				throw new DefaultWorkspaceKeyEmptyException("RunLayoutVariantenWorkItem");
			}

			this.workspace = this.Workspaces.Get(DefaultWorkspaceKey);

			if (this.workspace == null)
			{
				throw new DefaultWorkspaceKeyNotExistsException();
			}

			// The SDI workspace is created first because the layout smart part is shown in it at
			// the end.
			IShellWorkspace wsSearchParent = CreateSdiWorkspace();

			this.layoutVariantenSmartPart = this.SmartPartManager.AddNewSmartPart(
				"Torderel.Irw.SystemComponents.Reports.InternalShares.LayoutVariantenSmartPart",
				"Torderel.Irw.SystemComponents.Reports.InternalShares.LayoutVariantenSmartPart",
				this);

			String itemSelectorHorizontalTreeSmartPart
				= "Torderel.Framework.MicroParts.ItemSelector.ItemSelectorHorizontalTreeSmartPart";
		
			//Dynamischen Service ermitteln
			Services.Get<Torderel.Framework.Collections.ITypeCatalog>();


			Torderel.Framework.WorkItemModel.IWorkItemManager workItemManager = ((Torderel.Framework.WorkItemModel.WorkItem)this.RootWorkItem).Services.Get<Torderel.Framework.WorkItemModel.IWorkItemManager>();
			// The selector is obtained through the root work item's IWorkItemManager, with this
			// work item passed as its parent.
			this.itemSelectorWorkItem = workItemManager.GetWorkItem(this, typeof(Torderel.Framework.MicroParts.ItemSelector.IItemSelectorWorkItem)) as Torderel.Framework.MicroParts.ItemSelector.IItemSelectorWorkItem;
			// The settings key ties the selector's stored settings to this work item.
			this.itemSelectorWorkItem.SettingsKey = "Torderel.Irw.SystemComponents.Reports.LayoutVariantenWorkItem";

			Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions options = new Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions();
			options = Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions.EnableSingle;
			// Flags are combined with bitwise OR into one options value, which is both stored on
			// the selector and passed to Run.
			options = options | Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions.EnableHierarchicSource
							  | Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions.EnableHierarchicTarget
							  | Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions.HideButtonUp
							  | Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions.HideButtonDown;
			options = options | Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions.HideSettingsLinks
							  | Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions.HideSingleTargetItems
							  | Torderel.Framework.MicroParts.ItemSelector.ItemSelectorOptions.HideHeader;
			this.itemSelectorWorkItem.Options = options;

			// The source tree is filled before the selector runs, so the data is there when its
			// smart part first draws.
			CreateData(this.itemSelectorWorkItem.DataItem);

			(this.itemSelectorWorkItem as UIWorkItem).SmartParts.Added += new EventHandler<DataEventArgs<ISmartPart>>(SmartParts_Added);

			// Both this handler and SmartParts_Added have empty bodies; they are attached here and
			// removed again in Dispose.
			this.itemSelectorWorkItem.DataItem.TargetChange += new EventHandler<Torderel.Framework.MicroParts.ItemSelector.ItemSelectorCollectionChangeEventArgs>(DataItem_TargetChange);

			// When the selector's view is ready, both lists are refreshed from the data filled by
			// CreateData.
			this.itemSelectorWorkItem.SmartPartReady += new EventHandler(itemSelectorWorkItem_SmartPartReady);

			// The selector is shown in the workspace registered under
			// "deckWorkspaceLayoutVarianten" in this work item's Workspaces.
			this.itemSelectorWorkItem.Run(this.Workspaces["deckWorkspaceLayoutVarianten"], options, itemSelectorHorizontalTreeSmartPart);

			// Both the SDI workspace and the smart part are registered through
			// RegisterTerminatingResponsibleItems before the smart part is shown.
			this.RegisterTerminatingResponsibleItems(
							wsSearchParent,
							this.layoutVariantenSmartPart
							);

			wsSearchParent.Show(this.layoutVariantenSmartPart);
		}

		/// <summary>
		/// Sets the captions and columns, then fills SourceItems with one tree per top-level report
		/// node of the "DS_All" document.
		/// </summary>
		private void CreateData(Torderel.Framework.MicroParts.ItemSelector.IItemSelectorData itemSelectorData)
		{
			//Aussehen des Controls setzen
			itemSelectorData.SearchText = "";
			itemSelectorData.SourceHeader = "Verfügbare Auswertungen:";
			itemSelectorData.TargetHeader = "Ausgewählte Auswertungen:";
			itemSelectorData.SourceStatus = "{1} Auswertungen gewählt";
			itemSelectorData.TargetStatus = null;

			// The column paths point through the row's Data property into MyData, so targets and
			// search results show report name and layout name.
			itemSelectorData.DataProvider.TargetItems.AddColumn(typeof(MyData), "Data.AuswertName", "Auswertung", false);
			itemSelectorData.DataProvider.TargetItems.AddColumn(typeof(MyData), "Data.ListbildName", "Listbild", false);

			itemSelectorData.DataProvider.SearchItems.AddColumn(typeof(MyData), "Data.AuswertName", "Auswertung", false);
			itemSelectorData.DataProvider.SearchItems.AddColumn(typeof(MyData), "Data.ListbildName", "Listbild", false);
			
            IReportServer iRptSrv = this.Services.Get(typeof(IReportServer)) as IReportServer;

			//DS_All holen
			XmlDocumentEx dsAll = iRptSrv.GetReportNavigable("Common", "DS_All") as XmlDocumentEx;
			// The document's Variablen are set before it is navigated.
			dsAll.Variablen = new BaseVariablen(dsAll);

			// Each selected node is one top-level report group; its permission comes from the
			// Action attribute of its child Reports element.
			XPathNodeIterator iterator = dsAll.CreateNavigator().Select("./Reports/Reports");

			//Rechte holen
			IUseCaseLockingManager lockingManager = this.Services.Get<IUseCaseLockingManager>();

			string actions = "";
			foreach (XPathNavigator nav in iterator)
			{
#region neue Berechtigung
                // Action holds a semicolon-separated list of action names; an empty or missing
                // value means the group is added without any check.
                actions = nav.SelectSingleNode("Reports").GetAttribute("Action", "") ;
                if (String.IsNullOrEmpty(actions))
                {
                    AddItems(itemSelectorData.DataProvider.SourceItems, nav);
                }
                else
                {
                    // Berechtigung für den angemeldeten Benutzer?
                    string[] serializedActions = actions.Split(new char[]{';'});
                    // Each listed action is checked in turn, and the loop stops at the first one
                    // that adds the group.
                    foreach (string permission in serializedActions)
                    {
                        // hasPermission starts out false for each action; without a locking
                        // manager it stays false, so the first action adds the group. Example: for
                        // "A;B", where VerifyLock gives true for A and false for B, the group is
                        // added once, at B; if both give true, it is not added.
                        bool hasPermission = false;
                        //Berechtigung und kein LockingManager -> Zugriff erlauben
                        if (lockingManager != null)
                        {
                            hasPermission = lockingManager.VerifyLock(permission, Context);
                        }
                        
                        if (hasPermission == false)
                        {
                            AddItems(itemSelectorData.DataProvider.SourceItems, nav);
                            // The break stops the group from being added once more for a later
                            // action.
                            break;
                        }
                    }
                }
#endregion neue Berechtigung
			}
		}

		/// <summary>
		/// Recursively turns one report node into selector rows: each layout under it becomes a
		/// leaf, and each nested report becomes a group row filled by the same method.
		/// </summary>
		private static void AddItems(Torderel.Framework.Collections.HierarchicalCollection list, XPathNavigator nav)
		{
			string docType;

			// Each DruckService node yields one layout row that carries its DisplayName and
			// DocType.
			XPathNodeIterator innerIterator = nav.Select("Listbilder/Listbild/DruckService");
			foreach (XPathNavigator innerNav in innerIterator)
			{
				Torderel.Framework.Collections.HierarchicalCollectionItem item = new Torderel.Framework.Collections.HierarchicalCollectionItem(list);
				MyData data = new MyData();

				string displayName = innerNav.GetAttribute("DisplayName", "");

				docType = innerNav.GetAttribute("DocType", "");
				data.ListbildName = displayName;
				// The report name comes from the enclosing report node, so every layout row knows
				// which report it belongs to.
				data.AuswertName = nav.GetAttribute("Name", "");
				data.DocType = docType;

				item.Data = data;
				MyDataPresentation presentation = new MyDataPresentation();
				presentation.Text = data.ListbildName;
				presentation.Visible = true;
				item.Presentation = presentation;
				list.Add(item);
			}

			

			//Listbilder für die einzelnen Reports holen
			XPathNodeIterator iterator2 = nav.Select("Reports|Report");
			// The XPath union selects child elements named either Reports or Report; each one
			// becomes a group row that has no DocType.
			foreach (XPathNavigator innerNav in iterator2)
			{
				Torderel.Framework.Collections.HierarchicalCollectionItem childItem = new Torderel.Framework.Collections.HierarchicalCollectionItem(list);
				MyData childData = new MyData();
				childData.AuswertName = innerNav.GetAttribute("Name", "");
				childItem.Data = childData;

				MyDataPresentation childPresentation = new MyDataPresentation();
				childPresentation.Text = childData.AuswertName;
				childPresentation.Visible = true;
				childItem.Presentation = childPresentation;
				list.Add(childItem);

				// The recursion fills the group's own Children, so nested reports appear as deeper
				// levels of the tree.
				AddItems(childItem.Children, innerNav);
			}
		}
		
		/// <summary>
		/// Fills both panes of the selector once its smart part is ready.
		/// </summary>
		private void itemSelectorWorkItem_SmartPartReady(object sender, EventArgs e)
		{
			this.itemSelectorWorkItem.DoUpdateSourceUserInterface();
			this.itemSelectorWorkItem.DoUpdateTargetUserInterface();
		}

		/// <summary>
		/// Intentionally empty; selection changes are read only when the print properties are
		/// requested.
		/// </summary>
		private void DataItem_TargetChange(object sender, Torderel.Framework.MicroParts.ItemSelector.ItemSelectorCollectionChangeEventArgs e)
		{
		}

		/// <summary>
		/// Empty; present so Dispose has a matching handler to detach.
		/// </summary>
		private void SmartParts_Added(object sender, DataEventArgs<ISmartPart> e)
		{
		}

	}
}
