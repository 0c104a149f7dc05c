/*
 * Builds a diagnostic window listing the event topics found under the root of the given work
 * item's tree. On Load and on Refresh the topic dictionary is cleared, refilled by a depth-first
 * walk of child work items, and bound as a table to the top grid. Selecting a topic row rebuilds
 * the publisher and subscriber grids from the topic's non-public lists, read through reflection.
 * Selecting a row in either of those grids shows its live object in the matching property grid.
 * The property grid entered last is remembered, so the View Property button or context menu can
 * open a viewer dialog for its selected item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	/// <summary>
	/// The EventTopicsForm class.
	/// </summary>
	/// <returns>none</returns>
	/// <remarks>none</remarks>
	/// <seealso cref="none"/>
	internal class EventTopicsForm : Form
	{
		/// <summary>
		/// Topics keyed by name. CollectEventTopics fills it, the welcome label and top grid read
		/// it, and the topic selection handler looks rows up in it by their EventTopic text.
		/// </summary>
		private readonly Dictionary<string, EventTopic> eventTopicDictionary = new Dictionary<string, EventTopic>();
		/// <summary>
		/// Its RootWorkItem is where the topic scan starts, its Terminated event closes the form,
		/// and it is handed to the viewer dialogs.
		/// </summary>
		private readonly WorkItem parentWorkItem;
		private IContainer components = null;
		/// <summary>
		/// Null until either property grid receives focus; set by the two Enter handlers and read
		/// by ButtonViewPropertyClick.
		/// </summary>
		private PropertyGrid lastFocusedPropertyGrid = null;
		private SplitContainer splitContainer1;
		private SplitContainer splitContainer2;
		private Button buttonClose;
		private Button buttonRefresh;
		private Label labelWelcome;
		private SplitContainer splitContainer3;
		private ExtendedGrid extendedEventTopics;
		private SplitContainer splitContainer4;
		private SplitContainer splitContainer5;
		private Label labelPublishers;
		private SplitContainer splitContainer6;
		private Label labelSubscribers;
		private SplitContainer splitContainer7;
		private SplitContainer splitContainer8;
		private ExtendedGrid extendedGridPublishers;
		private ExtendedGrid extendedGridSubscribers;
		private PropertyGrid propertyGridPublisher;
		private PropertyGrid propertyGridSubscriber;
		private Button buttonViewProperty;
		private ContextMenuStrip contextMenuStripPropertyGrid;
		private ToolStripMenuItem viewPropertyToolStripMenuItem;
		/// <summary>
		/// Created outside the designer's components container, so Dispose releases it separately.
		/// </summary>
		private ToolTip refreshToolTip = new ToolTip();

		/// <summary>
		/// Initializes a new instance of the EventTopicsForm class.
		/// </summary>
		/// <param name="parentWorkItem">The work item.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		public EventTopicsForm(WorkItem parentWorkItem)
		{
			this.parentWorkItem = parentWorkItem;

			// Must run first, because every control field used below stays null until
			// InitializeComponent creates it.
			InitializeComponent();

			this.refreshToolTip.SetToolTip(this.buttonRefresh, "Refresh");

			// Replaces the designer's default colours for all three grids with the same
			// alternate-row and selection colours.
			this.extendedEventTopics.UseDefaultColors = false;
			this.extendedEventTopics.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
			this.extendedEventTopics.SelectionBackColor = Color.FromArgb(165, 200, 130);
			this.extendedGridPublishers.UseDefaultColors = false;
			this.extendedGridPublishers.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
			this.extendedGridPublishers.SelectionBackColor = Color.FromArgb(165, 200, 130);
			this.extendedGridSubscribers.UseDefaultColors = false;
			this.extendedGridSubscribers.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
			this.extendedGridSubscribers.SelectionBackColor = Color.FromArgb(165, 200, 130);
			// Ties this form's lifetime to the parent work item: when it terminates,
			// OnParentWorkItemTerminated closes the window.
			this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;
		}

		#region Implementation

		/// <summary>
		/// Releases the unmanaged resources used by the System.Windows.Forms.ContainerControl and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		protected override void Dispose(bool disposing)
		{
			// The IsDisposed check keeps the tooltip from being disposed a second time if Dispose
			// runs again.
			if (disposing && !this.IsDisposed)
			{
				this.refreshToolTip.Dispose();
				this.refreshToolTip = null;
			}

			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Called when work item terminates.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void OnParentWorkItemTerminated(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Called when the form will be load.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void EventTopicsFormLoad(object sender, EventArgs e)
		{
			// Clearing first means topics no longer in the tree disappear and the count in the
			// label matches the current scan.
			this.eventTopicDictionary.Clear();

			// The scan starts from the root rather than the parent, so topics from the whole tree
			// are listed. Only work items below the root are read, not the root's own topics.
			this.CollectEventTopics(this.parentWorkItem.RootWorkItem);
			this.InitWelcomeText();
			this.InitExtendedGridEventTopics();
		}

		/// <summary>
		/// Called when the Refresh buttin pressed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void ButtonRefreshClick(object sender, EventArgs e)
		{
			// Repeats the Load sequence in the same order: clear, collect, update the label, then
			// rebind the grid.
			this.eventTopicDictionary.Clear();

			this.CollectEventTopics(this.parentWorkItem.RootWorkItem);
			this.InitWelcomeText();
			this.InitExtendedGridEventTopics();
		}

		/// <summary>
		/// Called when the selection in the extendedEventTopics was changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void ExtendedEventTopicsSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Stays false on every path that cannot resolve a topic, which then clears both detail
			// grids and both property grids.
			var initGrids = false;

			// Only the first selected row counts. A null selection, an empty selection or a
			// non-data row all fall through to the clearing branch.
			if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
			{
				// The bound item is a DataRowView because the grid's source is the DataSet built
				// in InitExtendedGridEventTopics. The "as string" cast turns a DBNull cell into
				// null, which the next check rejects.
				var eventTopicName = ((DataRowView) e.Selection.Rows[0].BindedObject).Row["EventTopic"] as string;
				if (!string.IsNullOrEmpty(eventTopicName))
				{
					// The lookup can fail if the grid still shows a name that a Refresh has since
					// removed from the dictionary.
					if (this.eventTopicDictionary.ContainsKey(eventTopicName))
					{
						// Each Init method handles a zero count itself by unbinding its grid and
						// clearing its property grid.
						this.InitExtendedGridPublishers(this.eventTopicDictionary[eventTopicName]);
						this.InitExtendedGridSubscribers(this.eventTopicDictionary[eventTopicName]);

						initGrids = true;
					}
				}
			}

			if (!initGrids)
			{
				this.extendedGridPublishers.DataSource = null;
				this.extendedGridSubscribers.DataSource = null;

				this.propertyGridPublisher.SelectedObject = null;
				this.propertyGridSubscriber.SelectedObject = null;
			}
		}

		/// <summary>
		/// Called when the selection in the extendedGridPublishers was changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void ExtendedGridPublishersSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var showObject = false;

			if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
			{
				// The hidden Object column holds the live publisher instance, so the property grid
				// can show it directly.
				var publisherObject = ((DataRowView) e.Selection.Rows[0].BindedObject).Row["Object"];
				if (publisherObject != null)
				{
					this.propertyGridPublisher.SelectedObject = publisherObject;
					showObject = true;
				}
			}

			if (!showObject)
			{
				this.propertyGridPublisher.SelectedObject = null;
			}
		}

		/// <summary>
		/// Called when the selection in the extendedGridSubscribers was changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void ExtendedGridSubscribersSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var showObject = false;

			// Mirrors the publisher handler. An empty or unresolved selection clears the
			// subscriber property grid.
			if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
			{
				var subscriberObject = ((DataRowView) e.Selection.Rows[0].BindedObject).Row["Object"];
				if (subscriberObject != null)
				{
					this.propertyGridSubscriber.SelectedObject = subscriberObject;
					showObject = true;
				}
			}

			if (!showObject)
			{
				this.propertyGridSubscriber.SelectedObject = null;
			}
		}

		/// <summary>
		/// Called when the Close button is pressed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void ButtonCloseClick(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Initialize the welcome text in the form.
		/// </summary>
		/// <returns>void</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void InitWelcomeText()
		{
			// Invariant culture keeps the number format fixed; with 3 topics the label reads "3
			// event topics found.".
			this.labelWelcome.Text = string.Format(CultureInfo.InvariantCulture, "{0} event topics found.", this.eventTopicDictionary.Count);
		}

		/// <summary>
		/// Initialize the ExtendedGridEventTopics with a Data Table.
		/// </summary>
		/// <returns>void</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void InitExtendedGridEventTopics()
		{

			// An empty dictionary unbinds the grid instead of binding a table with no rows.
			if (this.eventTopicDictionary.Count > 0)
			{
				DataSet data = new DataSet();

				DataTable dt = new DataTable();

				dt.Columns.Add("EventTopic");
				// The counts are typed int and Enabled bool, so they are stored as numbers and
				// booleans. The untyped EventTopic column defaults to string.
				dt.Columns.Add("Publishers", typeof(int));
				dt.Columns.Add("Subscribers", typeof(int));
				dt.Columns.Add("Enabled", typeof(bool));

				foreach (var eventTopic in this.eventTopicDictionary.Values)
				{
					// One row per dictionary entry. The selection handler later reads the first
					// column back to find the topic.
					dt.Rows.Add(eventTopic.Name, eventTopic.PublicationCount, eventTopic.SubscriptionCount, eventTopic.Enabled);
				}

				data.Tables.Add(dt);

				this.extendedEventTopics.DataSource = data;
				// The leading 0 is the same index passed to GetColumn below; rows are sorted on
				// the EventTopic column.
				this.extendedEventTopics.AddSortedColumns(0, new[]
				{
					"EventTopic"
				});

				this.extendedEventTopics.GetColumn(0, "EventTopic").Width = 550;

				this.extendedEventTopics.GetColumn(0, "Publishers").Width = 40;
				this.extendedEventTopics.GetColumn(0, "Subscribers").Width = 40;
				this.extendedEventTopics.GetColumn(0, "Enabled").Width = 20;

				// Puts the first row into the selection, so a topic is selected as soon as the
				// grid is filled.
				GridHelpers.SelectFirstGridRow(this.extendedEventTopics);
			}
			else
			{
				this.extendedEventTopics.DataSource = null;
			}
		}

		/// <summary>
		/// Initialize the extendedGridPublishers with a specific Data Table.
		/// </summary>
		/// <param name="eventTopic">The EventTopic.</param>
		/// <returns>void</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void InitExtendedGridPublishers(EventTopic eventTopic)
		{
			// A topic with no publications clears the publisher property grid and unbinds the
			// grid.
			if (eventTopic.PublicationCount > 0)
			{
				DataSet data = new DataSet();

				DataTable dt = new DataTable();

				dt.Columns.Add("Publisher");
				dt.Columns.Add("OwnerWorkItem");
				dt.Columns.Add("EventName");
				dt.Columns.Add("Scope");
				// Typed object so the cell keeps the publisher instance itself. It is hidden
				// further down and read back by ExtendedGridPublishersSelectionChanged.
				dt.Columns.Add("Object", typeof(object));

				// A copy of the topic's private publications list, one entry per publication
				// object.
				var publicationList = GetPublisherList(eventTopic);
				foreach (var publication in publicationList)
				{
					// Properties are looked up by name on each publication's runtime type, public
					// or not. The type must expose Publisher, WorkItem, EventName and Scope for
					// these reads to succeed.
					PropertyInfo pi = publication.GetType().GetProperty("Publisher", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					var publisherObject = pi.GetValue(publication, null);

					pi = publication.GetType().GetProperty("WorkItem", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					var ownerWorkItem = pi.GetValue(publication, null);

					var ownerWorkItemName = string.Empty;
					// The owner name is the RegistrationKey from a WorkItemAttribute on the work
					// item's type. If there is no attribute or the key is empty, the full type
					// name is used instead.
					var workItemAttribute = Attribute.GetCustomAttribute(ownerWorkItem.GetType(), typeof(WorkItemAttribute)) as WorkItemAttribute;
					if (workItemAttribute != null)
					{
						ownerWorkItemName = workItemAttribute.RegistrationKey;
					}

					if (string.IsNullOrEmpty(ownerWorkItemName))
					{
						ownerWorkItemName = ownerWorkItem.GetType().ToString();
					}

					pi = publication.GetType().GetProperty("EventName", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					var eventName = pi.GetValue(publication, null);

					pi = publication.GetType().GetProperty("Scope", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					var eventScope = pi.GetValue(publication, null);

					// The values follow the column order. Publisher shows the publisher's type
					// name, while Object keeps the instance.
					dt.Rows.Add(publisherObject.GetType().ToString(), ownerWorkItemName, eventName, eventScope, publisherObject);
				}

				data.Tables.Add(dt);

				this.extendedGridPublishers.DataSource = data;
				this.extendedGridPublishers.AddSortedColumns(0, new[]
				{
					"Publisher"
				});

				this.extendedGridPublishers.GetColumn(0, "Publisher").Width = 200;
				this.extendedGridPublishers.GetColumn(0, "Object").Visible = false;

				GridHelpers.SelectFirstGridRow(this.extendedGridPublishers);
			}
			else
			{
				this.propertyGridPublisher.SelectedObject = null;
				this.extendedGridPublishers.DataSource = null;
			}
		}

		/// <summary>
		/// Initialize the extendedGridSubscribers with a specific Data Table.
		/// </summary>
		/// <param name="eventTopic">The EventTopic.</param>
		/// <returns>void</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void InitExtendedGridSubscribers(EventTopic eventTopic)
		{
			// A topic with no subscriptions clears the subscriber property grid and unbinds the
			// grid.
			if (eventTopic.SubscriptionCount > 0)
			{
				DataSet data = new DataSet();

				DataTable dt = new DataTable();

				dt.Columns.Add("Subscriber");
				dt.Columns.Add("EventDelegate");
				dt.Columns.Add("HandlerMethodName");
				dt.Columns.Add("Object", typeof(object));

				// A flattened list of every subscription under the topic's work item
				// subscriptions.
				var subscriptionList = GetSubscriberList(eventTopic);
				foreach (var subscription in subscriptionList)
				{
					PropertyInfo pi = subscription.GetType().GetProperty("Subscriber", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					var subscriberObject = pi.GetValue(subscription, null);

					// The delegate is read from a field named eventDelegate, not a property. Its
					// Method.ToString() gives the handler's signature text for the EventDelegate
					// column.
					FieldInfo fi = subscription.GetType().GetField("eventDelegate", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					var eventDelegate = (Delegate) fi.GetValue(subscription);

					pi = subscription.GetType().GetProperty("HandlerMethodName", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					var handlerMethodName = pi.GetValue(subscription, null);

					// The values follow the column order, with the live subscriber instance placed
					// in the hidden Object column.
					dt.Rows.Add(subscriberObject.GetType().ToString(), eventDelegate.Method.ToString(), handlerMethodName, subscriberObject);
				}

				data.Tables.Add(dt);

				this.extendedGridSubscribers.DataSource = data;

				this.extendedGridSubscribers.AddSortedColumns(0, new[]
				{
					"Subscriber"
				});

				this.extendedGridSubscribers.GetColumn(0, "Subscriber").Width = 200;
				this.extendedGridSubscribers.GetColumn(0, "Object").Visible = false;

				GridHelpers.SelectFirstGridRow(this.extendedGridSubscribers);
			}
			else
			{
				this.propertyGridSubscriber.SelectedObject = null;
				this.extendedGridSubscribers.DataSource = null;
			}
		}

		/// <summary>
		/// Scans all work items computed by walking down the tree from the startWorkItem.
		/// </summary>
		/// <param name="startWorkItem">The start workitem.</param>
		/// <returns>void</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void CollectEventTopics(WorkItem startWorkItem)
		{
			// Add all event topics in child work items to the dictionary
			foreach (var pair in startWorkItem.WorkItems)
			{
				// Each child's topics are added before the method recurses into that child, so the
				// walk is depth-first. When names repeat, the topic met first in that order is the
				// one kept.
				foreach (var eventPair in pair.Value.EventTopics)
				{
					// Topics are keyed only by name, so two topic objects with the same name show
					// up as one row.
					if (!this.eventTopicDictionary.ContainsKey(eventPair.Value.Name))
					{
						this.eventTopicDictionary.Add(eventPair.Value.Name, eventPair.Value);
					}
				}

				this.CollectEventTopics(pair.Value);
			}
		}

		/// <summary>
		/// Called when the View Property button is pressed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void ButtonViewPropertyClick(object sender, EventArgs e)
		{
			// If a grid was entered but shows no object, nothing happens and no message appears.
			if (this.lastFocusedPropertyGrid != null)
			{
				if (this.lastFocusedPropertyGrid.SelectedObject != null)
				{
					if (this.lastFocusedPropertyGrid.SelectedGridItem != null)
					{
						// This flag picks the viewer. Both viewers receive the selected item's
						// Value, with its Label as the object name.
						if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
						{
							// Shown modally with this form as owner; the using block disposes the
							// dialog once ShowDialog returns.
							using (var propertyGridWindow = new PropertyGridForm(this.parentWorkItem, this.lastFocusedPropertyGrid.SelectedGridItem.Value))
							{
								propertyGridWindow.ObjectName = this.lastFocusedPropertyGrid.SelectedGridItem.Label;
								propertyGridWindow.ShowDialog(this);
							}
						}
						else
						{
							using (var runtimeObjectExplorerWindow = new RuntimeObjectExplorerForm(this.parentWorkItem, this.lastFocusedPropertyGrid.SelectedGridItem.Value))
							{
								runtimeObjectExplorerWindow.ObjectName = this.lastFocusedPropertyGrid.SelectedGridItem.Label;
								runtimeObjectExplorerWindow.ShowDialog(this);
							}
						}
					}
					else
					{
						// Reached when the focused property grid has an object but no row is
						// selected.
						MessageBox.Show(this, "No property grid item is selected!", "View property grid item", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			else
			{
				// Reached when neither property grid has received focus since the form opened.
				MessageBox.Show(this, "No property grid item is selected. Please select a property grid item.", "View property grid item", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Called then the publisher property grid was entered.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void PropertyGridPublisherEnter(object sender, EventArgs e)
		{
			// Both property grids share one context menu whose item calls ButtonViewPropertyClick,
			// so that handler acts on whichever grid was entered last.
			this.lastFocusedPropertyGrid = this.propertyGridPublisher;
		}

		/// <summary>
		/// Called then the subscriber property grid was entered.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The Event args.</param>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void PropertyGridSubscriberEnter(object sender, EventArgs e)
		{
			this.lastFocusedPropertyGrid = this.propertyGridSubscriber;
		}

		/// <summary>
		/// Gets all publisher objects list from a specific event topic (EventTopic).
		/// </summary>
		/// <param name="eventTopic">The EventTopic.</param>
		/// <returns>The list of publishers.</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private static List<object> GetPublisherList(EventTopic eventTopic)
		{
			// With NonPublic and Instance flags, GetField finds fields declared on the runtime
			// type itself, but not private fields declared on its base types.
			FieldInfo fi = eventTopic.GetType().GetField("publications", BindingFlags.NonPublic | BindingFlags.Instance);

			if (fi != null)
			{
				// The "as" cast yields null for anything that is not an IList. The items are
				// copied so the caller works on its own list.
				var publicationList = fi.GetValue(eventTopic) as IList;
				if (publicationList != null)
				{
					var newPublisherList = new List<object>();

					foreach (var item in publicationList)
					{
						newPublisherList.Add(item);
					}

					return newPublisherList;
				}
			}

			// Null only when the field is missing or not a list; an empty publications list
			// returns an empty list.
			return null;
		}

		/// <summary>
		/// Gets all subscriber objects list from a specific event topic (EventTopic).
		/// </summary>
		/// <param name="eventTopic">The EventTopic.</param>
		/// <returns>The list of subscribers.</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private static List<object> GetSubscriberList(EventTopic eventTopic)
		{
			var newSubscriberList = new List<object>();

			// Two levels are read: each entry in workItemSubscriptions carries its own
			// subscriptions list, and these are flattened. Entries holding 1 and 3 subscriptions
			// give 4 items.
			FieldInfo fi = eventTopic.GetType().GetField("workItemSubscriptions", BindingFlags.NonPublic | BindingFlags.Instance);

			if (fi != null)
			{
				var subscriptionList = fi.GetValue(eventTopic) as IList;
				if (subscriptionList != null)
				{
					foreach (var item in subscriptionList)
					{
						FieldInfo fiSubscription = item.GetType().GetField("subscriptions", BindingFlags.NonPublic | BindingFlags.Instance);
						if (fiSubscription != null)
						{
							var workItemSubscriptionList = fiSubscription.GetValue(item) as IList;
							if (workItemSubscriptionList != null)
							{
								foreach (var workItemSubscription in workItemSubscriptionList)
								{
									newSubscriberList.Add(workItemSubscription);
								}
							}
						}
					}
				}
			}

			// Unlike GetPublisherList, an empty result is returned as null, including when the
			// fields are present but hold no subscriptions.
			if (newSubscriberList.Count == 0)
			{
				return null;
			}

			return newSubscriberList;
		}

		/// <summary>
		/// Initializes the components.
		/// </summary>
		/// <returns>none</returns>
		/// <remarks>none</remarks>
		/// <seealso cref="none"/>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventTopicsForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.extendedEventTopics = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.labelPublishers = new System.Windows.Forms.Label();
            this.splitContainer7 = new System.Windows.Forms.SplitContainer();
            this.extendedGridPublishers = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.propertyGridPublisher = new System.Windows.Forms.PropertyGrid();
            this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.labelSubscribers = new System.Windows.Forms.Label();
            this.splitContainer8 = new System.Windows.Forms.SplitContainer();
            this.extendedGridSubscribers = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.propertyGridSubscriber = new System.Windows.Forms.PropertyGrid();
            this.buttonViewProperty = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.splitContainer7.Panel1.SuspendLayout();
            this.splitContainer7.Panel2.SuspendLayout();
            this.splitContainer7.SuspendLayout();
            this.contextMenuStripPropertyGrid.SuspendLayout();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.Panel2.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            this.splitContainer8.Panel1.SuspendLayout();
            this.splitContainer8.Panel2.SuspendLayout();
            this.splitContainer8.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.labelWelcome);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(792, 573);
            this.splitContainer1.SplitterDistance = 35;
            this.splitContainer1.TabIndex = 0;
            // 
            // labelWelcome
            // 
            this.labelWelcome.AutoSize = true;
            this.labelWelcome.Location = new System.Drawing.Point(12, 12);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new System.Drawing.Size(74, 13);
            this.labelWelcome.TabIndex = 0;
            this.labelWelcome.Text = "labelWelcome";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.buttonViewProperty);
            this.splitContainer2.Panel2.Controls.Add(this.buttonRefresh);
            this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer2.Size = new System.Drawing.Size(792, 534);
            this.splitContainer2.SplitterDistance = 489;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.extendedEventTopics);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer3.Size = new System.Drawing.Size(792, 489);
            this.splitContainer3.SplitterDistance = 147;
            this.splitContainer3.TabIndex = 0;
            // 
            // extendedEventTopics
            // 
            this.extendedEventTopics.BodyContextMenuKey = null;
            this.extendedEventTopics.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.extendedEventTopics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedEventTopics.FilterVisible = true;
            this.extendedEventTopics.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.Rebind;
            this.extendedEventTopics.GridLinesColor = System.Drawing.SystemColors.ControlLight;
            this.extendedEventTopics.GroupByRowContextMenuKey = null;
            this.extendedEventTopics.HeaderContextMenuKey = null;
            this.extendedEventTopics.HeadersBackColor = System.Drawing.SystemColors.Window;
            this.extendedEventTopics.HeadersForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedEventTopics.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Strip;
            this.extendedEventTopics.Key = null;
            this.extendedEventTopics.Location = new System.Drawing.Point(0, 0);
            this.extendedEventTopics.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Menu;
            this.extendedEventTopics.MouseHoverEffectRows = true;
            this.extendedEventTopics.Name = "extendedEventTopics";
            this.extendedEventTopics.NoDataPrompt = "null";
            this.extendedEventTopics.OwnerWorkItem = null;
            this.extendedEventTopics.PrintTorderelIcon = false;
            this.extendedEventTopics.PrintFooter = false;
            this.extendedEventTopics.PrintHeader = false;
            this.extendedEventTopics.PrintOrientationLandscape = false;
            this.extendedEventTopics.RowAlternateBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.extendedEventTopics.RowBackColor = System.Drawing.SystemColors.Window;
            this.extendedEventTopics.SelectedValue = null;
            this.extendedEventTopics.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(236)))), ((int)(((byte)(188)))));
            this.extendedEventTopics.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedEventTopics.SingleBand = true;
            this.extendedEventTopics.Size = new System.Drawing.Size(792, 147);
            this.extendedEventTopics.TabIndex = 3;
            this.extendedEventTopics.UseDefaultColors = true;
            this.extendedEventTopics.ValueMember = null;
            this.extendedEventTopics.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedEventTopicsSelectionChanged);
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.splitContainer5);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.splitContainer6);
            this.splitContainer4.Size = new System.Drawing.Size(792, 338);
            this.splitContainer4.SplitterDistance = 388;
            this.splitContainer4.TabIndex = 0;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer5.IsSplitterFixed = true;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.splitContainer5.Panel1.Controls.Add(this.labelPublishers);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.splitContainer7);
            this.splitContainer5.Size = new System.Drawing.Size(388, 338);
            this.splitContainer5.SplitterDistance = 25;
            this.splitContainer5.TabIndex = 0;
            // 
            // labelPublishers
            // 
            this.labelPublishers.AutoSize = true;
            this.labelPublishers.Location = new System.Drawing.Point(9, 5);
            this.labelPublishers.Name = "labelPublishers";
            this.labelPublishers.Size = new System.Drawing.Size(55, 13);
            this.labelPublishers.TabIndex = 0;
            this.labelPublishers.Text = "Publishers";
            // 
            // splitContainer7
            // 
            this.splitContainer7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer7.Location = new System.Drawing.Point(0, 0);
            this.splitContainer7.Name = "splitContainer7";
            this.splitContainer7.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer7.Panel1
            // 
            this.splitContainer7.Panel1.Controls.Add(this.extendedGridPublishers);
            // 
            // splitContainer7.Panel2
            // 
            this.splitContainer7.Panel2.Controls.Add(this.propertyGridPublisher);
            this.splitContainer7.Size = new System.Drawing.Size(388, 309);
            this.splitContainer7.SplitterDistance = 147;
            this.splitContainer7.TabIndex = 0;
            // 
            // extendedGridPublishers
            // 
            this.extendedGridPublishers.BodyContextMenuKey = null;
            this.extendedGridPublishers.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.extendedGridPublishers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridPublishers.FilterVisible = true;
            this.extendedGridPublishers.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.Rebind;
            this.extendedGridPublishers.GridLinesColor = System.Drawing.SystemColors.ControlLight;
            this.extendedGridPublishers.GroupByRowContextMenuKey = null;
            this.extendedGridPublishers.HeaderContextMenuKey = null;
            this.extendedGridPublishers.HeadersBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridPublishers.HeadersForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridPublishers.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Strip;
            this.extendedGridPublishers.Key = null;
            this.extendedGridPublishers.Location = new System.Drawing.Point(0, 0);
            this.extendedGridPublishers.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Menu;
            this.extendedGridPublishers.MouseHoverEffectRows = true;
            this.extendedGridPublishers.Name = "extendedGridPublishers";
            this.extendedGridPublishers.NoDataPrompt = "null";
            this.extendedGridPublishers.OwnerWorkItem = null;
            this.extendedGridPublishers.PrintTorderelIcon = false;
            this.extendedGridPublishers.PrintFooter = false;
            this.extendedGridPublishers.PrintHeader = false;
            this.extendedGridPublishers.PrintOrientationLandscape = false;
            this.extendedGridPublishers.RowAlternateBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.extendedGridPublishers.RowBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridPublishers.SelectedValue = null;
            this.extendedGridPublishers.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(236)))), ((int)(((byte)(188)))));
            this.extendedGridPublishers.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridPublishers.SingleBand = true;
            this.extendedGridPublishers.Size = new System.Drawing.Size(388, 147);
            this.extendedGridPublishers.TabIndex = 4;
            this.extendedGridPublishers.UseDefaultColors = true;
            this.extendedGridPublishers.ValueMember = null;
            this.extendedGridPublishers.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridPublishersSelectionChanged);
            // 
            // propertyGridPublisher
            // 
            this.propertyGridPublisher.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGridPublisher.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridPublisher.HelpVisible = false;
            this.propertyGridPublisher.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))), ((int)(((byte)(130)))));
            this.propertyGridPublisher.Location = new System.Drawing.Point(0, 0);
            this.propertyGridPublisher.Name = "propertyGridPublisher";
            this.propertyGridPublisher.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridPublisher.Size = new System.Drawing.Size(388, 158);
            this.propertyGridPublisher.TabIndex = 4;
            this.propertyGridPublisher.ToolbarVisible = false;
            this.propertyGridPublisher.Enter += new System.EventHandler(this.PropertyGridPublisherEnter);
            // 
            // contextMenuStripPropertyGrid
            // 
            this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem});
            this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
            this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(143, 26);
            // 
            // viewPropertyToolStripMenuItem
            // 
            this.viewPropertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
            this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
            this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.viewPropertyToolStripMenuItem.Text = "View Property";
            this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ButtonViewPropertyClick);
            // 
            // splitContainer6
            // 
            this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer6.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer6.IsSplitterFixed = true;
            this.splitContainer6.Location = new System.Drawing.Point(0, 0);
            this.splitContainer6.Name = "splitContainer6";
            this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer6.Panel1
            // 
            this.splitContainer6.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.splitContainer6.Panel1.Controls.Add(this.labelSubscribers);
            // 
            // splitContainer6.Panel2
            // 
            this.splitContainer6.Panel2.Controls.Add(this.splitContainer8);
            this.splitContainer6.Size = new System.Drawing.Size(400, 338);
            this.splitContainer6.SplitterDistance = 25;
            this.splitContainer6.TabIndex = 0;
            // 
            // labelSubscribers
            // 
            this.labelSubscribers.AutoSize = true;
            this.labelSubscribers.Location = new System.Drawing.Point(7, 6);
            this.labelSubscribers.Name = "labelSubscribers";
            this.labelSubscribers.Size = new System.Drawing.Size(62, 13);
            this.labelSubscribers.TabIndex = 1;
            this.labelSubscribers.Text = "Subscribers";
            // 
            // splitContainer8
            // 
            this.splitContainer8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer8.Location = new System.Drawing.Point(0, 0);
            this.splitContainer8.Name = "splitContainer8";
            this.splitContainer8.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer8.Panel1
            // 
            this.splitContainer8.Panel1.Controls.Add(this.extendedGridSubscribers);
            // 
            // splitContainer8.Panel2
            // 
            this.splitContainer8.Panel2.Controls.Add(this.propertyGridSubscriber);
            this.splitContainer8.Size = new System.Drawing.Size(400, 309);
            this.splitContainer8.SplitterDistance = 147;
            this.splitContainer8.TabIndex = 0;
            // 
            // extendedGridSubscribers
            // 
            this.extendedGridSubscribers.BodyContextMenuKey = null;
            this.extendedGridSubscribers.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.extendedGridSubscribers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridSubscribers.FilterVisible = true;
            this.extendedGridSubscribers.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.Rebind;
            this.extendedGridSubscribers.GridLinesColor = System.Drawing.SystemColors.ControlLight;
            this.extendedGridSubscribers.GroupByRowContextMenuKey = null;
            this.extendedGridSubscribers.HeaderContextMenuKey = null;
            this.extendedGridSubscribers.HeadersBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridSubscribers.HeadersForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridSubscribers.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Strip;
            this.extendedGridSubscribers.Key = null;
            this.extendedGridSubscribers.Location = new System.Drawing.Point(0, 0);
            this.extendedGridSubscribers.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Menu;
            this.extendedGridSubscribers.MouseHoverEffectRows = true;
            this.extendedGridSubscribers.Name = "extendedGridSubscribers";
            this.extendedGridSubscribers.NoDataPrompt = "null";
            this.extendedGridSubscribers.OwnerWorkItem = null;
            this.extendedGridSubscribers.PrintTorderelIcon = false;
            this.extendedGridSubscribers.PrintFooter = false;
            this.extendedGridSubscribers.PrintHeader = false;
            this.extendedGridSubscribers.PrintOrientationLandscape = false;
            this.extendedGridSubscribers.RowAlternateBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.extendedGridSubscribers.RowBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridSubscribers.SelectedValue = null;
            this.extendedGridSubscribers.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(236)))), ((int)(((byte)(188)))));
            this.extendedGridSubscribers.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridSubscribers.SingleBand = true;
            this.extendedGridSubscribers.Size = new System.Drawing.Size(400, 147);
            this.extendedGridSubscribers.TabIndex = 4;
            this.extendedGridSubscribers.UseDefaultColors = true;
            this.extendedGridSubscribers.ValueMember = null;
            this.extendedGridSubscribers.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridSubscribersSelectionChanged);
            // 
            // propertyGridSubscriber
            // 
            this.propertyGridSubscriber.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGridSubscriber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridSubscriber.HelpVisible = false;
            this.propertyGridSubscriber.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))), ((int)(((byte)(130)))));
            this.propertyGridSubscriber.Location = new System.Drawing.Point(0, 0);
            this.propertyGridSubscriber.Name = "propertyGridSubscriber";
            this.propertyGridSubscriber.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridSubscriber.Size = new System.Drawing.Size(400, 158);
            this.propertyGridSubscriber.TabIndex = 4;
            this.propertyGridSubscriber.ToolbarVisible = false;
            this.propertyGridSubscriber.Enter += new System.EventHandler(this.PropertyGridSubscriberEnter);
            // 
            // buttonViewProperty
            // 
            this.buttonViewProperty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonViewProperty.BackColor = System.Drawing.SystemColors.Control;
            this.buttonViewProperty.Location = new System.Drawing.Point(689, 8);
            this.buttonViewProperty.Name = "buttonViewProperty";
            this.buttonViewProperty.Size = new System.Drawing.Size(91, 23);
            this.buttonViewProperty.TabIndex = 10;
            this.buttonViewProperty.Text = "View Property";
            this.buttonViewProperty.UseVisualStyleBackColor = false;
            this.buttonViewProperty.Click += new System.EventHandler(this.ButtonViewPropertyClick);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
            this.buttonRefresh.Location = new System.Drawing.Point(108, 8);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(80, 23);
            this.buttonRefresh.TabIndex = 3;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefreshClick);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.Location = new System.Drawing.Point(12, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
            // 
            // EventTopicsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EventTopicsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnostics - EventTopics";
            this.Load += new System.EventHandler(this.EventTopicsFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            this.splitContainer5.ResumeLayout(false);
            this.splitContainer7.Panel1.ResumeLayout(false);
            this.splitContainer7.Panel2.ResumeLayout(false);
            this.splitContainer7.ResumeLayout(false);
            this.contextMenuStripPropertyGrid.ResumeLayout(false);
            this.splitContainer6.Panel1.ResumeLayout(false);
            this.splitContainer6.Panel1.PerformLayout();
            this.splitContainer6.Panel2.ResumeLayout(false);
            this.splitContainer6.ResumeLayout(false);
            this.splitContainer8.Panel1.ResumeLayout(false);
            this.splitContainer8.Panel2.ResumeLayout(false);
            this.splitContainer8.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
