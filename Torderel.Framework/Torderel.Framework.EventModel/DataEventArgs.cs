using System;

namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// Event arguments that carry one value.
    /// </summary>
    public class DataEventArgs<TData> : EventArgs
    {
        /// <summary>Creates the arguments carrying <paramref name="data"/>.</summary>
        public DataEventArgs(TData data)
        {
            this.Data = data;
        }

        /// <summary>Gets the value carried.</summary>
        public TData Data { get; private set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.Data == null ? base.ToString() : this.Data.ToString();
        }
    }
}
