using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.PresentationModel
{
    /// <summary>
    /// A work item with a user interface: it holds smart parts and workspaces.
    /// </summary>
    public class UIWorkItem : WorkItem
    {
        private readonly ReaderWriterLockSlim presentationLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private readonly List<IShellWorkspace> watchedShells = new List<IShellWorkspace>();
        private IShellWorkspace parentShellWorkspace;
        private bool terminateOnNextShellActivate;
        private System.Windows.Forms.Cursor cursorBeforeWait;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public UIWorkItem()
        {
            this.SmartParts = new SmartPartCollection();
            this.Workspaces = new KeyedItemCollection<IWorkspace>(() => this.Parent is UIWorkItem ? ((UIWorkItem)this.Parent).Workspaces : null);
            this.SmartParts.Added += this.OnSmartPartAdded;
        }

        /// <summary>Gets the smart parts (the controls) of the work item by key.</summary>
        public SmartPartCollection SmartParts { get; private set; }

        /// <summary>Gets the workspaces of the work item by key; a key not found here is looked up in the parent work items.</summary>
        public KeyedItemCollection<IWorkspace> Workspaces { get; private set; }

        /// <summary>
        /// Gets or sets the shell workspace (window) the work item belongs to, e.g. the owner of its
        /// dialogs and messages; when none was set, the one of the parent work item.
        /// </summary>
        public IShellWorkspace ParentShellWorkspace
        {
            get
            {
                if (this.parentShellWorkspace != null)
                {
                    return this.parentShellWorkspace;
                }
                UIWorkItem parent = this.Parent as UIWorkItem;
                return parent == null ? null : parent.ParentShellWorkspace;
            }
            set
            {
                this.parentShellWorkspace = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the work item terminates when a shell workspace (its parent shell
        /// workspace, or else any shell workspace of the workspace manager) is activated next.
        /// </summary>
        public bool TerminateOnNextShellActivate
        {
            get
            {
                return this.terminateOnNextShellActivate;
            }
            set
            {
                this.DetachShellActivate();
                this.terminateOnNextShellActivate = value;
                if (!value)
                {
                    return;
                }
                IShellWorkspace parent = this.ParentShellWorkspace;
                if (parent != null)
                {
                    this.watchedShells.Add(parent);
                }
                else
                {
                    IWorkspaceManager manager = this.Services.Get<IWorkspaceManager>();
                    if (manager != null)
                    {
                        this.watchedShells.AddRange(manager.Workspaces.OfType<IShellWorkspace>());
                    }
                }
                foreach (IShellWorkspace shell in this.watchedShells)
                {
                    shell.ShellWorkspaceActivated += this.OnShellActivatedTerminate;
                }
            }
        }

        /// <summary>Gets the smart part manager of the services.</summary>
        public ISmartPartManager SmartPartManager
        {
            get { return this.Services.Get<ISmartPartManager>(); }
        }

        /// <summary>Gets the workspace manager of the services.</summary>
        public IWorkspaceManager WorkspaceManager
        {
            get { return this.Services.Get<IWorkspaceManager>(); }
        }

        /// <summary>
        /// Creates a window workspace (<see cref="SdiWorkspace"/>) in this work item under a new key.
        /// </summary>
        public IShellWorkspace CreateSdiWorkspace()
        {
            return this.CreateSdiWorkspace(Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Creates a window workspace (<see cref="SdiWorkspace"/>) in this work item under the key.
        /// </summary>
        public IShellWorkspace CreateSdiWorkspace(string key)
        {
            return (IShellWorkspace)this.WorkspaceManager.AddNewWorkspace(key, typeof(SdiWorkspace).FullName, this);
        }

        /// <summary>
        /// Shows the wait cursor and remembers the cursor shown before, which
        /// <see cref="ResetWaitCursor"/> brings back.
        /// </summary>
        protected void OnShowWaitCursor()
        {
            if (this.cursorBeforeWait == null)
            {
                this.cursorBeforeWait = System.Windows.Forms.Cursor.Current ?? System.Windows.Forms.Cursors.Default;
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Brings back the cursor shown before <see cref="OnShowWaitCursor"/>.
        /// </summary>
        protected void ResetWaitCursor()
        {
            System.Windows.Forms.Cursor.Current = this.cursorBeforeWait ?? System.Windows.Forms.Cursors.Default;
            this.cursorBeforeWait = null;
        }

        private void OnShellActivatedTerminate(object sender, WorkspaceEventArgs e)
        {
            this.DetachShellActivate();
            if (this.terminateOnNextShellActivate && this.Status != WorkItemStatus.Terminating && this.Status != WorkItemStatus.Terminated)
            {
                this.terminateOnNextShellActivate = false;
                this.Terminate();
            }
        }

        private void DetachShellActivate()
        {
            foreach (IShellWorkspace shell in this.watchedShells)
            {
                shell.ShellWorkspaceActivated -= this.OnShellActivatedTerminate;
            }
            this.watchedShells.Clear();
        }

        /// <summary>
        /// A smart part that gets the focus activates its work item.
        /// </summary>
        private void OnSmartPartAdded(object sender, EventModel.DataEventArgs<ISmartPart> e)
        {
            var control = WorkspaceComposer.Unwrap(e.Data) as System.Windows.Forms.Control;
            if (control != null)
            {
                control.Enter += (s, args) =>
                {
                    if (this.Status != WorkItemStatus.Terminating && this.Status != WorkItemStatus.Terminated)
                    {
                        this.Activate();
                    }
                };
            }
        }

        /// <summary>
        /// Gets the lock that guards the presentation of the work item.
        /// </summary>
        public ReaderWriterLockSlim GetPresentationLock()
        {
            return this.presentationLock;
        }
    }
}
