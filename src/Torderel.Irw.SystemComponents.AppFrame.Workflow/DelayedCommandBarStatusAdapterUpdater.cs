/*
 * Defers command bar status updates until the WinForms message loop goes idle. Add groups status
 * adapters by their control's host and subscribes to Application.Idle. Once UpdateCounter idle
 * events have passed, Update runs every queued adapter whose source host is active, wrapping hosts
 * with more than five queued adapters in BeginUpdate and EndUpdate, then empties the queue and
 * detaches from Idle. While an adapter is queued, CheckExecutionAllowed lets it decide whether its
 * control may execute. PendingActionInfo holds the keys of actions currently running, shared
 * across the process.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;

using Torderel.Irw.SystemComponents.AppFrame.Interface;

using Torderel.Irw.Kernel;

using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.ServiceModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	internal class DelayedCommandBarStatusAdapterUpdater
	{
		#region Fields (1) 

		/// <summary>
		/// Idle events counted since the last update; reset to 0 by Update.
		/// </summary>
		private int idleCount;
		/// <summary>
		/// Queued adapters per host. Add keeps each adapter at most once per host list.
		/// </summary>
		private readonly Dictionary<ICommandBarHost, List<CommandBarStatusAdapter>> updateDictionary = new Dictionary<ICommandBarHost, List<CommandBarStatusAdapter>>();

		#endregion Fields 

		#region Properties (3) 

		/// <summary>
		/// Gets/Sets the switch to prevent the delayed update feature
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// While true, Update returns at once and leaves the queue and the Idle subscription in
		/// place.
		/// </summary>
		public bool IsSuspendUpdateActive { get; private set; }

		public int UpdateCounter { get; set; }

		[ServiceDependency]
		public IShellManager ShellManager { get; set; }

		#endregion Properties 

		#region Methods (9) 

		public void SuspendUpdate()
		{
			IsSuspendUpdateActive = true;
		}

		/// <summary>
		/// With updateImmediately false, queued adapters wait until the idle count is reached
		/// again.
		/// </summary>
		public void ResumeUpdate(bool updateImmediately)
		{
			IsSuspendUpdateActive = false;

			if (updateImmediately)
			{
				Update();
			}
		}

		public void Add(CommandBarStatusAdapter adapter)
		{
			if (adapter == null)
			{
				return;
			}

			// Adapters without a command bar control or host cannot be grouped, so they are
			// ignored.
			var control = adapter.Adaptee as ICommandBarControlTemplate;
			if ((control == null) || (control.Host == null))
			{
				return;
			}

			if (!updateDictionary.ContainsKey(control.Host))
			{
				updateDictionary.Add(control.Host, new List<CommandBarStatusAdapter>());
			}

			if (!updateDictionary[control.Host].Contains(adapter))
			{
				// Detaching before attaching keeps exactly one subscription of this handler,
				// however many adapters are added.
				System.Windows.Forms.Application.Idle -= OnApplicationIdle;
				System.Windows.Forms.Application.Idle += OnApplicationIdle;

				updateDictionary[control.Host].Add(adapter);
			}
		}

		public void Remove(CommandBarStatusAdapter adapter)
		{
			if (adapter == null)
				return;

			var control = adapter.Adaptee as ICommandBarControlTemplate;
			if ((control == null) || (control.Host == null))
			{
				return;
			}

			// An emptied host list stays in the dictionary; UpdateDelayed skips empty lists.
			if (updateDictionary.ContainsKey(control.Host) && updateDictionary[control.Host].Contains(adapter))
			{
				updateDictionary[control.Host].Remove(adapter);
			}
		}

		public bool CheckExecutionAllowed(IActionTargetAdapter actionTargetAdapter)
		{
			if (actionTargetAdapter == null || actionTargetAdapter.Adaptee == null)
				return true;

			var control = actionTargetAdapter.Adaptee as ICommandBarControlTemplate;
			if (control == null || control.Host == null)
				return true;

			if (!updateDictionary.ContainsKey(control.Host))
			{
				return true;
			}

			var deferredCommandBarStatusAdapters = updateDictionary[control.Host];
			if (deferredCommandBarStatusAdapters == null || deferredCommandBarStatusAdapters.Count <= 0)
			{
				return true;
			}

			foreach (var deferredCommandBarStatusAdapter in deferredCommandBarStatusAdapters)
			{
				// Adaptees are matched with Equals, and the first queued adapter for the same
				// control decides.
				if (deferredCommandBarStatusAdapter.Adaptee != null && deferredCommandBarStatusAdapter.Adaptee.Equals(actionTargetAdapter.Adaptee))
				{
					return deferredCommandBarStatusAdapter.CanExecuteAfterDelayUpdate();
				}
			}

			return true;
		}

		private void OnApplicationIdle(object sender, EventArgs e)
		{
			// With UpdateCounter 1, the first idle event raises idleCount to 1 and the second
			// finds 1 == 1 and updates. While updates are suspended, Update returns without
			// detaching or resetting, so each later idle event retries until updates resume.
			if (idleCount == UpdateCounter)
			{
				Update();
			}
			else
			{
				idleCount++;
			}
		}

		internal void Update()
		{
			if (IsSuspendUpdateActive)
			{
				return;
			}

			// Detaching and resetting before the run means a later Add starts a fresh idle count.
			System.Windows.Forms.Application.Idle -= OnApplicationIdle;

			idleCount = 0;
			UpdateDelayed();
		}

		private void UpdateDelayed()
		{
			// Changing updateDictionary or a host list while it is enumerated throws
			// InvalidOperationException. The exception is dumped, the dictionary is not cleared,
			// and Idle is already detached, so leftover entries wait for the next Add or Update.
			try
			{
				using (var traceScope = new TraceScope(TracingOpcodes.UpdateDelayedCommandBar, "IdleCounter " + UpdateCounter))
				{
					var cmdBarUpdated = false;

					foreach (var cmdBarUpdateItems in updateDictionary)
					{
						if (cmdBarUpdateItems.Value.Count > 0)
						{
							var isCmdBarMassUpdate = false;

							try
							{
								// ReSharper disable RedundantBoolCompare
								traceScope.ExtraTrace(cmdBarUpdateItems.Key.Key + " Count: " + cmdBarUpdateItems.Value.Count);

								foreach (var commandBarStatusAdapter in cmdBarUpdateItems.Value)
								{
									if (commandBarStatusAdapter.ActionSourceHost != null && commandBarStatusAdapter.ActionSourceHost.IsActive)
									{
										// BeginUpdate is called on an active adapter when the host
										// reports it is not updating and more than five adapters
										// are queued, e.g. six adapters are batched and five are
										// not. EndUpdate runs in finally only when this loop began
										// the batch.
										if ((cmdBarUpdateItems.Key.IsUpdating == false) && (cmdBarUpdateItems.Value.Count > 5))
										{
											isCmdBarMassUpdate = true;
											cmdBarUpdateItems.Key.BeginUpdate();
										}

										commandBarStatusAdapter.UpdateDelayed();
									}
								}
								// ReSharper restore RedundantBoolCompare

								if (cmdBarUpdateItems.Value.Count > 0)
								{
									// Adapters skipped because their source host is inactive are
									// dropped here too, without an update.
									cmdBarUpdateItems.Value.Clear();

									// ReSharper disable SuspiciousTypeConversion.Global - Situation can not be checked in studio.
									if ((cmdBarUpdateItems.Key as IKeyedObject).Key == "Torderel.Irw.StandardCommandBarHost")
									// ReSharper restore SuspiciousTypeConversion.Global
									{
										// Only the host whose key is the standard command bar host
										// key triggers the main popup update request after the
										// loop.
										cmdBarUpdated = true;
									}
								}
							}
							finally
							{
								if (isCmdBarMassUpdate)
								{
									cmdBarUpdateItems.Key.EndUpdate();
								}
							}
						}
					}

					// ReSharper disable CompareNonConstrainedGenericWithNull - Situation can not be checked in studio.
					if (ShellManager != null)
					{
						if (cmdBarUpdated)
						{
							ShellManager.PublishRequestUpdateMainPopUpEvent();
						}
					}
					// ReSharper restore CompareNonConstrainedGenericWithNull

					updateDictionary.Clear();
					traceScope.Done();
				}
			}
			catch (InvalidOperationException ex)
			{
				// see Bug 62030 -- Collection was changed in UpdateDelayedCommandBar()
				// -- when working in StandardLayout followed by opening multiple docks
				// -- executing a search in dock which collides with selecting a document in StandardLayout at once
				RealTimeTraceHelpers.DumpException(ex);
			}
		}

		#endregion Methods 
	}

	internal static class PendingActionInfo
	{
		#region Fields (1) 

		/// <summary>
		/// A single static list for the whole process. Keys are added and removed around each run,
		/// and List.Remove takes only the first occurrence.
		/// </summary>
		private static readonly List<string> pendingActions = new List<string>();

		#endregion Fields 

		#region Properties (1) 

		internal static List<string> PendingActions
		{
			get
			{
				return pendingActions;
			}
		}

		#endregion Properties 
	}
}
