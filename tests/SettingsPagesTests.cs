/*
 * Opens the individual-settings dialog in the running program and reads back what each settings
 * page's property grid lists. The action is queued on the shell's UI thread, and the test thread
 * polls the open forms until the visible dialog appears. Then, on the dialog's own thread, it
 * selects every category in the list box in turn. For each page whose active smart part is an
 * OptionenSettingsView, it collects the labels of the grid's categories and of their child items.
 * The dialog is cancelled before the assertions run, so nothing is saved. Find supplies the
 * recursive control search that every lookup uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The property-grid pages of Extras > Individuelle Einstellungen in the running program (the one the COM
    /// starter's tests start): they list the settings of their group, not what the settings store leaves out (the
    /// bookkeeping property IsDirty, the service TmEnvironmentService of Pfade).
    /// </summary>
    [Collection("ComStarter")]
    public class SettingsPagesTests
    {
        /// <summary>
        /// Fixture shared by the ComStarter collection; a null Failure means the program it starts
        /// is up.
        /// </summary>
        private readonly ComStarterTests.StartedStarter starter;

        public SettingsPagesTests(ComStarterTests.StartedStarter starter)
        {
            this.starter = starter;
        }

        [Fact]
        public void PropertyGridPagesListTheSettingsWithoutIsDirtyOrTheirService()
        {
            Assert.Null(this.starter.Failure);
            Form shell = (Form)ApplicationInstance.RootWorkItem.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager>().StandardShellWorkspace.MainWindow.PlatformObject;
            IAction action = ApplicationInstance.RootWorkItem.Services.Get<IActionManager>().GetAction("Others.IndividualSettings");

            // BeginInvoke only queues the action and does not wait for it to return, so the test
            // thread is free to look for the dialog while it is open.
            shell.BeginInvoke(new MethodInvoker(action.Execute));
            Form dialog = null;
            // Polls for up to five minutes, assigning the match to dialog inside the lambda; only
            // a visible form with that caption counts.
            Assert.True(SpinWait.SpinUntil(() => (dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Individuelle Einstellungen" && f.Visible)) != null, TimeSpan.FromMinutes(5)));
            var labels = new List<string[]>();
            // Windows Forms controls must be used on the thread that created them; Invoke runs the
            // block there and waits until it ends.
            dialog.Invoke(new MethodInvoker(() =>
            {
                ListBox pages = Find<ListBox>(dialog).First(l => l.Name == "listBoxOptionCategories");
                DeckWorkspace deck = Find<DeckWorkspace>(dialog).Single();
                for (int index = 0; index < pages.Items.Count; index++)
                {
                    // The test relies on a change of selection switching the deck's active smart
                    // part before the next line reads it.
                    pages.SelectedIndex = index;
                    if (deck.ActiveSmartPart is OptionenSettingsView)
                    {
                        // PropertyGrid exposes only its selected item, so the walk up through
                        // Parent finds the root that holds all categories.
                        GridItem root = Find<PropertyGrid>((Control)deck.ActiveSmartPart).First().SelectedGridItem;
                        while (root.Parent != null)
                        {
                            root = root.Parent;
                        }

                        // Two levels only: a category with items A and B adds A, B and then the
                        // category's own label.
                        labels.Add(root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>().Concat(new[] { c })).Select(i => i.Label).ToArray());
                    }
                }

                ((Button)dialog.CancelButton).PerformClick();
            }));

            // Counts only the pages that showed an OptionenSettingsView, in list order, so
            // labels[0] is the first such page.
            Assert.Equal(5, labels.Count);
            Assert.Contains("RadioUebermittlungsVerfahrenNeu", labels[0]);
            Assert.All(labels, l => Assert.DoesNotContain("IsDirty", l));
            Assert.Contains(labels, l => l.Contains("StrDatenPfad"));
            Assert.All(labels, l => Assert.DoesNotContain("TmEnvironmentService", l));
        }

        /// <summary>
        /// Depth-first and lazy: a child is yielded before its own descendants, and First stops the
        /// walk at the first match.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control control)
            where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }

                foreach (T inner in Find<T>(child))
                {
                    yield return inner;
                }
            }
        }
    }
}
