/*
 * Holds the lock data checked for one action key identifier: the AvailableLockCondition entries
 * keyed by their Key, and the key of the condition currently active. The constructor seeds it with
 * one condition. Callers add more through Conditions, which returns the internal dictionary
 * itself.
 */
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Bündelt die für eine Überprüfung auf mögliche Aktivierung von einem Lock-Target notwendigen Daten.
    /// </summary>
    internal sealed class AvailableLock
    {
        #region Constants (1) 

        /// <summary>
        /// Key für neutrale Lock-Condition
        /// </summary>
        public const int ActiveConditionNoLockToken = 0;

        #endregion Constants 

        #region Fields (3) 

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each condition Key can be stored only once
        /// per lock.
        /// </summary>
        private readonly Dictionary<int, AvailableLockCondition> conditions = new Dictionary<int, AvailableLockCondition>();
        private int actionKeyIdentifier;
        /// <summary>
        /// -1 means no condition has been chosen yet, which keeps it apart from
        /// ActiveConditionNoLockToken (0).
        /// </summary>
        private int activeConditionKey = -1;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Konstruktor für Dynamikbedingungen
        /// </summary>
        public AvailableLock(AvailableLockCondition condition)
        {
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(condition, "condition");
            // The condition must not be null, since its Key and ActionKeyIdentifier are read here.
            conditions.Add(condition.Key, condition);

            // The lock takes its identifier from the first condition; conditions added later are
            // not compared against it.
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
            // The setter accepts any value, including keys that are not in Conditions.
            set { activeConditionKey = value; }
        }

        public Dictionary<int, AvailableLockCondition> Conditions
        {
            get { return conditions; }
        }

        #endregion Properties 
    }
}
