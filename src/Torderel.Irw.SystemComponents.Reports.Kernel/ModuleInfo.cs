using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// Holds information about a module and offers functions to preload that module.
    /// </summary>
    public sealed class ModuleInfo : IDisposable
    {
        #region Member Fields
        //
        // Member Fields
        //
        private ModuleType m_ModuleType;
        /// <summary>
        /// For COM and Win32 this is a file path, for .NET an assembly name; LoadModule picks the
        /// call from ModuleType.
        /// </summary>
        private string m_ModuleName;
        /// <summary>
        /// Holds an IntPtr for COM and Win32 and an Assembly for .NET; volatile because the timer
        /// callback reads it on another thread.
        /// </summary>
        private volatile object m_Handle;
        private Timer m_Timer;
        private volatile int m_TimeoutMilliseconds;

        /// <summary>
        /// Created lazily by the first waiter and set by LoadModule; stays null when nobody waits
        /// before the load ends.
        /// </summary>
        private ManualResetEvent m_LoadedEvent;
        private int m_LoadTimeMilliseconds;
        private bool m_IsLoaded;

        private object m_SyncRoot;
        #endregion

        #region Constructors
        //
        // Constructors
        //
        internal ModuleInfo(ModuleType moduleType, string name, int timeoutSeconds)
        {
            m_ModuleType = moduleType;
            m_ModuleName = name;
            // Seconds to milliseconds, e.g. 30 becomes 30000; values above int.MaxValue / 1000
            // (2147483) overflow.
            m_TimeoutMilliseconds = timeoutSeconds * 1000;
            m_SyncRoot = new object();
        }
        #endregion

        #region Properties
        //
        // Properties
        //
        /// <summary>
        /// The name of the module.
        /// </summary>
        public string ModuleName
        {
            get { return m_ModuleName; }
        }

        /// <summary>
        /// The module type.
        /// </summary>
        public ModuleType ModuleType
        {
            get { return m_ModuleType; }
        }

        /// <summary>
        /// Gets the module load (=preloading) time in milliseconds.
        /// Is set to 0 when the module is not yet loaded.
        /// </summary>
        public int LoadTimeMilliseconds
        {
            get { return m_LoadTimeMilliseconds; }
        }

        /// <summary>
        /// The module handle.
        /// </summary>
        public object Handle
        {
            get { return m_Handle; }
            private set { m_Handle = value; }
        }
        #endregion

        #region Methods
        //
        // Methods
        //
        /// <summary>
        /// Waits until the module is loaded.
        /// </summary>
        public void WaitUntilLoaded()
        {
            // The check and the event creation share the lock with LoadModule's set, so a load
            // ending in between cannot be missed.
            ManualResetEvent loadedEvent = null;
            lock (m_SyncRoot)
            {
                if (!m_IsLoaded)
                {
                    if (m_LoadedEvent == null)
                        m_LoadedEvent = new ManualResetEvent(false);
                    loadedEvent = m_LoadedEvent;
                }
            }

            // Waiters share one event, taken under the lock; it stays open for later waiters.
            if (loadedEvent != null)
            {
                loadedEvent.WaitOne();
            }
        }

        /// <summary>
        /// Loads the module.
        /// </summary>
        internal void LoadModule()
        {
            // DateTime.Now has coarse resolution, about 10-16 ms, so short loads may show 0.
            DateTime startTime = DateTime.Now;

            try
            {
                switch (ModuleType)
                {
                    case ModuleType.COM:
                        // bAutoFree false: the library stays loaded until CoFreeLibrary in
                        // UnloadModule.
                        Handle = CoLoadLibrary(ModuleName, false);
                        break;

                    case ModuleType.DotNet:
                        Handle = System.Reflection.Assembly.Load(ModuleName);
                        break;

                    case ModuleType.Win32:
                        // A failed load returns IntPtr.Zero rather than throwing, and that boxed
                        // zero is stored as a non-null Handle.
                        Handle = LoadLibraryEx(ModuleName, IntPtr.Zero, 0);
                        break;
                }
            }
            catch (Exception)
            {
                // ignore it
            }
            finally
            {
                // Always marked loaded, even on failure, so WaitUntilLoaded never blocks forever;
                // callers must check Handle.
                m_LoadTimeMilliseconds = (int)(DateTime.Now - startTime).TotalMilliseconds;
                lock (m_SyncRoot)
                {
                    m_IsLoaded = true;
                    if (m_LoadedEvent != null)
                        m_LoadedEvent.Set();
                }
            }
        }

        /// <summary>
        /// Unloads the module.
        /// </summary>
        internal void UnloadModule()
        {
            if (Handle != null)
            {
                switch (ModuleType)
                {
                    case ModuleType.COM:
                        CoFreeLibrary((IntPtr)Handle);
                        Handle = null;
                        break;

                    case ModuleType.DotNet:
                        // A loaded assembly cannot be unloaded from the AppDomain; only the
                        // reference is dropped.
                        Handle = null;
                        break;

                    case ModuleType.Win32:
                        FreeLibrary((IntPtr)Handle);
                        Handle = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Starts an internal timer which will automatically unload the module after the
        /// timeout has expired.
        /// </summary>
        /// <param name="elapsed">The callback which is invoked once the timer expired.</param>
        internal void StartUnloadTimer(TimerCallback elapsed)
        {
            // Period -1 makes a one-shot timer: it fires once after the idle timeout, with this
            // instance as the callback state.
            m_Timer = new Timer(elapsed, this, m_TimeoutMilliseconds, -1);
        }

        /// <summary>
        /// Stops the internal unload timer.
        /// </summary>
        internal void StopTimer()
        {
            if (m_Timer != null)
            {
                ManualResetEvent stopEvent = new ManualResetEvent(false);

                // Dispose(WaitHandle) does not wait here. The event is not closed here: stopped
                // inside its own callback, the timer signals it only after the callback has ended.
                m_Timer.Dispose(stopEvent);

                m_Timer = null;
            }
        }
        #endregion

        #region Win32-Api
        //
        // Win32-Api
        //
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);

        /// <summary>
        /// FreeLibrary lowers the loader's reference count; the module stays mapped while other
        /// loads of it remain.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern bool FreeLibrary(IntPtr lib);

        [DllImport("ole32.dll")]
        private static extern void CoFreeLibrary(IntPtr hInst);

        [DllImport("ole32.dll")]
        private static extern IntPtr CoLoadLibrary(
            [MarshalAs(UnmanagedType.LPWStr)] string lpszLibName,
            bool bAutoFree);
        #endregion

        #region IDisposable Member
        //
        // IDisposable Member
        //
        public void Dispose()
        {
            StopTimer();
        }
        #endregion
    }
}
