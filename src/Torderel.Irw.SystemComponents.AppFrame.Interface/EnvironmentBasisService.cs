/*
 * Answers questions about installed components and their data directories by reading a
 * configuration database, using the ConfigDB reference captured at construction. Nearly every
 * public query starts with ReadConfigDbComponent, which looks a component up by id and yields null
 * on a mismatch or error. The query then reads version, path or install properties, or walks a
 * data category's active, install, selected or available directories. GetDataPathInfoList turns
 * directories into de-duplicated info records through AddDir2EnvironmentDatapathInfoList, and
 * GetDataPathList flattens those records to plain path strings. Failures are mostly traced and
 * turned into null, empty, zero or false results rather than thrown. CompareCompVersions,
 * ConvertToUncPath and GetCDList work without the database.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using Torderel.ConfigDB;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Network;

    /// <summary>
    /// Base-Implementation of BasisEnvironmentService
    /// </summary>
    public class EnvironmentBasisService : ServiceBase, IBasisEnvironmentService
    {
        #region Properties
        /// <summary>
        /// Gets or sets the ConfigDbManager.
        /// </summary>
        /// <value>
        /// The ConfigDbManager.
        /// </value>
        public virtual IConfigDBManager ConfigDBManager { get; set; }

        /// <summary>
        /// Gets or sets the ConfigDb.
        /// </summary>
        /// <value>
        /// The ConfigDb.
        /// </value>
        public virtual IConfigDB ConfigDB { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EnvironmentBasisService" /> class.
        /// </summary>
        /// <param name="configDBManager">An instance of IConfigDBManager.</param>
        public EnvironmentBasisService(IConfigDBManager configDBManager)
        {
            // The manager is checked before use because it is the only source of the database
            // reference taken below.
            Guard.ArgumentNotNull(configDBManager, "configDBManager");

            this.ConfigDBManager = configDBManager;

            // ConfigDB is read from the manager once. Every later lookup goes through this
            // property, so a database the manager exposes later is not used unless ConfigDB is set
            // again.
            this.ConfigDB = configDBManager.ConfigDB;
        }
        #endregion

        #region ReadConfigDbComponent
        /// <summary>
        /// Read Configdb component data for applicationname 
        /// </summary>
        /// <param name="componentId">The component id to search</param>
        /// <returns>ConfigDBComponent if found</returns>
        protected virtual IConfigComponent ReadConfigDbComponent(string componentId)
        {
            // Yields null when ConfigDB is null, the id is null or empty, the lookup throws, or
            // the returned component's id differs from the requested one ignoring case. For
            // example, asking for "ABC" and getting "abc" keeps the component, but getting "ABD"
            // gives null.
            IConfigComponent configDbComponent = null;

            // The trace scope records the outcome. A component whose MainVersion is "00.00" only
            // gets a different trace text and is still returned.
            using (TraceScope scope = new TraceScope(TracingOpcodes.ReadComponent, componentId))
            {
                if ((this.ConfigDB != null) && !string.IsNullOrEmpty(componentId))
                {
                    // Get access to configDB component
                    try
                    {
                        configDbComponent = this.ConfigDB.GetComponent(componentId);
                        // The id comparison is ordinal and case-insensitive. It makes sure the
                        // caller never gets a component other than the one it asked for.
                        if (null == configDbComponent || string.Compare(configDbComponent.ComponentId, componentId, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            configDbComponent = null;
                        }
                    }
                    catch (Exception)
                    {
                        // Any lookup error is treated the same as "not found", so callers only
                        // have to test for null.
                        configDbComponent = null;
                    }
                }

                if (configDbComponent == null)
                {
                    scope.SetText("ReadConfigDBComponent: no component.");
                }
                else if (configDbComponent.MainVersion == "00.00")
                {
                    scope.SetText("ReadConfigDBComponent: MainVersion == 00.00");
                }
                else
                {
                    // Reading the product name or build number for the trace text may throw. Such
                    // a failure only changes the trace, not the returned component.
                    try
                    {
                        scope.SetText(configDbComponent.ProductNameWithVersion + " (" + configDbComponent.BuildNumber + ")");
                    }
                    catch (Exception)
                    {
                    }
                }

                scope.Done();
            }

            return configDbComponent;
        }
        #endregion

        #region GetData(Info)Path[s]
        /// <summary>
        /// Retrieves the data path of components
        /// </summary>
        /// <param name="componentId">the componentid (e.g. "IRP600L", "DMIRW100", "ORGIRW100", "LANVELOR")</param>
        /// <param name="category">The category, usually "Datenname" (e.g. "Datenname", "KOST", "Steuer_Nummer_Konverter")</param>
        /// <param name="isApplicationDataPath">Application data category</param>
        /// <returns>the path as string</returns>
        protected virtual string GetDataPath(string componentId, string category, bool isApplicationDataPath)
        {
            // The lookup order is the category's active directory first. When
            // isApplicationDataPath is true and that gives nothing, the install directory is
            // tried, then the first available directory with a non-empty path.
            string dataPath = null;

            try
            {
                // A null id or category is traced as empty text, so the trace name can always be
                // built.
                using (TraceScope scope = new TraceScope(TracingOpcodes.GetDataPath, (componentId ?? string.Empty) +  "/" + (category ?? string.Empty)))
                {
                    // An unknown id gives a null component. GetDataCategory then throws, which
                    // ends in the outer catch with a null result.
                    IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
                    IConfigDataCategory configDbCategoryData = configDbComponent.GetDataCategory(category);
                    try
                    {
                        IConfigAvailableDirectory availDir = configDbCategoryData.GetActiveDirectory();
                        dataPath = availDir.Path;
                    }
                    catch (Exception ex)
                    {
                        RealTimeTraceHelpers.DumpException(
                            ex,
                            ObjectId.None,
                            ObjectId.None,
                            this.GetType().FullName);

                        Tracer.Critical(TraceCategories.Default, "GetDataPath: no availDir (0)");
                        // For ordinary data paths, a failure to read the active directory is
                        // rethrown to the outer catch, which gives null. Application data paths
                        // continue with the fallbacks below instead.
                        if (!isApplicationDataPath)
                        {
                            throw;
                        }
                    }

                    // For ordinary data paths, an empty active-directory path is returned as it
                    // is, with no fallback.
                    if (string.IsNullOrEmpty(dataPath))
                    {
                        if (isApplicationDataPath)
                        {
                            IConfigAvailableDirectory availDir = configDbCategoryData.GetInstallDirectory();
                            dataPath = availDir.Path;

                            if (string.IsNullOrEmpty(dataPath))
                            {
                                // Only reached when the install directory has no path. The first
                                // available directory with a non-empty path wins; if none has one,
                                // dataPath keeps the last (null or empty) path seen.
                                var availDirs = configDbCategoryData.GetAvailableDirectories();
                                if ((availDirs != null) && (availDirs.Length > 0))
                                {
                                    foreach (var avDir in availDirs)
                                    {
                                        dataPath = avDir.Path;

                                        if (!string.IsNullOrEmpty(dataPath))
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The resolved path, possibly null or empty, becomes the trace text.
                    scope.SetText(dataPath);
                    scope.Done();
                }
            }
            catch (Exception ex)
            {
                // Lookup errors, the rethrow above and failures in the fallback directories all
                // end here. dataPath then keeps whatever was assigned before the failure, usually
                // null.
                RealTimeTraceHelpers.DumpException(
                    ex,
                    ObjectId.None,
                    ObjectId.None,
                    this.GetType().FullName);

                Tracer.Critical(TraceCategories.Default, "GetDataPath: no availDir");
            }

            return dataPath;
        }

        /// <summary>
        /// Retrieves the data path infolist of components
        /// </summary>
        /// <param name="componentId">the componentid (e.g. "IRP600L", "DMIRW100", "ORGIRW100", "LANVELOR")</param>
        /// <param name="category">The category, usually "Datenname" (e.g. "Datenname", "KOST", "Steuer_Nummer_Konverter")</param>
        /// <returns>the Environment datapath infolist as service result</returns>
        public virtual ServiceResultValueBase<IEnvironmentDatapathInfoList> GetDataPathInfoList(string componentId, string category)
        {
            // The default uses selected directories only, with no fallback to available
            // directories.
            return this.GetDataPathInfoList(componentId, category, false);
        }

        /// <summary>
        /// Retrieves the data path infolist of components
        /// </summary>
        /// <param name="componentId">the componentid (e.g. "IRP600L", "DMIRW100", "ORGIRW100", "LANVELOR")</param>
        /// <param name="category">The category, usually "Datenname" (e.g. "Datenname", "KOST", "Steuer_Nummer_Konverter")</param>
        /// <param name="onEmptyListGetAvailDirs">Option for behaviour in emty list situation</param>
        /// <returns>the Environment datapath infolist as service result</returns>
        public virtual ServiceResultValueBase<IEnvironmentDatapathInfoList> GetDataPathInfoList(string componentId, string category, bool onEmptyListGetAvailDirs)
        {
            // The result wrapper is created around the list before any lookup. Success and failure
            // therefore return the same wrapper, holding whatever entries were added.
            IEnvironmentDatapathInfoList infolist = new EnvironmentDatapathInfoSmartList();
            ServiceResultValueBase<IEnvironmentDatapathInfoList> serviceResult = new ServiceResultValueBase<IEnvironmentDatapathInfoList>(infolist);

            try
            {
                using (TraceScope scope = new TraceScope(TracingOpcodes.GetDataPathInfoList, (componentId ?? string.Empty) + "/" + (category ?? string.Empty)))
                {
                    IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
                    IConfigDataCategory configDbCategoryData = configDbComponent.GetDataCategory(category);
                    // Selected directories are the normal source. Each one goes through
                    // AddDir2EnvironmentDatapathInfoList, which skips duplicates and unavailable
                    // directories.
                    IConfigSelectedDirectory[] selDirs = configDbCategoryData.GetSelectedDirectories();

                    // The fallback runs only when requested and no directory is selected. All
                    // available directories are added, then the install directory. Because
                    // duplicates are skipped, the install directory appears only if its path is
                    // not already listed: available paths A and B plus install path A give entries
                    // A and B.
                    if (onEmptyListGetAvailDirs
                        && ((selDirs == null) || (selDirs.Length == 0)))
                    {
                        scope.ExtraTrace("GetDataPathInfoList: no Dirs -> Fallback on AvailDirs!");
                        IConfigAvailableDirectory[] availDirs = configDbCategoryData.GetAvailableDirectories();
                        int availDirCnt = 0;
                        if (availDirs != null && availDirs.Length > 0)
                        {
                            foreach (IConfigAvailableDirectory availDir in availDirs)
                            {
                                AddDir2EnvironmentDatapathInfoList(scope, ref availDirCnt, infolist, availDir, null);
                            }
                        }

                        IConfigAvailableDirectory instDir = configDbCategoryData.GetInstallDirectory();
                        // The install directory shares the counter with the available ones, so
                        // after n available directories it is traced as AvailDir n+1. A null
                        // install directory is only traced as a missing parameter.
                        AddDir2EnvironmentDatapathInfoList(scope, ref availDirCnt, infolist, instDir, null);
                    }
                    else
                    {
                        // Without the fallback, selDirs is iterated as it is. A null array raises
                        // an exception that the outer catch turns into an empty result.
                        int selDirCnt = 0;
                        foreach (IConfigSelectedDirectory selDir in selDirs)
                        {
                            AddDir2EnvironmentDatapathInfoList(scope, ref selDirCnt, infolist, null, selDir);
                        }
                    }

                    scope.Done();
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and swallowed, and the wrapper still carries any entries added
                // before the failure.
                RealTimeTraceHelpers.DumpException(
                    ex,
                    ObjectId.None,
                    ObjectId.None,
                    this.GetType().FullName);

                Tracer.Critical(TraceCategories.Default, "GetDataPathInfoList: no Dirs");
            }

            return serviceResult;
        }

        /// <summary>
        /// Adds one directory to pthList as a new info record. Callers pass either an available or
        /// a selected directory; a selected one is resolved to its available directory. An entry is
        /// added only if the directory reports itself available, has a non-empty Path, and no
        /// existing entry has the same Datapath. Skips and access errors are traced under a
        /// numbered title rather than thrown.
        /// </summary>
        private static void AddDir2EnvironmentDatapathInfoList(
            TraceScope scope,
            ref int dirCnt,
            IEnvironmentDatapathInfoList pthList,
            IConfigAvailableDirectory availDir,
            IConfigSelectedDirectory selDir)
        {
            Guard.ArgumentNotNull(scope, "scope");

            // Push counter
            dirCnt++;

            // Build title
            string title = (selDir != null ? "SelDir" : (availDir != null ? "AvailDir" : "?Dir")) + dirCnt;

            // The counter is advanced before any check, so skipped directories still use up a
            // number. A title such as "SelDir3" marks the third input, not the third added entry,
            // and the selected directory decides the title when both are given.
            if ((pthList != null)
                && ((availDir != null) || (selDir != null)))
            {
                try
                {
                    if (availDir == null)
                    {
                        availDir = selDir.AvailableDirectory;
                    }

                    // origPath is used only in trace text. It is the local Path, else the PathDnc
                    // value, else "?" when no available directory could be resolved.
                    string origPath = availDir == null ? "?" : (!string.IsNullOrEmpty(availDir.Path) ? availDir.Path : availDir.PathDnc);

                    // Both availability and a non-empty local path are required. A directory with
                    // only a PathDnc value is traced as not available and not added.
                    if ((availDir != null)
                        && availDir.IsAvailable()
                        && !string.IsNullOrEmpty(availDir.Path))
                    {
                        string ap = availDir.Path;

                        {
                            // When it's not a duplicate dir add them to result list
                            foreach (IEnvironmentDatapathInfo info in pthList)
                            {
                                // Duplicates are checked against the Datapath values already
                                // added, ignoring case under the current culture. The first
                                // occurrence wins, and a later one returns without touching the
                                // list.
                                if (0 == string.Compare(info.Datapath, ap, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    scope.ExtraTrace(title + ": " + origPath + " already in List!");
                                    return;
                                }
                            }

                            IEnvironmentDatapathInfo pinfo = pthList.NewEnvironmentDatapathInfo();
                            pinfo.Datapath = ap;

                            pinfo.DatapathDnc = availDir.PathDnc;

                            pinfo.DatapathDescription = availDir.Description;
                            pinfo.ComponentID = availDir.ComponentId;
                            pinfo.DataCategory = availDir.DataCategory;
                            pinfo.MachineName = availDir.MachineName;
                            // Boolean directory flags are stored in the record as 1 or 0.
                            pinfo.IsAvailable = availDir.IsAvailable() ? 1 : 0;
                            pinfo.IsVisible = availDir.IsVisible() ? 1 : 0;
                            pinfo.IsInstallDirectory = availDir.IsInstallDirectory ? 1 : 0;

                            // Remote defaults to 0. For selected directories, the database's
                            // locality flag decides. For bare available directories, the entry is
                            // remote only when both machine names are known and differ ignoring
                            // case: "SRV1" against "ws7" gives 1, while an empty directory machine
                            // name gives 0. Any error here keeps 0.
                            pinfo.IsRemoteDirectory = 0;
                            try
                            {
                                if (selDir != null)
                                {
                                    pinfo.IsRemoteDirectory = selDir.AvailableDirectoryIsLocal ? 0 : 1;
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(availDir.MachineName)
                                        && !string.IsNullOrEmpty(System.Environment.MachineName)
                                        && (string.Compare(availDir.MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase) != 0))
                                    {
                                        pinfo.IsRemoteDirectory = 1;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }

                            try
                            {
                                // The directory's Id text is parsed as a Guid. If parsing fails,
                                // DatapathId keeps whatever the new record already holds, and the
                                // entry is still added.
                                pinfo.DatapathId = new Guid(availDir.Id);
                            }
                            catch (Exception)
                            {
                            }

                            pthList.Add(pinfo);

                            scope.ExtraTrace(title + ": " + origPath + " added!");
                        }
                    }
                    else
                    {
                        if (availDir == null)
                        {
                            scope.ExtraTrace(title + ": no AvailableDirectory!");
                        }
                        else
                        {
                            scope.ExtraTrace(title + ": " + origPath + " not available!");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Access errors, for example from IsAvailable or from resolving a selected
                    // directory, leave the list unchanged. They are traced with the exception
                    // message, or with empty text when there is none.
                    scope.ExtraTrace(title + ": Exception on access (" + ((ex != null && !string.IsNullOrEmpty(ex.Message)) ? ex.Message : string.Empty) + ")!)");
                    Tracer.Critical(TraceCategories.Default, "GetDataPathInfoList: problems with dir access!");
                }
            }
            else
            {
                // Reached when pthList is null or neither directory was given, as with a null
                // install directory in the fallback of GetDataPathInfoList.
                scope.ExtraTrace(title + ": missing parameter!");
            }
        }
        #endregion

        #region ReadInstalledComponentData
        /// <summary>
        /// Retrieves all IRW installation data
        /// </summary>
        /// <param name="componentId">The componentid (e.g. "IRP600L", "DMIRW100", "ORGIRW100", "LANVELOR")</param>
        /// <returns>IrwInfolist as ServiceResult</returns>
        public virtual ServiceResultValueBase<IEnvironmentIrwList> ReadInstalledComponentData(string componentId)
        {
            // Returns a list with at most one entry. The entry is added only when the component
            // exists and reports a successful installation; otherwise the list is empty.
            IEnvironmentIrwList infolist = new EnvironmentIrwSmartList();
            ServiceResultValueBase<IEnvironmentIrwList> serviceResult = new ServiceResultValueBase<IEnvironmentIrwList>(infolist);

            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            if ((configDbComponent != null) && configDbComponent.IsSuccessfullyInstalled())
            {
                try
                {
                    // Add required setup information
                    IEnvironmentIrw irw = new EnvironmentIrwSmart();
                    // The record takes the requested componentId as passed, not the id stored in
                    // the database, which may differ in case.
                    irw.ComponentID = componentId;
                    irw.MainVersion = configDbComponent.MainVersion;
                    irw.CompVersion = configDbComponent.CompVersion;
                    irw.ProductVersion = configDbComponent.ProductVersion;
                    irw.ProductName = configDbComponent.ProductName;

                    try
                    {
                        // The three path properties are read in separate try blocks, so a failure
                        // reading one path leaves the other two set.
                        irw.ProgPath = configDbComponent.ProgPath;
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        irw.ConfigPath = configDbComponent.ConfigPath;
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        irw.LogPath = configDbComponent.LogPath;
                    }
                    catch (Exception)
                    {
                    }

                    // A failure in the version or name properties above skips this Add, leaving
                    // the list empty.
                    infolist.Add(irw);
                }
                catch (Exception)
                {
                }
            }

            return serviceResult;
        }

        /// <summary>
        /// Determines whether [is component installed] [the specified component id].
        /// </summary>
        /// <param name="componentId">The component id.</param>
        /// <returns>
        ///   <c>true</c> if [is component installed] [the specified component id]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsComponentInstalled(string componentId)
        {
            // The one-argument form also requires a successful installation, not just presence in
            // the database.
            return this.IsComponentInstalled(componentId, true);
        }

        /// <summary>
        /// Determines whether [is component installed] [the specified component id].
        /// </summary>
        /// <param name="componentId">The component id.</param>
        /// <param name="checkForSuccessfullyInstallation">Check for successfully installation.</param>
        /// <returns>
        ///   <c>true</c> if [is component installed] [the specified component id]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsComponentInstalled(string componentId, bool checkForSuccessfullyInstallation)
        {
            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            // With the check disabled, mere presence of a matching component in the database
            // counts as installed.
            return (configDbComponent != null) && (!checkForSuccessfullyInstallation || (configDbComponent.IsSuccessfullyInstalled() == true));
        }

        /// <summary>
        /// Get mainversion of irw component
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <returns>Mainversion as string</returns>
        public virtual string GetMainVersion(string componentId)
        {
            string version = null;

            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            try
            {
                // In this and the following simple getters, an unknown component gives null, and a
                // property that throws also gives null.
                version = configDbComponent == null ? null : configDbComponent.MainVersion;
            }
            catch (Exception)
            {
            }

            return version;
        }

        /// <summary>
        /// Get productversion of irw component
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <returns>Productversion as string</returns>
        public virtual string GetProductVersion(string componentId)
        {
            string version = null;

            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            try
            {
                version = configDbComponent == null ? null : configDbComponent.ProductVersion;
            }
            catch (Exception)
            {
            }

            return version;
        }

        /// <summary>
        /// Get BuildNumber of irw component (or subcomponent)
        /// </summary>
        /// <param name="componentId">The componentId to read (e.g. IRP600L or IRP600L.IRW)</param>
        /// <returns>BuildNumber as int</returns>
        public virtual int GetBuildNumber(string componentId)
        {
            int buildnumber = 0;

            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            try
            {
                // A result of 0 means an unknown component, an unreadable build number, or a
                // stored value of 0.
                buildnumber = configDbComponent == null ? 0 : configDbComponent.BuildNumber;
            }
            catch (Exception)
            {
            }

            return buildnumber;
        }

        /// <summary>
        /// Get name of irw component
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <returns>Productname as string</returns>
        public virtual string GetProductName(string componentId)
        {
            string prodname = null;

            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            try
            {
                prodname = configDbComponent == null ? null : configDbComponent.ProductName;
            }
            catch (Exception)
            {
            }

            return prodname;
        }

        /// <summary>
        /// Get productyear of irw component
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <returns>Productyear as string</returns>
        public virtual string GetStringProductYear(string componentId)
        {
            // Reads the entry "Produktjahr" under key "Installation" in the component's machine
            // install section. Returns an empty string when the key or entry is missing or any
            // step throws, including for an unknown component. A non-string entry value becomes
            // null through the as cast.
            string geschaeftsjahrInstallation = string.Empty;

            try
            {
                IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);

                IConfigKey configKeyMachine = configDbComponent.GetAppSectionMachine(ConfigKeySection.Install);
                if (configKeyMachine.ExistsKey("Installation"))
                {
                    IConfigKey configKeyInstallation = configKeyMachine.GetKey("Installation");
                    if (configKeyInstallation.ExistsEntry("Produktjahr"))
                    {
                        IConfigEntry configEntry = configKeyInstallation.GetEntry("Produktjahr");

                        geschaeftsjahrInstallation = configEntry.Value as string;
                    }
                }
            }
            catch
            {
                Tracer.Critical(TraceCategories.Default, "ReadConfigDB: no DataBasePath");
            }

            return geschaeftsjahrInstallation;
        }

        /// <summary>
        /// Get productyear of irw component
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <returns>Productyear as ushort</returns>
        public virtual ushort GetUInt16ProductYear(string componentId)
        {
            string geschaeftsjahrInstallation = this.GetStringProductYear(componentId);

            ushort productYear = 0;
            // Only four-character strings are parsed, so "98" or "12345" give 0. A four-character
            // non-number also gives 0, because TryParse sets the output to zero on failure.
            if (geschaeftsjahrInstallation.Length == 4)
            {
                ushort.TryParse(geschaeftsjahrInstallation, out productYear);
            }

            return productYear;
        }

        /// <summary>
        /// Get copyright years of torderel products
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <returns>Copyright years as string</returns>
        public virtual string GetCopyrightYear(string componentId)
        {
            // The built-in range is kept when the component is unknown, the read throws, or the
            // stored value is empty. Stored values have " - " collapsed to "-", so "A - B" becomes
            // "A-B".
            string copyrightYear = "2007-2011";
            try
            {
                IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
                copyrightYear = configDbComponent.CopyrightYear;
                if (!string.IsNullOrEmpty(copyrightYear))
                {
                    copyrightYear = copyrightYear.Replace(" - ", "-");
                }
                else
                {
                    copyrightYear = "2007-2011";
                }
            }
            catch (Exception exc)
            {
                // An exception during the read leaves the default in place, because the assignment
                // never happened. It is logged at error level rather than critical.
                Tracer.Error(TraceCategories.Default, exc);
            }

            return copyrightYear;
        }

        /// <summary>
        /// Get programpath of irw component
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <returns>ProgPath as string</returns>
        public virtual string GetProgPath(string componentId)
        {
            string path = null;

            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            try
            {
                // A null path means an unknown component or a throwing property. The two cases
                // cannot be told apart from the result.
                path = configDbComponent == null ? null : configDbComponent.ProgPath;
            }
            catch (Exception)
            {
            }

            return path;
        }

        /// <summary>
        /// Get configpath of irw component
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <returns>ConfigPath as string</returns>
        public virtual string GetConfigPath(string componentId)
        {
            string path = null;

            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            try
            {
                path = configDbComponent == null ? null : configDbComponent.ConfigPath;
            }
            catch (Exception)
            {
            }

            return path;
        }

        /// <summary>
        /// Get LogPath of irw component
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <returns>LogPath as string</returns>
        public virtual string GetLogPath(string componentId)
        {
            string path = null;

            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            try
            {
                path = configDbComponent == null ? null : configDbComponent.LogPath;
            }
            catch (Exception)
            {
            }

            return path;
        }

        /// <summary>
        /// Get startinfo of irw component
        /// </summary>
        /// <param name="componentId">The componentId to read</param>
        /// <param name="name">Name of the startInfo</param>
        /// <returns>Startinfo as string</returns>
        public virtual string GetStartInfo(string componentId, string name)
        {
            string startInfo = null;
            // An empty name returns null without touching the database.
            if (!string.IsNullOrEmpty(name))
            {
                IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
                try
                {
                    // The name is passed to the component as it is. Any exception from that lookup
                    // gives null.
                    startInfo = configDbComponent == null ? null : configDbComponent.GetStartInfo(name);
                }
                catch (Exception)
                {
                }
            }

            return startInfo;
        }

        /// <summary>
        /// Retrieves the datapath of components
        /// </summary>
        /// <param name="componentId">the componentid (e.g. "IRP600L", "DMIRW100", "ORGIRW100", "LANVELOR")</param>
        /// <param name="category">The category, usually "Datenname" (e.g. "Datenname", "KOST", "Steuer_Nummer_Konverter")</param>
        /// <returns>the path as string</returns>
        public virtual string GetDataPath(string componentId, string category)
        {
            // This public form resolves an ordinary data path, so a missing active directory gives
            // null instead of falling back to other directories.
            return this.GetDataPath(componentId, category, false);
        }

        /// <summary>
        /// Retrieves the datapath list of components
        /// </summary>
        /// <param name="componentId">the componentid (e.g. "IRP600L", "DMIRW100", "ORGIRW100", "LANVELOR")</param>
        /// <param name="category">The category, usually "Datenname" (e.g. "Datenname", "KOST", "Steuer_Nummer_Konverter")</param>
        /// <returns>the path as string list</returns>
        public virtual List<string> GetDataPathList(string componentId, string category)
        {
            // The default has no fallback to available directories when none are selected.
            return this.GetDataPathList(componentId, category, false);
        }

        /// <summary>
        /// Retrieves the datapath list of components
        /// </summary>
        /// <param name="componentId">the componentid (e.g. "IRP600L", "DMIRW100", "ORGIRW100", "LANVELOR")</param>
        /// <param name="category">The category, usually "Datenname" (e.g. "Datenname", "KOST", "Steuer_Nummer_Konverter")</param>
        /// <param name="onEmptyListGetAvailDirs">Option for behaviour in emty list situation</param>
        /// <returns>the path as string list</returns>
        public virtual List<string> GetDataPathList(string componentId, string category, bool onEmptyListGetAvailDirs)
        {
            // The list follows the order of GetDataPathInfoList and so holds distinct paths. It is
            // empty when that call found nothing or failed.
            List<string> dataPathList = new List<string>();

            try
            {
                using (TraceScope scope = new TraceScope(TracingOpcodes.GetDataPathList, (componentId ?? string.Empty) + "/" + (category ?? string.Empty)))
                {
                    var ppiList = this.GetDataPathInfoList(componentId, category, onEmptyListGetAvailDirs);

                    foreach (var info in ppiList.Value)
                    {
                        // Only Datapath is kept; the record's other fields, such as PathDnc or the
                        // Guid, are dropped.
                        dataPathList.Add(info.Datapath);
                    }

                    scope.Done();
                }
            }
            catch (Exception ex)
            {
                RealTimeTraceHelpers.DumpException(
                    ex,
                    ObjectId.None,
                    ObjectId.None,
                    this.GetType().FullName);

                Tracer.Critical(TraceCategories.Default, "GetDataPathList: no Dirs");
            }

            return dataPathList;
        }
        #endregion

        #region GetUncPath
        /// <summary>
        /// Convert a normal Path "c:\verz\sub" into a network path "\\siserver\freigabe\verz\sub"
        /// </summary>
        /// <param name="componentId">the componentid (e.g. "IRP600L", "DMIRW100", "ORGIRW100", "LANVELOR")</param>
        /// <param name="category">The category, usually "Datenname" (e.g. "Datenname", "KOST", "Steuer_Nummer_Konverter")</param>
        /// <param name="dataPath">The original datapath</param>
        /// <returns>the dnc path as string</returns>
        public virtual string GetUncPathFromDataPath(string componentId, string category, string dataPath)
        {
            // Null or empty input returns null. Otherwise, the first selected directory whose
            // local Path equals dataPath (ordinal, ignoring case) supplies its stored PathDnc,
            // which is returned directly even if empty. With no match, the path is converted
            // through ConvertToUncPath.
            string dncPath = null;

            if (string.IsNullOrEmpty(dataPath))
            {
                return dncPath;
            }

            try
            {
                IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
                IConfigDataCategory configDbCategoryData = configDbComponent.GetDataCategory(category);
                IConfigSelectedDirectory[] configDirs = configDbCategoryData.GetSelectedDirectories();

                foreach (IConfigSelectedDirectory configDir in configDirs)
                {
                    try
                    {
                        // A selected directory whose AvailableDirectory cannot be read is skipped
                        // rather than ending the search.
                        if (0 == string.Compare(dataPath, configDir.AvailableDirectory.Path, StringComparison.OrdinalIgnoreCase))
                        {
                            dncPath = configDir.AvailableDirectory.PathDnc;
                            return dncPath;
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

                // Only reached when nothing matched, because a match returns from inside the loop.
                if (string.IsNullOrEmpty(dncPath))
                {
                    dncPath = this.ConvertToUncPath(dataPath);
                }
            }
            catch (Exception ex)
            {
                // An unknown component or category, or a null selected-directory array, ends here
                // with a null result.
                RealTimeTraceHelpers.DumpException(
                    ex,
                    ObjectId.None,
                    ObjectId.None,
                    this.GetType().FullName);

                Tracer.Critical(TraceCategories.Default, "GetUncPathFromDataPath: no Dirs");
            }

            return dncPath;
        }

        /// <summary>
        /// Convert a normal Path "c:\verz\sub" into a network path "\\siserver\freigabe\verz\sub"
        /// </summary>        
        /// <param name="path">The original path</param>
        /// <returns>the dns path as string</returns>
        public virtual string ConvertToUncPath(string path)
        {
            // Only paths that the network layer recognizes as network paths are converted. Local
            // paths, empty input, and any failure creating the network instance or converting give
            // null. A new network instance is created on every call.
            string dncPath = null;

            if (string.IsNullOrEmpty(path))
            {
                return dncPath;
            }

            if (string.IsNullOrEmpty(dncPath))
            {
                try
                {
                    INetwork network = NetworkFactory.CreateNetworkInstance();
                    if (network.IsNetPath(path))
                    {
                        dncPath = network.ConvertToDnc(path, false);
                    }
                }
                catch
                {
                    dncPath = null;
                }
            }

            return dncPath;
        }
        #endregion

        #region other
        /// <summary>
        /// Get the guid of a AvailableDirectory 
        /// </summary>
        /// <param name="dncPath">Path to compare. It may contain variables</param>
        /// <param name="componentId">the componentid (e.g. "IRP600L", "DMIRW100", "ORGIRW100", "LANVELOR")</param>
        /// <param name="category">The category, usually "Datenname" (e.g. "Datenname", "KOST", "Steuer_Nummer_Konverter")</param>
        /// <returns>the guid as string</returns>
        public virtual string GetDataPathGuid(string dncPath, string componentId, string category)
        {
            // The given path is compared with each selected directory's local Path (ordinal,
            // ignoring case), and the first match's Id is returned. With no match, the database is
            // asked directly by path, component and category. An unknown component throws at
            // GetDataCategory before that fallback, so the result is then null.
            string dataPathDirGuid = null;

            try
            {
                IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
                IConfigDataCategory configDbCategoryData = configDbComponent.GetDataCategory(category);
                IConfigSelectedDirectory[] configDirs = configDbCategoryData.GetSelectedDirectories();

                foreach (IConfigSelectedDirectory configDir in configDirs)
                {
                    try
                    {
                        if (0 == string.Compare(dncPath, configDir.AvailableDirectory.Path, StringComparison.OrdinalIgnoreCase))
                        {
                            dataPathDirGuid = configDir.AvailableDirectory.Id;
                            break;
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

                if (string.IsNullOrEmpty(dataPathDirGuid))
                {
                    // The fallback uses this.ConfigDB directly. A null answer leaves the result
                    // null.
                    IConfigAvailableDirectory availableDirectory = this.ConfigDB.GetAvailableDirectory(dncPath, componentId, category);
                    if (null != availableDirectory)
                    {
                        dataPathDirGuid = availableDirectory.Id;
                    }
                }
            }
            catch (Exception ex)
            {
                RealTimeTraceHelpers.DumpException(
                    ex,
                    ObjectId.None,
                    ObjectId.None,
                    this.GetType().FullName);

                Tracer.Critical(TraceCategories.Default, "GetDataPathGuid: no Dirs");
            }

            return dataPathDirGuid;
        }

        /// <summary>
        /// Determines whether [is valid data path] [the specified component id].
        /// </summary>
        /// <param name="componentId">The component id.</param>
        /// <param name="category">The category.</param>
        /// <param name="dataPath">The data path.</param>
        /// <returns>
        ///   <c>true</c> if [is valid data path] [the specified component id]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsValidDataPath(string componentId, string category, string dataPath)
        {
            // All three arguments must be non-empty; otherwise the method returns false without a
            // lookup.
            if (!string.IsNullOrEmpty(componentId) && !string.IsNullOrEmpty(category) && !string.IsNullOrEmpty(dataPath))
            {
                try
                {
                    IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
                    if (configDbComponent != null)
                    {
                        IConfigDataCategory configDbCategoryData = configDbComponent.GetDataCategory(category);
                        if (configDbCategoryData != null)
                        {
                            // A path is valid when it contains the category's fixed part joined
                            // with the component's data directory, anywhere and ignoring case. For
                            // example, "X:\Base" and "Data" give "X:\Base\Data", so
                            // "x:\base\data\Client" is valid and "X:\Other" is not. Path.Combine
                            // returns DataDir alone if DataDir is rooted.
                            string dataDir = Path.Combine(configDbCategoryData.FixedPathPart, configDbComponent.DataDir);
                            return dataPath.IndexOf(dataDir, StringComparison.OrdinalIgnoreCase) >= 0;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Reached for empty arguments, an unknown component or category, and any exception,
            // such as Path.Combine rejecting a null part.
            return false;
        }

        /// <summary>
        /// Retrieves a list of CD-Drives
        /// </summary>
        /// <returns>List of CDDrives</returns>
        public virtual List<string> GetCDList()
        {
            // Collects the root directory text, such as "D:\", of every drive the system reports
            // as a CD-ROM. The list is empty when there are none. Errors from DriveInfo.GetDrives
            // are not caught here.
            List<string> cdDriveList = new List<string>();

            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in allDrives)
            {
                if (drive.DriveType == DriveType.CDRom)
                {
                    cdDriveList.Add(drive.RootDirectory.ToString());
                }
            }

            return cdDriveList;
        }

        /// <summary>
        /// Compare les versions du composant spécifié avec celle à comparer.
        /// </summary>
        /// <param name="componentId">Le componentId à lire</param>
        /// <param name="versionToCompare">La version à comparer avec  </param>
        /// <returns>0 si les versions sont identiques ou si une erreur s'est produite, 1 si la version récupérée depuis configdb est plus récente 
        /// et -1 si la version récupérée depuis configdb est plus ancienne </returns>
        public virtual int CompareCompVersion(string componentId, string versionToCompare)
        {
            // Delegates to the component's own comparison. An unknown component or any exception
            // gives 0, the same value as equal versions.
            int rc = 0;
            IConfigComponent configDbComponent = this.ReadConfigDbComponent(componentId);
            try
            {
                rc = configDbComponent == null ? 0 : configDbComponent.CompareCompVersion(versionToCompare);
            }
            catch (Exception)
            {
            }

            return rc;
        }

        /// <summary>
        /// Compares the comp versions.
        /// </summary>
        /// <param name="version1">The version1.</param>
        /// <param name="version2">The version2.</param>
        /// <returns>0 si les versions sont identiques ou si une erreur s'est produite, 1 si version1 > version2 
        /// et -1 si version1 est inferieur a version2</returns>
        public virtual int CompareCompVersions(string version1, string version2)
        {
            // Test with NON-case-sensitive comparison -> fastest for 99.9999% of the cases
            if (!string.IsNullOrEmpty(version1) && string.IsNullOrEmpty(version2))
            {
                // A non-empty version against an empty or null one reports 2, and the reverse case
                // below reports -2. Both lie outside the 1/0/-1 range of the full comparison.
                return 2;
            }
            else if (string.IsNullOrEmpty(version1) && !string.IsNullOrEmpty(version2))
            {
                return -2;
            }
            else if (string.Compare(version1, version2, StringComparison.OrdinalIgnoreCase) != 0)
            {
                // Each version is split at its first dot into three parts: the base before the
                // dot, part1 made of the digits right after the dot, and part2 starting at the
                // first non-digit. For example, "10.03b" gives base "10", part1 "03" and part2
                // "b". "7" gives base "7" with an empty part1 and a null part2, and "7.b" gives an
                // empty part1 and part2 "b".
                string version1base = null;       // Basis-Nummer
                string version1part1 = string.Empty;
                string version1part2 = null;
                int runIdx1 = version1.IndexOf('.');
                int version1nr0 = 0;    // Basis-Nummer
                int version1nr = 0;
                if (runIdx1 >= 0)
                {
                    version1base = version1.Substring(0, runIdx1);

                    for (int i = runIdx1 + 1; i < version1.Length; i++)
                    {
                        if (!char.IsNumber(version1[i]))
                        {
                            version1part1 = version1.Substring(runIdx1 + 1, i - runIdx1 - 1);
                            version1part2 = version1.Substring(i);
                            break;
                        }
                    }

                    // No non-digit was found, so everything after the dot is part1 and part2 stays
                    // null.
                    if (null == version1part2)
                    {
                        version1part1 = version1.Substring(runIdx1 + 1);
                    }
                }
                else
                {
                    version1base = version1;
                }

                string version2base = null; // Basis-Nummer
                string version2part1 = string.Empty;
                string version2part2 = null;
                // version2 is split exactly like version1.
                int runIdx2 = version2.IndexOf('.');
                int version2nr0 = 0;    // Basis-Nummer
                int version2nr = 0;
                if (runIdx2 >= 0)
                {
                    version2base = version2.Substring(0, runIdx2);

                    for (int i = runIdx2 + 1; i < version2.Length; i++)
                    {
                        if (!char.IsNumber(version2[i]))
                        {
                            version2part1 = version2.Substring(runIdx2 + 1, i - runIdx2 - 1);
                            version2part2 = version2.Substring(i);
                            break;
                        }
                    }

                    if (null == version2part2)
                    {
                        version2part1 = version2.Substring(runIdx2 + 1);
                    }
                }
                else
                {
                    version2base = version2;
                }

                // A base that is not an integer counts as 0, so "x.1" and "0.1" have equal bases.
                if (!int.TryParse(version1base, out version1nr0))
                {
                    version1nr0 = 0;
                }

                if (!int.TryParse(version2base, out version2nr0))
                {
                    version2nr0 = 0;
                }

                // Only the sign of each part's difference is used when deciding the result below.
                int rcBaseNr = version1nr0 - version2nr0;
                int rcPart1Nr = 0;

                // When only one side has a part1, that side counts as newer: "1.5" against "1"
                // gives rcPart1Nr 2 and an overall result of 1.
                if (!string.IsNullOrEmpty(version1part1) && string.IsNullOrEmpty(version2part1))
                {
                    rcPart1Nr = 2;
                }
                else if (string.IsNullOrEmpty(version1part1) && !string.IsNullOrEmpty(version2part1))
                {
                    rcPart1Nr = -2;
                }
                else
                {
                    // The part1 digits are compared left-aligned, like decimal fractions: while
                    // one side has run out of digits, it is multiplied by 10 for each extra digit
                    // on the other side. For example, "05" against "5" steps from 0 vs 5 to 5 vs
                    // 50, so rcPart1Nr is -45 and "1.05" is older than "1.5". "5" against "50"
                    // gives 50 vs 50, which is equal.
                    int idx1 = 0;
                    int idx2 = 0;
                    while (true)
                    {
                        char chk1 = (version1part1.Length > idx1 && char.IsDigit(version1part1[idx1])) ? version1part1[idx1] : '\0';
                        char chk2 = (version2part1.Length > idx2 && char.IsDigit(version2part1[idx2])) ? version2part1[idx2] : '\0';

                        if (chk1 == '\0' && chk2 == '\0')
                        {
                            break;
                        }

                        // A value above '\0' means a digit was read on this side during this step.
                        if (chk1 > '\0')
                        {
                            idx1++;

                            version1nr = version1nr * 10 + (chk1 - '0');

                            if (chk2 == '\0')
                            {
                                version2nr *= 10;
                            }
                        }

                        if (chk2 > '\0')
                        {
                            idx2++;

                            version2nr = version2nr * 10 + (chk2 - '0');

                            if (chk1 == '\0')
                            {
                                version1nr *= 10;
                            }
                        }
                    }

                    rcPart1Nr = version1nr - version2nr;
                }

                int rcPart2Chr = 0;
                // A suffix makes a version older than the same version without one: "2.1b" against
                // "2.1" gives rcPart2Chr -2 and an overall result of -1. With suffixes on both
                // sides they compare ordinally, ignoring case, so "2.1a" is older than "2.1b".
                if (!string.IsNullOrEmpty(version1part2) && string.IsNullOrEmpty(version2part2))
                {
                    rcPart2Chr = -2;
                }
                else if (string.IsNullOrEmpty(version1part2) && !string.IsNullOrEmpty(version2part2))
                {
                    rcPart2Chr = 2;
                }
                else
                {
                    rcPart2Chr = string.Compare(version1part2, version2part2, StringComparison.OrdinalIgnoreCase);
                }

                // Equal parts can come from strings that differ as text. For example, "1.5" and
                // "01.50" have base 1 on both sides, part1 values of 50 and 50 after alignment,
                // and no suffix.
                if ((rcBaseNr == 0) && (rcPart1Nr == 0) && (rcPart2Chr == 0))
                {
                    // Both are the same, but string.Compare() reported differences.
                    return 0; // identical
                }
                else if ((rcBaseNr > 0) || ((rcBaseNr == 0) && (rcPart1Nr > 0)) || ((rcBaseNr == 0) && (rcPart1Nr == 0) && (rcPart2Chr > 0)))
                {
                    // Precedence runs base, then part1, then suffix, and the first nonzero
                    // difference decides between 1 and -1.
                    return 1; // who's the first
                }
                else
                {
                    return -1; // who's the second
                }
            }

            // else: both are the same
            return 0; // identical
        }
        #endregion
    }
}
