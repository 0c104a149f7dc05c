namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// A further build step that another part of the framework adds to the builder (for example
    /// the wiring of actions or smart parts). It runs for every object built or torn down, after
    /// the builder's own injection and before <see cref="IBuilderAware.OnBuiltUp"/> returns to the caller.
    /// </summary>
    public interface IBuilderStrategy
    {
        /// <summary>Called when the object is built.</summary>
        void BuildUp(IBuilderContext context, object item, string id);

        /// <summary>Called when the object is torn down.</summary>
        void TearDown(IBuilderContext context, object item);
    }
}
