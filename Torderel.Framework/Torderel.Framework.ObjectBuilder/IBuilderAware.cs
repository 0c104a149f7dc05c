namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// Implemented by objects that want to know when the builder has built them up or is tearing
    /// them down.
    /// </summary>
    public interface IBuilderAware
    {
        /// <summary>Called after all injection is done.</summary>
        void OnBuiltUp(string id);

        /// <summary>Called when the object is being torn down.</summary>
        void OnTearingDown();
    }
}
