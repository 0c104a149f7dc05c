namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	using System.Xml.Serialization;

	using Torderel.Irw.SystemComponents.AppFrame.Interface;

	/// <summary>
	/// An xml representation for a work item state or action parameter based side effect
	/// </summary>
	[XmlRoot("derivatLockCondition")]
	[XmlSerializerAssembly, System.SerializableAttribute()]
	public sealed class DerivatLockConditionSetupXml
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DerivatLockConditionSetupXml"/> class.
		/// </summary>
		public DerivatLockConditionSetupXml()
		{
			// Every attribute has a default, so an element that leaves attributes out still yields
			// a complete object.
			this.Key = string.Empty;
			// A missing lockStatus attribute means a write lock.
			this.LockStatus = LockStatus.Disabled;
			this.ActionKey = string.Empty;
			// Message shown when the condition locks, unless the messageId attribute names another
			// one.
			this.MessageId = "Torderel.Irw.Basis.10032";
			// Without a compareOperator attribute the derivat is compared for equality.
			this.CompareOperator = CompareOperator.Equals;
			this.Derivat = string.Empty;
		}

		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		[XmlAttribute("key")]
		public string Key { get; set; }

		/// <summary>
		/// Gets or sets the lock status.
		/// </summary>
		/// <value>The lock status.</value>
		[XmlAttribute("lockStatus")]
		public LockStatus LockStatus { get; set; }

		/// <summary>
		/// Gets or sets the action key.
		/// </summary>
		/// <value>The action key.</value>
		[XmlAttribute("actionKey")]
		public string ActionKey { get; set; }

		/// <summary>
		/// Gets or sets the derivat.
		/// </summary>
		/// <value>The derivat.</value>
		[XmlAttribute("derivat")]
		public string Derivat { get; set; }

		/// <summary>
		/// Gets or sets the compare operator.
		/// </summary>
		/// <value>The compare operator.</value>
		[XmlAttribute("compareOperator")]
		public CompareOperator CompareOperator { get; set; }

		/// <summary>
		/// Gets or sets the message id.
		/// </summary>
		/// <value>The message id.</value>
		[XmlAttribute("messageId")]
		public string MessageId { get; set; }
	}
}
