using Torderel.Framework.PresentationModel.ToolWindows;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Controls the theatre mode of the given tool window host.
    /// </summary>
    public interface ITheatreModeWorkItem
    {
        /// <summary>
        /// Startet die Funktion zum steuern des Theatermode vom TWH
        /// </summary>
        void Run(IToolWindowHost twh);
    }
}
