namespace Torderel.Framework.ServiceModel
{
    /// <summary>
    /// The result of a service call that wraps the value it stands for; callers bind the wrapped value.
    /// </summary>
    public interface IServiceResultValue
    {
        /// <summary>Gets the value the result stands for.</summary>
        object Value { get; }
    }
}
