using System;
using System.ComponentModel;
using Torderel.Framework.EventModel;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    /// <summary>
    /// The process-wide events between the COM starter (<see cref="RWTelemodulServer"/>), the
    /// launcher and the work items. The COM starter raises the Tm... events with the data the host
    /// hands it; the welcome work item forwards them to its event topics and answers the two
    /// questions (<see cref="IsDatenbankModusAktiv"/>, <see cref="GetMainWindowHandle"/>) by setting
    /// the static fields the starter reads back.
    /// </summary>
    public static class Events
    {
        #region Answers

        /// <summary>
        /// The answer to <see cref="RaiseIsDatenbankModusAktiv"/>: 1 when the cases are kept in the
        /// database, 0 when they are kept in files.
        /// </summary>
        public static int IsDatenbankModusAktiv;

        /// <summary>
        /// The answer to <see cref="RaiseGetMainWindowHandle"/>: the handle of the main window.
        /// </summary>
        public static IntPtr GetMainWindowHandle = new IntPtr(-1);

        /// <summary>
        /// Whether the application has reported its start (<see cref="RaiseAppStarted"/>) since the launcher began it.
        /// </summary>
        public static bool IsAppStarted;

        #endregion

        #region Events

        /// <summary>Raised once the application has started (the welcome screen is shown).</summary>
        public static event EventHandler StartAppFinished;

        /// <summary>Raised when the host asks the application to close.</summary>
        public static event EventHandler CloseApp;

        public static event EventHandler<DataEventArgs<BindingList<TMCase>>> TmCaseListClicked;

        public static event EventHandler<DataEventArgs<string>> TmCaseVerzeichnisClicked;

        public static event EventHandler<DataEventArgs<TmXmlTaxData>> TmReadDomFromFile;

        public static event EventHandler<DataEventArgs<TmXmlTaxData>> TmWriteDom2File;

        /// <summary>Raised to switch the data context (file or database mode and its data base).</summary>
        public static event EventHandler<DataEventArgs<string>> TmRaiseContextSwitch;

        public static event EventHandler<DataEventArgs<bool>> TmRaiseIsDatenbankModusAktiv;

        public static event EventHandler<DataEventArgs<bool>> TmRaiseGetMainWindowHandle;

        #endregion

        #region Raise

        /// <summary>
        /// Reports that the application has started; the COM starter waits for this as
        /// <see cref="StartAppFinished"/>.
        /// </summary>
        public static void RaiseAppStarted(object sender)
        {
            IsAppStarted = true;
            Raise(StartAppFinished, sender, EventArgs.Empty);
        }

        public static void RaiseCloseApp(object sender)
        {
            Raise(CloseApp, sender, EventArgs.Empty);
        }

        public static void RaiseTmCaseListClicked(object sender, DataEventArgs<BindingList<TMCase>> e)
        {
            Raise(TmCaseListClicked, sender, e);
        }

        public static void RaiseTmCaseVerzeichnisClicked(object sender, DataEventArgs<string> e)
        {
            Raise(TmCaseVerzeichnisClicked, sender, e);
        }

        public static void RaiseTmReadDomFromFile(object sender, DataEventArgs<TmXmlTaxData> e)
        {
            Raise(TmReadDomFromFile, sender, e);
        }

        public static void RaiseTmWriteDom2File(object sender, DataEventArgs<TmXmlTaxData> e)
        {
            Raise(TmWriteDom2File, sender, e);
        }

        public static void RaiseContextSwitch(object sender, DataEventArgs<string> e)
        {
            Raise(TmRaiseContextSwitch, sender, e);
        }

        public static void RaiseIsDatenbankModusAktiv(object sender, DataEventArgs<bool> e)
        {
            Raise(TmRaiseIsDatenbankModusAktiv, sender, e);
        }

        public static void RaiseGetMainWindowHandle(object sender, DataEventArgs<bool> e)
        {
            Raise(TmRaiseGetMainWindowHandle, sender, e);
        }

        private static void Raise(EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Calls the handlers on the thread of the program's windows, as COM hands a call into the
        /// program's apartment to that thread: the host calls the starter from its own thread.
        /// </summary>
        private static void Raise<TArgs>(EventHandler<TArgs> handler, object sender, TArgs e)
            where TArgs : EventArgs
        {
            if (handler == null)
            {
                return;
            }

            System.Windows.Forms.Form window = System.Windows.Forms.Application.OpenForms.Count > 0 ? System.Windows.Forms.Application.OpenForms[0] : null;
            if (window != null && window.InvokeRequired)
            {
                window.Invoke(new System.Windows.Forms.MethodInvoker(() => handler(sender, e)));
            }
            else
            {
                handler(sender, e);
            }
        }

        #endregion
    }
}
