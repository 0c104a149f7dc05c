using System;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// The key under which the builder registers and finds objects in a locator: a type and an
    /// optional id. Two keys are equal when both type and id are equal.
    /// </summary>
    public sealed class DependencyResolutionLocatorKey
    {
        private readonly Type type;
        private readonly string id;

        /// <summary>
        /// Creates a key for the given type and id (either may be null).
        /// </summary>
        public DependencyResolutionLocatorKey(Type type, string id)
        {
            this.type = type;
            this.id = id;
        }

        /// <summary>Gets the type of the key.</summary>
        public Type Type
        {
            get { return this.type; }
        }

        /// <summary>Gets the id of the key.</summary>
        public string ID
        {
            get { return this.id; }
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            DependencyResolutionLocatorKey other = obj as DependencyResolutionLocatorKey;
            return other != null && other.type == this.type && string.Equals(other.id, this.id, StringComparison.Ordinal);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            int hash = this.type == null ? 0 : this.type.GetHashCode();
            return (hash * 397) ^ (this.id == null ? 0 : this.id.GetHashCode());
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return string.Format("{0}:{1}", this.type, this.id);
        }
    }
}
