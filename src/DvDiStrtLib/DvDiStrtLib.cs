/*
 * Declares the two COM interfaces of the direct-start link. The client-side one offers getters and
 * setters keyed by integer data ids, plus start and control calls. The server-side one accepts a
 * client connection, takes control commands and hands out further objects, such as an object
 * manager, through GetNextObject. Both carry ComImport with TypeIdentifier, so they are matched to
 * the COM interfaces by GUID rather than by assembly.
 */
namespace DvDiStrtLib {
  using System.Runtime.InteropServices;
  
  
  /// <summary>
  /// With no InterfaceType attribute this interface is dual, so early-bound calls use vtable slots
  /// in declaration order after the IDispatch methods. The members must keep this order and their
  /// DispIds 1 to 22.
  /// </summary>
  [System.Runtime.InteropServices.ComImportAttribute, System.Runtime.InteropServices.TypeIdentifierAttribute, System.Runtime.InteropServices.GuidAttribute("700AF920-EE0B-11D0-87C2-0000F699DDA5")]
  public interface IDvDiStrtClient {
    
    [System.Runtime.InteropServices.DispIdAttribute(1)]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
    object GetNextObject([System.Runtime.InteropServices.InAttribute()] int lObjectID);
    
    /// <summary>
    /// Receives a numeric function id and answers with a short status code.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(2)]
    short InformClient([System.Runtime.InteropServices.InAttribute()] int lFunctionID);
    
    /// <summary>
    /// The three GetSystemData forms differ only in how the value comes back: as a BSTR, a 32-bit
    /// int or a VARIANT (UnmanagedType.Struct maps object to VARIANT). Each returns a short status.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(3)]
    short GetSystemDataBSTR([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pbstrData);
    
    [System.Runtime.InteropServices.DispIdAttribute(4)]
    short GetSystemDataLONG([System.Runtime.InteropServices.InAttribute()] int lDataID, out int plData);
    
    [System.Runtime.InteropServices.DispIdAttribute(5)]
    short GetSystemData([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object pvaData);
    
    /// <summary>
    /// The GetOB getters read values by data id as a BSTR, a 32-bit integer or a 16-bit integer.
    /// The data ids are those listed in ProgramLinkConstants, such as ApplicationProfile (45).
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(6)]
    short GetOBBSTR([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pbstrData);
    
    [System.Runtime.InteropServices.DispIdAttribute(7)]
    short GetOBLONG([System.Runtime.InteropServices.InAttribute()] int lDataID, out int plData);
    
    [System.Runtime.InteropServices.DispIdAttribute(8)]
    short GetOBSHORT([System.Runtime.InteropServices.InAttribute()] int lDataID, out short psData);
    
    /// <summary>
    /// Setters return nothing; psDefined is passed both in and out, so the caller supplies an
    /// initial value and may get a changed one back. Launch writes the profile with id 45, starts
    /// psDefined at Undefined (0) and ignores what comes back.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(9)]
    void SetOBBSTR([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrData, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref short psDefined);
    
    [System.Runtime.InteropServices.DispIdAttribute(10)]
    void SetOBLONG([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.InAttribute()] int lData, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref short psDefined);
    
    [System.Runtime.InteropServices.DispIdAttribute(11)]
    void SetOBSHORT([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.InAttribute()] short sData, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref short psDefined);
    
    /// <summary>
    /// Start parameters are exchanged as VARIANTs under an integer data id; the setter uses the
    /// same in/out psDefined pattern.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(12)]
    short GetStartParam([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object pvaData);
    
    [System.Runtime.InteropServices.DispIdAttribute(13)]
    void SetStartParam([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object vaData, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref short psDefined);
    
    /// <summary>
    /// Both start calls take a BSTR log name and a short argument mode and hand back a 32-bit
    /// application id through plAppID. The WDVS form also takes component id and version strings.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(14)]
    short CtrlAppStart([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrLogName, [System.Runtime.InteropServices.InAttribute()] short sArgMode, [System.Runtime.InteropServices.OutAttribute()] out int plAppID);
    
    [System.Runtime.InteropServices.DispIdAttribute(15)]
    short CtrlAppStartWDVS([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrKompID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrVersion, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrLogName, [System.Runtime.InteropServices.InAttribute()] short sArgMode, [System.Runtime.InteropServices.OutAttribute()] out int plAppID);
    
    /// <summary>
    /// Takes a function id and an application id, such as the one the start calls hand back through
    /// plAppID.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(16)]
    short CtrlApp([System.Runtime.InteropServices.InAttribute()] int lFunctionID, [System.Runtime.InteropServices.InAttribute()] int lAppID);
    
    [System.Runtime.InteropServices.DispIdAttribute(17)]
    short ProgramList([System.Runtime.InteropServices.InAttribute()] int lFunctionID);
    
    /// <summary>
    /// Info texts are exchanged as BSTRs under a data id; the setter again uses the in/out
    /// psDefined pattern.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(18)]
    short GetInfo([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pbstrInfo);
    
    [System.Runtime.InteropServices.DispIdAttribute(19)]
    void SetInfo([System.Runtime.InteropServices.InAttribute()] int lDataID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrInfo, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref short psDefined);
    
    /// <summary>
    /// The OB type comes back as a short through psOBTyp, next to a short status; SetOBTyp uses the
    /// same in/out psDefined pattern as the other setters.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(20)]
    short GetOBTyp(out short psOBTyp);
    
    [System.Runtime.InteropServices.DispIdAttribute(21)]
    void SetOBTyp([System.Runtime.InteropServices.InAttribute()] short sOBTyp, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref short psDefined);
    
    /// <summary>
    /// Returns the environment as a VARIANT, with a short status.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(22)]
    short GetEnvironment([System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object pvaEnvironment);
  }
  
  /// <summary>
  /// Also dual, so declaration order fixes the vtable slots. The launcher calls CreateConnection
  /// once after creating a server, and calls CtrlServer with CloseServer (91) when asked to close
  /// it.
  /// </summary>
  [System.Runtime.InteropServices.ComImportAttribute, System.Runtime.InteropServices.TypeIdentifierAttribute, System.Runtime.InteropServices.GuidAttribute("700AF923-EE0B-11D0-87C2-0000F699DDA5")]
  public interface IDvDiStrtServer {
    
    /// <summary>
    /// The launcher asks for object 777 and uses the result only if it implements
    /// IDvDiStrtOBManager.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1)]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
    object GetNextObject([System.Runtime.InteropServices.InAttribute()] int lObjectID);
    
    /// <summary>
    /// The launcher passes its client as IDispatch, 0 for lAppID, its component id, and empty
    /// strings for version and log name.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(2)]
    void CreateConnection([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pIDisp, [System.Runtime.InteropServices.InAttribute()] int lAppID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrKompID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrVersion, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrLogName);
    
    /// <summary>
    /// Returns a short; the launcher ignores it and swallows any exception from the call.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(3)]
    short CtrlServer([System.Runtime.InteropServices.InAttribute()] int lFunctionID);
  }
}
