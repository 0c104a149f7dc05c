using System;
using System.Collections.ObjectModel;

namespace Torderel.Framework.ActionModel
{
    /// <summary>
    /// Routes action keys to the action targets and statuses registered in the action context levels.
    /// </summary>
    public interface IActionManager
    {
        /// <summary>Gets the actions known to the manager.</summary>
        ReadOnlyCollection<IAction> Actions { get; }

        /// <summary>Gets the action context levels, from the most specific to the most general.</summary>
        ReadOnlyCollection<IActionContextLevel> ActionContextLevels { get; }

        /// <summary>Gets the action source hosts.</summary>
        ReadOnlyCollection<IActionSourceHost> ActionSourceHosts { get; }

        /// <summary>Gets the action with the given key, or null.</summary>
        IAction GetAction(string actionKey);

        /// <summary>Adds an action with the given key (or returns the one that exists).</summary>
        IAction AddNewAction(string actionKey);

        /// <summary>Removes an action.</summary>
        void RemoveAction(IAction action);

        /// <summary>Gets the action context level with the given key, or null when there is none.</summary>
        IActionContextLevel GetActionContextLevel(string key);

        /// <summary>Queries the status of the actions that concern the given item (an action, an action key,
        /// or an object that registered action statuses; null queries every action) and updates their status bindings.</summary>
        void QueryStatus(object item = null);

        /// <summary>Registers the [ActionTarget] methods of the item (and, for a work item, of its child work items);
        /// without an item, those of every item scanned before, so that work items added since are routed.</summary>
        void UpdateActionTargetRoutes(object item = null);

        /// <summary>Registers the [ActionStatus] methods of the item (and, for a work item, of its child work items);
        /// without an item, those of every item scanned before.</summary>
        void UpdateActionStatusRoutes(object item = null);

        /// <summary>Stores a parameter for the next execution of an action.</summary>
        ActionParameter AddNewActionParameter(string actionKey, object sender, object target, object data);

        /// <summary>Gets the parameter stored for an action, or null.</summary>
        ActionParameter GetActionParameter(string actionKey);

        /// <summary>Removes a stored parameter.</summary>
        void RemoveActionParameter(ActionParameter actionParameter);

        /// <summary>Adds an action source host.</summary>
        IActionSourceHost AddNewActionSourceHost(string key, object owner);

        /// <summary>Gets the action source host with the given key; creates it when it does not exist.</summary>
        IActionSourceHost GetActionSourceHost(string key, object owner);
    }

    /// <summary>
    /// The category of an action: the action manager that holds it.
    /// </summary>
    public interface IActionCategory
    {
        /// <summary>Gets the action manager of the category.</summary>
        IActionManager ActionManager { get; }
    }

    /// <summary>
    /// An action: a key that is routed to the targets of the active action contexts.
    /// </summary>
    public interface IAction
    {
        /// <summary>Gets the action key.</summary>
        string Key { get; }

        /// <summary>Gets the name (the action key).</summary>
        string Name { get; }

        /// <summary>Gets the category of the action: the manager that holds it.</summary>
        IActionCategory ActionCategory { get; }

        /// <summary>Gets the action target the action is routed to, or null.</summary>
        IActionTarget Target { get; }

        /// <summary>Gets every action target the action is routed to.</summary>
        ReadOnlyCollection<IActionTarget> Targets { get; }

        /// <summary>Gets the action status the action is routed to, or null.</summary>
        IActionStatus Status { get; }

        /// <summary>Runs the commands of the routed action targets.</summary>
        void Execute();

        /// <summary>Asks the routed action statuses for the status and returns it.</summary>
        CommandStatusQueryResult QueryStatus();
    }

    /// <summary>
    /// A level of action contexts ("Control", "View", "UseCase", "WorkItem", "EntryPoint", "Application").
    /// </summary>
    public interface IActionContextLevel
    {
        /// <summary>Gets the key of the level.</summary>
        string Key { get; }

        /// <summary>Gets the contexts of the level.</summary>
        ReadOnlyCollection<IActionContext> ActionContexts { get; }

        /// <summary>Adds a new, active context.</summary>
        IActionContext AddNewActionContext();

        /// <summary>Adds a new, active context that belongs to the given owner.</summary>
        IActionContext AddNewActionContext(object owner);

        /// <summary>Removes a context.</summary>
        void RemoveActionContext(IActionContext actionContext);
    }

    /// <summary>
    /// A set of action targets and statuses that is active or not.
    /// </summary>
    public interface IActionContext : Torderel.Framework.Collections.IKeyedObject
    {
        /// <summary>Gets the level of the context.</summary>
        IActionContextLevel ActionContextLevel { get; }

        /// <summary>Gets the object the context belongs to, or null.</summary>
        object Owner { get; }

        /// <summary>Gets whether the context takes part in the routing.</summary>
        bool IsActive { get; }

        /// <summary>Gets the action targets.</summary>
        ReadOnlyCollection<IActionTarget> ActionTargets { get; }

        /// <summary>Gets the action statuses.</summary>
        ReadOnlyCollection<IActionStatus> ActionStatuses { get; }

        /// <summary>Makes the context take part in the routing.</summary>
        void Activate();

        /// <summary>Takes the context out of the routing.</summary>
        void Deactivate();

        /// <summary>Adds an action target for the key.</summary>
        IActionTarget AddNewActionTarget(string actionKey);

        /// <summary>Adds an action target for the key, bound to an object.</summary>
        IActionTarget AddNewActionTarget(string actionKey, string name, object boundTarget);

        /// <summary>Adds an action status for the key.</summary>
        IActionStatus AddNewActionStatus(string actionKey);

        /// <summary>Adds an action status for the key, bound to an object.</summary>
        IActionStatus AddNewActionStatus(string actionKey, string name, object target);

        /// <summary>Gets the first action target with the key, or null.</summary>
        IActionTarget GetActionTarget(string actionKey);

        /// <summary>Gets the first action status with the key, or null.</summary>
        IActionStatus GetActionStatus(string actionKey);

        /// <summary>Removes an action target.</summary>
        void RemoveActionTarget(IActionTarget actionTarget);

        /// <summary>Removes an action status.</summary>
        void RemoveActionStatus(IActionStatus actionStatus);
    }

    /// <summary>
    /// The commands that run when an action is executed in a context.
    /// </summary>
    public interface IActionTarget
    {
        /// <summary>Gets the action key.</summary>
        string ActionKey { get; }

        /// <summary>Gets the name.</summary>
        string Name { get; }

        /// <summary>Gets the object the commands belong to.</summary>
        object BoundTarget { get; }

        /// <summary>Gets the context.</summary>
        IActionContext ActionContext { get; }

        /// <summary>Gets the commands.</summary>
        ReadOnlyCollection<ICommand> Commands { get; }

        /// <summary>Adds a command that runs the delegate.</summary>
        ICommand AddNewCommand(CommandExecuter executer);

        /// <summary>Adds a command that runs the named method of the object through a delegate of the given type.</summary>
        ICommand AddNewCommand(object target, string methodName, Type delegateType);

        /// <summary>Removes a command.</summary>
        void RemoveCommand(ICommand command);

        /// <summary>Runs every command.</summary>
        void Execute();
    }

    /// <summary>
    /// The status methods that answer for an action in a context, and the last status they gave.
    /// </summary>
    public interface IActionStatus
    {
        /// <summary>Gets the action key.</summary>
        string ActionKey { get; }

        /// <summary>Gets the name.</summary>
        string Name { get; }

        /// <summary>Gets the object the status methods belong to.</summary>
        object Target { get; }

        /// <summary>Gets the context.</summary>
        IActionContext ActionContext { get; }

        /// <summary>Gets the status methods.</summary>
        ReadOnlyCollection<ICommandStatus> CommandStatuses { get; }

        /// <summary>Gets whether the action can be executed (last query).</summary>
        bool Executable { get; }

        /// <summary>Gets whether the action is visible (last query).</summary>
        bool Visible { get; }

        /// <summary>Gets whether the action is checked (last query).</summary>
        bool IsChecked { get; }

        /// <summary>Gets whether the action is locked (last query).</summary>
        bool Locked { get; }

        /// <summary>Gets whether access to the action is denied (last query).</summary>
        bool AccessDenied { get; }

        /// <summary>Adds a status method.</summary>
        ICommandStatus AddNewCommandStatus(CommandStatusQueryExecuter executer);

        /// <summary>Adds the named status method of the object.</summary>
        ICommandStatus AddNewCommandStatus(object target, string methodName);

        /// <summary>Runs every status method on a fresh result and keeps it.</summary>
        CommandStatusQueryResult Query();
    }

    /// <summary>
    /// A method that runs when an action is executed.
    /// </summary>
    public interface ICommand
    {
        /// <summary>Gets the delegate.</summary>
        Delegate Executer { get; }

        /// <summary>Gets or sets whether the command may run asynchronously.</summary>
        bool CanExecuteAsync { get; set; }

        /// <summary>Runs the command.</summary>
        void Execute();
    }

    /// <summary>
    /// A method that fills in the status of an action.
    /// </summary>
    public interface ICommandStatus
    {
        /// <summary>Gets the delegate.</summary>
        CommandStatusQueryExecuter Executer { get; }
    }
}
