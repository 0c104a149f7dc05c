/*
 * Five values: none, the start and end of a block, and the start and end of a page.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    /// <summary>
    /// Für IRW und RendDLL.RendererImageViewer.RendererView.RDLImageRenderer.RendererData.EnumReportRendererType
    /// </summary>
    public enum RepeatType
    {
        None,
        BlockStart,
        BlockEnd,
        PageStart,
        PageEnd
    }
}
