using System;

using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Sperrbedingung abhängig von einer Eigenschaft eines Kontextobjekts.
    /// Category: Constructor
    /// </summary>
    public sealed class ContextLockCondition
    {
        /// <summary>
        /// The defaults are greater-or-equal and Disabled, with a different message id from the
        /// version-based condition.
        /// </summary>
        private CompareOperator compareOperator = CompareOperator.GreaterEquals;

        private int key;

        private LockStatus lockStatus = LockStatus.Disabled;

        private string messageId = "Torderel.Irw.Basis.10076";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key under which this AvailableLockCondition can be accessed.</param>
        /// <param name="actionKey">Der Schlüssel der freizugebenden oder auszugrauenden Action.</param>
        /// <param name="contextObjectKey">Der Schlüssel des Kontextobjekts das mit verwendet werden soll.</param>
        /// <param name="propertyName">Der Name der Eigenschaft die verwendet werden soll.</param>
        /// <param name="propertyValue">Der Eigenschaftswert auf den reagiert werden soll.</param>
        /// <param name="compareOperator">Der zu verwendende Vergleichsoperator.</param>
        /// <param name="keyIdentifierManager">Verwalter der Schlüsselbezeichner-Objekte.</param>
        public ContextLockCondition(string key, string actionKey, string contextObjectKey, string propertyName, string propertyValue, CompareOperator compareOperator, IKeyIdentifierManager keyIdentifierManager)
        {
            // propertyValue only has to be non-null, so an empty string is a valid value to
            // compare against, while the key, object key and property name must be non-empty.
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNullOrEmptyString(contextObjectKey, "contextObjectKey");
            Guard.ArgumentNotNullOrEmptyString(propertyName, "propertyName");
            Guard.ArgumentNotNull(propertyValue, "propertyValue");
            Guard.ArgumentNotNull(compareOperator, "compareOperator");
            Guard.ArgumentNotNull(keyIdentifierManager, "keyIdentifierManager");

            // The string keys become integer identifiers of the unspecific and action kinds
            // through the manager.
            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);
            this.ContextObjectKey = contextObjectKey;
            this.PropertyName = propertyName;
            this.PropertyValue = propertyValue;
            this.compareOperator = compareOperator;
            // Derivate starts empty instead of null in both constructors.
            this.Derivate = String.Empty;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key under which this AvailableLockCondition can be accessed.</param>
        /// <param name="actionKey">Der Schlüssel der freizugebenden oder auszugrauenden Action.</param>
        /// <param name="keyIdentifierManager">Verwalter der Schlüsselbezeichner-Objekte.</param>
        public ContextLockCondition(string key, string actionKey, IKeyIdentifierManager keyIdentifierManager)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNull(keyIdentifierManager, "keyIdentifierManager");

            // This constructor leaves ContextObjectKey, PropertyName and PropertyValue null for
            // the caller to set.
            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);
            this.Derivate = String.Empty;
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
        /// Ein Schlüsselverweis auf eine Definition für ein Kontextobjekt.
        /// </summary>
        public string ContextObjectKey { get; set; }

        /// <summary>
        /// Die Eigenschaft welches herangezogen wird.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Der Eigenschaftswert auf den reagiert wird.
        /// </summary>
        public string PropertyValue { get; set; }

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

        /// <summary>
        /// The derivate dependency.
        /// </summary>
        public string Derivate { get; set; }
    }
}
