/*
 * Groups ContextLockCondition entries, keyed by Key, under one action key identifier, and records
 * which condition key is currently active. It is seeded with one condition. Further ones are added
 * through the Conditions dictionary, which is returned directly.
 */
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    internal sealed class ContextLock
    {
        #region Constants (1) 

        /// <summary>
        /// Reserved active-condition key, distinct from the initial -1.
        /// </summary>
        public const int ActiveConditionNoLockToken = 0;

        #endregion Constants 

        #region Fields (3) 

        private readonly Dictionary<int, ContextLockCondition> conditions = new Dictionary<int, ContextLockCondition>();
        private int actionKeyIdentifier;
        /// <summary>
        /// -1 until a caller sets an active condition.
        /// </summary>
        private int activeConditionKey = -1;

        #endregion Fields 

        #region Constructors (1) 

        public ContextLock(ContextLockCondition condition)
        {
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(condition, "condition");
            // Add throws if a condition with the same Key is already present.
            conditions.Add(condition.Key, condition);

            // Taken from the seeding condition only.
            actionKeyIdentifier = condition.ActionKeyIdentifier;
        }

        #endregion Constructors 

        #region Properties (3) 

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
        public Dictionary<int, ContextLockCondition> Conditions
        {
            get { return conditions; }
        }

        #endregion Properties 
    }
}
