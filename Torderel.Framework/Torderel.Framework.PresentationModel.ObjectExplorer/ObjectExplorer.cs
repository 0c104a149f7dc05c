using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PlugInModel;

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
    /// A page: a panel and a button of the bar.
    /// </summary>
    public class ObjectExplorerHostPage : IObjectExplorerHostPage
    {
        private readonly ObjectExplorerHost host;
        private readonly Button button = new Button { Dock = DockStyle.Bottom, Height = 28, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Panel panel = new Panel { Dock = DockStyle.Fill, Visible = false };
        private bool visible = true;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ObjectExplorerHostPage(ObjectExplorerHost host, string key, string text)
        {
            this.host = host;
            this.Key = key;
            this.button.Text = text;
            this.button.Click += (sender, e) => this.Selected = true;
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public string Text
        {
            get { return this.button.Text; }
            set { this.button.Text = value; }
        }

        /// <inheritdoc />
        public bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                this.visible = value;
                this.button.Visible = value;
                if (!value && this.Selected)
                {
                    this.panel.Visible = false;
                }
            }
        }

        /// <inheritdoc />
        public bool Selected
        {
            get { return this.panel.Visible; }
            set { this.host.Select(value ? this : null); }
        }

        /// <inheritdoc />
        public Image SmallImage
        {
            get { return this.button.Image; }
            set { this.button.Image = value; }
        }

        /// <inheritdoc />
        public Image LargeImage { get; set; }

        /// <inheritdoc />
        public object PlatformObject
        {
            get { return this.panel; }
        }

        /// <inheritdoc />
        public IObjectExplorerHost Host
        {
            get { return this.host; }
        }

        internal Button Button
        {
            get { return this.button; }
        }

        internal Panel Panel
        {
            get { return this.panel; }
        }
    }

    /// <summary>
    /// A navigation bar on a panel.
    /// </summary>
    public class ObjectExplorerHost : IObjectExplorerHost
    {
        private readonly List<ObjectExplorerHostPage> pages = new List<ObjectExplorerHostPage>();
        private readonly Panel bar = new Panel { Dock = DockStyle.Fill };

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ObjectExplorerHost(string key)
        {
            this.Key = key;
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
            var page = new ObjectExplorerHostPage(this, key, text);
            this.pages.Add(page);
            this.bar.Controls.Add(page.Panel);
            this.bar.Controls.Add(page.Button);
            page.Button.SendToBack();
            if (this.pages.Count == 1)
            {
                page.Selected = true;
            }

            return page;
        }

        /// <inheritdoc />
        public void RemovePage(IObjectExplorerHostPage page)
        {
            var own = page as ObjectExplorerHostPage;
            if (own != null && this.pages.Remove(own))
            {
                this.bar.Controls.Remove(own.Panel);
                this.bar.Controls.Remove(own.Button);
            }
        }

        internal void Select(ObjectExplorerHostPage selected)
        {
            foreach (ObjectExplorerHostPage page in this.pages)
            {
                page.Panel.Visible = page == selected;
            }

            var handler = this.SelectedPageChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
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
            var host = new ObjectExplorerHost(key ?? Guid.NewGuid().ToString());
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
