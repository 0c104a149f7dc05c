/*
 * Exercises the diagnostics and presentation types of the application frame through their public
 * surface and, where the types are internal, through reflection. The explorer's property tabs are
 * created by type name and asked for the descriptor rows of sample objects, which are then read
 * and written the way a property grid would. The settings tests save to and load from the real
 * settings files and delete them afterwards. The remaining tests build forms, highlight overlays,
 * grid context-menu parameters, start-page table layouts and the host environment, and check what
 * each produces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The AppFrame's diagnostics, plug-in and presentation: the runtime object explorer's tabs as its property grid adds
    /// them (by type), and the start page layouts.
    /// </summary>
    public class AppFrameTests
    {
        /// <summary>
        /// Namespace prefix of the explorer's nested types; Tab appends names such as
        /// "Tabs.Methods.MethodsTab" to it to reach each tab type.
        /// </summary>
        private const string Explorer = "Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.";

        /// <summary>The object the explorer looks at.</summary>
        public sealed class Sample
        {
            /// <summary>
            /// Starts at 41 so that one call to Next yields 42, the value the methods tab test
            /// checks; the fields tab test overwrites this field through reflection.
            /// </summary>
            private int counter = 41;

            /// <summary>
            /// Raise invokes this directly, so the events test subscribes a Listener before raising
            /// it.
            /// </summary>
            public event EventHandler Changed;

            /// <summary>
            /// Read-only, so the methods tab must leave its getter out of the method rows; tests
            /// read it to see the effect of Next and of a field write.
            /// </summary>
            public int Count
            {
                get { return counter; }
            }

            public int Next()
            {
                return ++counter;
            }

            public int Add(int a, int b)
            {
                return a + b;
            }

            /// <summary>
            /// Throws so the tests can see that an invoked method's exception reaches the caller as
            /// thrown rather than wrapped.
            /// </summary>
            public void Fail()
            {
                throw new InvalidOperationException("broken");
            }

            public void Raise()
            {
                Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>A listener whose handler the events tab shows and invokes.</summary>
        public sealed class Listener
        {
            /// <summary>
            /// Counts invocations: once when the events tab invokes the handler row directly and
            /// once when Sample raises the event.
            /// </summary>
            public int Calls;

            public void OnChanged(object sender, EventArgs e)
            {
                Calls++;
            }
        }

        /// <summary>A machine whose configuration database cannot be had.</summary>
        private sealed class NoConfigDB : Torderel.ConfigDB.IConfigDBManager
        {
            public Torderel.ConfigDB.IConfigDB ConfigDB
            {
                get { return null; }
            }
        }

        /// <summary>Creates a tab the way PropertyGrid.PropertyTabs.AddTabType does.</summary>
        private static PropertyTab Tab(string name)
        {
            // The true argument makes GetType throw on an unknown name, so a renamed tab type
            // fails here instead of with a null reference below.
            Type type = typeof(RuntimeObjectExplorerSettings).Assembly.GetType(Explorer + name, true);
            // Needs a public parameterless constructor, as the grid's own tab creation does.
            return (PropertyTab)Activator.CreateInstance(type);
        }

        private static PropertyDescriptor Row(PropertyDescriptorCollection rows, string displayName)
        {
            // Single throws when no row or more than one row has that display name, so each lookup
            // also checks that the name is unique.
            return rows.Cast<PropertyDescriptor>().Single(r => r.DisplayName == displayName);
        }

        [Fact]
        public void MethodsTabListsAndInvokesMethodsAndKeepsTheResult()
        {
            var sample = new Sample();
            // A null attribute filter returns every method row.
            PropertyDescriptorCollection rows = Tab("Tabs.Methods.MethodsTab").GetProperties(sample, null);

            PropertyDescriptor next = Row(rows, "Next()");
            // Before any invocation the row's value is a placeholder, and the converter offers
            // exactly one standard value.
            Assert.Equal("(select to invoke)", next.GetValue(sample).ToString());
            Assert.Equal(new object[] { "Invoke" }, next.Converter.GetStandardValues().Cast<object>().ToArray());

            // Choosing "Invoke" in the grid sets the row's value, which runs the method.
            next.SetValue(sample, next.Converter.ConvertFrom("Invoke"));
            // 41 + 1: the method ran once against this instance.
            Assert.Equal(42, sample.Count);
            // The row now shows the return value of the last invocation instead of the
            // placeholder.
            Assert.Equal("42", next.GetValue(sample).ToString());

            // Inherited methods come from the base types, in their own categories.
            Assert.Contains(rows.Cast<PropertyDescriptor>(), r => r.DisplayName == "GetHashCode()" && r.Category.StartsWith("2. Object"));
            // Property accessors are not listed as methods.
            Assert.DoesNotContain(rows.Cast<PropertyDescriptor>(), r => r.DisplayName.StartsWith("get_Count"));
        }

        [Fact]
        public void MethodArgumentsAreTakenFromTextAndFaultsComeThroughUnwrapped()
        {
            var sample = new Sample();
            PropertyDescriptorCollection rows = Tab("Tabs.Methods.MethodsTab").GetProperties(sample, null);

            // The display name carries parameter types and names, so overloads get distinct rows.
            PropertyDescriptor add = Row(rows, "Add(Int32 a, Int32 b)");
            // Methods with parameters take free text instead of a drop-down.
            Assert.False(add.Converter.GetStandardValuesSupported());
            // The text is split at the comma and each part converted to Int32: 2 and 3 give 5,
            // which the row then shows.
            add.SetValue(sample, "2, 3");
            Assert.Equal("5", add.GetValue(sample).ToString());

            // One argument for two parameters is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => add.SetValue(sample, "2"));

            PropertyDescriptor fail = Row(rows, "Fail()");
            // The method's own exception arrives, not a TargetInvocationException around it.
            var ex = Assert.Throws<InvalidOperationException>(() => fail.SetValue(sample, "Invoke"));
            Assert.Equal("broken", ex.Message);
            // A failed call stores no result, so the row falls back to the placeholder.
            Assert.Equal("(select to invoke)", fail.GetValue(sample).ToString());
        }

        [Fact]
        public void EventsTabShowsListenersAndInvokesThem()
        {
            var sample = new Sample();
            var listener = new Listener();
            sample.Changed += listener.OnChanged;
            // The same tab instance is used for both lookups below, because the cache assertion
            // depends on it.
            PropertyTab tab = Tab("Tabs.Events.InstanceEventsTab");

            PropertyDescriptorCollection rows = tab.GetProperties(sample, null);
            PropertyDescriptor changed = Row(rows, "Changed");
            object value = changed.GetValue(sample);
            // The event's value summarises its invocation list; one handler was added.
            Assert.Equal("1 listener(s)", value.ToString());

            // Expanding the event row asks the tab for the rows of its value.
            PropertyDescriptor handler = tab.GetProperties(value, null).Cast<PropertyDescriptor>().Single();
            Assert.Equal("OnChanged", handler.DisplayName);
            // Setting the handler row invokes it once (Calls 1); Raise then invokes it a second
            // time (Calls 2).
            handler.SetValue(value, null);
            sample.Raise();
            Assert.Equal(2, listener.Calls);

            // A second call for the same object is answered from the cache.
            Assert.Same(rows, tab.GetProperties(sample, null));
        }

        [Fact]
        public void FieldsTabReadsAndWritesPrivateFields()
        {
            var sample = new Sample();
            // Private fields are listed under their declared name.
            PropertyDescriptor counter = Row(Tab("Tabs.Fields.AllFieldsTab").GetProperties(sample, null), "counter");

            Assert.Equal(typeof(int), counter.PropertyType);
            // The category numbers the type and names the visibility of the fields in it.
            Assert.Equal("1. Sample (private Fields)", counter.Category);
            // Writes the private field directly; Count reads it back.
            counter.SetValue(sample, 7);
            Assert.Equal(7, sample.Count);
        }

        [Fact]
        public void AllPropertiesTabListsHiddenPropertiesAndCollectionItems()
        {
            var items = new List<string> { "a", "b" };
            // A filter is passed as the grid would pass one; the tab still returns the list's own
            // properties and one row per element.
            PropertyDescriptorCollection rows = Tab("Properties.AllPropertiesTab").GetProperties(items, new Attribute[] { BrowsableAttribute.Yes });

            Assert.Contains(rows.Cast<PropertyDescriptor>(), r => r.Name == "Capacity");
            // Element rows are named by index in list order: two items give "Item 0" and "Item 1".
            Assert.Equal(new[] { "Item 0", "Item 1" }, rows.Cast<PropertyDescriptor>().Where(r => r.Name.StartsWith("Item ")).Select(r => r.Name).ToArray());
        }

        [Fact]
        public void ExplorerSettingsSurviveASaveAndIgnoreAnUnreadableFile()
        {
            // The real settings file path; the finally block deletes it so later runs start from
            // defaults.
            string file = RuntimeObjectExplorerSettings.GetSettingsFile();
            try
            {
                // Saves non-default values so that a fresh instance can be seen to load them back.
                new RuntimeObjectExplorerSettings { Size = new System.Drawing.Size(300, 200), HelpVisible = false }.Save();
                var loaded = new RuntimeObjectExplorerSettings();
                loaded.Load();
                Assert.Equal(new System.Drawing.Size(300, 200), loaded.Size);
                Assert.False(loaded.HelpVisible);

                // Overwrites the saved file with content that is not XML.
                File.WriteAllText(file, "not xml");
                var defaults = new RuntimeObjectExplorerSettings();
                defaults.Load();
                // Load falls back to defaults, where help is visible, and removes the unreadable
                // file, as the next assertion checks.
                Assert.True(defaults.HelpVisible);
                Assert.False(File.Exists(file));
            }
            finally
            {
                // File.Delete does not throw when the file is already gone, as it is after the
                // unreadable-file branch.
                File.Delete(file);
            }
        }

        [Fact]
        public void DiagnosticsSettingsSurviveASave()
        {
            // Same save, load and cleanup pattern as the explorer settings, on the diagnostics
            // settings file.
            string file = DiagnosticsSettings.GetSettingsFile();
            try
            {
                new DiagnosticsSettings { UseRuntimeObjectExplorer = false }.Save();
                var loaded = new DiagnosticsSettings();
                loaded.Load();
                Assert.False(loaded.UseRuntimeObjectExplorer);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PropertyGridFormListsAListHoldingNull()
        {
            // The form type is internal, so it is created by reflection with a work item and the
            // list to show.
            Type type = typeof(DiagnosticsSettings).Assembly.GetType("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.PropertyGridForm", true);
            // The list holds a null element to check that the grid still gets a row for it.
            using (var form = (Form)Activator.CreateInstance(type, new Torderel.Framework.WorkItemModel.WorkItem(), new System.Collections.ArrayList { "a", null }))
            {
                // InitForm is non-public and is invoked directly so the grid is filled without
                // showing the form.
                type.GetMethod("InitForm", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                var grid = (Torderel.Framework.Windows.Controls.ExtendedGrid)type.GetField("extendedGrid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                // One row per list element, the null one included.
                Assert.Equal(2, grid.GetRows().Count);
            }
        }

        /// <summary>
        /// The control explorer's highlight of a control that has no form yet shows nothing; highlighted again once the
        /// control stands on a shown form, its overlay is shown.
        /// </summary>
        [Fact]
        public void HighlightOfAControlShowsItsOverlayOnceTheControlHasAForm()
        {
            Type type = typeof(DiagnosticsSettings).Assembly.GetType("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.ControlExplorerHighlightForm", true);
            Func<Control, Form> highlight = control =>
            {
                // Each call builds a new overlay for the control, turns fading off so visibility
                // stays stable for the assertion, and starts the highlight.
                var overlay = (Form)Activator.CreateInstance(type, control);
                type.GetProperty("FadeAway").SetValue(overlay, false, null);
                type.GetMethod("StartHighlighting").Invoke(overlay, null);
                return overlay;
            };

            using (var form = new Form { Name = "Kundenstamm" })
            using (var button = new Button { Name = "buttonSpeichern" })
            using (Form early = highlight(button))
            {
                // The button has no form yet, so this overlay stays hidden.
                Assert.False(early.Visible);
                form.Controls.Add(button);
                form.Show();
                // The second highlight is made only after the button sits on a shown form.
                Form overlay = highlight(button);
                try
                {
                    Assert.True(overlay.Visible);
                }
                finally
                {
                    // This overlay is not part of the using block, so it is closed here.
                    overlay.Close();
                }
            }
        }

        /// <summary>
        /// A grid's standard context menu: a multi-select grid offers the selected-rows and all-rows entries and "select
        /// all", a single-select grid the current-row entries.
        /// </summary>
        [Fact]
        public void GridContextMenuOffersTheRowEntriesOfTheGridsSelectionMode()
        {
            // The host and the action sources are needed by the constructor; the test reads only
            // the Include flags derived from the grid.
            var host = new Torderel.Framework.PresentationModel.CommandBars.CommandBarHost("Torderel.Irw.GridContextMenuHost");
            using (var grid = new Torderel.Framework.Windows.Controls.ExtendedGrid())
            {
                var sources = new Torderel.Framework.ActionModel.ActionManager().AddNewActionSourceHost("grid", grid);
                Func<bool, ContextMenuGridParam> param = multiSelect =>
                {
                    // Set before each construction, so each parameter object sees the selection
                    // mode under test.
                    grid.MultiSelect = multiSelect;
                    return new ContextMenuGridParam(new Torderel.Framework.PresentationModel.UIWorkItem(), sources, host, grid);
                };

                ContextMenuGridParam multi = param(true);
                // Multi-select: selected-rows copy, delete-all and select-all entries are on, the
                // current-row entries off.
                Assert.True(multi.IncludeCopySelectedRows && multi.IncludeDeleteAllRows && multi.IncludeSelectAll);
                Assert.False(multi.IncludeCopyRow || multi.IncludeDeleteRow);
                ContextMenuGridParam single = param(false);
                // Single-select turns the flags the other way round.
                Assert.True(single.IncludeCopyRow && single.IncludeDeleteRow);
                Assert.False(single.IncludeCopySelectedRows || single.IncludeDeleteAllRows || single.IncludeSelectAll);
            }
        }

        /// <summary>Each lock status named in a string converts to that status; a name it does not know greys out.</summary>
        [Fact]
        public void LockStatusConverterConvertsEachNamedStatus()
        {
            Assert.Equal(LockStatus.Default, LockStatusConverter.Convert("Default"));
            Assert.Equal(LockStatus.Invisible, LockStatusConverter.Convert("Invisible"));
            Assert.Equal(LockStatus.Disabled, LockStatusConverter.Convert("Gesperrt"));
        }

        [Fact]
        public void StartPageLayoutsPlaceThePanels()
        {
            // The builder is internal; it is constructed with a layout and the panel list, and its
            // non-public build method returns the table.
            Type builderType = typeof(StartPagePanel).Assembly.GetType("Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage.TableLayoutBuilder", true);
            var panels = new List<StartPagePanel> { new StartPagePanel("DWSPanel_1"), new StartPagePanel("DWSPanel_2") };

            Func<StartPageLayout, TableLayoutPanel> build = layout =>
                (TableLayoutPanel)builderType.GetMethod("BuildTableLayoutPanel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(builderType, layout, panels), null);

            // Layout1 gives three columns and places the second panel at column 1, row 3.
            TableLayoutPanel three = build(StartPageLayout.Layout1);
            Assert.Equal(3, three.ColumnCount);
            Assert.Equal(new TableLayoutPanelCellPosition(1, 3), three.GetCellPosition(panels[1]));

            // LayoutEmpty gives a table with no columns and none of the panels added.
            TableLayoutPanel empty = build(StartPageLayout.LayoutEmpty);
            Assert.Equal(0, empty.ColumnCount);
            Assert.Empty(empty.Controls.Cast<Control>());
        }

        /// <summary>Without a configuration database the environment still starts, on the folder it runs in.</summary>
        [Fact]
        public void EnvironmentWithoutAConfigurationDatabaseStartsOnItsWorkingFolder()
        {
            // NoConfigDB hands out a null database.
            HostEnvironment environment = new HostEnvironment(new NoConfigDB());

            // Path.GetFullPath(".") is the process's current directory, so the program path falls
            // back to where the tests run.
            Assert.Equal(Path.GetFullPath("."), environment.GetProgPath());
        }
    }
}
