/*
 * Registers the application's package id through a register-app-context service when the work item
 * starts, loading and activating the plug-in that provides the service first if it is not listed
 * yet. The registration handle is kept and disposed on termination. Failures are traced and
 * swallowed, so startup continues without a registration.
 */
using System;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.RegisterAppContext;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  /// <summary>
  /// WorkItem für Serviceunterstützung
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.ServiceMessagesWorkItem", GlobalSingleton = true)]
  public class ServiceMessagesWorkItem : ApplicationWorkItemBase
  {
    #region Constants

    /// <summary>
    /// Name of the plug-in checked in the plug-in list and loaded if absent.
    /// </summary>
    private const string RegisterAppContextPlugIn = "Torderel.CC.RegisterAppContext";
    #endregion

    #region Fields

    /// <summary>
    /// Both services are resolved from this work item's Services only on first access, not in the
    /// constructor.
    /// </summary>
    private readonly Lazy<ISpecificEnvironmentService> environmentService;
    private readonly Lazy<IPlugInManager> pluginManager;
    /// <summary>
    /// Stays null unless Register succeeds; disposed in OnTerminated.
    /// </summary>
    private IDisposable registration;
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ServiceMessagesWorkItem"/> class.
    /// </summary>
    public ServiceMessagesWorkItem()
    {
      this.PreventAccessPermit = true;
      this.environmentService = new Lazy<ISpecificEnvironmentService>(() => this.Services.Get<ISpecificEnvironmentService>(true));
      this.pluginManager = new Lazy<IPlugInManager>(() => this.Services.Get<IPlugInManager>(true));
    }
    #endregion

    #region Properties

    private ISpecificEnvironmentService EnvironmentService
    {
      get
      {
        return this.environmentService.Value;
      }
    }

    private IPlugInManager PlugInManager
    {
      get
      {
        return this.pluginManager.Value;
      }
    }
    #endregion

    /// <summary>
    /// Called when after the work item was started.
    /// </summary>
    protected override void OnRunStarted()
    {
      // Registration is attempted before the base start logic runs.
      this.RunServiceMessagesWorkItem();
      base.OnRunStarted();
    }

    protected override void OnTerminated()
    {
      // Null when the plug-in could not be loaded or registration threw, so there is nothing to
      // dispose.
      if (this.registration != null)
      {
        this.registration.Dispose();
      }

      base.OnTerminated();
    }

    /// <summary>
    /// Laden des RegisterAppContext Plugins
    /// </summary>
    private bool EnsureRegisterAppContextPlugInLoaded()
    {
      using (var trace = new TraceScope(TracingOpcodes.ServiceMessageRegister, "EnsureRegisterAppContextPlugInLoaded"))
      {
        // A plug-in that is already listed is neither loaded nor activated again.
        if (this.PlugInManager.PlugIns.Contains(RegisterAppContextPlugIn))
        {
          trace.Done();
          return true;
        }

        try
        {
          // Loading is followed by activating plug-ins; any exception from either marks the
          // attempt as failed and is traced.
          this.PlugInManager.LoadPlugIn(RegisterAppContextPlugIn);
          this.PlugInManager.ActivatePlugIns();
          trace.Done();
          return true;
        }
        catch (Exception ex)
        {
          trace.Error(ex);
          return false;
        }
      }
    }

    /// <summary>
    /// Registrierung AppContext
    /// </summary>
    private void RunServiceMessagesWorkItem()
    {
      using (var trace = new TraceScope(TracingOpcodes.ServiceMessageRegister, "RunServiceMessagesWorkItem"))
      {
        // Without the plug-in no registration is made and registration stays null.
        if (!this.EnsureRegisterAppContextPlugInLoaded())
        {
          trace.SetText("Unabled to load RegisterAppContext plugin");
          trace.Done();
          return;
        }

        try
        {
          IRegisterAppContext regApp = this.Services.Get<IRegisterAppContext>(true);
          var packageId = this.EnvironmentService.GetPackageId();

          // Registers the package id with the fixed string "1.0" and keeps the returned handle for
          // disposal.
          this.registration = regApp.Register(packageId, "1.0");
          trace.Done();
        }
        catch (Exception ex)
        {
          // Exceptions from resolving the service or registering are only traced, so OnRunStarted
          // still reaches the base start.
          trace.Error(ex);
        }
      }
    }   
  }
}
