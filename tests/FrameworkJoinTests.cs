using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.AppFrame.Workflow;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The framework's and kernel's joins to the program's callers: what a caller adds and
    /// removes through a collection made from a work item's items, and a work item ended by its smart part.
    /// </summary>
    public class FrameworkJoinTests
    {
        /// <summary>
        /// The AppFrame's type catalog service injects through a collection made from the work item's items and then
        /// empties it: only the injected object leaves, the work item's other objects stay (the print of a list
        /// tore down the program's root objects).
        /// </summary>
        [Fact]
        public void InjectingThroughTheTypeCatalogServiceLeavesTheWorkItemsOtherObjects()
        {
            WorkItem root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            root.Services.AddNew<TypeCatalog, ITypeCatalog>();
            WorkItem main = root.WorkItems.AddNew<WorkItem>("main");
            IExtendedTypeCatalogService service = root.Services.AddNew<ExtendedTypeCatalogService, IExtendedTypeCatalogService>();
            var consumer = new Consumer();

            service.InjectDependencies(consumer);

            Assert.Same(service, consumer.TypeCatalog);
            Assert.False(root.Items.ContainsObject(consumer));
            Assert.Same(main, root.WorkItems.Get("main"));
            Assert.NotEqual(WorkItemStatus.Terminated, main.Status);
        }

        /// <summary>
        /// A work item registered as responsible for a smart part (as the Telemodul's case list registers its view, an
        /// adapter of the control) ends when the workspace closes that smart part.
        /// </summary>
        [Fact]
        public void AWorkItemEndsWhenTheWorkspaceClosesItsResponsibleSmartPart()
        {
            WorkItem root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            root.Services.AddNew<ActionManager, IActionManager>();
            WorkItemBase selection = root.WorkItems.AddNew<WorkItemBase>("selection");
            using (var deck = new DeckWorkspace())
            using (var view = new UserControl())
            {
                var smartPart = new SmartPartAdapter("TmSelectionSmartPart", view);
                deck.Show(smartPart);
                selection.RegisterTerminatingResponsibleItems(deck, smartPart);

                deck.Close(smartPart);

                Assert.Equal(WorkItemStatus.Terminated, selection.Status);
            }
        }

        /// <summary>
        /// A work item under a work item of the application frame (the start page under its configuration work
        /// item, a customer list under the entry point) is a use case of its own: going from the start page to the
        /// list and back deactivates the one left and activates the start page's use case again (its refresh).
        /// </summary>
        [Fact]
        public void UseCasesUnderTheApplicationFrameTakeTurnsBeingActive()
        {
            WorkItem root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            root.Services.AddNew<ActionManager, IActionManager>();
            WorkItemBase startPage = root.WorkItems.AddNew<ApplicationWorkItemBase>("startPageConfig").WorkItems.AddNew<WorkItemBase>("startPage");
            WorkItemBase list = root.WorkItems.AddNew<EntryPoint>("entryPoint").WorkItems.AddNew<WorkItemBase>("list");
            WorkItemBase edit = list.WorkItems.AddNew<WorkItemBase>("edit");
            int startPageActivations = 0;
            startPage.UseCaseActivated += (sender, e) => startPageActivations++;

            startPage.Activate();
            edit.Activate();
            startPage.Activate();

            Assert.Equal(2, startPageActivations);
            Assert.Same(startPage, startPage.TopLevelWorkItem);
            Assert.Same(list, edit.TopLevelWorkItem);
            Assert.False(list.IsUseCaseActive);
            Assert.Same(startPage, WorkItemBase.ActiveTopLevelWorkItem);
        }

        /// <summary>
        /// The grid of a template dialog (RdlFileView): its handler of BeforeExitEditMode ends the editing itself
        /// (StopEditMode) and makes the grid read-only again; ending the rename raises the handler once (it raised
        /// itself endlessly, a stack overflow).
        /// </summary>
        [Fact]
        public void AHandlerEndingTheEditingItselfIsRaisedOnce()
        {
            using (var form = new Form())
            {
                ExtendedGrid grid = ShownGrid(form);
                int raised = 0;
                grid.BeforeExitEditMode += (sender, e) =>
                {
                    if (++raised == 1)
                    {
                        grid.StopEditMode();
                        grid.ReadOnly = true;
                    }
                };
                grid.ReadOnly = false;
                grid.StartEditMode(grid.GetRows()[0].GridCells[1]);

                grid.StopEditMode();

                Assert.Equal(1, raised);
                Assert.False(((DataGridView)grid.PlatformObject).IsCurrentCellInEditMode);
            }
        }

        /// <summary>
        /// The list browser's search hides the current row too (the row at the currency manager's position), and a
        /// list browser is read-only unless its caller allows editing: its cells do not start editing.
        /// </summary>
        [Fact]
        public void TheSearchHidesTheCurrentRowAndTheListIsReadOnly()
        {
            using (var form = new Form())
            {
                ExtendedGrid grid = ShownGrid(form);
                var platform = (DataGridView)grid.PlatformObject;
                platform.CurrentCell = platform.Rows[0].Cells[1];

                grid.SimpleSearch("See", null);

                Assert.Equal(new[] { "Seebad Ahlbeck" }, grid.GetVisibleRows(0).Select(r => r.GridCells[1].Text).ToArray());
                platform.CurrentCell = platform.Rows[1].Cells[1];
                Assert.False(platform.BeginEdit(false));
            }
        }

        /// <summary>
        /// The help designer's Speichern (HelpDataIssues calls the data handler's SaveConfiguration) keeps the
        /// help data in the file of the storage provider HelpManagerStorageProvider; the help manager of the next
        /// start reads them: the control's help info with its link, and the view's adapter by the view's name.
        /// </summary>
        [Fact]
        public void SavedHelpDataAreThereAfterARestart()
        {
            string directory = Path.Combine(Path.GetTempPath(), "FrameworkJoinTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            string config = Path.Combine(directory, "Program.exe.config");
            File.WriteAllText(config, "<configuration><torderel.configuration><storageProvider key=\"HelpManagerStorageProvider\">"
                + "<param name=\"FileName\" value=\"" + Path.Combine(directory, "Help.config") + "\" /></storageProvider></torderel.configuration></configuration>");
            try
            {
                IHelpDataHandler handler = StartedHelpManager(config).GetHelpDataHandler();
                IHelpLink link = handler.AddNewHelpLink("Kunden.Name_1", typeof(HelpLinkUrl), string.Empty, new Dictionary<string, object> { { "url", "http://hilfe.example/kunden" } });
                handler.AddNewHelpInfo("KundenView.Kunden.Name").AppendNewHelpLinkRef(link, string.Empty, false, true);
                handler.AddNewHelpObjectAdapter("Kunden", null, new UserControl { Name = "Kunden" }, new Dictionary<string, object> { { "objectHelpId", "KundenView.Kunden" } });
                handler.GetType().GetMethod("SaveConfiguration").Invoke(handler, null);

                IHelpManager restarted = StartedHelpManager(config);

                IHelpLink read = restarted.GetHelpInfo("KundenView.Kunden.Name").HelpLinkRefs.Single().HelpLink;
                Assert.Equal("http://hilfe.example/kunden", read.CustomParameters["url"]);
                Assert.Equal("KundenView.Kunden", restarted.GetHelpObjectAdapter(new UserControl { Name = "Kunden" }).ObjectHelpId);
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        private static IHelpManager StartedHelpManager(string config)
        {
            WorkItem root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            root.Services.Add<IConfigurationManager>(new ConfigurationManager(config));
            return root.Services.AddNew<HelpManager, IHelpManager>();
        }

        private static ExtendedGrid ShownGrid(Form form)
        {
            var table = new DataTable();
            table.Columns.Add("Nummer");
            table.Columns.Add("Name");
            table.Rows.Add("10001", "Alpha GmbH");
            table.Rows.Add("10002", "Seebad Ahlbeck");
            var grid = new ExtendedGrid { Dock = DockStyle.Fill };
            form.Controls.Add(grid);
            form.Show();
            grid.DataSource = table;
            Application.DoEvents();
            return grid;
        }

        [EntryPointWorkItem]
        public class EntryPoint : WorkItemBase
        {
        }

        public class Consumer
        {
            [ServiceDependency]
            public IExtendedTypeCatalogService TypeCatalog { get; set; }
        }
    }
}
