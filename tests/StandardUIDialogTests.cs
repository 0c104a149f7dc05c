using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Presentation;
using Torderel.Irw.SystemComponents.StandardUI.Workflow;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// StandardUI: dialogs. The password dialog of the password checker work item (the secret of its
    /// check is not in the sources, so a password typed into the dialog is refused), and the wait dialog that
    /// runs on a thread of its own while its caller sets its text and steps.
    /// </summary>
    public class StandardUIDialogTests
    {
        [Fact]
        public void AWaitDialogInItsOwnThreadTakesTheCallersTextAndStepsAndCloses()
        {
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            IWaitDialogInOwnThread dialog = new WaitDialogManager().CreateWaitDialogInOwnThread(
                root.WorkItems.AddNew<UIWorkItem>(), ProgressStyle.Progress, false, false, false);
            var form = (Form)dialog.PlatformObject;
            string text = null;
            int step = 0;
            Task caller = Task.Run(() =>
            {
                dialog.Show();
                SpinWait.SpinUntil(() => form.Visible, TimeSpan.FromSeconds(10));
                Thread.Sleep(300);

                // Sent to the dialog's thread (through the context it took when its form was shown).
                dialog.MaximumSteps = 3;
                dialog.StatusText = "Fall 1 von 3";
                dialog.CurrentStep = 1;
                text = dialog.StatusText;
                step = dialog.CurrentStep;
                dialog.Close();
            });

            Assert.True(caller.Wait(TimeSpan.FromSeconds(30)), "the caller hangs in a call to the wait dialog's thread");
            Assert.Equal("Fall 1 von 3", text);
            Assert.Equal(1, step);
            Assert.True(SpinWait.SpinUntil(() => !form.Visible, TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void AnAsyncWaitDialogWithAShowDelayHandsBackTheTaskOfAnOperationThatFailsAtOnce()
        {
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            Task operation = null;
            Exception failure = null;

            // The dialog takes the scheduler of the creating thread's context: made on a thread of its own.
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                try
                {
                    IWaitDialogForAsyncOperation dialog = new WaitDialogManager().CreateWaitDialogForAsyncOperation(
                        root.WorkItems.AddNew<UIWorkItem>(), ProgressStyle.Progress, false);
                    dialog.ShowDelayMs = 5000;
                    operation = dialog.Show(() => { throw new InvalidOperationException("Fall 1 fehlt"); });
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(30)), "the wait dialog's Show did not return");

            // The operation ended before the delay: no dialog, and the caller gets the failed task, not a throw.
            Assert.Null(failure);
            Assert.True(operation.IsFaulted);
            Assert.Equal("Fall 1 fehlt", operation.Exception.InnerException.Message);
        }

        [Fact]
        public void ThePasswordDialogRefusesAPasswordAndTheWorkItemReportsItInvalid()
        {
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            root.Services.Add<IActionManager>(new ActionManager());
            root.Services.Add<ICommandBarManager>(new CommandBarManager());
            root.Services.Add<ISmartPartManager>(new SmartPartManager());

            bool refusedInTheDialog = false, ended = false, closedHere = false;
            Form dialog = null;
            Thread dialogThread = null;
            EventHandler drive = (sender, e) =>
            {
                // Mono raises Idle on every thread with a message loop: only the dialog's own thread drives it.
                if (Thread.CurrentThread != dialogThread)
                {
                    return;
                }

                dialog = dialog ?? Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Passworteingabe");
                TextBox password = dialog == null ? null : Descendants(dialog).OfType<TextBox>().FirstOrDefault();
                Button button = dialog == null ? null : Descendants(dialog).OfType<Button>().FirstOrDefault();
                if (password == null || button == null || !dialog.Visible)
                {
                    return;
                }

                if (password.Enabled)
                {
                    // The first click checks the password; a refused one locks the input and offers to end.
                    password.Text = "geheim";
                    button.PerformClick();
                    refusedInTheDialog = !password.Enabled && button.Text == "Beenden" &&
                        Descendants(dialog).OfType<Label>().Any(l => l.Text == "Passwort ungültig" && l.Visible);
                }
                else if (!ended)
                {
                    ended = true;
                    button.PerformClick();
                }
                else
                {
                    // The work item did not close its dialog: closed here so that the test ends.
                    closedHere = true;
                    dialog.Close();
                }
            };

            // The dialog runs its modal loop on a thread of its own, where no message of an earlier test waits.
            bool passwordValid = true;
            Exception failure = null;
            var thread = new Thread(() =>
            {
                dialogThread = Thread.CurrentThread;
                Application.Idle += drive;
                try
                {
                    var checker = root.WorkItems.AddNew<KrPwdPasswortCheckerWorkItem>();
                    checker.Run();
                    passwordValid = ((IKrPwdPasswortCheckerWorkItem)checker).IsPasswortValid();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                finally
                {
                    Application.Idle -= drive;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the password dialog did not end");
            Assert.Null(failure);
            Assert.True(refusedInTheDialog);
            Assert.False(passwordValid);
            Assert.False(closedHere);
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
