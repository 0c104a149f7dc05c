using System;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// A navigator that is embedded in a workspace; set DefaultWorkspaceKey before calling Run.
    /// </summary>
    public interface IPropertyNavigatorWorkItem : IPropertyNavigator
    {
        /// <summary>
        /// The workspace the navigator view is placed in at Run.
        /// </summary>
        string DefaultWorkspaceKey { get; set; }

        /// <summary>
        /// Event für PropertySelected.
        /// </summary>
        event EventHandler<PropertyNavigatorSelectedPropertyEventArgs> PropertySelected;
        
        /// <summary>
        /// Start des LateBinding.
        /// </summary>
        void Run();

        /// <summary>
        /// Liefert das SmartPart einer angezeigten Property.
        /// </summary>
        ISmartPart GetPropertySmartPart();

        /// <summary>
        /// Liefert das SmartPart einer angezeigten Property einer Page.
        /// </summary>
        ISmartPart GetPropertySmartPart(string pageKey);
    }
}
