/*
 * Reads, writes and migrates program settings through an ISettingsManager: a settings context key
 * picks the store and a settings key picks the entry, and a key containing .Prg (and, when matched
 * against tabs, .Eor) loses its last four characters before use. When run as a service,
 * GetUserSettings can add a missing settings context and token provider for a single read, then
 * removes only what it added. The PutUserSettings overloads funnel into PutSettings, which writes
 * and then raises the globally published ProgrammEinstellungenChanged event. TrafoIniEinstellungen
 * and TrafoEorEinstellungen copy legacy INI values into an OptionenAlle object, guarded by its
 * CheckIniTrafoExecuted flag, and decrypt the stored proxy credentials. The private helpers read
 * INI sections with GetPrivateProfileString and turn three-digit groups into numbers with
 * KonvertPlus300id2Normalid, while every method shares the injected managers and the work item.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Interop.WinApi.WindowsMgt;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Utility;
using Torderel.Framework.Security;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using System.Collections.Generic;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using ITmEnvironmentService = Torderel.Irw.Application.RWTelemodulPro.Launcher.ITmEnvironmentService;
using EnvironmentBaseConstants = Torderel.Irw.SystemComponents.AppFrame.Interface.EnvironmentBaseConstants;
using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;


namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
/// <summary>
	/// Helper class to handle properties 
	/// </summary>
	[Service(typeof(ITmProgrammEinstellungenService), AddOnDemand = true)]
	[Service(typeof(IProgrammEinstellungenService), AddOnDemand = true)]
	public class ProgrammEinstellungenService : ServiceBase, ITmProgrammEinstellungenService, IProgrammEinstellungenService
	{
		#region Private Member:
		
		/// <summary>
		/// Die Eigenschaften werden systemuebergreifend in einem XML-File
		/// (prozessabhaengig) gehalten.
		/// </summary>
		private ITmProgrammEinstellungenService programmEinstellungenService;

		/// <summary>
		/// Verwaltung von Settings
		/// </summary>
		private ISettingsManager settingsManager;
        /// <summary>
        /// Used only by AddRegisterKarte, which looks up each tab caption in the
        /// "Common.ResourceData" resource set.
        /// </summary>
        private readonly IResourceDataManager resourceDataManager;
        /// <summary>
        /// Only queried with PlugIns.Contains(ArbeitsplatzSkalierung), both in the constructor and
        /// in SetStringIDVS.
        /// </summary>
        private IPlugInManager plugInManager;
        /// <summary>
        /// Supplies the program path for service-mode settings contexts and the data path for both
        /// INI migrations. The constructor does not guard this value, so a null here surfaces as an
        /// exception in those methods; in GetUserSettings that exception is caught and traced.
        /// </summary>
        private ITmEnvironmentService tmEnvironmentService;
        /// <summary>
        /// Service container for ISecurityManager, IExtendedSecurityManager, ITypeCatalog and
        /// ITokenReplacer; it is assigned once in the constructor.
        /// </summary>
        private readonly WorkItem workItem;
		#endregion Private Member

		#region Innere const:

		/// <summary>
		/// Arbeitsplatz Skalierung plugin
		/// </summary>
		internal const string ArbeitsplatzSkalierung = "Torderel.Arbeitsplatz.IEO.InstalledEnvironmentManager";

		/// <summary>
		/// Selectors that ReadKareAllgProperties compares against its nSection argument. Each value
		/// picks one INI section with a fixed list of keys, and any other value reads nothing and
		/// leaves the output array untouched.
		/// </summary>
		private const short sectionKareUserSettings = 2;
		private const short sectionDatenHolen = 3;
		private const short sectionKareUserSettingsMenue = 4;
		private const short sectionKareUserSettingPapierkorb = 5;
		private const short sectionKareUserSettingBuchungserfassung = 6;

		#endregion

		#region Public Property

        /// <summary>
        /// Replaces the instance the constructor stored, so every later path lookup in the Trafo
        /// methods and in service-mode GetUserSettings uses the new value.
        /// </summary>
        public ITmEnvironmentService TmEnvironmentService
        {
            get { return tmEnvironmentService; }
            set { tmEnvironmentService = value; }
        }
		#endregion


		#region ProgrammEinstellungenChanged
		/// <summary>
        /// Event when <see cref="ProgrammEinstellungenService" /> changed.
		/// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProgrammEinstellungenChanged", PublicationScope.Global)]
		public event EventHandler<DataEventArgs<ISettings>> ProgrammEinstellungenChanged;
		#endregion ProgrammEinstellungenChanged

		#region SecurityManager

		/// <summary>    
		/// the SecurityManager object
		/// </summary> 
		private ISecurityManager securityManager;

		/// <summary>    
		/// properties of SecurityManager
		/// </summary>    
		private ISecurityManager SecurityManager
		{
			// Lazily resolved from the work item on first access.
			get
			{
				// A null result is not cached, so each later access asks the work item again until
				// a manager is returned.
				if (securityManager == null)
				{
					// Resolution is deferred to the first use, which means the constructor does
					// not need ISecurityManager to be registered yet.
					this.securityManager = this.workItem.Services.Get<ISecurityManager>();
				}
				// GetUserSettings reads this only to decide between a role-based NukoUser value
				// and the fallback value 1.
				return securityManager;
			}
		}
		#endregion

		#region Private Member
		/// <summary>
		/// Arbeitsplatz ID
		/// </summary>
		private readonly string strIdvs;


		/// <summary>
		/// strkeyRegister
		/// </summary>
		private readonly string strkeyRegister = String.Empty;

		/// <summary>
		/// strkeyOrdner
		/// </summary>
		private readonly string strkeyOrdner = String.Empty;

		/// <summary>
		///  strkeyBereich
		/// </summary>
		private readonly string strkeyBereich = String.Empty;
		#endregion

		 #region Konstruktoren
        /// <summary>
        /// Erzeugt Objekt der Klasse ProgrammEinstellungenService.
        /// </summary>
        /// <param name="settingsManager">settingsManager</param>
        /// <param name="progEinstService">progEinstService</param>
        /// <param name="pluginManager">pluginManager</param>
        /// <param name="workitem">workitem</param>
        /// <param name="resourceDataManager">resourceDataManager</param>
        /// <param name="tmEnvironmentService">tmEnvironmentService</param>
		[InjectionConstructor]
        public ProgrammEinstellungenService([ServiceDependency]ISettingsManager settingsManager, 
			[ServiceDependency]ITmProgrammEinstellungenService progEinstService, [ServiceDependency]IPlugInManager pluginManager, 
			[ServiceDependency]WorkItem workitem, [ServiceDependency]IResourceDataManager resourceDataManager
            ,[ServiceDependency]ITmEnvironmentService tmEnvironmentService)
		{
            // Argument checks run before any field is assigned, so a failed guard leaves no partly
            // built service. tmEnvironmentService is the only injected dependency that is not
            // checked.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: Constructor]");
			Guard.ArgumentNotNull(settingsManager, "settingsManager");
			Guard.ArgumentNotNull(progEinstService, "programmEinstellungenService");
            Guard.ArgumentNotNull(pluginManager, "pluginManager");
			Guard.ArgumentNotNull(workitem, "workitem");
            Guard.ArgumentNotNull(resourceDataManager, "resourceDataManager");
			
			// The injected dependencies are stored once here and shared by every method of the
			// service.
			this.settingsManager = settingsManager;
			this.programmEinstellungenService = progEinstService;
		    this.resourceDataManager = resourceDataManager;
			this.plugInManager = pluginManager;
			this.workItem = workitem;
		    this.tmEnvironmentService = tmEnvironmentService;
		    /*
				* Der InstalledEnvironmentManager scheitert hier, wenn dieses Plugin über den
				* PlugIn.config in eine neue Anwendung geladen wird.
				* In diesem Fall ist das Plugin noch nicht aktiv, wenn dieser Service genutzt wird.
				*/
		    try
					{
						// The probe's return value is discarded. Any exception it raises is traced
						// and swallowed, so construction still succeeds when the plug-in list
						// cannot be queried yet.
						this.plugInManager.PlugIns.Contains(ArbeitsplatzSkalierung);
					}
					catch (Exception)
					{
						// Only a trace line is written here; the exception itself is dropped.
						Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: InjectionConstructor catch installedEnvironmentManager.Test");
					}
		}
        #endregion


		#region Public Member:

		#region GetUserSettings
		/// <summary>
		/// Diese Returnt IDictionary der konfigurierten Einstellungen in einem ProgrammnEinstellungenService .XML File
		/// </summary>  
		/// <param name="collectionOptions">collectionOptions</param>
		/// <param name="settingsKey">Schlüssel wofür der ProgrammEinstellungenService gilt.</param>
        /// <param name="userSettingsConstant">userSettingsConstant</param>
        /// <param name="runAsService">runAsService</param>
		/// <returns> Settings</returns>
        public TSettings GetUserSettings<TSettings >(Collection<IRegisterkarte> collectionOptions, string settingsKey, string 
														userSettingsConstant, bool runAsService) where TSettings : ISettings
		{
            // The result comes from a single ReadSettings call. It is wrapped so that almost every
            // failure inside the try block is traced rather than thrown, and the caller then
            // receives default(TSettings) or whatever was read before the failure. The settingsKey
            // guard and the default-tab setup above the try block can still throw.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: GetUserSettings 1");
			Guard.ArgumentNotNull(settingsKey, "settingsKey");

			// Only an empty, non-null collection receives the default "Verwaltung" tab. The tab is
			// added to the caller's own collection object, so the caller sees it afterwards. A
			// null collection skips both this block and the matching loop below.
			if ( collectionOptions != null && collectionOptions.Count == 0 )
			{
				// GetActualDerivatId always returns 1, so the default tab's Derivat is 1.
				short derivatid = this.GetActualDerivatId();
				IExtendedSecurityManager extendedSecurityManager = this.workItem.Services.Get<IExtendedSecurityManager>(true);
				IIdentity identity = extendedSecurityManager.GetIdentity(null);
				Registerkarte opt = new Registerkarte();
				opt.Derivat = derivatid;
				opt.ItemName = "Verwaltung";
				opt.Key = "Verwaltung";
				if (SecurityManager != null && extendedSecurityManager != null)
				{
					// An identity whose Role is Administrator gets NukoUser 2, and any other role
					// gets 1. The Convert calls only produce the short values 2 and 1.
					opt.NukoUser = identity.Role == Role.Administrator ? System.Convert.ToInt16(2, CultureInfo.InvariantCulture) : System.Convert.ToInt16(1, CultureInfo.InvariantCulture);
				}
				else
				{
					// Used when either manager could not be resolved.
					opt.NukoUser = 1;
				}
				opt.Rolle = 0;
				collectionOptions.Add(opt);
			}
			// The loop below decides which settings context the read uses. It starts from the
			// caller's userSettingsConstant and changes it only on a tab whose key matches
			// settingsKey.
			bool kanzleiNotPresent = false;
			string cuserSettingsConstant = userSettingsConstant;
			string strSettingsCollKey, strSettingsKey;
            if (collectionOptions != null)
			{
				// Each element is cast to the concrete Registerkarte type, so an element of any
				// other IRegisterkarte implementation throws InvalidCastException; this happens
				// before the try block, so the exception reaches the caller.
				foreach (Registerkarte option in collectionOptions)
				{
					// Keys are compared with their last four characters removed when they contain
					// ".Eor" or ".Prg" anywhere, for example "A.B.Prg" becomes "A.B" and matches a
					// settingsKey of "A.B.Eor".
					strSettingsCollKey = option.Key;
					strSettingsKey = settingsKey;
					if (strSettingsCollKey.Contains(".Eor") || strSettingsCollKey.Contains(".Prg"))
					{
						strSettingsCollKey = strSettingsCollKey.Substring(0, strSettingsCollKey.Length - 4);
					}
					if (strSettingsKey.Contains(".Eor") || strSettingsKey.Contains(".Prg"))
					{
						strSettingsKey = strSettingsKey.Substring(0, strSettingsKey.Length - 4);
					}
					if(userSettingsConstant == "KanzleiRWT")
					{
						kanzleiNotPresent = true;
					}
					// The loop breaks on the first matching tab only when the Kanzlei context is
					// in use; otherwise it scans every tab.
					if(strSettingsKey == strSettingsCollKey)
					{
						if(kanzleiNotPresent)
						{
							cuserSettingsConstant = "KanzleiRWT";
							break;
						}
					}
				}
			}
			// Only ".Prg" is stripped from the key actually read, so a key ending in ".Eor"
			// reaches GetSettings unchanged, for example "X.Eor" stays "X.Eor" while "X.Prg"
			// becomes "X".
			if (settingsKey.Contains(".Prg"))
			{
				settingsKey = settingsKey.Substring(0, settingsKey.Length - 4);
			}
			// This is the value returned when every read fails, which is null for reference
			// setting types.
			TSettings tempSetting = default(TSettings);

			try
			{
				// Outside service mode the settings context is expected to exist already, and its
				// exceptions go straight to the outer catch.
				if (!runAsService)
				{
					tempSetting = this.GetSettings<TSettings>(cuserSettingsConstant, settingsKey, false, NotPresentBehavior.AbortOperation);
				}
				// In service mode the context and the IRWT token provider may be missing. They are
				// added only for this read, and the two flags record what this call added so that
				// only those additions are undone afterwards.
				if (runAsService)
				{
					bool bAddSettingsContext = false;
					ITokenReplacer tokenReplacer = null;
					bool addIrwTokenProvider = false;
					string irwTokenProviderType = null;
					try
					{
						ISettingsContext sc = null;
						// Linear search by Key, where the first context with a matching key wins.
						// The lookup uses the caller's userSettingsConstant, not the possibly
						// switched value.
						foreach (ISettingsContext settingsContext in this.settingsManager.SettingsContexts)
						{
							if (settingsContext.Key == userSettingsConstant)
							{
								sc = settingsContext;
								break;
							}
						}
						// A missing context is created against
						// Torderel.Irw.RWTelemodulPro.DBSetting.config in the program path with
						// caching off; both branches use the same file.
						if (sc == null)
						{
							// The new context points at the DBSetting.config file in the program
							// path with caching turned off. Both branches build identical
							// arguments.
							var argument = new Dictionary<string, string>();

							if (userSettingsConstant == "KanzleiRWT")
							{
							    argument.Add("location", System.IO.Path.Combine(this.tmEnvironmentService.GetProgPath(), "Torderel.Irw.RWTelemodulPro.DBSetting.config"));
								argument.Add("cache", "false");
							}
							else
							{
                                argument.Add("location", System.IO.Path.Combine(this.tmEnvironmentService.GetProgPath(), "Torderel.Irw.RWTelemodulPro.DBSetting.config"));
								argument.Add("cache", "false");
								
							}
							// The context is registered under userSettingsConstant.
							// bAddSettingsContext marks it for removal in the cleanup block, so a
							// context that already existed is never removed.
							sc = this.settingsManager.AddNewSettingsContext(userSettingsConstant, userSettingsConstant, userSettingsConstant, "Torderel", argument);
							bAddSettingsContext = true;
						}
						var typeCatalog = this.workItem.Services.Get<ITypeCatalog>();

						// The registered type's string form is the key checked in TokenProviders.
						// If the type is not registered, calling ToString on null throws, the
						// outer catch traces the exception, and the read is skipped.
						irwTokenProviderType = typeCatalog.GetRegisteredType("Torderel.Irw.SystemComponents.AppFrame.IrwTokenProvider").ToString();
						tokenReplacer = this.workItem.Services.Get<ITokenReplacer>();
						// The provider is added only when it is absent, and addIrwTokenProvider
						// makes the cleanup remove only a provider this call added.
						if (!tokenReplacer.TokenProviders.ContainsKey(irwTokenProviderType))
						{
							tokenReplacer.AddNewTokenProvider("Torderel.Irw.SystemComponents.AppFrame.IrwTokenProvider", typeCatalog.GetRegisteredType("Torderel.Irw.SystemComponents.AppFrame.IrwTokenProvider"));
							addIrwTokenProvider = true;
						}

						// This inner catch keeps a read failure from skipping the cleanup below,
						// because no exception leaves the surrounding block.
						try
						{
							tempSetting = this.GetSettings<TSettings>(cuserSettingsConstant, settingsKey, false, NotPresentBehavior.AbortOperation);
						}
						catch (Exception e)
						{
							base.ServerTrace(TraceCategories.Default, e);
						}
					}
					catch (Exception e)
					{
						base.ServerTrace(TraceCategories.Default, e);
					}
					// Cleanup runs whether the read succeeded or not. It has its own catch, so a
					// failure during removal is traced and does not discard a setting already
					// read.
					try
					{
						if (bAddSettingsContext)
						{
							this.settingsManager.RemoveSettingsContext(userSettingsConstant);
						}
						if (addIrwTokenProvider)
						{
							// The provider is checked again before removal, so it is removed only
							// while it is still present.
							if (tokenReplacer.TokenProviders.ContainsKey(irwTokenProviderType))
							{
								tokenReplacer.RemoveTokenProvider(Type.GetType(irwTokenProviderType));
							}
						}
					}
					catch (Exception e)
					{
						base.ServerTrace(TraceCategories.Default, e);
					}
				}
				// CheckRunTrafo hands the value to Guard.ArgumentNotNull. Any exception it raises
				// lands in the outer catch, which only traces, so the caller then gets the value
				// as it stood, usually default(TSettings).
				tempSetting = CheckRunTrafo(tempSetting, settingsKey);

				// ResetSettings runs only on the non-service path, and only when the read and the
				// check above did not throw.
				if (!runAsService)
				{
					this.settingsManager.ResetSettings(settingsKey);
				}
			}
			catch (Exception exp)
			{
				// The exception message is appended to the trace text and the exception is not
				// rethrown.
				Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: catch: optionAuswertungsgruppenUserSettings erzeugen" + exp.Message);
			}

			return tempSetting;
		}
		#endregion

        #region GetUserSettings
	    /// <summary>
	    /// Diese Returnt IDictionary der konfigurierten Einstellungen in einem ProgrammnEinstellungenService .XML File
	    /// </summary>  
	    /// <param name="settingsKey">Schlüssel wofür der ProgrammEinstellungenService gilt.</param>
	    /// <param name="userSettingsConstant">userSettingsConstant</param>
	    /// <returns> Settings</returns>
        public TSettings GetUserSettings<TSettings>(string settingsKey, string userSettingsConstant) where TSettings : ISettings
		{
            // Unlike the collection overload, this one neither selects a context from tabs nor
            // handles service mode, and it catches nothing: exceptions from ReadSettings or from
            // the null check in CheckRunTrafo reach the caller.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: GetEinstellungen 2");
			Guard.ArgumentNotNull(settingsKey, "settingsKey");
			string cuserSettingsConstant = userSettingsConstant;
			// Only ".Prg" is stripped, for example "Opt.Prg" becomes "Opt". GetSettings repeats
			// the same check on the already shortened key.
			if (settingsKey.Contains(".Prg"))
			{
				settingsKey = settingsKey.Substring(0, settingsKey.Length - 4);
			}
			// The settings context is userSettingsConstant unchanged. Every read in this class
			// passes autoSave false and NotPresentBehavior.AbortOperation.
			TSettings tempSetting = this.GetSettings<TSettings>(cuserSettingsConstant, settingsKey, false, NotPresentBehavior.AbortOperation);
			tempSetting = CheckRunTrafo(tempSetting, settingsKey);
			return tempSetting;
		}

        /// <summary>The user's settings under the key (as the reports ask for them).</summary>
        public TSettings GetUserSettings<TSettings>(string settingsKey) where TSettings : ISettings
        {
            // Delegates to the two-argument overload with OptionSettingConstants.UserRWT as the
            // context, so the same exception behaviour applies.
            return this.GetUserSettings<TSettings>(settingsKey, Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionSettingConstants.UserRWT);
        }
        #endregion

        #region GetSettings
	    /// <summary>
	    /// Retrieves the Settings 
	    /// </summary>
	    /// <typeparam name="TSettings">Type of Settings</typeparam>
	    /// <param name="settingsContextKey">The settings context key.</param>
	    /// <param name="settingsKey">The settings key.</param>
	    /// <param name="autoSave">if set to <c>true</c> [auto save].</param>
	    /// <param name="notPresentBehavior">Not Present Behavior</param>
	    /// <returns></returns>
        private TSettings GetSettings<TSettings>(string settingsContextKey, string settingsKey, bool autoSave, NotPresentBehavior notPresentBehavior) where TSettings : ISettings
		{
            // Single point where settings are read: the two guarded strings are checked, ".Prg" is
            // stripped once more, and the call is forwarded to ISettingsManager.ReadSettings.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: GetEinstellungen 3");
			Guard.ArgumentNotNull(settingsContextKey, "settingsContextKey");
			Guard.ArgumentNotNull(settingsKey, "settingsKey");
			Guard.ArgumentNotNull(autoSave, "autoSave");
			Guard.ArgumentNotNull(notPresentBehavior, "Torderel.Framework.SettingsModel.NotPresentBehavior notPresentBehavior");

			// Callers have already stripped ".Prg", so a key here usually no longer contains it. A
			// key that still does, such as "A.Prg.Prg" shortened once to "A.Prg", loses four more
			// characters and becomes "A".
			if (settingsKey.Contains(".Prg"))
			{
				settingsKey = settingsKey.Substring(0, settingsKey.Length - 4);
			}
			// The constructor guards settingsManager, but the field is not readonly; if it is
			// null, default(TSettings) is returned instead of throwing.
			if(this.settingsManager != null)
            { 
				return this.settingsManager.ReadSettings<TSettings>(settingsContextKey,
                                                            settingsKey,
                                                            autoSave,
                                                            notPresentBehavior);
            }
			return default(TSettings);
		}
		#endregion

        #region Put

        #region PutUserSettings
		/// <summary>
		///  Schreibt ein Settingscontext in die Datei ProgrammEinstellungenService.XML. 
		/// </summary>
		/// <param name="settingsToWrite">settingsToWrite</param>
		/// <param name="settingsKey">Schlüssel für die Auswertungsgruppen unter der Ordneroperationen </param> 
		/// <param name="strSettingWriter">strCollectionIndex</param>
		public void PutUserSettings(ISettings settingsToWrite, string settingsKey, string strSettingWriter)
		{
            // Delegates with bIgnoreNuko set to false, so both overloads write unconditionally.
            PutUserSettings(settingsToWrite, settingsKey, false, strSettingWriter);
        }
		
		/// <summary>
		///  Schreibt ein Settingscontext in die Datei ProgrammEinstellungenService.XML. 
		/// </summary>
		/// <param name="settingsToWrite">settingsToWrite</param>
		/// <param name="settingsKey">Schlüssel für die Auswertungsgruppen unter der Ordneroperationen </param> 
        /// <param name="bIgnoreNuko">nicht verwendet</param>
        ///   <param name="strSettingWriter">strCollectionIndex</param>
		public void PutUserSettings(ISettings settingsToWrite, string settingsKey, bool bIgnoreNuko, string strSettingWriter)
		{
            // Writes unconditionally to the context named by strSettingWriter, which is not
            // guarded here but is checked by PutSettings. PutSettings also strips ".Prg" and
            // raises the change event.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: PutUserSettings(ISettings settingsToWrite, string settingsKey, bool bIgnoreNuko)]");
			Guard.ArgumentNotNull(settingsKey, "settingsKey");
			Guard.ArgumentNotNull(settingsToWrite, "ISettings settingsToWrite");

			bool writeSetting = true;
			if (writeSetting)
			{
				this.PutSettings(strSettingWriter, settingsToWrite, settingsKey);
			}
		}

		/// <summary>
		///  Gibt an ob ein Arbeitsplatz Settings für ein User vorhanden ist und schreibt diesen.
		/// </summary>
		/// <param name="settingsToWrite">settingsToWrite</param>
        ///   <param name="collectionOptions">collectionOptions</param>
		/// <param name="settingsKey">settingsKey </param> 
		///   <param name="strSettingsWriter">strCollectionIndex</param>
        public void PutUserSettings(ISettings settingsToWrite, Collection<IRegisterkarte> collectionOptions, string settingsKey, string strSettingsWriter)
		{
            // Writes only when some tab key matches settingsKey after the suffix is stripped. A
            // null collection, or a collection without a matching tab, returns silently without
            // writing or raising the change event.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: PutUserSettings(ISettings settingsToWrite, Collection<IRegisterkarte> collectionOptions, string settingsKey)]");
            if (collectionOptions != null)
            {
                Guard.ArgumentNotNull(collectionOptions, "Collection<IRegisterkarte> collectionOptions");
                Guard.ArgumentNotNull(settingsKey, "settingsKey");
                Guard.ArgumentNotNull(settingsToWrite, "ISettings settingsToWrite");
                Guard.ArgumentNotNull(collectionOptions.Count, "Collection<IRegisterkarte> collectionOptions");


                // Stays false unless the loop finds a matching tab, which is what prevents writes
                // for unknown keys.
                bool writeSetting = false;

                string cstrSettingsWriter = strSettingsWriter;
                bool kanzleiNotPresent = false;
                string strSettingsCollKey, strSettingsKey;
                // Each element is cast to Registerkarte, so other IRegisterkarte implementations
                // throw InvalidCastException here.
                foreach (Registerkarte option in collectionOptions)
                {
                    // Same suffix rule as GetUserSettings: "Opt.Eor" and "Opt.Prg" both compare as
                    // "Opt".
                    strSettingsCollKey = option.Key;
                    strSettingsKey = settingsKey;
                    if (strSettingsCollKey.Contains(".Eor") || strSettingsCollKey.Contains(".Prg"))
                    {
                        strSettingsCollKey = strSettingsCollKey.Substring(0, strSettingsCollKey.Length - 4);
                    }
                    if (strSettingsKey.Contains(".Eor") || strSettingsKey.Contains(".Prg"))
                    {
                        strSettingsKey = strSettingsKey.Substring(0, strSettingsKey.Length - 4);
                    }
                    if(strSettingsWriter == "KanzleiRWT")
                    {
                        kanzleiNotPresent = true;
                    }
                    // The first matching tab ends the loop in both branches and enables the write.
                    if (strSettingsKey == strSettingsCollKey)
                    {
                        writeSetting = true;
                        if(!kanzleiNotPresent)
                        {
                            break;
                        }
                        cstrSettingsWriter = "KanzleiRWT";
                        break;
                    }
                }
                // Only ".Prg" is removed from the key that is written, so "Opt.Eor" is written
                // under "Opt.Eor".
                if (settingsKey.Contains(".Prg"))
                {
                    settingsKey = settingsKey.Substring(0, settingsKey.Length - 4);
                }
                if (writeSetting)
                {
                    this.PutSettings(cstrSettingsWriter, settingsToWrite, settingsKey);
                }
            }
		}

		/// <summary>
		/// Schreibt ein Settingscontext in die Datei ProgrammEinstellungenService.XML. 
		/// </summary>
		/// <param name="settingsContextKey">Schlüssel in welchen XML Bereich geschrieben wird</param>
		/// <param name="settingsToWrite">settingsToWrite</param>
		/// <param name="settingsKey">settingsKey </param> 
		private void PutSettings(string settingsContextKey, ISettings settingsToWrite, string settingsKey)
		{
            // Single point where settings are written: the arguments are guarded, ".Prg" is
            // stripped, the settings manager stores the object, and then the change event is
            // raised with the same object.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: PutSettings(string settingsContextKey, ISettings settingsToWrite, string settingsKey)]");
			Guard.ArgumentNotNull(settingsContextKey, "settingsContextKey");
			Guard.ArgumentNotNull(settingsKey, "settingsKey");
			Guard.ArgumentNotNull(settingsToWrite, "ISettings settingsToWrite");

			if (settingsKey.Contains(".Prg"))
			{
				settingsKey = settingsKey.Substring(0, settingsKey.Length - 4);
			}
			// If WriteSettings throws, the exception reaches the caller and no change event is
			// raised.
			this.settingsManager.WriteSettings(settingsContextKey, settingsToWrite, settingsKey);

		    // Raised only when at least one handler is attached. Through the EventPublication
		    // attribute on the event, subscribers of the global topic receive the written settings
		    // object.
		    if (ProgrammEinstellungenChanged != null)
		    {
		        ProgrammEinstellungenChanged(this, new DataEventArgs<ISettings>(settingsToWrite));
		    }
		}
		#endregion

		/// <summary>
		/// Returnt ActualDerivatId
		/// </summary>
		/// <returns>ActualDerivatId</returns>
		public short GetActualDerivatId()
		{
            // Returns the constant 1 on every call, whatever the service state.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: GetActualDerivatId]");
            const short DEFAULTVALUE = 1;
			return DEFAULTVALUE;
		}

		/// <summary>
		/// Returnt StandardKanzleiDatenQuellpfad . notwendig für die Pläne XW
		/// </summary>
		/// <param name="strTelemodul">Telemodul</param>
		/// <param name="strZMOnline">ZM Online</param>
		public void GetStandardKanzleiDatenpfade(string strTelemodul, string strZMOnline)
		{
		}

		/// <summary>    
		/// Returns the Dokorg Settings
		/// </summary>  
		/// <param name="nDmssystem">DMS system</param>
		/// <param name="nAuswertungsidAlt">Old Auswertungsgruppe ID</param>
		/// <param name="strGuid">Auswertungsgruppe GUID</param>
		/// <returns> Dokorg Settings</returns>
		public Collection<string> GetDokorgSettings(int nDmssystem, int nAuswertungsidAlt, string strGuid)
		{
			// Every call returns a new, empty collection, so a caller may add to it without
			// affecting other callers.
			Collection<string> dokorgSetting = new Collection<string>();
			return dokorgSetting;

		}

		/// <summary>    
		/// Gets the Dokumentenbereich, Ordner, Register
		/// of a optionsettings
		/// </summary>      
		/// <param name="nDmssystem">DMS system</param>
		/// <param name="nAuswertungsidAlt">ID  of the settings </param>
		/// <param name="strGuid">Guid of the settings</param>
		/// <param name="strpDokorgSetting">array [dokumenteBereich, dokumenteOrdner, dokumenteRegister]</param>
		public  void GetDokorgSettings(int nDmssystem, int nAuswertungsidAlt, string strGuid, string[] strpDokorgSetting)
		{
		}
		#endregion

		#region Privat Member

        /// <summary>
        /// ConvertToPDFELSTER2
        /// </summary>
        /// <param name="iAltePDFELSTER2">AltePDFELSTER2</param>
        /// <returns>ConvertToPDFELSTER2</returns>
		private static int ConvertToPDFELSTER2(int iAltePDFELSTER2)
		{
			// Maps 0 to 0, 1 to 2 and 2 to 3, and any other input falls through to 0, for example
			// 7 gives 0.
			int returnValue = 0;
			if(iAltePDFELSTER2 == 0)
			{
				returnValue = 0;
			}
			if(iAltePDFELSTER2 == 1)
			{
				returnValue = 2;
			}
			if(iAltePDFELSTER2 == 2)
			{
				returnValue = 3;
			}
			return returnValue;
		}

		#region EinstellungenReadTrafo

		/// <summary>    
		/// Create Collection for the R0000002 settings
		/// </summary>
        /// <returns>Collection of IRegisterkarte</returns>
        private Collection<IRegisterkarte> GetCollectionOptionsPrg()
		{
			// Builds the seven option tabs used when saving migrated settings. Each entry pairs a
			// localized caption with a settings key ending in ".Prg".
			Collection<IRegisterkarte> collectionOptionen = new Collection<IRegisterkarte>();

			if (collectionOptionen.Count == 0)
			{
				// A key's ".Prg" suffix is dropped when PutUserSettings matches tabs, so these
				// tabs match settings keys with or without the suffix.
				AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg");
				AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg");
				AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg");
				AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg");
				AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg");
				AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg");
				AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg");

			}
			return collectionOptionen;
		}
		#endregion

		#region  AddRegisterKarte
		
		/// <summary>
		/// Fügt in die Collection eine Karte hinzu
		/// </summary>
		/// <param name="collectionOptionen">Eine Collectionangelegter Reister</param>
		/// <param name="stringConstant">stringConstant</param>
		/// <param name="key">Schlüssel</param>
		private void AddRegisterKarte(ref Collection<IRegisterkarte> collectionOptionen,
                                      string stringConstant, string key)
		{
            
            // The caption comes from the "Common.ResourceData" resource set, while the key is
            // stored verbatim, suffix included.
            IRegisterkarte opt = new Registerkarte();
            opt.ItemName = this.resourceDataManager.Get<string>(stringConstant, "Common.ResourceData");
			opt.Key = key;
			collectionOptionen.Add(opt);
		}
		#endregion

		#region  TrafoIniEinstellungen
		/// <summary>
		/// Trafo der Einstellungen von Torderel.Framework.SettingsModel. R0000002.ini  Torderel.Framework.SettingsModel.R0000002.Prg
		/// </summary>
		public void TrafoIniEinstellungen()
		{
            // The migration source is the data path returned for "R0000135", followed by "\Users\"
            // and the current Windows user name with ".ini" appended.
            string odp = tmEnvironmentService.GetDataPath("R0000135",
                                                         tmEnvironmentService.GetDataCategory(
                                                             EnvironmentBaseConstants.DataCategory.Unknown));
			// The user name serves twice: it names the INI file, and it is the first field
			// DeCryptStringNew expects inside the 144-byte credential blocks.
			string dataFileName = System.Environment.UserName;
			string dataFileNameIni = dataFileName + ".ini";
			odp = odp + "\\" + "Users" + "\\" + dataFileNameIni;
			// The current program settings are loaded before the INI file is read, so the
			// CheckIniTrafoExecuted flag reflects an earlier run. Once it has been saved as true,
			// later calls skip the whole migration.
			OptionenAlle optionenAlle = new OptionenAlle(this);
            Collection<IRegisterkarte> collectionOptions = this.GetCollectionOptionsPrg();
			optionenAlle.LoadPrgEinstellungen(this.tmEnvironmentService);
			// Nothing is read, changed or saved when the file is missing or the migration has
			// already run.
			if( File.Exists(odp) && !optionenAlle.OptionenAllgemein.CheckIniTrafoExecuted)
			{
				IniFile iniFile = new IniFile(odp);
				string stringValue = String.Empty;
				int iValue = 0;
              
              

				// int.TryParse leaves 0 on failure, so a value such as "abc" becomes 0 while a
				// missing key becomes the default 3.
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenpfad,
                                  "QuelldateienAction",
                                  "3",
                                  false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
				// RadioQuelldateien and StrSichernNachQuelldateien are set before PDFPfad is
				// evaluated, because the PDF path fallback below reads both of them.
				optionenAlle.OptionenPfade.RadioQuelldateien = iValue;

				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenpfad,
                                  "QuellDateienPfad",
                                  "",
                                  false);
				optionenAlle.OptionenPfade.StrQuelldateienPfad = stringValue;

				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenpfad,
                                  "SichernNachPfad",
                                  "",
                                  false);
				optionenAlle.OptionenPfade.StrSichernNachQuelldateien = stringValue;

                // A missing key yields "1", so update checking is on unless the INI holds some
                // other value.
                string tempSetting = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
                                  "BeiJederUebermittlung",
                                  "1",
                                  false);
				if(tempSetting == "1")
				{
                    optionenAlle.OptionenAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen = true;
				}
				else
				{
                    optionenAlle.OptionenAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen = false;
				}

				// "-1" serves as the not-present marker: a missing key gives 1 copy, a number is
				// taken as is, and unparseable text gives 0.
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
                                  "Kopien",
                                  "-1",
                                  false);
				if(stringValue != "-1")
				{
					iValue = 0;
					int.TryParse(stringValue, out iValue);
                    optionenAlle.OptionenAusgabe.TextBoxExemplareAnzahl = iValue;
				}
				else
				{
                    optionenAlle.OptionenAusgabe.TextBoxExemplareAnzahl = 1;
				}

				// The parsed value is stored first; 0 and 1 stay, 2 becomes 3, and any other
				// number, for example 5, stays as parsed.
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
                                  "Elster1Pdf",
                                  "2",
                                  false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
                optionenAlle.OptionenAusgabe.RadioElsterProtokoll = iValue;
				if(iValue == 0 || iValue == 1)
				{
					optionenAlle.OptionenAusgabe.RadioElsterProtokoll = iValue;
				}
				else if(iValue == 2)
				{
					optionenAlle.OptionenAusgabe.RadioElsterProtokoll = 3;
				}


				// Pdf is read first. Pdf2 then decides whether that value is converted or
				// replaced.
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
                                  "Pdf",
                                  "2",
                                  false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
                optionenAlle.OptionenAusgabe.RadioTorderelProtokoll = iValue;

				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
                                  "Pdf2",
                                  "4",
                                  false);
				// A Pdf2 of 4, which is also its default, means the older Pdf value is converted,
				// for example Pdf 1 becomes 2 through ConvertToPDFELSTER2. Any other Pdf2 value,
				// or 0 when it is unparseable, replaces Pdf.
				int iValue2 = 4;
				int.TryParse(stringValue, out iValue2);
				if(iValue2 == 4)
				{
                    optionenAlle.OptionenAusgabe.RadioTorderelProtokoll = ProgrammEinstellungenService.ConvertToPDFELSTER2(optionenAlle.OptionenAusgabe.RadioTorderelProtokoll);
				}
				else
				{
                    optionenAlle.OptionenAusgabe.RadioTorderelProtokoll = iValue2;
                    if (ProgrammEinstellungenService.IsPDFELSTER2Equal(iValue, optionenAlle.OptionenAusgabe.RadioTorderelProtokoll))
					{
                        optionenAlle.OptionenAusgabe.RadioTorderelProtokoll = iValue2;
					}
				}

				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
                                  "PDFPfad",
                                  "-1",
                                  false);
                optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien = stringValue;
                // With no PDFPfad key, the backup path is used when RadioQuelldateien is 1 and
                // that path is not empty; an explicit path is kept, and otherwise the result is
                // empty. For example, no key, backup path "D:\Sich" and option 1 give "D:\Sich".
                if (optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien == "-1"
                    && optionenAlle.OptionenPfade.StrSichernNachQuelldateien.Length > 0
                    && optionenAlle.OptionenPfade.RadioQuelldateien == 1)
				{
                    optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien = optionenAlle.OptionenPfade.StrSichernNachQuelldateien;
				}
                else if (optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien != "-1")
				{
                    optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien = stringValue;
				}
				else
				{
                    optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien = String.Empty;
				}

				// Only the text "1" switches a message option on; a missing key gives "1" here but
				// "0" for Mehrfachuebertragungen below.
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoIniEinstellungen_Meldungen,
                                  "Einzeluebertragung",
                                  "1",
                                  false);
				if(stringValue == "1")
				{
                    optionenAlle.OptionenAllgemein.CheckMeldungenAusgebenDirektUebertragung = true;
				}
				else
				{
                    optionenAlle.OptionenAllgemein.CheckMeldungenAusgebenDirektUebertragung = false;
				}

				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoIniEinstellungen_Meldungen,
                                  "Mehrfachuebertragungen",
                                  "0",
                                  false);
				if(stringValue == "1")
				{
                    optionenAlle.OptionenAllgemein.CheckMeldungenAusgebenGespeicherteDaten = true;
				}
				else
				{
                    optionenAlle.OptionenAllgemein.CheckMeldungenAusgebenGespeicherteDaten = false;
				}

                // Only "1" turns the proxy on, and a missing key turns it off. The Authentisierung
                // branch below can overwrite this flag.
                tempSetting = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy, "HttpProxy", "", false);
                if (tempSetting == "1")
				{
                    optionenAlle.OptionenProxy.CheckHttpProxyVerwenden = true;
				}
				else
				{
                    optionenAlle.OptionenProxy.CheckHttpProxyVerwenden = false;
				}
				
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
									   "Adresse",
									   "",
									   false);
                optionenAlle.OptionenProxy.StrProxyAdresse = stringValue;

			    // The key name for the port is taken from a resource string rather than a literal.
			    stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
			                                    Resource.ProgrammEinstellungenService_TrafoIniEinstellungen_Port,
			                                    "",
			                                    false);
				
                optionenAlle.OptionenProxy.StrProxyPort = stringValue;
				// Credentials are tried first as a 260-byte block decoded by DecryptString, then
				// as a 144-byte block decoded by DeCryptStringNew. The one buffer is reused for
				// User and Passwort, so the password read overwrites the user bytes.
				int iSize = 144;
				byte[] pPtrOutBuffer = new byte[260];
				bool bReturnValue = false;

				bReturnValue = iniFile.GetStruct(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
                                   "User",
                                   pPtrOutBuffer,
                                   260);
				if(bReturnValue)
				{
					string strClearString = String.Empty;
					ProgrammEinstellungenService.DecryptString(pPtrOutBuffer, 260, ref strClearString);
                    optionenAlle.OptionenProxy.StrProxyUser = strClearString;
				}
				else
				{
					bReturnValue = iniFile.GetStruct(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
                                   "User",
                                   pPtrOutBuffer,
                                   iSize);
					if(bReturnValue)
					{
                        string strClearString = String.Empty;
						// The 144-byte form yields a value only when its embedded fields match the
						// Windows user name and "User"; otherwise StrProxyUser is set to an empty
						// string.
						ProgrammEinstellungenService.DeCryptStringNew(dataFileName, "User", pPtrOutBuffer, iSize, ref strClearString);
                        optionenAlle.OptionenProxy.StrProxyUser = strClearString;
					}
				}

				bReturnValue = iniFile.GetStruct(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
                                   "Passwort",
                                   pPtrOutBuffer,
                                   260);
				if(bReturnValue)
				{
					string strClearString = String.Empty;
					ProgrammEinstellungenService.DecryptString(pPtrOutBuffer, 260, ref strClearString);
                    // The password goes through WriteProxyPasswort instead of a plain property
                    // setter.
                    optionenAlle.OptionenProxy.WriteProxyPasswort(strClearString);
				}
				else
				{
					bReturnValue = iniFile.GetStruct(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
                                   "Passwort",
                                   pPtrOutBuffer,
                                   iSize);
					if(bReturnValue)
					{
                        string strClearString = String.Empty;
						ProgrammEinstellungenService.DeCryptStringNew(dataFileName, "Passwort", pPtrOutBuffer, iSize, ref strClearString);
                        optionenAlle.OptionenProxy.WriteProxyPasswort(strClearString);
					}
				}

				// Section and key share the same resource name. A missing or unparseable value
				// becomes 4 and triggers the PortProxy branch.
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
                                  Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
                                  "4",
                                  false);
				int iValue1 = 4;
				int.TryParse(stringValue, out iValue1);


				// This branch re-reads the proxy flag from PortProxy, overwriting the HttpProxy
				// value above. It leaves the transfer method at 1 when the proxy is on and at 4
				// when it is off.
				if(iValue1 == 4)
				{
					stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoIniEinstellungen_Port,
                                  "PortProxy",
                                  "0",
                                  false);
					if(stringValue == "1")
					{
                        optionenAlle.OptionenProxy.CheckHttpProxyVerwenden = true;
					}
					else
					{
                        optionenAlle.OptionenProxy.CheckHttpProxyVerwenden = false;
					}

                    if (optionenAlle.OptionenProxy.CheckHttpProxyVerwenden)
					{
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = 1;
					}
					else
					{
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = 1;
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = 4;
					}
				}
				else
				{
                    // Any value other than 4 is taken directly as the transfer method.
                    optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = iValue1;
				}

				// Authentisierung2 follows the same pattern as Pdf2, with 5 as the marker. For 5,
				// the current method is converted by ConvertToAuthenisierung2, for example 1
				// becomes 2; any other value replaces it.
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
                                  "Authentisierung2",
                                  "5",
                                  false);

				iValue2 = 5;
				int.TryParse(stringValue, out iValue2);

				if(iValue2 == 5)
				{
                    optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = ProgrammEinstellungenService.ConvertToAuthenisierung2(optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren);
				}
				else
				{
                    optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = iValue2;
                    if (ProgrammEinstellungenService.IsAuthetisierungEqual(iValue1, iValue2))
					{
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = iValue2;
					}
				}

				// A missing or unparseable Signaturart gives 1, because the default string is "1".
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
                                  "Signaturart",
                                  "1",
                                  false);
				iValue = 1;
				int.TryParse(stringValue, out iValue);
                optionenAlle.OptionenVerfahren.RadioAuthentifizierungsart = iValue;

				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
                                  "Pfad",
                                  "",
                                  false);
                optionenAlle.OptionenVerfahren.StrAuthentifizierungsartDatei = stringValue;

				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
                                  "Karte",
                                  "",
                                  false);
                optionenAlle.OptionenVerfahren.StrAuthentifizierungsartSmartcard = stringValue;

				// The default is the name of entry 1 of SmartCard.static_Stick. It is evaluated on
				// every call, even when the key is present.
				stringValue = iniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
                                  "Stick",
                                  SmartCard.static_Stick[1].SmartCardName,
                                  false);
                optionenAlle.OptionenVerfahren.StrAuthentifizierungartElsterStick = stringValue;


				// The new transfer method is derived from the migrated one: 1, 2 and 3 give 2, and
				// 4 gives 3. Any other value, such as 0, leaves RadioUebermittlungsVerfahrenNeu as
				// it was loaded.
				switch(optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren)
				{
					case 1:
					case 2:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu = 2;
						break;
					case 3:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu = 2;
						break;
					case 4:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu = 3;
						break;
				}
				
				// The new protocol is derived the same way: 1 gives 1, 2 and 3 give 2, and 4 gives
				// 3; other values leave the loaded value.
				switch(optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren)
				{
					case 1:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu = 1;
						break;
					case 2:
					case 3:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu = 2;
						break;
					case 4:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu = 3;
						break;
					
				}

                // A proxy flagged on with neither address nor port would be unusable, so it is
                // switched off.
                if (optionenAlle.OptionenProxy.CheckHttpProxyVerwenden == true
                    && String.IsNullOrEmpty(optionenAlle.OptionenProxy.StrProxyAdresse)
                    && String.IsNullOrEmpty(optionenAlle.OptionenProxy.StrProxyPort))
				{
                    optionenAlle.OptionenProxy.CheckHttpProxyVerwenden = false;
				}

				// The flag is set before saving so that it is stored in the same save. That stored
				// flag is what makes the next call skip the migration.
				optionenAlle.OptionenAllgemein.CheckIniTrafoExecuted = true;
                optionenAlle.SavePrgEinstellungen(collectionOptions);
			}
		}
		#endregion
		#region TrafoEorEinstellungen

		/// <summary>
		/// Trafo der Einstellungen von eor.ini nach Torderel.Framework.SettingsModel.R0000002.Eor
		/// </summary>
		public void TrafoEorEinstellungen()
		{
            // Reads the fixed file eor.ini under the same data path and "\Users\" folder. It loads
            // the Eor settings instead of the Prg settings, and also migrates the supplier and
            // adviser sections.
            string odp = tmEnvironmentService.GetDataPath("R0000135",
                                                         tmEnvironmentService.GetDataCategory(
                                                             EnvironmentBaseConstants.DataCategory.Unknown));

			string dataFileName = odp + "\\" + "Users" + "\\" + "eor.ini";
			OptionenAlle optionenAlle = new OptionenAlle(this);
            Collection<IRegisterkarte> collectionOptions = this.GetCollectionOptionsPrg();
			// As in the Ini migration, the flag loaded here makes this migration run once; it runs
			// only while the flag is false and eor.ini exists.
			optionenAlle.LoadEorEinstellungen(this.tmEnvironmentService);
			if( File.Exists(dataFileName) && !optionenAlle.OptionenAllgemein.CheckIniTrafoExecuted)
			{
				IniFile IniFile = new IniFile(dataFileName);
				string stringValue = String.Empty;
				int iValue = 0;


				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenpfad,
                                  "QuelldateienAction",
                                  "3",
                                  false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
                optionenAlle.OptionenPfade.RadioQuelldateien = iValue;
				
				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenpfad,
								  "QuellDateienPfad",
								  "",
								  false);
                optionenAlle.OptionenPfade.StrQuelldateienPfad = stringValue;

			    stringValue =  IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenpfad,
			                    "SichernNachPfad",
			                    "",
			                    false);
				optionenAlle.OptionenPfade.StrSichernNachQuelldateien = stringValue;
				



				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
                                  "Kopien",
                                  "-1",
                                  false);
				if(stringValue != "-1")
				{
					iValue = 0;
					int.TryParse(stringValue, out iValue);
                    optionenAlle.OptionenAusgabe.TextBoxExemplareAnzahl = iValue;
				}
				else
				{
                    optionenAlle.OptionenAusgabe.TextBoxExemplareAnzahl = 1;
				}
				
				// Unlike the Ini migration, Elster1Pdf and Pdf default to "0" here. The same
				// mapping of 2 to 3 applies.
				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
									   "Elster1Pdf",
									   "0",
									   false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
                optionenAlle.OptionenAusgabe.RadioElsterProtokoll = iValue;
				if(iValue == 0 || iValue == 1)
				{
                    optionenAlle.OptionenAusgabe.RadioElsterProtokoll = iValue;
				}
				else if(iValue == 2)
				{
                    optionenAlle.OptionenAusgabe.RadioElsterProtokoll = 3;
				}


				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
								  "Pdf",
								  "0",
								  false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
                optionenAlle.OptionenAusgabe.RadioTorderelProtokoll = iValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
								  "Pdf2",
								  "4",
								  false);
				// Pdf2 of 4 converts the older Pdf value, for example Pdf 2 becomes 3; any other
				// value replaces it.
				int iValue2 = 4;
				int.TryParse(stringValue, out iValue2);
				if(iValue2 == 4)
				{
                    optionenAlle.OptionenAusgabe.RadioTorderelProtokoll = ProgrammEinstellungenService.ConvertToPDFELSTER2(optionenAlle.OptionenAusgabe.RadioTorderelProtokoll);
				}
				else
				{
                    optionenAlle.OptionenAusgabe.RadioTorderelProtokoll = iValue2;
                    if (ProgrammEinstellungenService.IsPDFELSTER2Equal(iValue, optionenAlle.OptionenAusgabe.RadioTorderelProtokoll))
					{
                        optionenAlle.OptionenAusgabe.RadioTorderelProtokoll = iValue2;
					}
				}




				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
								  "DirektDruck",
								  "1",
								  false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
                // Only exactly 1 enables direct printing; a missing key gives 1, and text such as
                // "ja" parses to 0, which disables it.
                optionenAlle.OptionenAusgabe.CheckBoxDirektdruck = (iValue == 1) ? true : false;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken,
								  "PDFPfad",
								  "-1",
								  false);
                optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien = stringValue;
                // Same PDF path rule as the Ini migration; this too depends on the two path values
                // having been read above.
                if (optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien == "-1"
                    && optionenAlle.OptionenPfade.StrSichernNachQuelldateien.Length > 0
                    && optionenAlle.OptionenPfade.RadioQuelldateien == 1)
				{
                    optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien = optionenAlle.OptionenPfade.StrSichernNachQuelldateien;
				}
                else if (optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien != "-1")
				{
                    optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien = stringValue;
				}
				else
				{
                    optionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien = String.Empty;
				}

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
									   "BeiJederUebermittlung",
									   "1",
									   false);
				if(stringValue == "1")
				{
                    optionenAlle.OptionenAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen = true;
				}
				else
				{
                    optionenAlle.OptionenAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen = false;
				}

				// Only "1" turns the proxy on. This migration has no PortProxy branch, so the
				// value stays as read.
				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
								  "HttpProxy",
								  "",
								  false);
				if(stringValue == "1")
				{
                    optionenAlle.OptionenProxy.CheckHttpProxyVerwenden = true;
				}
				else
				{
                    optionenAlle.OptionenProxy.CheckHttpProxyVerwenden = false;
				}
				
				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
									   "Adresse",
									   "",
									   false);

                optionenAlle.OptionenProxy.StrProxyAdresse = stringValue;
			    stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
			                                    Resource.ProgrammEinstellungenService_TrafoIniEinstellungen_Port,
			                                    "",
			                                    false);

                optionenAlle.OptionenProxy.StrProxyPort = stringValue;
				// Same two-size credential decoding as the Ini migration, except that the 144-byte
				// form must carry "eor" as its first field instead of the user name.
				int iSize = 144;
				byte[] pPtrOutBuffer = new byte[260];
				bool bReturnValue = false;

				bReturnValue = IniFile.GetStruct(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
							"User",
							pPtrOutBuffer,
							260);
				if(bReturnValue)
				{
					string strClearString = String.Empty;
					ProgrammEinstellungenService.DecryptString(pPtrOutBuffer, 260, ref strClearString);
                    optionenAlle.OptionenProxy.StrProxyUser = strClearString;
				}
				else
				{
					bReturnValue = IniFile.GetStruct(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
							   "User",
							   pPtrOutBuffer,
							   iSize);
					if(bReturnValue)
					{
                        string strClearString = String.Empty;
						ProgrammEinstellungenService.DeCryptStringNew("eor", "User", pPtrOutBuffer, iSize, ref strClearString);
                        optionenAlle.OptionenProxy.StrProxyUser = strClearString;
					}
				}

				bReturnValue = IniFile.GetStruct(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
							"Passwort",
							pPtrOutBuffer,
							260);
				if(bReturnValue)
				{
					string strClearString = String.Empty;
					ProgrammEinstellungenService.DecryptString(pPtrOutBuffer, 260, ref strClearString);
                    optionenAlle.OptionenProxy.WriteProxyPasswort(strClearString);
				}
				else
				{
					bReturnValue = IniFile.GetStruct(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy,
							   "Passwort",
							   pPtrOutBuffer,
							   iSize);
					if(bReturnValue)
					{
						string strClearString = String.Empty;
						ProgrammEinstellungenService.DeCryptStringNew("eor", "Passwort", pPtrOutBuffer, iSize, ref strClearString);
                        optionenAlle.OptionenProxy.WriteProxyPasswort(strClearString);
					}
				}
				// The raw value is stored, and a missing key gives 0. The Authentisierung2 step
				// below decides whether it is converted.
				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
								  Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
								  "0",
								  false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
                optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = iValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
								  "Authentisierung2",
								  "5",
								  false);
				
				iValue2 = 5;
				int.TryParse(stringValue, out iValue2);
				
				// For the marker 5, the raw Authentisierung value is converted, for example 0
				// becomes 1 and 3 becomes 4. An explicit Authentisierung2 value replaces it.
				if(iValue2 == 5)
				{
                    optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = ProgrammEinstellungenService.ConvertToAuthenisierung2(iValue);
				}
				else
				{
                    optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = iValue2;
                    if (ProgrammEinstellungenService.IsAuthetisierungEqual(iValue, iValue2))
					{
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren = iValue2;
					}
				}

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
								  "Signaturart",
								  "1",
								  false);
				iValue = 1;
				int.TryParse(stringValue, out iValue);
                optionenAlle.OptionenVerfahren.RadioAuthentifizierungsart = iValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
								  "Pfad",
								  "",
								  false);
                optionenAlle.OptionenVerfahren.StrAuthentifizierungsartDatei = stringValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
								  "Karte",
								  "",
								  false);
                optionenAlle.OptionenVerfahren.StrAuthentifizierungsartSmartcard = stringValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung,
								  "Stick",
								  SmartCard.static_Stick[1].SmartCardName,
								  false);
                optionenAlle.OptionenVerfahren.StrAuthentifizierungartElsterStick = stringValue;

				// Same derivation of the new method and protocol as in the Ini migration; unlisted
				// values leave the loaded values.
				switch(optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren)
				{
					case 1:
					case 2:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu = 2;
						break;
					case 3:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu = 2;
						break;
					case 4:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu = 3;
						break;
				}
				
				switch(optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahren)
				{
					case 1:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu = 1;
						break;
					case 2:
					case 3:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu = 2;
						break;
					case 4:
                        optionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu = 3;
						break;
					
				}


				// Trafo der Einstellungen zu Datenlieferer alles Prg Einstellungen--->

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer,
								  "NutzeDatenlieferer",
								  "0",
								  false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
				// Exactly one of the four supplier radio flags ends up true: NutzeDatenlieferer 1
				// selects entering data directly, and anything else selects the client from the
				// accounting program.
				if(iValue == 1)
				{
                    optionenAlle.OptionenUebermittler.RadioButtonDatenEinsteuern = true;
                    optionenAlle.OptionenUebermittler.RadioButtonBeraterAusRWProgramm = false;
                    optionenAlle.OptionenUebermittler.RadioButtonMandantAusRWProgramm = false;
                    optionenAlle.OptionenUebermittler.RadioButtonUebergreifendeVorbelegungGilt = false;
				}
				else
				{
                    optionenAlle.OptionenUebermittler.RadioButtonDatenEinsteuern = false;
                    optionenAlle.OptionenUebermittler.RadioButtonBeraterAusRWProgramm = false;
                    optionenAlle.OptionenUebermittler.RadioButtonMandantAusRWProgramm = true;
                    optionenAlle.OptionenUebermittler.RadioButtonUebergreifendeVorbelegungGilt = false;
				}


				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer,
								  "Name",
								  "",
								  false);
                optionenAlle.OptionenUebermittler.StrName = stringValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer,
								  "StrasseHausnr",
								  "",
								  false);
                optionenAlle.OptionenUebermittler.StrStrasse = stringValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer,
								  "Postleitzahl",
								  "",
								  false);
                optionenAlle.OptionenUebermittler.StrPostleitzahl = stringValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer,
								  "Ort",
								  "",
								  false);
                optionenAlle.OptionenUebermittler.StrOrt = stringValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer,
								  "Telefonnummer",
								  "",
								  false);
                optionenAlle.OptionenUebermittler.StrTelefonNummer = stringValue;

			    stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer,
			                                    "EmailAdresse",
			                                    "",
			                                    false);
                optionenAlle.OptionenUebermittler.StrEmailAdresse = stringValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer,
								  "TelNrUnterdruecken",
								  "0",
								  false);
                // Only the text "1" suppresses the number; a missing key gives "0" and leaves it
                // shown.
                optionenAlle.OptionenUebermittler.CheckBoxNummerUnterdruecken = (stringValue == "1") ? true : false;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer,
								  "EmailUnterdruecken",
								  "0",
								  false);
                optionenAlle.OptionenUebermittler.CheckBoxEmailUnterdruecken = (stringValue == "1") ? true : false;
				// <--- Trafo der Einstellungen zu Datenlieferer alles Prg Einstellungen

				// Trafo der Einstellungen zu Berater alles Prg Einstellungen--->
				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Berater,
								  "NutzeBerater",
								  "0",
								  false);
				iValue = 0;
				int.TryParse(stringValue, out iValue);
				// Exactly one of the three adviser radio flags ends up true, chosen the same way
				// as for the supplier.
				if(iValue == 1)
				{
                    optionenAlle.OptionenBerater.RadioDatenEinsteuern = true;
                    optionenAlle.OptionenBerater.RadioAktivierungUebergreifendeVorbelegungGilt = false;
                    optionenAlle.OptionenBerater.RadioDatenAusRWProgramm = false;
				}
				else
				{
                    optionenAlle.OptionenBerater.RadioDatenEinsteuern = false;
                    optionenAlle.OptionenBerater.RadioAktivierungUebergreifendeVorbelegungGilt = false;
                    optionenAlle.OptionenBerater.RadioDatenAusRWProgramm = true;
				}


				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Berater,
								  "Beruf",
								  "",
								  false);
                optionenAlle.OptionenBerater.StrBezeichnung = stringValue;

				stringValue = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Berater,
								  "Name",
								  "",
								  false);
                optionenAlle.OptionenBerater.StrName = stringValue;

                string stringValue1 = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Berater,
								   "Vorwahl",
								   "",
								   false);

                string stringValue2 = IniFile.GetString(Resource.ProgrammEinstellungenService_TrafoEorEinstellungen_Berater,
								   "Anschluss",
								   "",
								   false);

                // Area code and number are joined with one space, for example "089" and "123" give
                // "089 123"; two missing keys give a single space.
                optionenAlle.OptionenBerater.StrTelefonNummer = stringValue1 + " " + stringValue2;
				// <--- Trafo der Einstellungen zu Berater alles Prg Einstellungen
				optionenAlle.OptionenAllgemein.CheckIniTrafoExecuted = true;
                // The flag is saved together with the migrated values, so the next call finds it
                // set and skips the file.
                optionenAlle.SaveEorEinstellungen(collectionOptions);
			}
		}

		#region IsAuthetisierungEqual
        /// <summary>
        /// IsAuthetisierungEqual
        /// </summary>
        /// <param name="iAuthentisierungAlt">AuthentisierungAlt</param>
        /// <param name="iAuthentisierungNeu">AuthentisierungNeu</param>
        /// <returns>IsAuthetisierungEqual</returns>
		private static bool IsAuthetisierungEqual(int iAuthentisierungAlt, int iAuthentisierungNeu)
		{
			// True for the pairs (0,0), (1,2), (2,3) and (4,4), and for any old value when the new
			// value is 1. For example (3,4) gives false and (3,1) gives true.
			bool returnValue = false;
			if(iAuthentisierungAlt == 0 && iAuthentisierungNeu == 0)
			{
				returnValue = true;
			}
			if(iAuthentisierungAlt == 1 && iAuthentisierungNeu == 2)
			{
				returnValue = true;
			}
			if(iAuthentisierungAlt == 2 && iAuthentisierungNeu == 3)
			{
				returnValue = true;
			}
			if(iAuthentisierungAlt == 4 && iAuthentisierungNeu == 4)
			{
				returnValue = true;
			}
			if(iAuthentisierungNeu == 1)
			{
				returnValue = true;
			}

			return returnValue;
		}

		#endregion

		#region ConvertToAuthenisierung2
        /// <summary>
        /// ConvertToAuthenisierung2
        /// </summary>
        /// <param name="iAlteAuthentisierung">AlteAuthentisierung</param>
        /// <returns>ConvertToAuthenisierung2</returns>
		private static int ConvertToAuthenisierung2(int iAlteAuthentisierung)
		{
			// Maps 0 to 1, 1 to 2, 2 to 3 and 3 to 4, and any other input falls through to 0, for
			// example 4 gives 0.
			int returnValue = 0;
			if(iAlteAuthentisierung == 0)
			{
				returnValue = 1;
			}
			if(iAlteAuthentisierung == 1)
			{
				returnValue = 2;
			}
			if(iAlteAuthentisierung == 2)
			{
				returnValue = 3;
			}
			if(iAlteAuthentisierung == 3)
			{
				returnValue = 4;
			}
			return returnValue;
		}
		#endregion

		#region Read Proxy settings

		/// <summary>
		/// DeCryptStringNew
		/// </summary>
        /// <param name="szProxyInfo">szProxyInfo</param>
        /// <param name="szRolle">szRolle</param>
        /// <param name="pszOutBuffer">pszOutBuffer</param>
        /// <param name="iProxyInfoLength">iProxyInfoLength</param>
        /// <param name="returnValue">returnValue</param>
		private static void DeCryptStringNew(string szProxyInfo, 
                                             string szRolle, 
                                             byte[] pszOutBuffer, 
                                             int iProxyInfoLength, 
                                             ref string returnValue)
		{
			// The plain text is expected to be three fields, each ending in the character "\x08":
			// an info value, a role and the stored value. The value is returned only when the
			// first two equal szProxyInfo and szRolle, for example "eor\x08User\x08abc\x08" with
			// ("eor", "User") gives "abc". Any mismatch or missing separator leaves returnValue
			// empty.
			byte[] decryptbyte = new byte[iProxyInfoLength];
			int iOutgStrLen = 0;
			decryptbyte = null;
			returnValue = String.Empty;
			string szInputInfo, szInputRolle;
			string szReturn = String.Empty;

            string szOutputInfo = szProxyInfo;
            string szOutputRolle = szRolle;
			string szOutStr;

			AesCrypt acrypt = new AesCrypt();
			// Decrypt fills decryptbyte through the ref argument, replacing the null set just
			// above.
			acrypt.Decrypt(pszOutBuffer, iProxyInfoLength, ref decryptbyte, ref iOutgStrLen);
			// The byte at length minus 2 is cleared, and the string is then cut to length minus 2
			// characters. For the 144-byte form, at most 142 characters are kept before trailing
			// spaces are trimmed.
			decryptbyte[iProxyInfoLength - 2] = 0x0;

			szOutStr = AesCrypt.ByteArrayToString(decryptbyte);
			szOutStr = szOutStr.Substring(0, iProxyInfoLength - 2);
			szOutStr = szOutStr.TrimEnd(' ');
			int i = 0;
			int n = 0;
			// Each stage cuts the text at the first separator and keeps the rest for the next
			// stage; n is reset to 0 so every search starts at the front of the shortened text.
			i = szOutStr.IndexOf("\x08", n, StringComparison.Ordinal);

			if(i != -1)
			{
				n = i + 1;
				szInputInfo = szOutStr.Substring(0, n - 1);
				szOutStr = szOutStr.Substring(n);
				n = 0;
				i = szOutStr.IndexOf("\x08", n, StringComparison.Ordinal);
			
				if(i != -1)
				{
					n = i + 1;
					szInputRolle = szOutStr.Substring(0, n - 1);
					szOutStr = szOutStr.Substring(n);
					n = 0;
					i = szOutStr.IndexOf("\x08", n, StringComparison.Ordinal);
			
					if(i != -1)
					{
						n = i + 1;
						szOutStr = szOutStr.Substring(0, n - 1);
						// Both embedded fields must match exactly, with ordinal string equality.
						if(szInputInfo == szOutputInfo && szOutputRolle == szInputRolle)
						{
							szReturn = szOutStr;
							returnValue = szReturn;
						}
					}
				}
			}
			szOutStr = szReturn;
		}

		/// <summary>
		/// DecryptString
		/// </summary>
        /// <param name="szCryptString">szCryptString</param>
        /// <param name="iLength">iLength</param>
        /// <param name="szClearString">szClearString</param>
		private static void DecryptString(byte[] szCryptString, int iLength, ref string szClearString)
		{
			// iLength minus 4 bytes are decrypted, the byte at iLength minus 12 is set to a space,
			// and the text is cut to iLength minus 12 characters and trimmed at both ends. For the
			// 260-byte form, that means 256 bytes are decrypted and at most 248 characters kept.
			AesCrypt acrypt = new AesCrypt();
			byte[] bStr = new byte[iLength];
			byte[] bCrypWord = szCryptString;
			int ret = 0;
			
		    acrypt.Decrypt(bCrypWord, (iLength - 4), ref bStr, ref ret);
		    bStr[iLength - 12] = 0x20;
			szClearString = AesCrypt.ByteArrayToString(bStr);
			szClearString = szClearString.Substring(0, iLength - 12);
            szClearString = szClearString.Trim(' ');
		}
		
        /// <summary>
        /// IsPDFELSTER2Equal
        /// </summary>
        /// <param name="iPDFAlt">iPDFAlt</param>
        /// <param name="iPDFNeu">iPDFNeu</param>
        /// <returns>IsPDFELSTER2Equal</returns>
		private static bool IsPDFELSTER2Equal(int iPDFAlt, int iPDFNeu)
		{
			// True for the pairs (0,0), (1,2) and (2,3), and for any old value when the new value
			// is 1. For example (2,4) gives false.
			bool returnValue = false;
			if(iPDFAlt == 0 && iPDFNeu == 0)
			{
				returnValue = true;
			}
			if(iPDFAlt == 1 && iPDFNeu == 2)
			{
				returnValue = true;
			}
			if(iPDFNeu == 3 && iPDFAlt == 2)
			{
				returnValue = true;
			}
			if(iPDFNeu == 1)
			{
				returnValue = true;
			}
			
			return returnValue;
		}
	    #endregion

        #endregion

		#endregion

        #region GetAlteKomponentenId
        /// <summary>
        /// Gibt die Id der alten Komponente fuer Zugriff auf ini zurueck
        /// </summary>
        /// <returns>Id auswertungsgruppe</returns>
		private string GetAlteKomponentenId()
		{
            // Returns the constant "R0000013" on every call.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: GetAlteKomponentenId]");
			const string DEFAULTVALUE = "R0000013";
			return DEFAULTVALUE;
		}
        #endregion

        #region GetKareDokorgDatapath
        /// <summary>
        /// GetKareDokorgDatapath...
        /// </summary>
        /// <returns>Eor</returns>
        private string GetKareDokorgDatapath()
		{
			return String.Empty;
		}

		

        #endregion

        #region GetKareDatenDatapath
        ///<summary>
        ///Holt den pfad der für die Programmoptionen verantwortlich ist
        ///</summary>
        ///<returns>Pfad Prg oder Key</returns>
        private string GetKareDatenDatapath()
		{
			return String.Empty;
		}
		#endregion

		#region ReadKAreDokorgProperties
		/// <summary>
		/// Returnt DAs MDS System...
		/// </summary>
        /// <param name="strDokorgDataPath">pfad zum Prg</param>
        /// <param name="strDokorgSettings">strDokorgSettings</param>
        /// <returns>MDS System</returns>
        private bool ReadKareDokorgProperties(string strDokorgDataPath, 
                                              string[] strDokorgSettings)
		{
            // Locates an INI file via GetAdminIni, then reads up to three keys into a three-slot
            // array in reverse order (Register into slot 2, Ordner into 1, Bereich into 0). Each
            // read happens only if the previous one returned text, and the decoded values reach
            // strDokorgSettings only when all three did. It returns true only in that case.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: ReadKareDokorgProperties]");
			string strDatenDataFile;
			int iReturnLength = 0;
			string strSectionName = "Settings_Einstellungen_DokOrgID";
			
			strDatenDataFile = GetAdminIni(strDokorgDataPath,
			                               strSectionName,
			                               strkeyRegister);
			if(!String.IsNullOrEmpty(strDatenDataFile))
			{
				int iLength = 128;

				// The builder is reused, and its capacity of 128 is passed as the buffer size.
				// GetPrivateProfileString then copies at most 127 characters, so longer values are
				// cut.
				System.Text.StringBuilder stringBuilderValue = new System.Text.StringBuilder(iLength);
				string[] strProgrammSetting = new string[3];

				iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
				                                                      strkeyRegister,
				                                                      "", 
				                                                      stringBuilderValue, 
				                                                      iLength, 
				                                                      strDatenDataFile);
				// A read of length 0 stores "", and the slots that are never read stay null.
				strProgrammSetting[2] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				if(0 < iReturnLength)
				{
					iReturnLength = Windowing.GetPrivateProfileString(strSectionName, 
                                                                            strkeyOrdner, 
                                                                            "", 
                                                                            stringBuilderValue, 
                                                                            iLength, 
                                                                            strDatenDataFile);
					strProgrammSetting[1] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				}
				if(0 < iReturnLength)
				{
					iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
                                                                            strkeyBereich, 
                                                                            "", 
                                                                            stringBuilderValue, 
                                                                            iLength, 
                                                                            strDatenDataFile);
					strProgrammSetting[0] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				}
				if(0 < iReturnLength)
				{
					KonvertPlus300id2Normalid(strProgrammSetting, strDokorgSettings);
				}
			}
			// iReturnLength is still 0 when no file was found, so a missing file also returns
			// false.
			if(0 >= iReturnLength)
			{
				return false;
			}
			
			return true;
		}
        #endregion

        #region ReadKareDokorgDefaultProperties
        /// <summary>
        /// ReadKareDokorgDefaultProperties
        /// </summary>
        /// <param name="strDokorgDataPath">DokorgDataPath</param>
        /// <param name="strDokorgSettings">DokorgSettings</param>
        /// <returns>true/false</returns>
		private static bool ReadKareDokorgDefaultProperties(string strDokorgDataPath, 
                                                            string[] strDokorgSettings)
		{
            // Finds the file by the DialogAnzeigen key, then reads all four keys whether or not
            // each one returns text. The slots are DialogAnzeigen in 1, SchreibschutzFuerDokumente
            // in 0, AlleAuswertungsgruppen in 3 and Dateiformat in 2.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: ReadKareDokorgDefaultProperties]");
			string strDatenDataFile;
			bool index = false;
			string strSectionName = "Settings_Einstellungen_DokOrgAllg";
			string strKeyName1 = "DialogAnzeigen";
			string strKeyName2 = "SchreibschutzFuerDokumente";
			string strKeyName3 = "AlleAuswertungsgruppen";
			string strKeyName4 = "Dateiformat";

			strDatenDataFile = GetAdminIni(strDokorgDataPath,
                                           strSectionName,
                                           strKeyName1);
			if(!String.IsNullOrEmpty(strDatenDataFile))
			{
				int strLength = 128;
			
				System.Text.StringBuilder stringBuilderValue = new System.Text.StringBuilder(strLength);
				string[] strProgrammSetting = new string[4];
				int j = 0;

				// True means only that a file holding DialogAnzeigen was found; the later values
				// may still be empty.
				index = true;
				j = Windowing.GetPrivateProfileString(strSectionName, 
                                                        strKeyName1, 
                                                        "", 
                                                        stringBuilderValue, 
                                                        strLength, 
                                                        strDatenDataFile);
				strProgrammSetting[1] = j > 0 ? stringBuilderValue.ToString() : "";
				
				j = Windowing.GetPrivateProfileString(strSectionName,
                                                        strKeyName2,
                                                        "",
                                                        stringBuilderValue,
                                                        strLength,
                                                        strDatenDataFile);
				strProgrammSetting[0] = j > 0 ? stringBuilderValue.ToString() : "";

				j = Windowing.GetPrivateProfileString(strSectionName,
                                                        strKeyName3,
                                                        "",
                                                        stringBuilderValue,
                                                        strLength,
                                                        strDatenDataFile);
			    strProgrammSetting[3] = j > 0 ? stringBuilderValue.ToString() : "";

                j = Windowing.GetPrivateProfileString(strSectionName,
                                                            strKeyName4,
                                                            "",
                                                            stringBuilderValue,
                                                            strLength,
                                                            strDatenDataFile);
			    strProgrammSetting[2] = j > 0 ? stringBuilderValue.ToString() : "";

				// strDokorgSettings needs at least four slots, because one decoded value is
				// written per slot read; ReadDokOrgDefaultProperties allocates exactly four.
				KonvertPlus300id2Normalid(strProgrammSetting, strDokorgSettings);
			}
			return index;
		}
        #endregion

        #region ReadKareAllgProperties
		/// <summary>
		/// Liest die Kare_Allg Einstellungen aus dem Executable-Eor/Prg-Verzeichnis . immer aus Eorueber KarewwwProps.aktuellerDatenpfad
		/// </summary>
        /// <param name="nSection">nSection</param>
        /// <param name="strKareweDatenDataFile">KareweDatenDataFile</param>
        /// <param name="strKareDataSettings">KareDataSettings</param>
		private static void ReadKareAllgProperties(short nSection,
                                                   string strKareweDatenDataFile,
                                                   string[] strKareDataSettings)
		{
            // A missing file returns at once and leaves the output array unchanged.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: ReadKareAllgProperties]");
			if(!File.Exists(strKareweDatenDataFile))
			{
                Tracer.Information(TraceCategories.Default,"ProgrammEinstellungenService: ReadKareAllgProperties: ini Datei existiert nicht" );
				return;
			}
		
			// Every branch decodes its raw values into strKareDataSettings, which therefore needs
			// at least as many slots as the branch reads: 3, 4, 2, 1 or 2.
			int iReturnLength = 0;
			int iLength = 128;
			System.Text.StringBuilder stringBuilderValue = new System.Text.StringBuilder(iLength);
			// Section 2 reads two print keys from one section and the Unabhaengig key from a
			// second section, in slots 0, 1 and 2.
			if(nSection == ProgrammEinstellungenService.sectionKareUserSettings)
			{
				string strSectionName = "Settings_Einstellungen_Drucken";
				string strSectionName2 = "Settings_Auswertungen";
				string strKeyName1 = "PDFExportformat";
				string strKeyName2 = "DruckAuftraegeZusammenhalten";
				string strKeyName3 = "Unabhaengig";
				string[] strKareDatenSettings = new string[3];
				iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
                                                                        strKeyName1,
                                                                        "", 
                                                                        stringBuilderValue, 
                                                                        iLength, 
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[0] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
                                                                        strKeyName2, 
                                                                        "", 
                                                                        stringBuilderValue, 
                                                                        iLength, 
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[1] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				
				iReturnLength = Windowing.GetPrivateProfileString(strSectionName2,
                                                                        strKeyName3, 
                                                                        "", 
                                                                        stringBuilderValue, 
                                                                        iLength, 
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[2] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				KonvertPlus300id2Normalid(strKareDatenSettings, strKareDataSettings);
			}
			else if(nSection == ProgrammEinstellungenService.sectionDatenHolen)
			{
				string strSectionName = "Settings_Einstellungen_DatenHolen";
				string strKeyName1 = "Einstellungen_DatenHolen";
				string strKeyName2 = "UebersichtRZI";
				string strKeyName3 = "UebersichtRZK";
				string strKeyName4 = "UebersichtRZS";
				string[] strKareDatenSettings = new string[4];
				iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
                                                                        strKeyName1,
                                                                        "", 
                                                                        stringBuilderValue, 
                                                                        iLength, 
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[0] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
                                                                        strKeyName2, 
                                                                        "", 
                                                                        stringBuilderValue, 
                                                                        iLength,
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[1] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";

				iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
                                                                        strKeyName3, 
                                                                        "", 
                                                                        stringBuilderValue, 
                                                                        iLength, 
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[2] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				
				iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
                                                                        strKeyName4, 
                                                                        "",
                                                                        stringBuilderValue,
                                                                        iLength, 
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[3] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				KonvertPlus300id2Normalid(strKareDatenSettings, strKareDataSettings);
			}
			else if(nSection == ProgrammEinstellungenService.sectionKareUserSettingsMenue)
			{
				// The menu section reads URLListe into slot 0 before URLListLen into slot 1, the
				// reverse of the key name order.
				string strSectionName = "Settings_Einstellungen_Ansicht";
				string strKeyName1 = "URLListLen";
				string strKeyName2 = "URLListe";
				string[] strKareDatenSettings = new string[2];
				iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
                                                                        strKeyName2, 
                                                                        "", 
                                                                        stringBuilderValue, 
                                                                        iLength, 
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[0] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";

				iReturnLength = Windowing.GetPrivateProfileString(strSectionName,
                                                                        strKeyName1, 
                                                                        "", 
                                                                        stringBuilderValue, 
                                                                        iLength, 
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[1] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				KonvertPlus300id2Normalid(strKareDatenSettings, strKareDataSettings);
			}
			else if(nSection == ProgrammEinstellungenService.sectionKareUserSettingPapierkorb)
			{
				string strSectionName = "Settings_Einstellungen_Papierkorb";
				string strKeyName1 = "PapierkorbMdt";
				string[] strKareDatenSettings = new string[1];
				iReturnLength  =  Windowing.GetPrivateProfileString(strSectionName,
                                                                            strKeyName1, 
                                                                            "", 
                                                                            stringBuilderValue, 
                                                                            iLength, 
                                                                            strKareweDatenDataFile);
				strKareDatenSettings[0] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				KonvertPlus300id2Normalid(strKareDatenSettings, strKareDataSettings);
			}
			else if(nSection == ProgrammEinstellungenService.sectionKareUserSettingBuchungserfassung)
			{
				string strSectionName = "Settings_Einstellungen_Buchungserfassung";
				string strKeyName1 = "EingabeunterstuetzungSKR14";
				string strKeyName2 = "EingabeunterstuetzungPersundSachk";
				string[] strKareDatenSettings = new string[2];
				iReturnLength  = Windowing.GetPrivateProfileString(strSectionName, 
                                                                         strKeyName1, 
                                                                         "", 
                                                                         stringBuilderValue, 
                                                                         iLength,
                                                                         strKareweDatenDataFile);
				strKareDatenSettings[0] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				iReturnLength  = Windowing.GetPrivateProfileString(strSectionName,
                                                                        strKeyName2,
                                                                        "",
                                                                        stringBuilderValue, 
                                                                        iLength,
                                                                        strKareweDatenDataFile);
				strKareDatenSettings[1] = iReturnLength > 0 ? stringBuilderValue.ToString() : "";
				KonvertPlus300id2Normalid(strKareDatenSettings, strKareDataSettings);
			}
		}
        #endregion

        #region KonvertPlus300id2Normalid
        /// <summary>
        /// Konvertiert aus ini Werten (auf Char/Win-Level lesbar) die Daten.
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="strDokorgSettings">DokorgSettings</param>
		private static void KonvertPlus300id2Normalid(string[] value,
                                                      string[] strDokorgSettings)
		{
            // Splits each string into three-character groups and parses each as a number. It
            // subtracts 300, and when the result is positive it subtracts 48 more and appends the
            // number as decimal text. For example "349350" gives 49-48 and 50-48, so "12", while
            // "300" adds nothing.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: KonvertPlus300id2Normalid]");
			
            int i = 0;
			foreach(string strValue in value)
			{
				string strProgrammSetting = "";
				// A length that is not a multiple of 3 makes Substring throw, a group that is not
				// a number makes int.Parse throw, and a null element throws on Length.
				for(int j = 0; j < strValue.Length; j += 3)
				{
					string strValue2 = strValue.Substring(j, 3);
					int l = int.Parse(strValue2, CultureInfo.InvariantCulture) - 300;
					if(l > 0)
					{
						// Groups from 301 to 347 give negative numbers that are appended with a
						// minus sign, for example "310" gives 10-48, which is "-38".
						l = l-48;
						strProgrammSetting += l.ToString(CultureInfo.InvariantCulture);
					}
				}
				// Results are written by position, so strDokorgSettings needs at least as many
				// slots as value; an empty input string yields "".
				strDokorgSettings[i] = strProgrammSetting;
				i++;
			}
		}
		#endregion

		#region ReadKareDefaultDokorgProperties
		///<summary>
		///Returns the DMS system  (als Default für den Zugriff auf Daten unter Prg\Config\Dokorg )
		///</summary>
		///<param name="nDmssystem">DMS system</param>
		///<param name="nAuswertungsidAlt">Auswertungsgruppe ID</param>
        ///<param name="strDokorgSettings">strDokorgSettings</param>
		///<returns>true/false</returns>
        public bool ReadKareDefaultDokorgProperties(int nDmssystem,
                                                    int nAuswertungsidAlt,
                                                    string[] strDokorgSettings)
		{
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: ReadKareDefaultDokorgProperties]");
			// Returns true on every call.
			bool returnValue = true;
			return returnValue;
		}
		///<summary>
		///Über REG-Key auf Dokumenten-Bereich, Dokumenten-Ordner und Register zugreifen
		///</summary>
		///<param name="strGuid">Auswertungsgruppe GUID</param>
		///<returns>reg key</returns>
		private int KonvertGuid2id(string strGuid)
		{
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: KonvertGuid2id]");
			// Returns -1 on every call.
			int returnValue = -1;
			return returnValue;
		}
		#endregion
		#region InitializeExportSettings
        /// <param name="settingsKey">ExportSettings Key</param>
        /// <param name="nSettings">ExportSettings</param>
		private void InitializeExportSettings(string settingsKey, int nSettings)
		{
            // Only writes a trace line.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: InitializeExportSettings]");
		}
		#endregion InitializeExportSettings

        #region InitializeDokOrgSettings
        /// <param name="settingsKey">DokOrgSettings Key</param>
        /// <param name="bInitialize">bInitialize?</param>
		private void InitializeDokOrgSettings(string settingsKey, bool bInitialize)
		{
            // Only writes a trace line.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: InitializeDokOrgSettings]");
		}
		#endregion InitializeDokOrgSettings

        #region ReadDokOrgDefaultProperties
        /// <summary>    
        /// Read the default properties to the DokOrgProperties class 
        /// from the DokorgProps.ini or Registry
        /// </summary>     
        private void ReadDokOrgDefaultProperties()
		{
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: ReadDokOrgDefaultProperties]");
			bool bRet = false;
			string strDokorgDataPath;
			// Four slots match the four keys that ReadKareDokorgDefaultProperties decodes.
			string[] strDokorgSettings = new string[4];
			strDokorgDataPath = GetKareDokorgDatapath();
			// The file is read only when the path is longer than 17 characters.
			if(!String.IsNullOrEmpty(strDokorgDataPath) && 17 < strDokorgDataPath.Length)
			{
				bRet = ReadKareDokorgDefaultProperties(strDokorgDataPath, strDokorgSettings);
			}
		}
		#endregion ReadDokOrgDefaultProperties

		#region ReadExportDefaultDatenpfadProperties
        /// <summary>    
        /// Read the default properties to the ExportProperties class from the Eor R0000034.exe.config
        /// </summary>     
        private void ReadExportDefaultDatenpfadProperties()
		{
		}
		#endregion ReadExportDefaultDatenpfadProperties

		#region ReadExportDefaultProperties

		/// <summary>    
		/// Read the default properties to the ExportProperties class from the Eor R0000034.exe.config and from the Prg config File
		/// </summary>     
		public void ReadExportDefaultProperties()
		{
            // Only writes a trace line.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: ReadExportDefaultProperties]");
		}
		#endregion ReadExportDefaultProperties

		#region ReadExportDefaultItem
		
		/// <summary>    
		/// Read the default properties of specific Auswertungsgruppe ID to the ExportProperties class from the Eor R0000034.exe.config
		/// </summary>    
		/// <param name="nExportAuswertungsid">Auswertung Grupp</param>
		/// <param name="strExportSetting">ExportSetting</param>
		/// <returns>true/false</returns>
		public bool ReadExportDefaultItem(int nExportAuswertungsid, string[] strExportSetting)
		{
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: ReadExportDefaultItem]");
			// Returns false on every call.
			return false;
		}

		/// <summary>    
		/// __Get Export specific Auswertungsgruppe properties from ini-file
		/// </summary>  
		/// <param name="nExportAuswertungsid">Auswertung Grupp</param>
		/// <param name="strExportSetting">ExportSetting</param>  
		public bool GetExportItem(int nExportAuswertungsid, string[] strExportSetting)
		{
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: GetExportItem]");
			// Returns true on every call.
			bool returnValue = true;
			return returnValue;
		}
		#endregion GetExportItem

		#region GetBezeichnungenForIdsExport
		///<summary>    
		///bei Angabe übegebener ausw ids wird auswertungsbezeichnung aus cbt ermittelt 
		///</summary>   
		///<param name="strExportSetting">strDokorgSettings</param>  
		///<param name="strDefaultExportSettings">strDefaultExportSettings</param>     
		private void GetBezeichnungenForIdsExport(string[] strDefaultExportSettings, 
                                                  string[] strExportSetting )
		{
            // Only writes a trace line.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: GetBezeichnungenForIdsExport]");
		}
		#endregion GetBezeichnungenForIdsExport

		#region RunTrafoAllgOptions
		/// <summary>    
		/// Anpassung der KareProps.ini an die Programm ini für Berater oder Datenlieferer.
		/// </summary>     
		/// <param name="settingsKey">settingsKey</param>  
		private void RunTrafoAllgOptions(string settingsKey )
		{
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: RunTrafoAllgOptions]");
			string strKareDataPath = this.GetKareDatenDatapath();
			// The block runs only when the path is longer than 18 characters.
			if(!String.IsNullOrEmpty(strKareDataPath) && 18 < strKareDataPath.Length)
			{
			}
		}
		#endregion RunTrafoAllgOptions

		#region GetAdminIni
		/// <summary>    
		/// returns the complete path to the ADMIN.INI file
		/// </summary>    
		/// <param name="strIniSectionName">strIniSectionName</param>
		/// <param name="strSectionKeyName">strSectionKeyName</param>
		/// <param name="strDatenDataFile">strDatenDataFile</param>    
		/// <returns>Complete path to the ADMIN.INI file</returns> 
		private static string GetAdminIni(string strDatenDataFile,
                                          string strIniSectionName,
                                          string strSectionKeyName)
		{
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: GetAdminIni]");
			// ADMIN.INI in the given folder is tried first. It counts as found only when it holds
			// the section and key with a non-empty value.
			string strKanzleiAdminDataFile = "\\ADMIN.INI";
			string strKanzleiReturnFile = strDatenDataFile + strKanzleiAdminDataFile;
		    bool bKanzleiFound = false;
			int iLength = 128;
			int iReturnLength = 0;
			if(File.Exists(strKanzleiReturnFile))
			{
				System.Text.StringBuilder stringBuilderValue = new System.Text.StringBuilder(iLength);
				iReturnLength =  Windowing.GetPrivateProfileString(strIniSectionName, 
                                                                     strSectionKeyName,
                                                                    "", 
                                                                    stringBuilderValue, 
                                                                    iLength, 
                                                                    strKanzleiReturnFile);
				if(0 < iReturnLength)
				{
                    bKanzleiFound = true;
				}
			}
			if(!bKanzleiFound)
			{
				// Suche weiterer .ini-Dateien im Verzeichnis
				DirectoryInfo di = new DirectoryInfo(strDatenDataFile);
				try
				{
					FileInfo[] fi = di.GetFiles("*.ini");
					if(fi.Length > 0)
					{
						foreach(FileInfo f in fi)
						{
							System.Text.StringBuilder stringBuilderValue = new System.Text.StringBuilder(iLength);
							iReturnLength = Windowing.GetPrivateProfileString(strIniSectionName, 
                                                                              strSectionKeyName, 
                                                                              "", 
                                                                              stringBuilderValue, 
                                                                              iLength, 
                                                                              f.FullName);
							if(0 < iReturnLength)
							{
                                bKanzleiFound = true;
								break;
							}
						}
					}
				}
				catch(Exception)
				{
                    // A failed listing, such as for a missing folder, is traced and treated as not
                    // found.
                    Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: GetAdminIni; Catch: FileInfo[] fi = di.GetFiles(*.ini)");
				}
			}
            // Returns the ADMIN.INI path built above when the key was found, and null otherwise.
            if (bKanzleiFound)
			{
				return strKanzleiReturnFile;
			}
			return null;
		}
		#endregion GetAdminIni

		#region DoTrafoRun

		#region CheckRunTrafo H

		/// <summary>
		/// Checks if its time to start the Trafo of the ini, eor and R0000002.<ConfigEnv> file
		/// </summary>
		/// <typeparam name="TSettings">Type of Settings</typeparam>
		/// <param name="settingsKey">Settings Key</param>
		/// <param name="tempSetting">zu sendende Settingsktionary</param>
		/// <returns></returns>
		private TSettings CheckRunTrafo<TSettings>(TSettings tempSetting, string settingsKey) where TSettings : ISettings
		{
            // The setting is returned unchanged; only the null check can change the outcome. In
            // the first GetUserSettings overload its failure is caught, while in the other two it
            // reaches the caller.
            Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: DoTrafoRun" );
			Guard.ArgumentNotNull(tempSetting, settingsKey + " tempSetting existieren nicht");
			return tempSetting;
		}
		#endregion CheckRunTrafo H

		#region RunTrafo

		/// <summary>    
		/// Conversion of the DataBase to the XML and an EnvironmentFile(ConfigEnv).
		/// </summary>     
		/// <param name="settingsKey">Settings Key</param>
		/// <param name="tempSetting">zu sendende Settingsktionary</param>
		/// <param name="nTrafoIteration">Bits gesetzt aus  (global Iteration)</param>
		/// <returns>tempSetting</returns>
	    private TSettings RunTrafo<TSettings>(TSettings tempSetting, string settingsKey, short nTrafoIteration) where TSettings : ISettings
		{
		    // Returns tempSetting unchanged in every case.
		    Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: RunTrafo");
			string strKareDataPath = GetKareDatenDatapath();
			if(!String.IsNullOrEmpty(strKareDataPath))
			{
			}
			return tempSetting;
		}
		#endregion RunTrafo

		
		#endregion DoTrafoRun

		#region SetStringIDVS
		private void SetStringIDVS()
		{
			// Queries the plug-in list when strIdvs is null or empty. Unlike the constructor, no
			// exception is caught here, so one from the plug-in list reaches the caller.
			if (String.IsNullOrEmpty(strIdvs))
			{
				plugInManager.PlugIns.Contains(ArbeitsplatzSkalierung);
			}
		}
		#endregion

		#endregion
	}
}
