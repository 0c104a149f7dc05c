using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ExplCom;

namespace ExplComHost
{
    /// <summary>
    /// Calls the ExplCom wrapper (<see cref="ExplComFu"/>) as a caller of the native explorer window
    /// library would: creates a workspace, adds the root and three folders (each tree element holds the
    /// caller's key), reads an element back, fills a virtual list of transmissions, connects it to the
    /// root, shows and closes the window and releases everything, printing each result and what the
    /// window asks the callbacks. The window itself (the stand-in's text form) goes to stdout as well.
    /// </summary>
    internal static class Program
    {
        /// <summary>The names of the tree elements by the key each element holds.</summary>
        private static readonly Dictionary<int, string> Folders = new Dictionary<int, string>
        {
            { 1, "Übertragungen" }, { 2, "2025" }, { 3, "2026" }, { 4, "November" },
        };

        /// <summary>The headers and rows of the list.</summary>
        private static readonly string[] Columns = { "Art", "Zeitraum", "Status" };

        private static readonly string[][] Rows =
        {
            new[] { "UStVA", "10/2026", "gesendet" },
            new[] { "UStVA", "11/2026", "offen" },
            new[] { "LStA", "11/2026", "Fehler" },
        };

        // The library calls these back as long as the workspace lives, so they are held here.
        private static readonly CallBack_FuFrame Frame = OnFrame;
        private static readonly CallBack_FuList List = OnList;
        private static readonly CallBack_FuTree Tree = OnTree;

        private static int Main()
        {
            IntPtr workspace = ExplComFu.CreateWorkSpace(16, sizeof(int), 100, sizeof(int));
            Console.WriteLine("CreateWorkSpace: " + (workspace != IntPtr.Zero));
            Console.WriteLine("AddRootAndInitWorkspace: " + WithElem(1, elem => ExplComFu.AddRootAndInitWorkspace(
                workspace, IntPtr.Zero, Frame, List, null, Tree, elem, (uint)ExplMode.OwnMessageLoop)));
            Console.WriteLine("AddOneTreeElemToWorkspace 2025: " + WithElem(2, elem => ExplComFu.AddOneTreeElemToWorkspace(workspace, elem, 1)));
            Console.WriteLine("AddOneTreeElemToWorkspace 2026: " + WithElem(3, elem => ExplComFu.AddOneTreeElemToWorkspace(workspace, elem, 1)));
            Console.WriteLine("AddOneTreeElemToWorkspace November: " + WithElem(4, elem => ExplComFu.AddOneTreeElemToWorkspace(workspace, elem, 2)));
            IntPtr third = ExplComFu.GetPointerToTreeElemFromTreeElemIndexInWorkspace(workspace, 3);
            Console.WriteLine("GetPointerToTreeElemFromTreeElemIndexInWorkspace 3: key " + Marshal.ReadInt32(third));

            IntPtr list = ExplComFu.CreateCFLL(100, sizeof(int), IntPtr.Zero, List, null);
            Console.WriteLine("SetSizeOfVirtualListInCFLL: " + ExplComFu.SetSizeOfVirtualListInCFLL(list, (uint)Rows.Length));
            IntPtr root = ExplComFu.GetPointerToTreeElemFromTreeElemIndexInWorkspace(workspace, 0);
            Console.WriteLine("ConnectElemsToTreeFromFLL: " + ExplComFu.ConnectElemsToTreeFromFLL(list, workspace, root));

            Console.WriteLine("ToggleWindow On: " + ExplComFu.ToggleWindow(workspace, (uint)ExplWindow.On));
            Console.WriteLine("ToggleWindow Off: " + ExplComFu.ToggleWindow(workspace, (uint)ExplWindow.Off));
            Console.WriteLine("DisconnectFromTreeWithFLL: " + ExplComFu.DisconnectFromTreeWithFLL(list, workspace, root));
            Console.WriteLine("ReleaseFLL: " + ExplComFu.ReleaseFLL(list));
            Console.WriteLine("ReleaseWorkSpace: " + ExplComFu.ReleaseWorkSpace(workspace));
            return 0;
        }

        /// <summary>Hands the library a tree element holding the key (the library keeps a copy).</summary>
        private static int WithElem(int key, Func<IntPtr, int> add)
        {
            IntPtr elem = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                Marshal.WriteInt32(elem, key);
                return add(elem);
            }
            finally
            {
                Marshal.FreeHGlobal(elem);
            }
        }

        private static int OnFrame(ExplNotifyInfo info)
        {
            Console.WriteLine("  frame asks " + (ExplNotifyFrame)info.NotifyCode);
            switch ((ExplNotifyFrame)info.NotifyCode)
            {
                case ExplNotifyFrame.WndHeader:
                    info.Text = "RWTelemodulPro - Übertragungen";
                    break;
                case ExplNotifyFrame.TreeHeader:
                    info.Text = "Ordner";
                    break;
                case ExplNotifyFrame.ListHeader:
                    info.Text = Rows.Length + " Übertragungen";
                    break;
            }
            return 0;
        }

        private static int OnTree(ExplNotifyInfo info)
        {
            int key = Marshal.ReadInt32(info.Elem);
            Console.WriteLine("  tree asks " + (ExplNotifyTree)info.NotifyCode + " for element " + info.Index + " (key " + key + ")");
            if (info.NotifyCode == (int)ExplNotifyTree.GetStringAndImage)
            {
                info.Text = Folders[key];
                info.Image = (int)(key == 1 ? ExplTreeImage.Database : ExplTreeImage.YellowFolder);
            }
            return 0;
        }

        private static int OnList(ExplNotifyInfo info)
        {
            if (info.NotifyCode == (int)ExplNotifyList.ColumnCount)
            {
                Console.WriteLine("  list asks ColumnCount");
                return Columns.Length;
            }
            if (info.NotifyCode >= (int)ExplNotifyList.HeaderOffset)
            {
                info.Text = Columns[info.NotifyCode - (int)ExplNotifyList.HeaderOffset];
                Console.WriteLine("  list asks header " + info.Index);
            }
            else if (info.NotifyCode >= (int)ExplNotifyList.ColumnOffset)
            {
                info.Text = Rows[info.Index][info.NotifyCode];
                Console.WriteLine("  list asks row " + info.Index + " column " + info.NotifyCode);
            }
            return 0;
        }
    }
}
