using System.Collections.Generic;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.CommandBars;

namespace Torderel.Irw.SystemComponents.AppFrame.InternalShares
{
    /// <summary>
    /// What the configuration manager tells the application frame's own parts about the actions:
    /// which are excluded, which the user may arrange in the tree, and how action ids map to the
    /// ids of the access management and the licences.
    /// </summary>
    public interface IKonfigurationsManagerInternal
    {
        /// <summary>Keys of the actions that are left out.</summary>
        List<string> ExcludedActions { get; }

        /// <summary>The actions the user may arrange in the tree, by action id.</summary>
        Dictionary<string, CustomizeItem> TreeCustomizableActions { get; }

        /// <summary>Id of the access management entry of the action, or null.</summary>
        string GetIAMId(string actionId);

        /// <summary>Id of the licence the action needs, or null.</summary>
        string GetLicenseId(string actionId);

        /// <summary>Id of the action of the access management entry, or null.</summary>
        string GetActionId(string iamId);

        /// <summary>Whether the command bar entry (or one of its entries) is to be shown.</summary>
        bool CheckCommandBarControlTemplateForVisibleItem(ICommandBarControlTemplate commandBarControlTemplate);

        /// <summary>Whether the command bar entry (or one of its entries) is to be enabled.</summary>
        bool CheckCommandBarControlTemplateForEnabledItem(ICommandBarControlTemplate commandBarControlTemplate);
    }
}
