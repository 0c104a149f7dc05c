using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Xunit;

namespace Irw.Tests
{
    /// <summary>The RTF preview (protocol setting 2) closed by the user, as its tab's close button closes it.</summary>
    public partial class TelemodulJobsTests
    {
        [Fact]
        public void ClosingTheRtfPreviewDisposesItOnce()
        {
            this.SaveSettings<OptionenVerfahrenUserSettings>("OptionenVerfahrenUserSettings.Prg", "UserRWT", s =>
            {
                s.RadioUebermittlungsVerfahrenNeu = 2;
                s.RadioUebermittlungsProtokollNeu = 2;
            });
            WelcomeWorkItem welcome = this.NewWelcome();
            this.Choose(welcome, this.WriteCase("Fall.xml", "9181"));
            this.Execute("Torderel.Irw.RWTelemodulPro.User.Preview");
            var shown = new Queue<Control>(new[] { (Control)this.shell.MainWindow.PlatformObject });
            RtfView preview = null;
            while (preview == null && shown.Count > 0)
            {
                Control control = shown.Dequeue();
                preview = control as RtfView;
                foreach (Control child in control.Controls)
                {
                    shown.Enqueue(child);
                }
            }

            Assert.NotEqual(IntPtr.Zero, preview.Handle);

            // The welcome work item disposes the closed smart part; its window's WM_DESTROY must not dispose it again.
            this.shell.Close(preview);

            Assert.True(preview.IsDisposed);
        }
    }
}
