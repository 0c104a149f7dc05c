/*
 * Reads setup objects from XML configuration and keeps a list of configuration contexts. The
 * constructor loads the program's configuration root once and collects the storage provider
 * declarations from it. Read searches that root and the context files for a section named after
 * the setup class; FindSection follows a section's storageProvider attribute either into the
 * provider's file or to a provider class built in the work item. CreateSetup then deserializes the
 * section's first child element and, when the setup class is marked
 * ConfigurationSerializableAttribute, passes the data object to the setup's constructor. Context
 * files and provider files are loaded again on every read, while the main root is kept.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Utility;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ConfigurationModel
{
    /// <summary>
    /// The configuration manager. Configuration is read from the element
    /// <c>&lt;torderel.configuration&gt;</c> of the program's configuration file, which holds
    /// <list type="bullet">
    /// <item><c>&lt;storageProvider key="..."&gt;&lt;param name="FileName" value="..."/&gt;&lt;/storageProvider&gt;</c>: a file of sections;</item>
    /// <item><c>&lt;section name="Setup.Class.FullName" [key="..."] [storageProvider="..."]&gt;&lt;DataRoot .../&gt;&lt;/section&gt;</c>:
    /// the XML data of a setup; when a provider is named, from the provider's file or, for a provider
    /// without file, from the class marked <see cref="StorageProviderAttribute"/> with its key.</item>
    /// </list>
    /// The files of storage providers and configuration contexts hold <c>&lt;section&gt;</c> elements the same way.
    /// </summary>
    public class ConfigurationManager : IConfigurationManager
    {
        /// <summary>
        /// The name of the element that holds the configuration, either as the document root or as
        /// a direct child of it.
        /// </summary>
        private const string RootElement = "torderel.configuration";
        /// <summary>
        /// Serializers are cached per data type and shared by all managers, because serializers
        /// built with the overrides constructor are not cached by the framework and would be
        /// generated anew for each read.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, XmlSerializer> Serializers = new ConcurrentDictionary<Type, XmlSerializer>();
        /// <summary>
        /// Guarded by locking the list itself; readers work on the copy made by
        /// ConfigurationContexts.
        /// </summary>
        private readonly List<IConfigurationContext> contexts = new List<IConfigurationContext>();
        private readonly StorageProviderSetupCollection storageProviders = new StorageProviderSetupCollection();
        /// <summary>
        /// Null when the configuration file is missing, unreadable or has no configuration element;
        /// Read then skips it.
        /// </summary>
        private readonly XElement configuration;

        /// <summary>
        /// Initializes a new instance from the program's configuration file.
        /// </summary>
        public ConfigurationManager()
            : this(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
        {
        }

        /// <summary>
        /// Initializes a new instance from the configuration file at <paramref name="configurationFile"/>.
        /// </summary>
        public ConfigurationManager(string configurationFile)
        {
            // Only the main file is loaded here and kept; context and provider files are loaded
            // again on each read.
            this.configuration = LoadRoot(configurationFile);
            if (this.configuration != null)
            {
                foreach (XElement provider in this.configuration.Elements("storageProvider"))
                {
                    var setup = new StorageProviderSetup((string)provider.Attribute("key"));
                    foreach (XElement parameter in provider.Elements("param"))
                    {
                        // Parameters are stored by name, so a repeated name keeps the last value.
                        setup.CustomParameters[(string)parameter.Attribute("name")] = (string)parameter.Attribute("value");
                    }

                    // A second provider with the same key makes KeyedCollection.Add throw
                    // ArgumentException, so the constructor fails.
                    this.storageProviders.Add(setup);
                }
            }
        }

        /// <summary>
        /// Raised after a configuration context was added (published to the work items' subscribers).
        /// </summary>
        [EventPublication("topic://IConfigurationContextManager/ConfigurationContextAdded", PublicationScope.Global)]
        public event EventHandler<ConfigurationContextEventArgs> ConfigurationContextAdded;

        /// <summary>
        /// Gets or sets the work item storage providers are built in (set when the manager is added
        /// to the services).
        /// </summary>
        [ServiceDependency(Required = false)]
        public WorkItem WorkItem { get; set; }

        /// <inheritdoc/>
        public ICollection<IConfigurationContext> ConfigurationContexts
        {
            get
            {
                lock (this.contexts)
                {
                    // The copy is taken under the lock so callers can enumerate it without holding
                    // the lock, and contexts added later do not show up in it.
                    return new ReadOnlyCollection<IConfigurationContext>(this.contexts.ToList());
                }
            }
        }

        /// <inheritdoc/>
        public IConfigurationContext AddConfigurationContext(string key, string location)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            // An existing key returns the existing context unchanged: the new location is not used
            // and no event is raised.
            IConfigurationContext context = this.FindConfigurationContext(c => c.Key == key);
            if (context != null)
            {
                return context;
            }

            context = new ConfigurationContext(key, location);
            lock (this.contexts)
            {
                this.contexts.Add(context);
            }

            // The handler is copied to a local so that a subscriber leaving between the check and
            // the call does not cause a null call; the event is raised outside the lock.
            EventHandler<ConfigurationContextEventArgs> handler = this.ConfigurationContextAdded;
            if (handler != null)
            {
                handler(this, new ConfigurationContextEventArgs(context));
            }

            return context;
        }

        /// <inheritdoc/>
        public IConfigurationContext FindConfigurationContext(Predicate<IConfigurationContext> match)
        {
            Guard.ArgumentNotNull(match, "match");
            // Searches a snapshot in the order contexts were added, so the first match wins; null
            // when none matches.
            return this.ConfigurationContexts.FirstOrDefault(c => match(c));
        }

        /// <inheritdoc/>
        public IKeyedObjectCollection<IStorageProviderSetup> GetStorageProviders(IConfigurationContext configurationContext)
        {
            // The same collection from the main configuration file is returned whatever context is
            // passed.
            return this.storageProviders;
        }

        /// <inheritdoc/>
        public object Read(Type setupType, string configurationKey, IConfigurationContext configurationContext)
        {
            Guard.ArgumentNotNull(setupType, "setupType");
            // With a context only its file is searched; otherwise the main root comes first, then
            // each context file in the order added. For example, with contexts A and B and no
            // context argument, the order is main, A, B.
            IEnumerable<XElement> roots = configurationContext != null
                ? new[] { LoadRoot(configurationContext.Location) }
                : new[] { this.configuration }.Concat(this.ConfigurationContexts.Select(c => LoadRoot(c.Location)));
            // Roots of missing or unreadable files are null and are skipped.
            foreach (XElement root in roots.Where(r => r != null))
            {
                XElement section = this.FindSection(root, setupType.FullName, configurationKey);
                if (section != null)
                {
                    return this.CreateSetup(setupType, section);
                }
            }

            // Null when no root has the section; callers decide whether that is an error.
            return null;
        }

        /// <inheritdoc/>
        public TSetup Read<TSetup>()
        {
            object setup = this.Read(typeof(TSetup), null, null);
            if (setup == null)
            {
                // Only the case with no section throws here; an empty section still yields a
                // default-constructed setup.
                throw new ConfigurationException("No configuration section for " + typeof(TSetup).FullName + ".");
            }

            return (TSetup)setup;
        }

        /// <inheritdoc/>
        public bool TryRead<TSetup>(out TSetup setup, IConfigurationContext configurationContext)
        {
            return this.TryRead(out setup, null, configurationContext);
        }

        /// <inheritdoc/>
        public bool TryRead<TSetup>(out TSetup setup, string configurationKey, IConfigurationContext configurationContext)
        {
            object read = this.Read(typeof(TSetup), configurationKey, configurationContext);
            // When nothing is found the out value is the default of TSetup, e.g. null for a class.
            setup = read != null ? (TSetup)read : default(TSetup);
            return read != null;
        }

        /// <inheritdoc/>
        public bool TryRead<TSetup>(ref TSetup setup)
        {
            TSetup read;
            // The caller's value is replaced only on success, so a preset default survives a
            // missing section.
            if (this.TryRead(out read, null, null))
            {
                setup = read;
                return true;
            }

            return false;
        }

        private static XElement LoadRoot(string file)
        {
            // A null, empty or nonexistent path gives null instead of an exception.
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return null;
            }

            try
            {
                XElement root = XDocument.Load(file).Root;
                // Finds the configuration element whether it is the document root or a direct
                // child of the root; it is not searched deeper.
                return root == null ? null : root.Name == RootElement ? root : root.Element(RootElement);
            }
            catch (XmlException ex)
            {
                // Only malformed XML is caught; it is traced and treated like a missing file.
                Tracer.Error(TraceCategories.Default, ex, "Configuration file {0} cannot be read.", file);
                return null;
            }
        }

        private XElement FindSection(XElement root, string sectionName, string configurationKey)
        {
            // A null key matches the first section of that name with or without a key attribute; a
            // given key needs an equal key attribute. With sections keyed absent and "A", key "A"
            // picks the second and a null key the first.
            XElement section = root.Elements("section").FirstOrDefault(
                s => (string)s.Attribute("name") == sectionName &&
                     (configurationKey == null || (string)s.Attribute("key") == configurationKey));
            // No section, or a section without a provider attribute, is returned as it is, null
            // included.
            string providerKey = section == null ? null : (string)section.Attribute("storageProvider");
            if (string.IsNullOrEmpty(providerKey))
            {
                return section;
            }

            // A named provider must be declared by a storageProvider element of the main
            // configuration file, otherwise reading fails.
            IStorageProviderSetup provider = this.storageProviders.Contains(providerKey) ? this.storageProviders[providerKey] : null;
            if (provider == null)
            {
                throw new ConfigurationException("Storage provider " + providerKey + " of section " + sectionName + " is not configured.");
            }

            // A provider with a file holds its sections like the configuration file; the file may be
            // changed at run time.
            object fileName;
            if (provider.CustomParameters.TryGetValue("FileName", out fileName))
            {
                XElement providerRoot = LoadRoot(fileName as string);
                // The provider's file is searched with the same name and key, so a section in it
                // may itself name a provider; a missing file gives null and Read moves on to the
                // next root.
                return providerRoot == null ? null : this.FindSection(providerRoot, sectionName, configurationKey);
            }

            // Otherwise the class marked [StorageProvider] with the key reads the data (e.g. from the database).
            Type providerType = FindStorageProviderType(providerKey);
            // A provider class is built in the work item, so without one the provider cannot be
            // used.
            if (providerType == null || this.WorkItem == null)
            {
                throw new ConfigurationException("Storage provider " + providerKey + " of section " + sectionName + " cannot be found.");
            }

            // The provider is added as a work item item and removed in the finally block, even
            // when Init or Read throws.
            var storage = (IStorageProvider)this.WorkItem.Items.AddNew(providerType);
            try
            {
                storage.Init(new SectionSetup(sectionName, providerKey), provider);
                var protocol = new XmlProtocol();
                // A null configuration key is passed as an empty string; a failed read or null
                // data counts as no section.
                if (!storage.Read(protocol, configurationKey ?? string.Empty) || protocol.XmlData == null)
                {
                    return null;
                }

                // The data is wrapped in a section element so that CreateSetup finds it as the
                // first child, as in sections from files.
                return new XElement("section", XElement.Parse(protocol.XmlData.OuterXml));
            }
            finally
            {
                this.WorkItem.Items.Remove(storage);
            }
        }

        private static Type FindStorageProviderType(string providerKey)
        {
            // Searches the loaded assemblies that are not dynamic, in the order they are returned,
            // and takes the first concrete IStorageProvider whose StorageProviderAttribute carries
            // the key.
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        // When some types fail to load, the types that did load are still
                        // searched.
                        return ex.Types.Where(t => t != null).ToArray();
                    }
                })
                .FirstOrDefault(t => typeof(IStorageProvider).IsAssignableFrom(t) && !t.IsAbstract &&
                    t.GetCustomAttributes(typeof(StorageProviderAttribute), false).Cast<StorageProviderAttribute>().Any(a => a.Key == providerKey));
        }

        private object CreateSetup(Type setupType, XElement section)
        {
            // Only the first child element is read; further children of the section are ignored.
            XElement data = section.Elements().FirstOrDefault();
            var attribute = (ConfigurationSerializableAttribute)Attribute.GetCustomAttribute(setupType, typeof(ConfigurationSerializableAttribute));
            // Without the attribute the setup class itself is deserialized from the XML.
            Type dataType = attribute != null ? attribute.DataType : setupType;
            if (data == null)
            {
                // An empty section yields a setup built by its parameterless constructor, not a
                // deserialized one.
                return Activator.CreateInstance(setupType);
            }

            try
            {
                object dataObject;
                using (XmlReader reader = data.CreateReader())
                {
                    // The overrides constructor builds the serializer from the type itself: a data class
                    // marked [XmlSerializerAssembly] names a pre-generated serializer that is not shipped.
                    dataObject = Serializers.GetOrAdd(dataType, t => new XmlSerializer(t, new XmlAttributeOverrides())).Deserialize(reader);
                }

                // Without the attribute the data object is the setup itself.
                if (dataType == setupType)
                {
                    return dataObject;
                }

                // With UseTokenReplacer the setup replaces the tokens of its values through the
                // token replacer service (none when the manager has no work item or none is registered).
                object[] arguments = attribute.UseTokenReplacer
                    ? new[] { dataObject, this.WorkItem == null ? null : this.WorkItem.Services.Get<ITokenReplacer>(), null }
                    : new[] { dataObject };
                // The constructor may be public or not; with UseTokenReplacer it takes the data,
                // the token replacer or null, and a null provider context, otherwise the data
                // alone.
                return Activator.CreateInstance(setupType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, arguments, null);
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer reports both bad XML and unusable data types as
                // InvalidOperationException; these become a ConfigurationException that keeps the
                // cause.
                throw new ConfigurationException("Configuration section " + setupType.FullName + " cannot be read.", ex);
            }
        }

        /// <summary>
        /// A section as a storage provider is told of it.
        /// </summary>
        private sealed class SectionSetup : ISectionSetup
        {
            public SectionSetup(string key, string storageProviderKey)
            {
                this.Key = key;
                this.StorageProviderKey = storageProviderKey;
            }

            public string Key { get; private set; }

            public string StorageProviderKey { get; private set; }
        }

        /// <summary>
        /// The setup of a storage provider.
        /// </summary>
        private sealed class StorageProviderSetup : IStorageProviderSetup
        {
            public StorageProviderSetup(string key)
            {
                this.Key = key;
            }

            public string Key { get; private set; }

            /// <summary>
            /// Values are the strings of the param elements; FileName is read from here with an "as
            /// string" cast.
            /// </summary>
            public IDictionary<string, object> CustomParameters { get; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// The storage provider setups, by key.
        /// </summary>
        private sealed class StorageProviderSetupCollection : KeyedCollection<string, IStorageProviderSetup>, IKeyedObjectCollection<IStorageProviderSetup>
        {
            /// <summary>
            /// The Key of a setup is the key used by Contains and the indexer in FindSection.
            /// </summary>
            protected override string GetKeyForItem(IStorageProviderSetup item)
            {
                return item.Key;
            }
        }
    }
}
