using System;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.EventModel;

namespace Torderel.Irw.Kernel.ProgramLink{
    /// <summary>
    /// Class to handle actions originating from ProgramLink.
    /// </summary>
    public class ProgramLinkActionHandler
    {

        /// <summary>
        /// Event to deliver notification (standard actions 91 to 95).
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        [EventPublicationAttribute("topic://Torderel.Irw.Application.ProgramLinkAction/Notified", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<ProgramLinkActionEventArgs>> ProgramLinkAction;

        /// <summary>
        /// Event to deliver ProgramLink-CustomControl-Server-Requests (ProgramLinkAction >= 90 and < 100).
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        [EventPublicationAttribute("topic://Torderel.Irw.Application.ProgramLinkCustomCtrlServer/Notified", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<ProgramLinkCustomCtrlServerEventArgs>> ProgramLinkCustomCtrlServer;

        /// <summary>
        /// Event to deliver ProgramLink-GetNextObject-Requests (ProgramLinkAction >= 200 and < 210).
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        [EventPublicationAttribute("topic://Torderel.Irw.Application.GetNextObject" , PublicationScope.Global)]
        public event EventHandler<DataEventArgs<ProgramLinkGetNextObjectEventArgs>> ProgramLinkGetNextObject;

        /// <summary>
        /// Event to deliver ProgramLinkStart-Requests (ProgramLinkAction >= 12 and < 15
        /// and also the ProgramLinkBroadcastStart-Request from the Basisdienste which is 11).
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        [EventPublicationAttribute("topic://Torderel.Irw.Application.ProgramLinkStart/Notified" , PublicationScope.Global)]
        public event EventHandler<DataEventArgs<ProgramLinkStartEventArgs>> ProgramLinkStart;

        /// <summary>
        /// Event to deliver ProgramLinkCompareOB-Requests (ProgramLinkAction >= 65 and < 70).
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        [EventPublicationAttribute("topic://Torderel.Irw.Application.ProgramLinkCompareOB/Notified" , PublicationScope.Global)]
        public event EventHandler<DataEventArgs<ProgramLinkCompareOBEventArgs>> ProgramLinkCompareOB;

        /// <summary>
        /// Event to deliver ProgramLinkServerClosed-Requests (ProgramLinkAction >= 100 and < 110).
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        [EventPublicationAttribute("topic://Torderel.Irw.Application.ProgramLinkServerClosed/Notified" , PublicationScope.Global)]
        public event EventHandler ProgramLinkServerClosed;

        /// <summary>
        /// Event to deliver ProgramLinkChangeStateRequest-Requests (ProgramLinkAction >= 150 and < 160).
        /// Fired by ProgramLink-application client (e.g. MoDa) to inform other loaded/running ProgramLink-components about changes on business state which might affect them.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        [EventPublicationAttribute("topic://Torderel.Irw.Application.ProgramLinkChangeStateRequest/Notified", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<ProgramLinkChangeStateRequestEventArgs>> ProgramLinkChangeStateRequest;

        /// <exclude/>
        [SuppressMessage("Microsoft.Performance","CA1810:InitializeReferenceTypeStaticFieldsInline",Justification="Implementation of the singleton pattern. Inline init has an negative impact on startup (see code analyzer warning)")]
        [SuppressMessage("Microsoft.Performance","CA1810:InitializeReferenceTypeStaticFieldsInline",Justification="Static field must be initialized explicitly, because otherwise the creation of it would be called with the first call of TheProgramLinkActionHandler. See also: http://msdn.microsoft.com/en-us/library/aa645612(vs.71).aspx")]
        private static ProgramLinkActionHandler theProgramLinkActionHandler;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        protected ProgramLinkActionHandler()
        {
            // Registering in the protected constructor makes any subclass instance the singleton,
            // so an application can replace the handler by constructing its own subclass before
            // the getter is first used.
            ProgramLinkActionHandler.theProgramLinkActionHandler = this;
        }

        /// <summary>
        /// Singleton for the ProgramLink-ActionHandler.
        /// </summary>
        public static ProgramLinkActionHandler TheProgramLinkActionHandler
        {
            get
            {
                // Lazy creation is not synchronized; two threads reaching this first could each
                // create a handler, and the last constructor to run wins.
                return theProgramLinkActionHandler ?? (theProgramLinkActionHandler = new ProgramLinkActionHandler ());
            }
        }

        /// <summary>
		/// This method is called if a broadcast from ProgramLink occurred and it is in
        /// the range of some "standard" actions that have a similar handling for most
        /// applications:<br/>
        /// ActionHide (= 94): hide application/component window<br/>
        /// ActionClose (= 91 or 92): end application<br/>
        /// ActionShow (= 93): show application/component window<br/>
        /// ActionIsIconic (= 95): component window is iconic (minimized)<br/>
        /// get: IsIconic: the running application is iconic (minimized).
        /// </summary>
        /// <param name="action">broadcast from ProgramLink</param>
        /// <param name="compId">determined compId</param>
        /// <returns>True = handle this standard action is supported by this version of the component.<br/>
        /// False = still further  handling is needed in the application.</returns>
        public virtual bool HandleStandardAction(int action, string compId)
        {
            bool result = false;

            // With no subscriber the method returns false, so the caller treats every standard
            // action as unhandled and does its own handling.
            if (ProgramLinkAction != null)
            {
                // Once a subscriber exists, each recognized action is reported as handled, except
                // 95, whose result comes from the subscriber.
                result = true;
                ProgramLinkActionEventArgs.ProgramLinkAction enumAction;
                switch (action)
                {
                // 91 and 92 both map to Close; the event arguments do not carry which of the two
                // arrived.
                case 92:
                case 91:
                        enumAction = ProgramLinkActionEventArgs.ProgramLinkAction.Close;
                        break;
                    case 94:
                        enumAction = ProgramLinkActionEventArgs.ProgramLinkAction.Hide;
                        break;
                    case 93:
                        enumAction = ProgramLinkActionEventArgs.ProgramLinkAction.Show;
                        break;
                    case 95:
                        enumAction = ProgramLinkActionEventArgs.ProgramLinkAction.IsIconic;
                        break;
                    default:
                        // Codes outside 91 to 95, including 90, return false without raising the
                        // event.
                        return false;
                }
                ProgramLinkActionEventArgs ev = new ProgramLinkActionEventArgs (enumAction, compId);
                ProgramLinkAction(this, new DataEventArgs<ProgramLinkActionEventArgs>(ev));
                // For IsIconic the return value means "window is minimized" as set by the
                // subscriber, not "action supported"; false here is ambiguous with "unhandled".
                if (action == 95)
                {
                    result = ev.Iconic;
                }
            }

            return result;
        }

        /// <summary>
		/// This method is raised, if a broadcast from ProgramLink occurred
		/// between ActionCCTFStart (= 90) and ActionCCEnd (= 100).
        /// </summary>
        /// <param name="functionId">broadcast from ProgramLink</param>
        /// <param name="compId">determined compId</param>
		/// <returns>value for raised function</returns>
        public virtual short RaiseCustomCtrlServerEvent(int functionId, string compId)
        {
            short result = 0;
            // Without subscribers 0 is returned, the same value as a subscriber that leaves RetVal
            // unchanged.
            if (ProgramLinkCustomCtrlServer != null)
            {
                ProgramLinkCustomCtrlServerEventArgs ev = new ProgramLinkCustomCtrlServerEventArgs(functionId, compId);
                ProgramLinkCustomCtrlServer(this, new DataEventArgs<ProgramLinkCustomCtrlServerEventArgs>(ev));
                // Handlers run synchronously, so RetVal reflects the last value written by any
                // subscriber.
                result = ev.RetVal;
            }
            return result;
        }

        /// <summary>
		/// This method is raised when a request to ProgramLink occurred
		/// (ActionGetNextObject = 200)
        /// </summary>
        /// <param name="objectId">OB-type of requested object</param>
        /// <param name="compId">determined compId</param>
		/// <returns>next object</returns>
        public virtual object RaiseProgramLinkGetNextObjectEvent(int objectId, string compId)
        {
            // A null result means either no subscriber or no next object; callers cannot tell the
            // two apart.
            object result = null;
            if (ProgramLinkGetNextObject != null)
            {
                ProgramLinkGetNextObjectEventArgs ev = new ProgramLinkGetNextObjectEventArgs(objectId, compId);
                ProgramLinkGetNextObject(this, new DataEventArgs<ProgramLinkGetNextObjectEventArgs>(ev));
                result = ev.RetVal;
            }
            return result;
        }

        /// <summary>
        /// This method is called by the ProgramLink service when a "Start" action occurred,
        /// to inform the application about it.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords",
            MessageId="Start", Justification="Start is an ActionId in ProgramLink; this method is used for processing it within the application")]
        public virtual void BroadcastStart(int consultant, int client, int year, int dzsWjBeg,
                string clientName, int zmsdNumber, Guid clientId, string actionId, string applicationProfileKey,
                string compId, string dataPath, string executeAction, string kennung, string mitarbName, string sqlPassword)
        {
            // Start requests whose profile key is exactly "Basisdienste" (case-sensitive) are
            // dropped here, so subscribers never see them.
            if ((ProgramLinkStart != null) && (applicationProfileKey != "Basisdienste"))
            {
                ProgramLinkStartEventArgs ev = new ProgramLinkStartEventArgs (consultant, client, year, dzsWjBeg,
                        clientName, zmsdNumber, clientId, actionId, applicationProfileKey, compId,
                        dataPath, executeAction, kennung, mitarbName, sqlPassword);
                ProgramLinkStart(this, new DataEventArgs<ProgramLinkStartEventArgs>(ev));
            }
        }

        /// <summary>
        /// This method is called by the ProgramLink service when a "Start" action occurred,
        /// to inform the application about it.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords",
            MessageId="Start", Justification="Start is an ActionId in ProgramLink; this method is used for processing it within the application")]
        public virtual void BroadcastStart(int consultant, int client, int year, int dzsWjBeg,
                string clientName, int zmsdNumber, Guid clientId, string actionId, string applicationProfileKey,
                string compId, string dataPath, string executeAction, string kennung, string mitarbName, string sqlPassword, short clientDataTypeDescriptor)
        {
            // Same filter as the overload without a client data type descriptor; keep both in step
            // when changing the rule.
            if ((ProgramLinkStart != null) && (applicationProfileKey != "Basisdienste"))
            {
                ProgramLinkStartEventArgs ev = new ProgramLinkStartEventArgs (consultant, client, year, dzsWjBeg,
                        clientName, zmsdNumber, clientId, actionId, applicationProfileKey, compId,
                        dataPath, executeAction, kennung, mitarbName, sqlPassword, clientDataTypeDescriptor);
                ProgramLinkStart(this, new DataEventArgs<ProgramLinkStartEventArgs>(ev));
            }
        }

		/// <summary>
		/// This method is raised when a CompareOB request to ProgramLink occurred
		/// (ActionCompareOB = 65).
		/// </summary>
		/// <param name="consultant">consultant number</param>
		/// <param name="client">client number</param>
		/// <param name="year">fiscal year</param>
		/// <param name="dzsWjBeg">dzs-beg of fiscal year</param>
		/// <param name="zmsdNumber">zmsd-number</param>
		/// <param name="clientId">client-guid</param>
		/// <param name="applicationProfileKey">key of requesting application</param>
		/// <param name="compId">compId of requesting component</param>
		/// <param name="dataPath">data path of requesting component</param>
		/// <param name="kennung">DPrim-Kennung</param>
		/// <param name="mitarbName">DUSR-Kennung</param>
		/// <param name="sqlPassword">SQl-Password</param>
		/// <returns><c>true</c> if OB state of responding component is
		/// equal to sending OB state, <c>false</c> otherwise.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId="Compare", Justification="Compare is an ActionId in ProgramLink; this method is used for processing it within the application")]
		public virtual bool BroadcastCompareOB(int consultant, int client, int year, int dzsWjBeg, int zmsdNumber, Guid clientId,
				string applicationProfileKey, string compId, string dataPath,
				string kennung, string mitarbName, string sqlPassword)
        {
			bool result = false;
			if (this.ProgramLinkCompareOB != null)
			{
				// The client name is always passed as an empty string because this request carries
				// none.
				ProgramLinkCompareOBEventArgs ev = new ProgramLinkCompareOBEventArgs (consultant, client, year, dzsWjBeg,
						"", zmsdNumber, clientId, applicationProfileKey, compId, dataPath, kennung, mitarbName, sqlPassword);
				this.ProgramLinkCompareOB(this, new DataEventArgs<ProgramLinkCompareOBEventArgs>(ev));
				// False is returned both when no subscriber exists and when the states differ, so
				// a missing handler reads as "not equal".
				result = ev.IsEqual;
            }
			return result;
        }

        /// <summary>
        /// If the link to an application is disconnected, this method is called by the ProgramLink service as soon as the
        /// link is disconnected
        /// </summary>
        ///<param name="sender">sender</param>
        public virtual void BroadcastServerClosed(object sender)
        {
            if (ProgramLinkServerClosed != null)
            {
                // The caller-supplied sender is forwarded instead of this handler, so subscribers
                // see the object that reported the disconnect.
                ProgramLinkServerClosed(sender, new EventArgs ());
            }
        }

        /// <summary>
        /// Inform listeners that another business component may have caused business state changes (e.g. ZMSD has initialized DZS/BasisInfo)<br/>
        /// E.g. used by MoDa to update its business-state-specific caches.
        /// </summary>
        /// <param name="clientGuid">guid of creating application ('owner' of the created business state)</param>
        /// <param name="changeStateRequestType">type of state changed event</param>
        /// <param name="requestId">id of request (the log-in/out-id of the creating application)</param>
        ///<param name="compId">compId of the component
        ///		requesting the state change</param>
        public virtual void BroadcastChangeStateRequest(Guid clientGuid, ChangeStateRequestType changeStateRequestType, string requestId, string compId)
        {
            if (ProgramLinkChangeStateRequest != null)
            {
				// Arguments are forwarded unchanged; a null requestId or compId reaches
				// subscribers as null.
				ProgramLinkChangeStateRequestEventArgs ev = new ProgramLinkChangeStateRequestEventArgs (clientGuid, changeStateRequestType, requestId, compId);
                ProgramLinkChangeStateRequest(this, new DataEventArgs<ProgramLinkChangeStateRequestEventArgs>(ev));
            }
        }
    }
}
