namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	#region Using Directives

	using Torderel.Irw.SystemComponents.AppFrame.Interface;
	using System;
	using System.Xml.Serialization;

	#endregion Using Directives

	/// <summary>
	/// UseCaseLockingManagerSetupXML wraps allconditions to lock
	/// <para />
	/// <example>
	/// <code lang="XML">
	/// &lt;useCaseLockingManagerSetup>
	///		&lt;derivatLockConditions messageId="" topLevel=""></derivatLockConditions>
	///		&lt;derivatLockConditions messageId="" topLevel="">
	///			&lt;derivatLockCondition derivate="SD-Kanzlei-Verwaltung" topLevel="AT">
	///				&lt;workItemLockCondition key="6c637e60-46cc-44fa-86d7-fa5ffb8e84a7" 
	///											workItemKey="ef7b62d9-8d53-4266-a3e7-044e5a3b8dab" 
	///											workItemActionKey="10e57314-ad1c-11df-bcbe-86d49c4bdb8d" 
	///											lockStatus="Unlocked" 
	///											messageId="Torderel.Common.Sachbearbeitung.10031" />
	///				&lt;availableLockCondition key="6c637e60-46cc-44fa-86d7-fa5ffb8e84a7" 
	///											actionKey="10e57314-ad1c-11df-bcbe-86d49c4bdb8d" 
	///											lockStatus="Unlocked" 
	///											messageId="Torderel.Common.Sachbearbeitung.10032" />
	///				&lt;contextLockCondition key="6c637e60-46cc-44fa-86d7-fa5ffb8e84a7" 
	///											actionKey="10e57314-ad1c-11df-bcbe-86d49c4bdb8d" 
	///											lockStatus="Unlocked" 
	///											messageId="Torderel.Common.Sachbearbeitung.10033" />
	///			&lt;/derivatLockCondition>
	///		&lt;/derivatLockConditions>
	/// &lt;/useCaseLockingManagerSetup>
	/// </code>
	/// </example>
	/// </summary>
	[Serializable]
	[XmlRoot("useCaseLockingManagerSetup", Namespace = "http://schemas.example/Irw/Application/UseCaseLocks/v01")]
	[XmlSerializerAssembly]
	public sealed class UseCaseLockingManagerSetupXml
	{
		#region Properties

		/// <summary>
		/// Gets or sets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		[XmlAttribute("derivatLockDefaultStatus")]
		public LockStatus DerivatLockDefaultStatus { get; set; }

		/// <summary>
		/// Gets or sets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		[XmlAttribute("iamLockDefaultStatus")]
		public LockStatus IamLockDefaultStatus { get; set; }

		/// <summary>
		/// Gets or sets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		[XmlAttribute("workItemLockDefaultStatus")]
		public LockStatus WorkItemLockDefaultStatus { get; set; }

		/// <summary>
		/// Gets or sets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		[XmlAttribute("contextLockDefaultStatus")]
		public LockStatus ContextLockDefaultStatus { get; set; }

		/// <summary>
		/// Gets or sets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		[XmlAttribute("availableLockDefaultStatus")]
		public LockStatus AvailableLockDefaultStatus { get; set; }

		/// <summary>
		/// Gets or sets setup for locks by a derivates.
		/// </summary>
		/// <value>List with locking condition setup</value>
		[XmlArray("derivatLockConditions")]
		[XmlArrayItem("derivatLockCondition")]
		public DerivatLockConditionSetupXml[] DerivatLockConditions { get; set; }

		/// <summary>
		/// Gets or sets setup for locks by a available.
		/// </summary>
		/// <value>List with locking condition setup</value>
		[XmlArray("availableLockConditions")]
		[XmlArrayItem("availableLockCondition")]
		public AvailableLockConditionSetupXml[] AvailableLockConditions { get; set; }

		/// <summary>
		/// Gets or sets setup for locks by a work items.
		/// </summary>
		/// <value>List with locking condition setup</value>
		[XmlArray("workItemLockConditions")]
		[XmlArrayItem("workItemLockCondition")]
		public WorkItemLockConditionSetupXml[] WorkItemLockConditions { get; set; }

		/// <summary>
		/// Gets or sets setup for locks by a context.
		/// </summary>
		/// <value>List with locking condition setup</value>
		[XmlArray("contextLockConditions")]
		[XmlArrayItem("contextLockCondition")]
		public ContextLockConditionSetupXml[] ContextLockConditions { get; set; }

		#endregion Properties
	}
}
