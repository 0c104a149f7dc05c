namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// An object that is traced through its <see cref="TraceObject"/>.
    /// </summary>
    public interface ITraceable
    {
        /// <summary>
        /// Gets the trace object of the object.
        /// </summary>
        TraceObject TraceObject { get; }
    }
}
