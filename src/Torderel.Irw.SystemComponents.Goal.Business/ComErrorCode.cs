/*
 * Holds named negative integer constants for COM error codes; the class has only these constants
 * and no members that do work.
 */
namespace Torderel.Irw.SystemComponents.Goal.Business
{
  internal class ComErrorCode
  {
		public const int REGDB_E_CLASSNOTREG = -2147221164;
		public const int RPCSERVER_IS_UNAVAILABLE = -2147023174;
		public const int VBA_E_IGNORE = -2146777998;
		public const int RPC_E_SERVERFAULT = -2147417851;
		public const int UNKNOWN_INTERFACE = -2147023179;
		public const int RPC_E_DISCONNECTED = -2147417848;
		public const int RPC_E_SERVERCALL_RETRYLATER = -2147417846;
		public const int NAME_NOT_FOUND = -2146827284;
		public const int RPC_E_CALL_REJECTED = -2147418111;
  }
}
