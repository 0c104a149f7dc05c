using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Licensing;
using Torderel.Framework.MicroParts.InfoDialog;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using RealTimeTracing = Torderel.Framework.Diagnostics.RealTimeTracing;

#pragma warning disable 618

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Dieses ist die WorkItem-Klasse für die Anwendungskomponente Common
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.CommonInfoDialogWorkItem", GlobalSingleton = true)]
    [ActionContext("Application")]
    public sealed class CommonInfoDialogWorkItem : ApplicationWorkItemBase
    {
        #region Constants

        /// <summary>
        /// ServiceKontakt plugin name
        /// </summary>
        private const string ServiceContactPlugIn = "Torderel.Serviceanwendungen.Kontakt.KontaktAnlage";

        /// <summary>
        /// Component IDs passed to IsComponentInstalled. The first keeps derivat 21 off the
        /// registration-manager path. The other two select the single-company branches, where they
        /// also serve as product ID and registration key object for CheckAccess.
        /// </summary>
        private const string TorderelMittelstandMitRecoproLiMaComponentId = "R0008201";
        private const string TorderelMittelstandMitReweEpLimaCompactComponentId = "R0008082";
        private const string TorderelMittelstandMitRecoproLimaCompactComponentId = "R0008802";

        /// <summary>
        /// Zaehler Kanzlei Rechnungswesen
        /// </summary>
        private const string ZaehlerKanzleiRechnungswesen = "FKT_IRW_20011";

        /// <summary>
        /// Zaehler Rechnungswesen
        /// </summary>
        private const string ZaehlerRechnungswesen = "FKT_IRW_20111";

        /// <summary>
        /// Zaehler Rechnungswesendaten Pro Lima Compact
        /// </summary>
        private const string ZaehlerRechnungswesendatenProLimaCompact = "FKT_R_0008202";

        /// <summary>
        /// Zaehler Rechnungswesen Einzelplatz Pro Lima Compact
        /// </summary>
        private const string ZaehlerRechnungswesenEinzelplatzProLimaCompact = "FKT_R_0008082";

        /// <summary>
        /// Zaehler Rechnungswesendaten Reco Pro Lima Compact
        /// </summary>
        private const string ZaehlerRechnungswesendatenRecoProLimaCompact = "FKT_R_0008802";

        #endregion

        #region Fields

        /// <summary>
        /// Supplies the derivat number, component IDs, product names, years and installation checks
        /// on which the branch choices of the info-dialog handler rest.
        /// </summary>
        private readonly ISpecificEnvironmentService environmentService;

        /// <summary>
        /// PlugIn-Manager.
        /// </summary>
        private readonly IPlugInManager plugInManager;

        /// <summary>
        /// Der am Shell-WorkItem registrierte Ressourcen-Manager
        /// </summary>
        private readonly IResourceDataManager resourceDataManager;
        /// <summary>
        /// Supplies the shell title, version, build number and image used for the application line
        /// of the dialog.
        /// </summary>
        private readonly IShellManager shellManager;
        /// <summary>
        /// Used to obtain the info dialog work item each time the Help.Info action runs.
        /// </summary>
        private readonly IWorkItemManager workItemManager;

        /// <summary>
        /// Backing field for LicenseManager; it stays null until the case-license path first needs
        /// it.
        /// </summary>
        private ILicenseManager licenseManagerFld;
        /// <summary>
        /// Cached dialog image: either a scaled 32×32 copy or the shell image itself. It is set on
        /// the first dialog call and then reused.
        /// </summary>
        private Image smallerImage;

        /// <summary>
        /// Lizenz-Manager.
        /// </summary>
        private ILicenseManager LicenseManager
        {
            // Resolved from Services on first access and kept. A null result is not cached, so the
            // lookup is repeated on the next access.
            get { return licenseManagerFld ?? (licenseManagerFld = Services.Get<ILicenseManager>()); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Der Konstruktor für die Klasse <see cref="CommonInfoDialogWorkItem"/>
        /// </summary>
        public CommonInfoDialogWorkItem([ServiceDependency] IShellManager shellManager,
                                        [ServiceDependency] IWorkItemManager workItemManager,
                                        [ServiceDependency] IResourceDataManager resourceDataManager,
                                        [ServiceDependency] ISpecificEnvironmentService environmentService,
                                        [ServiceDependency] IPlugInManager plugInManager)
        {
            // Rejects any missing dependency at construction, so the handlers below use these
            // fields without null checks.
            Guard.ArgumentNotNull(shellManager, nameof(shellManager));
            Guard.ArgumentNotNull(workItemManager, nameof(workItemManager));
            Guard.ArgumentNotNull(resourceDataManager, nameof(resourceDataManager));
            Guard.ArgumentNotNull(environmentService, nameof(environmentService));
            Guard.ArgumentNotNull(plugInManager, nameof(plugInManager));

            this.shellManager = shellManager;
            this.workItemManager = workItemManager;
            this.resourceDataManager = resourceDataManager;
            this.environmentService = environmentService;
            this.plugInManager = plugInManager;
        }

        #endregion

        #region Protected Methods

        protected override void OnDisposed()
        {
            // Releases the cached image only while not yet disposed, so a repeated OnDisposed does
            // not dispose it twice; the base call runs in every case.
            if (!IsDisposed)
            {
                if (smallerImage != null)
                {
                    smallerImage.Dispose();
                }
            }

            base.OnDisposed();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Action Target Methode für die Anzeige eines Info-Dialoges über die Anwendung.
        /// </summary>
        [ActionTarget("Help.Info")]
        [SuppressMessage("Microsoft.Maintainability",
                         "CA1502:AvoidExcessiveComplexity",
                         Justification = "Refactoring not in scope. Ticket 47190")]
        [SuppressMessage("Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling", Justification = "Refactoring not in scope. Ticket 47190")]
        public void OnActionTargetInfoDialog()
        {
            // Results of the licensing step. They keep these defaults on the case-license path,
            // which sets only isMdtActive; the FSC text further down is built only under the same
            // derivat condition that fills them.
            int fscCountDown = 0;
            bool isMdtActive = false;
            string fscRegistrationDate = string.Empty;
            string folImportInfo = string.Empty;
            string folBvcInfo = string.Empty;

            // Runs before any licensing call. Its failures are traced inside, so the dialog is
            // still shown.
            EnsureServiceContactPlugIn();

            string componentId = environmentService.GetComponentIdDerivat();
            ushort productYear = environmentService.GetUInt16ProductYear(componentId);

            // Derivat 30, or 21 without the first component, uses the registration-manager proxy.
            // The identical condition at the FSC text section decides whether the countdown is
            // shown, so both must change together.
            if ((environmentService.GetInstalledDerivat() == 21
                 && !environmentService.IsComponentInstalled(TorderelMittelstandMitRecoproLiMaComponentId))
                || environmentService.GetInstalledDerivat() == 30)
            {
                // A new proxy is added to this work item's Items on every dialog call.
                RegistrationManagerProxy regMngr = Items.AddNew<RegistrationManagerProxy>();

                // Single-company branch: derivat 30 with its compact component, or 21 with its
                // compact component. The same test is repeated for the counter name and for the
                // registered-text choice.
                if ((environmentService.GetInstalledDerivat() == 30
                     && environmentService.IsComponentInstalled(TorderelMittelstandMitReweEpLimaCompactComponentId))
                    || (environmentService.GetInstalledDerivat() == 21
                        && environmentService.IsComponentInstalled(TorderelMittelstandMitRecoproLimaCompactComponentId)))
                {
                    // Item für Einfirmenversionen
                    bool isMittelstand = (environmentService.GetInstalledDerivat() == 30);
                    // One component ID is passed as product ID, version source and registration
                    // key object, so the check targets that compact product rather than
                    // componentId.
                    string derivatIWL = isMittelstand
                                        ? TorderelMittelstandMitReweEpLimaCompactComponentId
                                        : TorderelMittelstandMitRecoproLimaCompactComponentId;

                    regMngr.CheckAccess(derivatIWL, environmentService.GetProductName(derivatIWL),
                                        environmentService.GetMainVersion(derivatIWL),
                                        derivatIWL, // RegistrierungschluesselObject
                                        productYear, 0,
                                        out fscCountDown);

                    // Normalizes the returned countdown. Zero becomes -1000, which the display
                    // step maps to the trial-ended text, and 1000 stays as the registered marker.
                    // Any other value is reduced by one and raised again before display: a
                    // returned 5 is stored as 4 and shown as 5 days. A returned -1 becomes -2 and
                    // falls to the unknown-registration text.
                    if (fscCountDown == 0)
                    {
                        fscCountDown = -1000;
                    }
                    else if (fscCountDown != 1000)
                    {
                        fscCountDown--;
                    }
                }
                else
                {
                    // Kanzlei-Version
                    regMngr.CheckAccess(componentId, environmentService.GetProductNameDerivat(), // prog_oid,Prog
                                        null, // Version
                                        null,
                                        productYear, 0,
                                        out fscCountDown);

                    // In this branch the countdown is kept as returned; the display step adds one,
                    // so a returned 5 is shown as 6. The registration date is read only for 1000
                    // and is shown only in that case.
                    if (fscCountDown == 1000)
                    {
                        regMngr.CallReadFscDateRegKey(componentId, productYear, out fscRegistrationDate);
                    }
                }

                // Any counter value above zero sets isMdtActive, which appends an asterisk to the
                // application name.
                uint number;
                if (((environmentService.GetInstalledDerivat() == 30)
                     && environmentService.IsComponentInstalled(TorderelMittelstandMitReweEpLimaCompactComponentId))
                    || ((environmentService.GetInstalledDerivat() == 21)
                        && environmentService.IsComponentInstalled(TorderelMittelstandMitRecoproLimaCompactComponentId)))
                {
                    bool isMittelstand = (environmentService.GetInstalledDerivat() == 30);
                    string counter = isMittelstand
                                     ? ZaehlerRechnungswesenEinzelplatzProLimaCompact
                                     : ZaehlerRechnungswesendatenRecoProLimaCompact;

                    // The single-company counter name is passed as both the first and second
                    // argument.
                    regMngr.CallGetMdtCounter(counter, counter, productYear, out number);
                }
                else
                {
                    // Other derivats on this path query by their derivat component ID with no
                    // second key.
                    regMngr.CallGetMdtCounter(environmentService.GetComponentIdDerivat(), null, productYear, out number);
                }

                if (0 < number)
                {
                    isMdtActive = true;
                }

                // Prüfe, ob Importierer LIQUI-Lohn installiert ist.
                if (environmentService.IsComponentInstalled("IRW03000"))
                {
                    // The product name is kept only when the component is installed; an empty
                    // string means the module is left out of the add-on list.
                    folImportInfo = environmentService.GetProductName("IRW03000");
                }

                // BV-Coach
                if (environmentService.IsComponentInstalled("R0000151"))
                {
                    // The first installed of the two components wins, so at most one name is kept
                    // here.
                    folBvcInfo = environmentService.GetProductName("R0000151");
                }
                else if (environmentService.IsComponentInstalled("R0000161"))
                {
                    folBvcInfo = environmentService.GetProductName("R0000161");
                }
            }
            else
            {
                // Framework 3.0 (bzw. ab WFC 3.8: Framework 3.8)
                try
                {
                    // Eindeutige Zähler-OID bestimmen
                    string counterOid;
                    // Maps the derivat to a case-license counter OID. Any other derivat gets an
                    // empty OID, skips the license queries and leaves isMdtActive false.
                    switch (environmentService.GetInstalledDerivat())
                    {
                        case 10:
                        case 11: // BvC Onlinedarstellung
                            counterOid = ZaehlerKanzleiRechnungswesen; // Item für Kanzlei-Versionen
                            break;

                        case 22:
                        case 23:
                            counterOid = ZaehlerRechnungswesen; // Item für Einfirmenversionen
                            break;

                        case 21:
                            counterOid = ZaehlerRechnungswesendatenProLimaCompact;
                            break;

                        default:
                            counterOid = string.Empty;
                            break;
                    }

                    if (!string.IsNullOrEmpty(counterOid))
                    {
                        // The counter is looked up under this OID with an empty second key part.
                        var featureKey = new FeatureKey(counterOid, "");

                        ICaseLicenseProvider caseLicenseProvider = LicenseManager.GetCaseLicenseProvider();
                        // Ist die Mandatenanzahl vorhanden ?
                        CheckExistenceState result = caseLicenseProvider.CheckExistence(featureKey);
                        // A null existence state leaves isMdtActive false. Otherwise the flag
                        // first takes the existence result.
                        if (result.LicenseExists.HasValue)
                        {
                            // Gibt es noch freie Zähler?
                            isMdtActive = result.LicenseExists.Value;
                            // For a yearly counter the flag is replaced by whether the product
                            // year's MaxCount is above zero. Single and monthly counters are only
                            // traced and keep the existence result, as does a failed
                            // GetCaseLicenseInfo.
                            if (isMdtActive && result.LicenseExists.HasValue)
                            {
                                CaseLicenseInfo caseLicenseInfo = caseLicenseProvider.GetCaseLicenseInfo(featureKey);
                                if (caseLicenseInfo.OperationState.Succeeded)
                                {
                                    switch (caseLicenseInfo.ConsumptionInterval)
                                    {
                                        case ConsumptionInterval.Single:
                                            RealTimeTracing.TraceEvent.Trace(
                                                "CommonInfoDialogWorkItem OnActionTargetInfoDialog Falscher Mandantenzählertyp: ConsumptionInterval.Single");
                                            break;
                                        case ConsumptionInterval.Yearly:
                                            CaseCounts caseCounts = caseLicenseProvider.GetCounts(featureKey,
                                                                                                  (uint)productYear);
                                            isMdtActive = 0 < caseCounts.MaxCount;
                                            break;
                                        case ConsumptionInterval.Monthly:
                                            RealTimeTracing.TraceEvent.Trace(
                                                "CommonInfoDialogWorkItem OnActionTargetInfoDialog Falscher Mandantenzählertyp: ConsumptionInterval.Monthly");
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in this path is only traced. The dialog is still shown, with
                    // isMdtActive as far as it was set.
                    RealTimeTracing.TraceEvent.TraceException(ex);
                    Tracer.ErrorException(TraceCategories.Default, ex);
                }
            }

            // Info-Dialog anzeigen - muss im UI-Thread passieren
            var wi = workItemManager.GetWorkItem(this, typeof(IInfoDialogWorkItem)) as IInfoDialogWorkItem;

            // Without the info dialog work item nothing is shown and only a trace entry is
            // written.
            if (wi != null)
            {
                OnShowWaitCursor(); // Warte-Cursor einblenden und merken

                string copyright = resourceDataManager.Get<string>("Torderel.Irw.AppFrame.Copyright_Text", "Torderel.Irw.Basis.AppFrame");
                copyright += resourceDataManager.Get<string>("Torderel.Irw.AppFrame.DATEVeG_Text", "Torderel.Irw.Basis.AppFrame");
                copyright += environmentService.GetCopyrightYear(componentId);

                IInfoDialogData infoData = wi.InfoData;

                // Anwendung
                if (!shellManager.ShellTitle.Contains("BV"))
                {
                    // Titles without "BV" get the version and invariant build number appended:
                    // title "App", version "5.0", build 42 gives "App 5.0, BV42". Titles that
                    // already contain "BV" are used unchanged.
                    infoData.ApplicationName = shellManager.ShellTitle + " " + shellManager.ShellVersion
                                               + ", BV" + shellManager.ShellBuildNumber.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    infoData.ApplicationName = shellManager.ShellTitle;
                }

                if (isMdtActive)
                {
                    // The asterisk marks an active client counter from either licensing path.
                    infoData.ApplicationName += "*";
                }

                // Logo nochmals skalieren und rendern, wenn es nicht die Standardgröße hät
                // Wird benötigt, weil im Framework die Logogröße gefixt auf 32 ist -> WP 28683
                if (smallerImage == null)
                {
                    // The image is scaled only when both height and width differ from 32; a 48×32
                    // image is used as it is. Since the result is cached, later changes to the
                    // shell image are not picked up.
                    if (shellManager.ShellImage != null && shellManager.ShellImage.Height != 32
                        && shellManager.ShellImage.Width != 32)
                    {
                        smallerImage = ResizeBitmap(shellManager.ShellImage, 32, 32);
                    }
                    else
                    {
                        smallerImage = shellManager.ShellImage;
                    }
                }

                infoData.ApplicationImage = smallerImage;

                if (!string.IsNullOrEmpty(copyright))
                {
                    infoData.CopyrightText = copyright;
                }

                // Component entries are filled entirely by the environment service.
                FillComponentInfos(wi.InfoData);

                // Zusatzinformation über die FSC-Registrierung der Anwendung
                if ((environmentService.GetInstalledDerivat() == 21
                     && !environmentService.IsComponentInstalled(TorderelMittelstandMitRecoproLiMaComponentId))
                    || environmentService.GetInstalledDerivat() == 30)
                {
                    // 201 DFW_REGISTRIERUNG, 202 MITTELSTAND_AUSWERTUNGEN
                    if (fscCountDown == 1000)
                    {
                        // FSC ist registriert
                        if ((environmentService.GetInstalledDerivat() == 30
                             && environmentService.IsComponentInstalled(TorderelMittelstandMitReweEpLimaCompactComponentId))
                            || (environmentService.GetInstalledDerivat() == 21
                                && environmentService.IsComponentInstalled(
                                    TorderelMittelstandMitRecoproLimaCompactComponentId)))
                        {
                            // Single-company versions only append the registered text. Office
                            // versions append the registration date read earlier, framed by two
                            // resource texts.
                            infoData.AdditionalApplicationInfo += " "
                                                                  + resourceDataManager.Get<string>(
                                                                      "Torderel.Irw.AppFrame.Registriert_Text", "Torderel.Irw.Basis.AppFrame");
                        }
                        else
                        {
                            infoData.AdditionalApplicationInfo = infoData.AdditionalApplicationInfo
                                                                 + " "
                                                                 + resourceDataManager.Get<string>(
                                                                     "Torderel.Irw.AppFrame.FscRegistDatum_Text", "Torderel.Irw.Basis.AppFrame") + " "
                                                                 + fscRegistrationDate
                                                                 + resourceDataManager.Get<string>(
                                                                     "Torderel.Irw.AppFrame.FscRegistDatumPunkt_Text", "Torderel.Irw.Basis.AppFrame");
                        }
                    }
                    else if ((0 <= fscCountDown)
                             && (fscCountDown < 32))
                    {
                        // FSC muss noch länger registriert sein
                        fscCountDown++;
                        // Countdowns from 0 to 31 are raised by one and shown as remaining trial
                        // days. The singular day text is used only when the shown value is 1.
                        infoData.AdditionalApplicationInfo = infoData.AdditionalApplicationInfo
                                                             + " "
                                                             + resourceDataManager.Get<string>(
                                                                 "Torderel.Irw.AppFrame.FscTestzeitraum_Text", "Torderel.Irw.Basis.AppFrame") + " "
                                                             + fscCountDown.ToString(CultureInfo.CurrentCulture)
                                                             + " ";

                        infoData.AdditionalApplicationInfo = infoData.AdditionalApplicationInfo
                                                             + ((1 == fscCountDown)
                                                                ? resourceDataManager.Get<string>(
                                                                    "Torderel.Irw.AppFrame.FscTestzeitraumTag_Text", "Torderel.Irw.Basis.AppFrame")
                                                                : resourceDataManager.Get<string>(
                                                                    "Torderel.Irw.AppFrame.FscTestzeitraumTage_Text", "Torderel.Irw.Basis.AppFrame"));
                    }
                    else
                    {
                        // 199 and 200 give the not-started text, -1 the not-registered text and
                        // -1000 the trial-ended text; every other value gives the
                        // unknown-registration text.
                        switch (fscCountDown)
                        {
                            case 199:
                            case 200: // Das kann auftreten, wenn die Uhr zurueckgesetzt wird
                                infoData.AdditionalApplicationInfo = infoData.AdditionalApplicationInfo
                                                                     + " "
                                                                     + resourceDataManager.Get<string>(
                                                                         "Torderel.Irw.AppFrame.FscTestzeitraumNichtGestartet_Text", "Torderel.Irw.Basis.AppFrame");
                                break;
                            case -1:
                                infoData.AdditionalApplicationInfo = infoData.AdditionalApplicationInfo
                                                                     + " " + resourceDataManager.Get<string>(
                                                                         "Torderel.Irw.AppFrame.FscNichtRegist_Text", "Torderel.Irw.Basis.AppFrame");
                                break;
                            case -1000:
                                infoData.AdditionalApplicationInfo = infoData.AdditionalApplicationInfo
                                                                     + " " + resourceDataManager.Get<string>(
                                                                         "Torderel.Irw.AppFrame.FscTestzeitraumEnde_Text", "Torderel.Irw.Basis.AppFrame");
                                break;
                            default:
                                infoData.AdditionalApplicationInfo = infoData.AdditionalApplicationInfo
                                                                     + " " + resourceDataManager.Get<string>(
                                                                         "Torderel.Irw.AppFrame.FscRegistUnknown_Text", "Torderel.Irw.Basis.AppFrame");
                                break;
                        }
                    }

                    // Zusatzmodulinformationen (für Mittelstand1-Anpassungen von Kanzleien)
                    short number = 2;
                    // The module count starts at 2 and drops by one for each empty name. With only
                    // the second module, the count is 1 and the list is its name; with both, the
                    // names are joined by ", " and the plural label is used. With none the count
                    // is 0 and nothing is appended.
                    string modules = string.Empty;

                    // Importierer Lbw
                    if (string.IsNullOrEmpty(folImportInfo))
                    {
                        number--;
                    }
                    else
                    {
                        modules = folImportInfo;
                    }

                    // BV-Coach
                    if (string.IsNullOrEmpty(folBvcInfo))
                    {
                        number--;
                    }
                    else
                    {
                        // The separator is added only when the first module's name is already in
                        // the list.
                        if (2 == number)
                        {
                            modules += ", ";
                        }

                        modules += folBvcInfo;
                    }

                    // A count of zero matches no case, so no module text is added.
                    switch (number)
                    {
                        case 1:
                            infoData.AdditionalApplicationInfo += " " + "Zusatzmodul: " + modules;
                            break;
                        case 2:
                            infoData.AdditionalApplicationInfo += " " + "Zusatzmodule: " + modules;
                            break;
                    }
                }

                // The wait cursor is reset before the dialog work item runs.
                ResetWaitCursor(); // Warte-Cursor zurücksetzen

                // Workitem aktivieren
                var wiSaveable = (WorkItem)wi;
                // Activation of the dialog work item is cancelled only while Run executes; the
                // handler is detached right after. The work item is then terminated if Run did not
                // end it, so it does not stay running after this call.
                wiSaveable.Activating += OnInfoDialogWorkItemActivating;
                wi.Run(); // Startet automatisch
                wiSaveable.Activating -= OnInfoDialogWorkItemActivating;
                if (wiSaveable.Status != WorkItemStatus.Terminated)
                {
                    wiSaveable.Terminate();
                }
            }
            else
            {
                RealTimeTracing.TraceEvent.Trace("CommonInfoDialogWorkItem OnActionTargetInfoDialog Could not get IInfoDialogWorkItem!");
            }
        }

        /// <summary>
        /// Cancels every Activating event it is attached to.
        /// </summary>
        private static void OnInfoDialogWorkItemActivating(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Action Status Methode für die Anzeige eines Info-Dialoges über die Anwendung.
        /// </summary>
        /// <param name="status">StatusCommandQueryResult-Objekt für die ActionPipes-Behandlung</param>
        [ActionStatus("Help.Info")]
        public void OnActionStatusInfoDialog(CommandStatusQueryResult status)
        {
            // A null status is ignored. Otherwise the action is set active without any further
            // condition.
            if (status != null)
            {
                ActionStatusDefault.SetActive(status);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sucht die zu der Derivat gehörigen Komponenten und befüllt den InfoDialog entsprechend.
        /// </summary>
        /// <param name="infoData">InfoData</param>
        private void FillComponentInfos(IInfoDialogData infoData)
        {
            // The whole component list comes from the environment service.
            environmentService.FillInfoDialogWithComponentInfos(infoData);
        }

        /// <summary>
        /// Skaliert die übergebene Bitmap auf die angegebenen Werte.
        /// </summary>
        /// <param name="srcBitmap">Bitmap, welche skaliert werden soll</param>
        /// <param name="width">Breite, auf welche skaliert werden soll</param>
        /// <param name="height">Höhe, auf welche skaliert werden soll</param>
        /// <returns>die skalierte Bitmap</returns>
        private static Bitmap ResizeBitmap(Image srcBitmap, int width, int height)
        {
            // The new bitmap takes the source's pixel format and resolution. The whole source
            // rectangle is drawn into width×height without keeping the aspect ratio, so 64×48
            // becomes 32×32. The Graphics is disposed even if DrawImage throws, and the caller
            // owns the returned bitmap.
            var result = new Bitmap(width, height, srcBitmap.PixelFormat);

            // resize image
            result.SetResolution(srcBitmap.HorizontalResolution, srcBitmap.VerticalResolution);
            Graphics graphics = Graphics.FromImage(result);

            try
            {
                graphics.DrawImage(srcBitmap, new Rectangle(0, 0, width, height),
                                   new Rectangle(0, 0, srcBitmap.Width, srcBitmap.Height), GraphicsUnit.Pixel);
            }
            finally
            {
                graphics.Dispose();
            }

            return result;
        }

        /// <summary>
        /// ServiceKontakt überprüfen und ggf. laden
        /// </summary>
        private void EnsureServiceContactPlugIn()
        {
            // Loads and activates the plug-in only when the application instance requests it and
            // it is not yet listed. Errors are traced and not rethrown, so the info dialog still
            // proceeds.
            try
            {
                // ServiceKontakt-PlugIn laden
                if (ApplicationInstance.EnsureServiceKontakt && !plugInManager.PlugIns.Contains(ServiceContactPlugIn))
                {
                    plugInManager.LoadPlugIn(ServiceContactPlugIn);
                    plugInManager.ActivatePlugIns();
                }
            }
            catch (Exception ex)
            {
                RealTimeTracing.TraceEvent.TraceException(ex);
                Tracer.ErrorException(TraceCategories.Default, ex);
            }
        }

        #endregion
    }
}

#pragma warning restore 618
