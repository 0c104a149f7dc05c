using System;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  /// <summary>
  /// A work item for control the UseCaseLockingManager within AppFrame context
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.PrivateUseCaseLockingWorkItem", Singleton = true)]
  public sealed class PrivateUseCaseLockingWorkItem : WorkItem, IPrivateUseCaseLockingWorkItem
  {
    /// <summary>
    /// The type catalog
    /// </summary>
    private readonly ITypeCatalog typeCatalog;
    /// <summary>
    /// The use case locking manager
    /// </summary>
    private readonly IUseCaseLockingManager useCaseLockingManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="PrivateUseCaseLockingWorkItem" /> class.
    /// </summary>
    [InjectionConstructor]
    public PrivateUseCaseLockingWorkItem([ServiceDependency] ITypeCatalog typeCatalog,
      [ServiceDependency] IUseCaseLockingManager useCaseLockingManager)
    {
      this.typeCatalog = typeCatalog;
      this.useCaseLockingManager = useCaseLockingManager;
      IsRunStarted = false;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is run started.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is run started; otherwise, <c>false</c>.
    /// </value>
    public bool IsRunStarted { get; private set; }

    /// <summary>
    /// Gets or sets the private use case locking manager.
    /// </summary>
    /// <value>The use case locking manager.</value>
    public IUseCaseLockingManager PrivateUseCaseLockingManager { get; private set; }

    /// <summary>
    /// Called when after the work item was started.
    /// </summary>
    protected override void OnRunStarted()
    {
      base.OnRunStarted();

      // The manager is created only once per local service container, so a second run start does
      // not replace a manager that is already registered.
      if (!base.Services.ContainsLocal(typeof(IUseCaseLockingManager)))
      {
        // The concrete type comes from the type catalog rather than a fixed class, and a missing
        // registration leaves PrivateUseCaseLockingManager null.
        Type useCaseLockingManagerType = typeCatalog.GetRegisteredType(typeof(IUseCaseLockingManager));

        if (useCaseLockingManagerType != null)
        {
          // AddNew registers the new instance under the interface in this work item's own
          // services, so children resolve the private manager instead of the injected one.
          this.PrivateUseCaseLockingManager = base.Services.AddNew(useCaseLockingManagerType, typeof(IUseCaseLockingManager)) as IUseCaseLockingManager;

          if (this.PrivateUseCaseLockingManager != null)
          {
            // The private manager starts with the same derivat as the injected manager; later
            // changes to either one are not carried over.
            this.PrivateUseCaseLockingManager.CurrentDerivat = useCaseLockingManager.CurrentDerivat;
          }
        }
      }

      // Set last and unconditionally, so IsRunStarted is true even when no private manager could
      // be created.
      IsRunStarted = true;
    }

    #region IPrivateUseCaseLockingWorkItem Members

    /// <summary>
    /// Runs the work item.
    /// </summary>
    void IPrivateUseCaseLockingWorkItem.Run()
    {
      base.Run();
    }

    #endregion
  }
}
