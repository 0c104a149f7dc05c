using Torderel.Framework.ActionModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// The action manager with removal by level, key and owner.
    /// </summary>
    public interface IExtendedActionManager
    {
        /// <summary>Adds an action target in a new context of the level.</summary>
        IActionTarget AddActionTarget(string actionContextLevel, string actionKey, CommandExecuter executer);

        /// <summary>Removes the action targets of the key bound to the instance.</summary>
        void RemoveActionTarget(string actionContextLevel, string actionKey, object actionContextInstance);

        /// <summary>Adds an action status in a new context of the level.</summary>
        IActionStatus AddActionStatus(string actionContextLevel, string actionKey, CommandStatusQueryExecuter executer);

        /// <summary>Removes the action statuses of the key bound to the instance.</summary>
        void RemoveActionStatus(string actionContextLevel, string actionKey, object actionContextInstance);
    }
}
