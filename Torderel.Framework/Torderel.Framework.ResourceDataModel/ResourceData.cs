using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Resources;
using Torderel.Framework.PlugInModel;

namespace Torderel.Framework.ResourceDataModel
{
    /// <summary>
    /// Gives the strings, images and other data of one resource source by id.
    /// </summary>
    public interface IResourceDataHandler
    {
        /// <summary>Gets the key the parts name the handler by.</summary>
        string Key { get; }

        /// <summary>Gets the data with the id, or null.</summary>
        object Get(string id);
    }

    /// <summary>
    /// Hands out resource data by id and handler key.
    /// </summary>
    public interface IResourceDataManager
    {
        /// <summary>Gets the handlers.</summary>
        ResourceDataHandlerCollection ResourceDataHandlers { get; }

        /// <summary>Gets the data with the id from the handler, or null.</summary>
        object Get(string id, string resourceDataHandlerKey);

        /// <summary>Gets the data with the id from the handler as <typeparamref name="T"/>, or the default when there is none of that type.</summary>
        T Get<T>(string id, string resourceDataHandlerKey);

        /// <summary>Gets the data with the id as <typeparamref name="T"/> from the first handler that has it, or the default.</summary>
        T Get<T>(string id);
    }

    /// <summary>
    /// The handlers by key.
    /// </summary>
    public class ResourceDataHandlerCollection : KeyedCollection<string, IResourceDataHandler>
    {
        /// <inheritdoc />
        protected override string GetKeyForItem(IResourceDataHandler item)
        {
            return item.Key;
        }
    }

    /// <summary>
    /// A handler that reads a .resources set through a <see cref="ResourceManager"/> in the current UI culture.
    /// </summary>
    public class ResourceManagerResourceDataHandler : IResourceDataHandler
    {
        /// <summary>The resource manager (the diagnostics cockpit's Resources page reads it under this name).</summary>
        private readonly ResourceManager internResourceManager;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ResourceManagerResourceDataHandler(string key, ResourceManager resourceManager)
        {
            this.Key = key;
            this.internResourceManager = resourceManager;
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public object Get(string id)
        {
            try
            {
                return this.internResourceManager.GetObject(id, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Hands out the data of the registered handlers.
    /// </summary>
    [Service(typeof(IResourceDataManager))]
    public class ResourceDataManager : IResourceDataManager
    {
        /// <summary>
        /// Initializes a new instance without handlers.
        /// </summary>
        public ResourceDataManager()
        {
            this.ResourceDataHandlers = new ResourceDataHandlerCollection();
        }

        /// <inheritdoc />
        public ResourceDataHandlerCollection ResourceDataHandlers { get; private set; }

        /// <inheritdoc />
        public object Get(string id, string resourceDataHandlerKey)
        {
            return resourceDataHandlerKey != null && this.ResourceDataHandlers.Contains(resourceDataHandlerKey)
                ? this.ResourceDataHandlers[resourceDataHandlerKey].Get(id)
                : null;
        }

        /// <inheritdoc />
        public T Get<T>(string id, string resourceDataHandlerKey)
        {
            object value = this.Get(id, resourceDataHandlerKey);
            return value is T ? (T)value : default(T);
        }

        /// <inheritdoc />
        public T Get<T>(string id)
        {
            foreach (IResourceDataHandler handler in this.ResourceDataHandlers)
            {
                object value = handler.Get(id);
                if (value is T)
                {
                    return (T)value;
                }
            }

            return default(T);
        }
    }
}
