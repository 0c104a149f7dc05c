/*
 * Holds four string keys for cut, paste options, copy and delete, each prefixed with RDLView.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.GlobalShares
{
    public static class ActionConstants
    {
        public const string RdlViewCutElement = "RDLView.Cut";
        public const string RdlViewPasteElement = "RDLView.PasteOptions";
        public const string RdlViewCopyElement = "RDLView.Copy";
        public const string RdlViewDeleteElement = "RDLView.Delete";
    }
}
