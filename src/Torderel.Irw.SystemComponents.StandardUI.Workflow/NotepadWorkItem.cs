using System;
using System.Diagnostics;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// Work item class for opening a file in notepad.
    /// </summary>
    [WorkItem( "Torderel.Irw.SystemComponents.StandardUI.NotepadWorkItem" )]
    [TypeOptimizer]
    public class NotepadWorkItem : WorkItemBase, ISupportContextRefresh, ISupportBestandRefresh, INotepadWorkItem
    {
       /// <summary>
       /// The file path is passed quoted as the editor argument, so a path containing spaces
       /// reaches notepad as a single argument.
       /// </summary>
       public String FileName { get; set; }
        Process notepadProcess;

        /// <summary>
        /// Methode for releasing ressources
        /// </summary>
        /// <param name="disposing">Boolean parameter to indicate, if ressources are released or not.</param>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        /// <summary>
        /// Method which is called by the workitem start.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            this.RunNotePadStart();
        }

        /// <summary>
        /// This method is called by the work item itself after the work item will be terminated.
        /// </summary>
        protected override void OnTerminated()
        {
            Tracer.Information( TraceCategories.Default, "NotePadStartWorkItem: OnTerminated" );

            base.OnTerminated();
        }

        /// <summary>
        /// Method, which is called by the workitem start and executes the functionality of this work item.
        /// </summary>
        private void RunNotePadStart()
        {
            Tracer.Information( TraceCategories.Default, "NotePadStartWorkItem: RunNotePadStart" );

            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
            // Where there is no Notepad (Mono on Linux), X's plain text editor xedit opens the file.
            info.FileName = System.IO.Path.DirectorySeparatorChar == '\\' ? "notepad.exe" : "xedit";
            info.Arguments = String.IsNullOrEmpty( this.FileName ) ? this.FileName : "\"" + this.FileName + "\"";
            // Process.Start returns the process, which is kept so NotepadHasExited can check it;
            // the work item does not wait for the editor.
            this.notepadProcess = System.Diagnostics.Process.Start( info );
        }

        /// <summary>
        /// Public method to start NotepadWorkItem
        /// </summary>
        public void Run(String filePath)
        {
            // FileName must be set before Run, because the start step reads it at once.
            this.FileName = filePath;
            this.Run();
        }

        /// <summary>
        /// Returns false when no process was started, so "not started" and "still running" look the
        /// same to the caller.
        /// </summary>
        public bool NotepadHasExited()
        {
            if ( notepadProcess != null && notepadProcess.HasExited == true )
                return true;
            else
                return false;
        }

        #region Workspace switching msg handling

        /// <summary>
        /// Implementation of the <see cref="Torderel.Irw.Kernel.ISupportBestandRefresh"/> interface.
        /// Refresh the smart parts after the Bestand changed.
        /// </summary>
        /// <param name="refreshInfo">Refresh information.</param>
        public void RefreshBecauseOfBestandChanged( RefreshInfo refreshInfo )
        {
            // There is nothing to refresh for an external editor; only the argument is checked.
            Guard.ArgumentNotNull( refreshInfo, "refreshInfo" );
        }

        /// <summary>
        /// Implementation of the <see cref="Torderel.Irw.Kernel.ISupportContextRefresh"/> interface.
        /// Refresh the smart parts if inter workspace context has changed.
        /// </summary>
        /// <param name="contextChangeInfo">Context change information.</param>
        public void RefreshBecauseOfContextChanged( ContextChangeInfo contextChangeInfo )
        {
            Guard.ArgumentNotNull( contextChangeInfo, "contextChangeInfo" );
        }

        #endregion
    }
}
