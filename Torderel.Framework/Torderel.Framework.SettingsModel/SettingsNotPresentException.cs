using System;

namespace Torderel.Framework.SettingsModel
{
    /// <summary>
    /// Thrown when a settings object is not stored and the caller asked for
    /// <see cref="NotPresentBehavior.AbortOperation"/>.
    /// </summary>
    [Serializable]
    public class SettingsNotPresentException : Exception
    {
        /// <summary>
        /// Initializes a new instance for the given context and key.
        /// </summary>
        public SettingsNotPresentException(string settingsContextKey, string settingsKey)
            : base(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "No settings with key '{0}' found in settings context '{1}'.", settingsKey, settingsContextKey))
        {
        }
    }
}
