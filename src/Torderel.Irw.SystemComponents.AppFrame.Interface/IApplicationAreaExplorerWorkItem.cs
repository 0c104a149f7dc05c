/*
 * Contract for running the explorer for one application area key.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    public interface IApplicationAreaExplorerWorkItem {
        void Run (string applicationAreaKey);
    }
}
