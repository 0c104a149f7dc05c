namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The result value a service hands back.
    /// </summary>
    /// <typeparam name="T">Type of the value.</typeparam>
    public class ServiceResultValueBase<T>
    {
        /// <summary>A result without a value yet.</summary>
        public ServiceResultValueBase()
        {
        }

        /// <summary>A result with the value.</summary>
        public ServiceResultValueBase(T value)
        {
            this.Value = value;
        }

        /// <summary>The value.</summary>
        public T Value { get; set; }
    }

    /// <summary>
    /// The result of a service that changed data.
    /// </summary>
    /// <typeparam name="T">Type of the value.</typeparam>
    public class ServiceResultValueRefreshInfoBase<T> : ServiceResultValueBase<T>
    {
    }
}
