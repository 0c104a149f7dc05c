using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// A navigator that is embedded in a workspace; set DefaultWorkspaceKey before calling Run.
    /// </summary>
    public interface IDetailsNavigatorWorkItem : IDetailsNavigator
    {
        /// <summary>
        /// The workspace the navigator view is placed in at Run.
        /// </summary>
        string DefaultWorkspaceKey { get; set; }

        /// <summary>
        /// Start des LateBinding.
        /// </summary>
        void Run();

        /// <summary>
        /// Liefert das SmartPart eines angezeigten Details.
        /// </summary>
        ISmartPart GetDetailsSmartPart();

        /// <summary>
        /// Liefert das SmartPart eines angezeigten Details einer Page.
        /// </summary>
        ISmartPart GetDetailsSmartPart(string pageKey);
    }
}
