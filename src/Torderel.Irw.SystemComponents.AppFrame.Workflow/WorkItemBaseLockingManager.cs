#region Using Directives

using System;
using System.Collections.Generic;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.DataAccessDependent.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	/// <summary>
	/// Rekursive Implementierung des IUseCaseLockingManager für
	/// <see cref="WorkItemBase"/>.
	/// </summary>
	[Service(typeof(IWorkItemBaseLockingManager), AddOnDemand = true)]
	public class WorkItemBaseLockingManager : ServiceBase, IWorkItemBaseLockingManager
	{
		/// <summary>
		/// Held as the base interface, though the constructor receives IAccessManager; only base
		/// members are called.
		/// </summary>
		private readonly IAccessManagerBase accessManager;

		private readonly IUseCaseLockingManagerBase useCaseLockingManager;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="WorkItemBaseLockingManager"/> Klasse.
		/// </summary>
		/// <param name="accessManager">From Framework resolved (<see cref="InstanceCreation.IServiceProvider.GetService"/>) dependency, given by Framework.</param>
		/// <param name="useCaseLockingManager">From Framework resolved (<see cref="InstanceCreation.IServiceProvider.GetService"/>) dependency, given by Framework.</param>
		[InjectionConstructor]
		public WorkItemBaseLockingManager([ServiceDependency] IAccessManager accessManager, [ServiceDependency] IUseCaseLockingManager useCaseLockingManager)
		{
			// The injected services are stored without a null check, so a missing dependency only
			// fails on first use.
			this.accessManager = accessManager;
			this.useCaseLockingManager = useCaseLockingManager;
		}


		#region IAccessManagerBase implements

		/// <summary>
		/// Erstellt eine neue <see cref="IAccessPermitBase"/>-Instanz die an das Objekt
		/// <paramref name="targetWorkItem"/> gebunden ist.
		/// </summary>
		/// <param name="accessPermitKey">Name der Berechtigung die an das Objekt gebunden werden soll.</param>
		/// <param name="targetWorkItem">Objekt an das die Berechtigung gebunden werden soll.</param>
		/// <returns>Die erzeugte Berechtigungsinstanz.</returns>
		public IAccessPermitBase AddNewAccessPermitBase(string accessPermitKey, WorkItemBase targetWorkItem) 
		{
			// Rejects null or empty keys here, before the access manager is reached, so callers
			// get the argument error named after this method's parameter.
			Guard.ArgumentNotNullOrEmptyString(accessPermitKey, nameof(accessPermitKey));
			Guard.ArgumentNotNull(targetWorkItem, nameof(targetWorkItem));

			return accessManager.AddNewAccessPermitBase(accessPermitKey, targetWorkItem);
		}


		/// <summary>
		/// Gibt eine neue <see cref="IAccessPermitBase"/>-Instanz zurück die an das Objekt gebunden ist.
		/// </summary>
		/// <param name="context">Context, an welchen die erzeugte Berechtigung gebunden werden soll</param>
		/// <param name="accessPermitIdentifier">Name der Berechtigung die an das Objekt gebunden werden soll.</param>
		/// <param name="parameterValues">Liste aller zu setzenden Parameter in der Berechtigung an sich.</param>
		/// <returns>Die erzeugte Berechtigungsinstanz.</returns>
		public IAccessPermitBase GetNewAccessPermitBase(Context context, string accessPermitIdentifier, params KeyValuePair<string, object>[] parameterValues)
		{
			Guard.ArgumentNotNull(context, nameof(context));
			Guard.ArgumentNotNullOrEmptyString(accessPermitIdentifier, nameof(accessPermitIdentifier));
			// parameterValues is passed through unchecked and may be empty, since it is a params
			// array.
			return accessManager.GetNewAccessPermitBase(context, accessPermitIdentifier, parameterValues);
		}

		#endregion


		#region IUseCaseLockingManagerBase implements

		/// <summary>
		/// Prüft den übergebenen Lock für einen Context.
		/// </summary>
		/// <param name="actionKey">Key der zu prüfenden Rechte.</param>
		/// <param name="context">Context, dessen Rechte zu prüfen sind.</param>
		public void VerifyLockWithException(string actionKey, Context context)
		{
			// Unlike VerifyIAMLockWithException, context is not checked here; a null context goes
			// straight to the locking manager.
			Guard.ArgumentNotNullOrEmptyString(actionKey, nameof(actionKey));
			useCaseLockingManager.VerifyLockWithException(actionKey, context);
		}

		/// <summary>
		/// Prüft den übergebenen Lock.
		/// </summary>
		/// <param name="actionKey">Key der zu prüfenden Rechte.</param>
		public void VerifyAvailableLockWithException(string actionKey)
		{
			Guard.ArgumentNotNullOrEmptyString(actionKey, nameof(actionKey));
			useCaseLockingManager.VerifyAvailableLockWithException(actionKey);
		}

		/// <summary>
		/// Prüft auf ein Arbeitsvorrat Lock der Aktion der Verwendung.
		/// </summary>
		/// <param name="actionKey">Key der zu prüfenden Rechte.</param>
		public void VerifyWorkItemLockWithException(string actionKey)
		{
			// Each Verify method only validates the action key and delegates; any lock violation
			// surfaces as an exception from the underlying locking manager, not as a return value.
			Guard.ArgumentNotNullOrEmptyString(actionKey, nameof(actionKey));
			useCaseLockingManager.VerifyWorkItemLockWithException(actionKey);
		}

		/// <summary>
		/// Prüft auf ein Context Lock der Aktion der Verwendung.
		/// </summary>
		/// <param name="actionKey">Key der zu prüfenden Rechte.</param>
		public void VerifyContextLockWithException(string actionKey)
		{
			Guard.ArgumentNotNullOrEmptyString(actionKey, nameof(actionKey));
			useCaseLockingManager.VerifyContextLockWithException(actionKey);
		}

		/// <summary>
		/// Prüft auf ein IAM Lock der Aktion der Verwendung.
		/// </summary>
		/// <param name="actionKey">Key der zu prüfenden Rechte.</param>
		/// <param name="context">Context, dessen Lock zu prüfen ist.</param>
		public void VerifyIAMLockWithException(string actionKey, Context context)
		{
			// The action key is checked before the context, so with both invalid the error names
			// actionKey.
			Guard.ArgumentNotNullOrEmptyString(actionKey, nameof(actionKey));
			Guard.ArgumentNotNull(context, nameof(context));
			useCaseLockingManager.VerifyIAMLockWithException(actionKey, context);
		}

		/// <summary>
		/// Prüft auf ein Derivat Lock der Aktion der Verwendung.
		/// </summary>
		/// <param name="actionKey">Key der zu prüfenden Rechte.</param>
		public void VerifyDerivatLockWithException(string actionKey)
		{
			Guard.ArgumentNotNullOrEmptyString(actionKey, nameof(actionKey));
			useCaseLockingManager.VerifyDerivatLockWithException(actionKey);
		}

		#endregion
	}
}
