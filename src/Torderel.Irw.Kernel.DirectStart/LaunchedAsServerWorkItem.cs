/*
 * A work item that sets the launch mode from the command line when its run starts. Register and
 * unregister switches write or remove COM entries for each direct-start handler. Embedding and
 * automation switches look for a handler that is both active and started externally, and run as
 * server. When a client connects, its details go into State, and then the classifier is opened.
 * Opening stores the classifier, publishes OnClassifierChanged and passes fixed ids to
 * ProgramLinkActionHandler.BroadcastStart. The flags and the active handler are kept in the work
 * item's State under string keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Torderel.Framework.DirectStart;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel.ProgramLink;
using Environment = System.Environment;

namespace Torderel.Irw.Kernel.DirectStart
{
	[WorkItem("Torderel.Irw.Kernel.DirectStart.LaunchedAsServerWorkItem")]
	public class LaunchedAsServerWorkItem : WorkItem
	{
		/// <summary>
		/// The manager is injected and may be null. FindActiveDirectStartHandler then finds
		/// nothing, while RegServer throws.
		/// </summary>
		private readonly IDirectStartServerManager directStartServerManager;
		/// <summary>
		/// Keeps the enum's zero value until RegisterOnDemand recognises a switch; with no matching
		/// switch it never changes.
		/// </summary>
		private LaunchMode launchMode;

		[EventPublication("topic://DirectStart/OnClassifierChanged")]
		public event EventHandler<EventArgs> OnClassifierChanged;

		public LaunchMode LaunchMode
		{
			get
			{
				return launchMode;
			}
		}

		private bool IsLaunchedAsServerModeState
		{
			get
			{
				// A missing entry counts as false.
				object isLaunchedAsServer = State["Torderel.Irw.Kernel.DirectStart.LaunchedAsServer"];
				return isLaunchedAsServer != null && (bool)isLaunchedAsServer;
			}
			set
			{
				State["Torderel.Irw.Kernel.DirectStart.LaunchedAsServer"] = value;
			}
		}

		public IDirectStartHandler ActiveDirectStartHandler
		{
			get
			{
				object dsh = State["Torderel.Irw.Kernel.DirectStart.ActiveDirectStartHandler"];
				if (dsh != null)
					return (IDirectStartHandler)dsh;
				return null;
			}
			set
			{
				State["Torderel.Irw.Kernel.DirectStart.ActiveDirectStartHandler"] = value;
			}
		}

		[InjectionConstructor]
		public LaunchedAsServerWorkItem([ServiceDependency] IDirectStartServerManager directStartServerManager)
		{
			this.directStartServerManager = directStartServerManager;
		}

		#region Eventsenken

		[EventSubscription("topic://DirectStart/OnClientCreatesConnection")]
		public void OnClientCreatesConnection(object sender, DirectStartCreateConnectionEventArgs e)
		{
			Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(e, "e");
			// The component id must be stored before OpenClassifier, because BroadcastStart reads
			// it back from State["ClientComponentId"].
			State["ClientComponentId"] = e.ClientInfo.ComponentId;
			State["ClientName"] = e.ClientInfo.LogicalName;
			State["ClientVersion"] = e.ClientInfo.Version;
			State["Torderel.Irw.Kernel.DirectStart.ClientCreatedConnection"] = true;
			OpenClassifier(e.Classifier);
		}

		[EventSubscription("topic://DirectStart/OnDirectStartStatusChanging")]
		public void OnDirectStartStatusChanging(object sender, DirectStartStatusCancelEventArgs e)
		{
		}

		[EventSubscription("topic://DirectStart/OnDirectStartStatusChanged")]
		public void OnDirectStartStatusChanged(object sender, DataEventArgs<DirectStartStatus> e)
		{
			Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(e, "e");
			DirectStartStatus currentStatus = e.Data;
		}

		#endregion

		#region Programmablauflogik

		private KeyValuePair<string, IDirectStartHandler> FindActiveDirectStartHandler()
		{
			// The default pair has a null Value, which the check after the loop uses to tell that
			// nothing was found.
			KeyValuePair<string, IDirectStartHandler> activeDSHandle = new KeyValuePair<string, IDirectStartHandler>();
			if (directStartServerManager != null) {
				foreach (KeyValuePair<string, IDirectStartHandler> candidate in directStartServerManager.DirectStartHandlers) {
					// The first handler in DirectStartHandlers' enumeration order that is both
					// active and started externally wins.
					if (candidate.Value.IsActive && candidate.Value.StartedExternally) {
						IsLaunchedAsServerModeState = true;
						activeDSHandle = candidate;
						break;
					}
				}
			}
			// Clears the flag when no handler matched, and also when the manager is null.
			if (activeDSHandle.Value == null) {
				IsLaunchedAsServerModeState = false;
			}
			return activeDSHandle;
		}

		private void OpenClassifier(DirectStartClassifier classifier)
		{
			State["Torderel.Irw.Kernel.DirectStart.DirectStartClassifier"] = classifier;
			// Subscribers get the classifier inside DataEventArgs, which LinkedProgramService
			// needs in order to forward its parts; a null classifier is published as
			// EventArgs.Empty.
			if (OnClassifierChanged != null) {
				if (null != classifier)
					OnClassifierChanged(this, new DataEventArgs<DirectStartClassifier>(classifier));
				else
					OnClassifierChanged(this, EventArgs.Empty);
			}
			int berNr = DataProvider.GetInt32Classifier(38, classifier);
			int mNr = DataProvider.GetInt32Classifier(27, classifier);
			string mName = DataProvider.GetStringClassifier(28, classifier);
			int year = DataProvider.GetInt32Classifier(22, classifier);
			string dataPath = DataProvider.GetStringClassifier(56, classifier);
			int zmsdNr = DataProvider.GetInt32Classifier(33, classifier);
			// Id 44 must hold a GUID string, because new Guid(environmentId) below throws on null
			// or on malformed text.
			string environmentId = DataProvider.GetStringClassifier(44, classifier);
			string datenbasisGuid = DataProvider.GetStringClassifier(43, classifier);
			string torderelDocAsStr = DataProvider.GetStringClassifier(45, classifier);
			string torderelUser = DataProvider.GetStringClassifier(49, classifier);
			string dbKey = DataProvider.GetStringClassifier(11, classifier);
			string dbUsr = DataProvider.GetStringClassifier(12, classifier);
			string dbPsw = DataProvider.GetStringClassifier(14, classifier);
			ProgramLinkActionHandler.TheProgramLinkActionHandler.BroadcastStart(berNr,
				mNr,
				year,
				0,
				mName,
				zmsdNr,
				new Guid(environmentId),
				datenbasisGuid,
				torderelDocAsStr,
				State["ClientComponentId"] as string,
				dataPath,
				torderelUser,
				dbKey,
				dbUsr,
				dbPsw);
		}

		#endregion

		#region Programmstart

		/// <summary>
		/// The server program's start: the switches it was started with decide the launch mode.
		/// </summary>
		protected override void OnRunStarted()
		{
			base.OnRunStarted();
			RegisterOnDemand();
		}

		private void RegisterOnDemand()
		{
			// The switches are upper-cased with the invariant culture, so "/regserver" and
			// "-Embedding" match as well.
			string[] arrCli = Environment.GetCommandLineArgs();
			if (arrCli != null) {
				foreach (string h in arrCli) {
					// The loop stops at the first switch it recognises; other arguments, including
					// the program path in the first element, are skipped.
					bool doExec = true;
					string h2 = h.ToUpper(CultureInfo.InvariantCulture);
					switch (h2) {
						case "REGSERVER":
						case "-REGSERVER":
						case "/REGSERVER":
							doExec = false;
							IsLaunchedAsServerModeState = false;
							launchMode = LaunchMode.RunForRegister;
							RegServer(true);
							break;
						case "UNREGSERVER":
						case "-UNREGSERVER":
						case "/UNREGSERVER":
							doExec = false;
							IsLaunchedAsServerModeState = false;
							RegServer(false);
							launchMode = LaunchMode.RunForRegister;
							break;
						case "EMBEDDING":
						case "-EMBEDDING":
						case "/EMBEDDING":
						case "AUTOMATION":
						case "-AUTOMATION":
						case "/AUTOMATION":
							doExec = false;
							// The result is stored even when it is null; only the flag set by the
							// search decides between server mode and the exception below.
							ActiveDirectStartHandler = FindActiveDirectStartHandler().Value;
							if (IsLaunchedAsServerModeState) {
								launchMode = LaunchMode.RunAsServer;
							} else {
								throw new InvalidOperationException("Startparameter mismatch. Don't know if we run autmated.");
							}
							break;
					}
					if (!doExec)
						break;
				}
			}
		}

		private void RegServer(bool register)
		{
			if (directStartServerManager == null) {
				throw new InvalidOperationException("DirectStartServerManager must be loaded first.");
			}
			// Null handlers are skipped. Every other handler's Parameters must be an
			// IDictionary<string, object> that holds "serverProgId" and "serverClassId".
			foreach (KeyValuePair<string, IDirectStartHandler> entry in directStartServerManager.DirectStartHandlers) {
				IDirectStartHandler handler = entry.Value;
				if (handler != null) {
					string progIdSrv = ((System.Collections.Generic.IDictionary<string, object>) handler.Parameters)["serverProgId"].ToString();
					string classIdSrv = ((System.Collections.Generic.IDictionary<string, object>) handler.Parameters)["serverClassId"].ToString();
					if (register) {
						// The third argument is registered as an alternative ProgID whose CurVer
						// subkey points to progIdSrv.
						RegHelper.RegisterServer(progIdSrv, classIdSrv, "Torderel.Irw.Kernel.ProgramLinkServer");
					}
					else {
						RegHelper.UnregisterServer(progIdSrv, classIdSrv, "Torderel.Irw.Kernel.ProgramLinkServer");
					}
				}
			}
		}

		#endregion
	}
}
