using System;

namespace Torderel.Framework.StateModel
{
    /// <summary>
    /// Tells which state value of a work item changed, and from what to what.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public StateChangedEventArgs(string key, object newValue, object oldValue)
        {
            this.Key = key;
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }

        /// <summary>Gets the key of the value.</summary>
        public string Key { get; private set; }

        /// <summary>Gets the value after the change.</summary>
        public object NewValue { get; private set; }

        /// <summary>Gets the value before the change.</summary>
        public object OldValue { get; private set; }
    }
}
