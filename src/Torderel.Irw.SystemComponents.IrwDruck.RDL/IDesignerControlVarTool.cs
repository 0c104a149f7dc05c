/*
 * Exposes a single read-write string property, Anwendung.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    public interface IDesignerControlVarTool
    {
        string Anwendung { get; set; }
    }
}
