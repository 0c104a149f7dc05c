using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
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
        private readonly WorkspaceComposer composer;
        private readonly Form form;
        private readonly Panel content;
        private IActionSourceHost actionSourceHost;
        private ICommandBarHost commandBarHost;
        private bool closing;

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
            this.form.Controls.Add(this.content);
            this.form.FormClosing += this.OnFormClosing;
            this.form.FormClosed += this.OnFormClosed;
            this.form.Activated += (sender, e) => this.Raise(this.ShellWorkspaceActivated);
            this.form.Deactivate += (sender, e) => this.Raise(this.ShellWorkspaceDeactivated);

            this.composer = new WorkspaceComposer(this)
            {
                OnShow = this.ShowControl,
                OnActivate = control => control.BringToFront(),
                OnHide = control => control.Visible = false,
                OnClose = control => this.content.Controls.Remove(control),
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
        public event EventHandler<WorkspaceEventArgs> ShellWorkspaceActivated;

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> ShellWorkspaceDeactivated;

        /// <inheritdoc />
        public event EventHandler<WorkspaceCancelEventArgs> ShellWorkspaceClosing;

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> ShellWorkspaceClosed;

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets whether the window opens as a modal dialog.</summary>
        public bool Modal { get; set; }

        /// <summary>Gets or sets the action manager (for the action source host of the command bars).</summary>
        [ServiceDependency(Required = false)]
        public IActionManager ActionManager { get; set; }

        /// <summary>Gets or sets the command bar manager the command bar host is registered with.</summary>
        [ServiceDependency(Required = false)]
        public ICommandBarManager CommandBarManager { get; set; }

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
                    this.actionSourceHost = this.ActionManager.AddNewActionSourceHost(this.Key, this);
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
                    var manager = this.CommandBarManager as CommandBars.CommandBarManager;
                    if (manager != null)
                    {
                        manager.Register(this.commandBarHost);
                    }
                }

                return this.commandBarHost;
            }
        }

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

        /// <summary>Closes a smart part; the window closes with its last smart part.</summary>
        public void Close(object smartPart)
        {
            if (this.composer.Close(smartPart) && this.composer.SmartParts.Count == 0 && !this.closing && this.form.Visible)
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
            }
            else
            {
                this.form.Show();
            }
        }

        private void ShowControl(Control control, ISmartPartInfo info)
        {
            control.Dock = DockStyle.Fill;
            control.Visible = true;
            this.content.Controls.Add(control);
            if (this.content.Controls.Count == 1 && control.Width > 0 && control.Height > 0)
            {
                this.form.ClientSize = new Size(control.Width, control.Height + this.content.Top);
            }

            this.ApplyInfo(control, info);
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
    public class ShellWorkspace : SdiWorkspace
    {
        /// <summary>The key of the shell workspace.</summary>
        public const string ShellWorkspaceKey = "Torderel.Irw.ShellWorkspace";

        /// <summary>The key of the shell's command bar host.</summary>
        public const string StandardCommandBarHostKey = "Torderel.Irw.StandardCommandBarHost";

        /// <summary>
        /// Initializes a new instance on the main window.
        /// </summary>
        public ShellWorkspace(Form mainWindow)
            : base(mainWindow)
        {
            this.Modal = false;
            this.Key = ShellWorkspaceKey;
            this.CommandBarHostKey = StandardCommandBarHostKey;
        }

        /// <summary>
        /// The launcher runs the main window, so showing a smart part only puts it into the window.
        /// </summary>
        protected override void OpenWindow()
        {
        }
    }
}
