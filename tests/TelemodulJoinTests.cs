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
    /// Issue 33: the welcome screen's buttons reach the controller's topics and the program's actions that the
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
