using System;
using System.Reflection;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Xunit;

namespace Irw.Tests
{
    /// <summary>The Telemodul's check of the case chosen in the welcome list, against the ERiC stand-in.</summary>
    public partial class TelemodulJobsTests
    {
        [Fact]
        public void CheckActionPassesACompleteCaseAndReportsAWrongTaxNumber()
        {
            WelcomeWorkItem welcome = this.NewWelcome();
            this.Choose(welcome, this.WriteCase("Gut.xml", "9181"));
            // The preview loads the ERiC libraries as the start of the welcome screen does (no protocol is set).
            this.Execute("Torderel.Irw.RWTelemodulPro.User.Preview");
            string good = CloseMessageBoxesWhile(() => this.Execute("Torderel.Irw.RWTelemodulPro.User.Check"));
            this.Choose(welcome, this.WriteCase("Falsch.xml", "9981"));
            string wrong = CloseMessageBoxesWhile(() => this.Execute("Torderel.Irw.RWTelemodulPro.User.Check"));

            object passed = typeof(WelcomeWorkItem).Assembly.GetType("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow.Resource", true)
                .GetProperty("WelcomeWorkItem_OnCheckClicked_Validierung_OK_", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.Equal(passed + Environment.NewLine, good);
            Assert.Contains("<Feldidentifikator>Steuernummer</Feldidentifikator>", wrong);
            Assert.DoesNotContain("Kz09", wrong);
        }
    }
}
