using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;

namespace Torderel.Framework.PresentationModel.Workspaces
{
    /// <summary>
    /// Creates workspaces by type name through the work item (so their dependencies are injected) and keeps them
    /// in <see cref="UIWorkItem.Workspaces"/>. The program's main window ("Torderel.Irw.ShellWorkspace") is
    /// handed to the <see cref="IShellWorkItem"/> service, when there is one, to run in.
    /// </summary>
    [Service(typeof(IWorkspaceManager))]
    public class WorkspaceManager : IWorkspaceManager
    {
        private readonly List<IWorkspace> workspaces = new List<IWorkspace>();

        /// <inheritdoc />
        public ReadOnlyCollection<IWorkspace> Workspaces
        {
            get { return this.workspaces.AsReadOnly(); }
        }

        /// <inheritdoc />
        public IWorkspace AddNewWorkspace(string key, string workspaceTypeName, UIWorkItem workItem)
        {
            Type type = Type.GetType(workspaceTypeName) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(workspaceTypeName, false)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                throw new ArgumentException("No workspace type " + workspaceTypeName, "workspaceTypeName");
            }

            return this.AddNewWorkspace(key, type, workItem);
        }

        /// <inheritdoc />
        public IWorkspace AddNewWorkspace(string key, Type workspaceType, UIWorkItem workItem)
        {
            Type type = workspaceType == typeof(ISdiWorkspace) ? typeof(ShellWorkspace)
                : workspaceType == typeof(IMdiWorkspace) ? typeof(MdiWorkspace) : workspaceType;
            if (type == null || type.IsAbstract || !typeof(IWorkspace).IsAssignableFrom(type))
            {
                throw new ArgumentException("No workspace type " + workspaceType, "workspaceType");
            }

            var workspace = (IWorkspace)workItem.Items.AddNew(type, key);
            var keyed = workspace as SdiWorkspace;
            if (keyed != null)
            {
                keyed.Key = key;
            }

            workItem.Workspaces.Add(workspace, key);
            this.workspaces.Add(workspace);

            // The action sources of the views in a window belong to that window: the work item that
            // creates a shell workspace (and its child work items) are served the window's host.
            var shellWorkspace = workspace as IShellWorkspace;
            if (shellWorkspace != null && shellWorkspace.ActionSourceHost != null && !workItem.Services.ContainsLocal(typeof(IActionSourceHost)))
            {
                workItem.Services.Add<IActionSourceHost>(shellWorkspace.ActionSourceHost);
            }

            // The main window of the program is run by the shell work item service, which builds
            // its title, command bars and the start of the profile's work items.
            var shell = workspace as ShellWorkspace;
            if (shell != null && shell.Key == ShellWorkspace.ShellWorkspaceKey)
            {
                IShellWorkItem shellWorkItem = workItem.Services.Get<IShellWorkItem>();
                if (shellWorkItem != null)
                {
                    shellWorkItem.Run(shell);
                }
            }

            return workspace;
        }

        /// <inheritdoc />
        public IWorkspace GetWorkspace(string key, UIWorkItem workItem)
        {
            return workItem.Workspaces.Get(key);
        }

        /// <inheritdoc />
        public void RemoveWorkspace(IWorkspace workspace, UIWorkItem workItem)
        {
            if (workspace == null)
            {
                return;
            }

            workItem.Workspaces.Remove(workspace);
            workItem.Items.Remove(workspace);
            this.workspaces.Remove(workspace);
        }

        /// <inheritdoc />
        public void RemoveWorkspace(string key, UIWorkItem workItem)
        {
            for (var holder = workItem; holder != null; holder = holder.Parent as UIWorkItem)
            {
                if (holder.Workspaces.Contains(key))
                {
                    this.RemoveWorkspace(holder.Workspaces.Get(key), holder);
                    return;
                }
            }
        }
    }
}
