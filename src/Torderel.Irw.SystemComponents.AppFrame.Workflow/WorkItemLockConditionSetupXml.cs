namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    #region Using Directives
  
    using global::Torderel.Irw.SystemComponents.AppFrame.Interface;
    using System;
    using System.Xml.Serialization;

    #endregion Using Directives

    /// <summary>
    /// WorkItemLockConditionSetupXML wraps all information for the lockingManagers workItemLock.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly]
    [XmlRoot("workItemLockCondition")]
    public sealed class WorkItemLockConditionSetupXml
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkItemLockConditionSetupXml"/> class.
        /// </summary>
        public WorkItemLockConditionSetupXml()
        {
            // These values apply to any attribute missing from the condition element, because the
            // serializer assigns only the attributes it finds. A condition written with only a key
            // therefore takes this message id and the Blocked status.
            MessageId = "Torderel.Irw.Basis.10028";
            // TopLevel is a string, not a bool, so the text "true" is stored and compared as text,
            // and values other than true or false are kept unchanged.
            TopLevel = "true";
            // The key fields start as empty strings rather than null, so comparisons against them
            // need no null check unless the XML sets them.
            WorkItemActionKey = string.Empty;
            WorkItemKey = string.Empty;
            ActionKey = string.Empty;
            // A condition that omits lockStatus blocks, unlike the manager-level defaults, which
            // start as Unlocked.
            LockStatus = LockStatus.Disabled;
            Key = string.Empty;
            // ContextObjectEquals is not set here, so it stays null unless the XML supplies the
            // contextObjectEquals attribute.
            Derivate = string.Empty;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        [XmlAttribute("key")]
        public string Key {
            get;
            set; 
        }

        /// <summary>
        /// Gets or sets the lock status.
        /// </summary>
        /// <value>The lock status.</value>
        [XmlAttribute("lockStatus")]
        public LockStatus LockStatus { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the action key.
        /// </summary>
        /// <value>The action key.</value>
        [XmlAttribute("actionKey")]
        public string ActionKey { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the work item key.
        /// </summary>
        /// <value>The work item key.</value>
        [XmlAttribute("workItemKey")]
        public string WorkItemKey { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the work item action key.
        /// </summary>
        /// <value>The work item action key.</value>
        [XmlAttribute("workItemActionKey")]
        public string WorkItemActionKey {
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets a value indicating whether [top level].
        /// </summary>
        /// <value><c>true</c> if [top level]; otherwise, <c>false</c>.</value>
        [XmlAttribute("topLevel")]
        public string TopLevel {
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the message id.
        /// </summary>
        /// <value>The message id.</value>
        [XmlAttribute("messageId")]
        public string MessageId {
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the derivat.
        /// </summary>
        /// <value>The derivat.</value>
        [XmlAttribute("derivate")]
        public string Derivate {
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the context object equals.
        /// </summary>
        /// <value>The context object equals.</value>
        [XmlAttribute("contextObjectEquals")]
        public string ContextObjectEquals {
            get;
            set; 
        }

        #endregion Properties
    }
}
