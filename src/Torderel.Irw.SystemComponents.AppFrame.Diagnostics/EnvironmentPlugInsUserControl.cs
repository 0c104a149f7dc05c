using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.RemoteServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// The plug-ins tab of the environment window: every assembly of the process, and whether the plug-in
    /// manager has loaded and activated it as a plug-in.
    /// </summary>
    public class EnvironmentPlugInsUserControl : UserControl
    {
        private readonly ListView listViewPlugIns = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, Name = "listViewPlugIns" };

        /// <summary>
        /// Fills the list from the plug-in manager of <paramref name="parentWorkItem"/>.
        /// </summary>
        public EnvironmentPlugInsUserControl(WorkItem parentWorkItem)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            this.listViewPlugIns.Columns.Add("Plug in", 320);
            this.listViewPlugIns.Columns.Add("Loaded", 70);
            this.listViewPlugIns.Columns.Add("Active", 70);
            this.listViewPlugIns.Columns.Add("Version", 110);
            this.listViewPlugIns.Columns.Add("Location", 400);
            this.Controls.Add(this.listViewPlugIns);

            var plugInManager = parentWorkItem.Services.Get<IPlugInManager>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).OrderBy(a => a.GetName().Name))
            {
                string name = assembly.GetName().Name;
                bool loaded = plugInManager != null && plugInManager.IsPlugInLoaded(name);
                bool active = plugInManager != null && plugInManager.IsPlugInActive(name);
                this.listViewPlugIns.Items.Add(new ListViewItem(new[]
                {
                    name, loaded.ToString(), active.ToString(), Convert.ToString(assembly.GetName().Version), assembly.Location
                }));
            }
        }
    }

    /// <summary>
    /// The servers tab of the environment window: the remote services the loaded assemblies offer, each with
    /// the configuration it is reached under.
    /// </summary>
    public class EnvironmentServersUserControl : UserControl
    {
        private readonly ListView listViewServers = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, Name = "listViewServers" };

        /// <summary>
        /// Fills the list from the [RemoteService] classes of the loaded assemblies.
        /// </summary>
        public EnvironmentServersUserControl(WorkItem parentWorkItem)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            this.listViewServers.Columns.Add("Service", 320);
            this.listViewServers.Columns.Add("Configuration", 160);
            this.listViewServers.Columns.Add("Implementation", 400);
            this.Controls.Add(this.listViewServers);

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }

                foreach (Type type in types)
                {
                    foreach (RemoteServiceAttribute attribute in type.GetCustomAttributes(typeof(RemoteServiceAttribute), false))
                    {
                        this.listViewServers.Items.Add(new ListViewItem(new[]
                        {
                            attribute.ServiceType.FullName, attribute.ConfigurationName, type.FullName
                        }));
                    }
                }
            }
        }
    }
}
