using System;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;

namespace Torderel.Framework.StateModel
{
    /// <summary>
    /// Fills a property or parameter with the state value of the key from the work item the
    /// object is built into.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class StateAttribute : ParameterAttribute
    {
        /// <summary>Creates the attribute for the key.</summary>
        public StateAttribute(string stateKey)
        {
            this.StateKey = stateKey;
        }

        /// <summary>Gets the state key.</summary>
        public string StateKey { get; private set; }

        /// <inheritdoc/>
        public override IParameter CreateParameter(Type memberType)
        {
            return new StateParameter(this.StateKey, memberType);
        }

        private sealed class StateParameter : IParameter
        {
            private readonly string key;
            private readonly Type type;

            public StateParameter(string key, Type type)
            {
                this.key = key;
                this.type = type;
            }

            public Type GetParameterType(IBuilderContext context)
            {
                return this.type;
            }

            public object GetValue(IBuilderContext context)
            {
                return context.WorkItem.State[this.key];
            }
        }
    }

    /// <summary>
    /// Marks a method called when the state value of the key changes in the work item the object
    /// is built into.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class StateChangedAttribute : Attribute
    {
        /// <summary>Calls the method on the thread that sets the value.</summary>
        public StateChangedAttribute(string stateKey)
            : this(stateKey, ThreadOption.Publisher)
        {
        }

        /// <summary>Calls the method on the given thread.</summary>
        public StateChangedAttribute(string stateKey, ThreadOption thread)
        {
            this.StateKey = stateKey;
            this.ThreadOption = thread;
        }

        /// <summary>Gets the state key.</summary>
        public string StateKey { get; private set; }

        /// <summary>Gets or sets the thread the method is called on.</summary>
        public ThreadOption ThreadOption { get; set; }
    }
}
