/*
 * Finds or starts a COM server for an application profile and links a client object to it, holding
 * one server and one client at a time. ConnectToApp first asks object managers to match a new
 * client: first the current server's manager, then those in the running object table under the
 * profile's classifier GUID. If none matches it falls back to LaunchApp; ConnectToAppA does not
 * fall back. LaunchApp releases any held pair, creates the server from the profile's CLSID and
 * hands it the client via CreateConnection. Profiles come from a configuration file read once per
 * process; a server-closed notification raises ServerClosed and then releases the server on
 * another thread.
 */
namespace Torderel.Irw.Kernel.SimpleDirectStart {
  using System;
  
  using System.Collections.Generic;
  
  using System.Configuration;
  
  
  using System.Diagnostics.CodeAnalysis;
  
  using System.IO;
  
  using System.Linq;
  
  using System.Reflection;
  
  using System.Runtime.InteropServices;
  
  
  using DVDISTRTLib2;
  
  using DvDiStrtLib;
  
  /// <summary>
  /// Dispose and the finalizer both end in DisconnectServer(false), which releases the server
  /// without asking it to close.
  /// </summary>
  public class IrwLauncher : IDisposable
  {
    private const string CfgExt = ".config";
    /// <summary>
    /// CfgPath appends CfgExt to this name, and the result is looked for in each searched
    /// directory.
    /// </summary>
    private const string ThisAssembly = "Torderel.IrwBasis.Kernel.SimpleDirectStart.dll";
    private string compId;
    private string appProfile;
    /// <summary>
    /// Non-null exactly while connected (IsConnected). Connect or CreateServer sets it; Disconnect
    /// clears it together with clientObject.
    /// </summary>
    private IDvDiStrtServer serverObject;
    /// <summary>
    /// The client paired with serverObject; Disconnect unsubscribes from it and disposes it.
    /// </summary>
    private SimpleClient clientObject;
    /// <summary>
    /// LogName and Version go only to the object managers' CompareOB; Launch passes empty strings
    /// to CreateConnection instead.
    /// </summary>
    private string logName = "";
    private string version = "";
    /// <summary>
    /// Wraps the asynchronous release in InvokeServerClosed so that it can be started with
    /// BeginInvoke.
    /// </summary>
    private delegate void AsyncDisconnectCaller();
    public string LogName
    {
      get { return this.logName; }
      set { this.logName = value; }
    }
    public string Version
    {
      get { return this.version; }
      set { this.version = value; }
    }
    public string CompId
    {
      get { return this.compId; }
    }
    public bool IsConnected
    {
      get { return this.serverObject != null; }
    }
    public string AppProfile
    {
      get { return this.appProfile; }
    }

    public IrwLauncher(string compId, string appProfile) {
      this.compId = compId;
      this.appProfile = appProfile;
    }

    /// <summary>
    /// With no profile given, "IRW" is used; that is the same entry ConfigFromProfile picks for a
    /// null or empty profile.
    /// </summary>
    public IrwLauncher(string compId) {
      this.compId = compId;
      this.appProfile = "IRW";
    }

    /// <summary>
    /// Drops any current pair without sending CloseServer and starts a fresh server. Configuration
    /// and creation problems surface as exceptions from Launch.
    /// </summary>
    public bool LaunchApp() {
      this.Disconnect(false);
      this.clientObject = new SimpleClient();
      return this.Launch();
    }

    /// <summary>
    /// The action id is stored on the client after construction; this overload gives the client an
    /// empty data path.
    /// </summary>
    public bool LaunchApp(int b, int m, int y, string actionID) {
      this.Disconnect(false);
      this.clientObject = new SimpleClient(b, m, y, "");
      this.clientObject.ActionId = actionID;
      return this.Launch();
    }

    public bool LaunchApp(int mdtId, int y, string actionID) {
      this.Disconnect(false);
      this.clientObject = new SimpleClient(mdtId, y, "");
      this.clientObject.ActionId = actionID;
      return this.Launch();
    }

    public bool LaunchApp(int b, int m, int y, string dataPath, string actionID) {
      this.Disconnect(false);
      this.clientObject = new SimpleClient(b, m, y, dataPath);
      this.clientObject.ActionId = actionID;
      return this.Launch();
    }

    public bool LaunchApp(int mdtId, int y, string dataPath, string actionID) {
      this.Disconnect(false);
      this.clientObject = new SimpleClient(mdtId, y, dataPath);
      this.clientObject.ActionId = actionID;
      return this.Launch();
    }

    /// <summary>
    /// Wraps an existing client interface instead of building a client from numbers.
    /// </summary>
    public bool LaunchApp(IDvDiStrtClient srtClient) {
      this.Disconnect(false);
      this.clientObject = new SimpleClient(srtClient);
      return this.Launch();
    }

    /// <summary>
    /// The client built here is stored only when Connect switches to a different server. If no
    /// server matches, a new one is launched with an empty action id and a client of its own.
    /// </summary>
    public bool ConnectToApp(int b, int m, int y) {
      SimpleClient client = new SimpleClient(b, m, y, "");
      if (this.Connect(client)) {
        return true;
      }
      return this.LaunchApp(b, m, y, "");
    }

    public bool ConnectToApp(int b, int m, int y, string dataPath) {
      SimpleClient client = new SimpleClient(b, m, y, dataPath);
      if (this.Connect(client)) {
        return true;
      }
      return this.LaunchApp(b, m, y, dataPath, "");
    }

    public bool ConnectToApp(int mdtId, int y) {
      SimpleClient client = new SimpleClient(mdtId, y, "");
      if (this.Connect(client)) {
        return true;
      }
      return this.LaunchApp(mdtId, y, "");
    }

    public bool ConnectToApp(int mdtId, int y, string dataPath) {
      SimpleClient client = new SimpleClient(mdtId, y, dataPath);
      if (this.Connect(client)) {
        return true;
      }
      return this.LaunchApp(mdtId, y, dataPath, "");
    }

    /// <summary>
    /// Unlike ConnectToApp, this never launches: false means no running server matched.
    /// </summary>
    public bool ConnectToAppA(int mdtId, int auftragsNr) {
      SimpleClient client = new SimpleClient(mdtId, auftragsNr, "");
      if (this.Connect(client)) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Sets the data path through the property instead of through the three-argument constructor.
    /// </summary>
    public bool ConnectToAppA(int mdtId, int auftragsNr, string dataPath) {
      SimpleClient client = new SimpleClient(mdtId, auftragsNr);
      client.Datapath = dataPath;
      if (this.Connect(client)) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Falls back to launching with the same client interface, which LaunchApp wraps in a new
    /// SimpleClient.
    /// </summary>
    public bool ConnectToApp(IDvDiStrtClient srtClient) {
      SimpleClient client = new SimpleClient(srtClient);
      if (this.Connect(client)) {
        return true;
      }
      return this.LaunchApp(srtClient);
    }

    /// <summary>
    /// A match with the currently held server keeps the existing pair and leaves the new client
    /// unused and unsubscribed. A match with a different server first releases the old pair without
    /// closing it.
    /// </summary>
    private bool Connect(SimpleClient client) {
      IDvDiStrtServer matchingObj = this.CompareOB(client);
      if (matchingObj != null) {
        // This is a reference comparison. When the current server's own manager reports 1,
        // CompareOB returns this.serverObject itself, so the test is false and nothing is
        // replaced.
        if (this.serverObject != matchingObj) {
          this.Disconnect(false);
          this.serverObject = matchingObj;
          this.clientObject = client;
          client.InformClientEvent += new EventHandler<InformClientEventArgs>(this.InformClientEventHandler);
        }
        return true;
      }
      return false;
    }

    // Versuch einer Comparision mit OB Manager...dabei Abdeckung klassischer OB wird möglichst beibehalten
    private IDvDiStrtServer CompareOB(SimpleClient client) {
      // von bestehendem ServerObjekt erst gucken, ob eines der OBs hier passt
      IDvDiStrtOBManager obManager;
      short result;
      if (this.serverObject != null) {
        // If the server hands out no object for 777, or hands out an object of another type, this
        // gives null and the search moves on to the running object table.
        obManager = (this.serverObject.GetNextObject(777) as IDvDiStrtOBManager);
        if (obManager != null) {
          // Only result is used here; the object CompareOB returns is discarded, and the held
          // server is reported as the match.
          obManager.CompareOB(client, CompId, Version, LogName, out result);

          if (result == 1) {
            return this.serverObject;
          }
        }
      }

      // keine Objekt Manager weitergeleitete OB Vergleich
      IDvDiStrtServer matchingObj = null;
      // Can throw ConfigurationErrorsException when no configuration file is found; a profile
      // missing from the file gives null and therefore no match.
      DirectStartConfigurationElement el = ConfigFromProfile(this.appProfile);
      if (el != null) {
        Guid rotGuid = el.TheClassifierRotGuid;
        // The table gives null where it can't be read (no running object table): nothing runs then.
        List<object> ccoList = RunningObjectTable.GetRunningComObjects(rotGuid) ?? new List<object>();
        // OfType skips table entries that don't implement the manager interface.
        foreach (IDvDiStrtOBManager ccoItem in ccoList.OfType<IDvDiStrtOBManager>()) {
          // The explicit cast lets a null result through, but throws InvalidCastException for a
          // non-null object that isn't an IDvDiStrtServer.
          matchingObj = (IDvDiStrtServer)ccoItem.CompareOB(client, CompId, Version, LogName, out result);

          // Stops at the first manager that both reports 1 and returns a server; otherwise
          // matchingObj is reset to null.
          if (result == 1 && matchingObj != null)
            break;
          matchingObj = null;
        }
      }
      return matchingObj;
    }

    private bool Launch() {
      // Passed by reference because SetOBBSTR requires it; its value afterwards is not read.
      short dummy = ProgramLinkConstants.Undefined;
      // Stored under data id 45 before the server exists, so the client already carries the
      // profile when it goes to CreateConnection.
      this.clientObject.SetOBBSTR(ProgramLinkConstants.ApplicationProfile, this.appProfile, ref dummy);

      // A profile absent from the configuration and an entry whose CLSID is Guid.Empty both end in
      // the same ServerStartException.
      DirectStartConfigurationElement configEl = ConfigFromProfile(this.appProfile);
      if (configEl == null) {
        throw new ServerStartException("Can't get clsid for appProfile");
      }
      Guid clsId = configEl.ClsidAttrib;

      if (clsId == Guid.Empty) {
        throw new ServerStartException("Can't get clsid for appProfile");
      }
      this.CreateServer(clsId);

      if (this.serverObject != null) {
        // Subscribing before CreateConnection puts the handler in place by the time the server has
        // the client.
        this.clientObject.InformClientEvent += new EventHandler<InformClientEventArgs>(this.InformClientEventHandler);
        this.serverObject.CreateConnection(this.clientObject, 0, this.compId, "", "");
        return true;
      }
      return false;
    }

    /// <summary>
    /// Only FunctionId ServerClosed (1) is handled; for other ids e.Handled keeps whatever value it
    /// had.
    /// </summary>
    private void InformClientEventHandler(object sender, InformClientEventArgs e) {
      if (e.FunctionId == ProgramLinkConstants.ServerClosed) {
        e.Handled = this.InvokeServerClosed(EventArgs.Empty);
      }
    }

    public event System.EventHandler<System.EventArgs> ServerClosed;

    /// <summary>
    /// Returns true only when ServerClosed has at least one subscriber. The handlers run
    /// synchronously on the notifying thread, and closedServer is read before they run.
    /// </summary>
    internal bool InvokeServerClosed(System.EventArgs e) {
      bool result = false;
      IDvDiStrtServer closedServer = this.serverObject;
      System.EventHandler<System.EventArgs> handler = this.ServerClosed;
      if (handler != null) {
        handler(this, e);
        result = true;
      }
      // Disconnecting runs asynchronously, so the COM callback that raised the event returns
      // before its server is released; a server that a handler or the caller connected in the
      // meantime is not the one that closed and stays connected.
      AsyncDisconnectCaller caller = new AsyncDisconnectCaller(() => {
        if (this.serverObject == closedServer) {
          DisconnectServer();
        }
      });
      // Starts the lambda on a thread-pool thread; EndInvoke is never called, so its outcome is
      // not observed.
      caller.BeginInvoke(null, null);
      return result;
    }

    /// <summary>
    /// Marshal.GetIUnknownForObject adds a reference that the caller must release. When no server
    /// is held, the call throws and IntPtr.Zero comes back.
    /// </summary>
    public IntPtr GetServerObject() {
      try {
        return Marshal.GetIUnknownForObject(this.serverObject);
      }
      catch (Exception) {
        return IntPtr.Zero;
      }
    }

    private string CfgPath(string dir) {
      // Example: for dir C:\App the result is
      // C:\App\Torderel.IrwBasis.Kernel.SimpleDirectStart.dll.config.
      return Path.Combine(dir, ThisAssembly) + CfgExt;
    }

    /// <summary>
    /// Checks an assembly's directory only when it differs from prevCfgDir, and then records it
    /// there, so no directory is tried twice. Example: with current directory C:\Run and the
    /// calling assembly also in C:\Run, the check is skipped. If the entry assembly is in C:\Bin
    /// and the file exists there, exeDir becomes C:\Bin and the path is rebuilt from it. A null
    /// assembly gives false.
    /// </summary>
    private bool ExistsCfgFile(Assembly test, ref string prevCfgDir) {
      if (test == null)
        return false;

      string dir = Path.GetDirectoryName(test.Location);
      if (!String.Equals(dir, prevCfgDir)) {
        prevCfgDir = dir;
        string path = CfgPath(dir);
        if (File.Exists(path)) {
          return true;
        }
      }
      return false;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private DirectStartConfigurationElement ConfigFromProfile(string appProfile) {
      // The section is cached in a static field after the first load. The file is therefore
      // located and read once per process, and later calls ignore changes to the current directory
      // or the file.
      if (directStartSection == null) {
        // Search order: the current directory, then the directory of the assembly that called this
        // method, then the entry assembly's directory.
        string exeDir = Environment.CurrentDirectory;
        string exePath = CfgPath(exeDir);
        if (!File.Exists(exePath)) {
          Assembly aAssembly = Assembly.GetCallingAssembly();

          if (!ExistsCfgFile(aAssembly, ref exeDir)) {
            aAssembly = Assembly.GetEntryAssembly();

            if (!ExistsCfgFile(aAssembly, ref exeDir)) {
              throw new ConfigurationErrorsException("Torderel.IrwBasis.Kernel.SimpleDirectStart.dll.config not found");
            }
          }

          exePath = CfgPath(exeDir);
        }

        ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
        fileMap.ExeConfigFilename = exePath;

        Configuration config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
        // Reads the section named directStartConfiguration from the mapped file.
        directStartSection = (DirectStartSection)(config.GetSection("directStartConfiguration"));
      }
      foreach (DirectStartConfigurationElement el in directStartSection.DirectStartCollection) {
        // && binds tighter than ||. A null or empty profile therefore matches the first entry
        // named "IRW", and any other profile matches the first entry with exactly that name,
        // compared ordinally and case-sensitively.
        if (String.IsNullOrEmpty(appProfile) && el.AppProfileAttrib == "IRW" || el.AppProfileAttrib == appProfile) {
          return el;
        }
      }
      return null;
    }

    private void DisconnectServer() {
      this.DisconnectServer(false);
    }

    /// <summary>
    /// Besides releasing the pair, this clears the profile and component id. A later LaunchApp then
    /// writes a null profile into the client, ConfigFromProfile selects the "IRW" entry, and CompId
    /// returns null.
    /// </summary>
    public void DisconnectServer(bool callServerClose) {
      this.Disconnect(callServerClose);
      this.appProfile = null;
      this.compId = null;
    }

    /// <summary>
    /// With no server held, returns at once and leaves clientObject untouched. Otherwise it
    /// optionally sends CloseServer (91) with errors ignored, releases the COM reference,
    /// unsubscribes and disposes the client, and clears both fields in finally whatever was thrown.
    /// </summary>
    private void Disconnect(bool callServerClose) {
      if (this.serverObject == null) {
        return;
      }
      if (callServerClose) {
        try {
          this.serverObject.CtrlServer(ProgramLinkConstants.CloseServer);
        }
        catch (Exception) {
        }
      }
      try {
        Marshal.ReleaseComObject(this.serverObject);
        if (this.clientObject != null) {
          // Removing a new delegate instance works because delegate equality compares target and
          // method.
          this.clientObject.InformClientEvent -= new EventHandler<InformClientEventArgs>(this.InformClientEventHandler);
          this.clientObject.Dispose();
        }
      }
      catch (Exception) {
      }
      finally {
        this.serverObject = null;
        this.clientObject = null;
      }
    }

    /// <summary>
    /// throwOnError is true, so a failed lookup throws here rather than returning null.
    /// </summary>
    private void CreateServer(Guid clsId) {
      Type serverType = Type.GetTypeFromCLSID(clsId, true);
      if (serverType == null) {
        throw new ServerStartException("ServerType not found (is it registered?)");
      }
      try {
        // Off Windows there is no COM to create the class (Mono's attempt ends the process).
        if (Environment.OSVersion.Platform != PlatformID.Win32NT) {
          throw new PlatformNotSupportedException("COM");
        }
        // Any exception from this block, including the one thrown off Windows, leads to the
        // in-process factory. ServerStartException, with the first exception as inner, follows
        // only when that factory also returns null.
        this.serverObject = (IDvDiStrtServer)Activator.CreateInstance(serverType);
      }
      catch (Exception ex) {
        // No COM (Mono): a class object offered in this process creates the server.
        this.serverObject = Torderel.Irw.Kernel.ProgramLink.ProgramLinkClassFactory.CreateInProcess(clsId);
        if (this.serverObject == null) {
          throw new ServerStartException("CreateInstance failed)", ex);
        }
      }
    }

    /// <summary>
    /// Dispose does not call GC.SuppressFinalize, so this still runs after Dispose; the repeat
    /// finds serverObject null and only clears the profile and component id again.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "SlePrüfung auf 'Dispose' ist im Destruktor."), SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
    ~IrwLauncher() {
      this.Dispose();
    }

    public void Dispose() {
      this.DisconnectServer(false);
    }

    /// <summary>
    /// Shared by every instance and filled on first use by ConfigFromProfile.
    /// </summary>
    private static DirectStartSection directStartSection = null;
  }
}
