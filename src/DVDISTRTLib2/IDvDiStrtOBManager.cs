/*
 * Declares a COM interface with one member, which asks an object manager whether a client matches
 * one of its servers. The launcher calls it on the object a server hands out through GetNextObject
 * and on entries of the running object table, and it treats an out value of 1 as a match.
 */
namespace DVDISTRTLib2 {
  using System.Runtime.InteropServices;
  
  
  [System.Runtime.InteropServices.ComImportAttribute, System.Runtime.InteropServices.TypeIdentifierAttribute, System.Runtime.InteropServices.GuidAttribute("DA917120-3862-11D4-A4C7-0004AC567D75")]
  public interface IDvDiStrtOBManager {
    /// <summary>
    /// Late-bound callers reach this member by DispId 2; the client goes in as IDispatch and the
    /// three strings go in as BSTRs.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(2)]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
    object CompareOB([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pIDispClient, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrKompID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrVersion, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrLogName, [System.Runtime.InteropServices.OutAttribute()] out short sOB);
  }
}
