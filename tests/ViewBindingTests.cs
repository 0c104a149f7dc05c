/*
 * Covers three areas of view code: grid search and copy, nested suspension of a smart part's use
 * case actions, and the help runtime designer. The grid tests start from a fresh three-row grid
 * built by BoundGrid, run a search through a small provider subclass that reads the cells by
 * column key, and check one Hidden flag per row. The help designer types are reached only by name
 * through reflection. NewHelpDataIssues builds their shared setup: a work item, a help manager, a
 * form and a text box. The designer forms are then created with those same objects, shown, and
 * driven by invoking their private handlers and reading their private fields through Field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Torderel.Framework.CommonId;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// View binding: the simple search provider hides the rows of a bound grid that match in
    /// none of the search columns (the current row of a shown grid too), the list browser extensions copy the rows of a bound grid as text.
    /// Help runtime designer: a help link assigned to a control is found again through the
    /// control's help key.
    /// </summary>
    public class ViewBindingTests
    {
        /// <summary>
        /// The provider supplies how a row's value is read for each search column; the filtering
        /// and showing of rows come from GenericSimpleSearchProvider.
        /// </summary>
        private sealed class NameSearchProvider : GenericSimpleSearchProvider<DataRowView>
        {
            public NameSearchProvider(ExtendedGrid grid)
                : base(grid)
            {
            }

            protected override IList<GetListObjectValueHandler<DataRowView>> GetValueHandlers(string[] columnKeys)
            {
                // Each handler closes over its own key, and the list keeps the order of
                // columnKeys. For the third row, row["Name"] yields DBNull.Value.
                return columnKeys.Select(key => (GetListObjectValueHandler<DataRowView>)(row => row[key])).ToList();
            }
        }

        /// <summary>
        /// An empty smart part, used only so the suspension test has an instance of UserControlBase
        /// to call.
        /// </summary>
        [Torderel.Framework.PresentationModel.SmartParts.SmartPart]
        private sealed class BookingView : UserControlBase
        {
        }

        /// <summary>
        /// Each call builds a new table and grid, so no test sees another's filter. Row order is
        /// fixed: 0 Müller/Köln, 1 Schmidt/Bonn, 2 no name/Mülheim, and every list returned by
        /// Hidden is indexed this way.
        /// </summary>
        private static ExtendedGrid BoundGrid()
        {
            var table = new DataTable("Kunden");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Ort", typeof(string));
            table.Rows.Add("Müller", "Köln");
            table.Rows.Add("Schmidt", "Bonn");
            table.Rows.Add(DBNull.Value, "Mülheim");
            var grid = new ExtendedGrid();
            grid.DataSource = table;
            return grid;
        }

        /// <summary>
        /// Reads the rows through the UltraGrid behind the wrapper, taking only the non-group-by
        /// rows in display order, one flag per row.
        /// </summary>
        private static List<bool> Hidden(ExtendedGrid grid)
        {
            return ((UltraGrid)grid.PlatformObject).Rows.GetAllNonGroupByRows().Select(r => r.Hidden).ToList();
        }

        [Fact]
        public void SimpleSearchHidesRowsWithoutMatchInAnySearchColumn()
        {
            ExtendedGrid grid = BoundGrid();
            var provider = new NameSearchProvider(grid);

            // lower case and umlaut: the filter is normalised like the values
            provider.SimpleSearch("mül", new[] { "Name" });
            // Traced: "mül" in Name matches only Müller; Schmidt has no match, and row 2's name is
            // DBNull, so rows 1 and 2 are hidden.
            Assert.Equal(new[] { false, true, true }, Hidden(grid));

            // a match in any of several columns is enough (the hidden third row comes back);
            // a DBNull cell never matches
            provider.SimpleSearch("mül", new[] { "Name", "Ort" });
            // With Ort also searched, row 2 matches through Mülheim; Schmidt matches in neither
            // column and stays hidden.
            Assert.Equal(new[] { false, true, false }, Hidden(grid));

            // resetting the filter shows every row again
            provider.ResetFilter();
            Assert.Equal(new[] { false, false, false }, Hidden(grid));
        }

        [Fact]
        public void SimpleSearchHidesTheCurrentRowOfAShownGrid()
        {
            ExtendedGrid grid = BoundGrid();
            var ultraGrid = (UltraGrid)grid.PlatformObject;
            // The grid is put on a shown form so that it has a window and can hold a current cell.
            using (var form = new Form())
            {
                form.Controls.Add(ultraGrid);
                form.Show();
                // The current cell starts in row 0 (Müller), a row the search below hides.
                ultraGrid.CurrentCell = ((DataGridView)ultraGrid).Rows[0].Cells[0];

                // "bonn" in Ort matches only row 1, so rows 0 and 2 are hidden.
                new NameSearchProvider(grid).SimpleSearch("bonn", new[] { "Ort" });
                Assert.Equal(new[] { true, false, true }, Hidden(grid));
                // The current cell has left the hidden row 0 for row 1, the only visible one.
                Assert.Equal(1, ultraGrid.CurrentCell.RowIndex);
            }
        }

        /// <summary>
        /// A smart part's updates of its use case actions stay suspended through nested suspensions until their last
        /// resume, and the next suspension holds again.
        /// </summary>
        [Fact]
        public void NestedSuspensionOfUseCaseActionsEndsWithItsLastResume()
        {
            // Disposing the view at the end of the block also ends the suspension that is still
            // active after the last assert.
            using (var view = new BookingView())
            {
                view.SuspendUpdateUseCaseActions();
                view.SuspendUpdateUseCaseActions();
                view.ResumeUpdateUseCaseActions(false);
                Assert.True(view.IsSuspendUseCaseActionsActive());
                view.ResumeUpdateUseCaseActions(false);
                Assert.False(view.IsSuspendUseCaseActionsActive());

                view.SuspendUpdateUseCaseActions();
                Assert.True(view.IsSuspendUseCaseActionsActive());
            }
        }

        [Fact]
        public void CopyPutsTheRowsOfTheBoundGridOnTheClipboard()
        {
            // Both values are written on the worker thread. An exception there is caught and
            // stored, so that it fails the test through the assert on the test thread instead of
            // ending the worker unseen.
            string text = null;
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var extensions = new GridListBrowserExtensions(BoundGrid());
                    extensions.Copy();
                    text = Clipboard.GetText();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            // The Windows Forms clipboard needs a single-threaded apartment, so the copy runs on a
            // thread set to STA before it starts.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join comes before the asserts, so text and error are read only after the worker has
            // finished writing them.
            thread.Join();

            Assert.Null(error);
            // The expected strings come from the header, row 0's Name and row 1's Ort, so the copy
            // must take in more than one row and both columns.
            Assert.Contains("Name", text);
            Assert.Contains("Müller", text);
            Assert.Contains("Bonn", text);
        }

        [Fact]
        public void HelpLinkAssignedToAControlIsFoundThroughItsHelpKey()
        {
            // The designer types are looked up by full name in the assembly of
            // GridListBrowserExtensions; with true as the second argument, GetType throws if a
            // name is not found.
            Assembly program = typeof(GridListBrowserExtensions).Assembly;
            Type issuesType = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpDataIssues", true);
            Type linkTypes = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpLinkTypes", true);

            // This test needs no work item, so that output is discarded.
            object issues = NewHelpDataIssues(issuesType, out _, out HelpManager helpManager, out Form top, out TextBox textBox);

            // as the designer does it: a help info for the control, a new link, the link's reference
            var created = (IHelpInfo)issuesType.GetMethod("CreateNewHelpInfo").Invoke(issues, new object[] { top, textBox });
            // The link is made for the key of the first help data handler, so the help manager is
            // expected to hold at least one handler; otherwise index 0 throws.
            var link = (IHelpLink)issuesType.GetMethod("CreateNewHelpLink").Invoke(
                issues, new object[] { top, textBox, Enum.Parse(linkTypes, "Html"), helpManager.HelpDataHandlers[0].Key });
            created.AppendNewHelpLinkRef(link, HelpLinkPresentation.ActiveControl, true, true);

            // GetHelpInfo is a static method: it takes the form, the control and the help manager,
            // not the issues object.
            var info = (IHelpInfo)issuesType.GetMethod("GetHelpInfo", BindingFlags.Public | BindingFlags.Static)
                .Invoke(null, new object[] { top, textBox, helpManager });
            Assert.NotNull(link);
            Assert.NotNull(info);
            // The info returned by the lookup holds the very link created above, compared by
            // reference.
            Assert.Contains(info.HelpLinkRefs, r => r.HelpLink == link);

            // another control of the same form has no help of its own
            var other = new TextBox { Name = "textBoxOrt" };
            top.Controls.Add(other);
            // A second control on the same form gets null, so the lookup works per control and not
            // per form.
            Assert.Null(issuesType.GetMethod("GetHelpInfo", BindingFlags.Public | BindingFlags.Static)
                .Invoke(null, new object[] { top, other, helpManager }));
        }

        [Fact]
        public void DeadHelpStateLinkRefIsDeletedFromTheSelectedRow()
        {
            Assembly program = typeof(GridListBrowserExtensions).Assembly;
            Type issuesType = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpDataIssues", true);
            Type linkTypes = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpLinkTypes", true);
            Type formType = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.DeadHelpStateLinkRefsForm", true);

            // The work item is kept here because the designer form's constructor takes it.
            object issues = NewHelpDataIssues(issuesType, out var workItem, out HelpManager helpManager, out Form top, out TextBox textBox);

            // a state link ref whose help link was removed from the help data: a dead one
            var info = (IHelpInfo)issuesType.GetMethod("CreateNewHelpInfo").Invoke(issues, new object[] { top, textBox });
            IHelpDataHandler handler = helpManager.HelpDataHandlers[0];
            var link = (IHelpLink)issuesType.GetMethod("CreateNewHelpLink").Invoke(
                issues, new object[] { top, textBox, Enum.Parse(linkTypes, "Html"), handler.Key });
            IHelpLinkRef linkRef = info.AppendNewHelpLinkRef(link, HelpLinkPresentation.ActiveControl, true, true);
            linkRef.AppendNewHelpStateLinkRef(new HelpState("Modus", "Ansicht", "Liste"), "Ansicht", "Liste", link);
            // The link is removed from its handler after the state reference points at it, which
            // leaves that state reference dead while info still holds linkRef.
            handler.RemoveHelpLink(link);

            // Activator picks the public constructor that takes issues, work item, form and
            // control, in that order.
            using (var form = (Form)Activator.CreateInstance(formType, issues, workItem, top, textBox))
            {
                form.Show();
                // the dead row is selected when the form loads; the user clicks "delete"
                formType.GetMethod("DeleteSelectedHelpStateLinkRefs", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);

                // Deleting the dead row also removes the link reference that holds it from the
                // help info.
                Assert.DoesNotContain(linkRef, info.HelpLinkRefs);
                // Modified reports that the form changed the help data.
                Assert.True((bool)formType.GetProperty("Modified").GetValue(form, null));
            }
        }

        [Fact]
        public void HelpLinkAssignmentsOpenOnAllForAnUnknownHandlerKey()
        {
            Assembly program = typeof(GridListBrowserExtensions).Assembly;
            Type issuesType = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpDataIssues", true);
            Type linkTypes = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpLinkTypes", true);
            Type formType = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpLinkAssignmentsForm", true);

            object issues = NewHelpDataIssues(issuesType, out var workItem, out HelpManager helpManager, out Form top, out TextBox textBox);
            // Only a link is created, with no help info, so the form's link grid has exactly one
            // row to show.
            issuesType.GetMethod("CreateNewHelpLink").Invoke(
                issues, new object[] { top, textBox, Enum.Parse(linkTypes, "Html"), helpManager.HelpDataHandlers[0].Key });

            using (var form = (Form)Activator.CreateInstance(formType, issues, workItem, top, textBox))
            {
                // the designer's default handler is one that no longer exists
                formType.GetProperty("InitialHelpDataHandlerKey").SetValue(form, "Entfernt", null);
                form.Show();

                // With the unknown key, the selection is the combo box's first entry, and the grid
                // lists the one link created above.
                Assert.Equal(0, ((ComboBox)Field(form, "comboBoxHelpDataHandlers")).SelectedIndex);
                Assert.Single(((ExtendedGrid)Field(form, "extendedGridHelpLinks")).GetRows());
            }
        }

        [Fact]
        public void DeleteFromTheStateGridsContextMenuDeletesTheStateLinkRef()
        {
            Assembly program = typeof(GridListBrowserExtensions).Assembly;
            Type issuesType = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpDataIssues", true);
            Type linkTypes = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpLinkTypes", true);
            Type formType = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpLinkManagementForm", true);

            object issues = NewHelpDataIssues(issuesType, out var workItem, out HelpManager helpManager, out Form top, out TextBox textBox);
            var info = (IHelpInfo)issuesType.GetMethod("CreateNewHelpInfo").Invoke(issues, new object[] { top, textBox });
            var link = (IHelpLink)issuesType.GetMethod("CreateNewHelpLink").Invoke(
                issues, new object[] { top, textBox, Enum.Parse(linkTypes, "Html"), helpManager.HelpDataHandlers[0].Key });
            IHelpLinkRef linkRef = info.AppendNewHelpLinkRef(link, HelpLinkPresentation.ActiveControl, true, true);
            linkRef.AppendNewHelpStateLinkRef(new HelpState("Modus", "Ansicht", "Liste"), "Ansicht", "Liste", link);

            using (var form = (Form)Activator.CreateInstance(formType, issues, workItem, top, textBox))
            {
                form.Show();
                // the link, its reference and its state reference are selected when the form loads; the user
                // right-clicks the state references and chooses delete
                var stateGrid = (Control)Field(form, "extendedGridHelpStateLinkRefs");
                // WM_CONTEXTMENU carries screen coordinates, so the point (5, 5) inside the grid
                // is converted first. In lParam the x value is the low word and y the high word:
                // for example (100, 200) packs to (200 << 16) | 100.
                System.Drawing.Point point = stateGrid.PointToScreen(new System.Drawing.Point(5, 5));
                Message rightClick = Message.Create(stateGrid.Handle, 0x7B /* WM_CONTEXTMENU */, stateGrid.Handle, (IntPtr)((point.Y << 16) | point.X));
                // WndProc is called directly, so the message reaches the grid itself, just as a
                // right-click would deliver it.
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stateGrid, new object[] { rightClick });
                ((ToolStripItem)Field(form, "toolStripMenuItemDeleteHelpLinkRef")).PerformClick();

                // Only the state reference is deleted: the link reference itself stays in the help
                // info.
                Assert.Empty(linkRef.HelpStateLinkRefs);
                Assert.Contains(linkRef, info.HelpLinkRefs);
            }
        }

        [Fact]
        public void EditingAHelpLinkRefUpdatesItsRow()
        {
            Assembly program = typeof(GridListBrowserExtensions).Assembly;
            Type issuesType = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpDataIssues", true);
            Type linkTypes = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpLinkTypes", true);
            Type formType = program.GetType("Torderel.Irw.Windows.Help.RuntimeDesigner.HelpLinkRefAssignmentsForm", true);

            object issues = NewHelpDataIssues(issuesType, out var workItem, out HelpManager helpManager, out Form top, out TextBox textBox);
            var info = (IHelpInfo)issuesType.GetMethod("CreateNewHelpInfo").Invoke(issues, new object[] { top, textBox });
            var link = (IHelpLink)issuesType.GetMethod("CreateNewHelpLink").Invoke(
                issues, new object[] { top, textBox, Enum.Parse(linkTypes, "Html"), helpManager.HelpDataHandlers[0].Key });
            IHelpLinkRef linkRef = info.AppendNewHelpLinkRef(link, HelpLinkPresentation.ActiveControl, true, true);

            using (var form = (Form)Activator.CreateInstance(formType, issues, workItem, top, textBox))
            {
                form.Show();
                // the reference's row is selected when the form loads; the user changes its text in the property grid
                linkRef.PresentationRef = "Kundenname";
                formType.GetMethod("PropertyGridHelpLinkRefPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });

                // The form's grid has one row, for the one link reference; its bound DataRowView
                // shows the new text in HelpLinkRefText.
                var row = (DataRowView)((ExtendedGrid)Field(form, "extendedGridHelpLinkRefs")).GetRows().Single().BindedObject;
                Assert.Equal("Kundenname", row["HelpLinkRefText"]);
                Assert.True((bool)formType.GetProperty("Modified").GetValue(form, null));
            }
        }

        /// <summary>
        /// Looks the field up on the runtime type of the form, non-public instance fields only. For
        /// an unknown name GetField returns null, and the call to GetValue then throws.
        /// </summary>
        private static object Field(object form, string name)
        {
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// The help designer's data issues (HelpDataIssues) on a form "Kundenstamm" with the text box "textBoxName", in a
        /// work item whose root holds the help manager and a type catalog of the help's assembly.
        /// </summary>
        private static object NewHelpDataIssues(Type issuesType, out Torderel.Framework.PresentationModel.UIWorkItem workItem,
            out HelpManager helpManager, out Form top, out TextBox textBox)
        {
            workItem = new Torderel.Framework.PresentationModel.UIWorkItem();
            helpManager = new HelpManager();
            // The help manager and the type catalog are registered in the root work item's
            // services, where the designer's code is expected to find them.
            workItem.RootWorkItem.Services.Add<IHelpManager>(helpManager);
            var catalog = new Torderel.Framework.Collections.TypeCatalog();
            // The catalog holds the types of the help manager's assembly.
            catalog.RegisterAssembly(typeof(HelpManager).Assembly);
            workItem.RootWorkItem.Services.Add<Torderel.Framework.Collections.ITypeCatalog>(catalog);

            top = new Form { Name = "Kundenstamm" };
            textBox = new TextBox { Name = "textBoxName" };
            top.Controls.Add(textBox);

            // Passes the work item, form and text box, the order used when building the designer
            // forms, with null as the third argument.
            return Activator.CreateInstance(issuesType, workItem, top, null);
        }
    }
}
