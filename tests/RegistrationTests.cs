using System;
using System.Reflection;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Registration.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The product registration the info dialog asks (derivats 21 and 30): the plug-in manager finds
    /// the registration plug-in by its name, and its stand-in refuses.
    /// </summary>
    public class RegistrationTests
    {
        private const string RegistrationPlugIn = "Torderel.IrwBasis.Registration.PlugIn";

        [Fact]
        public void InfoDialogsRegistrationProxyLoadsThePlugInAndIsRefusedAsNotRegistered()
        {
            Assembly program = typeof(IRegistrationManager).Assembly;
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            var plugInManager = new PlugInManager(root, program);
            root.Services.Add<IPlugInManager>(plugInManager);
            WorkItem dialogWorkItem = root.WorkItems.AddNew<WorkItem>();

            // Built as CommonInfoDialogWorkItem builds it: Items.AddNew<RegistrationManagerProxy>().
            Type proxyType = program.GetType("Torderel.Irw.SystemComponents.AppFrame.Workflow.RegistrationManagerProxy", true);
            object proxy = dialogWorkItem.Items.AddNew(proxyType);
            Assert.True(plugInManager.IsPlugInLoaded(RegistrationPlugIn));

            // The office version's call: -1 is what the dialog shows as "not registered".
            var access = new object[] { "R0000001", "Rechnungswesen", null, null, 2026u, 0, null };
            Assert.False((bool)proxyType.GetMethod("CheckAccess").Invoke(proxy, access));
            Assert.Equal(-1, (int)access[6]);

            var date = new object[] { "R0000001", (ushort)2026, null };
            Assert.False((bool)proxyType.GetMethod("CallReadFscDateRegKey").Invoke(proxy, date));
            Assert.Equal(string.Empty, date[2]);

            var counter = new object[] { "FKT_R_0008082", "FKT_R_0008082", 2026u, null };
            Assert.False((bool)proxyType.GetMethod("CallGetMdtCounter").Invoke(proxy, counter));
            Assert.Equal(0u, (uint)counter[3]);

            // The dialog's next call adds another proxy: the plug-in is not loaded again, the same service answers.
            object again = dialogWorkItem.Items.AddNew(proxyType);
            PropertyInfo manager = proxyType.GetProperty("RegistrationManager");
            Assert.Same(manager.GetValue(proxy), manager.GetValue(again));
        }
    }
}
