/*
 * A client-side service that links a DataProvider to a direct-start server. CreateConnection keeps
 * the provider and the forwarder, then asks the client manager to start the candidate named by
 * TargetId with the provider's classifier. On the OnClassifierChanged topic, each classifier part
 * is raised again through the provider's NewOBValueSet. Server status messages reach the forwarder
 * as ints; Aborted also raises ServerClosed.
 */
using System;
using Torderel.Framework.DirectStart;
using Torderel.Framework.EventModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel.ProgramLink;

namespace Torderel.Irw.Kernel.DirectStart
{
	[Service(typeof(ILinkedProgramService), AddOnDemand = true)]
	internal class LinkedProgramService : ILinkedProgramService
	{
		private readonly IDirectStartClientManager directStartClientManager;

		private IDirectStartClientManager DirectStartClientManager
		{
			get
			{
				return directStartClientManager;
			}
		}

		private DataProvider dataProvider;
		private IInformClientHandler forwarder;

		public string TargetId
		{
			get;
			set;
		}

		public LinkedProgramService([ServiceDependency] IDirectStartClientManager directStartClientManager)
		{
			this.directStartClientManager = directStartClientManager;
		}

		/// <summary>
		/// Must run before OnClassifierChanged arrives, because that handler uses dataProvider.
		/// Without a client manager, it only stores the two references.
		/// </summary>
		public virtual void CreateConnection(DataProvider dataProviderIn, IInformClientHandler forwarderIn)
		{
			this.dataProvider = dataProviderIn;
			this.forwarder = forwarderIn;
			if (directStartClientManager != null) {
				DirectStartClassifier ds = this.dataProvider.DirectStartClassifier;
				directStartClientManager.StartDirectStartCandidate(TargetId, ds);
			}
		}

		#region Eventsenken

		[EventSubscription("topic://DirectStart/OnClassifierChanged")]
		public void OnClassifierChanged(object sender, EventArgs e)
		{
			// Plain EventArgs, which is what a null classifier produces, is ignored.
			DataEventArgs<DirectStartClassifier> classifierEventArgs = e as DataEventArgs<DirectStartClassifier>;
			if (classifierEventArgs != null) {
				foreach (System.Collections.Generic.KeyValuePair<string, object> classifierPart in classifierEventArgs.Data.ClassifierParts) {
					// Each key must be a numeric string, because RaiseNewNewOBValueSet parses it
					// into an int.
					dataProvider.RaiseNewNewOBValueSet(sender, classifierPart.Key, classifierPart.Value);
				}
			}
		}

		[EventSubscription("topic://DirectStart/OnServerSendsInformation")]
		public void OnServerSendsInformation(object sender, DataEventArgs<DirectStartStatus> e)
		{
			if (DirectStartStatus.Aborted == e.Data)
			{
				if (ServerClosed != null) {
					ServerClosed(sender, e);
				}
				if (forwarder != null && forwarder.HandlesServerClosed) {
				}
			}
			if (forwarder != null) {
				// The status goes to the forwarder as its integer value, and for Aborted this
				// happens after ServerClosed.
				forwarder.InformClient((int) e.Data);
			}
		}
		public event EventHandler ServerClosed;
		#endregion
	}
}
