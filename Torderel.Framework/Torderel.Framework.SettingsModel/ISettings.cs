namespace Torderel.Framework.SettingsModel
{
    /// <summary>
    /// A settings object that the <see cref="ISettingsManager"/> stores as XML in a settings context.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether the object changed since it was read or written.
        /// Only dirty objects are written by <see cref="ISettingsManager.WriteAllSettings"/>.
        /// </summary>
        bool IsDirty { get; set; }

        /// <summary>
        /// Called right before the object is serialized.
        /// </summary>
        void PrepareSaving();
    }
}
