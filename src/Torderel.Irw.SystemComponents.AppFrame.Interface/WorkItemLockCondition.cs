/*
 * Describes a lock condition as a mutable set of values. At construction, the string key, action
 * key and work item key are turned into integer identifiers through an IKeyIdentifierManager, each
 * with its own KeyIdentifierType. It also holds a lock status that starts at Disabled, a message
 * id with a preset default, a top-level flag that starts true, a general-lock flag, context object
 * settings, and a derivate name that every constructor sets to empty. After construction the class
 * performs no checks, and every property has a public setter.
 */
using System;
using Torderel.Framework.Messages;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
   public sealed class WorkItemLockCondition {

        /// <summary>
        /// Holds the identifier produced for the Unspecific key type, not the string key passed to
        /// the constructors.
        /// </summary>
        private int key;
        /// <summary>
        /// No constructor sets this, so it stays 0 until the setter is used.
        /// </summary>
        private int workItemActionKeyIdentifier;
        private LockStatus lockStatus = LockStatus.Disabled;
        private String messageId = "Torderel.Irw.Basis.10028";
        private bool topLevel = true;
        
        /// <summary>
        /// Only key and the manager are guarded; actionKey and workItemKey go to the manager
        /// unchecked, so how null or empty values are handled is up to it.
        /// </summary>
        public WorkItemLockCondition(String key, String actionKey, String workItemKey, bool topLevel, IKeyIdentifierManager keyIdentifierManager) {

            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNull(keyIdentifierManager, "keyIdentifierManager");

            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);
            this.WorkItemKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.WorkItem, workItemKey);

            this.topLevel = topLevel;
            // Derivate starts as empty rather than null in all three constructors.
            this.Derivate = String.Empty;
        }

        /// <summary>
        /// Only the action key is mapped here, so WorkItemKeyIdentifier stays 0, topLevel keeps its
        /// initial true and GeneralLock stays false.
        /// </summary>
        public WorkItemLockCondition(String key, String actionKey, IKeyIdentifierManager keyIdentifierManager) {

            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNull(keyIdentifierManager, "keyIdentifierManager");

            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);

            this.Derivate = String.Empty;
        }

        /// <summary>
        /// Same as the first constructor plus GeneralLock; the other two constructors leave
        /// GeneralLock false.
        /// </summary>
        public WorkItemLockCondition(String key, String actionKey, String workItemKey, bool topLevel, bool generalLock, IKeyIdentifierManager keyIdentifierManager) {

            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNull(keyIdentifierManager, "keyIdentifierManager");

            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);
            this.WorkItemKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.WorkItem, workItemKey);
            this.topLevel = topLevel;
            this.GeneralLock = generalLock;

            this.Derivate = String.Empty;
        }

        public int Key {
            get {
                return this.key;
            }
            set {
                this.key = value;
            }
        }

        public LockStatus LockStatus {
            get {
                return this.lockStatus;
            }
            set {
                this.lockStatus = value;
            }
        }

        public int ActionKeyIdentifier { get; set; }

        public int WorkItemKeyIdentifier { get; set; }

        public int WorkItemActionKeyIdentifier {
            get {
                return this.workItemActionKeyIdentifier;
            }
            set {
                this.workItemActionKeyIdentifier = value;
            }
        }

        public bool TopLevel {
            get {
                return this.topLevel;
            }
            set {
                this.topLevel = value;
            }
        }

        /// <summary>
        /// ContextObjectName, ContextObjectPropertyEquals and MessageObject are set by no
        /// constructor and stay null until assigned.
        /// </summary>
        public string ContextObjectName { get; set; }

        public string ContextObjectPropertyEquals { get; set; }

        public bool GeneralLock { get; set; }

        /// <summary>
        /// Returns the fixed id from the field initializer until a caller assigns another one.
        /// </summary>
        public string MessageId {
            get {
                return this.messageId;
            }
            set {
                this.messageId = value;
            }
        }

        public IMessageObject MessageObject { get; set; }

        public string Derivate { get; set; }
    }
}
