using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Extenders;
using Torderel.Framework.FilterModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.StatusBars;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.Validation;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.StandardUI.Presentation;
using Torderel.Irw.SystemComponents.StandardUI.Workflow;
using Xunit;
using StatusBarPanelStyle = Torderel.Framework.PresentationModel.StatusBars.StatusBarPanelStyle;

namespace Irw.Tests
{
    /// <summary>
    /// StandardUI: the filter editor's model. Conditions as the editor's rows hand them
    /// on become a filter through the filter convert manager, the editor's controller shows the
    /// filter again as rows, and the filter selects the rows of a table.
    /// </summary>
    public class StandardUITests
    {
        private static readonly FilterManager Manager = new FilterManager();

        private static IFilterContext Context()
        {
            IFilterContext context = Manager.FilterContextFactory.Create("Kunden", "Kunden", Manager);
            foreach (string name in new[] { "Name", "Umsatz" })
            {
                IFilterField field = context.FilterFieldFactory.Create(context);
                field.Name = name;
                field.DataName = name;
                field.DisplayName = name;
                context.Fields.Add(name, field);
            }

            return context;
        }

        private static ReadableFilterEntry Entry(IFilterContext context, string field, IOperator op, object from, object to = null)
        {
            return new ReadableFilterEntry
            {
                Field = context.Fields[field],
                InternalSearchKey = field,
                DisplaySearchKey = field,
                Operator = op,
                SearchFrom = from,
                SearchTo = to
            };
        }

        private static DataTable Customers()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Umsatz", typeof(int));
            table.Rows.Add("Meier", 50);
            table.Rows.Add("Schulz", 150);
            table.Rows.Add("Meier", 250);
            table.Rows.Add("Mai", 120);
            return table;
        }

        private static string[] Select(IFilter filter)
        {
            return FilterEvaluator.Select(filter, Customers()).Select(r => r["Name"] + "/" + r["Umsatz"]).ToArray();
        }

        [Fact]
        public void FilterFromEditorRowsIsShownAgainAndSelectsTheRows()
        {
            IFilterContext context = Context();
            var convert = new FilterConvertManager();
            var rows = new ReadableFilter { Name = "Große Kunden", Comment = "ab 100", Additional = true, Context = context };
            rows.Entries.Add(Entry(context, "Umsatz", CompareOperator.Greater, 100));
            rows.Entries.Add(Entry(context, "Name", CompareOperator.Like, "M*"));

            IFilter filter = convert.ConvertFromReadableFilter(rows, context);

            Assert.Equal("Große Kunden", filter.Name);
            Assert.True(filter.Editable);
            Assert.Equal(new[] { "Meier/250", "Mai/120" }, Select(filter));

            // The editor shows a filter set in its state as rows again (what its controller hands
            // the view); those rows make the same filter.
            ReadableFilter shown = convert.ConvertToReadableFilter(filter);
            Assert.Same(context, shown.Context);
            Assert.Equal("ab 100", shown.Comment);
            Assert.Equal(new[] { "Umsatz", "Name" }, shown.Entries.Select(e => e.InternalSearchKey).ToArray());
            Assert.Equal(new[] { "Meier/250", "Mai/120" }, Select(convert.ConvertFromReadableFilter(shown, context)));
        }

        [Fact]
        public void ConditionsOnOneFieldAreOredAndEqualIsARange()
        {
            IFilterContext context = Context();
            var convert = new FilterConvertManager();

            // Two names (not next to each other) and a turnover: (Meier or Mai) and Umsatz > 100.
            var entries = new List<ReadableFilterEntry>
            {
                Entry(context, "Name", CompareOperator.Equal, "Meier"),
                Entry(context, "Umsatz", CompareOperator.Greater, 100),
                Entry(context, "Name", CompareOperator.Equal, "Mai")
            };
            Assert.Equal(new[] { "Meier/250", "Mai/120" }, Select(convert.Convert(entries, context)));

            // Equal with an upper bound takes the range; the same row twice counts once.
            ReadableFilterEntry range = Entry(context, "Umsatz", CompareOperator.Equal, 100, 200);
            Assert.Equal(new[] { "Schulz/150", "Mai/120" }, Select(convert.Convert(new List<ReadableFilterEntry> { range, range }, context)));

            // No condition gives the empty filter, which keeps every row.
            Assert.Equal(4, Select(convert.Convert(new List<ReadableFilterEntry>(), context)).Length);
        }

        [Fact]
        public void AConditionStoredTwiceKeepsTheLaterOneOnItsFieldOred()
        {
            IFilterContext context = Context();

            // A saved filter may hold a row twice: (Meier or Mai) and Umsatz > 100 all the same.
            ReadableFilterEntry meier = Entry(context, "Name", CompareOperator.Equal, "Meier");
            var entries = new List<ReadableFilterEntry>
            {
                meier,
                meier,
                Entry(context, "Umsatz", CompareOperator.Greater, 100),
                Entry(context, "Name", CompareOperator.Equal, "Mai")
            };
            Assert.Equal(new[] { "Meier/250", "Mai/120" }, Select(new FilterConvertManager().Convert(entries, context)));
        }

        [Fact]
        public void StoredFiltersSurviveTheSettingsXml()
        {
            IFilterContext context = Context();
            var rows = new ReadableFilter { Name = "Meier", Context = context };
            rows.Entries.Add(Entry(context, "Name", CompareOperator.Equal, "Meier"));
            IFilter filter = new FilterConvertManager().ConvertFromReadableFilter(rows, context);

            // The filter select button stores each filter's XML per evaluation in its settings.
            var properties = new FilterSelectionProperties
            {
                AuswertungFilterList = new List<AuswertungFilter>
                {
                    new AuswertungFilter
                    {
                        Auswertung = "OPL/1/2/Kunden",
                        FilterList = new List<SerializableXmlDocument> { (SerializableXmlDocument)(Manager.FilterInstanceSerializer.Serialize(filter) as XmlDocument) }
                    }
                }
            };

            var serializer = new XmlSerializer(typeof(FilterSelectionProperties));
            var text = new StringWriter();
            serializer.Serialize(text, properties);
            var readBack = (FilterSelectionProperties)serializer.Deserialize(new StringReader(text.ToString()));

            AuswertungFilter stored = Assert.Single(readBack.AuswertungFilterList);
            Assert.Equal("OPL/1/2/Kunden", stored.Auswertung);
            IFilter restored = Manager.FilterInstanceSerializer.Deserialize(Assert.Single(stored.FilterList).Value);
            Assert.Equal(new[] { "Meier/50", "Meier/250" }, Select(restored));
        }

        [Fact]
        public void FilterDialogOkHandsOnNameCommentAndOptionOnlyWhenTheNameIsShown()
        {
            var controller = new FilterDialogController();
            string[] handedOn = null;
            controller.OkClicked += (sender, e) => handedOn = e.Data;
            controller.FilterName = "Neu";
            controller.FilterComment = "Kommentar";
            controller.AdditionalInput = true;

            controller.ShowFilterName = true;
            controller.BroadcastOk();
            Assert.Equal(new[] { "Neu", "Kommentar", "True" }, handedOn);

            controller.ShowFilterName = false;
            controller.BroadcastOk();
            Assert.Equal(new[] { string.Empty, string.Empty, string.Empty }, handedOn);
        }

        private sealed class FocusView : IExtendedFocus
        {
            public int? Focused { get; set; }

            public HashSet<int> Locked { get; } = new HashSet<int>();

            public List<int> Moves { get; } = new List<int>();

            public int GetFocusedControl()
            {
                return this.Focused ?? 0;
            }

            public bool HasFocus(int focusControl)
            {
                return this.Focused == focusControl;
            }

            public bool CanFocusChange(int focusControl)
            {
                return !this.Locked.Contains(focusControl);
            }

            public void ChangeFocusControl(int focusControl, ControlFocusStatus focusStatus)
            {
                Assert.Equal(ControlFocusStatus.AutomaticTransferFocus, focusStatus);
                this.Moves.Add(focusControl);
                this.Focused = focusControl;
            }
        }

        [Fact]
        public void GoToNextPanelMovesTheFocusRoundTheItemsSkippingLockedOnes()
        {
            var view = new FocusView();
            var workItem = new MoveFocusWorkItem();
            workItem.MoveFocusItems.AddRange(new[] { 1, 2, 3 }.Select(i => new MoveFocusItem(view, i, ControlFocusStatus.AutomaticTransferFocus)));

            // After the item that has the focus; past the end it starts again at the front,
            // skipping an item that cannot take the focus now.
            view.Focused = 2;
            workItem.OnMoveFocus();
            view.Locked.Add(1);
            workItem.OnMoveFocus();
            Assert.Equal(new[] { 3, 2 }, view.Moves);

            // With the focus elsewhere it goes on after the item it moved to last, and when that
            // one is no longer listed, to the first item that can take it.
            view.Focused = null;
            workItem.OnMoveFocus();
            Assert.Equal(3, view.Focused);
            view.Focused = null;
            workItem.MoveFocusItems.RemoveAt(2);
            workItem.OnMoveFocus();
            Assert.Equal(new[] { 3, 2, 3, 2 }, view.Moves);

            // Nothing can take the focus: nothing moves.
            view.Locked.Add(2);
            view.Focused = null;
            workItem.OnMoveFocus();
            Assert.Equal(4, view.Moves.Count);
        }

        [Fact]
        public void StatusBarPanelsAreLabelsOrWorkspacesOfTheHostsWorkItem()
        {
            var workItem = new UIWorkItem();
            var manager = new StatusBarManager();
            IStatusBarHost host = manager.AddNewHost("Torderel.Irw.StandardStatusBarHost", workItem);
            IStatusBar bar = host.AddNewStatusBar("Torderel.Irw.StandardStatusBar", "StandardStatusBar");
            IStatusBarPanel user = bar.AddNewPanel("User", host.AddNewPanelTemplate(StatusBarPanelStyle.Label));
            bar.AddNewPanel("Wait", host.AddNewPanelTemplate(StatusBarPanelStyle.ProgressBar));
            IStatusBarPanel path = bar.AddNewPanel("Path", host.AddNewPanelTemplate(StatusBarPanelStyle.Label));
            path.SizingMode = StatusBarPanelSizingMode.Fill;
            Assert.Throws<ArgumentException>(() => bar.AddNewPanel("User", host.AddNewPanelTemplate(StatusBarPanelStyle.Label)));

            // Panels stand on the strip in the order they were added; a label shows its text, a
            // filling label springs.
            var strip = (StatusStrip)bar.PlatformObject;
            user.Text = "Benutzer: Meier";
            Assert.Equal(new[] { "User", "Wait", "Path" }, strip.Items.Cast<ToolStripItem>().Select(i => i.Name).ToArray());
            Assert.Equal("Benutzer: Meier", strip.Items[0].Text);
            Assert.True(((ToolStripStatusLabel)path.PlatformObject).Spring);

            // A container panel is a workspace of the work item under the panel's key: what it
            // shows lies inside the strip.
            IWorkspace wait = workItem.Workspaces.Get("Wait");
            var symbol = new ProgressBar();
            wait.Show(symbol);
            Assert.Same(((ToolStripControlHost)strip.Items[1]).Control, symbol.Parent);

            // Attached to a window the strip is docked in it; the settings dialog finds the host
            // by its key and detaches it.
            using (var form = new Form())
            {
                host.Attach(form);
                Assert.Same(form, strip.Parent);
                IStatusBarHost found = manager.Hosts.Single(h => h.Key == "Torderel.Irw.StandardStatusBarHost" && h.HostingContainer != null);
                found.Detach();
                Assert.Null(strip.Parent);
                Assert.Null(host.HostingContainer);
            }

            // Removing the host takes its workspaces from the work item.
            manager.RemoveHost(host, workItem);
            Assert.Empty(manager.Hosts);
            Assert.Null(workItem.Workspaces.Get("Wait"));
        }

        /// <summary>
        /// An expanded group of the context link explorer shows its presentation's text as its caption, also in a
        /// second panel of the group, whose presentation the first panel has already made.
        /// </summary>
        [Fact]
        public void ExpandedLinkGroupShowsThePresentationTextInEveryPanel()
        {
            var workItem = new UIWorkItem();
            var presentations = new PresentationManager();
            IContextLinkGroup group = new ContextLinkManager().AddLinkGroup("Kunde", ContextLinkGroupStyle.Expanded, "Kunde.Aufgaben", null);
            Assembly program = typeof(ContextLinkManager).Assembly;
            Type panelType = program.GetType("Torderel.Irw.SystemComponents.StandardUI.Presentation.CollapsableContextLinkGroupPanel", true);
            Func<Control> panel = () => (Control)Activator.CreateInstance(panelType, group, workItem, null, null,
                Activator.CreateInstance(program.GetType("Torderel.Irw.SystemComponents.StandardUI.Presentation.ActionItemsRemover", true)),
                presentations, new Torderel.Framework.PresentationModel.Skinning.SkinningManager());

            using (Control first = panel())
            using (Control second = panel())
            {
                FieldInfo caption = panelType.GetField("extendedCollapsiblePanel1", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.Equal("Kunde.Aufgaben", ((Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanel)caption.GetValue(first)).Caption);
                Assert.Equal("Kunde.Aufgaben", ((Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanel)caption.GetValue(second)).Caption);
            }
        }

        [Fact]
        public void DialogWorkItemEndsWithItsWindowUnlessItsHandlerRefusesOrOnTheNextShellActivation()
        {
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Torderel.Framework.ObjectBuilder.Builder());
            root.Services.Add<Torderel.Framework.ActionModel.IActionManager>(new Torderel.Framework.ActionModel.ActionManager());

            // A wizard's handler of the closing responsible smart part may refuse: the smart part
            // stays and the work item runs on; once the handler lets it go, the work item ends.
            var wizard = root.WorkItems.AddNew<Torderel.Irw.Kernel.WorkItemBase>();
            wizard.Run();
            var refuse = true;
            wizard.TerminatingResponsibleSmartPartClosing += (s, e) => e.Cancel = refuse;
            using (var workspace = new Torderel.Framework.Windows.Forms.TabWorkspace())
            {
                var page = new UserControl();
                workspace.Show(page);
                wizard.RegisterTerminatingResponsibleItems(workspace, page);
                workspace.Close(page);
                Assert.Single(workspace.SmartParts);
                Assert.NotEqual(WorkItemStatus.Terminated, wizard.Status);

                refuse = false;
                workspace.Close(page);
                Assert.Equal(WorkItemStatus.Terminated, wizard.Status);
            }

            // An edit dialog whose window was closed ends when its parent window is activated next,
            // not before; the parent shell is inherited from the parent work item.
            var parentShell = new SdiWorkspace();
            var owner = root.WorkItems.AddNew<UIWorkItem>();
            owner.ParentShellWorkspace = parentShell;
            var edit = owner.WorkItems.AddNew<Torderel.Irw.Kernel.WorkItemBase>();
            edit.Run();
            Assert.Same(parentShell, edit.ParentShellWorkspace);
            edit.TerminateOnNextShellActivate = true;
            Assert.NotEqual(WorkItemStatus.Terminated, edit.Status);
            // The window is activated as the window manager would (Xvfb has none).
            var form = (Form)parentShell.MainWindow.PlatformObject;
            typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(form, new object[] { EventArgs.Empty });
            Assert.Equal(WorkItemStatus.Terminated, edit.Status);
            form.Dispose();
        }

        private sealed class Booking
        {
            [Dataelement(1, "StandardUITests")]
            [DisplayName("Buchungstext")]
            public string Text { get; set; }

            [Dataelement(2, "StandardUITests", ValidationNullable = true)]
            public string Amount { get; set; }

            [Dataelement(3, "StandardUITests")]
            public object Kind { get; set; }

            public string Unchecked { get; set; }
        }

        private static ValidationManager ValidationManagerWithElements()
        {
            var elements = new DataelementManager();
            IProjectInventory inventory = elements.AddNewProjectInventory("StandardUITests");
            IDataelement text = inventory.CreateNewDataelement(DataelementTypes.Attribute, 1, 1, "Text");
            text.BusinessDatatype = BusinessDatatypes.Text;
            text.BusinessLength = new BusinessLength(10, null);
            inventory.AddDataelement(text);
            IDataelement amount = inventory.CreateNewDataelement(DataelementTypes.Standard, 2, 2, "Amount");
            amount.BusinessDatatype = BusinessDatatypes.QuantityField;
            amount.BusinessLength = new BusinessLength(3, 2);
            inventory.AddDataelement(amount);
            IDataelement kind = inventory.CreateNewDataelement(DataelementTypes.ValueRange, 3, 3, "Kind");
            kind.ValueRangeElements.Add(new SingleValue(1, "Soll"));
            kind.ValueRangeElements.Add(new SingleValue(2, "Haben"));
            inventory.AddDataelement(kind);
            return new ValidationManager { DataelementManager = elements };
        }

        private static string[] Findings(IValidationResultCollection results)
        {
            return results.Select(r => r.ValidationItemName + ":" + r.MessageId.Split('.').Last()).OrderBy(f => f).ToArray();
        }

        [Fact]
        public void MembersAreCheckedAgainstTheirDataelements()
        {
            ValidationManager manager = ValidationManagerWithElements();
            var booking = new Booking { Text = null, Amount = string.Empty, Kind = "Haben", Unchecked = new string('x', 99) };

            // A missing value only counts where the element is not nullable; a value range takes
            // a shown text or a stored value.
            IValidationResult missing = Assert.Single(manager.Validate(booking));
            Assert.Equal("Text", missing.ValidationItemName);
            Assert.Equal("Buchungstext", missing.ValidationItemDisplayName);
            Assert.Equal(ValidationManager.ValueRequiredMessageId, missing.MessageId);

            booking.Text = "Miete Dezember";
            booking.Amount = "12x";
            booking.Kind = 3;
            IValidationResultCollection results = manager.Validate(booking);
            Assert.Equal(new[] { "Amount:InvalidValue", "Kind:ValueNotInRange", "Text:ValueTooLong" }, Findings(results));
            Assert.Equal("Miete Dezember", results.Single(r => r.ValidationItemName == "Text").ValidationItem);

            // Digits before and behind the point are counted against the element's length.
            booking.Text = "Miete";
            booking.Kind = 1;
            booking.Amount = (123.45m).ToString(System.Globalization.CultureInfo.CurrentCulture);
            Assert.Empty(manager.Validate(booking));
            booking.Amount = (1234.5m).ToString(System.Globalization.CultureInfo.CurrentCulture);
            Assert.Equal(new[] { "Amount:ValueTooLong" }, Findings(manager.ValidateMember(booking, "Amount")));
            Assert.Empty(manager.ValidateMember(booking, "Text"));
        }

        [ValidationKey("StandardUITests.Address")]
        public sealed class Address
        {
            [Dataelement(1, "StandardUITests")]
            public string Street { get; set; }
        }

        [ValidationKey("StandardUITests.Order")]
        public sealed class Order
        {
            [ValidationKey("StandardUITests.Address")]
            public Address Delivery { get; set; }

            public string Note { get; set; }
        }

        [Fact]
        public void RulesDeclaredUnderAValidationKeyAreLookedUpByThatKey()
        {
            ValidationManager manager = ValidationManagerWithElements();

            // The keys that loaded classes declare are known without registration (the filter row's too).
            Assert.True(manager.ValidationInformation.ContainsKey("DynamicObjectforDatasource"));
            Assert.False(manager.ValidationInformation.ContainsKey("Luf.Settings.All"));

            // As the report property view does it: a bare value checked by a member's rules of a key.
            IValidationInformation address = manager.ValidationInformation["StandardUITests.Address"];
            IValidationResultCollection results = manager.CreateNewValidationResultCollection();
            address.CreateValidator("Default", "Street", null).Validate(null, "Lange Gasse 12", null, results, null, null);
            Assert.Equal(new[] { "Street:ValueTooLong" }, Findings(results));
            Assert.Null(manager.ValidationInformation["StandardUITests.Order"].CreateValidator("Default", "Note", null));

            // A member with a key of its own is checked by the rules of that key, its findings nested.
            var order = new Order { Delivery = new Address { Street = "Lange Gasse 12" }, Note = new string('x', 99) };
            IValidationResult delivery = Assert.Single(manager.Validate(order, new ValidationParameters("Luf")));
            Assert.Equal(DeclaredMemberValidator.MemberInvalidMessageId, delivery.MessageId);
            Assert.Equal(new[] { "Street:ValueTooLong" }, Findings(delivery.SubResults));
            order.Delivery.Street = "Gasse 1";
            Assert.Empty(manager.Validate(order));
        }

        private sealed class RuleInformation : IValidationInformation, IValidator
        {
            public List<string> Calls { get; } = new List<string>();

            public IValidator CreateValidator(string ruleSet, string member, WorkItem workItem)
            {
                return ruleSet == "Strict" && member.StartsWith("Dynamic", StringComparison.Ordinal) ? this : null;
            }

            public void Validate(object component, object value, PropertyDescriptor propertyDescriptor, IValidationResultCollection results, ICollection<IExtender> extenders, IExtenderContext extenderContext)
            {
                this.Calls.Add(propertyDescriptor.Name + "=" + value + "/" + extenders.Count);
                if (value == null)
                {
                    results.Add(new ValidationResult("Missing") { ValidationItemName = propertyDescriptor.Name });
                }
            }
        }

        private sealed class Extender : IExtender
        {
            public bool IsActive { get; set; }

            public bool CanExtend(object extendee, IExtenderContext extenderContext)
            {
                return true;
            }
        }

        [Fact]
        public void FilterRowIsCheckedByTheRulesOfItsValidationKey()
        {
            var manager = new ValidationManager();
            var row = new DynamicObjectforDatasource { DynamicValue1 = "A" };
            row.AddExtender(new Extender { IsActive = true });
            row.AddExtender(new Extender { IsActive = false });

            // No rules under the row's key: nothing to find.
            Assert.Empty(manager.Validate(row, new ValidationParameters("Strict")));

            // The rules of the rule set get each member's value and the row's active extenders.
            var rules = new RuleInformation();
            manager.ValidationInformation["DynamicObjectforDatasource"] = rules;
            Assert.Equal(new[] { "DynamicValue2" }, manager.Validate(row, new ValidationParameters("Strict")).Select(r => r.ValidationItemName).ToArray());
            Assert.Equal(new[] { "DynamicValue1=A/1", "DynamicValue2=/1" }, rules.Calls.OrderBy(c => c).ToArray());
            Assert.Empty(manager.Validate(row));
            Assert.Throws<ArgumentException>(() => manager.ValidateMember(row, string.Empty));
        }
    }
}
