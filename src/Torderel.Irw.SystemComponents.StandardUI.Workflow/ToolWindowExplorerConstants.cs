/*
 * Holds the key strings under which the explorer's tool window group, host, zone and workspaces
 * are registered, plus the state keys for its host and parent workspace.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
  using System.Windows.Forms;

  using Microsoft.Win32;

  using Torderel.Framework.PresentationModel.ToolWindows;

  internal static class ToolWindowExplorerConstants
  {
    public static string ExplorerToolWindowGroup = "Torderel.Irw.Kernel.ToolWindowGroup";
    public static string ExplorerToolWindowHost = "Torderel.Irw.Kernel.ToolWindowHostForExplorerWorkItem";
    public static string ExplorerToolWindowHostStateKey = "Torderel.Irw.Kernel.ToolWindowExplorerHostKey";
    public static string ExplorerToolWindowParentWorkspaceKey = "Torderel.Irw.Kernel.ToolWindowExplorerParentWorkspaceKey";
    public static string ExplorerToolWindowZone = "Torderel.Irw.Kernel.ToolWindowZone";
    public static string ToolWindowWorkspaceKey = "Torderel.Irw.Kernel.ToolWindowWorkspaceForExplorerWorkItem";
  }
}
