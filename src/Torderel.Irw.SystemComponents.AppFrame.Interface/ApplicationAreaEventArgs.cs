namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.SettingsModel;
	using Torderel.Irw.Kernel;

	/// <summary>
	/// Immutable once constructed; keys are stored as given, including null or empty.
	/// </summary>
	public sealed class ApplicationAreaItemEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ApplicationAreaItemEventArgs"/> class.
		/// </summary>
		public ApplicationAreaItemEventArgs(
					string applicationAreaKey, 
					string itemKey, 
					object extendedTag)
		{
			this.ApplicationAreaKey = applicationAreaKey;
			this.ItemKey = itemKey;
			this.ExtendedTag = extendedTag;
		}

		/// <summary>
		/// Gets the key of the current application area. 
		/// </summary>
		public string ApplicationAreaKey { get; private set; }

		/// <summary>
		/// Gets the key of the tree item which correspond with the navigation started.
		/// </summary>
		public string ItemKey { get; private set; }

		/// <summary>
		/// Gets the extended tag of the application area item.
		/// </summary>
		public object ExtendedTag { get; private set; }
	}

	/// <summary>
	/// Mutable option bag; the constructor sets leaf, image shown and no binding as defaults.
	/// </summary>
	public sealed class ApplicationAreaItemParams
	{
		public ApplicationAreaItemParams(string itemKey, IPresentation presentation)
		{
			this.ItemKey = itemKey;
			this.Presentation = presentation;
			this.PerformActionStatusBinding = false;
			this.PerformPresentationBinding = false;
			this.IsFolder = false;
			this.ExtendedTag = null;
			this.ShowImage = true;
		}

		/// <summary>
		/// ApplicationAreaItems key
		/// </summary>
		public string ItemKey { get; set; }

		/// <summary>
		/// IPresentation
		/// </summary>
		public IPresentation Presentation { get; set; }

		/// <summary>
		/// Gets or sets the extended tag of the programing item.
		/// </summary>
		public object ExtendedTag { get; set; }   

		/// <summary>
		/// Not set in the constructor, so it starts as false, the default for bool.
		/// </summary>
		public bool AddAsChild { get; set; }

		/// <summary>
		/// controls wether the Presentation's IActionStatus-interfaces are used or not
		/// </summary>
		public bool PerformActionStatusBinding { get; set; }

		/// <summary>
		/// Irrelevant in AppFrame, reserved for future purposes
		/// </summary>
		public bool PerformPresentationBinding { get; set; }

		/// <summary>
		/// Set if ApplicationAreaItem should be a Folder or a Leaf.
		/// </summary>
		public bool IsFolder { get; set; }

		/// <summary>
		/// Set if Icon of ApplicationAreaItem should be shown.
		/// If false, no Icon will be shown.
		/// </summary>
		public bool ShowImage { get; set; }
	}

	/// <summary>
	/// The data about a work item whose use case has been launched.
	/// </summary>
	public sealed class UseCaseLaunchedEventArgs
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="UseCaseLaunchedEventArgs"/> class.
		/// </summary>
		/// <param name="launchedWorkItem">Launched work item.</param>
		public UseCaseLaunchedEventArgs(WorkItemBase launchedWorkItem)
		{
			// Rejects null at construction, so handlers can use LaunchedWorkItem without a null
			// check.
			Guard.ArgumentNotNull(launchedWorkItem, "launchedWorkItem");
			
			LaunchedWorkItem = launchedWorkItem;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the launched work item.
		/// </summary>
		/// <value>The launched work item.</value>
		public WorkItemBase LaunchedWorkItem { get; private set; }
		#endregion
	}

	/// <summary>
	/// The EventArgs used before the consultant client settings context is refreshed. 
	/// </summary>
	public sealed class ConsultantClientSettingsContextRefreshingEventArgs : EventArgs
	{
		/// <summary>
		/// Settable holders with no validation; any of the three may be null if the raiser leaves
		/// it unset.
		/// </summary>
		public ISettingsContext OldConsultantClientContext{get;set;}

		public ISettingsContext OldConsultantClientUserContext { get; set; }

		public Context MainContext { get; set; }
	}

	/// <summary>
	/// The EventArgs used after the consultant client settings context has been refreshed. 
	/// </summary>
	public sealed class ConsultantClientSettingsContextRefreshedEventArgs : EventArgs
	{

		/// <summary>
		/// Carries the contexts after the refresh, matching the Old* values of the refreshing
		/// event.
		/// </summary>
		public ISettingsContext ConsultantClientContext{get;set;}

		public ISettingsContext ConsultantClientUserContext { get; set; }

		public Context MainContext { get; set; }
	}

	/// <summary>
	/// The EventArgs used for the license check events. 
	/// </summary>
	public sealed class RequestLicenseCheckEventArgs : System.ComponentModel.CancelEventArgs
	{
		#region Fields
		/// <summary>
		/// Stays null when the two-argument constructor is used; handlers must allow for that.
		/// </summary>
		private readonly IWorkItemBaseActionParam actionParam;
		private readonly string actionKey = string.Empty;
		private readonly string workItemKey = string.Empty;
		#endregion

		#region Contructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestLicenseCheckEventArgs"/> class.
		/// </summary>
		/// <param name="actionKey">The action key.</param>
		/// <param name="workItemKey">The work item key.</param>
		public RequestLicenseCheckEventArgs(string actionKey, string workItemKey)
		{
			// Only the work item key is required; the action key may be null or empty.
			Guard.ArgumentNotNullOrEmptyString(workItemKey, "workItemKey");

			this.actionKey = actionKey;
			this.workItemKey = workItemKey;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestLicenseCheckEventArgs"/> class.
		/// </summary>
		/// <param name="actionKey">The action key.</param>
		/// <param name="workItemKey">The work item key.</param>
		/// <param name="actionParam">The action parameter which is launched.</param>
		public RequestLicenseCheckEventArgs(string actionKey, string workItemKey, IWorkItemBaseActionParam actionParam)
		{
			Guard.ArgumentNotNullOrEmptyString(workItemKey, "workItemKey");
			// This overload demands a parameter, unlike the shorter one, where ActionParam stays
			// null.
			Guard.ArgumentNotNull(actionParam, "actionParam");

			this.actionKey = actionKey;
			this.workItemKey = workItemKey;
			this.actionParam = actionParam;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets the action key.
		/// </summary>
		/// <value>The action key.</value>
		public string ActionKey
		{
			get
			{
				return this.actionKey;
			}
		}

		/// <summary>
		/// Gets the work item key.
		/// </summary>
		/// <value>The work item key.</value>
		public string WorkItemKey
		{
			get
			{
				return this.workItemKey;
			}
		}

		/// <summary>
		/// Gets the execute parameter.
		/// </summary>
		/// <value>The execute parameter.</value>
		public IWorkItemBaseActionParam ActionParam
		{
			get
			{
				return this.actionParam;
			}
		}
		#endregion
	}

    /// <summary>
    /// Used as a lookup key for plugged-in implementations; equality compares the component name
    /// and the interface type's full name by ordinal.
    /// </summary>
    public class SpecificImplementationIdentifier
    {
        #region Properties
        /// <summary>
        /// Set only in the constructor, so a key's identity cannot change after it is stored.
        /// </summary>
        string componentName;
        public string ComponentName { get { return this.componentName; } }
        
        Type specificInterfaceType;
        public Type SpecificInterfaceType { get { return this.specificInterfaceType; } }
        #endregion

        #region Constructor
        /// <summary>
        /// Specific implementation identifier consists of component name (can be retrieved by calling componentInstance.GetType().Name) and a specific interface.
        /// The instance must be used when plugging a specific implementation to an other component and the other
        /// component invokes GetSpecificEventImplementation, GetSpecificPresentationImplementation or GetSpecificCommonServicesImplementation.
        /// </summary>
        /// <param name="componentName">The name of the component for which the specific implementation should be returned</param>
        /// <param name="specificInterfaceType">The specific interface type for which a implementation should be returned</param>
        /// 	<example>
        /// 		<para>The following example shows how to register a container for an event.</para>
        /// 		<code>
        /// 			<![CDATA[
        /// 	// create a specific interface which defines the events used for implementation communication in later versions
		///		public interface ICoreUserPaymentService
		///	    {
		///			event SingleCoreUserPaymentEventHandler CoreUserPaymentRequested;
		///
		///			[..]
		///	    }
        ///
        ///     // implement the original IGlobalInterfaceService and the specific interface in its original process
		///		public class AcCoreInterface : ArbeitsumgebungBase, IGlobalInterfaceService, ICoreUserPaymentService
		///		{
		///			public event SingleCoreUserPaymentEventHandler CoreUserPaymentRequested;
		///		}
        /// 
        ///     // create a specific implementation identifier and add the specific implementation
		///		UseCaseLinkIdentifier uci new UseCaseLinkIdentifier("*", "*");
		///     SpecificImplementationIdentifier sii = new SpecificImplementationIdentifier("Interface Core", typeof(ICoreUserPaymentService));
        ///     IUseCaseMappingRegistratorService.AddSpecificImplementation(uci, sii);
        ///		
        ///     // invoke the GetSpecificEventImplementation in the right process (already implemented) 
		///		IPresentationService p = this.GetService<IPresentationService>();
        ///     ICoreUserPaymentService cupi = (ICoreUserPaymentService)p.GetSpecificEventImplementation(sii);
		///		
		///	    if (cupi != null)
		///		{
		///			// make a subscription or consume the interface's functionality now in the right process
		///			cupi.CoreUserPaymentRequested += 
		///				new SingleCoreUserPaymentEventHandler(WrkItmKnotenEntry_CoreUserPaymentRequested);
		///		}
        ///     ]]>
        ///     </code>
        /// </example>
        public SpecificImplementationIdentifier(string componentName, Type specificInterfaceType)
        {
            try
            {
                Guard.ArgumentNotNullOrEmptyString(componentName, "componentName");
                Guard.ArgumentNotNull((object) componentName, "specificInterfaceType");

                this.componentName = componentName;
                this.specificInterfaceType = specificInterfaceType;
            }
            catch (Exception ex)
            {
                // The failure is logged before being rethrown unchanged, so callers still get the
                // original exception.
                TraceEvent.TraceError(ex);
                throw;
            }
        }
        #endregion

		#region Equality
		public override int GetHashCode()
		{
			// A constant hash puts every instance in the same bucket, so lookups always fall
			// through to Equals.
			return 0; // enforce Equals if used with UseCaseMappingService
		}

		public override bool Equals(object obj)
		{
			// Two identifiers are equal when both names match byte for byte, e.g. "Interface Core"
			// with the same interface's full name, even across separate instances.
			SpecificImplementationIdentifier sii = (SpecificImplementationIdentifier)obj;

			return String.CompareOrdinal(sii.ComponentName, this.componentName) == 0 && String.CompareOrdinal(sii.SpecificInterfaceType.FullName, this.specificInterfaceType.FullName) == 0;
		}
		#endregion
	}
}
