namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	#region Using Directives

	using Torderel.Framework.ConfigurationModel;
	using Torderel.Framework.Diagnostics;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
	using System.Collections.Generic;

	#endregion Using Directives

	/// <summary>
	/// UseCaseLockingManagerSetup is used to wrap the UseCaseLockingManagerSetupXML.
	/// </summary>
	[ConfigurationSerializable(typeof(UseCaseLockingManagerSetupXml))]
	public sealed class UseCaseLockingManagerSetup
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UseCaseLockingManagerSetup"/> class.
		/// </summary>
		public UseCaseLockingManagerSetup()
		{
			// The parameterless constructor starts every area as Unlocked with empty condition
			// lists, so callers can read any list or status without a null check.
			DerivatDefaultLockStatus = LockStatus.Executable;
			ContextDefaultLockStatus = LockStatus.Executable;
			AvailableDefaultLockStatus = LockStatus.Executable;
			WorkItemDefaultLockStatus = LockStatus.Executable;
			IamDefaultLockStatus = LockStatus.Executable;
			DerivatLockConditionsSetup = new List<DerivatLockConditionSetupXml>();
			ContextLockConditionsSetup = new List<ContextLockConditionSetupXml>();
			WorkItemLockConditionsSetup = new List<WorkItemLockConditionSetupXml>();
			AvailableLockConditionsSetup = new List<AvailableLockConditionSetupXml>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UseCaseLockingManagerSetup"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public UseCaseLockingManagerSetup(object data)
		{
			// The defaults are set before the argument is inspected, so data of any type other
			// than UseCaseLockingManagerSetupXml still leaves a usable object: everything is
			// Unlocked and every list is empty.
			DerivatDefaultLockStatus = LockStatus.Executable;
			ContextDefaultLockStatus = LockStatus.Executable;
			AvailableDefaultLockStatus = LockStatus.Executable;
			WorkItemDefaultLockStatus = LockStatus.Executable;
			IamDefaultLockStatus = LockStatus.Executable;
			DerivatLockConditionsSetup = new List<DerivatLockConditionSetupXml>();
			ContextLockConditionsSetup = new List<ContextLockConditionSetupXml>();
			WorkItemLockConditionsSetup = new List<WorkItemLockConditionSetupXml>();
			AvailableLockConditionsSetup = new List<AvailableLockConditionSetupXml>();

			Guard.ArgumentNotNull(data, "data");

			if (data != null)
			{
				// The 'as' cast yields null for any other type, and the copying below is then
				// skipped.
				var usecaseLockingManagerSetupXml = data as UseCaseLockingManagerSetupXml;
				if (usecaseLockingManagerSetupXml != null)
				{
					// All five statuses are taken from the XML object as they stand. An attribute
					// missing from the file leaves that object at its own value, so the Unlocked
					// defaults above are overwritten even then.
					DerivatDefaultLockStatus = usecaseLockingManagerSetupXml.DerivatLockDefaultStatus;
					ContextDefaultLockStatus = usecaseLockingManagerSetupXml.ContextLockDefaultStatus;
					AvailableDefaultLockStatus = usecaseLockingManagerSetupXml.AvailableLockDefaultStatus;
					WorkItemDefaultLockStatus = usecaseLockingManagerSetupXml.WorkItemLockDefaultStatus;
					IamDefaultLockStatus = usecaseLockingManagerSetupXml.IamLockDefaultStatus;

					// The serializer leaves an array null when its element is absent from the
					// file. Such a section keeps its empty list, so consumers never receive null.
					if (usecaseLockingManagerSetupXml.DerivatLockConditions != null)
					{
						// The condition objects are added to this class's own list, and the XML
						// object is no longer needed. The list keeps the file's order, and
						// duplicates are kept as they are.
						foreach (DerivatLockConditionSetupXml lockSetup in usecaseLockingManagerSetupXml.DerivatLockConditions)
						{
							DerivatLockConditionsSetup.Add(lockSetup);
						}
					}

					// This section is handled like the derivat conditions. A null array leaves the
					// list empty.
					if (usecaseLockingManagerSetupXml.AvailableLockConditions != null)
					{
						foreach (AvailableLockConditionSetupXml lockSetup in usecaseLockingManagerSetupXml.AvailableLockConditions)
						{
							AvailableLockConditionsSetup.Add(lockSetup);
						}
					}

					// This section is handled like the derivat conditions. A null array leaves the
					// list empty.
					if (usecaseLockingManagerSetupXml.WorkItemLockConditions != null)
					{
						foreach (WorkItemLockConditionSetupXml lockSetup in usecaseLockingManagerSetupXml.WorkItemLockConditions)
						{
							WorkItemLockConditionsSetup.Add(lockSetup);

						}
					}

					// This section is handled like the derivat conditions. A null array leaves the
					// list empty.
					if (usecaseLockingManagerSetupXml.ContextLockConditions != null)
					{
						foreach (ContextLockConditionSetupXml lockSetup in usecaseLockingManagerSetupXml.ContextLockConditions)
						{
							ContextLockConditionsSetup.Add(lockSetup);
						}
					}
				}
			}
		}

		#endregion Constructor

		/// <summary>
		/// Gets setup for locks by a derivates.
		/// </summary>
		/// <value>List with locking condition setup</value>
		public List<DerivatLockConditionSetupXml> DerivatLockConditionsSetup { get; private set; }

		/// <summary>
		/// Gets setup for locks by a available.
		/// </summary>
		/// <value>List with locking condition setup</value>
		public List<AvailableLockConditionSetupXml> AvailableLockConditionsSetup { get; private set; }

		/// <summary>
		/// Gets setup for locks by a work items.
		/// </summary>
		/// <value>List with locking condition setup</value>
		public List<WorkItemLockConditionSetupXml> WorkItemLockConditionsSetup { get; private set; }

		/// <summary>
		/// Gets setup for locks by a context.
		/// </summary>
		/// <value>List with locking condition setup</value>
		public List<ContextLockConditionSetupXml> ContextLockConditionsSetup { get; private set; }

		/// <summary>
		/// Gets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		public LockStatus DerivatDefaultLockStatus { get; private set; }

		/// <summary>
		/// Gets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		public LockStatus IamDefaultLockStatus { get; private set; }

		/// <summary>
		/// Gets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		public LockStatus WorkItemDefaultLockStatus { get; private set; }

		/// <summary>
		/// Gets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		public LockStatus AvailableDefaultLockStatus { get; private set; }

		/// <summary>
		/// Gets default lock for IKeyableStructure to be set when the 
		/// object is not found in setup.
		/// </summary>
		/// <value>Lock state used when nothing was found</value>
		public LockStatus ContextDefaultLockStatus { get; private set; }
	}
}
