namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;

    /// <summary>
    /// Carries one value between the filter editor's parts: a filter handed on, or an answer that
    /// a subscriber writes into <see cref="Value"/> for the raiser to read back.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class FilterEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Initializes a new instance whose value is the default of <typeparamref name="T"/>.
        /// </summary>
        public FilterEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance with the given value.
        /// </summary>
        public FilterEventArgs(T value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public T Value { get; set; }
    }
}
