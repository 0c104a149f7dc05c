using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// What a build step can reach: the locator of the work item the object is built into, the
    /// work item itself and the builder.
    /// </summary>
    public interface IBuilderContext
    {
        /// <summary>Gets the locator of the work item the object is built into.</summary>
        IReadWriteLocator Locator { get; }

        /// <summary>Gets the work item the object is built into (null while a root is built).</summary>
        WorkItem WorkItem { get; }

        /// <summary>Gets the builder that runs this build.</summary>
        Builder Builder { get; }
    }

    /// <summary>
    /// The context of one build or tear-down run.
    /// </summary>
    public class BuilderContext : IBuilderContext
    {
        /// <summary>
        /// Creates a context for building into <paramref name="workItem"/>.
        /// </summary>
        public BuilderContext(Builder builder, IReadWriteLocator locator, WorkItem workItem, bool singleton)
        {
            this.Builder = builder;
            this.Locator = locator;
            this.WorkItem = workItem;
            this.IsSingleton = singleton;
        }

        /// <inheritdoc/>
        public IReadWriteLocator Locator { get; private set; }

        /// <inheritdoc/>
        public WorkItem WorkItem { get; private set; }

        /// <inheritdoc/>
        public Builder Builder { get; private set; }

        /// <summary>
        /// Gets whether the built object is kept in the locator under its type and id, so that a
        /// second build with the same key returns it.
        /// </summary>
        public bool IsSingleton { get; private set; }

        /// <summary>
        /// Gets or sets whether a generated provider asked for the root work item initialization;
        /// the builder runs it when the provider returns.
        /// </summary>
        public bool RootInitializationRequested { get; set; }
    }
}
