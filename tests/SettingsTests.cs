/*
 * Opens the individual-settings dialog from the running program's menu action. It checks the
 * dialog's size and that each property-grid page edits the same settings group object the
 * controller holds. The dialog is found by polling the open forms every 100 ms, 300 times (about
 * 30 seconds). On the dialog's thread it reads the size and walks the category list of the
 * PrgEinstellungenView, recording each OptionenSettingsView page's SelectedObject. It then takes
 * the five groups from the view's controller and cancels the dialog. The assertions run afterwards
 * on the test thread, using values copied out of the Invoke block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The settings, opened from the menu of the running program (the one the COM starter's tests start).
    /// </summary>
    [Collection("ComStarter")]
    public class SettingsTests
    {
        private readonly ComStarterTests.StartedStarter starter;

        public SettingsTests(ComStarterTests.StartedStarter starter)
        {
            this.starter = starter;
        }

        /// <summary>
        /// Extras > Individuelle Einstellungen: the dialog opens at its minimum size at least, and each page that
        /// edits a whole settings group shows in its property grid the group that the dialog saves on OK.
        /// </summary>
        [Fact]
        public void EveryPageOfTheIndividualSettingsEditsTheGroupTheDialogSaves()
        {
            Assert.Null(this.starter.Failure);
            Form shell = (Form)ApplicationInstance.RootWorkItem.Services.Get<IShellManager>().StandardShellWorkspace.MainWindow.PlatformObject;
            IAction action = ApplicationInstance.RootWorkItem.Services.Get<IActionManager>().GetAction("Others.IndividualSettings");

            // Queued rather than invoked, so the test thread does not wait on Execute while the
            // dialog is open.
            shell.BeginInvoke(new MethodInvoker(action.Execute));
            Form dialog = null;
            // Stops as soon as a form with the caption appears, or after 300 tries; visibility is
            // not checked here.
            for (int i = 0; i < 300 && dialog == null; i++)
            {
                Thread.Sleep(100);
                dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Individuelle Einstellungen");
            }

            Assert.NotNull(dialog);
            Size size = Size.Empty;
            object[] groups = null;
            var shown = new List<object>();
            dialog.Invoke(new MethodInvoker(() =>
            {
                // Read on the dialog's thread; the local variables carry the values out of the
                // Invoke block.
                size = dialog.Size;
                // Single fails if the dialog holds no PrgEinstellungenView or more than one.
                PrgEinstellungenView view = Find<PrgEinstellungenView>(dialog).Single();
                ListBox pages = Find<ListBox>(view).First(l => l.Name == "listBoxOptionCategories");
                DeckWorkspace deck = Find<DeckWorkspace>(view).Single();
                for (int index = 0; index < pages.Items.Count; index++)
                {
                    pages.SelectedIndex = index;
                    if (deck.ActiveSmartPart is OptionenSettingsView)
                    {
                        // The grid's SelectedObject is the settings object the page edits, and the
                        // last assertion compares it with the controller's groups.
                        shown.Add(Find<PropertyGrid>(deck.ActiveSmartPart).First().SelectedObject);
                    }
                }

                PrgEinstellungenController controller = view.Controller;
                // The order here must match the order of the pages in the list, because the
                // comparison below is element by element.
                groups = new object[] { controller.UserSettingsVerfahren, controller.UserSettingsDataPfade, controller.UserSettingsDataAusgabe, controller.UserSettingsDataBerater, controller.UserSettingsDataUebermittler };
                ((Button)dialog.CancelButton).PerformClick();
            }));

            // The size text is the failure message, so a too-small dialog reports its actual width
            // and height.
            Assert.True(size.Width >= 950 && size.Height >= 720, size.ToString());
            Assert.DoesNotContain(null, groups);
            // Equal compares the two sequences position by position with default equality, so both
            // order and count must agree.
            Assert.Equal(groups, shown);
        }

        /// <summary>
        /// Recursive depth-first search: each control is yielded before its own descendants.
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
