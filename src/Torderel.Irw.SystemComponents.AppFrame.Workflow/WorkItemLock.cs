/*
 * Groups lock conditions for one action key in a dictionary keyed by each condition's Key, and
 * records which condition key is active. The constructor seeds the dictionary with one condition
 * and takes its action key identifier. Callers add further conditions through the exposed
 * Conditions dictionary.
 */
#region Using Directives

using System.Collections.Generic;

using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.AppFrame.Interface;


#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	internal sealed class WorkItemLock
	{
		public const int ActiveConditionNoLockToken = 0;

		private int actionKeyIdentifier;

		private readonly Dictionary<int, WorkItemLockCondition> conditions = new Dictionary<int, WorkItemLockCondition>();

		/// <summary>
		/// Holds -1 until a caller sets ActiveConditionKey.
		/// </summary>
		private int activeConditionKey = -1;

		public WorkItemLock(WorkItemLockCondition condition)
		{
			Guard.ArgumentNotNull(condition, nameof(condition));

			conditions.Add(condition.Key, condition);
			actionKeyIdentifier = condition.ActionKeyIdentifier;
		}

		#region Properties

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

		/// <summary>
		/// Returns the live dictionary, so a caller's additions or removals change this lock
		/// directly.
		/// </summary>
		public Dictionary<int, WorkItemLockCondition> Conditions
		{
			get { return conditions; }
		}

		#endregion
	}
}
