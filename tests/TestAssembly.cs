using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Xunit.Sdk;

// WinForms and GDI+ under Mono are not safe to use from several test classes at once: run the classes one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The programs started in this process make their folders the process's current directory, and the Telemodul deletes
// its working folder when it ends: each test starts in the tests' own folder, as a program started alone would.
[assembly: Irw.Tests.StartsInTheTestFolder]

namespace Irw.Tests
{
    public sealed class StartsInTheTestFolderAttribute : BeforeAfterTestAttribute
    {
        /// <summary>
        /// Gets or sets whether a program runs its message loop on a thread of this process across tests (the COM
        /// starter's collection). Mono raises Application.Idle for every handler of the process on every thread that
        /// pumps: the clean-up below would run that program's idle handlers on the test thread, beside its own thread.
        /// </summary>
        public static bool ProgramRunning { get; set; }

        public override void Before(MethodInfo methodUnderTest)
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            if (!ProgramRunning)
            {
                RunOutEndedPrograms();
            }
        }

        /// <summary>
        /// Runs out on this thread what programs ended earlier in this process left behind, before a test or a program
        /// that a collection starts for its tests.
        /// </summary>
        public static void RunOutEndedPrograms()
        {
            // A program that an earlier test started and ended before its third idle time leaves the AppFrame's help
            // work item counting idle times (HelpWorkItem), and other idle handlers: they run out here, on work items
            // already ended, and not in the next test's message loop; what they throw there is theirs.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    Application.RaiseIdle(EventArgs.Empty);
                }
                catch (Exception)
                {
                }
            }

            // A program whose message loop has ended calls Application.Exit once more (ApplicationLauncherBase
            // .OnShutdownApplicationExit); Mono posts that quit message to the queue of the process's first window
            // thread, where the next modal loop (a message box, a dialog) takes it and ends at once, unshown. The
            // messages left in this thread's queue are handled here, up to and with such a quit message.
            try
            {
                Application.DoEvents();
            }
            catch (Exception)
            {
            }
        }
    }
}
