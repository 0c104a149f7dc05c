using System;
using System.Collections.Generic;

namespace Torderel.Framework.SettingsModel
{
    /// <summary>
    /// Reads and writes settings objects in settings contexts. A context that does not hold an
    /// object may name a fallback context, which is then searched.
    /// </summary>
    public interface ISettingsManager
    {
        /// <summary>
        /// Gets or sets the key of the context used by the overloads that take none.
        /// </summary>
        string ActiveSettingsContextKey { get; set; }

        /// <summary>
        /// Gets the registered settings contexts.
        /// </summary>
        ICollection<ISettingsContext> SettingsContexts { get; }

        /// <summary>
        /// Returns the context with the key, or null.
        /// </summary>
        ISettingsContext GetSettingsContext(string settingsContextKey);

        /// <summary>
        /// Creates and registers a context. The parameter "location" names its file (otherwise a file
        /// named after the key under the user's application-data folder); "cache" = "true" keeps the
        /// file's content in memory.
        /// </summary>
        /// <returns>The new context, or null when one with the key exists already.</returns>
        ISettingsContext AddNewSettingsContext(string key, string name, string description, string fallbackSettingsContextKey, IDictionary<string, string> parameters);

        /// <summary>
        /// Unregisters the context with the key; its file stays.
        /// </summary>
        void RemoveSettingsContext(string settingsContextKey);

        /// <summary>
        /// Reads from the active context, creating a new object when none is stored.
        /// </summary>
        TSettings ReadSettings<TSettings>(string settingsKey) where TSettings : ISettings;

        /// <summary>
        /// Reads from the context (and its fallbacks).
        /// </summary>
        /// <param name="settingsContextKey">The context key.</param>
        /// <param name="settingsKey">The settings key.</param>
        /// <param name="autoSave">True to have <see cref="WriteAllSettings"/> write the object when it is dirty.</param>
        /// <param name="notPresentBehavior">What happens when nothing is stored.</param>
        /// <param name="reload">True to read the file again even when the object was read before.</param>
        TSettings ReadSettings<TSettings>(string settingsContextKey, string settingsKey, bool autoSave, NotPresentBehavior notPresentBehavior, bool reload = false) where TSettings : ISettings;

        /// <summary>
        /// Reads an object of the given type from the context (and its fallbacks).
        /// </summary>
        ISettings ReadSettings(string settingsContextKey, string settingsKey, Type settingsType, bool autoSave, NotPresentBehavior notPresentBehavior);

        /// <summary>
        /// Writes the object to the active context.
        /// </summary>
        void WriteSettings(ISettings settings, string settingsKey);

        /// <summary>
        /// Writes the object to the context.
        /// </summary>
        void WriteSettings(string settingsContextKey, ISettings settings, string settingsKey);

        /// <summary>
        /// Writes every object read with autoSave that is dirty.
        /// </summary>
        void WriteAllSettings();

        /// <summary>
        /// Removes the object from the active context.
        /// </summary>
        bool RemoveSettings(string settingsKey, Type settingsType);

        /// <summary>
        /// Removes the object from the context, and from its fallbacks when <paramref name="includeFallbacks"/> is true.
        /// </summary>
        bool RemoveSettings(string settingsContextKey, string settingsKey, Type settingsType, bool includeFallbacks);

        /// <summary>
        /// Removes every object of the context, and of its fallbacks when <paramref name="includeFallbacks"/> is true.
        /// </summary>
        void RemoveAllSettings(string settingsContextKey, bool includeFallbacks);

        /// <summary>
        /// Removes every object of the context and forgets what was read from it.
        /// </summary>
        void ResetSettings(string settingsContextKey);
    }
}
