/*
 * Keeps named settings contexts, each backed by its own XML file and linked to a fallback context,
 * and reads and writes settings objects through them. A read walks the asked context and then its
 * fallbacks, returning the first object found or a new one. The result is remembered for the asked
 * context, so later reads of the same type and key come from memory, and writes go to that
 * context. WriteAllSettings saves every remembered object marked auto-save and dirty. One lock
 * guards the context table and another the remembered objects; no method holds both, and file
 * access happens outside the second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torderel.Framework.Diagnostics;

namespace Torderel.Framework.SettingsModel
{
    /// <summary>
    /// The settings manager of the application: settings contexts are XML files, by default under
    /// the user's application-data folder (TORDEREL/Settings/&lt;key&gt;.config). The object last read
    /// or written is remembered in <c>loadedSettings</c> under "&lt;type name&gt;::&lt;settings key&gt;"
    /// with the context it was asked for (the settings form reads that field); reading it again from
    /// that context returns it without reading the file.
    /// </summary>
    public class SettingsManager : ISettingsManager
    {
        /// <summary>
        /// The contexts registered when the manager is created, each with its fallback:
        /// UserResettable -&gt; User -&gt; Kanzlei -&gt; Torderel.
        /// </summary>
        private static readonly string[][] DefaultContexts =
        {
            new[] { "Torderel", null },
            new[] { "Kanzlei", "Torderel" },
            new[] { "User", "Kanzlei" },
            new[] { "UserResettable", "User" }
        };

        /// <summary>
        /// The dictionary uses its default comparer, so context keys match case-sensitively.
        /// </summary>
        private readonly Dictionary<string, ISettingsContext> settingsContexts = new Dictionary<string, ISettingsContext>();
        /// <summary>
        /// One entry per type and settings key, whatever the context; a read or write through
        /// another context replaces it.
        /// </summary>
        private readonly Dictionary<string, LoadedSettings> loadedSettings = new Dictionary<string, LoadedSettings>();
        private readonly string settingsDirectory;

        /// <summary>
        /// Initializes a new instance with the default contexts under the user's application-data folder.
        /// </summary>
        public SettingsManager()
            : this(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "TORDEREL", "Settings"))
        {
        }

        /// <summary>
        /// Initializes a new instance with the default contexts in the given folder.
        /// </summary>
        /// <param name="settingsDirectory">The folder of the context files that name no location.</param>
        public SettingsManager(string settingsDirectory)
        {
            // Each default context gets its key as name and '<key>-SettingsContext' as
            // description. Having no parameters, it uses the file '<key>.config' in this folder,
            // for example User.config, and the null fallback of Torderel ends the chain.
            Guard.ArgumentNotNullOrEmptyString(settingsDirectory, "settingsDirectory");
            this.settingsDirectory = settingsDirectory;
            foreach (string[] context in DefaultContexts)
            {
                this.AddNewSettingsContext(context[0], context[0], context[0] + "-SettingsContext", context[1], null);
            }

            // Calls that name no context use User, so they fall back to Kanzlei and Torderel but
            // never see UserResettable.
            this.ActiveSettingsContextKey = "User";
        }

        /// <inheritdoc/>
        public string ActiveSettingsContextKey { get; set; }

        /// <summary>
        /// Adds the contexts of the configuration; a relative location is taken from the program's folder.
        /// </summary>
        public void AddSettingsContexts(SettingsManagerSetup setup)
        {
            Guard.ArgumentNotNull(setup, "setup");
            foreach (SettingsContextSetup context in setup.SettingsContexts)
            {
                // ToDictionary throws on two parameters with the same name; Path.Combine keeps an
                // absolute location as it is, so only a relative one is resolved against the
                // program folder.
                var parameters = context.Parameters.ToDictionary(p => p.Name, p => p.Value);
                string location;
                if (parameters.TryGetValue("location", out location) && !string.IsNullOrEmpty(location))
                {
                    parameters["location"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, location);
                }

                // A context whose key is already registered, such as a default one, is skipped
                // silently because AddNewSettingsContext returns null.
                this.AddNewSettingsContext(context.Key, string.IsNullOrEmpty(context.Name) ? context.Key : context.Name,
                    context.Description, context.Fallback, parameters);
            }
        }

        /// <inheritdoc/>
        public ICollection<ISettingsContext> SettingsContexts
        {
            get
            {
                // A copy of the values is returned so callers can enumerate it while contexts are
                // added or removed.
                lock (this.settingsContexts)
                {
                    return this.settingsContexts.Values.ToList();
                }
            }
        }

        /// <inheritdoc/>
        public ISettingsContext GetSettingsContext(string settingsContextKey)
        {
            ISettingsContext context = null;
            // A null key gives null without a lookup, since the dictionary rejects null keys; this
            // also ends a fallback chain at a context with no fallback.
            if (settingsContextKey != null)
            {
                lock (this.settingsContexts)
                {
                    this.settingsContexts.TryGetValue(settingsContextKey, out context);
                }
            }

            return context;
        }

        /// <inheritdoc/>
        public ISettingsContext AddNewSettingsContext(string key, string name, string description, string fallbackSettingsContextKey, IDictionary<string, string> parameters)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            string location = null;
            string cache = null;
            if (parameters != null)
            {
                parameters.TryGetValue("location", out location);
                parameters.TryGetValue("cache", out cache);
            }

            // Without a location parameter the file is '<key>.config' in the settings directory;
            // caching is on only for the value 'true' in any letter case.
            if (string.IsNullOrEmpty(location))
            {
                location = Path.Combine(this.settingsDirectory, key + ".config");
            }

            lock (this.settingsContexts)
            {
                // Checking and adding under one lock keeps two callers from registering one key;
                // the later call gets null and the first context stays.
                if (this.settingsContexts.ContainsKey(key))
                {
                    return null;
                }

                var context = new SettingsContext(key, name, description, fallbackSettingsContextKey, location,
                    string.Equals(cache, "true", StringComparison.OrdinalIgnoreCase));
                this.settingsContexts.Add(key, context);
                return context;
            }
        }

        /// <inheritdoc/>
        public void RemoveSettingsContext(string settingsContextKey)
        {
            lock (this.settingsContexts)
            {
                this.settingsContexts.Remove(settingsContextKey);
            }

            // Objects remembered for the removed context are dropped, so no later read returns
            // them; contexts that fell back to it now end their chain before it.
            this.ForgetLoaded(settingsContextKey);
        }

        /// <inheritdoc/>
        public TSettings ReadSettings<TSettings>(string settingsKey) where TSettings : ISettings
        {
            return this.ReadSettings<TSettings>(this.ActiveSettingsContextKey, settingsKey, false, NotPresentBehavior.CreateNew);
        }

        /// <inheritdoc/>
        public TSettings ReadSettings<TSettings>(string settingsContextKey, string settingsKey, bool autoSave, NotPresentBehavior notPresentBehavior, bool reload = false) where TSettings : ISettings
        {
            return (TSettings)this.Read(settingsContextKey, settingsKey, typeof(TSettings), autoSave, notPresentBehavior, reload);
        }

        /// <inheritdoc/>
        public ISettings ReadSettings(string settingsContextKey, string settingsKey, Type settingsType, bool autoSave, NotPresentBehavior notPresentBehavior)
        {
            return this.Read(settingsContextKey, settingsKey, settingsType, autoSave, notPresentBehavior, false);
        }

        /// <inheritdoc/>
        public void WriteSettings(ISettings settings, string settingsKey)
        {
            this.WriteSettings(this.ActiveSettingsContextKey, settings, settingsKey);
        }

        /// <inheritdoc/>
        public void WriteSettings(string settingsContextKey, ISettings settings, string settingsKey)
        {
            Guard.ArgumentNotNull(settings, "settings");
            Guard.ArgumentNotNull(settingsKey, "settingsKey");
            ISettingsContext context = this.GetExistingContext(settingsContextKey);
            context.WriteSettings(settingsKey, settings);
            lock (this.loadedSettings)
            {
                // The entry is keyed by the object's runtime type, so it replaces a read's entry
                // only when that read asked for this exact type. An earlier auto-save flag is
                // kept, and a new entry starts without it.
                string loadedKey = LoadedKey(settings.GetType(), settingsKey);
                LoadedSettings loaded;
                bool autoSave = this.loadedSettings.TryGetValue(loadedKey, out loaded) && loaded.AutoSave;
                this.loadedSettings[loadedKey] = new LoadedSettings(context.Key, settings, autoSave);
            }
        }

        /// <inheritdoc/>
        public void WriteAllSettings()
        {
            List<KeyValuePair<string, LoadedSettings>> dirty;
            lock (this.loadedSettings)
            {
                // Dirty entries are copied under the lock and written after it is released, so
                // file writes never block other users of the lock; an entry whose context was
                // removed is skipped.
                dirty = this.loadedSettings.Where(p => p.Value.AutoSave && p.Value.Settings.IsDirty).ToList();
            }

            foreach (KeyValuePair<string, LoadedSettings> pair in dirty)
            {
                ISettingsContext context = this.GetSettingsContext(pair.Value.SettingsContextKey);
                if (context != null)
                {
                    // The settings key is the text after the first '::', which ends the type name:
                    // 'NS.Layout::Main' gives 'Main'.
                    context.WriteSettings(pair.Key.Substring(pair.Key.IndexOf("::", StringComparison.Ordinal) + 2), pair.Value.Settings);
                }
            }
        }

        /// <inheritdoc/>
        public bool RemoveSettings(string settingsKey, Type settingsType)
        {
            return this.RemoveSettings(this.ActiveSettingsContextKey, settingsKey, settingsType, false);
        }

        /// <inheritdoc/>
        public bool RemoveSettings(string settingsContextKey, string settingsKey, Type settingsType, bool includeFallbacks)
        {
            bool removed = false;
            foreach (ISettingsContext context in this.GetContextChain(settingsContextKey, includeFallbacks))
            {
                // The call stands before '||' so every context in the chain is asked to remove,
                // not just those up to the first success; the result is true if any of them
                // removed it.
                removed = context.RemoveSettings(settingsKey, settingsType) || removed;
            }

            lock (this.loadedSettings)
            {
                // The remembered object is dropped whatever context it was remembered for, even
                // when no file held the settings.
                this.loadedSettings.Remove(LoadedKey(settingsType, settingsKey));
            }

            return removed;
        }

        /// <inheritdoc/>
        public void RemoveAllSettings(string settingsContextKey, bool includeFallbacks)
        {
            foreach (ISettingsContext context in this.GetContextChain(settingsContextKey, includeFallbacks))
            {
                context.RemoveAllSettings();
                // Remembered objects are forgotten per context, so nothing cleared from a file is
                // served later from memory.
                this.ForgetLoaded(context.Key);
            }
        }

        /// <inheritdoc/>
        public void ResetSettings(string settingsContextKey)
        {
            // Only the given context is cleared; its fallbacks keep their settings, so later reads
            // may still find them there.
            this.RemoveAllSettings(settingsContextKey, false);
        }

        private static string LoadedKey(Type settingsType, string settingsKey)
        {
            return settingsType.FullName + "::" + settingsKey;
        }

        private ISettings Read(string settingsContextKey, string settingsKey, Type settingsType, bool autoSave, NotPresentBehavior notPresentBehavior, bool reload)
        {
            Guard.ArgumentNotNull(settingsKey, "settingsKey");
            Guard.ArgumentNotNull(settingsType, "settingsType");
            // An unknown context gives an empty chain, and the read fails with an
            // ArgumentException.
            List<ISettingsContext> chain = this.GetContextChain(settingsContextKey, true);
            if (chain.Count == 0)
            {
                throw new ArgumentException("Unknown settings context: " + settingsContextKey, "settingsContextKey");
            }

            string loadedKey = LoadedKey(settingsType, settingsKey);
            if (!reload)
            {
                lock (this.loadedSettings)
                {
                    LoadedSettings loaded;
                    // Memory answers only for an object remembered for the same context asked for,
                    // and reload skips this step. Auto-save is sticky: once any read asks for it,
                    // the entry keeps it.
                    if (this.loadedSettings.TryGetValue(loadedKey, out loaded) && loaded.SettingsContextKey == chain[0].Key)
                    {
                        loaded.AutoSave |= autoSave;
                        return loaded.Settings;
                    }
                }
            }

            // Asking UserResettable for a key stored only in Kanzlei reads UserResettable, User,
            // then Kanzlei, and the object found in Kanzlei is remembered under UserResettable.
            foreach (ISettingsContext context in chain)
            {
                ISettings settings = context.ReadSettings(settingsKey, settingsType);
                if (settings != null)
                {
                    // Remembered for the context asked for: a change is written there, not to the fallback.
                    this.Remember(loadedKey, chain[0].Key, settings, autoSave);
                    return settings;
                }
            }

            // Only AbortOperation throws. The listed values create an object with the type's
            // parameterless constructor and remember it. Any other value returns null and
            // remembers nothing.
            switch (notPresentBehavior)
            {
                case NotPresentBehavior.CreateNew:
                case NotPresentBehavior.CreateNewSettings:
                case NotPresentBehavior.Default:
                case NotPresentBehavior.Defaults:
                case NotPresentBehavior.Exception:
                    var created = (ISettings)Activator.CreateInstance(settingsType);
                    this.Remember(loadedKey, chain[0].Key, created, autoSave);
                    return created;
                case NotPresentBehavior.AbortOperation:
                    throw new SettingsNotPresentException(chain[0].Key, settingsKey);
                default:
                    return null;
            }
        }

        private void Remember(string loadedKey, string settingsContextKey, ISettings settings, bool autoSave)
        {
            lock (this.loadedSettings)
            {
                this.loadedSettings[loadedKey] = new LoadedSettings(settingsContextKey, settings, autoSave);
            }
        }

        private void ForgetLoaded(string settingsContextKey)
        {
            lock (this.loadedSettings)
            {
                // Keys are copied to a list first because removing entries while enumerating the
                // dictionary would throw.
                foreach (string key in this.loadedSettings.Where(p => p.Value.SettingsContextKey == settingsContextKey).Select(p => p.Key).ToList())
                {
                    this.loadedSettings.Remove(key);
                }
            }
        }

        private ISettingsContext GetExistingContext(string settingsContextKey)
        {
            ISettingsContext context = this.GetSettingsContext(settingsContextKey);
            if (context == null)
            {
                throw new ArgumentException("Unknown settings context: " + settingsContextKey, "settingsContextKey");
            }

            return context;
        }

        /// <summary>
        /// The context and, when asked, its fallbacks in order; a fallback cycle ends the chain.
        /// </summary>
        private List<ISettingsContext> GetContextChain(string settingsContextKey, bool includeFallbacks)
        {
            var chain = new List<ISettingsContext>();
            ISettingsContext context = this.GetSettingsContext(settingsContextKey);
            // Contains stops at a context already in the chain, so if A falls back to B and B to A
            // the chain is [A, B] and the loop ends; without fallbacks the chain holds at most one
            // context.
            while (context != null && !chain.Contains(context))
            {
                chain.Add(context);
                if (!includeFallbacks)
                {
                    break;
                }

                context = this.GetSettingsContext(context.FallbackSettingsContextKey);
            }

            return chain;
        }

        /// <summary>
        /// A settings object that was read or written, with the context it belongs to.
        /// </summary>
        private sealed class LoadedSettings
        {
            public LoadedSettings(string settingsContextKey, ISettings settings, bool autoSave)
            {
                this.SettingsContextKey = settingsContextKey;
                this.Settings = settings;
                this.AutoSave = autoSave;
            }

            public string SettingsContextKey { get; private set; }

            public ISettings Settings { get; private set; }

            /// <summary>
            /// Settable so that a later read can switch auto-save on for an object already
            /// remembered.
            /// </summary>
            public bool AutoSave { get; set; }
        }
    }
}
