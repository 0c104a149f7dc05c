using System;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Class representing a lease object. A lease allows for a section of code to be only executed by one activity instance at a time.
    /// </summary>
    public struct Lease : IDisposable
    {
        private readonly Func<Lease, Boolean> isValid;
        private readonly String key;
        private readonly Action<Lease> releaseAction;
        private readonly Func<Lease, Lease> renewAction;
        private readonly DateTime validUntil;
        private Boolean isReleased;

        /// <summary>
        /// Only instances built through these constructors carry callbacks. default(Lease) has null
        /// delegates, so IsValid, Release and Renew throw on it.
        /// </summary>
        internal Lease(String key, DateTime validUntil, Action<Lease> releaseAction, Func<Lease, Lease> renewAction, Func<Lease, Boolean> isValid)
        {
            this.key = key;
            this.validUntil = validUntil;
            this.releaseAction = releaseAction;
            this.renewAction = renewAction;
            this.isValid = isValid;
            this.isReleased = false;
        }

        /// <summary>
        /// A renewed lease keeps the key, all callbacks and the release flag. Only the deadline
        /// changes.
        /// </summary>
        internal Lease(Lease other, DateTime validUntil)
        {
            this.key = other.key;
            this.validUntil = validUntil;
            this.releaseAction = other.releaseAction;
            this.renewAction = other.renewAction;
            this.isValid = other.isValid;
            this.isReleased = other.isReleased;
        }

        /// <summary>
        /// Key of the lease.
        /// </summary>
        public String Key
        {
            get
            {
                return key;
            }
        }

        /// <summary>
        /// Deadlise until the lease is valid.
        /// </summary>
        public DateTime ValidUntil
        {
            get
            {
                return validUntil;
            }
        }

        /// <summary>
        /// Releases a taken lease.
        /// </summary>
        public void Dispose()
        {
            this.Release();
        }

        public Boolean Equals(Lease other)
        {
            // Equality compares only the deadline and the key. Callbacks and the release flag are
            // ignored, so a released copy equals its unreleased original.
            return validUntil.Equals(other.validUntil) && String.Equals(key, other.key);
        }

        public override Boolean Equals(Object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is Lease && Equals((Lease)obj);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 hashCode = validUntil.GetHashCode();
                return (hashCode * 397) ^ (key != null ? key.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Indicates whether this lease is valid.
        /// </summary>
        public Boolean IsValid()
        {
            // Once released, the isValid callback is not consulted.
            return !isReleased && isValid(this);
        }

        /// <summary>
        /// Releases this instance on the lease manager.
        /// </summary>
        public void Release()
        {
            // The callback runs before the flag is set. If releaseAction throws, this copy remains
            // unreleased.
            releaseAction(this);
            isReleased = true;
        }

        /// <summary>
        /// Extends the liveliness of this lease.
        /// </summary>
        /// <returns>Returns a new instance of <see cref="Lease"/> representing the extended lease.</returns>
        public Lease Renew()
        {
            return renewAction(this);
        }

        public static Boolean operator ==(Lease left, Lease right)
        {
            return left.Equals(right);
        }

        public static Boolean operator !=(Lease left, Lease right)
        {
            return !(left == right);
        }
    }
}
