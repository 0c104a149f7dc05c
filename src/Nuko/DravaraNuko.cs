/*
 * Wraps a native library's entry points for checking user rights and period locks. The constructor
 * calls Init once. Only when Init returns a positive value does it ask whether a check is needed
 * and whether the user is an administrator; otherwise it shows an information box. DoNukoCheck
 * answers from those cached values, while IsOBLocked calls into the library on each request.
 * Release runs through Dispose or, failing that, the finalizer, and only when initialisation
 * succeeded.
 */
namespace Nuko
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    /// ====================================================================================================
    /// <summary>
    /// Kapselt die DLL-Funktionalität </summary>
    /// <returns>Keine</returns>
    /// ====================================================================================================
    public class DravaraNuko : IDisposable
    {
        /// <summary>
        /// Every DllImport below binds to this name, so the library is loaded at the first native
        /// call rather than when the class loads.
        /// </summary>
        private const string DllName = "DravaraUtils.Dll";

        private bool DllExists;      //  DravaraUtils.Dll ist vorhanden
        /// <summary>
        /// Starts true so that DoNukoCheck still returns true (check required) when the library is
        /// missing or Init fails.
        /// </summary>
        bool NukoCheckIsNeeded = true;
        bool UserIsAdmin;            //  Der derzeitige Benutzer ist (lokaler) Administrator

        /// -------------------------------------------------------------------------------- 
        /// <summary>
        /// Die folgenden static extern - Methoden sind entsprechende
        /// Entry Points in der 'DravaraUtils.Dll'.
        /// </summary>
        /// --------------------------------------------------------------------------------
        [DllImport(DllName)]
        static extern Int32 Init();

        [DllImport(DllName)]
        static extern void Release();

        [DllImport(DllName)]
        static extern bool NukoCheckNeeded();

        [DllImport(DllName)]
        static extern bool IsUserAdmin();

        [DllImport(DllName)]
        static extern bool OBLockNeeded(UInt32 berNr,
                                                UInt32 mdtNr,
                                                UInt16 jahr,
                                                UInt32 zmsdNr);


        public DravaraNuko()
        {
            try
            {
                // Only a missing library is caught here; an Init result of zero or less also
                // leaves DllExists false, which disables every later native call.
                DllExists = (Init() > 0);
            }
            catch (DllNotFoundException)
            { }

            if (DllExists)
            {
                NukoCheckIsNeeded = NukoCheckNeeded();
                UserIsAdmin = IsUserAdmin();
            }
            else
            {
                MessageBox.Show("Die Nuko-Rechte konnten nicht geprüft werden. Eine dazu erforderliche DLL wurde nicht gefunden.",
                    Assembly.GetExecutingAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        public bool DoNukoCheck()
        {
            // A check is required only if the library asks for one and the user is not an
            // administrator. Example: needed = true and admin = false gives true, while an admin
            // always gets false.
            return (NukoCheckIsNeeded && !UserIsAdmin);
        }

        public bool IsOBLocked(UInt32 berNr, UInt32 mdtNr, UInt32 wjBegin, UInt32 zmsdNr)
        {
            // Takes the year from a yyyymmdd-style number, e.g. 20230101 / 10000 = 2023. Zero
            // stays zero. Without the library the period counts as locked, in line with the
            // restrictive defaults of DoNukoCheck.
            if (!DllExists)
            {
                return true;
            }

            UInt16 jahr = (UInt16)((wjBegin > 0) ? (wjBegin / 10000) : 0);

            return OBLockNeeded(berNr, mdtNr, jahr, zmsdNr);
        }


        void DoDispose()
        {
            if (DllExists)
            {
                Release();
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalisation.
        /// </summary>
        ~DravaraNuko()
        {
            DoDispose();
        }

        #region IDisposable-Member
        public void Dispose()
        {
            DoDispose();

            // Keeps the finalizer from calling Release again after an explicit Dispose.
            System.GC.SuppressFinalize(this);
        }
        #endregion

    }
}
