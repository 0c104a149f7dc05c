#region Using Directives

using Torderel.Irw.SystemComponents.AppFrame.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.PlugInModel;
using System.Threading;

#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow.Managers.KeyIdentifierManager
{
  /// <summary>
  /// Maps text keys to integer identifiers, one independent table and counter per
  /// KeyIdentifierType, so the same key can get different identifiers in different types.
  /// </summary>
  [Service(typeof(IKeyIdentifierManager))]
  public sealed class KeyIdentifierManager : IKeyIdentifierManager
  {
    #region Members

    private readonly Dictionary<string, int> actionKeyIdentifiers = new Dictionary<string, int>();
    private readonly Dictionary<string, int> workItemKeyIdentifiers = new Dictionary<string, int>();
    private readonly Dictionary<string, int> unspecificIdentifiers = new Dictionary<string, int>();

    /// <summary>
    /// Counters start at zero and are incremented before use, so the first identifier handed out
    /// per type is 1; -1 signals an empty key or an unknown type.
    /// </summary>
    private int actionIdentifierCounter;
    private int workItemIdentifierCounter;
    private int unspecificIdentifierCounter;

    #endregion

    #region Public methods

    /// <inheritdoc/>
    public string GetKeyFromIdentifier(KeyIdentifierType type, int identifier)
    {
      switch (type) 
      {
        case KeyIdentifierType.Action:
          return GetKeyFromIdentifier(actionKeyIdentifiers, identifier);

        case KeyIdentifierType.WorkItem:
          return GetKeyFromIdentifier(workItemKeyIdentifiers, identifier);

        case KeyIdentifierType.Unspecific:
          return GetKeyFromIdentifier(unspecificIdentifiers, identifier);

        default:
          return string.Empty;
      }
    }

    /// <inheritdoc/>
    public int GetKeyIdentifier(KeyIdentifierType type, string key)
    {
      switch (type) 
      {
        case KeyIdentifierType.Action:
          return GetKeyIdentifier(actionKeyIdentifiers, key, ref actionIdentifierCounter);

        case KeyIdentifierType.WorkItem:
          return GetKeyIdentifier(workItemKeyIdentifiers, key, ref workItemIdentifierCounter);

        case KeyIdentifierType.Unspecific:
          return GetKeyIdentifier(unspecificIdentifiers, key, ref unspecificIdentifierCounter);

        default:
          return -1;
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Returns the identifier of a given key and increases the identifiers if there
    /// is not already a valid identifier.
    /// </summary>
    /// <param name="keyIdentifiers">Dictionary containing all key identifiers from the requested type.</param>
    /// <param name="key">The key to get the identifier for.</param>
    /// <param name="identifierCounter">The identifier counter for the requested identifier type.</param>
    /// <returns>Valid identifier of the requested key.</returns>
    private static int GetKeyIdentifier(IDictionary<string, int> keyIdentifiers, string key, ref int identifierCounter)
    {
      // Null and empty keys never get an identifier and are never stored; callers receive -1.
      if (!string.IsNullOrEmpty(key))
      {
        lock (keyIdentifiers)
        {
          if (keyIdentifiers.ContainsKey(key))
          {
            return keyIdentifiers[key];
          }
          else
          {
            // The lock on the table serializes the ContainsKey check, the increment and the Add,
            // so concurrent callers with a new key cannot race.
            Interlocked.Increment(ref identifierCounter);
            keyIdentifiers.Add(key, identifierCounter);
            // Identifiers are never reused or removed; with keys "A", "B", "A" requested in order
            // the results are 1, 2, 1.
            return identifierCounter;
          }
        }
      }
      else
      {
        return -1;
      }
    }

    /// <summary>
    /// Returns the key of a given identifier.
    /// </summary>
    /// <param name="keyIdentifiers">Dictionary containing all key identifiers from the requested type.</param>
    /// <param name="identifier">The identifier to get the key for.</param>
    /// <returns>Valid key of the requested identifier.</returns>
    private static string GetKeyFromIdentifier(IDictionary<string, int> keyIdentifiers, int identifier)
    {
      // Reverse lookup is a linear scan over all entries, O(n) per call; because identifiers are
      // unique per table at most one entry matches.
      foreach (KeyValuePair<string, int> keyValuePair in keyIdentifiers.Where(kvp => kvp.Value == identifier))
      {
        return keyValuePair.Key;
      }

      // An identifier that was never issued, such as 0 or -1, yields an empty string rather than
      // an exception.
      return string.Empty;
    }

    #endregion
  }
}
