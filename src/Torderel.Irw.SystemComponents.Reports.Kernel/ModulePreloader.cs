using System;
using System.Threading;
using System.Collections.Generic;

using Microsoft.Win32;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// Preloads modules and unloads them automatically after a specified time to keep
    /// the used memory low.
    /// </summary>
    public sealed class ModulePreloader : IDisposable
    {
        #region Member Fields
        //
        // Member Fields
        //
        private Queue<ModuleInfo> m_ToBePreloaded;
        /// <summary>
        /// Modules loaded and waiting for their unload timer; Dispose unloads what is left.
        /// </summary>
        private List<ModuleInfo> m_ToBeUnloaded;

        private Thread m_ExecuterThread;
        private ManualResetEvent m_ExitThreadEvent;
        private AutoResetEvent m_JobAddedEvent;
        #endregion

        #region Constructors
        //
        // Constructors
        //
        /// <summary>
        /// Constructs a new preloader.
        /// </summary>
        public ModulePreloader()
        {
            m_ToBePreloaded = new Queue<ModuleInfo>();
            m_ToBeUnloaded = new List<ModuleInfo>();
            m_ExitThreadEvent = new ManualResetEvent(false);
            m_JobAddedEvent = new AutoResetEvent(false);

            m_ExecuterThread = new Thread(PreloaderLoop);
            m_ExecuterThread.Start();
        }
        #endregion

        #region Methods
        //
        // Methods
        //
        /// <summary>
        /// Preloads the COM module registered for a COM wrapper class.
        /// </summary>
        /// <param name="wrapperType"></param>
        /// <param name="timeoutSeconds"></param>
        public ModuleInfo PreloadModuleFromComClass(Type wrapperType, int timeoutSeconds)
        {
            string wrapperTypeGuid = GetGuidFromType(wrapperType);
            if (String.IsNullOrEmpty(wrapperTypeGuid))
                return null;

            // The default value of InprocServer32 holds the path of the in-process server DLL for
            // the CLSID.
            string keyName = "CLSID\\{" + wrapperTypeGuid + "}\\InprocServer32";
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(keyName);
            if (rk == null)
                return null;

            // A missing default value gives null, and no preload is queued then.
            string defaultValue = (string)rk.GetValue("");
            rk.Close();

            if (defaultValue != null)
                return PreloadComModule(defaultValue, timeoutSeconds);

            return null;
        }

        /// <summary>
        /// Preloads a COM module.
        /// </summary>
        /// <param name="modulePath">The module path.</param>
        /// <param name="timeoutSeconds">The idle timeout in seconds.</param>
        /// <returns>A ModuleInfo object which can be used to control the loading of the module and
        /// wait until the module is loaded.</returns>
        public ModuleInfo PreloadComModule(string modulePath, int timeoutSeconds)
        {
            ModuleInfo moduleInfo = new ModuleInfo(ModuleType.COM, modulePath, timeoutSeconds);
            return AddPreloadJob(moduleInfo);
        }

        /// <summary>
        /// Preloads a .Net module.
        /// </summary>
        /// <param name="assemblyName">The assembly name.</param>
        /// <param name="timeoutSeconds">The idle timeout in seconds.</param>
        /// <returns>A ModuleInfo object which can be used to control the loading of the module and
        /// wait until the module is loaded.</returns>
        public ModuleInfo PreloadDotNetModule(string assemblyName, int timeoutSeconds)
        {
            ModuleInfo moduleInfo = new ModuleInfo(ModuleType.DotNet, assemblyName, timeoutSeconds);
            return AddPreloadJob(moduleInfo);
        }

        /// <summary>
        /// Preloads a Win32 module.
        /// </summary>
        /// <param name="modulePath">The module path.</param>
        /// <param name="timeoutSeconds">The idle timeout in seconds.</param>
        /// <returns>A ModuleInfo object which can be used to control the loading of the module and
        /// wait until the module is loaded.</returns>
        public ModuleInfo PreloadWin32Module(string modulePath, int timeoutSeconds)
        {
            ModuleInfo moduleInfo = new ModuleInfo(ModuleType.Win32, modulePath, timeoutSeconds);
            return AddPreloadJob(moduleInfo);
        }

        #region Private functions
        //
        // Private functions
        //
        /// <summary>
        /// Get the GUID assigned to a type through the GUID attribute.
        /// </summary>
        /// <param name="wrapperType">The type containting the attribute.</param>
        /// <returns>The GUID.</returns>
        private static string GetGuidFromType(Type wrapperType)
        {
            // The first GuidAttribute found is used; a type without one gives null and the caller
            // returns null.
            AttributeCollection attribCol = TypeDescriptor.GetAttributes(wrapperType);
            foreach (Attribute att in attribCol)
            {
                GuidAttribute guid = att as GuidAttribute;
                if (guid != null)
                    return guid.Value;
            }
            return null;
        }

        /// <summary>
        /// Adds a new load job which will be executed by the preloader executer thread.
        /// </summary>
        /// <param name="moduleInfo">The ModuleInfo of the preload job.</param>
        /// <returns>The ModuleInfo that was passed in. To be able to call methods in a fluent
        /// interface design.</returns>
        private ModuleInfo AddPreloadJob(ModuleInfo moduleInfo)
        {
            // The queue is used by callers and the preloader thread, so every access takes its
            // SyncRoot.
            lock (((ICollection)m_ToBePreloaded).SyncRoot)
            {
                m_ToBePreloaded.Enqueue(moduleInfo);
            }

            // One Set may cover several enqueued modules; the loop drains the queue until it is
            // empty.
            m_JobAddedEvent.Set();

            return moduleInfo;
        }

        /// <summary>
        /// Preload thread: Load and preload modules and wait for jobs...
        /// </summary>
        private void PreloaderLoop()
        {
            WaitHandle[] waitHandles = new WaitHandle[] { m_ExitThreadEvent, m_JobAddedEvent };

            // Index 0 is the exit event; modules still queued when it is set are never loaded.
            while (WaitHandle.WaitAny(waitHandles) != 0)
            {
                ModuleInfo moduleInfo = null;
                do
                {
                    lock (((ICollection)m_ToBePreloaded).SyncRoot)
                    {
                        if (m_ToBePreloaded.Count > 0)
                            moduleInfo = m_ToBePreloaded.Dequeue();
                        else
                            moduleInfo = null;
                    }

                    if (moduleInfo != null)
                    {
                        moduleInfo.LoadModule();
                        // Timer start and list add happen under one lock, so the callback cannot
                        // remove the module before it has been added.
                        lock (((ICollection)m_ToBeUnloaded).SyncRoot)
                        {
                            moduleInfo.StartUnloadTimer(UnloadModuleRequested);
                            m_ToBeUnloaded.Add(moduleInfo);
                        }
                    }
                } while (moduleInfo != null);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when the timer fires, while other threads may still use the
        /// handle.
        /// </summary>
        private void UnloadModuleRequested(object moduleInfoObject)
        {
            ModuleInfo moduleInfo = (ModuleInfo)moduleInfoObject;

            lock (((ICollection)m_ToBeUnloaded).SyncRoot)
            {
                // The preloader's Dispose may already have taken the module from the list.
                if (!m_ToBeUnloaded.Remove(moduleInfo))
                    return;
            }
            moduleInfo.UnloadModule();
            // Dispose stops the module's timer, which has just fired, and clears the
            // reference.
            moduleInfo.Dispose();
        }
        #endregion
        #endregion

        #region IDisposable Member
        //
        // IDisposable Member
        //
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public void Dispose()
        {
            m_ExitThreadEvent.Set();
            // Join first, so no module is loaded or added to the list after this point.
            m_ExecuterThread.Join();
            m_ExecuterThread = null;

            List<ModuleInfo> unloadModules = null;
            lock (((ICollection)m_ToBeUnloaded).SyncRoot)
            {
                unloadModules = new List<ModuleInfo>(m_ToBeUnloaded);
                m_ToBeUnloaded.Clear();
            }
            // Timers are stopped on a copy so their callbacks, which take the list lock, cannot
            // deadlock with this loop.
            foreach (ModuleInfo moduleInfo in unloadModules)
            {
                moduleInfo.StopTimer();
            }
            // A timer that fires now finds its entry gone from the list and leaves the module to
            // this loop.
            foreach (ModuleInfo moduleInfo in unloadModules)
            {
                if (moduleInfo.Handle != null)
                {
                    moduleInfo.UnloadModule();
                    moduleInfo.Dispose();
                }
            }

            m_ExitThreadEvent.Close();
            m_JobAddedEvent.Close();
        }
        #endregion
    }
}
