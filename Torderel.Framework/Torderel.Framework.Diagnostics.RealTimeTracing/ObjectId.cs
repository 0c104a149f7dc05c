using System;
using System.Globalization;
using System.Threading;

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// The id of a traced object; ids are unique within the process, <see cref="None"/> stands for no object.
    /// </summary>
    [Serializable]
    public struct ObjectId : IEquatable<ObjectId>
    {
        private static int last;

        private readonly int value;

        private ObjectId(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// Gets the id that stands for no object.
        /// </summary>
        public static ObjectId None
        {
            get { return new ObjectId(0); }
        }

        /// <summary>
        /// Gets a value indicating whether the id stands for an object (is not <see cref="None"/>).
        /// </summary>
        public bool IsValid
        {
            get { return this.value > 0; }
        }

        /// <summary>
        /// Creates a new id, unique within the process.
        /// </summary>
        /// <returns>The new id.</returns>
        public static ObjectId New()
        {
            return new ObjectId(Interlocked.Increment(ref last));
        }

        /// <summary>
        /// Gives the number of the id.
        /// </summary>
        /// <returns>The number; 0 for <see cref="None"/>.</returns>
        public int ToInt32()
        {
            return this.value;
        }

        /// <summary>Compares two ids.</summary>
        public static bool operator ==(ObjectId left, ObjectId right)
        {
            return left.value == right.value;
        }

        /// <summary>Compares two ids.</summary>
        public static bool operator !=(ObjectId left, ObjectId right)
        {
            return left.value != right.value;
        }

        /// <inheritdoc/>
        public bool Equals(ObjectId other)
        {
            return this.value == other.value;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return obj is ObjectId && this.Equals((ObjectId)obj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return this.value;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
