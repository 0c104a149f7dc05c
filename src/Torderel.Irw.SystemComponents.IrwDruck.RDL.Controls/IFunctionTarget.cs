/*
 * An internal contract with a single parameterless void method, Function.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    internal interface IFunctionTarget
    {
        void Function();
    }
}
