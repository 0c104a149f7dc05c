using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;

namespace Torderel.Framework.PresentationModel.Workspaces
{
    /// <summary>
    /// A workspace that is a window of its own: the smart parts fill its client area one at a time (the active
    /// one in front), its command bars are docked at the top. Showing the first smart part opens the window, as
    /// its <see cref="Windows.Forms.WindowSmartPartInfo"/> says (by default as a modal dialog, so
    /// <see cref="Show(object)"/> returns when the user closed it).
    /// </summary>
    public class SdiWorkspace : IShellWorkspace, IKeyedObject
    {
        /// <summary>The start of the topics the window events are published under.</summary>
        public const string TopicPrefix = "topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/";

        private readonly WorkspaceComposer composer;
        private readonly Form form;
        private readonly Panel content;
        private IActionSourceHost actionSourceHost;
        private ICommandBarHost commandBarHost;
        private ICommandBarManager commandBarManager;
        private bool closing;
        private bool activated;

        /// <summary>
        /// Initializes a new instance with a new window.
        /// </summary>
        public SdiWorkspace()
            : this(new Form { StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false })
        {
        }

        /// <summary>
        /// Initializes a new instance on the given window.
        /// </summary>
        public SdiWorkspace(Form form)
        {
            this.Modal = true;
            this.Key = Guid.NewGuid().ToString();
            this.form = form;
            this.content = new Panel { Dock = DockStyle.Fill };
            this.form.FormClosing += this.OnFormClosing;
            this.form.FormClosed += this.OnFormClosed;
            this.form.Activated += (sender, e) => this.OnWindowActivated();
            this.form.Deactivate += (sender, e) => this.Raise(this.ShellWorkspaceDeactivated);
            this.form.Shown += this.OnWindowShown;
            this.form.EnabledChanged += this.OnWindowEnabledChanged;
            this.form.HandleCreated += (sender, e) => this.Raise(this.ShellWorkspaceCreated);

            this.composer = new WorkspaceComposer(this)
            {
                OnShow = this.OnShowSmartPart,
                OnActivate = this.OnActivateSmartPart,
                OnHide = this.OnHideSmartPart,
                OnClose = this.OnCloseSmartPart,
                OnApplySmartPartInfo = this.ApplyInfo,
            };
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated
        {
            add { this.composer.SmartPartActivated += value; }
            remove { this.composer.SmartPartActivated -= value; }
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartClosed
        {
            add { this.composer.SmartPartClosed += value; }
            remove { this.composer.SmartPartClosed -= value; }
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing
        {
            add { this.composer.SmartPartClosing += value; }
            remove { this.composer.SmartPartClosing -= value; }
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartDeactivated
        {
            add { this.composer.SmartPartDeactivated += value; }
            remove { this.composer.SmartPartDeactivated -= value; }
        }

        /// <inheritdoc />
        [EventPublication(TopicPrefix + "Activated")]
        public event EventHandler<WorkspaceEventArgs> ShellWorkspaceActivated;

        /// <inheritdoc />
        [EventPublication(TopicPrefix + "Deativated")]
        public event EventHandler<WorkspaceEventArgs> ShellWorkspaceDeactivated;

        /// <inheritdoc />
        [EventPublication(TopicPrefix + "Closing")]
        public event EventHandler<WorkspaceCancelEventArgs> ShellWorkspaceClosing;

        /// <inheritdoc />
        [EventPublication(TopicPrefix + "Closed")]
        public event EventHandler<WorkspaceEventArgs> ShellWorkspaceClosed;

        /// <summary>Raised when the window was shown the first time.</summary>
        [EventPublication(TopicPrefix + "Shown")]
        public event EventHandler<WorkspaceEventArgs> ShellWorkspaceShown;

        /// <summary>Raised when the window's handle was created.</summary>
        [EventPublication(TopicPrefix + "Created")]
        public event EventHandler<WorkspaceEventArgs> ShellWorkspaceCreated;

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets whether the window opens as a modal dialog.</summary>
        public bool Modal { get; set; }

        /// <summary>Gets or sets the action manager (for the action source host of the command bars).</summary>
        [ServiceDependency(Required = false)]
        public IActionManager ActionManager { get; set; }

        /// <summary>Gets or sets the command bar manager; the window's command bar host is registered with it.</summary>
        [ServiceDependency(Required = false)]
        public ICommandBarManager CommandBarManager
        {
            get
            {
                return this.commandBarManager;
            }

            set
            {
                this.commandBarManager = value;
                var manager = value as CommandBars.CommandBarManager;
                if (manager != null)
                {
                    manager.Register(this.CommandbarHost);
                }
            }
        }

        /// <inheritdoc />
        public IWindow MainWindow
        {
            get { return new SmartPartAdapter(this.Key, this.form); }
        }

        /// <inheritdoc />
        public IActionSourceHost ActionSourceHost
        {
            get
            {
                if (this.actionSourceHost == null && this.ActionManager != null)
                {
                    this.actionSourceHost = this.ActionManager.GetActionSourceHost(this.ActionSourceHostKey ?? this.Key, this);
                }

                return this.actionSourceHost;
            }
        }

        /// <inheritdoc />
        public ICommandBarHost CommandbarHost
        {
            get
            {
                if (this.commandBarHost == null)
                {
                    this.commandBarHost = new CommandBarHost(this.CommandBarHostKey ?? this.Key);
                }

                return this.commandBarHost;
            }
        }

        /// <summary>Gets or sets the key of the action source host (the workspace's key when null).</summary>
        public string ActionSourceHostKey { get; set; }

        /// <summary>Gets or sets the key of the command bar host (the workspace's key when null).</summary>
        public string CommandBarHostKey { get; set; }

        /// <inheritdoc />
        public string Title
        {
            get { return this.form.Text; }
            set { this.form.Text = value; }
        }

        /// <inheritdoc />
        public object ActiveSmartPart
        {
            get { return this.composer.ActiveSmartPart; }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> SmartParts
        {
            get { return this.composer.SmartParts; }
        }

        /// <inheritdoc />
        public void Activate(object smartPart)
        {
            this.composer.Activate(smartPart);
        }

        /// <inheritdoc />
        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo)
        {
            if (smartPart == null)
            {
                this.ApplyInfo(null, smartPartInfo);
            }
            else
            {
                this.composer.ApplySmartPartInfo(smartPart, smartPartInfo);
            }
        }

        /// <summary>Closes a smart part; the window closes with its last smart part, unless it is a main window of sheets.</summary>
        public void Close(object smartPart)
        {
            if (this.composer.Close(smartPart) && this.composer.SmartParts.Count == 0 && !this.closing && this.form.Visible && !(this is IMdiWorkspace))
            {
                this.form.Close();
            }
        }

        /// <inheritdoc />
        public void Hide(object smartPart)
        {
            this.composer.Hide(smartPart);
        }

        /// <inheritdoc />
        public void Show(object smartPart)
        {
            this.Show(smartPart, null);
        }

        /// <inheritdoc />
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            this.composer.Show(smartPart, smartPartInfo ?? WorkspaceComposer.GetSmartPartInfo(WorkspaceComposer.Unwrap(smartPart), typeof(Windows.Forms.WindowSmartPartInfo)));
            if (!this.form.Visible)
            {
                this.OpenWindow();
            }
        }

        /// <inheritdoc />
        public void CloseShell()
        {
            this.form.Close();
        }

        /// <summary>
        /// Opens the window: modal (returns when it closed) or not.
        /// </summary>
        protected virtual void OpenWindow()
        {
            if (this.Modal)
            {
                this.form.ShowDialog(Form.ActiveForm);
                this.RemoveClosedSmartParts();
            }
            else
            {
                this.form.Show();
            }
        }

        /// <summary>Gets the window.</summary>
        protected Form Window
        {
            get { return this.form; }
        }

        /// <summary>Brings a smart part to the front.</summary>
        protected virtual void OnActivateSmartPart(Control control)
        {
            control.Visible = true;
            control.BringToFront();
        }

        /// <summary>Hides a smart part.</summary>
        protected virtual void OnHideSmartPart(Control control)
        {
            control.Visible = false;
        }

        /// <summary>
        /// Takes a smart part out of the window. A modal window that closes keeps it until its dialog has ended
        /// (<see cref="OpenWindow"/>): Mono closes a modal window as soon as a button sets its dialog result (the
        /// window's CancelButton), before the button's Click handlers run, and these still find the window as their
        /// ParentForm, as where the window closes after the click.
        /// </summary>
        protected virtual void OnCloseSmartPart(Control control)
        {
            if (!this.closing || !this.form.Modal)
            {
                this.content.Controls.Remove(control);
            }
        }

        /// <summary>Takes the smart parts out of the window that were closed while it closed.</summary>
        private void RemoveClosedSmartParts()
        {
            foreach (Control control in this.content.Controls.Cast<Control>().Where(c => !this.composer.SmartParts.Contains(c)).ToList())
            {
                this.content.Controls.Remove(control);
            }
        }

        /// <summary>Puts a smart part into the window.</summary>
        protected virtual void OnShowSmartPart(Control control, ISmartPartInfo info)
        {
            if (this.content.Parent == null)
            {
                this.form.Controls.Add(this.content);
                this.content.BringToFront();
            }

            // The window takes the size the smart part had before it fills the window, or the larger size its info gives.
            Size size = control.Size;
            control.Dock = DockStyle.Fill;
            control.Visible = true;
            this.content.Controls.Add(control);
            this.ApplyInfo(control, info);
            if (this.content.Controls.Count == 1 && size.Width > 0 && size.Height > 0)
            {
                this.form.ClientSize = new Size(Math.Max(size.Width, this.form.ClientSize.Width), Math.Max(size.Height + this.content.Top, this.form.ClientSize.Height));
            }
        }

        private void ApplyInfo(Control control, ISmartPartInfo info)
        {
            var windowInfo = info as Windows.Forms.WindowSmartPartInfo;
            if (windowInfo != null)
            {
                windowInfo.ApplyTo(this.form);
                this.Modal = windowInfo.Modal;
            }
            else if (info != null && !string.IsNullOrEmpty(info.Title))
            {
                this.form.Text = info.Title;
            }
        }

        /// <summary>
        /// A modal window disables the others while it is open; where the window system activates no window when
        /// it closes, the window enabled again publishes its activation.
        /// </summary>
        private void OnWindowEnabledChanged(object sender, EventArgs e)
        {
            this.activated = this.activated && this.form.Enabled;
            if (this.form.Enabled && this.form.Visible)
            {
                this.form.BeginInvoke(new Action(() =>
                {
                    if (!this.activated && this.form.Enabled)
                    {
                        this.OnWindowActivated();
                    }
                }));
            }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            var args = new WorkspaceCancelEventArgs(this);
            var handler = this.ShellWorkspaceClosing;
            if (handler != null)
            {
                handler(this, args);
            }

            if (args.Cancel)
            {
                e.Cancel = true;
                return;
            }

            this.closing = true;
            foreach (object part in this.composer.SmartParts)
            {
                if (!this.composer.Close(part))
                {
                    e.Cancel = true;
                }
            }

            this.closing = false;
            if (e.Cancel)
            {
                this.RemoveClosedSmartParts();
            }
        }

        private void OnWindowActivated()
        {
            this.activated = true;
            this.Raise(this.ShellWorkspaceActivated);
        }

        /// <summary>
        /// A window that was shown is the active one: where the window system activates no window (an X server
        /// without a window manager), its first showing publishes the activation, before Shown, and once more when
        /// the start (the shell's work items) has run and the program is idle, as the window is activated again
        /// when the start's wait window closes.
        /// </summary>
        private void OnWindowShown(object sender, EventArgs e)
        {
            bool unactivated = !this.activated;
            if (unactivated)
            {
                this.OnWindowActivated();
            }

            this.Raise(this.ShellWorkspaceShown);
            if (unactivated)
            {
                Application.Idle += this.OnFirstIdle;
            }
        }

        private void OnFirstIdle(object sender, EventArgs e)
        {
            Application.Idle -= this.OnFirstIdle;
            if (!this.form.IsDisposed && this.form.IsHandleCreated)
            {
                // After the other handlers of this idle time (the status updates of the commands); a dialog closed
                // before the idle time has no window left to take the call.
                this.form.BeginInvoke(new Action(this.OnWindowActivated));
            }
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            this.Raise(this.ShellWorkspaceClosed);
        }

        private void Raise(EventHandler<WorkspaceEventArgs> handler)
        {
            if (handler != null)
            {
                handler(this, new WorkspaceEventArgs(this));
            }
        }
    }

    /// <summary>
    /// The main window of the program: an <see cref="SdiWorkspace"/> that is not modal, with the standard
    /// command bar host.
    /// </summary>
    public class ShellWorkspace : SdiWorkspace, ISdiWorkspace
    {
        /// <summary>The key of the shell workspace.</summary>
        public const string ShellWorkspaceKey = "Torderel.Irw.ShellWorkspace";

        /// <summary>The key of the shell's command bar host.</summary>
        public const string StandardCommandBarHostKey = "Torderel.Irw.StandardCommandBarHost";

        /// <summary>The key of the action source host that the standard menus and toolbars bind to (the configuration manager's).</summary>
        public const string DefaultActionSourceHostKey = "defaultActionSourceHostKey";

        /// <summary>
        /// Initializes a new instance with a new main window.
        /// </summary>
        public ShellWorkspace()
            : this(new MainForm { StartPosition = FormStartPosition.WindowsDefaultLocation })
        {
        }

        /// <summary>
        /// Initializes a new instance on the main window.
        /// </summary>
        public ShellWorkspace(Form mainWindow)
            : base(mainWindow)
        {
            this.Modal = false;
            this.Key = ShellWorkspaceKey;
            this.CommandBarHostKey = StandardCommandBarHostKey;
            this.ActionSourceHostKey = DefaultActionSourceHostKey;
        }

        /// <summary>
        /// The launcher runs the main window, so showing a smart part only puts it into the window.
        /// </summary>
        protected override void OpenWindow()
        {
        }

        /// <summary>
        /// The main window raises Shown from the message loop, as WinForms does on Windows (Mono raises it
        /// while the window becomes visible): an error in a Shown handler, such as a start-up action of the
        /// profile, then reaches the thread-exception handler instead of ending the message loop.
        /// </summary>
        private sealed class MainForm : Form
        {
            protected override void OnShown(EventArgs e)
            {
                this.BeginInvoke(new Action(() => base.OnShown(e)));
            }
        }
    }
}

namespace Torderel.Framework.PresentationModel.Workspaces
{
    /// <summary>
    /// A shell window that shows one smart part at a time.
    /// </summary>
    public interface ISdiWorkspace : IShellWorkspace
    {
    }

    /// <summary>
    /// A shell window that shows each smart part in a child window of its own.
    /// </summary>
    public interface IMdiWorkspace : IShellWorkspace
    {
    }

    /// <summary>
    /// The main window as an MDI container: each smart part gets a maximized child window titled by its info,
    /// shown as a tab of the tabbed MDI manager; the active child is the active smart part, closing a child
    /// closes its smart part. The first smart part sizes the window, as in an <see cref="SdiWorkspace"/>.
    /// </summary>
    public class MdiWorkspace : ShellWorkspace, IMdiWorkspace
    {
        /// <summary>
        /// The tabs of the child windows; the shell manager reads this field to follow the tab changes.
        /// </summary>
        private readonly Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager ultraTabbedMdiManager = new Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager();

        /// <summary>
        /// Initializes a new instance with a new main window.
        /// </summary>
        public MdiWorkspace()
        {
            this.Window.IsMdiContainer = true;
            this.ultraTabbedMdiManager.MdiParent = this.Window;
            this.Window.MdiChildActivate += (sender, e) =>
            {
                Form child = this.Window.ActiveMdiChild;
                if (child != null && child.Controls.Count > 0)
                {
                    this.Activate(child.Controls[0]);
                }
            };
        }

        /// <inheritdoc />
        protected override void OnShowSmartPart(Control control, ISmartPartInfo info)
        {
            if (this.Window.MdiChildren.Length == 0 && control.Width > 0 && control.Height > 0)
            {
                MdiClient client = this.Window.Controls.OfType<MdiClient>().FirstOrDefault();
                Size frame = client == null ? Size.Empty : this.Window.ClientSize - client.ClientSize;
                this.Window.ClientSize = new Size(
                    Math.Max(this.Window.ClientSize.Width, control.Width + frame.Width),
                    Math.Max(this.Window.ClientSize.Height, control.Height + frame.Height));
            }

            var child = new Form { MdiParent = this.Window, Text = info == null ? control.Text : info.Title, ShowIcon = false };
            control.Dock = DockStyle.Fill;
            child.Controls.Add(control);
            child.FormClosing += (sender, e) =>
            {
                if (control.Parent == child && this.SmartParts.Contains(control))
                {
                    this.Close(control);
                    e.Cancel = this.SmartParts.Contains(control);
                }
            };
            child.WindowState = FormWindowState.Maximized;
            child.Show();
        }

        /// <inheritdoc />
        protected override void OnActivateSmartPart(Control control)
        {
            var child = control.Parent as Form;
            if (child != null && this.Window.ActiveMdiChild != child)
            {
                child.Activate();
            }
        }

        /// <inheritdoc />
        protected override void OnHideSmartPart(Control control)
        {
            var child = control.Parent as Form;
            if (child != null)
            {
                child.Hide();
            }
        }

        /// <inheritdoc />
        protected override void OnCloseSmartPart(Control control)
        {
            var child = control.Parent as Form;
            if (child != null)
            {
                child.Controls.Remove(control);
                child.Close();
                child.Dispose();
            }
        }
    }
}
