using System;

using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Sperrbedingung abhängig von der verfügbaren Komponentenversion.
    /// Category: Constructor
    /// </summary>
    public sealed class AvailableLockCondition
    {
        /// <summary>
        /// Konstante für die allgemeinen Lock-Abhängigkeiten auf ganzer Flaeche.
        /// </summary>
        public const string generalLockComponentId = "XXXXXXXX";

        /// <summary>
        /// The defaults are a greater-or-equal comparison against the version, and Disabled as the
        /// lock result.
        /// </summary>
        private CompareOperator compareOperator = CompareOperator.GreaterEquals;

        private string componentVersion = string.Empty;

        private int key;

        private LockStatus lockStatus = LockStatus.Disabled;

        private string messageId = "Torderel.Irw.Basis.10027";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key under which this AvailableLockCondition can be accessed.</param>
        /// <param name="actionKey">Der Schlüssel der freizugebenden oder auszugrauenden Action.</param>
        /// <param name="componentId">Die Komponenten-Id auf die das AvailableLockCondition bezogen ist.</param>
        /// <param name="compareOperator">Der zu verwendende Vergleichsoperator.</param>
        /// <param name="componentVersion">Die Versionsangabe der Komponente auf die sich das AvailableLockCondition bezieht.</param>
        /// <param name="keyIdentifierManager">Verwalter der Schlüsselbezeichner-Objekte.</param>
        public AvailableLockCondition(string key, string actionKey, string componentId, CompareOperator compareOperator, string componentVersion, IKeyIdentifierManager keyIdentifierManager)
        {
            // ArgumentNotNull on compareOperator cannot fail for an enum value, so only the string
            // and manager checks can reject input; componentVersion may be empty but not null.
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNullOrEmptyString(componentId, "componentId");
            Guard.ArgumentNotNull(compareOperator, "compareOperator");
            Guard.ArgumentNotNull(componentVersion, "componentVersion");
            Guard.ArgumentNotNull(keyIdentifierManager, "keyIdentifierManager");

            // The string keys are turned into integer identifiers through the manager; the
            // unspecific and action kinds are resolved separately, so the same text can give
            // different numbers.
            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            // actionKey is not checked in any constructor; whatever the manager does with null or
            // empty applies here.
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);
            this.ComponentId = componentId;
            this.compareOperator = compareOperator;
            this.componentVersion = componentVersion;
            // Derivate starts empty here, so it does not stay null.
            this.Derivate = String.Empty;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key under which this AvailableLockCondition can be accessed.</param>
        /// <param name="actionKey">Der Schlüssel der freizugebenden oder auszugrauenden Action.</param>
        /// <param name="keyIdentifierManager">Verwalter der Schlüsselbezeichner-Objekte.</param>
        public AvailableLockCondition(string key, string actionKey, IKeyIdentifierManager keyIdentifierManager)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNull(keyIdentifierManager, "keyIdentifierManager");

            // This constructor leaves ComponentId null and componentVersion empty, so the caller
            // sets them through the properties.
            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);
            this.Derivate = String.Empty;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key under which this AvailableLockCondition can be accessed.</param>
        /// <param name="actionKey">Der Schlüssel der freizugebenden oder auszugrauenden Action.</param>
        /// <param name="geneneralLock">Schaltet die allgemeine Lock-Abhängigkeit auf ganzer Fläche ein.</param>
        /// <param name="keyIdentifierManager">Verwalter der Schlüsselbezeichner-Objekte.</param>
        public AvailableLockCondition(string key, string actionKey, bool geneneralLock, IKeyIdentifierManager keyIdentifierManager)
        {
            // keyIdentifierManager is not checked here, so a null manager throws on the next line
            // rather than in the guard.
            Guard.ArgumentNotNullOrEmptyString(key, "key");

            this.key = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, key);
            this.ActionKeyIdentifier = keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);

            // Only a true flag sets the general component id; with false, ComponentId stays null.
            if (geneneralLock)
            {
                this.ComponentId = generalLockComponentId;
            }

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
        /// Lockstatus dieser Condition.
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
        /// Komponenten-Id für diese Condition.
        /// </summary>
        public string ComponentId { get; set; }

        /// <summary>
        /// Version der Komponente.
        /// </summary>
        public string ComponentVersion
        {
            get
            {
                return this.componentVersion;
            }

            set
            {
                this.componentVersion = value;
            }
        }

        /// <summary>
        /// Compare-Operator für die Verwendung.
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
        /// Resource-Identifizierer der Meldung.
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
        /// Message-Objekt der Meldung.
        /// </summary>
        public Torderel.Framework.Messages.IMessageObject MessageObject { get; set; }

        /// <summary>
        /// The derivate dependency.
        /// </summary>
        public string Derivate { get; set; }
    }
}
