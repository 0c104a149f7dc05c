namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Gives keys (of actions, work items, conditions) short numeric identifiers, per key type, and
    /// turns identifiers back into keys.
    /// </summary>
    public interface IKeyIdentifierManager
    {
        /// <summary>The identifier of <paramref name="key"/> among the keys of <paramref name="type"/>.</summary>
        int GetKeyIdentifier(KeyIdentifierType type, string key);

        /// <summary>The key that has <paramref name="identifier"/> among the keys of <paramref name="type"/>.</summary>
        string GetKeyFromIdentifier(KeyIdentifierType type, int identifier);
    }
}
