using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// WinForms and GDI+ under Mono are not safe to use from several test classes at once: run the classes one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The COM starter's tests run the program for the whole collection; started after other programs of this process had
// ended, it ended unasked in some full runs on a busy machine (the cause is not found): its collection runs first.
[assembly: TestCollectionOrderer("Irw.Tests.ComStarterFirst", "Irw.Tests")]

// The programs started in this process make their folders the process's current directory, and the Telemodul deletes
// its working folder when it ends: each test starts in the tests' own folder, as a program started alone would.
[assembly: Irw.Tests.StartsInTheTestFolder]

namespace Irw.Tests
{
    public sealed class ComStarterFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return new DefaultTestCollectionOrderer().OrderTestCollections(testCollections).OrderBy(c => c.DisplayName == "ComStarter" ? 0 : 1);
        }
    }

    public sealed class StartsInTheTestFolderAttribute : BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            // A program that an earlier test started and ended before its third idle time leaves the AppFrame's help
            // work item counting idle times (016 HelpWorkItem), and other idle handlers: they run out here, on work items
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

            // A program whose message loop has ended calls Application.Exit once more (013 ApplicationLauncherBase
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
