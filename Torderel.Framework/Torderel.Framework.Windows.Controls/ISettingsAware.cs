using System;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A control whose state the settings of a view save and restore.
    /// </summary>
    public interface ISettingsAware
    {
        /// <summary>Gets the key under which the control's settings are stored, or null for one made from its name.</summary>
        string Key { get; }

        /// <summary>Gets the type of the control's settings object.</summary>
        /// <returns>The settings type.</returns>
        Type GetSettingsType();

        /// <summary>Returns the control's settings.</summary>
        /// <param name="control">The control.</param>
        /// <returns>The settings object.</returns>
        object SaveSettings(Control control);

        /// <summary>Applies settings returned by <see cref="SaveSettings"/>.</summary>
        /// <param name="control">The control.</param>
        /// <param name="settings">The settings; null leaves the control as it is.</param>
        void LoadSettings(Control control, object settings);
    }
}
