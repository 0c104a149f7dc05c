using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Torderel.Framework.Data.DataObjects
{
    /// <summary>
    /// Where the type information of a context's data objects comes from.
    /// </summary>
    public enum CreatorTypeInfoProviderType
    {
        /// <summary>From the entities (data object classes) and the data elements of a project inventory.</summary>
        EntityBasedInventory
    }

    /// <summary>
    /// When the metadata provider reads the metadata of the database objects.
    /// </summary>
    public enum MetadataProviderOptions
    {
        /// <summary>All metadata at once, when the context is created.</summary>
        Default,

        /// <summary>The metadata of an object when it is first asked for.</summary>
        CreatorOnDemand
    }

    /// <summary>
    /// Describes the data objects context to create: its key and the settings of its metadata.
    /// </summary>
    public class ContextCreator
    {
        /// <summary>Initializes a creator of the context with the key.</summary>
        public ContextCreator(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            Key = key;
            Prefixes = new Collection<string>();
        }

        /// <summary>The key of the context; one context exists per key.</summary>
        public string Key { get; private set; }

        /// <summary>The key of the connection the metadata is read through.</summary>
        public string ConnectionKey { get; set; }

        /// <summary>Where the type information comes from.</summary>
        public CreatorTypeInfoProviderType TypeInfoProviderType { get; set; }

        /// <summary>When the metadata is read.</summary>
        public MetadataProviderOptions MetadataOptions { get; set; }

        /// <summary>The name of the project inventory the metadata is based on.</summary>
        public string InventoryKey { get; set; }

        /// <summary>The name prefixes of the database objects that belong to the context ("u_", "v_", ...).</summary>
        public Collection<string> Prefixes { get; set; }
    }

    /// <summary>
    /// Hands out the data objects contexts, one per creator key.
    /// </summary>
    public interface IDataObjectsContextManager
    {
        /// <summary>The context of the creator's key; created from the creator on the first request.</summary>
        IDataObjectsContext GetContext(ContextCreator creator);
    }

    /// <summary>
    /// The standard context manager: the first request of a key creates a <see cref="DataObjectsContext"/>
    /// whose metadata provider comes from <see cref="MetadataProviderFactory"/>; later requests get that context.
    /// Without a factory the metadata is read by a <see cref="SqlMetadataProvider"/> through the connection
    /// that the connection manager holds under the creator's connection key.
    /// </summary>
    [Torderel.Framework.PlugInModel.Service(typeof(IDataObjectsContextManager))]
    public class DataObjectsContextManager : IDataObjectsContextManager
    {
        private readonly Dictionary<string, IDataObjectsContext> contexts = new Dictionary<string, IDataObjectsContext>(StringComparer.Ordinal);

        /// <summary>Creates the metadata provider of a new context from its creator.</summary>
        public Func<ContextCreator, IMetadataProvider> MetadataProviderFactory { get; set; }

        /// <summary>The work item whose services hold the connection manager.</summary>
        [Torderel.Framework.ServiceModel.ServiceDependency(Required = false)]
        public Torderel.Framework.WorkItemModel.WorkItem WorkItem { get; set; }

        /// <inheritdoc/>
        public IDataObjectsContext GetContext(ContextCreator creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            lock (contexts)
            {
                IDataObjectsContext context;
                if (!contexts.TryGetValue(creator.Key, out context))
                {
                    Func<ContextCreator, IMetadataProvider> factory = MetadataProviderFactory ?? CreateSqlMetadataProvider;
                    context = new DataObjectsContext(factory(creator));
                    contexts.Add(creator.Key, context);
                }

                return context;
            }
        }

        private IMetadataProvider CreateSqlMetadataProvider(ContextCreator creator)
        {
            IConnectionManager connectionManager = WorkItem == null ? null : WorkItem.Services.Get<IConnectionManager>();
            if (connectionManager == null || !connectionManager.ContainsKey(creator.ConnectionKey))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No connection is registered under {1} for the context {0}.", creator.Key, creator.ConnectionKey));
            }

            return new SqlMetadataProvider(connectionManager.Get(creator.ConnectionKey).Connection.ConnectionString, creator.Prefixes);
        }
    }
}
