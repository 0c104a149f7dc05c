using System;

namespace Torderel.Framework.ActionModel
{
    /// <summary>
    /// Marks a method that runs when the action with the given key is executed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class ActionTargetAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance for the given action key.
        /// </summary>
        /// <param name="actionKey">The action key.</param>
        public ActionTargetAttribute(string actionKey)
        {
            this.ActionKey = actionKey;
        }

        /// <summary>
        /// Gets the action key.
        /// </summary>
        public string ActionKey { get; private set; }
    }

    /// <summary>
    /// Marks a method that fills in the <see cref="CommandStatusQueryResult"/> of the action with the given key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class ActionStatusAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance for the given action key.
        /// </summary>
        /// <param name="actionKey">The action key.</param>
        public ActionStatusAttribute(string actionKey)
        {
            this.ActionKey = actionKey;
        }

        /// <summary>
        /// Gets the action key.
        /// </summary>
        public string ActionKey { get; private set; }
    }

    /// <summary>
    /// Names the action context level ("Application", "EntryPoint", "WorkItem", "View", ...) in which the
    /// action targets and statuses of a class are registered.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    public sealed class ActionContextAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance for the given level.
        /// </summary>
        /// <param name="actionContextLevel">The key of the action context level.</param>
        public ActionContextAttribute(string actionContextLevel)
        {
            this.ActionContextLevelKey = actionContextLevel;
        }

        /// <summary>
        /// Gets the key of the action context level.
        /// </summary>
        public string ActionContextLevelKey { get; private set; }
    }
}
