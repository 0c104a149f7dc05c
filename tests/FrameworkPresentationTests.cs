/*
 * Tests for the framework's action routing, command bars, workspaces, tool windows, menu
 * configuration and message manager; each test builds its own manager, work item or workspace and
 * checks what callers see. Several tests share the Open key with the target classes
 * EntryPointTargets and ViewTargets, whose public fields record what ran. FixedMessages and
 * AnsweringListener act as provider and user for the message test. AnsweringListener.Shown is a
 * static list, so it fills across every Show in the run, and the test only checks that it contains
 * a text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using System.Xml.Serialization;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Workflow;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Actions, workspaces, command bars and messages.
    /// </summary>
    public class FrameworkPresentationTests
    {
        /// <summary>
        /// One key serves as the action's name, as the command bar template's key and as the
        /// attribute argument on the targets; the command bar and row menu tests rely on template
        /// key and action key being the same string.
        /// </summary>
        private const string Open = "Torderel.Irw.RWTelemodulPro.User.Open";

        /// <summary>
        /// Targets in the "EntryPoint" context: OnOpen records each run in Calls, and OnOpenStatus
        /// reports Allowed as Executable, so a test turns the action on or off by setting Allowed
        /// and querying status again.
        /// </summary>
        [ActionContext("EntryPoint")]
        private sealed class EntryPointTargets
        {
            /// <summary>
            /// Each run of OnOpen adds one "entry"; tests compare the whole list to count runs and
            /// check their order.
            /// </summary>
            public List<string> Calls = new List<string>();

            /// <summary>
            /// False by default, so a new instance reports Open as not executable until a test sets
            /// it.
            /// </summary>
            public bool Allowed;

            [ActionTarget(Open)]
            public void OnOpen()
            {
                this.Calls.Add("entry");
            }

            /// <summary>
            /// Sets Executable from Allowed on every query and IsChecked to true regardless, so a
            /// test can tell a status answer came from this handler even when Executable is false.
            /// </summary>
            [ActionStatus(Open)]
            [ActionStatus(Open)]
            public void OnOpenStatus(CommandStatusQueryResult status)
            {
                status.Executable = this.Allowed;
                status.IsChecked = true;
            }
        }

        /// <summary>
        /// Targets in the "View" context, which the routing test expects to come before the entry
        /// point context while active.
        /// </summary>
        [ActionContext("View")]
        private sealed class ViewTargets
        {
            /// <summary>
            /// Both handlers count into this one field, so a value of 1 after a single Execute
            /// shows that only one of the two methods was routed.
            /// </summary>
            public int Calls;

            [ActionTarget(Open)]
            public void OnOpenFirst()
            {
                this.Calls++;
            }

            [ActionTarget(Open)]
            private void OnOpenSecond()
            {
                this.Calls++;
            }
        }

        /// <summary>
        /// Routes the same action first to the entry point, then to an added view context, then
        /// back to the entry point once the view context is deactivated, counting calls at each
        /// step.
        /// </summary>
        [Fact]
        public void ActionRoutesToTheMostSpecificActiveContextAndAsksItsStatus()
        {
            var manager = new ActionManager();
            var entry = new EntryPointTargets();
            var view = new ViewTargets();
            // Target routes are given for the same object twice and status routes once; the single
            // "entry" after one Execute shows the second registration adds no second call.
            manager.UpdateActionTargetRoutes(entry);
            manager.UpdateActionStatusRoutes(entry);
            manager.UpdateActionTargetRoutes(entry);

            IAction action = manager.GetAction(Open);
            action.Execute();
            Assert.Equal(new[] { "entry" }, entry.Calls);

            // Asks the status routes now: with Allowed still false, Executable comes back false
            // while IsChecked is true.
            CommandStatusQueryResult status = action.QueryStatus();
            Assert.False(status.Executable);
            Assert.True(status.IsChecked);
            entry.Allowed = true;
            // After Allowed becomes true, this refresh is what makes the action's stored Status
            // show Executable as true.
            manager.QueryStatus(Open);
            Assert.True(action.Status.Executable);

            // A view context comes before the entry point: the action runs its one routed target, the entry's does not.
            manager.UpdateActionTargetRoutes(view);
            // Only the view's handler runs here: view.Calls becomes 1 and entry.Calls keeps its
            // single element.
            action.Execute();
            Assert.Equal(1, view.Calls);
            Assert.Single(entry.Calls);

            // Deactivated, the view context is passed over.
            action.Target.ActionContext.Deactivate();
            // With the view context inactive, the call falls back to the entry point: view.Calls
            // stays 1 and entry.Calls reaches 2.
            action.Execute();
            Assert.Equal(1, view.Calls);
            Assert.Equal(2, entry.Calls.Count);
        }

        /// <summary>
        /// A plain object whose bound Toggle method is handed to the extended manager as the action
        /// target, so Runs counts executions.
        /// </summary>
        private sealed class NotePanel
        {
            public int Runs;

            public void Toggle()
            {
                this.Runs++;
            }
        }

        /// <summary>
        /// Adds a delegate target at a named level, then removes it by the owning instance: an
        /// unknown level yields null, and removal only acts for the same instance.
        /// </summary>
        [Fact]
        public void ExtendedActionManagerAddsAndRemovesTargetsOfAnInstance()
        {
            var manager = new ActionManager();
            var extended = new ExtendedActionManager(manager);
            var panel = new NotePanel();

            // "NoSuchLevel" is not a level the extended manager knows, so nothing is added and
            // null comes back.
            Assert.Null(extended.AddActionTarget("NoSuchLevel", "View.NotePanel", panel.Toggle));
            extended.AddActionTarget("WorkItem", "View.NotePanel", panel.Toggle);
            manager.GetAction("View.NotePanel").Execute();
            Assert.Equal(1, panel.Runs);

            // A different NotePanel instance does not match the delegate's target object, so the
            // action keeps its target.
            extended.RemoveActionTarget("WorkItem", "View.NotePanel", new NotePanel());
            Assert.NotNull(manager.GetAction("View.NotePanel").Target);
            extended.RemoveActionTarget("WorkItem", "View.NotePanel", panel);
            Assert.Null(manager.GetAction("View.NotePanel").Target);
            // With no target left, Execute runs nothing and Runs stays 1.
            manager.GetAction("View.NotePanel").Execute();
            Assert.Equal(1, panel.Runs);
        }

        /// <summary>
        /// Builds the Datei menu with an Öffnen entry on a real form, binds the entry's Click to
        /// the Open action and its Enabled to the action's Executable, and checks that status and
        /// clicks go both ways.
        /// </summary>
        [Fact]
        public void CommandBarItemFiresItsActionAndShowsItsStatus()
        {
            var manager = new ActionManager();
            var entry = new EntryPointTargets();
            manager.UpdateActionTargetRoutes(entry);
            manager.UpdateActionStatusRoutes(entry);

            var host = new CommandBarHost("Torderel.Irw.StandardCommandBarHost");
            using (var form = new Form())
            {
                // Attaching the host to the form comes before adding the menu bar; the test then
                // expects that strip as the form's MainMenuStrip.
                host.Attach(form);
                ICommandBar menuBar = host.AddNewCommandBar("Torderel.Irw.StandardMenuBar", CommandBarStyle.MenuBar);
                ICommandBarControlTemplate file = host.AddNewControlTemplate("File", "&Datei", CommandBarControlTemplateStyle.PopupMenu);
                ICommandBarControlTemplate open = host.AddNewControlTemplate(Open, "Öffnen", CommandBarControlTemplateStyle.PushButton);
                file.AddControlTemplate(open);
                menuBar.AddNewControl(file);

                IActionSourceHost sourceHost = manager.AddNewActionSourceHost("shell", form);
                IActionSource source = sourceHost.AddNewActionSource(Open);
                // Maps the template's "Click" event to the action, so clicking the menu item runs
                // entry.OnOpen.
                source.AddNewActionTargetBinding(new ActionTargetAdapterWithEventMapping(manager, Open, open, null, "Click"));
                // Copies the action status's Executable into the template's Enabled each time
                // status is queried.
                source.AddNewActionStatusBinding(open, "Enabled", "Executable");

                var strip = (MenuStrip)menuBar.PlatformObject;
                Assert.Same(strip, form.MainMenuStrip);
                var item = (ToolStripMenuItem)((ToolStripMenuItem)strip.Items[0]).DropDownItems[0];
                Assert.Equal("Öffnen", item.Text);

                // Allowed is false, so the item is disabled and its PerformClick leaves
                // entry.Calls empty.
                manager.QueryStatus(Open);
                Assert.False(item.Enabled);
                item.PerformClick();
                Assert.Empty(entry.Calls);

                entry.Allowed = true;
                manager.QueryStatus(Open);
                Assert.True(item.Enabled);
                item.PerformClick();
                Assert.Equal(new[] { "entry" }, entry.Calls);
            }
        }

        /// <summary>
        /// A list browser's grid offers the popup its row menu key names, from the command bar host its work item
        /// gives it; a tool that no binding handles fires the action of its key (as Datei > Öffnen's delete).
        /// </summary>
        [Fact]
        public void ListBrowserRowMenuToolFiresTheActionOfItsKey()
        {
            // The work item offers the action and command bar managers as services; the browser is
            // added through the work item's items.
            var workItem = new UIWorkItem();
            var manager = new ActionManager();
            workItem.Services.Add<IActionManager>(manager);
            workItem.Services.Add<ICommandBarManager>(new CommandBarManager());
            var entry = new EntryPointTargets { Allowed = true };
            manager.UpdateActionTargetRoutes(entry);
            // The browser's grid gets its command bar host from this work item, and the test adds
            // its popup template to that host.
            var browser = workItem.Items.AddNew<ListBrowserSmartPart>();
            var grid = (Torderel.Framework.Windows.Controls.ExtendedGrid)browser.PlatformGrid;

            ICommandBarHost host = browser.GridCommandBarHost;
            ICommandBarControlTemplate popup = host.AddNewControlTemplate("Rows", "Rows", CommandBarControlTemplateStyle.PopupMenu);
            popup.AddControlTemplate(host.AddNewControlTemplate(Open, "Öffnen", CommandBarControlTemplateStyle.PushButton));
            // Names the popup template "Rows" as the grid body's context menu, so opening the menu
            // fills it from that template.
            grid.BodyContextMenuKey = "Rows";

            ContextMenuStrip menu = grid.Controls.OfType<DataGridView>().Single().ContextMenuStrip;
            // OnOpening is protected on ToolStripDropDown, so it is called by reflection to fill
            // the menu as opening it would, without showing it on screen.
            typeof(ToolStripDropDown).GetMethod("OnOpening", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { new System.ComponentModel.CancelEventArgs() });
            ToolStripItem item = menu.Items.Cast<ToolStripItem>().Single();
            Assert.Equal("Öffnen", item.Text);
            // No binding handles this tool, so clicking it fires the action named by its key,
            // Open, and entry.OnOpen runs; Allowed is set true up front, though no status route is
            // registered.
            item.PerformClick();
            Assert.Equal(new[] { "entry" }, entry.Calls);
        }

        /// <summary>
        /// A tab workspace shows two smart parts, refuses to close one while its closing handler
        /// cancels, and then closes it, with the events recorded in order.
        /// </summary>
        [Fact]
        public void TabWorkspaceShowsActivatesAndClosesSmartParts()
        {
            using (var workspace = new TabWorkspace { Name = "tabs" })
            {
                var events = new List<string>();
                workspace.SmartPartActivated += (s, e) => events.Add("activated " + ((Control)e.SmartPart).Name);
                workspace.SmartPartDeactivated += (s, e) => events.Add("deactivated " + ((Control)e.SmartPart).Name);
                workspace.SmartPartClosed += (s, e) => events.Add("closed " + ((Control)e.SmartPart).Name);
                bool keep = true;
                // The closing handler cancels while keep is true, so the first Close of second
                // leaves both smart parts in place.
                workspace.SmartPartClosing += (s, e) => e.Cancel = keep;

                var first = new UserControl { Name = "first" };
                var second = new UserControl { Name = "second" };
                // Given a SmartPartInfo, the tab takes its title; the bare control shown next
                // becomes the active smart part.
                workspace.Show(new Torderel.Framework.PresentationModel.SmartParts.SmartPartAdapter("first", first),
                    new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo("Gesendete Fälle", string.Empty));
                workspace.Show(second);

                Assert.Equal(2, workspace.TabPages.Count);
                Assert.Equal("Gesendete Fälle", workspace.TabPages[0].Text);
                Assert.Same(first, workspace.TabPages[0].Controls[0]);
                Assert.Same(second, workspace.ActiveSmartPart);

                workspace.Close(second);
                Assert.Equal(2, workspace.SmartParts.Count);

                keep = false;
                workspace.Close(second);
                Assert.Equal(new object[] { first }, workspace.SmartParts);
                Assert.Single(workspace.TabPages);
                Assert.Null(second.Parent);
                // Showing second deactivates first; closing it raises deactivated and then closed,
                // and the canceled close adds no events.
                Assert.Equal(new[] { "activated first", "deactivated first", "activated second", "deactivated second", "closed second" }, events);
            }
        }

        /// <summary>
        /// A single-window workspace opens its main form for a shown smart part, keeps it open
        /// while ShellWorkspaceClosing cancels, and closes it with the smart part.
        /// </summary>
        [Fact]
        public void WindowWorkspaceOpensForItsSmartPartAndClosesWithIt()
        {
            var workspace = new SdiWorkspace();
            var form = (Form)workspace.MainWindow.PlatformObject;
            var part = new UserControl { Name = "pin" };
            var events = new List<string>();
            bool keepOpen = true;
            workspace.ShellWorkspaceClosing += (s, e) => e.Cancel = keepOpen;
            workspace.ShellWorkspaceClosed += (s, e) => events.Add("window closed");
            workspace.SmartPartClosed += (s, e) => events.Add("closed " + ((Control)e.SmartPart).Name);

            // The window info's Title becomes the form's text, and the part is placed inside the
            // form.
            workspace.Show(part, new WindowSmartPartInfo { Title = "PIN-Eingabe", Modal = false });
            Assert.True(form.Visible);
            Assert.Equal("PIN-Eingabe", form.Text);
            Assert.True(form.Contains(part));

            // The closing handler cancels form.Close, so the form stays visible and the smart part
            // stays in the workspace.
            form.Close();
            Assert.True(form.Visible);
            Assert.Single(workspace.SmartParts);

            keepOpen = false;
            workspace.Close(part);
            Assert.False(form.Visible);
            Assert.Empty(workspace.SmartParts);
            // Closing the part raises the smart part's closed event before the window's closed
            // event.
            Assert.Equal(new[] { "closed pin", "window closed" }, events);
        }

        /// <summary>
        /// The private GetPresentation is reached by reflection with the Open key and the item name
        /// "Öffnen"; without a resource text, the presentation takes the item name.
        /// </summary>
        [Fact]
        public void MenuEntryWithoutResourceTextShowsItsItemNameNotItsKey()
        {
            var presentations = new PresentationManager();
            // Only a work item, an action manager and the presentation manager are given; the
            // other constructor arguments are null, and this test does not reach them.
            var konfiguration = new KonfigurationsManager(new UIWorkItem(), new ActionManager(), null, null, null, presentations, null);
            MethodInfo getPresentation = typeof(KonfigurationsManager).GetMethod("GetPresentation", BindingFlags.Instance | BindingFlags.NonPublic);

            var entry = (IPresentation)getPresentation.Invoke(konfiguration, new object[] { null, Open, "Öffnen", null });
            Assert.Equal("Öffnen", entry.Text);

            // A text the program set stays; the item name only fills an empty one.
            entry.Text = "Öffnen...";
            // The same key is looked up again and comes back with the text set before, so the
            // presentation is kept between calls and not reset to the item name.
            entry = (IPresentation)getPresentation.Invoke(konfiguration, new object[] { null, Open, "Öffnen", null });
            Assert.Equal("Öffnen...", entry.Text);
        }

        /// <summary>
        /// A popup's visible and enabled checks follow its entries: it counts as enabled while any
        /// entry is enabled and as visible while any entry is visible.
        /// </summary>
        [Fact]
        public void NestedPopupMenuIsShownAndEnabledByItsEntries()
        {
            var host = new CommandBarHost("Torderel.Irw.GridContextMenuHost");
            ICommandBarControlTemplate copy = host.AddNewControlTemplate("Torderel.Irw.Common.CopyPopup", "Kopieren", CommandBarControlTemplateStyle.PopupMenu);
            ICommandBarControlTemplate row = host.AddNewControlTemplate("Torderel.Irw.Common.CopyRow", "Zeile kopieren", CommandBarControlTemplateStyle.PushButton);
            ICommandBarControlTemplate all = host.AddNewControlTemplate("Torderel.Irw.Common.CopyAllRows", "Alle Zeilen kopieren", CommandBarControlTemplateStyle.PushButton);
            copy.AddControlTemplate(row);
            copy.AddControlTemplate(all);
            var konfiguration = new KonfigurationsManager(new UIWorkItem(), new ActionManager(), null, null, null, new PresentationManager(), null);

            // One of two entries disabled: the popup still counts as enabled and visible.
            row.Enabled = false;
            Assert.True(konfiguration.CheckCommandBarControlTemplateForVisibleItem(copy));
            Assert.True(konfiguration.CheckCommandBarControlTemplateForEnabledItem(copy));

            // Both entries disabled turns the enabled check false; both hidden then turns the
            // visible check false.
            all.Enabled = false;
            Assert.False(konfiguration.CheckCommandBarControlTemplateForEnabledItem(copy));
            row.Visible = false;
            all.Visible = false;
            Assert.False(konfiguration.CheckCommandBarControlTemplateForVisibleItem(copy));
        }

        /// <summary>The visible attribute of a function entry in the configuration reaches its function info.</summary>
        [Fact]
        public void FunctionEntryKeepsTheVisibilityOfItsConfiguration()
        {
            // Read as the configuration manager reads a section.
            var xml = (FunctionStructSetupXml)new XmlSerializer(typeof(FunctionStructSetupXml), new XmlAttributeOverrides()).Deserialize(new StringReader(
                "<FunctionStructSetup><functionInfos><functionInfo id='AppFrameHost.Kunden' itemName='Kundenliste' itemType='Leaf' navtyp='tree' visible='false' /></functionInfos></FunctionStructSetup>"));

            // The single deserialized functionInfo entry goes through FunctionInfoSetup into
            // FunctionInfo, and Visible stays the attribute's string.
            var functionInfo = new FunctionInfo(new FunctionInfoSetup(xml.FunctionInfos.Single()));

            Assert.Equal("false", functionInfo.Visible);
        }

        /// <summary>
        /// The toolbars of a use case are removed from the shell once; removing them again, or for a use case without
        /// toolbars, changes nothing.
        /// </summary>
        [Fact]
        public void ShellToolbarsOfAUseCaseAreRemovedAndRemovingThemAgainChangesNothing()
        {
            // Toolbars need an ActionManager service on the root work item and a command bar host
            // attached to a form; the shell is the proxy below.
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Torderel.Framework.ObjectBuilder.Builder());
            root.Services.AddNew<ActionManager, IActionManager>();
            var useCase = root.WorkItems.AddNew<Torderel.Irw.Kernel.WorkItemBase>("useCase");
            var host = new CommandBarHost("Torderel.Irw.StandardCommandBarHost");
            using (var form = new Form())
            {
                host.Attach(form);
                // The transparent proxy stands in for IShellManager, so the toolbar manager finds
                // the host through GetStandartCommandBarHost.
                var shell = (Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager)new ShellProxy(typeof(Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager), host).GetTransparentProxy();
                var toolbars = new ShellToolbarManager(shell, null);
                ICommandBar toolbar = toolbars.AddToolbar(useCase, "Kunden", "Kunden", false);
                Assert.Contains(toolbar, host.CommandBars);

                // Two calls for the same use case: the first removes its toolbar from the host,
                // the second finds none left.
                toolbars.RemoveAllToolbars(useCase);
                toolbars.RemoveAllToolbars(useCase);

                Assert.Empty(host.CommandBars);
            }
        }

        /// <summary>
        /// The shell as the toolbar manager sees it: its command bar host, and empty answers to everything else.
        /// </summary>
        private sealed class ShellProxy : RealProxy
        {
            /// <summary>
            /// Shared by every proxy made from this one, so nested interfaces still lead back to
            /// the same host.
            /// </summary>
            private readonly ICommandBarHost host;

            public ShellProxy(Type type, ICommandBarHost host)
                : base(type)
            {
                this.host = host;
            }

            /// <summary>
            /// Answers GetStandartCommandBarHost with the host; a method returning an interface
            /// gets another proxy over the same host, so chained calls do not hit null; value types
            /// get their default instance, and void, strings and classes get null.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Type returns = ((MethodInfo)call.MethodBase).ReturnType;
                object result = call.MethodName == "GetStandartCommandBarHost" ? this.host
                    : returns.IsInterface ? new ShellProxy(returns, this.host).GetTransparentProxy()
                    : returns.IsValueType && returns != typeof(void) ? Activator.CreateInstance(returns) : null;
                // Wraps the result with no out arguments and passes the call's context back
                // unchanged.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// A work item's smart part collection wraps a plain control in a smart part whose
        /// PlatformObject is the control, finds it by name, and removes it again.
        /// </summary>
        [Fact]
        public void WorkItemSmartPartsHandOutControlsAsSmartParts()
        {
            var workItem = new UIWorkItem();
            var control = new UserControl();
            var added = new List<ISmartPart>();
            var removed = new List<ISmartPart>();
            workItem.SmartParts.Added += (s, e) => added.Add(e.Data);
            workItem.SmartParts.Removed += (s, e) => removed.Add(e.Data);

            // Adds the control under a smart part name; Added reports the wrapping smart part, not
            // the control.
            workItem.SmartParts.Add(control, "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckDesignerSmartPart");
            Assert.Same(control, added.Single().PlatformObject);
            ISmartPart found = workItem.SmartParts.Find(o => o.SmartPartName == "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckDesignerSmartPart");
            Assert.Same(control, found.PlatformObject);
            // Find returns null when no smart part has that name.
            Assert.Null(workItem.SmartParts.Find(o => o.SmartPartName == "other"));
            Assert.Same(control, workItem.SmartParts.First().Value.PlatformObject);

            // The adapter handed out stands for the control: removing it removes the control.
            Assert.True(workItem.SmartParts.Contains(found));
            // Looks the smart part up again by name with Get and removes that; Removed reports a
            // smart part over the same control.
            workItem.SmartParts.Remove(workItem.SmartParts.Get("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckDesignerSmartPart"));
            Assert.Empty(workItem.SmartParts);
            Assert.Same(control, removed.Single().PlatformObject);
        }

        /// <summary>
        /// A workspace registered on the parent work item is found and removed by its key through
        /// the child; a tool window host is removed by key, which also takes its controls out of
        /// the control it was attached to.
        /// </summary>
        [Fact]
        public void WorkspaceAndToolWindowHostAreRemovedByTheirKey()
        {
            var parent = new UIWorkItem();
            parent.InitializeRootWorkItem(new Torderel.Framework.ObjectBuilder.Builder());
            UIWorkItem child = parent.WorkItems.AddNew<UIWorkItem>("child");
            var deck = new DeckWorkspace();
            parent.Workspaces.Add(deck, "TabDirektDruckWorkItemSDIPreviewDialog");

            var workspaces = new WorkspaceManager();
            // Asked with the child, the manager returns the deck held by the parent, so the lookup
            // reaches the parent work item.
            Assert.Same(deck, workspaces.GetWorkspace("TabDirektDruckWorkItemSDIPreviewDialog", child));
            workspaces.RemoveWorkspace("TabDirektDruckWorkItemSDIPreviewDialog", child);
            Assert.Null(workspaces.GetWorkspace("TabDirektDruckWorkItemSDIPreviewDialog", child));

            var toolWindows = new ToolWindowManager();
            IToolWindowHost host = toolWindows.AddNewHost("WertekontrolleToolWindow", child);
            IToolWindowZone zone = host.AddNewZone("WertekontrolleEigenschaftenZone", ToolWindowZoneLocation.Right);
            zone.AddNewGroup("WertekontrolleEigenschaftenGroup", ToolWindowGroupStyle.MultiHost).AddNewWindow("WertekontrolleEigenschaftenWindow", "bearbeiten");
            using (var control = new UserControl())
            {
                // Attaching the host puts its zone controls into the control; RemoveHost empties
                // the control again.
                host.Attach(control);
                Assert.NotEmpty(control.Controls);
                toolWindows.RemoveHost("WertekontrolleToolWindow", child);
                Assert.Null(toolWindows.GetHost("WertekontrolleToolWindow", child));
                Assert.Empty(control.Controls);
            }
        }

        /// <summary>
        /// A message provider with the key "fixed" that knows one message id and returns null for
        /// every other id.
        /// </summary>
        private sealed class FixedMessages : IMessageProvider
        {
            public string Key
            {
                get { return "fixed"; }
            }

            public IMessageObject GetMessageObject(string messageId)
            {
                if (messageId != "Torderel.Irw.RWTelemodulPro.00001")
                {
                    return null;
                }

                // The text's {0} is filled by SetTextParams; Category "Answering" is what routes
                // the message to the listener category the test registers.
                var message = new MessageObject(messageId) { Text = "{0} ist nicht implementiert.", Category = "Answering", Severity = "Question" };
                // With the YesNo answer set, the last answer is No, which AnsweringListener gives
                // back.
                message.SetAnswers(MessageAnswerSet.YesNo);
                return message;
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// A listener that stands for the user: it answers the last answer each message asks for.
        /// </summary>
        public sealed class AnsweringListener : IMessageListener
        {
            /// <summary>
            /// Static and never cleared, so it holds the texts of every Show in the run.
            /// </summary>
            public static readonly List<string> Shown = new List<string>();

            public AnsweringListener(string key)
            {
                this.Key = key;
            }

            public string Key { get; private set; }

            /// <summary>
            /// Records each message's text with parameters replaced and answers each message with
            /// its last allowed answer, parsed into MessageResult, in message order.
            /// </summary>
            public ReadOnlyCollection<object> Show(WorkItem workItem, IMessageCollection messages)
            {
                Shown.AddRange(messages.Select(m => m.TextWithReplacedParameters));
                return messages.Select(m => (object)(MessageResult)Enum.Parse(typeof(MessageResult), m.Answers.Last())).ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// Registers the provider, a listener by its type name and a category naming that
        /// listener's key, then shows the message singly, as a typed result and as a collection
        /// with an explicit category.
        /// </summary>
        [Fact]
        public void MessageIsFoundByItsKeyShownByItsCategoryAndAnswered()
        {
            var manager = new MessageManager();
            manager.MessageProviders.Add("fixed", new FixedMessages());
            // The listener is given by its assembly-qualified type name, so the manager creates
            // the instance itself under the key "answering".
            manager.AddNewMessageListener("answering", typeof(AnsweringListener).AssemblyQualifiedName, null, null);
            manager.AddNewMessageCategory("Answering", new List<string> { "answering" });

            IMessageObject message = manager.GetMessageObject("Torderel.Irw.RWTelemodulPro.00001");
            message.SetTextParams("Anmelden");
            ReadOnlyCollection<object> answers = manager.Show(message);

            Assert.Equal(new object[] { MessageResult.No }, answers);
            Assert.Contains("Anmelden ist nicht implementiert.", AnsweringListener.Shown);
            Assert.Equal(MessageResult.No, manager.Show<MessageResult>(null, manager.GetMessageObject("Torderel.Irw.RWTelemodulPro.00001")));
            var collection = new MessageCollection { manager.GetMessageObject("Torderel.Irw.RWTelemodulPro.00001") };
            Assert.Equal(MessageResult.No, manager.Show<MessageResult>(null, collection, "Answering"));
            // An id that no provider knows is rejected with an ArgumentException instead of
            // showing nothing.
            Assert.Throws<ArgumentException>(() => manager.Show((WorkItem)null, "Torderel.Irw.RWTelemodulPro.99999"));
        }
    }
}
