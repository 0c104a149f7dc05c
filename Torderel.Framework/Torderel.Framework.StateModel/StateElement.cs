using System;
using System.Collections.Specialized;

namespace Torderel.Framework.StateModel
{
    /// <summary>
    /// A set of state values that tells its changes (the kind of <see cref="State"/>).
    /// </summary>
    public abstract class StateElement
    {
        /// <summary>Raised after a value was set or removed, with the key and the values.</summary>
        public abstract event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>Raised after any value was set or removed.</summary>
        public event EventHandler Changed;

        /// <summary>Removes the value of the key and tells the listeners.</summary>
        public abstract void Remove(string key);

        /// <summary>
        /// The keys of the values at this moment, as a collection whose enumeration yields the keys (so that the
        /// values may be changed while the keys are walked).
        /// </summary>
        public static explicit operator NameObjectCollectionBase(StateElement state)
        {
            return new KeyCollection(state as State);
        }

        /// <summary>Raises <see cref="Changed"/>.</summary>
        protected void OnChanged()
        {
            EventHandler changed = this.Changed;
            if (changed != null)
            {
                changed(this, EventArgs.Empty);
            }
        }

        /// <summary>The keys of a state, taken when it is made.</summary>
        private sealed class KeyCollection : NameObjectCollectionBase
        {
            public KeyCollection(State state)
            {
                if (state != null)
                {
                    foreach (string key in state.Keys)
                    {
                        this.BaseAdd(key, null);
                    }
                }
            }
        }
    }
}
