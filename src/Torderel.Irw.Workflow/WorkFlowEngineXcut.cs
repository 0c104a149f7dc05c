/*
 * Shows a tray icon with a single context menu item and forwards every crosscut operation to the
 * injected LocalCrosscut service. Clicking the item hides the icon, sends a ShutdownOperation
 * through LocalCrosscut, and detaches its own handler. Dispose releases the menu item, the menu
 * and the icon, setting each to null so that a second call does nothing.
 */
namespace Torderel.Irw.Workflow
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Torderel.Framework.RemoteServiceModel;
    using Torderel.Framework.ServiceBus.Crosscut;
    using Torderel.Framework.ServiceModel;

    [RemoteService(typeof(ICrosscutService), "WorkflowLocal")]
    public class WorkFlowEngineXcut : ICrosscutService, IDisposable
    {
        private ContextMenu contextMenu;
        private MenuItem menuItem;
        private NotifyIcon notifyIcon;

        public WorkFlowEngineXcut()
        {
            // Must run before the NotifyIcon is built, because the icon's ContextMenu is taken
            // from this.contextMenu.
            InitializeContextMenu();

            this.notifyIcon = new NotifyIcon
                {
                    ContextMenu = this.contextMenu,
                    Icon = new Icon(typeof(WorkFlowEngineXcut), "Icon.ico"),
                    Text = "Torderel Periodenabschluss",
                    Visible = true
                };
        }

        [ServiceDependency]
        public ICrosscutService LocalCrosscut { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The menu and icon are released only on the disposing path.
            if (!disposing)
            {
                return;
            }
            if (this.menuItem != null)
            {
                this.menuItem.Dispose();
                this.menuItem = null;
            }
            if (this.contextMenu != null)
            {
                this.contextMenu.Dispose();
                this.contextMenu = null;
            }
            if (this.notifyIcon != null)
            {
                this.notifyIcon.Dispose();
                this.notifyIcon = null;
            }
        }

        public OperationResult Execute(Operation toBeExecuted)
        {
            return LocalCrosscut.Execute(toBeExecuted);
        }

        public void ExecuteAsync(Operation toBeExecuted)
        {
            this.LocalCrosscut.ExecuteAsync(toBeExecuted);
        }

        public OperationResult RequestAsyncResult(Operation formerlyExecuted)
        {
            return this.LocalCrosscut.RequestAsyncResult(formerlyExecuted);
        }

        private void InitializeContextMenu()
        {
            this.menuItem = new MenuItem();
            this.contextMenu = new ContextMenu();
            this.menuItem.Index = 0;
            this.menuItem.Text = "Beenden";
            this.contextMenu.MenuItems.Add(this.menuItem);

            // The handler is declared as null first so the lambda can refer to itself when it
            // unsubscribes.
            EventHandler menuItemOnClick = null;
            menuItemOnClick =
                (sender, args) =>
                    {
                        this.notifyIcon.Visible = false;

                        LocalCrosscut.Execute(
                            new ShutdownOperation());
                        // The handler detaches only after Execute returns, so later clicks do
                        // nothing. If Execute throws, the handler stays attached.
                        menuItem.Click -= menuItemOnClick;
                    };
            this.menuItem.Click += menuItemOnClick;
        }
    }
}
