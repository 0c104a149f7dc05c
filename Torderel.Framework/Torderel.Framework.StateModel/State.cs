using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.EventModel;

namespace Torderel.Framework.StateModel
{
    /// <summary>
    /// The state values of a work item, by key. Setting a value notifies the
    /// <see cref="StateChanged"/> listeners and the [StateChanged] handlers of that key.
    /// </summary>
    public class State : StateElement, IEnumerable<string>, IDisposable
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly List<Handler> handlers = new List<Handler>();

        /// <summary>Raised after any value was set or removed.</summary>
        public override event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>Gets the number of values.</summary>
        public int Count
        {
            get
            {
                lock (this.values)
                {
                    return this.values.Count;
                }
            }
        }

        /// <summary>Gets the keys of the values.</summary>
        public ICollection<string> Keys
        {
            get
            {
                lock (this.values)
                {
                    return new List<string>(this.values.Keys);
                }
            }
        }

        /// <summary>
        /// Gets the value of the key (null when none is set) or sets it and notifies the handlers.
        /// </summary>
        public object this[string key]
        {
            get
            {
                lock (this.values)
                {
                    object value;
                    return this.values.TryGetValue(key, out value) ? value : null;
                }
            }

            set
            {
                object oldValue;
                lock (this.values)
                {
                    this.values.TryGetValue(key, out oldValue);
                    this.values[key] = value;
                }

                this.OnStateChanged(new StateChangedEventArgs(key, value, oldValue));
            }
        }

        /// <summary>Tells whether a value is set for the key.</summary>
        public bool Contains(string key)
        {
            lock (this.values)
            {
                return this.values.ContainsKey(key);
            }
        }

        /// <summary>Removes the value of the key and notifies the handlers.</summary>
        public override void Remove(string key)
        {
            object oldValue;
            lock (this.values)
            {
                if (!this.values.TryGetValue(key, out oldValue))
                {
                    return;
                }

                this.values.Remove(key);
            }

            this.OnStateChanged(new StateChangedEventArgs(key, null, oldValue));
        }

        /// <summary>Enumerates the keys that have a value.</summary>
        public IEnumerator<string> GetEnumerator()
        {
            return this.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>Drops all values and handlers without notifying anyone.</summary>
        public void Dispose()
        {
            lock (this.values)
            {
                this.values.Clear();
            }

            lock (this.handlers)
            {
                this.handlers.Clear();
            }
        }

        /// <summary>
        /// Calls <paramref name="method"/> of <paramref name="target"/> when the value of the key
        /// changes (once, however often the object is built up).
        /// </summary>
        internal void AddHandler(object target, MethodInfo method, string key, ThreadOption threadOption)
        {
            lock (this.handlers)
            {
                if (!this.handlers.Exists(h => h.Target == target && h.Method == method && h.Key == key))
                {
                    this.handlers.Add(new Handler(target, method, key, threadOption));
                }
            }
        }

        /// <summary>Removes every handler of the object.</summary>
        internal void RemoveHandlers(object target)
        {
            lock (this.handlers)
            {
                this.handlers.RemoveAll(h => h.Target == target);
            }
        }

        /// <summary>
        /// Notifies the listeners and the handlers of the key; exceptions thrown by handlers
        /// called on this thread go to the setter.
        /// </summary>
        protected virtual void OnStateChanged(StateChangedEventArgs e)
        {
            EventHandler<StateChangedEventArgs> listeners = this.StateChanged;
            if (listeners != null)
            {
                listeners(this, e);
            }

            this.OnChanged();

            List<Handler> snapshot;
            lock (this.handlers)
            {
                snapshot = this.handlers.FindAll(h => h.Key == e.Key);
            }

            foreach (Handler handler in snapshot)
            {
                object[] arguments = HandlerInvoker.Arguments(handler.Method, this, e);
                if (arguments == null)
                {
                    continue;
                }

                Exception ex = HandlerInvoker.Invoke(handler.Target, handler.Method, arguments, handler.ThreadOption, handler.Context);
                if (ex != null)
                {
                    ExceptionDispatchInfo.Capture(ex).Throw();
                }
            }
        }

        private sealed class Handler
        {
            public Handler(object target, MethodInfo method, string key, ThreadOption threadOption)
            {
                this.Target = target;
                this.Method = method;
                this.Key = key;
                this.ThreadOption = threadOption;
                this.Context = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
            }

            public object Target { get; private set; }

            public MethodInfo Method { get; private set; }

            public string Key { get; private set; }

            public ThreadOption ThreadOption { get; private set; }

            public SynchronizationContext Context { get; private set; }
        }
    }
}
