/*
 * Provides a user control that acts both as a report input element and as a workspace holding one
 * smart part. Its configuration comes from an XML node cloned in the constructor. EndInit calls
 * Makevisible, which registers the box under a unique key in the parent work item's workspaces. It
 * then either invokes a delegate named by the node's Run attribute or runs a work item found by
 * WorkitemKey. That content appears when Show adds the smart part's control to Controls, which
 * Activate, Hide and Close then act on. Value is a plain stored object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.XPath;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	/// <summary>
	/// Zusammenfassung für Workspacebox.
	/// </summary>
	public class Workspacebox : UserControl, IWorkspace, IUIElement, ISupportInitialize
	{
		/// <summary>
		/// The parent work item passed to the constructor; the cast throws InvalidCastException if
		/// it is not a WorkItemBase.
		/// </summary>
		private WorkItemBase			m_ParentWI;
		private WorkItem				m_WorkItem;
		/// <summary>
		/// Separate navigator on the configuration node, so reading it here does not move the
		/// caller's navigator.
		/// </summary>
		private XPathNavigatorEx		m_Navi;
		/// <summary>
		/// Built in Makevisible; it stays null until EndInit.
		/// </summary>
		private String					m_Key;

		private event EventHandler				ValueChange;		//	Interface
		/// <summary>
		/// Stored as given, with no conversion.
		/// </summary>
		private object							m_Value;
		private Int64							m_DEID;

		#region ISupportInitialize Member
		private bool							m_Initializing	= false;	
		#endregion

		/// <summary>
		/// The single smart part passed to Show; null before the first Show.
		/// </summary>
		private object							m_SmartPart;

		private event EventHandler<WorkspaceEventArgs>			SmartPartActivate;
		private event EventHandler<WorkspaceEventArgs>			SmartPartClose;  
		private event EventHandler<WorkspaceCancelEventArgs>	SmartPartClosin; 
		private event EventHandler<WorkspaceEventArgs>			SmartPartDeactiva;

		public Workspacebox(XPathNavigator navi, WorkItem parentwi)
			: base()
		{
			m_ParentWI = (WorkItemBase)parentwi;

			m_Navi = navi.Clone() as XPathNavigatorEx;
			
			Size=new System.Drawing.Size(10, 10);	// wir verwenden AutoSize (und dieses Desingn-Time ausgewertet und konfiguriert wird)
			AutoSize=true;
			// AutoSize grows the box from the small starting size, and the minimum keeps it at
			// least 150 pixels wide.
			MinimumSize=new System.Drawing.Size(150, 5);
			Visible=true;
		}

		private void Makevisible()
		{
			String name=m_Navi.GetAttribute("Name", "");
			String run=m_Navi.GetAttribute("Run", "");
			String workitemkey=m_Navi.GetAttribute("WorkitemKey", "");

			// A fresh Guid keeps keys distinct; two boxes with Name "Chart" and no Run still get
			// different keys.
			m_Key=name+run+workitemkey+Guid.NewGuid();
			// Registered before any content exists, so the delegate or work item can reach this
			// box by the key written below.
			m_ParentWI.Workspaces.Add(this, Key);

			if (!String.IsNullOrEmpty(run))
			{
				m_Navi.SetAttribute("WorkspaceKey", "", Key);
				Object func=m_Navi.Variablen[run];
				Delegate fn=(Delegate)func;
				// The Run delegate gets the context, the parent work item, this box's node under
				// the report's Settings, and the navigator; DynamicInvoke throws if the delegate's
				// parameters do not fit these four.
				Object[] args={m_Navi.Variablen["Context"], m_ParentWI, m_Navi.SelectSingleNode("ancestor::Report/Settings/"+name), m_Navi};
				m_WorkItem=fn.DynamicInvoke(args) as WorkItem;

				// Content added by the delegate fills the box, and flow panels stack their
				// controls top-down without wrapping.
				if (this.Controls.Count>0)
				{
					ApplyControlSets(this.Controls[0]);
					if (this.Controls[0].Controls.Count>0)
						ApplyControlSets(this.Controls[0].Controls[0]);
				}

				this.PerformLayout();
			}
			else if (!String.IsNullOrEmpty(workitemkey))
			{
				m_WorkItem=m_ParentWI.Services.Get<IWorkItemManager>()
							.GetWorkItem(m_ParentWI, workitemkey) as WorkItemBase;

				if (m_WorkItem!=null)
				{
					WorkItemBase workitemBase=m_WorkItem as WorkItemBase;
					if (workitemBase!=null)
					{
						workitemBase.Context=m_Navi.Variablen["Context"] as Context;
						workitemBase.DefaultWorkspaceKey=Key;
					}
					
					// State, context, default workspace key and standard properties are all set
					// before Run, so the work item can read them when it starts.
					m_WorkItem.State["Torderel.Irw.SystemComponents.Reports.CurrentNode"]=m_Navi.Clone();

					UIElementCreator.AssignStdProperties(m_WorkItem, m_Navi);

					m_WorkItem.Run();
				}
			}
		}

		private void ApplyControlSets(Control c)
		{
			c.Dock=DockStyle.Fill;
			FlowLayoutPanel flow=c as FlowLayoutPanel;
			if (flow!=null)
			{
				flow.FlowDirection=FlowDirection.TopDown;
				flow.WrapContents=false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// An owned work item that is not yet terminated is terminated with the box.
			if (m_WorkItem!=null && m_WorkItem.Status!=WorkItemStatus.Terminated)
				m_WorkItem.Terminate();

			m_WorkItem=null;
			m_ParentWI=null;
			m_Navi=null;
			m_SmartPart=null;
			m_Value=null;

			base.Dispose(disposing);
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
				throw new NotImplementedException("The  or omethodperation is not implemented.");
			}
		}

		public event EventHandler ValueChanged
		{
			add { ValueChange += value; }
			remove { ValueChange -= value; }
		}

		public object Value
		{
			get { return m_Value; }
			set
			{
				m_Value=value;

				// Every assignment raises the event outside initialization, even when the value is
				// unchanged.
				if (m_Initializing==false && ValueChange!=null)
					ValueChange(this, EventArgs.Empty);
			}
		}

		public Int64 DEID
		{
			get { return m_DEID; }
			set { m_DEID=value; }
		}

		public object Default
		{
			set { this.Value=value; }
		}

		public string DisplayName
		{
			get { return this.Text; }
			set { this.Text=value; }
		}

		public String Range
		{
			get { return null; }
			// Range has no meaning for this element and is ignored.
			set {}
		}

		System.Drawing.Size IUIElement.Size
		{
			get { return this.Size; }
			set { this.Size=value; }
		}

		bool IUIElement.Visible
		{
			get { return this.Visible; }
			set { this.Visible=value; }
		}

		bool IUIElement.Enabled
		{
			get { return this.Enabled; }
			set { this.Enabled=value; }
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

			// Content is created only here, after all properties set during initialization are in
			// place.
			Makevisible();
		}
		#endregion
		
		#region IWorkspace Member
		/// <summary>
		/// Activate, Hide and Close act on the first child control whatever smartPart is passed;
		/// Show adds that control.
		/// </summary>
		public void Activate(object smartPart)
		{
			Controls[0].Focus();
		}

		public object ActiveSmartPart
		{
			get { return m_SmartPart; }
		}

		public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo)
		{
			throw new NotImplementedException();
		}

		public void Close(object smartPart)
		{
			Controls[0].Dispose();
		}

		public void Hide(object smartPart)
		{
			Controls[0].Hide();
		}

		public void Show(object smartPart)
		{
			Show(smartPart, null);
		}

		public void Show(object smartPart, ISmartPartInfo smartPartInfo)
		{
			m_SmartPart=smartPart;

			// The smart part's PlatformObject must be a Control for it to be shown.
			Controls.Add(((smartPart as ISmartPart).PlatformObject as Control));
		}

		public event EventHandler<WorkspaceEventArgs>			SmartPartActivated	{ add		{	SmartPartActivate+=value;						}
                                                                                      remove	{	SmartPartActivate-=value;						}
                                                                                    }

		public event EventHandler<WorkspaceEventArgs>			SmartPartClosed		{ add		{	SmartPartClose+=value;							}		
                                                                                      remove	{	SmartPartClose-=value;							}
                                                                                    }

		public event EventHandler<WorkspaceCancelEventArgs>		SmartPartClosing	{ add		{	SmartPartClosin+=value;							}
                                                                                      remove	{	SmartPartClosin-=value;							}
                                                                                    }

		public event EventHandler<WorkspaceEventArgs>			SmartPartDeactivated{ add		{	SmartPartDeactiva+=value;						}
                                                                                      remove	{	SmartPartDeactiva-=value;						}
                                                                                    }

		public System.Collections.ObjectModel.ReadOnlyCollection<object> SmartParts
		{
			// Always holds exactly one entry, which is null before Show.
			get { return new System.Collections.ObjectModel.ReadOnlyCollection<object>(new Object[] {m_SmartPart});	}
		}
		#endregion

		#region IKeyedObject Member
		public string Key
		{
			get { return m_Key; }
		}
		#endregion

	}
}
