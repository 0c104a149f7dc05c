using Torderel.Framework.Diagnostics;
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  /// <summary>
  /// A side effect in pro arbeitsplatz or derivat of a work item state or action parameter
  /// </summary>
  internal sealed class DerivatLock
  {
    /// <summary>
    /// Token meaning that no derivat condition applies.
    /// </summary>
    public const int DerivatConditionNoLockToken = 0;
    private int actionKeyIdentifier;
    private readonly Dictionary<int, DerivatLockCondition> conditions = new Dictionary<int, DerivatLockCondition>();
    /// <summary>
    /// -1 means no condition is active yet; keys taken from conditions are expected to differ from
    /// it.
    /// </summary>
    private int activeConditionKey = -1;

    public DerivatLock(DerivatLockCondition condition)
    {
      Guard.ArgumentNotNull(condition, "condition");
      // The first condition is keyed by its own Key; adding another condition with the same key
      // through Conditions throws.
      this.conditions.Add(condition.Key, condition);
      // The lock takes its action key identifier from this first condition; conditions added later
      // do not change it.
      this.actionKeyIdentifier = condition.ActionKeyIdentifier; 
    }

    /// <summary>
    /// Gets or sets the action key identifier.
    /// </summary>
    public int ActionKeyIdentifier
    {
      get { return actionKeyIdentifier; }
      set { actionKeyIdentifier = value; }
    }

    public int ActiveConditionKey
    {
      get { return activeConditionKey; }
      set { activeConditionKey = value; }
    }

    public Dictionary<int, DerivatLockCondition> Conditions
    {
      get { return conditions; }
    }
  }
}
