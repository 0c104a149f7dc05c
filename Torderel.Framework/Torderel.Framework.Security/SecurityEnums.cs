namespace Torderel.Framework.Security
{
    /// <summary>
    /// Whether an authorization entry grants or forbids.
    /// </summary>
    public enum AuthorizationState
    {
        /// <summary>Granted.</summary>
        AllowLogin,
        /// <summary>Forbidden.</summary>
        ForbidLogin
    }

    /// <summary>
    /// The kind of an authorization entry.
    /// </summary>
    public enum AuthorizationEntryType
    {
        /// <summary>A role of a component.</summary>
        Role,
        /// <summary>A data lock: the entry holds a data descriptor.</summary>
        Lock
    }

    /// <summary>
    /// Where the entries a principal is extended with apply.
    /// </summary>
    public enum AuthorizationEntryScope
    {
        /// <summary>For the whole run.</summary>
        Static,
        /// <summary>For the application.</summary>
        Application,
        /// <summary>For the derivate (product variant).</summary>
        Derivate
    }

    /// <summary>
    /// The built-in roles of the identity management.
    /// </summary>
    public enum NukoBuiltInRole
    {
        /// <summary>A user.</summary>
        User,
        /// <summary>An administrator.</summary>
        Admin,
        /// <summary>A configuration administrator.</summary>
        ConfigurationAdmin,
        /// <summary>A system administrator.</summary>
        SystemAdmin
    }
}
