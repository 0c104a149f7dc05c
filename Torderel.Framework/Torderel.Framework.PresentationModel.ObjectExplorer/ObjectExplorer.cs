using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinExplorerBar;
using Torderel.Framework.EventModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.PresentationModel.ObjectExplorer
{
    /// <summary>
    /// How an object explorer shows its pages.
    /// </summary>
    public enum ObjectExplorerHostStyle
    {
        /// <summary>A navigation bar: one page open, buttons for the others.</summary>
        Navigation,
    }

    /// <summary>
    /// The size of a page's button.
    /// </summary>
    public enum ObjectExplorerHostPageStyle
    {
        /// <summary>Small.</summary>
        Small,
        /// <summary>Medium.</summary>
        Medium,
        /// <summary>Large.</summary>
        Large,
    }

    /// <summary>
    /// An entry shown in an object explorer.
    /// </summary>
    public interface IObjectExplorerItem
    {
    }

    /// <summary>
    /// A page of an object explorer.
    /// </summary>
    public interface IObjectExplorerHostPage
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets or sets the text of the page's button.</summary>
        string Text { get; set; }

        /// <summary>Gets or sets whether the page is offered.</summary>
        bool Visible { get; set; }

        /// <summary>Gets or sets whether the page is the open one.</summary>
        bool Selected { get; set; }

        /// <summary>Gets or sets the small image.</summary>
        Image SmallImage { get; set; }

        /// <summary>Gets or sets the large image.</summary>
        Image LargeImage { get; set; }

        /// <summary>Gets the page's panel.</summary>
        object PlatformObject { get; }

        /// <summary>Gets the host.</summary>
        IObjectExplorerHost Host { get; }
    }

    /// <summary>
    /// A navigation bar of pages: the selected page fills the bar, the others are buttons below.
    /// </summary>
    public interface IObjectExplorerHost
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets the pages.</summary>
        ReadOnlyCollection<IObjectExplorerHostPage> Pages { get; }

        /// <summary>Gets the bar's control.</summary>
        object PlatformObject { get; }

        /// <summary>Puts the bar into the control.</summary>
        void Attach(object control);

        /// <summary>Adds a page.</summary>
        IObjectExplorerHostPage AddNewPage(string key, string text, ObjectExplorerHostPageStyle style);

        /// <summary>Removes a page.</summary>
        void RemovePage(IObjectExplorerHostPage page);
    }

    /// <summary>
    /// The object explorers by key.
    /// </summary>
    public interface IObjectExplorerManager
    {
        /// <summary>Gets the hosts.</summary>
        ReadOnlyCollection<IObjectExplorerHost> Hosts { get; }

        /// <summary>Adds a host.</summary>
        IObjectExplorerHost AddNewHost(string key, ObjectExplorerHostStyle style, Torderel.Framework.WorkItemModel.WorkItem workItem);

        /// <summary>Gets the host with the key, or null.</summary>
        IObjectExplorerHost GetHost(string key, UIWorkItem workItem);

        /// <summary>Removes a host.</summary>
        void RemoveHost(IObjectExplorerHost host, UIWorkItem workItem);
    }

    /// <summary>
    /// A page: a group of the explorer bar, whose container holds the page's deck workspace (the workspace of the
    /// page's key in the host's work item).
    /// </summary>
    public class ObjectExplorerHostPage : IObjectExplorerHostPage
    {
        private readonly ObjectExplorerHost host;
        private readonly UltraExplorerBarGroup group;
        private readonly DeckWorkspace workspace;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ObjectExplorerHostPage(ObjectExplorerHost host, string key, string text)
        {
            this.host = host;
            this.Key = key;
            this.workspace = new DeckWorkspace { Name = key, Dock = DockStyle.Fill };
            var container = new Panel { Dock = DockStyle.Fill, Visible = false };
            container.Controls.Add(this.workspace);
            this.group = new UltraExplorerBarGroup(key, text) { Container = container };
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public string Text
        {
            get { return this.group.Text; }
            set { this.group.Text = value; }
        }

        /// <inheritdoc />
        public bool Visible
        {
            get { return this.group.Visible; }
            set { this.group.Visible = value; }
        }

        /// <inheritdoc />
        public bool Selected
        {
            get { return this.group.Selected; }
            set { this.host.Select(value ? this : null); }
        }

        /// <inheritdoc />
        public Image SmallImage { get; set; }

        /// <inheritdoc />
        public Image LargeImage { get; set; }

        /// <inheritdoc />
        public object PlatformObject
        {
            get { return this.group; }
        }

        /// <inheritdoc />
        public IObjectExplorerHost Host
        {
            get { return this.host; }
        }

        internal UltraExplorerBarGroup Group
        {
            get { return this.group; }
        }

        internal DeckWorkspace Workspace
        {
            get { return this.workspace; }
        }
    }

    /// <summary>
    /// A navigation bar (an explorer bar): a page is selected by its button, and each selection is published on
    /// "topic://PresentationModel/ObjectExplorer/PageSelected" from the host's work item.
    /// </summary>
    public class ObjectExplorerHost : IObjectExplorerHost, Torderel.Framework.Collections.IKeyedObject
    {
        private const string PageSelectedTopic = "topic://PresentationModel/ObjectExplorer/PageSelected";
        private readonly List<ObjectExplorerHostPage> pages = new List<ObjectExplorerHostPage>();
        private readonly UltraExplorerBar bar = new UltraExplorerBar { Dock = DockStyle.Fill };
        private readonly WorkItem workItem;

        /// <summary>
        /// Initializes a new instance whose pages' workspaces belong to the work item.
        /// </summary>
        public ObjectExplorerHost(string key, WorkItem workItem)
        {
            this.Key = key;
            this.workItem = workItem;
            this.bar.SelectedGroupChanged += (sender, e) => this.OnPageSelected();
        }

        /// <summary>Raised when another page was selected.</summary>
        public event EventHandler SelectedPageChanged;

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public ReadOnlyCollection<IObjectExplorerHostPage> Pages
        {
            get { return this.pages.Cast<IObjectExplorerHostPage>().ToList().AsReadOnly(); }
        }

        /// <inheritdoc />
        public object PlatformObject
        {
            get { return this.bar; }
        }

        /// <inheritdoc />
        public void Attach(object control)
        {
            var target = control as Control;
            if (target != null && this.bar.Parent != target)
            {
                target.Controls.Add(this.bar);
            }
        }

        /// <inheritdoc />
        public IObjectExplorerHostPage AddNewPage(string key, string text, ObjectExplorerHostPageStyle style)
        {
            return this.AddNewPageAfter(key, text, style, null);
        }

        /// <summary>
        /// Adds a page behind the page of <paramref name="predecessorKey"/> (at the end when there is none).
        /// </summary>
        public IObjectExplorerHostPage AddNewPageAfter(string key, string text, ObjectExplorerHostPageStyle style, string predecessorKey)
        {
            var page = new ObjectExplorerHostPage(this, key, text);
            int index = this.pages.FindIndex(p => p.Key == predecessorKey);
            this.pages.Insert(index < 0 ? this.pages.Count : index + 1, page);
            if (this.workItem != null)
            {
                this.workItem.Items.Add(page.Workspace, key);
            }

            this.bar.AddGroup(page.Group, index < 0 ? this.pages.Count - 1 : index + 1);
            return page;
        }

        /// <inheritdoc />
        public void RemovePage(IObjectExplorerHostPage page)
        {
            var own = page as ObjectExplorerHostPage;
            if (own != null && this.pages.Remove(own))
            {
                this.bar.RemoveGroup(own.Group);
            }
        }

        internal void Select(ObjectExplorerHostPage selected)
        {
            this.bar.SelectedGroup = selected == null ? null : selected.Group;
        }

        private void OnPageSelected()
        {
            var handler = this.SelectedPageChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            ObjectExplorerHostPage page = this.pages.FirstOrDefault(p => p.Group == this.bar.SelectedGroup);
            if (page != null && this.workItem != null)
            {
                this.workItem.EventTopics[PageSelectedTopic].Fire(this, new DataEventArgs<IObjectExplorerHostPage>(page), this.workItem, PublicationScope.Global);
            }
        }
    }

    /// <summary>
    /// The object explorers by key.
    /// </summary>
    [Service(typeof(IObjectExplorerManager))]
    public class ObjectExplorerManager : IObjectExplorerManager
    {
        private readonly List<IObjectExplorerHost> hosts = new List<IObjectExplorerHost>();

        /// <inheritdoc />
        public ReadOnlyCollection<IObjectExplorerHost> Hosts
        {
            get { return this.hosts.AsReadOnly(); }
        }

        /// <inheritdoc />
        public IObjectExplorerHost AddNewHost(string key, ObjectExplorerHostStyle style, Torderel.Framework.WorkItemModel.WorkItem workItem)
        {
            var host = new ObjectExplorerHost(key ?? Guid.NewGuid().ToString(), workItem);
            this.hosts.Add(host);
            return host;
        }

        /// <inheritdoc />
        public IObjectExplorerHost GetHost(string key, UIWorkItem workItem)
        {
            return this.hosts.FirstOrDefault(h => h.Key == key);
        }

        /// <inheritdoc />
        public void RemoveHost(IObjectExplorerHost host, UIWorkItem workItem)
        {
            this.hosts.Remove(host);
        }
    }
}
