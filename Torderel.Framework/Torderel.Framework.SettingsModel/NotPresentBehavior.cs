namespace Torderel.Framework.SettingsModel
{
    /// <summary>
    /// What <see cref="ISettingsManager.ReadSettings{TSettings}(string, string, bool, NotPresentBehavior, bool)"/>
    /// does when no stored settings object is found.
    /// </summary>
    public enum NotPresentBehavior
    {
        /// <summary>A new instance of the settings type is returned.</summary>
        CreateNew,
        /// <summary>Same as <see cref="CreateNew"/>.</summary>
        CreateNewSettings,
        /// <summary>Same as <see cref="CreateNew"/>.</summary>
        Default,
        /// <summary>Same as <see cref="CreateNew"/>.</summary>
        Defaults,
        /// <summary>Null is returned.</summary>
        LeaveUnhandled,
        /// <summary>Null is returned.</summary>
        ReturnNull,
        /// <summary>Null is returned.</summary>
        NullReference,
        /// <summary>
        /// Same as <see cref="CreateNew"/>: its readers (the overview's layouts) start from an empty object on the
        /// first run.
        /// </summary>
        Exception,
        /// <summary>A <see cref="SettingsNotPresentException"/> is thrown.</summary>
        AbortOperation
    }
}
