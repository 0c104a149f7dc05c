using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Utility;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  /// <summary>
  /// Constitutes the application settings service.
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.SettingsWorkItem", GlobalSingleton = true)]
  public class SettingsWorkItem : ApplicationWorkItemBase, ISettingsWorkItem
  {
    readonly IIrwTokenProvider irwTokenProvider;
    readonly ISettingsManager settingsManager;
    
    /// <summary>
    /// Sets up a new instance of this class.
    /// </summary>
    /// <param name="tokenReplacer">Gets injected at runtime.</param>
    /// <param name="settingsManager">Application settings service.</param>
    public SettingsWorkItem([ServiceDependency] ITokenReplacer tokenReplacer, [ServiceDependency] ISettingsManager settingsManager)
    {
      Guard.ArgumentNotNull(tokenReplacer, "tokenReplacer");
      this.settingsManager = settingsManager;
      // The configuration files are looked for next to the entry assembly, for example "<exe
      // folder>\SettingsBeraterMandant.config".
      this.ConfigurationPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
      // The provider is optional; when it is not registered the descriptions fall back to the
      // plain text without consultant and client.
      if (tokenReplacer.TokenProviders.ContainsKey("Torderel.Irw.SystemComponents.AppFrame.IrwTokenProvider"))
      {
        this.irwTokenProvider = (IIrwTokenProvider) tokenReplacer.TokenProviders["Torderel.Irw.SystemComponents.AppFrame.IrwTokenProvider"];
      }
    }


    /// <summary>
    /// If the flag <b>OBChanged</b> in the passed context change info is <b>true</b> the
    /// csp <see cref="ISettingsWorkItem.ConsultantClientSettingsContextRefreshing"/> gets raised.<br/>
    /// Afterwards new instances of <see cref="ISettingsContext"/> for the config files "SettingsBeraterMandant.config"
    /// and "SettingsUserBeraterMandant.config" are created and registered with the application settings service.<br/>
    /// Finally the csp <see cref="ISettingsWorkItem.ConsultantClientSettingsContextRefreshed"/> gets raised if
    /// the flag <b>OBChanged</b> in the passed context change info is <b>true</b>.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChangedInAdvance", ThreadOption.UserInterface)]
    public void OnMainContextChangedInAdvance(object sender, DataEventArgs<MainContextChangedEventArgs> e)
    {
      Guard.ArgumentNotNull(e, "e");
      // In a test container the handler does nothing at all, including no update of the token
      // provider.
      if (!ApplicationInstance.IsTestContainer)
      {
        // A context change that did not change the consultant and client is ignored, so the
        // settings stores and the token provider keep their current state.
        if (!e.Data.ContextChangeInfo.OBChanged)
        {
          return;
        }
        if (this.irwTokenProvider != null)
        {
          // The token provider must hold the new context before the refresh, because
          // GetSettingsContextDescription reads Consult and Client from it to label the new
          // contexts.
          this.irwTokenProvider.CurrentContext = e.Data.NewContext;
        }
        // Without a settings manager nothing can be rebuilt; the token provider has still been
        // updated at this point.
        if (this.settingsManager == null)
        {
          return;
        }
        // A missing or empty new context leaves the existing settings contexts in place, so no
        // context is built for an empty consultant and client.
        if ((e.Data.NewContext != null) && (!e.Data.NewContext.IsEmpty()))
        {
          this.RefreshConsultantClientDependentSettingsContexts(e.Data.NewContext);
        }
      }
    }

    private void RefreshConsultantClientDependentSettingsContexts(Context mainContext)
    {
      // The old contexts are read before RefreshConsultantClientContext removes and disposes them,
      // so listeners get the previous instances while these are still registered.
      if (this.ConsultantClientSettingsContextRefreshing != null)
      {
        this.ConsultantClientSettingsContextRefreshing(this,
          new ConsultantClientSettingsContextRefreshingEventArgs
            {
              MainContext = mainContext,
              OldConsultantClientContext = GetSettingsContext("BeraterMandant"), 
              OldConsultantClientUserContext = GetSettingsContext("UserBeraterMandant"),
            });
      }
      // The client context is rebuilt before the user context, and the user context becomes the
      // active one, so the active key never points to a context that has just been removed.
      ISettingsContext settingsContext = RefreshConsultantClientContext();
      ISettingsContext userSettingsContext = RefreshConsultantClientUserContext();
      if (this.ConsultantClientSettingsContextRefreshed != null)
      {
        // The temporary service files are only removed when someone listens for the Refreshed
        // event; with no subscriber they stay on disk.
        if (ApplicationInstance.IsServiceMode && (mainContext != null))
        {
          SettingsWorkItem.DeleteTempServiceFiles(mainContext.BmPath);
          SettingsWorkItem.DeleteTempServiceFiles(mainContext.BmjPath);
        }
        this.ConsultantClientSettingsContextRefreshed(this,
          new ConsultantClientSettingsContextRefreshedEventArgs
            {
              MainContext = mainContext,
              ConsultantClientContext = settingsContext,
              ConsultantClientUserContext = userSettingsContext
            });
      }
    }


    static void DeleteTempServiceFiles(string path)
    {
      // Trimming the trailing separator keeps Directory.Exists from being given a path that ends
      // in a separator; a null path throws here, so both BmPath and BmjPath must be set in service
      // mode.
      path = path.TrimEnd(new char[] { Path.DirectorySeparatorChar });
      if (Directory.Exists(path))
      {
        // Only files whose names end in "_ServiceModus.xml" are deleted, directly in this folder
        // and not in subfolders; File.Delete throws if a file is locked, which stops the Refreshed
        // event from being raised.
        var fileNames = Directory.GetFiles(path, "*_ServiceModus.xml");
        foreach (var fileName in fileNames)
        {
          File.Delete(fileName);
        }
      }
    }

    /// <summary>
    /// Removes the <see cref="ISettingsContext"/> for the config file "SettingsBeraterMandant.config" from the application settings service.
    /// If the removed context was registered as OB settings context into this workitem model it's removed from there and gets disposed. A new
    /// context for the config file "SettingsBeraterMandant.config" is going to be created.
    /// </summary>
    /// <returns>New <see cref="ISettingsContext"/> instance for the config file "SettingsBeraterMandant.config".</returns>
    ISettingsContext RefreshConsultantClientContext()
    {
      ISettingsContext clientOfConsultantContext = GetSettingsContext("BeraterMandant");
      if (clientOfConsultantContext != null)
      {
        this.RemoveSettingsContext(clientOfConsultantContext);
      }
      return this.settingsManager.AddNewSettingsContext("BeraterMandant",
                                                        "BeraterMandant",
                                                        this.GetSettingsContextDescription("BeraterMandant"), 
                                                        "Kanzlei",
                                                        this.CreateCustomParameters("BeraterMandant"));
    }

    /// <summary>
    /// Removes the <see cref="ISettingsContext"/> for the config file "SettingsUserBeraterMandant.config" from the application settings service.
    /// If the removed context was registered as OB settings context into this workitem model it's removed from there and gets disposed. Afterwards
    /// a new context for the config file "SettingsUserBeraterMandant.config" is going to be created.<br/>
    /// This new context is used as current preferences context of the application settings service. Because all preferences
    /// are stored for the new client properly. 
    /// </summary>
    /// <returns>New <see cref="ISettingsContext"/> instance for the config file "SettingsUserBeraterMandant.config".</returns>
    ISettingsContext RefreshConsultantClientUserContext()
    {
      ISettingsContext userOfConsultantClientContext = GetSettingsContext("UserBeraterMandant");
      if (userOfConsultantClientContext != null)
      {
        this.RemoveSettingsContext(userOfConsultantClientContext);
      }
      var settingsContext = this.settingsManager.AddNewSettingsContext(
                                                            "UserBeraterMandant",
                                                            "UserBeraterMandant", 
                                                            this.GetSettingsContextDescription("UserBeraterMandant"),
                                                            "User",
                                                            this.CreateCustomParameters("UserBeraterMandant"));
      // The active key is only switched when a new context was actually created; if
      // AddNewSettingsContext returns null, the previous active key stays as it was.
      if ((this.settingsManager.ActiveSettingsContextKey != "UserBeraterMandant") &&
          (settingsContext != null))
      {
        this.settingsManager.ActiveSettingsContextKey = "UserBeraterMandant";
      }

      return settingsContext;
    }

    IDictionary<string, string> CreateCustomParameters(string settingsContextKey)
    {
      var result = new Dictionary<string, string>();
      string location;
      switch (settingsContextKey)
      {
        case "BeraterMandant":
          {
            location = System.IO.Path.Combine(this.ConfigurationPath,
                                              "SettingsBeraterMandant.config");
            result.Add("location", location);
            break;
          }
        case "UserBeraterMandant":
          {
            location = System.IO.Path.Combine(this.ConfigurationPath,
                                              "SettingsUserBeraterMandant.config");
            result.Add("location", location);
            // Only the user context asks for caching; the client context gets just its file
            // location.
            result.Add("cache", "true");
            break;
          }
      }

      // An unknown key yields an empty dictionary rather than null.
      return result;
    }

    string GetSettingsContextDescription(string settingsContextKey)
    {
      // Descriptions
      switch (settingsContextKey)
      {
        case "BeraterMandant":
          {
            if ((this.irwTokenProvider != null) &&(this.irwTokenProvider.CurrentContext != null) && (!this.irwTokenProvider.CurrentContext.IsEmpty()))
            {
              // With consultant 12 and client 345 the description reads
              // "BeraterMandant-SettingsContext 12/345".
              return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                   "BeraterMandant-SettingsContext {0}/{1}",
                                   this.irwTokenProvider.CurrentContext.Consult,
                                   this.irwTokenProvider.CurrentContext.Client);
            }

            return "BeraterMandant-SettingsContext";
          }
        case "UserBeraterMandant":
          {
            if ((this.irwTokenProvider != null) && (this.irwTokenProvider.CurrentContext != null) && (!this.irwTokenProvider.CurrentContext.IsEmpty()))
            {
              return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                   "UserBeraterMandant-SettingsContext {0}/{1}",
                                   this.irwTokenProvider.CurrentContext.Consult,
                                   this.irwTokenProvider.CurrentContext.Client);
            }

            return "UserBeraterMandant-SettingsContext";
          }
      }

      // Keys that are not handled get an empty description.
      return string.Empty;
    }

    /// <summary> 
    /// Remove the given settings context from the settings service and from the
    /// workitemmodel.
    /// </summary>
    /// <param name="settingsContext">Settings context to remove.</param>
    void RemoveSettingsContext(IKeyedObject settingsContext)
    {
      if (settingsContext != null)
      {
        this.settingsManager.RemoveSettingsContext(settingsContext.Key);

        // Only contexts that are also held in the root work item are disposed here; the others are
        // just removed from the settings manager.
        if (this.RootWorkItem.Items.ContainsObject(settingsContext))
        {
          this.RootWorkItem.Items.Remove(settingsContext);

          var disposableSettingsContext = settingsContext as IDisposable;
          if (disposableSettingsContext != null)
          {
            disposableSettingsContext.Dispose();
          }
        }
      }
    }

    /// <summary> 
    /// Returns the settings context from the settings service with the given key.
    /// </summary>
    /// <param name="settingsContextKey">Key of the settings context.</param>
    /// <returns>Settings context with the given key; null if a context with this key doesn't exist.</returns>
    ISettingsContext GetSettingsContext(string settingsContextKey)
    {
      // This is a linear scan; the first context with a matching key wins, and null is returned
      // when none matches.
      foreach (var settingsContext in this.settingsManager.SettingsContexts)
      {
        if (settingsContext.Key == settingsContextKey)
        {
          return settingsContext;
        }
      }
      return null;
    }

    /// <summary>
    /// Defines the folder in which the configuration files could be found.
    /// </summary>
    public string ConfigurationPath { get; set; }

    #region ISettingsWorkItem members
    /// <summary>
    /// Gets raised before the <see cref="ISettingsContext"/> entries for the clients of the current consultant are refreshed.
    /// This event gets raised only if a context change took place which changed the ob (OBChanged = true).
    /// </summary>
    [EventPublication("topic://Torderel.Irw.SystemComponents.AppFrame.ConsultantClientSettingsContextRefreshing", PublicationScope.Global)]
    public event EventHandler<ConsultantClientSettingsContextRefreshingEventArgs> ConsultantClientSettingsContextRefreshing;

    /// <summary>
    /// Gets raised after the <see cref="ISettingsContext"/> entries for the clients of the current consultant are refreshed.
    /// This event gets raised only if a context change took place which changed the ob (OBChanged = true).
    /// </summary>
    [EventPublication("topic://Torderel.Irw.SystemComponents.AppFrame.ConsultantClientSettingsContextRefreshed", PublicationScope.Global)]
    public event EventHandler<ConsultantClientSettingsContextRefreshedEventArgs> ConsultantClientSettingsContextRefreshed;

    #endregion
  }
}
