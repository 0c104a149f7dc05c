using System.Collections.Generic;
using Torderel.Framework.Security.DataObjectLocking;

namespace Torderel.Framework.Security
{
    /// <summary>
    /// A right (or a denial) a principal holds for a role of a component, optionally restricted to
    /// the data a descriptor describes.
    /// </summary>
    public sealed class AuthorizationEntry
    {
        /// <summary>Initializes a new instance.</summary>
        public AuthorizationEntry(string componentId, string role, AuthorizationState authorizationState, DescriptorBase dataDescription)
        {
            this.ComponentId = componentId;
            this.Role = role ?? string.Empty;
            this.AuthorizationState = authorizationState;
            this.DataDescription = dataDescription;
        }

        /// <summary>Gets the component.</summary>
        public string ComponentId { get; private set; }

        /// <summary>Gets the role.</summary>
        public string Role { get; private set; }

        /// <summary>Gets whether the entry grants or forbids.</summary>
        public AuthorizationState AuthorizationState { get; private set; }

        /// <summary>Gets the kind of the entry: a lock when it holds a data description.</summary>
        public AuthorizationEntryType Type
        {
            get { return this.DataDescription != null ? AuthorizationEntryType.Lock : AuthorizationEntryType.Role; }
        }

        /// <summary>Gets the data the entry is restricted to, or null.</summary>
        public DescriptorBase DataDescription { get; private set; }
    }

    /// <summary>
    /// The authorization entries of a component.
    /// </summary>
    public sealed class AuthorizationEntryCollection : List<AuthorizationEntry>
    {
        /// <summary>Initializes an empty instance.</summary>
        public AuthorizationEntryCollection()
        {
        }

        /// <summary>Initializes an instance with the entries.</summary>
        public AuthorizationEntryCollection(IEnumerable<AuthorizationEntry> entries)
            : base(entries)
        {
        }
    }
}
