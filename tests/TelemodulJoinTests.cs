using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Torderel.Irw.SystemComponents.AppFrame.Workflow;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The welcome screen's buttons reach the controller's topics and the program's actions that the
    /// welcome work item runs (its help, the exit), in the program's root as <see cref="TelemodulJobsTests"/> builds it.
    /// </summary>
    public partial class TelemodulJobsTests
    {
        [Fact]
        public void JoinWelcomeViewHelpButtonRunsTheProgramsHelpWhichHasNoHelpForIt()
        {
            // The profile's work items that hold the help and exit actions.
            this.root.WorkItems.AddNew<HelpWorkItem>().Run();
            this.root.WorkItems.AddNew<AppFrameEntryPointWorkItem>();
            WelcomeWorkItem welcome = this.NewWelcome();
            WelcomeView view = welcome.Items.OfType<object>().Select(i => i is KeyValuePair<string, object> ? ((KeyValuePair<string, object>)i).Value : i).OfType<WelcomeView>().Single();

            // The shell's window is not shown (see NewWelcome), so the button is clicked as the window system would.
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view.Controls["panelButtons"].Controls["buttonHelp"], new object[] { EventArgs.Empty });

            Assert.Equal(new[] { "Torderel.Irw.Basis.44032" }, this.messages.Messages.Select(m => m.MessageId));
            Assert.Equal("Für diesen Bereich ist keine Hilfe verfügbar.", this.messages.Messages[0].Text);
        }
    }
}

namespace Irw.Tests
{
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// The COM starter's calls with a database info string (examples/TelemodulHost --db), which switch the
    /// program's context to the data path the host names before they store and send the case.
    /// </summary>
    [Collection("DatabaseMode")]
    public class TelemodulJoinDatabaseInfoTests : IClassFixture<DatabaseModeTests.StartedInDatabaseMode>
    {
        private readonly DatabaseModeTests.StartedInDatabaseMode started;

        public TelemodulJoinDatabaseInfoTests(DatabaseModeTests.StartedInDatabaseMode started)
        {
            this.started = started;
        }

        [Fact]
        public void ACaseHandedOverWithADatabaseInfoIsStoredAsARowOfItsClientInThatContext()
        {
            string xml = Path.Combine(this.started.Directory, "UStVA-Kontext.xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/TelemodulHost/UStVA-2026-11.xml"), xml);
            var info = new ProcessStartInfo("mono", string.Format("\"{0}\" --db \"{1}\" \"{2}\" 2 12 345 20260101",
                Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/TelemodulHost/bin/Debug/net48/TelemodulHost.exe")),
                Path.Combine(this.started.Directory, "kanzlei"), xml))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["HOME"] = Path.Combine(this.started.Directory, "home");
            string output;
            using (Process host = Process.Start(info))
            {
                output = host.StandardOutput.ReadToEnd();
                Assert.True(host.WaitForExit(180000), "the host did not end");
                Assert.True(host.ExitCode == 0, output);
            }

            Assert.Contains("UStVA-Kontext.xml, " + Path.Combine(this.started.Directory, "kanzlei") + ", 2, 12, 345, 20260101) = 0", output);
            Assert.Contains("IsDatenbankModusAktiv() = 1", output);
            object[] row = Assert.Single(this.started.Query("SELECT MdtId, WJ, Berater, Mandant FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-Kontext.eor'"));
            Assert.Equal(new object[] { 2, 20260101, 12, 345 }, row);
        }
    }
}
