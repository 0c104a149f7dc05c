/*
 * Works out which of the application's known packages is installed by asking the configuration
 * database, then loads version, build, product name and path values for three components of that
 * package: basis, derivat and data. ReadConfigDb fills the protected properties that the getters
 * return. It also calls CheckDerivatSimulation, which can override the derivat values and switch
 * the package. KnownPackages must be assigned before ReadConfigDb runs. Settings, print, data,
 * import and export paths are built on first request through GetDataPath and then cached. Further
 * members fill the about dialog and cache session, administrator, terminal-server and peer-to-peer
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;

using Torderel.Irw.Kernel;
using Torderel.Framework.Environment;
using Torderel.ConfigDB;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.MicroParts.InfoDialog;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Resolves the installed package from the configuration database and exposes its versions and
    /// paths; every getter reading InstalledPackage needs ReadConfigDb to have run first.
    /// </summary>
    public class EnvironmentSpecificService : EnvironmentBasisService, ISpecificEnvironmentService
    {
        /// <summary>
        /// Candidate packages in priority order for the search in ReadConfigDb. Entry 0 is also the
        /// fallback. Only entries whose Modul equals the Package component type are checked.
        /// </summary>
        protected List<Package2ComponentId> KnownPackages { get; set; }

        /// <summary>
        /// Set by CheckDerivatSimulation to the first line of DerivatSimulation.txt, whether or not
        /// that component is installed. Nothing in this class clears it.
        /// </summary>
        protected string DerivatSimulationComponentId { get; set; }

        /// <summary>
        /// The package chosen by the search, the fallback or the simulation file. Its BasisId,
        /// DerivatId and DataId select which components are read, and most id getters dereference
        /// it without a null check.
        /// </summary>
        protected Package2ComponentId InstalledPackage { get; set; }

        /// <summary>
        /// Used only to list environment components in the about dialog. IsTerminalServer gets its
        /// manager from the work item instead.
        /// </summary>
        protected IEnvironmentManager EnvironmentManager { get; set; }

        /// <summary>
        /// Basis values, copied from the basis component in ReadConfigDb. When a simulated derivat
        /// is not installed, they are also reused as the derivat's versions.
        /// </summary>
        protected string MainVersionBasis { get; set; }
        protected string CompVersionBasis { get; set; }
        protected int BuildNumberBasis { get; set; }
        protected string ProductVersionBasis { get; set; }
        protected string ProductNameBasis { get; set; }

        /// <summary>
        /// Basis folders. If they are still empty after reading, ReadConfigDb fills them with paths
        /// relative to the working directory.
        /// </summary>
        protected string ProgPathBasis { get; set; }
        protected string ConfigPathBasis { get; set; }
        protected string LogPathBasis { get; set; }

        protected string PrintServiceMdbName { get; set; }
        protected string PrintServiceMdbVersion { get; set; }

        /// <summary>
        /// Derivat values, filled from the derivat component or the simulation file. The product
        /// name alone defaults to the basis product name.
        /// </summary>
        protected string MainVersionDerivat { get; set; }
        protected string CompVersionDerivat { get; set; }
        protected int BuildNumberDerivat { get; set; }
        protected string ProductVersionDerivat { get; set; }
        protected string ProductNameDerivat { get; set; }
        protected string ProgPathDerivat { get; set; }
        protected string ConfigPathDerivat { get; set; }

        /// <summary>
        /// Values of the data component named by InstalledPackage.DataId. On the first run they
        /// stay null or zero if that component is missing.
        /// </summary>
        protected string MainVersionData { get; set; }
        protected string CompVersionData { get; set; }
        protected int BuildNumberData { get; set; }
        protected string ProductVersionData { get; set; }
        protected string ProductNameData { get; set; }

        /// <summary>
        /// Path caches filled on first use. Each getter computes its value only while the field is
        /// null or empty, and nothing in this class resets them.
        /// </summary>
        protected string CurrentDataPath { get; set; }
        protected string CurrentImportPath { get; set; }
        protected string CurrentExportPath { get; set; }
        protected string CurrentSettingsPath { get; set; }
        protected string CurrentPrintServicePath { get; set; }

        /// <summary>
        /// Passes the configuration database manager to the base class and keeps the environment
        /// manager for the about dialog.
        /// </summary>
        public EnvironmentSpecificService(IConfigDBManager configDBManager, IEnvironmentManager environmentManager)
            : base(configDBManager)
        {
            EnvironmentManager = environmentManager;
        }

        /// <summary>
        /// Diese Methode liest das Komponenten Verzeichnis der ConfigDB, alle installierten
        /// Pakete und deren Derivate ein. Anhand der bekannten Pakete wird das zu der
        /// Anwendung gehörige Paket gesucht. Daraus ergibt sich die installierte Instanz
        /// (meist Derivat) der Anwendung. Dieser Wert wird in der Property INSTANZ
        /// zurückgegeben. Somit wird die Programmsteuerung möglich. Aus diesen Informationen
        /// ergeben sich die charakteristischen Pfade der Anwendung.
        /// </summary>
        protected virtual void ReadConfigDb()
        {
            // One trace scope spans the whole read. The ExtraTrace calls record the inputs and the
            // resulting paths in it.
            using (TraceScope ts = new TraceScope(TracingOpcodes.ReadConfigDB))
            {
                if (ConfigDB != null)
                {
                    // Cleared first, so a search that finds nothing falls through to the fallback
                    // below instead of keeping the package from a previous run.
                    InstalledPackage = null;
                    try
                    {
                        // Both strings are searched case-insensitively as substrings for each
                        // installed package's DerivatId, to choose between several installed
                        // packages.
                        string cmdLine = Environment.CommandLine;
                        string derivatId = ApplicationInstance.DerivatComponentId;
                        ts.ExtraTrace(cmdLine);
                        ts.ExtraTrace(derivatId);
                        Package2ComponentId foundPackage = null;
                        // Two passes: pass 0 checks package ids, pass 1 checks derivat components.
                        // Pass 1 runs only if pass 0 found nothing.
                        for (int x = 0; x < 2 && foundPackage == null; x++)
                        {
                            foreach (Package2ComponentId package in KnownPackages)
                            {
                                // Pass 0 keys on PackageId and pass 1 on DerivatId. The key only
                                // gates the entry and labels its trace scope; the lookups below
                                // read the package fields directly.
                                string key = (x == 0 ? package.PackageId : package.DerivatId);
                                // Only entries of type Package take part; an empty key for the
                                // current pass skips the entry.
                                if (package.Modul == (int)Package2ComponentId.ComponentType.Package && !string.IsNullOrEmpty(key))
                                {
                                    using (TraceScope scope = new TraceScope(TracingOpcodes.ReadPackage, key))
                                    {
                                        // A failing lookup for one package is logged and skipped,
                                        // so the remaining packages are still checked.
                                        try
                                        {
                                            bool isInstalled = false;
                                            if (x == 0)
                                            {
                                                // Pass 0 asks for the whole package. It counts only
                                                // when the database returns it and reports it
                                                // successfully installed.
                                                IConfigPackage cp = ConfigDB.GetPackage(package.PackageId);
                                                if (cp != null && cp.IsSuccessfullyInstalled())
                                                {
                                                    isInstalled = true;
                                                    scope.SetText("Package installed!");
                                                }
                                            }
                                            else
                                            {
                                                // Pass 1 looks up the derivat component instead,
                                                // through ReadConfigDbComponent.
                                                IConfigComponent cd = ReadConfigDbComponent(package.DerivatId);
                                                if (cd != null && cd.IsSuccessfullyInstalled())
                                                {
                                                    isInstalled = true;
                                                    scope.SetText("Derivat installed!");
                                                }
                                            }
                                            // For example, with packages A then B both installed
                                            // and B's DerivatId in the command line, A is taken
                                            // first and B replaces it. If neither DerivatId
                                            // appears, A stays. An empty DerivatId matches any
                                            // non-empty string, so such a package replaces an
                                            // earlier find.
                                            if (isInstalled)
                                            {
                                                // The first installed package wins unless a later
                                                // one's DerivatId appears in the command line or in
                                                // the application's derivat id. In that case the
                                                // later match replaces it, so the last such match in
                                                // KnownPackages wins.
                                                if (foundPackage == null || (!string.IsNullOrEmpty(cmdLine) && cmdLine.IndexOf(package.DerivatId, StringComparison.OrdinalIgnoreCase) >= 0) || (!string.IsNullOrEmpty(derivatId) && derivatId.IndexOf(package.DerivatId, StringComparison.OrdinalIgnoreCase) >= 0))
                                                {
                                                    scope.SetText("Package found!");
                                                    foundPackage = package;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Writes an exception dump and a critical trace entry,
                                            // then lets the loop move on to the next package.
                                            RealTimeTraceHelpers.DumpException(ex, ObjectId.None, ObjectId.None, GetType().FullName, null, null, false);
                                            Tracer.Critical(TraceCategories.Default, "ReadConfigDB: read package");
                                        }
                                        // Marks the per-package scope done even after a caught
                                        // exception.
                                        scope.Done();
                                    }
                                }
                            }
                        }
                        // Assigned only when the search succeeded. Otherwise InstalledPackage
                        // stays null and the fallback takes effect.
                        if (foundPackage != null)
                        {
                            InstalledPackage = foundPackage;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors outside the per-package handling, such as while reading the
                        // command line or enumerating KnownPackages, are logged here, and the
                        // fallback below still runs.
                        RealTimeTraceHelpers.DumpException(ex, ObjectId.None, ObjectId.None, GetType().FullName, null, null, false);
                        Tracer.Critical(TraceCategories.Default, "ReadConfigDB: no installedPackage");
                    }
                    // If nothing is installed or reading fails, the first known package is used,
                    // so KnownPackages must hold at least one entry.
                    if (InstalledPackage == null)
                    {
                        InstalledPackage = KnownPackages[0];
                        ts.ExtraTrace("Fallback");
                    }
                    // The basis component id is the chosen package's BasisId, via
                    // GetComponentIdBasis.
                    IConfigComponent cd2 = ReadConfigDbComponent(GetComponentIdBasis());
                    // If the basis component is missing, the basis fields keep their earlier
                    // values, which on the first run are null and zero.
                    if (cd2 != null)
                    {
                        MainVersionBasis = cd2.MainVersion;
                        BuildNumberBasis = cd2.BuildNumber;
                        CompVersionBasis = cd2.CompVersion;
                        // This writes ProductNameBasis and also ProductNameDerivat as a default.
                        // The derivat read below overwrites the derivat value when it finds a component.
                        ProductNameBasis = cd2.ProductName;
                        ProductNameDerivat = cd2.ProductName;
                        ProductVersionBasis = cd2.ProductVersion;

                        // Program and config paths come from the same component. Only the log path
                        // read is guarded, because it can throw.
                        ProgPathBasis = cd2.ProgPath;
                        ConfigPathBasis = cd2.ConfigPath;
                        try
                        {
                            LogPathBasis = cd2.LogPath; // Property wird in der IConfigDBCOM noch nicht angeboten!
                        }
                        catch (Exception)
                        {
                            // If the log path property throws, the system temp folder is used.
                            // That value is non-empty, so the relative log fallback below does not
                            // apply.
                            LogPathBasis = Path.GetTempPath();
                        }
                    }
                    // A simulation file takes precedence over the real derivat; it also may change
                    // InstalledPackage, so the data component below follows the simulated package.
                    if (!CheckDerivatSimulation())
                    {
                        // Without a simulation, the component named by InstalledPackage.DerivatId
                        // supplies all derivat fields. If it is absent, they keep their previous
                        // values, apart from the product name already taken from the basis.
                        cd2 = ReadConfigDbComponent(GetComponentIdDerivat());
                        if (cd2 != null)
                        {
                            MainVersionDerivat = cd2.MainVersion;
                            CompVersionDerivat = cd2.CompVersion;
                            BuildNumberDerivat = cd2.BuildNumber;
                            ProductNameDerivat = cd2.ProductName;
                            ProductVersionDerivat = cd2.ProductVersion;

                            ProgPathDerivat = cd2.ProgPath;
                            ConfigPathDerivat = cd2.ConfigPath;
                        }
                    }

                    // Read last, so the data component follows any package switch the simulation
                    // file caused.
                    cd2 = ReadConfigDbComponent(GetComponentIdData());
                    if (cd2 != null)
                    {
                        MainVersionData = cd2.MainVersion;
                        CompVersionData = cd2.CompVersion;
                        BuildNumberData = cd2.BuildNumber;
                        ProductNameData = cd2.ProductName;
                        ProductVersionData = cd2.ProductVersion;
                    }
                }
                else
                {
                    // Without a database no search runs, InstalledPackage keeps its previous
                    // value, and only the path fallbacks below take effect.
                    Tracer.Critical(TraceCategories.Default, "ReadConfigDB: configDB == null");
                }

                // These run even when ConfigDB is null and resolve relative to the current working
                // directory, not the executable folder.
                if (string.IsNullOrEmpty(ProgPathBasis)) // fallback online
                {
                    ProgPathBasis = Path.GetFullPath(@".");
                }
                if (string.IsNullOrEmpty(ConfigPathBasis))
                {
                    // For example, with the working directory C:\App\Bin this resolves to
                    // C:\App\TORDEREL\KONFIG\.
                    ConfigPathBasis = Path.GetFullPath(@"..\TORDEREL\KONFIG\");
                }
                if (string.IsNullOrEmpty(LogPathBasis))
                {
                    LogPathBasis = Path.GetFullPath(@"..\TORDEREL\LOG\RWApplic");
                }
                // Tracing is best effort; GetEntryAssembly can be null when hosted, and the
                // resulting exception is swallowed here.
                try
                {
                    TraceEvent.Trace(OPCode.General.AppName, ProductNameDerivat);
                    // On a first run without a database InstalledPackage is null here. The
                    // resulting exception is swallowed along with the others, and the remaining
                    // trace events are skipped.
                    TraceEvent.Trace(OPCode.General.AppId, InstalledPackage.PackageId);
                    TraceEvent.Trace(OPCode.General.AppVersion, CompVersionDerivat);

                    TraceEvent.Trace(OPCode.General.ExeFile, Path.GetFileName(Assembly.GetEntryAssembly().Location));
                    TraceEvent.Trace(OPCode.General.ExeFileVersion, Assembly.GetEntryAssembly().GetName().Version.ToString());
                }
                catch (Exception)
                {
                }

                // Records the final paths, fallbacks included. The derivat paths stay null when no
                // derivat component or simulation supplied them.
                ts.ExtraTrace(ProgPathBasis);
                ts.ExtraTrace(ConfigPathBasis);
                ts.ExtraTrace(LogPathBasis);
                
                ts.ExtraTrace(ProgPathDerivat);
                ts.ExtraTrace(ConfigPathDerivat);
                
                // Triggers and caches the data path, so a later ReadConfigDb does not refresh it
                // while CurrentDataPath stays non-empty. Without a configuration database no
                // package is known, so there is no data path to trace.
                ts.ExtraTrace(InstalledPackage != null ? GetCurrentDataPath() : null);
                
                ts.Done();
            }
        }

        /// <summary>
        /// Reloads all values, but the cached data, import, export, settings and print paths stay
        /// as they were because they are not cleared.
        /// </summary>
        public virtual void ReReadConfigDb()
        {
            using (TraceScope ts = new TraceScope(TracingOpcodes.ReReadConfigDB))
            {
                // Repeats the full read. InstalledPackage is cleared and searched again, and the
                // basis, derivat and data fields are overwritten only where a component is found.
                ReadConfigDb();
                ts.Done();
            }
        }

        /// <summary>
        /// Reads the first line of DerivatSimulation.txt next to the entry executable as a
        /// component id. Returns true only when that line is non-empty; any exception yields false.
        /// </summary>
        protected virtual bool CheckDerivatSimulation()
        {
            using (TraceScope ts = new TraceScope(TracingOpcodes.CheckDerivatSimulation))
            {
                try
                {
                    string dir = null;
                    // GetEntryAssembly can be null in some hosts. No directory is then known, and
                    // the method returns false.
                    Assembly ea = Assembly.GetEntryAssembly();
                    if (ea != null)
                    {
                        dir = Path.GetDirectoryName(ea.Location);
                    }
                    if (!string.IsNullOrEmpty(dir))
                    {
                        var filePath = Path.Combine(dir, @"DerivatSimulation.txt");
                        // Without the file there is no simulation.
                        if (File.Exists(filePath))
                        {
                            using (StreamReader sr = File.OpenText(filePath))
                            {
                                // Only the first line counts. An empty first line means no
                                // simulation, and later lines are ignored.
                                string content = sr.ReadLine();
                                if (!string.IsNullOrEmpty(content))
                                {
                                    // Within ReadConfigDb this runs only when ConfigDB is set. Any
                                    // exception from the lookup is caught below and yields false.
                                    IConfigComponent cd = ConfigDB.GetComponent(content);
                                    bool isInstalled = false;
                                    // An exception from the install check counts as not installed,
                                    // so the branch that copies the basis values runs.
                                    try
                                    {
                                        if (cd != null && cd.IsSuccessfullyInstalled())
                                        {
                                            isInstalled = true;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    if (isInstalled)
                                    {
                                        DerivatSimulationComponentId = content;

                                        MainVersionDerivat = cd.MainVersion;
                                        CompVersionDerivat = cd.CompVersion;
                                        BuildNumberDerivat = cd.BuildNumber;
                                        // The product name gets a prefix so a simulated derivat is
                                        // recognisable in the UI.
                                        ProductNameDerivat = @"Derivat Simulation " + cd.ProductName;
                                        ProductVersionDerivat = cd.ProductVersion;

                                        ProgPathDerivat = cd.ProgPath;
                                        ConfigPathDerivat = cd.ConfigPath;
                                    }
                                    else
                                    {
                                        // The id is kept even though its component is not
                                        // installed. The derivat values are then built from the
                                        // basis values.
                                        DerivatSimulationComponentId = content;

                                        MainVersionDerivat = MainVersionBasis;
                                        CompVersionDerivat = CompVersionBasis;
                                        BuildNumberDerivat = BuildNumberBasis;
                                        ProductNameDerivat = @"Derivat Simulation " + content;
                                        ProductVersionDerivat = ProductVersionBasis;

                                        // Replaces the last path segment with the simulated id,
                                        // e.g. C:\P\IRW with id X gives C:\P\X. A path with no
                                        // backslash becomes just the id.
                                        ProgPathDerivat = ProgPathBasis.Substring(0, ProgPathBasis.LastIndexOf('\\') + 1) + content;
                                        // The config path is treated the same way. A basis path
                                        // ending in a backslash keeps the whole path and appends
                                        // the id, e.g. C:\K\ with X gives C:\K\X. If ProgPathBasis
                                        // is still null at this point, which can happen because
                                        // the relative fallbacks in ReadConfigDb run later, the
                                        // exception is caught and the method returns false.
                                        ConfigPathDerivat = ConfigPathBasis.Substring(0, ConfigPathBasis.LastIndexOf('\\') + 1) + content;
                                    }
                                    // InstalledPackage changes only if a known package has exactly
                                    // this DerivatId (case-sensitive); otherwise the previous
                                    // choice stays.
                                    foreach (Package2ComponentId package in KnownPackages)
                                    {
                                        if (package.DerivatId == content)
                                        {
                                            InstalledPackage = package;
                                            break;
                                        }
                                    }
                                    // Returning true makes ReadConfigDb skip the real derivat
                                    // component, so the simulated values remain.
                                    ts.SetText("DerivatSimulation -> " + content);
                                    ts.Done();
                                    return true;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Reached when no simulation applies or any step threw.
                ts.Done();
            }
            return false;
        }

        public virtual string GetComponentIdBasisBasis()
        {
            return @"IRW12100";
        }

        /// <summary>
        /// Throws while InstalledPackage is null, that is, before ReadConfigDb has set it. The
        /// other getters that read InstalledPackage behave the same.
        /// </summary>
        public virtual string GetComponentIdBasis()
        {
            return InstalledPackage.BasisId;
        }

        /// <summary>
        /// These getters return the stored fields and read nothing themselves. The values are null
        /// or zero until ReadConfigDb has found the matching component.
        /// </summary>
        public virtual string GetMainVersionBasis()
        {
            return MainVersionBasis;
        }

        public virtual string GetCompVersionBasis()
        {
            return CompVersionBasis;
        }

        public virtual int GetBuildNumberBasis()
        {
            return BuildNumberBasis;
        }

        public virtual string GetProductNameBasis()
        {
            return ProductNameBasis;
        }

        public virtual string GetProductVersionBasis()
        {
            return ProductVersionBasis;
        }

        public virtual string GetProgPathBasis()
        {
            return ProgPathBasis;
        }

        public virtual string GetConfigPathBasis()
        {
            return ConfigPathBasis;
        }

        public virtual string GetLogPathBasis()
        {
            return LogPathBasis;
        }

        /// <summary>
        /// Settings and print-service paths use the basis component id, while data, import and
        /// export use the data component id.
        /// </summary>
        public virtual string GetSettingsPath()
        {
            // Computed on the first call from the basis component and the Einstellungen category,
            // then kept for the life of the instance.
            if (string.IsNullOrEmpty(CurrentSettingsPath))
                CurrentSettingsPath = GetDataPath(GetComponentIdBasis(), GetDataCategory(EnvironmentBaseConstants.DataCategory.Settings));
            return CurrentSettingsPath;
        }

        public virtual string GetPrintServicePath()
        {
            // Same pattern, using the Druckkomponenten category of the basis component.
            if (string.IsNullOrEmpty(CurrentPrintServicePath))
                CurrentPrintServicePath = GetDataPath(GetComponentIdBasis(), GetDataCategory(EnvironmentBaseConstants.DataCategory.Druckkomponenten));
            return CurrentPrintServicePath;
        }

        public virtual string GetPrintServiceMdbName()
        {
            return PrintServiceMdbName;
        }

        public virtual string GetPrintServiceMdbVersion()
        {
            return PrintServiceMdbVersion;
        }

        /// <summary>
        /// Like the other package getters below, this follows a package that CheckDerivatSimulation
        /// switched to.
        /// </summary>
        public virtual int GetInstalledDerivat()
        {
            return InstalledPackage.Derivat;
        }

        public virtual string GetPackageId()
        {
            return InstalledPackage.PackageId;
        }

        /// <summary>
        /// Returns the package's DerivatId, not the simulated id. If a simulated id matches no
        /// known package, this still names the derivat of the package found by the search.
        /// </summary>
        public virtual string GetComponentIdDerivat()
        {
            return InstalledPackage.DerivatId;
        }

        public virtual string GetMainVersionDerivat()
        {
            return MainVersionDerivat;
        }

        public virtual string GetCompVersionDerivat()
        {
            return CompVersionDerivat;
        }

        public virtual int GetBuildNumberDerivat()
        {
            return BuildNumberDerivat;
        }

        public virtual string GetProductNameDerivat()
        {
            return ProductNameDerivat;
        }

        public virtual string GetProductVersionDerivat()
        {
            return ProductVersionDerivat;
        }

        public virtual string GetProgPathDerivat()
        {
            return ProgPathDerivat;
        }

        public virtual string GetConfigPathDerivat()
        {
            return ConfigPathDerivat;
        }

        public virtual string GetSwsComponentId()
        {
            return InstalledPackage.LicenseId;
        }

        public virtual string GetMdtZaehlerFktName()
        {
            return InstalledPackage.MdtZaehlerFktName;
        }

        public virtual int GetProgrammEinstellungsderivatId()
        {
            return InstalledPackage.ProgrammEinstellungsderivatId;
        }

        /// <summary>
        /// Names the data component used for the data, import and export paths, for the Guid lookup
        /// and for path validation.
        /// </summary>
        public virtual string GetComponentIdData()
        {
            return InstalledPackage.DataId;
        }

        public virtual string GetMainVersionData()
        {
            return MainVersionData;
        }

        public virtual string GetCompVersionData()
        {
            return CompVersionData;
        }

        public virtual int GetBuildNumberData()
        {
            return BuildNumberData;
        }

        public virtual string GetProductNameData()
        {
            return ProductNameData;
        }

        public virtual string GetProductVersionData()
        {
            return ProductVersionData;
        }

        public virtual string GetCurrentDataPath()
        {
            // Cached after the first non-empty result. ReadConfigDb calls this at its end whenever
            // a package is set, so the first read usually fixes the path.
            if (string.IsNullOrEmpty(CurrentDataPath))
                CurrentDataPath = GetDataPath(GetComponentIdData(), GetDataCategory(EnvironmentBaseConstants.DataCategory.Data));
            return CurrentDataPath;
        }

        public virtual string GetCurrentExportPath()
        {
            if (string.IsNullOrEmpty(CurrentExportPath))
                CurrentExportPath = GetDataPath(GetComponentIdData(), GetDataCategory(EnvironmentBaseConstants.DataCategory.Export));
            return CurrentExportPath;
        }

        public virtual string GetCurrentImportPath()
        {
            if (string.IsNullOrEmpty(CurrentImportPath))
                CurrentImportPath = GetDataPath(GetComponentIdData(), GetDataCategory(EnvironmentBaseConstants.DataCategory.Import));
            return CurrentImportPath;
        }

        /// <summary>
        /// Adds the data component id and the Data category, then calls the three-argument
        /// overload.
        /// </summary>
        public virtual string GetDataPathGuid(string dncPath)
        {
            return GetDataPathGuid(dncPath, GetComponentIdData(), GetDataCategory(EnvironmentBaseConstants.DataCategory.Data));
        }

        public virtual bool IsValidDataPath(string dataPath)
        {
            // Null or empty paths return false before the overload is called, so the overload
            // never sees them.
            return !string.IsNullOrEmpty(dataPath) && IsValidDataPath(GetComponentIdData(), GetDataCategory(EnvironmentBaseConstants.DataCategory.Data), dataPath);
        }

        /// <summary>
        /// Builds the about dialog: column headers, installed packages, installed environment
        /// components, then the derivat's install date. A failing row is skipped so one bad entry
        /// cannot stop the list.
        /// </summary>
        public virtual void FillInfoDialogWithComponentInfos(IInfoDialogData infoData)
        {
            if ( infoData != null )
            {
                 // Five headers, so each row added below holds five values in the same order:
                 // name, id, version, build number as invariant text, install date.
                 infoData.ComponentColumnHeader.Add(new InfoDialogColumnHeaderData("Komponente", -1));
                 infoData.ComponentColumnHeader.Add(new InfoDialogColumnHeaderData("ID", -1));
                 infoData.ComponentColumnHeader.Add(new InfoDialogColumnHeaderData("Version", -1));
                 infoData.ComponentColumnHeader.Add(new InfoDialogColumnHeaderData("BV", -1, typeof(int)));
                 infoData.ComponentColumnHeader.Add(new InfoDialogColumnHeaderData("Installiert am", -1, typeof(DateTime)));

                // Packages whose install check returns false or throws are left out. A throwing
                // check is logged.
                var packages = ConfigDB.GetPackages();
                if ( packages != null && packages.Length > 0 )
                {
                    foreach ( IConfigPackage p in packages )
                    {
                        bool isInstalled = false;
                        try
                        {
                            isInstalled = p.IsSuccessfullyInstalled();
                        }
                        catch (Exception ex)
                        {
                            Tracer.Error(TraceCategories.Default, ex);
                        }
                        if ( isInstalled )
                        {
                            try
                            {
                                infoData.ComponentInfo.Add(
                                    new object[]
                                        {
                                            p.ProductName,
                                            p.ComponentId,
                                            p.ProductVersion,
                                            p.BuildNumber.ToString(CultureInfo.InvariantCulture),
                                            p.InstallDate
                                        });
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // Environment components are listed after all packages, with the same row layout.
                if (EnvironmentManager.AllComponents != null)
                {
                    foreach ( IComponent c in EnvironmentManager.AllComponents )
                    {
                        bool isInstalled = false;
                        try
                        {
                            isInstalled = c.IsSuccessfullyInstalled();
                        }
                        catch (Exception ex)
                        {
                            Tracer.Error(TraceCategories.Default, ex);
                        }
                        if (isInstalled)
                        {
                            try
                            {
                                // Components whose platform object is not an IConfigComponent are
                                // left out, since build number and install date come from it.
                                var cc = c.PlatformObject as IConfigComponent;
                                if (cc != null)
                                {
                                    infoData.ComponentInfo.Add(
                                        new object[]
                                            {
                                                c.Name,
                                                c.ComponentId,
                                                c.CompVersion,
                                                cc.BuildNumber.ToString(CultureInfo.InvariantCulture),
                                                cc.InstallDate
                                            });
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // The derivat component's install date is shown as extra text below the list,
                // concatenated in its default string form.
                string derivatComponentId = GetComponentIdDerivat();
                if (!string.IsNullOrEmpty(derivatComponentId))
                {
                    IConfigComponent comp = ConfigDB.GetComponent(derivatComponentId);
                    var isInstalled = false;
                    try
                    {
                        // A null comp throws here and is logged, leaving isInstalled false.
                        isInstalled = comp.IsSuccessfullyInstalled();
                    }
                    catch (Exception ex)
                    {
                        Tracer.Error(TraceCategories.Default, ex);
                    }
                    if (isInstalled)
                    {
                        infoData.AdditionalApplicationInfo = @"Installiert am " + comp.InstallDate + ".";
                    }
                }
            }
        }

        /// <summary>
        /// Version, build and paths come from the basis component, while name and product version
        /// come from the derivat.
        /// </summary>
        public virtual string GetMainVersion()
        {
            return GetMainVersionBasis();
        }
        public virtual int GetBuildNumber()
        {
            return GetBuildNumberBasis();
        }
        public virtual string GetProductName()
        {
            return GetProductNameDerivat();
        }
        public virtual string GetProductVersion()
        {
            return GetProductVersionDerivat();
        }
        public virtual string GetProgPath()
        {
            return GetProgPathBasis();
        }
        public virtual string GetConfigPath()
        {
            return GetConfigPathBasis();
        }
        public virtual string GetLogPath()
        {
            return GetLogPathBasis();
        }

        /// <summary>
        /// Returns null for a category not listed here.
        /// </summary>
        public virtual string GetDataCategory(EnvironmentBaseConstants.DataCategory category)
        {
            // Maps each category to the name passed to GetDataPath. Einstellungen is the name used
            // for settings.
            string result = null;
            switch (category)
            {
                case EnvironmentBaseConstants.DataCategory.Data:
                    result = @"Data";
                    break;
                case EnvironmentBaseConstants.DataCategory.Import:
                    result = @"Import";
                    break;
                case EnvironmentBaseConstants.DataCategory.Export:
                    result = @"Export";
                    break;
                case EnvironmentBaseConstants.DataCategory.Settings:
                    result = @"Einstellungen";
                    break;
                case EnvironmentBaseConstants.DataCategory.Druckkomponenten:
                    result = "Druckkomponenten";
                    break;
            }
            return result;
        }

        #region Terminalserver support

        /// <summary>
        /// Nullable caches: null means not yet computed. They belong to this instance, so another
        /// instance computes its own values.
        /// </summary>
        private int? sessionId = null;
        private bool? isAdmin = null;
        private bool? isWts = null;
        private bool? isPeer2Peer = null;

        /// <summary>
        /// Each of these checks is computed once per instance and cached in the nullable field.
        /// </summary>
        public virtual int GetSessionId()
        {
            if (sessionId.HasValue)
                return sessionId.Value;
            // The session of a running process does not change, so reading it once is enough.
            sessionId = Process.GetCurrentProcess().SessionId;
            return sessionId.Value;
        }

        public virtual bool IsRunningAsService()
        {
            // Session 0 is the non-interactive services session on Windows.
            return GetSessionId() == 0;
        }

        public virtual bool IsAdmin()
        {
            if (isAdmin.HasValue)
                return isAdmin.Value;
            // If no identity is returned, isAdmin stays null and is then cached as false.
            var identity = WindowsIdentity.GetCurrent();
            if (identity != null)
            {
                var principal = new WindowsPrincipal(identity);
                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            if (!isAdmin.HasValue)
                isAdmin = false;
            return isAdmin.Value;
        }

        /// <summary>
        /// The cached result ignores later workItem arguments; an environment manager or
        /// terminal-server info that is missing counts as not a terminal server.
        /// </summary>
        public virtual bool IsTerminalServer(WorkItem workItem)
        {
            if (isWts.HasValue)
                return isWts.Value;
            // workItem and its root work item must be non-null on the first call. The manager
            // comes from the root's services, not from the EnvironmentManager field.
            var envMan = workItem.RootWorkItem.Services.Get<IEnvironmentManager>();
            if( envMan != null )
            {
                var ts = envMan.GetTerminalServerInfo();
                if (ts != null)
                {
                    // Whatever IsWts reports is cached, so later calls skip the lookup.
                    isWts = ts.IsWts;
                }
            }
            if (!isWts.HasValue)
                isWts = false;
            return isWts.Value;
        }

        /// <summary>
        /// Peer to peer means no domain logon server, so it is empty, equal to this machine, or
        /// MicrosoftAccount, and also no USERDNSDOMAIN. Either value alone does not decide it.
        /// </summary>
        public virtual bool IsPeer2Peer()
        {
            if (isPeer2Peer.HasValue)
                return isPeer2Peer.Value;
            var logonServer = GetLogonServer;
            var machineName = System.Environment.MachineName;
            // For example, LOGONSERVER \\PC01 on machine PC01 with no USERDNSDOMAIN gives true.
            // The same values with USERDNSDOMAIN set give false.
            if (string.IsNullOrEmpty(logonServer)
                || string.Compare(logonServer, machineName, StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(logonServer, @"MicrosoftAccount", StringComparison.OrdinalIgnoreCase) == 0)
            {
                var dnsDomain = GetDnsDomainServer;
                if (string.IsNullOrEmpty(dnsDomain))
                    isPeer2Peer = true;
            }
            if (!isPeer2Peer.HasValue)
                isPeer2Peer = false;
            return isPeer2Peer.Value;
        }

        /// <summary>
        /// LOGONSERVER value with its leading backslashes removed, read on first access.
        /// </summary>
        string logonServer;
        bool logonServerSet;

        private string GetLogonServer
        {
            get
            {
                // The separate flag caches a null result too, so a missing variable is not read
                // again.
                if (logonServerSet)
                    return logonServer;
                logonServer = System.Environment.GetEnvironmentVariable(@"LOGONSERVER");
                // LOGONSERVER comes as \\NAME; the leading backslashes are stripped so it can be
                // compared with MachineName.
                if (logonServer != null)
                    logonServer = logonServer.TrimStart(new char[] { '\\' });
                logonServerSet = true;
                return logonServer;
            }
        }

        /// <summary>
        /// USERDNSDOMAIN value, read on first access and cached the same way, including a null
        /// result.
        /// </summary>
        string dnsDomainServer;
        bool dnsDomainServerSet;

        private string GetDnsDomainServer
        {
            get
            {
                if (dnsDomainServerSet)
                    return dnsDomainServer;
                dnsDomainServer = System.Environment.GetEnvironmentVariable(@"USERDNSDOMAIN");
                dnsDomainServerSet = true;
                return dnsDomainServer;
            }
        }

        #endregion
    }
}
