using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ExplCom;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Runs alone: the window is read from the process's standard output, which the other tests' libgdiplus writes to.
    /// </summary>
    [CollectionDefinition("ExplCom", DisableParallelization = true)]
    public class ExplComCollection
    {
    }

    /// <summary>
    /// The ExplCom wrapper over the native explorer window library, run through the library's stand-in
    /// (stubs/ExplCom, built by gcc and copied as libLExplorDRAVARA.so beside RWTelemodulPro.exe).
    /// </summary>
    [Collection("ExplCom")]
    public class ExplComTests
    {
        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        [DllImport("libc")]
        private static extern int fflush(IntPtr stream);

        /// <summary>
        /// The workspace keeps copies of the caller's tree elements; shown, the window asks the tree
        /// callback for each element (with the element and its index), the list callback for the
        /// columns its ColumnCount answer names and the cells of each row of the list connected to
        /// the root, and shows the texts the callbacks gave back; hidden, it tells the frame it closed.
        /// </summary>
        [Fact]
        public void ShownWindowAsksTheCallbacksAndShowsTheirTexts()
        {
            List<string> asked = new List<string>();
            CallBack_FuFrame frame = info =>
            {
                asked.Add("frame " + info.NotifyCode);
                info.Text = "Titel " + info.NotifyCode;
                return 0;
            };
            CallBack_FuTree tree = info =>
            {
                asked.Add("tree " + info.NotifyCode + " " + info.Index + " " + Marshal.ReadInt32(info.Elem));
                info.Text = "Ordner" + Marshal.ReadInt32(info.Elem);
                info.Image = (int)ExplTreeImage.Mandant;
                return 0;
            };
            CallBack_FuList list = info =>
            {
                asked.Add("list " + info.NotifyCode + " " + info.Index);
                info.Text = "Zelle" + info.NotifyCode + "." + info.Index;
                return info.NotifyCode == (int)ExplNotifyList.ColumnCount ? 2 : 0;
            };
            IntPtr elem = Marshal.AllocHGlobal(sizeof(int));
            IntPtr workspace = ExplComFu.CreateWorkSpace(8, sizeof(int), 100, sizeof(int));
            Marshal.WriteInt32(elem, 10);
            Assert.Equal(0, ExplComFu.AddRootAndInitWorkspace(workspace, IntPtr.Zero, frame, list, null, tree, elem, (uint)ExplMode.NoHeaderOverTree));
            Marshal.WriteInt32(elem, 11);
            Assert.Equal(1, ExplComFu.AddOneTreeElemToWorkspace(workspace, elem, 1));
            Marshal.WriteInt32(elem, 12);
            Assert.Equal(2, ExplComFu.AddOneTreeElemToWorkspace(workspace, elem, 2));
            Marshal.FreeHGlobal(elem);
            Assert.Equal(11, Marshal.ReadInt32(ExplComFu.GetPointerToTreeElemFromTreeElemIndexInWorkspace(workspace, 1)));
            IntPtr fixLenList = ExplComFu.CreateCFLL(10, 16, IntPtr.Zero, list, null);
            Assert.Equal(0, ExplComFu.SetSizeOfVirtualListInCFLL(fixLenList, 2));
            Assert.Equal(0, ExplComFu.ConnectElemsToTreeFromFLL(fixLenList, workspace, ExplComFu.GetPointerToTreeElemFromTreeElemIndexInWorkspace(workspace, 0)));

            string window = Path.GetTempFileName();
            fflush(IntPtr.Zero);
            int stdout = dup(1);
            using (FileStream file = new FileStream(window, FileMode.Create))
            {
                dup2(file.SafeFileHandle.DangerousGetHandle().ToInt32(), 1);
                Assert.Equal(1, ExplComFu.ToggleWindow(workspace, (uint)ExplWindow.Toggle));
                dup2(stdout, 1);
            }
            Assert.Equal(new[]
            {
                "tree 1 0 10", "frame -3", "tree 0 0 10", "tree 0 1 11", "tree 0 2 12",
                "list -1 0", "frame -8", "list 4096 0", "list 4097 1", "list 0 0", "list 1 0", "list 0 1", "list 1 1",
            }, asked);
            Assert.Equal(new[]
            {
                "[Titel -3]", "> Ordner10 (10)", "  - Ordner11 (10)", "    - Ordner12 (10)",
                "Titel -8", "Zelle4096.0 | Zelle4097.1", "Zelle0.0 | Zelle1.0", "Zelle0.1 | Zelle1.1",
            }, File.ReadAllLines(window));
            File.Delete(window);

            asked.Clear();
            Assert.Equal(0, ExplComFu.ToggleWindow(workspace, (uint)ExplWindow.Off));
            Assert.Equal(new[] { "frame -10" }, asked);
            Assert.Equal(0, ExplComFu.ReleaseFLL(fixLenList));
            Assert.Equal(0, ExplComFu.ReleaseWorkSpace(workspace));
            GC.KeepAlive(frame);
            GC.KeepAlive(tree);
            GC.KeepAlive(list);
        }
    }
}
