/*
 * Resolves named irw.* tokens to strings, and the constructor registers each name against one of
 * four private resolver methods. Context tokens read the consultant, client, year and paths from
 * CurrentContext. CurrentContext is taken lazily from the main context manager in the injected
 * WorkItem's services, and it is replaced when a MainContextChangedInAdvance event reports an OB
 * change. Environment tokens ask an ISpecificEnvironmentService fetched lazily from the same
 * services, profile tokens read ApplicationInstance.Profile, and printer tokens query a new
 * PrintDocument. For an unknown name every resolver returns null except the system resolver, which
 * returns a fixed text. WorkItem must be set before any context or environment token is resolved.
 */
using System;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;

using Torderel.Framework.EventModel;
using Torderel.Framework.Utility;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;

using Torderel.Irw;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;


namespace Torderel.Irw.SystemComponents.AppFrame.PlugIn
{
    /// <summary>
    /// An implementation of IIrwTokenProvider.
    /// </summary>
    [TokenProvider(typeof(IrwTokenProvider))]
    [IrwTypeCatalogEntry("Torderel.Irw.SystemComponents.AppFrame.IrwTokenProvider")]
    public sealed class IrwTokenProvider : TokenProviderBase<object>, IIrwTokenProvider
    {
        /// <summary>
        /// The current work item.
        /// </summary>
        private WorkItem workItem;
		/// <summary>
		/// Cached context for the context tokens. It is filled on the first read of CurrentContext,
		/// by the CurrentContext setter, or by OnMainContextChangedInAdvance.
		/// </summary>
		private Context currentContext;
		/// <summary>
		/// Looked up from WorkItem.Services on each ResolveEnvironmentToken call until a non-null
		/// service is returned, and reused after that.
		/// </summary>
		private ISpecificEnvironmentService environmentService;
		/// <summary>
		/// Filled on the first read of MainContextManager that finds the service, and reused
		/// afterwards.
		/// </summary>
		private IMainContextManager mainContextManager;
		/// <summary>
		/// Component id derivats whose help-file token gets an underscore-prefixed suffix; any
		/// other derivat yields an empty suffix.
		/// </summary>
		private readonly string[] derivateForHelpFileSuffix = new string[] { "IRW20210" };
        /// <summary>
        /// Initializes a new instance of the IrwTokenProvider.
        /// </summary>
        public IrwTokenProvider() : base(typeof(IrwTokenProvider).ToString())
        {
			// mainContextSensitive
			AddToken("irw.current.bmj", ResolveToken, false);
			// All of these go to ResolveToken and resolve to null while CurrentContext is null.
			AddToken("irw.current.bm", ResolveToken, false);
			AddToken("irw.current.BMJpath", ResolveToken, false);
			AddToken("irw.current.BMpath", ResolveToken, false);
			AddToken("irw.userIdBm", ResolveToken, false);
            AddToken("irw.current.mdtid", ResolveToken, false);

			// mainContextInsensitive
			AddToken("irw.user", ResolveToken, false);
			// The ResolveToken cases for irw.user and irw.mode never read CurrentContext, so they
			// resolve even without a main context.
			AddToken("irw.mode", ResolveToken, false);

			// Path and derivat tokens are served by ResolveEnvironmentToken and resolve to null
			// while the environment service is unavailable.
			AddToken("irw.program.datapath", ResolveEnvironmentToken, false);
			AddToken("irw.data.datapath", ResolveEnvironmentToken, false);
			AddToken("irw.progpath", ResolveEnvironmentToken, false);

			AddToken("irw.currentDerivat", ResolveEnvironmentToken, false);
			AddToken("irw.currentKnownDerivat", ResolveEnvironmentToken, false);
			AddToken("irw.programName", ResolveEnvironmentToken, false);
			AddToken("irw.programVersion", ResolveEnvironmentToken, false);
			AddToken("irw.helpfile.derivat", ResolveEnvironmentToken, false);

			AddToken("irw.appProfile", ResolveApplicationProfilesToken, false);

			// Systemfunktionen
			AddToken("irw.defaultprinter", ResolveSystemToken, false);
			// Both printer tokens are computed again from the system printer settings on every
			// resolution.
			AddToken("irw.defaultprinterduplex", ResolveSystemToken, false);

			// Veraltet
			AddToken("irw.userId", ResolveToken, false);
        }

        /// <summary>
        /// The current work item.
        /// </summary>
        /// <value>An instance of type <see cref="Torderel.Framework.WorkItemModel.WorkItem"/></value>
        /// <remarks>The work item service is resolved by service IoC.</remarks>
        [ServiceDependency(Type = typeof(WorkItem))]
        public WorkItem WorkItem
        {
            get
            {
                return workItem;
            }
            set
            {
                workItem = value;
            }
        }

        /// <summary>
        /// The current main context manager
        /// </summary>
        /// <value>An instance of type <see cref="Torderel.Irw.Kernel.IMainContextManager"/></value>
        public IMainContextManager MainContextManager
        {
            get
            {
                // Requires WorkItem to be set first. A null lookup result is not cached, so the
                // lookup repeats on the next read.
                if (mainContextManager == null)
                {
                    // Ist ein globaler Service
                    this.mainContextManager = this.workItem.Services.Get<IMainContextManager>();
                }
                
                return mainContextManager;
            }
        }

        /// <summary>
        /// The current context.
        /// </summary>
        /// <value>An instance of type <see cref="Torderel.Irw.Kernel.Context"/></value>
        public Context CurrentContext
        {
            get
            {
                if (currentContext == null)
                {
                    // Only a read with no cached context pulls MainContext. The cached value then
                    // stays until the setter or a context-change event replaces it, and a null
                    // MainContext is looked up again on the next read.
                    currentContext = MainContextManager.MainContext;
                }
                
                return currentContext;
            }
            set
            {
                currentContext = value;
            }
        }

        /// <summary>
        /// The type of the global context the token resolver needs.
        /// </summary>
        /// <value>Always <see langword="NULL"/>.</value>
        public override Type ContextType
        {
            get
            {
                // ContextType is null, and none of the resolvers here reads resolveContext or
                // parameters.
                return null;
            }
        }

        /// <summary>
        /// Resolves tokens that are general to the environment configuration.
        /// </summary>
        private string ResolveToken(string token, string parameters, object resolveContext)
        {
            // A null or empty token name is rejected by the guard before the switch.
            Guard.ArgumentNotNullOrEmptyString(token, "token");            

			switch (token)
			{
				case "irw.current.bmj":
					{
						if (this.CurrentContext == null)
						{
							return null;
						}						
						else
						{
							// Joins Consult, Client and CalendarYearOfWjBegin in invariant culture
							// with no separator. For example, Consult 10, Client 20 and
							// CalendarYearOfWjBegin 30 give "102030".
							return this.CurrentContext.Consult.ToString(CultureInfo.InvariantCulture)
							+ this.CurrentContext.Client.ToString(CultureInfo.InvariantCulture)
							+ this.CurrentContext.CalendarYearOfWjBegin.ToString(CultureInfo.InvariantCulture);
						}
					}

				case "irw.current.bm":
					{
						if (this.CurrentContext == null)
						{
							return null;
						}
						else
						{
							// Same as irw.current.bmj without the year, so Consult 10 and Client
							// 20 give "1020".
							return this.CurrentContext.Consult.ToString(CultureInfo.InvariantCulture)
							+ this.CurrentContext.Client.ToString(CultureInfo.InvariantCulture);
						}
					}

                // BugTracker: 71149
                case "irw.current.mdtid":
                    {
                        if (CurrentContext == null)
                        {
                            return null;
                        }
                        else
                        {
                            return CurrentContext.MdtId.ToString(CultureInfo.InvariantCulture);
                        }
                    }

					// Umbenannt von irwCurrentBmjPath
				case "irw.current.BMJpath":
					{
                        if(this.CurrentContext == null)
						{
							return null;
						}
						else
						{
							// The path is returned exactly as the context holds it, including
							// null.
							return this.CurrentContext.BmjPath;
						}

					}

					// Umbenannt von irwCurrentBmPath
				case "irw.current.BMpath":
					{
						if(this.CurrentContext == null)
						{
							return null;
						}
						else
						{
							return this.CurrentContext.BmPath;
						}

					}

					// Umbenannt von irwUserId
				case "irw.userId":
				case "irw.userIdFix":
					{	
						// In service mode only the plain token is replaced by the marker; the Fix
						// variant always yields the encrypted Windows user name.
						if (ApplicationInstance.IsServiceMode && token == "irw.userId")
						{
							return "_ServiceModus";
						}

						return UserNameEncryption.GetEncryptedUserName(Environment.UserName); // hier wird immer das fixe ersetzt, da ...

					}

					// Umbenannt von irwUser
					// BugTracker: 71636
				case "irw.user":
					{
						// Returns the login name unencrypted, whatever the service mode.
						return Environment.UserName; // ... dies der originale Windows-Login-Name sein muss.
					}

					// Umbenannt von irwUserIdBm
				case "irw.userIdBm":
				case "irw.userIdBmFix":
					{

						// As with irw.userId, service mode affects only the plain token;
						// irw.userIdBmFix always goes on to the context check.
						if (ApplicationInstance.IsServiceMode && token == "irw.userIdBm")
						{
							return "_ServiceModus";
						}

						if(this.CurrentContext == null)
						{
							return null;
						}
						else
						{
							// The encrypted value is computed from the current Consult and Client
							// together with the Windows user name, so it follows the main context.
							return UserNameEncryption.GetEncryptedUserNameBm(this.CurrentContext.Consult, this.CurrentContext.Client, Environment.UserName);
						}
					}

					// Umbenannt von irwProcessMode
				case "irw.mode":
					{
						// Outside service mode this yields an empty string rather than null.
						if (!ApplicationInstance.IsServiceMode)
						{ 
							return "";
						}
						else
						{
							return "_ServiceModus";
						}
					}

				default:
					{
						return null;
					}
			}
        }

        /// <summary>
        /// Resolves environment properties based tokens.
        /// </summary>
		private string ResolveEnvironmentToken(string token, string parameters, object resolveContext)
        {
            Guard.ArgumentNotNullOrEmptyString(token, "token");           

            // The service is looked up once here for all cases. While the lookup returns null,
            // every case below returns null, and the lookup is tried again on the next call.
            if(environmentService == null)
            {
            environmentService = WorkItem.Services.Get<ISpecificEnvironmentService>();               
            }

			switch (token)
			{
				case "irw.program.datapath":
					{

						if (environmentService == null)
						{
                            return null;
						}
						else
						{
							return environmentService.GetSettingsPath();
						}

					}

					// Umbenannt von irwDataPath
				case "irw.data.datapath":
					{
						if (environmentService == null)
						{ 
							return null;
						}
						else
						{ 
							return environmentService.GetCurrentDataPath();
						}

					}

					// Umbenannt von irwProgPath
				case "irw.progpath":
					{
						if (environmentService == null)
						{ 
							return null;
						}
						else
						{ 
							return environmentService.GetProgPathBasis();
						}

					}

					// Umbenannt von irwCurrentDerivat
				case "irw.currentDerivat":
					{
						if (environmentService == null)
						{ 
							return null;
						}
						else
						{ 
							return environmentService.GetComponentIdDerivat();
						}

					}

					// Umbenannt von irwCurrentKnownDerivat
				case "irw.currentKnownDerivat":
					{
						if (environmentService == null)
						{ 
							return null;
						}
						else
						{ 
							// The installed derivat is formatted with invariant culture.
							return environmentService.GetInstalledDerivat().ToString(CultureInfo.InvariantCulture);
						}

					}

					// Umbenannt von irwProgName
				case "irw.programName":
					{
						if (environmentService == null)
						{ 
							return null;
						}
						else
						{
							return environmentService.GetProductNameDerivat();
						}

					}

					// Umbenannt von irwProgVersion
				case "irw.programVersion":
					{
						if (environmentService == null)
						{
							return null;
						}
						else
						{ 
							// Removes every "V." from the version, so "V.5.2" becomes "5.2". A
							// null or empty version breaks out of the switch and yields
							// String.Empty.
							string productVersion = environmentService.GetProductVersionDerivat();
							
							if (!string.IsNullOrEmpty(productVersion))
							{
								return productVersion.Replace("V.", String.Empty);
							}
						}

						break;
					}

					// Umbenannt von irwDerivatFuerProgrammhilfedateiSuffix
				case "irw.helpfile.derivat":
					{
						if (environmentService == null)
						{ 
							return null;
						}

						string componentIdDerivat = environmentService.GetComponentIdDerivat();
						
						// Only a listed derivat gets a suffix: a listed id X gives "_X". Any other
						// id, including null, gives an empty string.
						if (derivateForHelpFileSuffix.Contains(componentIdDerivat))
						{
							return "_" + componentIdDerivat;
						}

						return String.Empty;
					}

				default:
					{
						return null;
					}
			}            

            // Reached only from irw.programVersion when the service returns no version.
            return String.Empty;
        }

        /// <summary>
        /// Resolves tokens describing the application profile (frontend handling).
        /// </summary>
        private static string ResolveApplicationProfilesToken(string token, string parameters, object resolveContext)
        {
            Guard.ArgumentNotNullOrEmptyString(token, "token");           

            switch (token)
            {
                case "irw.appProfile":
                    {
                        // "PrintProcess" and "PrintPackage" are reported as "IRW". Every other
                        // profile, including null or empty, is returned unchanged.
                        string returnValue = ApplicationInstance.Profile;

                        if (!string.IsNullOrEmpty(returnValue))
                        {
                            if (returnValue == "PrintProcess" || returnValue == "PrintPackage")
                            {
                                return "IRW";
                            }
                        }
                        
                        return returnValue;
                    }
                default:
                    {
                        return null;
                    }
            }
        }

		/// <summary>
		/// Resolves system functions (information of operating system, workstation, printer, etc...).
		/// </summary>
		private static string ResolveSystemToken(string token, string parameters, object resolveContext)
		{
            Guard.ArgumentNotNullOrEmptyString(token, "token");           

			// Initial fallback text, which every switch branch below overwrites.
			string returnValue = "nicht ermittelbar";
            
            // A new PrintDocument is created and disposed on each call, so each resolution reads
            // the current printer settings.
            using(PrintDocument pd = new PrintDocument())
            {
                if (pd != null)
                {
                    switch (token)
                    {
                        case "irw.defaultprinter":
                            returnValue = "keine Angabe";
                            // The printer name is used only when the settings report the default
                            // printer; otherwise "keine Angabe" is returned.
                            if (pd.PrinterSettings != null && pd.PrinterSettings.IsDefaultPrinter)
                            {
                                returnValue = pd.PrinterSettings.PrinterName;
                            }
                            break;
                        case "irw.defaultprinterduplex":
                            returnValue = "simplex";
                            // Reports "duplex" only if the printer can duplex and its Duplex
                            // setting is not Simplex. A duplex-capable printer set to Simplex
                            // still gives "simplex".
                            if (pd.PrinterSettings != null && pd.PrinterSettings.CanDuplex && pd.PrinterSettings.Duplex != Duplex.Simplex)
                            {
                                returnValue = "duplex";
                            }
                            break;
                        default:
                            // An unknown token yields "undefiniert" here, whereas the other
                            // resolvers return null.
                            returnValue = "undefiniert";
                            break;
                    }
                }
            }
			
            return returnValue;
		}

        /// <summary>
        /// This event handler is used to handle the MainContextChanged event notificaton.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">An instance of type ContextChangedEventArgs.</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChangedInAdvance", ThreadOption.UserInterface)]
        public void OnMainContextChangedInAdvance(object sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            Guard.ArgumentNotNull(e, "e");            

            // The cached context is replaced only when the change info flags OBChanged; otherwise
            // CurrentContext keeps its previous value.
            if (e.Data.ContextChangeInfo.OBChanged)
            {
                currentContext = e.Data.NewContext;
            }

			// RemoveToken runs for both printer tokens on every main-context change, whether or
			// not OB changed.
			RemoveToken("irw.defaultprinter");
			RemoveToken("irw.defaultprinterduplex");
        }
    }
}
