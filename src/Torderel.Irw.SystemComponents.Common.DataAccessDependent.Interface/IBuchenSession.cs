/*
 * Declares a disposable session and a manager that hands one out per Context. The session exposes
 * read-only integer ids and flags plus two GetVkz lookups, and ends through Close, Commit or
 * Dispose.
 */
using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	public interface IBuchenSession : IDisposable
	{
		void Close();
		void Commit();

		int MdtId { get; }
        int WjBeginn { get; }
        int InsVersion { get; }
        bool IsNewSession { get; }
        int DelVersion { get; }
        bool IsLastInSession { get; }

        int GetVkz(int bereich);
        int GetVkz(int bereich, bool kzGetrennteBearbeitung);

        int GetVkzInsVersion(int bereich);
        int GetVkzInsVersion(int bereich, bool kzGetrennteBearbeitung);
    }

    public interface IBuchenSessionManager
    {
        IBuchenSession GetBuchenSession(Context context);
        /// <summary>
        /// The added flag is the only difference from the one-argument overload; IsSessionCrashed
        /// lets a caller check the state first.
        /// </summary>
        IBuchenSession GetBuchenSession(Context context, bool enterCrashedSession);
        ServiceResultValueBase<bool> IsSessionCrashed(Context context);
    }
}
