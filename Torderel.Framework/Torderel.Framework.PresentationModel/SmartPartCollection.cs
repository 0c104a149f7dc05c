using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Framework.PresentationModel
{
    /// <summary>
    /// The smart parts of a work item by key. It keeps the controls themselves and hands them out as
    /// <see cref="ISmartPart"/>: a control that is no <see cref="ISmartPart"/> in a <see cref="SmartPartAdapter"/>.
    /// An adapter given to <see cref="Add"/>, <see cref="Contains(object)"/> or <see cref="Remove"/> stands for its control.
    /// </summary>
    public class SmartPartCollection : IEnumerable<KeyValuePair<string, ISmartPart>>
    {
        private readonly List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

        /// <summary>Raised when a smart part was added.</summary>
        public event EventHandler<DataEventArgs<ISmartPart>> Added;

        /// <summary>Raised when a smart part was removed.</summary>
        public event EventHandler<DataEventArgs<ISmartPart>> Removed;

        /// <summary>Gets the number of smart parts.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>Gets the smart part with the key (see <see cref="Get"/>).</summary>
        public ISmartPart this[string key]
        {
            get { return this.Get(key); }
        }

        /// <summary>Adds a smart part under a key; a smart part with the same key is replaced.</summary>
        public void Add(object smartPart, string key)
        {
            object part = WorkspaceComposer.Unwrap(smartPart);
            this.items.RemoveAll(p => p.Key == key);
            this.items.Add(new KeyValuePair<string, object>(key, part));
            if (this.Added != null)
            {
                this.Added(this, new DataEventArgs<ISmartPart>(Wrap(key, part)));
            }
        }

        /// <summary>Gets the smart part with the key, or null.</summary>
        public ISmartPart Get(string key)
        {
            object part = this.items.FirstOrDefault(p => p.Key == key).Value;
            return part == null ? null : Wrap(key, part);
        }

        /// <summary>Gets whether a smart part has the key.</summary>
        public bool Contains(string key)
        {
            return this.items.Any(p => p.Key == key);
        }

        /// <summary>Gets whether the collection holds the smart part (or the control an adapter stands for).</summary>
        public bool Contains(object smartPart)
        {
            object part = WorkspaceComposer.Unwrap(smartPart);
            return this.items.Any(p => ReferenceEquals(p.Value, part));
        }

        /// <summary>Removes the smart part (or the control an adapter stands for).</summary>
        public void Remove(object smartPart)
        {
            object part = WorkspaceComposer.Unwrap(smartPart);
            int index = this.items.FindIndex(p => ReferenceEquals(p.Value, part));
            if (index < 0)
            {
                return;
            }

            string key = this.items[index].Key;
            this.items.RemoveAt(index);
            if (this.Removed != null)
            {
                this.Removed(this, new DataEventArgs<ISmartPart>(Wrap(key, part)));
            }
        }

        /// <summary>
        /// Gets the first smart part whose adapter (its <see cref="SmartPartAdapter.SmartPartName"/> is the key it is
        /// registered under, its platform object the control) matches; or null.
        /// </summary>
        public ISmartPart Find(Predicate<SmartPartAdapter> match)
        {
            foreach (KeyValuePair<string, object> pair in this.items.ToList())
            {
                if (match(new SmartPartAdapter(pair.Key, pair.Value)))
                {
                    return Wrap(pair.Key, pair.Value);
                }
            }

            return null;
        }

        /// <summary>Gets the smart parts (the controls) of a type.</summary>
        public ICollection<TSearchType> FindByType<TSearchType>()
        {
            return this.items.Select(p => p.Value).OfType<TSearchType>().ToList();
        }

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<string, ISmartPart>> GetEnumerator()
        {
            return this.items.Select(p => new KeyValuePair<string, ISmartPart>(p.Key, Wrap(p.Key, p.Value))).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private static ISmartPart Wrap(string key, object part)
        {
            return part as ISmartPart ?? new SmartPartAdapter(key, part);
        }
    }
}
