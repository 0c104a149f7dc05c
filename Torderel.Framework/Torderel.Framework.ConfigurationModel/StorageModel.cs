using System;
using System.Collections.Generic;
using System.Xml.XPath;
using Torderel.Framework.Collections;

namespace Torderel.Framework.ConfigurationModel
{
    /// <summary>
    /// A configuration section: its name (the setup class's full name) is its key.
    /// </summary>
    public interface ISectionSetup : IKeyedObject
    {
        /// <summary>Gets the key of the storage provider that holds the section's data; null for the configuration file itself.</summary>
        string StorageProviderKey { get; }
    }

    /// <summary>
    /// The setup of a storage provider: its key and its parameters (for XML files, "FileName").
    /// </summary>
    public interface IStorageProviderSetup : IKeyedObject
    {
        /// <summary>Gets the parameters of the provider, by name.</summary>
        IDictionary<string, object> CustomParameters { get; }
    }

    /// <summary>
    /// Reads and writes the data of configuration sections from a store.
    /// </summary>
    public interface IStorageProvider
    {
        /// <summary>Raised when the data of a section changed in the store.</summary>
        event EventHandler<SectionDataChangedEventArgs> SectionDataChanged;

        /// <summary>Prepares the provider for the section.</summary>
        void Init(ISectionSetup section, IStorageProviderSetup setup);

        /// <summary>Reads the data stored under the key into the protocol; false when there is none.</summary>
        bool Read(object protocol, object key);

        /// <summary>Returns the keys stored for the section.</summary>
        object[] ReadKeys();

        /// <summary>Writes the protocol's data under the key.</summary>
        void Write(object protocol, object key);
    }

    /// <summary>
    /// Locks, unlocks and clears the store of a storage provider.
    /// </summary>
    public interface IStorageManagement
    {
        /// <summary>Locks the store for the context.</summary>
        void LockStorage(IStorageProviderSetup setup, IConfigurationContext confContext);

        /// <summary>Unlocks the store for the context.</summary>
        void UnlockStorage(IStorageProviderSetup setup, IConfigurationContext confContext);

        /// <summary>Removes everything the context stored.</summary>
        void ClearStorage(IStorageProviderSetup setup, IConfigurationContext confContext);
    }

    /// <summary>
    /// A storage provider that keeps what it read and can be told to drop it.
    /// </summary>
    public interface IControlCaching
    {
        /// <summary>Gets a value indicating whether the provider is reading or writing.</summary>
        bool IsLocked { get; }
    }

    /// <summary>
    /// The XML data a storage provider reads or writes.
    /// </summary>
    public sealed class XmlProtocol
    {
        /// <summary>Gets or sets the XML data of the section.</summary>
        public XPathNavigator XmlData { get; set; }

        /// <summary>Gets the attributes stored with the data, by name.</summary>
        public IDictionary<string, string> DataAttributes { get; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// Data of the <see cref="IStorageProvider.SectionDataChanged"/> event.
    /// </summary>
    public sealed class SectionDataChangedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance for the section.</summary>
        public SectionDataChangedEventArgs(string sectionName)
        {
            this.SectionName = sectionName;
        }

        /// <summary>Gets the name of the section whose data changed.</summary>
        public string SectionName { get; private set; }
    }

    /// <summary>
    /// Names a class as a storage provider under the key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class StorageProviderAttribute : Attribute
    {
        /// <summary>Initializes a new instance with the key.</summary>
        public StorageProviderAttribute(string key)
        {
            this.Key = key;
        }

        /// <summary>Gets the key of the provider.</summary>
        public string Key { get; private set; }
    }

    /// <summary>
    /// Names the class that manages the store of a storage provider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class StorageManagementAttribute : Attribute
    {
        /// <summary>Initializes a new instance with the managing class.</summary>
        public StorageManagementAttribute(Type managementType)
        {
            this.ManagementType = managementType;
        }

        /// <summary>Gets the class that implements <see cref="IStorageManagement"/>.</summary>
        public Type ManagementType { get; private set; }
    }
}
