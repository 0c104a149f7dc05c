namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Workspaces;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Delegate for start work event of WaitDialog
    /// </summary>
    public delegate
        void StartWorkEventHandler(object sender, StartWorkEventArgs e);

    /// <summary>
    /// Styles of the progress display
    /// </summary>
    public enum ProgressStyle
    {
        /// <summary>
        /// No progress bar
        /// </summary>
        None = 0,

        /// <summary>
        /// Marquee progress bar
        /// </summary>
        Marquee = 1,

        /// <summary>
        /// Progress bar with blocks
        /// </summary>
        Blocks = 2,

        /// <summary>
        /// Continuous progress bar
        /// </summary>
        Continuous = 3,

        /// <summary>
        /// A linear bar that shows the steps and runs as a marquee until the first step
        /// </summary>
        LinearProgressWithMarquee = 4,

        /// <summary>
        /// The progress shown as a count of steps
        /// </summary>
        Count = 5,

        // The names the wait form and the wait dialogs use for the styles above.

        /// <summary>
        /// No progress bar (as None)
        /// </summary>
        Hidden = None,

        /// <summary>
        /// Only the text, no bar (as None)
        /// </summary>
        Label = None,

        /// <summary>
        /// A bar without a known end (as Marquee)
        /// </summary>
        Indeterminate = Marquee,

        /// <summary>
        /// A bar that shows the steps (as Continuous)
        /// </summary>
        LinearProgress = Continuous,

        /// <summary>
        /// The progress drawn in blocks (as Blocks)
        /// </summary>
        Graphical = Blocks,

        /// <summary>
        /// A bar that shows a known number of steps (as Continuous; the reports' waiting)
        /// </summary>
        Progress = Continuous,

        /// <summary>
        /// Waiting without a known end (as Marquee; the reports' waiting)
        /// </summary>
        Waitcursor = Marquee,
    }

    /// <summary>
    /// Interface definition of available methods for WaitDialog with
    /// progress
    /// </summary>
    public interface IWaitDialog
    {
        /// <summary>
        /// the platform object of the widget framework
        /// </summary>
        object PlatformObject { get; }

        /// <summary>
        /// Start location of dialog
        /// </summary>
        Point StartLocation { get; set; }

        /// <summary>
        /// Set to true, so that wait dialog appears in the center of parent
        /// hidden die Eigenschaft StartLocation
        /// </summary>
        bool CenterScreen { get; set; }

        /// <summary>
        /// Title of wait dialog form
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Show dot moving from left to right
        /// </summary>
        bool ShowWaitSymbol { get; set; }

        /// <summary>
        /// Visibility of titlebar and min/max/close buttons
        /// (can only be changed before showing dialog)
        /// </summary>
        bool ShowTitleBar { get; set; }

        /// <summary>
        /// Main status text
        /// </summary>
        string StatusText { get; set; }

        /// <summary>
        /// Alignment of main status text
        /// </summary>
        HorizontalAlignment StatusTextAlignment { get; set; }

        /// <summary>
        /// Boldness of main status text
        /// </summary>
        bool StatusTextBold { get; set; }

        /// <summary>
        /// Initial size of bounding box of main status text
        /// (calculated from font, use to set other size)
        /// </summary>
        Size InitialStatusTextSize { get; set; }

        /// <summary>
        /// Step count of main progress bar
        /// </summary>
        int MaximumSteps { get; set; }

        /// <summary>
        /// Step offset of main progress bar
        /// </summary>
        int MinimumSteps { get; set; }

        /// <summary>
        /// Actual position of main progress bar
        /// </summary>
        int CurrentStep { get; set; }

        /// <summary>
        /// True if the dialog has been canceled
        /// </summary>
        bool IsCanceled { get; }

        /// <summary>
        /// Show sub progress text
        /// </summary>
        bool ShowSubProgressText { get; set; }

        /// <summary>
        /// Style of sub progress bar
        /// </summary>
        ProgressStyle SubProgressStyle { get; set; }

        /// <summary>
        /// Sub status text
        /// </summary>
        string SubStatusText { get; set; }

        /// <summary>
        /// Alignment of sub status text
        /// </summary>
        HorizontalAlignment SubStatusTextAlignment { get; set; }

        /// <summary>
        /// Boldness of sub status text
        /// </summary>
        bool SubStatusTextBold { get; set; }

        /// <summary>
        /// Initial size of bounding box of sub status text
        /// (calculated from font, use to set other size)
        /// </summary>
        Size InitialSubStatusTextSize { get; set; }

        /// <summary>
        /// Step count of sub progress bar
        /// </summary>
        int SubMaximumSteps { get; set; }

        /// <summary>
        /// Step offset of sub progress bar
        /// </summary>
        int SubMinimumSteps { get; set; }

        /// <summary>
        /// Actual position of sub progress bar
        /// </summary>
        int SubCurrentStep { get; set; }

        /// <summary>
        /// Shows the wait dialog with the parameters set at this time
        /// </summary>
        void Show();

        /// <summary>
        /// Shows the wait dialog with the parameters set at this time
        /// </summary>
        void Show(IShellWorkspace parentShellWorkspace);

        /// <summary>
        /// Closes the dialog actively
        /// when Property ActivateParentFormOnClose is false -> workspace will not be
        /// activated on close, otherwise the parent, when the parent is currently not
        /// the active worspace.
        /// </summary>
        void Close();

        /// <summary>
        /// Manages refreshing the content of the message box.
        /// </summary>
        void RefreshUI();

        /// <summary>
        /// This option executes the action to show containing workspace (e.g. VT, TORDEREL-Document etc) after we close the
        /// progress bar. By default this is set to TRUE.
        /// </summary>
        bool ActivateParentFormOnClose { get; set; }

        /// <summary>
        /// This option suspends energy safe timer while we show the wait dialog.
        /// By default this is set to TRUE.
        /// </summary>
        bool SuspendEnergySaveMode { get; set; }
    }

    /// <summary>
    /// Object to handle backgroundworker to the wait dialog manager
    /// </summary>
    public interface IWaitDialogForBackgroundThread : IWaitDialog
    {
        /// <summary>
        /// Object is passed to backgroundworker start
        /// </summary>
        object ParameterBackgroundWorker { get; set; }

        /// <summary>
        /// Event is fired when work should be stopped
        /// </summary>
        event System.ComponentModel.CancelEventHandler Canceling;

        /// <summary>
        /// event is fired to close the dialog
        /// </summary>
        event EventHandler Canceled;
    }

    /// <summary>
    /// Object to handle the wait dialog for loading and parsing business data
    /// when showing system page.
    /// </summary>
    public interface IWaitDialogInOwnThread : IWaitDialog
    {
        /// <summary>
        /// When using this Interface, the TopMost Property is not used, but calculated.
        /// </summary>
        bool ActivateWaitForm { get; set; }

        /// <summary>
        /// Delay before the WaitForm is shown to avoid flickering when we do not have
        /// to show.
        /// </summary>
        int Delay { get; set; }

        /// <summary>
        /// Changes the new size that can be executed if the system page is loaded
        /// completely.
        /// </summary>
        /// <param name="newSize">The new size</param>
        /// <returns></returns>
        Size Resize(Size newSize);
    }

    /// <summary>
    /// Object to handle wait dialog in the same thread as the caller
    /// </summary>
    public interface IWaitDialogInSameThread : IWaitDialog
    {
        /// <summary>
        /// Object to be passed to StartWork process
        /// </summary>
        object ParameterStartWork { get; set; }

        /// <summary>
        /// Delegate which description to show while this event is fired.<br/>
        /// Calling FormOfProgressStatus.Close or closing the form ends this event
        /// </summary>
        event StartWorkEventHandler StartWork;
    }

    /// <summary>
    /// provides access to the wait dialog factory methods
    /// </summary>
    public interface IWaitDialogManager
    {
        /// <summary>
        /// Creates a wait dialog which is executed in the thread of the backgroundworker
        /// </summary>
        /// <param name="parentWorkItem"></param>
        /// <param name="backgroundWorker"></param>
        /// <param name="progressStyle"></param>
        /// <returns></returns>
        IWaitDialogForBackgroundThread CreateWaitDialogForBackgroundThread(
            UIWorkItem parentWorkItem, BackgroundWorker backgroundWorker, ProgressStyle progressStyle);

        /// <summary>
        /// Creates a wait dialog which autonomously creates a new thread
        /// </summary>
        /// <param name="parentWorkItem"></param>
        /// <param name="progressStyle"></param>
        /// <param name="supportCancel">Set true, if StatusEnded should be signaled when Waiting dialog is closed (Parent form).<br/>
        ///                             Set false if UI handling is not desirable.</param>
        /// <param name="topMost">True if the Dialog gets the TopMost property</param>
        /// <param name="disableParentWorkspace">True to disable the parent workspace while the wait dialog is displayed.</param>
        /// <returns></returns>
        IWaitDialogInOwnThread CreateWaitDialogInOwnThread(
            UIWorkItem parentWorkItem,
            ProgressStyle progressStyle,
            bool supportCancel,
            bool topMost,
            bool disableParentWorkspace);

        /// <summary>
        /// Creates a wait dialog which will wait to the end of StartWork.
        ///
        /// Please note: This wait dialog does not allow to show a cancel button.
        /// If you need to cancel an operation use a wait dialog that runs in its own
        /// or different thread.
        /// </summary>
        /// <param name="parentWorkItem"></param>
        /// <param name="progressStyle"></param>
        /// <param name="supportCancel">Set true, if user is allowed to interrupt process</param>
        /// <param name="disableParentWorkspace">True to disable the parent workspace while the wait dialog is displayed.</param>
        /// <returns></returns>
        IWaitDialogInSameThread CreateWaitDialogInSameThread(UIWorkItem parentWorkItem,
            ProgressStyle progressStyle, bool supportCancel, bool disableParentWorkspace);

        /// <summary>
        /// Creates a wait dialog for an asynchronous operation using the <see cref="Task"/> API and in the background of the
        /// Wait dialog.
        ///
        /// Cancellation is not supported by default. If you need cancellation support use <see cref="CreateWaitDialogForAsyncOperation(UIWorkItem, ProgressStyle, bool, bool)"/>
        /// and set the <paramref name="supportsUserCancellation"/> parameter accordingly.
        /// </summary>
        /// <param name="parentWorkItem">The workitem invoking this method (necessary to ensure the correct lifecycle and correct parents of the opening workspace).</param>
        /// <param name="progressStyle">The progress style that should be displayed initially. This can be changed afterwards in the <see cref="IWaitDialog.Show()"/> method.</param>
        /// <param name="disableParentWorkspace">True to disable the parent workspace while the wait dialog is displayed.</param>
        IWaitDialogForAsyncOperation CreateWaitDialogForAsyncOperation(UIWorkItem parentWorkItem, ProgressStyle progressStyle, bool disableParentWorkspace);

        /// <summary>
        /// Creates a wait dialog for an asynchronous operation using the <see cref="Task"/> API and in the background of the
        /// Wait dialog.
        ///
        /// </summary>
        /// <param name="parentWorkItem">The workitem invoking this method (necessary to ensure the correct lifecycle and correct parents of the opening workspace).</param>
        /// <param name="progressStyle">The progress style that should be displayed initially. This can be changed afterwards in the <see cref="IWaitDialog.Show()"/> method.</param>
        /// <param name="supportsUserCancellation">
        /// Set true, if user is allowed to interrupt process. In this case the
        /// <see cref="IWaitDialogForAsyncOperation.CancellationTokenSource"/> is non null. It is expected to pass the cancellation token
        /// source or its token downwards in the call hierarchy to cancel the operation when appropriate.
        /// </param>
        /// <param name="disableParentWorkspace">True to disable the parent workspace while the wait dialog is displayed.</param>
        IWaitDialogForAsyncOperation CreateWaitDialogForAsyncOperation(UIWorkItem parentWorkItem, ProgressStyle progressStyle, bool supportsUserCancellation, bool disableParentWorkspace);
    }

    /// <summary>
    /// An extension of the <see cref="IWaitDialog"/> designed to allow for easy performing of async background tasks.
    /// </summary>
    public interface IWaitDialogForAsyncOperation : IWaitDialog
    {
        /// <summary>
        /// Gets the cancellation token source that is non null if cancellation was enabled on creation of this wait dialog.
        ///
        /// The token of this source should be passed to all async calls that allow for cancellation, e.g. TPL
        /// continuations.
        /// </summary>
        CancellationTokenSource CancellationTokenSource { get; }

        /// <summary>
        /// The delay in ms from calling the <see cref="Show()"/> method until the window is displayed.
        ///
        /// By default it is scaled with the label font size.
        /// </summary>
        int? ShowDelayMs { get; set; }

        /// <summary>
        /// Shows the wait dialog and performs the operation specified by the given async function on a background thread
        /// after a time delay. Its return value is a <see cref="Task"/> that can be awaited and that is completed after the
        /// wait dialog is closed and the operation is finished.
        ///
        /// Please note: Make sure the async function calls the wait dialog's <see cref="CancellationTokenSource"/> if you
        /// called <see cref="IWaitDialogManager.CreateWaitDialogForAsyncOperation"/> with the <c>supportsUserCancellation</c> flag equal to <c>true</c>.
        /// </summary>
        /// <param name="action">The async function to perform in the background.</param>
        Task Show(Action action);

        /// <summary>
        /// The same as <see cref="Show(Action)"/> but displays the wait dialog relative to the a specific shell work space.
        /// </summary>
        Task Show(Action action, IShellWorkspace parentShellWorkspace);

        /// <summary>
        /// Shows the wait dialog and performs the operation specified by the given async function on a background thread.
        /// Returns the result of the async function.
        ///
        ///
        /// Please note: Make sure the async function calls the wait dialog's <see cref="CancellationTokenSource"/> if you
        /// called <see cref="IWaitDialogManager.CreateWaitDialogForAsyncOperation"/> with the <c>supportsUserCancellation</c> flag equal to <c>true</c>.
        /// </summary>
        /// <param name="func">The async function to perform in the background.</param>
        Task<T> Show<T>(Func<T> func);

        /// <summary>
        /// the same as <see cref="Show{T}(Func{T})"/> but relative to a specific workspace.
        /// </summary>
        Task<T> Show<T>(Func<T> func, IShellWorkspace parentShellWorkspace);
    }
}
