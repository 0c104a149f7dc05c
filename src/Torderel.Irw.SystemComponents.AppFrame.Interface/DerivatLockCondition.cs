using System;

using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Sperrbedingung abhängig vom Derivat.
    /// Category: Constructor
    /// </summary>
    public sealed class DerivatLockCondition
    {
        /// <summary>
        /// Unlike the other conditions, the default result here is Invisible, which hides the
        /// action instead of greying it out.
        /// </summary>
        private CompareOperator compareOperator = CompareOperator.GreaterEquals;

        private int key;

        private LockStatus lockStatus = LockStatus.Invisible;

        private string messageId = "Torderel.Irw.Basis.10032";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key under which this AvailableLockCondition can be accessed.</param>
        /// <param name="actionKey">Der Schlüssel der freizugebenden oder auszugrauenden Action.</param>
        /// <param name="derivat">Das Derivat auf das reagiert werden soll.</param>
        /// <param name="compareOperator">Der zu verwendende Vergleichsoperator.</param>
        /// <param name="keyIdentifierManager">Verwalter der Schlüsselbezeichner-Objekte.</param>
        public DerivatLockCondition(string key, string actionKey, string derivat, CompareOperator compareOperator, IKeyIdentifierManager keyIdentifierManager)
        {
            // The derivat text must be non-empty. The enum null check cannot fail.
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNullOrEmptyString(derivat, "derivat");
            Guard.ArgumentNotNull(compareOperator, "compareOperator");
            Guard.ArgumentNotNull(keyIdentifierManager, "keyIdentifierManager");

            // The string keys become integer identifiers of the unspecific and action kinds
            // through the manager.
            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);
            this.Derivat = derivat;
            this.compareOperator = compareOperator;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key under which this AvailableLockCondition can be accessed.</param>
        /// <param name="actionKey">Der Schlüssel der freizugebenden oder auszugrauenden Action.</param>
        /// <param name="keyIdentifierManager">Verwalter der Schlüsselbezeichner-Objekte.</param>
        public DerivatLockCondition(string key, string actionKey, IKeyIdentifierManager keyIdentifierManager)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNull(keyIdentifierManager, "keyIdentifierManager");

            // This constructor leaves Derivat null for the caller to set.
            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);
        }

        /// <summary>
        /// Liefert oder setzt den Schlüssel des zu verwendenden AvailableLockConditions.
        /// </summary>
        public int Key
        {
            get
            {
                return this.key;
            }

            set
            {
                this.key = value;
            }
        }

        /// <summary>
        /// Der Schlüssel der zu sperrenden oder zu öffnenden Action.
        /// </summary>
        public int ActionKeyIdentifier { get; set; }

        /// <summary>
        /// Der Lockstatus dieser Condition.
        /// </summary>
        public LockStatus LockStatus
        {
            get
            {
                return this.lockStatus;
            }

            set
            {
                this.lockStatus = value;
            }
        }

        /// <summary>
        /// Das zu prüfende Derivat.
        /// </summary>
        public string Derivat { get; set; }

        /// <summary>
        /// Der ComparOperator für die Verwendung.
        /// </summary>
        public CompareOperator CompareOperator
        {
            get
            {
                return this.compareOperator;
            }

            set
            {
                this.compareOperator = value;
            }
        }

        /// <summary>
        /// Der Resource-Identifizierer der Meldung.
        /// </summary>
        public string MessageId
        {
            get
            {
                return this.messageId;
            }

            set
            {
                this.messageId = value;
            }
        }

        /// <summary>
        /// Das Message-Objekt der Meldung.
        /// </summary>
        public Torderel.Framework.Messages.IMessageObject MessageObject { get; set; }
    }
}
