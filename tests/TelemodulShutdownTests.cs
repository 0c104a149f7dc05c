/*
 * Ends the program while a PDF preview is open and checks that the preview is disposed along with
 * the welcome work item. The test stores transfer settings, creates a welcome work item, chooses a
 * written case and runs the preview action. It then finds the PdfView by a breadth-first walk of
 * the shell window's controls, confirms it has a window, and terminates the root work item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Xunit;

namespace Irw.Tests
{
    /// <summary>The program's end (after a wrong PIN the program closes itself) with a PDF preview open.</summary>
    public partial class TelemodulJobsTests
    {
        [Fact]
        public void ProgramEndWithAPdfPreviewOpenClosesThePreviewWhileTheWelcomeScreenStillHoldsIt()
        {
            // The settings are written before the welcome work item is created, so that the work
            // item and the preview start from these values.
            this.SaveSettings<OptionenVerfahrenUserSettings>("OptionenVerfahrenUserSettings.Prg", "UserRWT", s =>
            {
                s.RadioUebermittlungsVerfahrenNeu = 2;
                s.RadioUebermittlungsProtokollNeu = 1;
            });
            WelcomeWorkItem welcome = this.NewWelcome();
            this.Choose(welcome, this.WriteCase("Fall.xml", "9181"));
            this.Execute("Torderel.Irw.RWTelemodulPro.User.Preview");
            // The preview shown in the shell's window, its window made as showing it makes it.
            var shown = new Queue<Control>(new[] { (Control)this.shell.MainWindow.PlatformObject });
            PdfView preview = null;
            // Breadth-first over the control tree, stopping at the first PdfView found.
            while (preview == null && shown.Count > 0)
            {
                Control control = shown.Dequeue();
                preview = control as PdfView;
                foreach (Control child in control.Controls)
                {
                    shown.Enqueue(child);
                }
            }

            // Reading Handle creates the native window if there is none yet, so the preview has a
            // window before the program ends.
            Assert.NotEqual(IntPtr.Zero, preview.Handle);

            // Terminating the root work item is the program's end; both checks below are made
            // after it returns.
            this.root.Terminate();

            Assert.Equal(WorkItemStatus.Terminated, welcome.Status);
            Assert.True(preview.IsDisposed);
        }
    }
}
