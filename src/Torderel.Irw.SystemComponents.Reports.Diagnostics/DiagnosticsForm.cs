namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    using System.Windows.Forms;

    /// <summary>
    /// The stand-alone window of the reports diagnostics. The work item shows its view in the
    /// shell's workspace and only closes and disposes a window of this kind when one is open.
    /// </summary>
    internal class DiagnosticsForm : Form
    {
    }
}
