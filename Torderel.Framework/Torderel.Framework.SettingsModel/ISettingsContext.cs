using System;
using Torderel.Framework.Collections;

namespace Torderel.Framework.SettingsModel
{
    /// <summary>
    /// A named store of settings objects, kept in one XML file.
    /// </summary>
    public interface ISettingsContext : IKeyedObject
    {
        /// <summary>
        /// Gets the display name of the context.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the description of the context.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the key of the context that is searched when a settings object is not stored here;
        /// null or empty when there is none.
        /// </summary>
        string FallbackSettingsContextKey { get; }

        /// <summary>
        /// Reads the settings object stored under the key and type.
        /// </summary>
        /// <returns>The object, or null when none is stored.</returns>
        ISettings ReadSettings(string settingsKey, Type settingsType);

        /// <summary>
        /// Stores the settings object under the key and its type.
        /// </summary>
        void WriteSettings(string settingsKey, ISettings settings);

        /// <summary>
        /// Removes the settings object stored under the key and type.
        /// </summary>
        /// <returns>True if one was removed.</returns>
        bool RemoveSettings(string settingsKey, Type settingsType);

        /// <summary>
        /// Removes every settings object of the context.
        /// </summary>
        void RemoveAllSettings();
    }
}
