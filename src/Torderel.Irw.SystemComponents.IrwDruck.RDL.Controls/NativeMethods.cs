namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Window style bits the controls of the RDL editor set in their CreateParams.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>A thin-line border (WS_BORDER).</summary>
        internal const int WS_BORDER = 0x00800000;

        /// <summary>A sunken 3D edge (WS_EX_CLIENTEDGE).</summary>
        internal const int WS_EX_CLIENTEDGE = 0x00000200;
    }
}
