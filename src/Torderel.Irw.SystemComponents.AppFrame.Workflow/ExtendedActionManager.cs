/*
 * Registers and removes action targets and action statuses in a context level of the injected
 * action manager, found by its name. The two add methods work the same way: they look up the
 * level, create a fresh action context in it, add a target or status under the key and attach the
 * delegate. They return null when no level has that name. The two remove methods walk every
 * context of the level and drop each entry whose key and bound instance match. A missing level
 * there is written to the trace as an error rather than thrown.
 */
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;

using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	[Service(typeof(IExtendedActionManager), AddOnDemand = true)]
	public class ExtendedActionManager : ServiceBase, IExtendedActionManager
	{
		/// <summary>
		/// Set once in the constructor; every method resolves context levels through it by name.
		/// </summary>
		private readonly IActionManager actionManager;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="actionManager">Action-Manager</param>
		public ExtendedActionManager([ServiceDependency] IActionManager actionManager)
		{
			// Rejecting null here lets the methods call the action manager without further checks.
			Guard.ArgumentNotNull(actionManager, "actionManager");

			this.actionManager = actionManager;
		}

		/// <summary>
		/// Fügt ein neues Action-Target hinzu
		/// </summary>
		/// <param name="actionContextLevel">Kontext-Ebene, in der hinzugefügt wird</param>
		/// <param name="actionKey">Action-Key</param>
		/// <param name="executer">Aktions-Delegat</param>
		/// <returns>Action-Target</returns>
		public IActionTarget AddActionTarget(string actionContextLevel, string actionKey,
			CommandExecuter executer)
		{
			Guard.ArgumentNotNullOrEmptyString(actionContextLevel, "actionContextLevel");
			Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
			Guard.ArgumentNotNull(executer, "executer");

			// Stays null when the level lookup fails, so callers must be ready for a null return;
			// unlike the remove methods, nothing is traced in that case.
			IActionTarget result = null;
			IActionContextLevel contextLevel = actionManager.GetActionContextLevel(actionContextLevel);
			if (contextLevel != null)
			{
				// A new context is created on every call, so adding the same key twice gives two
				// contexts with one target each, not one context with two targets.
				IActionContext actionContext = contextLevel.AddNewActionContext();
				result = actionContext.AddNewActionTarget(actionKey);
				// The target holds this delegate as its command; without it the target would exist
				// but have nothing to run.
				result.AddNewCommand(executer);
			}
			return result;
		}

		/// <summary>
		/// Entfernt ein vorhandenes Action-Target
		/// </summary>
		/// <param name="actionContextLevel">Kontext-Ebene der Entfernung</param>
		/// <param name="actionKey">Action-Key des zu entfernenden Action-Targets</param>
		/// <param name="actionContextInstance">Kontextinstanz des zu entfernenden Action-Targets</param>
		public void RemoveActionTarget(string actionContextLevel, string actionKey,
			object actionContextInstance)
		{
			Guard.ArgumentNotNullOrEmptyString(actionContextLevel, "actionContextLevel");
			Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
			Guard.ArgumentNotNull(actionContextInstance, "actionContextInstance");

			IActionContextLevel contextLevel = actionManager.GetActionContextLevel(actionContextLevel);
			if (contextLevel != null)
			{
				// Every context of the level is searched, because each add call put its target
				// into a separate context.
				foreach (IActionContext actionContext in contextLevel.ActionContexts)
				{
					foreach (IActionTarget actionTarget in actionContext.ActionTargets)
					{
						// Both the key and the bound instance must match, with the key compared as
						// an exact, case-sensitive string. The same key registered for another
						// instance is therefore kept.
						if (actionTarget.ActionKey == actionKey &&
							actionTarget.BoundTarget.Equals(actionContextInstance))
						{
							// Removal does not stop at the first hit, so every matching target in
							// every context of the level is removed.
							actionContext.RemoveActionTarget(actionTarget);
						}
					}
				}
			}
			else
			{
				// A missing level is only written to the trace; the caller gets no exception and
				// no result.
				Tracer.Error(TraceCategories.Default, "ActionContextLevel {0} not found!",
					actionContextLevel);
			}
		}

		/// <summary>
		/// Fügt einen neuen Action-Status hinzu
		/// </summary>
		/// <param name="actionContextLevel">Kontext-Ebene, in der hinzugefügt wird</param>
		/// <param name="actionKey">Action-Key</param>
		/// <param name="executer">Aktions-Delegat</param>
		/// <returns>Action-Status</returns>
		public IActionStatus AddActionStatus(string actionContextLevel, string actionKey,
			CommandStatusQueryExecuter executer)
		{
			Guard.ArgumentNotNullOrEmptyString(actionContextLevel, "actionContextLevel");
			Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
			Guard.ArgumentNotNull(executer, "executer");

			IActionStatus result = null;
			IActionContextLevel contextLevel = actionManager.GetActionContextLevel(actionContextLevel);
			if (contextLevel != null)
			{
				// As with targets, each status gets its own new context within the level.
				IActionContext actionContext = contextLevel.AddNewActionContext();
				result = actionContext.AddNewActionStatus(actionKey);
				result.AddNewCommandStatus(executer);
			}
			return result;
		}

		/// <summary>
		/// Entfernt einen vorhandenen Action-Status
		/// </summary>
		/// <param name="actionContextLevel">Kontext-Ebene der Entfernung</param>
		/// <param name="actionKey">Action-Key des zu entfernenden Action-Status</param>
		/// <param name="actionContextInstance">Kontextinstanz des zu entfernenden Action-Status</param>
		public void RemoveActionStatus(string actionContextLevel, string actionKey,
			object actionContextInstance)
		{
			Guard.ArgumentNotNullOrEmptyString(actionContextLevel, "actionContextLevel");
			Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");                
			Guard.ArgumentNotNull(actionContextInstance, "actionContextInstance");

			IActionContextLevel contextLevel = actionManager.GetActionContextLevel(actionContextLevel);
			if (contextLevel != null)
			{
				foreach (IActionContext actionContext in contextLevel.ActionContexts)
				{
					foreach (IActionStatus actionStatus in actionContext.ActionStatuses)
					{
						// Status entries are matched through their Target property, where targets
						// use BoundTarget.
						if (actionStatus.ActionKey == actionKey &&
							actionStatus.Target.Equals(actionContextInstance))
						{
							actionContext.RemoveActionStatus(actionStatus);
						}
					}
				}
			}
			else
			{
				// As on the target side, an unknown level is traced and the method returns
				// normally.
				Tracer.Error(TraceCategories.Default, "ActionContextLevel {0} not found!",
					actionContextLevel);
			}
		}
	}
}
