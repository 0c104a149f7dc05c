using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Torderel.Framework.Diagnostics;

namespace Torderel.Framework.SettingsModel
{
    /// <summary>
    /// A settings context kept in an XML file. Each settings object is stored as a
    /// <c>Setting</c> element with its key and type, holding the object as the XmlSerializer writes it.
    /// The file is read on every access unless the parameter "cache" is "true".
    /// </summary>
    public class SettingsContext : ISettingsContext
    {
        private const string RootElement = "Settings";
        private const string SettingElement = "Setting";
        private readonly bool cache;
        private XDocument cachedDocument;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsContext"/> class.
        /// </summary>
        /// <param name="key">The key of the context.</param>
        /// <param name="name">The display name.</param>
        /// <param name="description">The description.</param>
        /// <param name="fallbackSettingsContextKey">The key of the fallback context, or null.</param>
        /// <param name="location">The path of the XML file.</param>
        /// <param name="cache">True to keep the file's content in memory after the first read.</param>
        public SettingsContext(string key, string name, string description, string fallbackSettingsContextKey, string location, bool cache)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNullOrEmptyString(location, "location");
            this.Key = key;
            this.Name = name;
            this.Description = description;
            this.FallbackSettingsContextKey = fallbackSettingsContextKey;
            this.Location = location;
            this.cache = cache;
        }

        /// <inheritdoc/>
        public string Key { get; private set; }

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        public string Description { get; private set; }

        /// <inheritdoc/>
        public string FallbackSettingsContextKey { get; private set; }

        /// <summary>
        /// Gets the path of the XML file that holds the context.
        /// </summary>
        public string Location { get; private set; }

        /// <inheritdoc/>
        public ISettings ReadSettings(string settingsKey, Type settingsType)
        {
            Guard.ArgumentNotNull(settingsKey, "settingsKey");
            Guard.ArgumentNotNull(settingsType, "settingsType");
            lock (this)
            {
                XElement setting = this.FindSetting(this.Load(), settingsKey, settingsType);
                if (setting == null || setting.Elements().FirstOrDefault() == null)
                {
                    return null;
                }

                using (XmlReader reader = setting.Elements().First().CreateReader())
                {
                    // The overrides constructor builds the serializer from the type itself (see the configuration manager).
                    var settings = (ISettings)new XmlSerializer(settingsType, new XmlAttributeOverrides()).Deserialize(reader);
                    settings.IsDirty = false;
                    return settings;
                }
            }
        }

        /// <inheritdoc/>
        public void WriteSettings(string settingsKey, ISettings settings)
        {
            Guard.ArgumentNotNull(settingsKey, "settingsKey");
            Guard.ArgumentNotNull(settings, "settings");
            lock (this)
            {
                settings.PrepareSaving();
                var content = new XDocument();
                using (XmlWriter writer = content.CreateWriter())
                {
                    new XmlSerializer(settings.GetType(), new XmlAttributeOverrides()).Serialize(writer, settings);
                }

                XDocument document = this.Load();
                XElement setting = this.FindSetting(document, settingsKey, settings.GetType());
                if (setting == null)
                {
                    setting = new XElement(SettingElement,
                        new XAttribute("key", settingsKey),
                        new XAttribute("type", settings.GetType().FullName));
                    document.Root.Add(setting);
                }

                setting.RemoveNodes();
                setting.Add(content.Root);
                this.Save(document);
                settings.IsDirty = false;
            }
        }

        /// <inheritdoc/>
        public bool RemoveSettings(string settingsKey, Type settingsType)
        {
            lock (this)
            {
                XDocument document = this.Load();
                XElement setting = this.FindSetting(document, settingsKey, settingsType);
                if (setting == null)
                {
                    return false;
                }

                setting.Remove();
                this.Save(document);
                return true;
            }
        }

        /// <inheritdoc/>
        public void RemoveAllSettings()
        {
            lock (this)
            {
                this.cachedDocument = null;
                if (File.Exists(this.Location))
                {
                    File.Delete(this.Location);
                }
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.Key;
        }

        private XElement FindSetting(XDocument document, string settingsKey, Type settingsType)
        {
            return document.Root.Elements(SettingElement).FirstOrDefault(
                e => (string)e.Attribute("key") == settingsKey && (string)e.Attribute("type") == settingsType.FullName);
        }

        private XDocument Load()
        {
            if (this.cache && this.cachedDocument != null)
            {
                return this.cachedDocument;
            }

            XDocument document = null;
            if (File.Exists(this.Location))
            {
                try
                {
                    document = XDocument.Load(this.Location);
                }
                catch (XmlException ex)
                {
                    // A damaged file is traced and treated as empty; the next write replaces it.
                    Tracer.Error(TraceCategories.Default, ex);
                }
            }

            if (document == null || document.Root == null || document.Root.Name != RootElement)
            {
                document = new XDocument(new XElement(RootElement, new XAttribute("context", this.Key)));
            }

            if (this.cache)
            {
                this.cachedDocument = document;
            }

            return document;
        }

        private void Save(XDocument document)
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(this.Location));
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            document.Save(this.Location);
            if (this.cache)
            {
                this.cachedDocument = document;
            }
        }
    }
}
