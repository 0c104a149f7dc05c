using Torderel.Framework.PresentationModel.ToolWindows;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Controls the window mode of the given tool window host.
    /// </summary>
    public interface IRotationModeWorkItem
    {
        /// <summary>
        /// Startet die Funktion zum steuern des WindowMode vom TWH
        /// </summary>
        void Run(IToolWindowHost twh);
    }
}
