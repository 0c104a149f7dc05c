/*
 * Turns a template XML string into a result of type T.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface ITemplateResultWrapper<T>
    {
        T Wrap(string xml);
    }
}
