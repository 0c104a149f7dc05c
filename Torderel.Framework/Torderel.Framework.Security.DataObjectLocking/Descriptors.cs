using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Diagnostics;

namespace Torderel.Framework.Security.DataObjectLocking
{
    /// <summary>
    /// The kind of data a descriptor describes.
    /// </summary>
    public enum AuthorizationEntryDataType
    {
        /// <summary>Numeric segments only.</summary>
        Numeric,
        /// <summary>String segments only.</summary>
        String,
        /// <summary>Numeric and string segments.</summary>
        Mixed
    }

    /// <summary>
    /// The kind of a segment.
    /// </summary>
    public enum SegmentType
    {
        /// <summary>A number or range of numbers.</summary>
        Numeric,
        /// <summary>A string.</summary>
        String
    }

    /// <summary>
    /// The kind and maximum length of one level of a descriptor.
    /// </summary>
    public sealed class SegmentDescriptor
    {
        /// <summary>Initializes a new instance.</summary>
        public SegmentDescriptor(SegmentType type, int length)
        {
            this.Type = type;
            this.Length = length;
        }

        /// <summary>Gets the kind of the segment.</summary>
        public SegmentType Type { get; private set; }

        /// <summary>Gets the maximum length.</summary>
        public int Length { get; private set; }
    }

    /// <summary>
    /// A numeric segment: the range From..To (equal for a single value).
    /// </summary>
    public sealed class NumericSegment
    {
        /// <summary>Initializes a new instance for a single value.</summary>
        public NumericSegment(long value)
            : this(value, value)
        {
        }

        /// <summary>Initializes a new instance for a range.</summary>
        public NumericSegment(long from, long to)
        {
            this.From = from;
            this.To = to;
        }

        /// <summary>Gets the first value.</summary>
        public long From { get; private set; }

        /// <summary>Gets the last value.</summary>
        public long To { get; private set; }

        /// <summary>Returns whether the range holds the value.</summary>
        public bool Contains(long value)
        {
            return this.From <= value && value <= this.To;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.From == this.To
                ? this.From.ToString(CultureInfo.InvariantCulture)
                : this.From.ToString(CultureInfo.InvariantCulture) + "-" + this.To.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A string segment.
    /// </summary>
    public sealed class StringSegment
    {
        /// <summary>Initializes a new instance.</summary>
        public StringSegment(string value)
        {
            this.Value = value ?? string.Empty;
        }

        /// <summary>Gets the value.</summary>
        public string Value { get; private set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.Value;
        }
    }

    /// <summary>
    /// Describes a data object (or the lock on it) for an authorization check: the role (application
    /// group) and the segments that name the object, e.g. consultant and client as padded digits
    /// ("0000042", "00007").
    /// </summary>
    public abstract class DescriptorBase
    {
        private readonly List<object> segments = new List<object>();
        private readonly List<SegmentDescriptor> types = new List<SegmentDescriptor>();

        /// <summary>
        /// Initializes a new instance for the role.
        /// </summary>
        protected DescriptorBase(string role)
        {
            this.Role = role;
        }

        /// <summary>Gets the role (application group) the descriptor belongs to.</summary>
        public string Role { get; protected set; }

        /// <summary>Gets the kinds of the segments, by level.</summary>
        public ReadOnlyCollection<SegmentDescriptor> Types
        {
            get { return this.types.AsReadOnly(); }
        }

        /// <summary>Gets the number of segments.</summary>
        public int SegmentCount
        {
            get { return this.segments.Count; }
        }

        /// <summary>Gets the kind of data described.</summary>
        public AuthorizationEntryDataType DataType
        {
            get
            {
                if (this.types.All(t => t.Type == SegmentType.Numeric))
                {
                    return AuthorizationEntryDataType.Numeric;
                }

                return this.types.All(t => t.Type == SegmentType.String) ? AuthorizationEntryDataType.String : AuthorizationEntryDataType.Mixed;
            }
        }

        /// <summary>Gets the segment (a <see cref="NumericSegment"/> or <see cref="StringSegment"/>) of the level.</summary>
        public object this[int level]
        {
            get { return this.segments[level]; }
        }

        /// <summary>
        /// Returns the description: the role and the segments, separated by "/".
        /// </summary>
        public string GetDescription()
        {
            return this.Role + ":" + string.Join("/", this.segments.Select(s => s.ToString()));
        }

        /// <summary>
        /// Returns whether every segment of this descriptor covers the segment of the same level of
        /// <paramref name="other"/>.
        /// </summary>
        public bool Covers(DescriptorBase other)
        {
            if (other == null || other.SegmentCount < this.SegmentCount)
            {
                return false;
            }

            for (int i = 0; i < this.SegmentCount; i++)
            {
                var numeric = this.segments[i] as NumericSegment;
                var otherNumeric = other.segments[i] as NumericSegment;
                if (numeric != null && otherNumeric != null)
                {
                    if (!numeric.Contains(otherNumeric.From) || !numeric.Contains(otherNumeric.To))
                    {
                        return false;
                    }
                }
                else if (!string.Equals(this.segments[i].ToString(), other.segments[i].ToString(), StringComparison.Ordinal))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Describes another object of the same kind: the role and the segment values (text, e.g.
        /// the consultant number padded to seven digits) are replaced.
        /// </summary>
        public void SetNewContext(string role, string[] segmentValues)
        {
            Guard.ArgumentNotNull(segmentValues, "segmentValues");
            this.Role = role;
            this.segments.Clear();
            this.types.Clear();
            foreach (string value in segmentValues)
            {
                this.AddSegment(value, value == null ? 0 : value.Length);
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.GetDescription();
        }

        /// <summary>Adds a string segment of the given maximum length.</summary>
        protected void AddSegment(string value, int length)
        {
            this.types.Add(new SegmentDescriptor(SegmentType.String, length));
            this.segments.Add(new StringSegment(value));
        }
    }

    /// <summary>
    /// Describes a consultant.
    /// </summary>
    public class ConsultantDescriptor : DescriptorBase
    {
        /// <summary>Initializes a new instance.</summary>
        public ConsultantDescriptor(string role, int consultant)
            : base(role)
        {
            this.AddSegment(consultant.ToString("d7", CultureInfo.InvariantCulture), 7);
        }
    }

    /// <summary>
    /// Describes a client of a consultant.
    /// </summary>
    public class ConsultantClientDescriptor : DescriptorBase
    {
        /// <summary>Initializes a new instance.</summary>
        public ConsultantClientDescriptor(string role, int consultant, int client)
            : base(role)
        {
            this.AddSegment(consultant.ToString("d7", CultureInfo.InvariantCulture), 7);
            this.AddSegment(client.ToString("d5", CultureInfo.InvariantCulture), 5);
        }
    }

    /// <summary>
    /// Describes a financial year of a client of a consultant.
    /// </summary>
    public class ConsultantClientYearDescriptor : DescriptorBase
    {
        /// <summary>Initializes a new instance.</summary>
        public ConsultantClientYearDescriptor(string role, int consultant, int client, int year)
            : base(role)
        {
            this.AddSegment(consultant.ToString("d7", CultureInfo.InvariantCulture), 7);
            this.AddSegment(client.ToString("d5", CultureInfo.InvariantCulture), 5);
            this.AddSegment(year.ToString("d4", CultureInfo.InvariantCulture), 4);
        }
    }
}
