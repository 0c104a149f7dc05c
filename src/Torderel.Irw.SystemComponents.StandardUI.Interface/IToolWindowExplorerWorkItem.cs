namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.ToolWindows; 
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Workspaces;


    /// <summary>
    /// The interface for STP Explorers
    /// created by active framework to allow for
    /// customizing
    /// </summary>
    public interface IToolWindowExplorerWorkItem
    {
        /// <summary>
        /// Reference to host platform object
        /// </summary>
        IToolWindowHost ToolWindowHost { get; set; }

        /// <summary>
        /// Public access to extension of the key of the tool window host
        /// </summary>
        string ToolWindowHostKeyExtension { get; set; }

        /// <summary>
        /// Key of standard toolwindow presentation
        /// </summary>
        string DefaultPresentationKey { get; set; }

        /// <summary>
        /// ResourceDataHandlerKey of standard toolwindow presentation
        /// </summary>
        string DefaultPresentationKeyResourceDataHandler { get; set; }

        /// <summary>
        /// Key of standard toolwindow icon presentation
        /// </summary>
        string DefaultPresentationKeyIcon { get; set; }        

        /// <summary>
        /// ResourceDataHandlerKey of standard toolwindow icon presentation
        /// </summary>
        string DefaultPresentationKeyIconResourceDataHandler { get; set; }

        /// <summary>
        /// Show or don't show the icon of the WorkItem window
        /// </summary>
        bool ShowIcon { get; set; }
        
        /// <summary>
        /// The Caption of the ToolWindow depends on the calling workItem
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Initial Zone Location of Toolwindows in this WorkItem
        /// </summary>
        ToolWindowZoneLocation InitialToolWindowZoneLocation { get; set; }

        /// <summary>
        /// Initial Zone Width of Toolwindows in this WorkItem.<br/>
        /// Affects locations:<br/>
        /// <i>LocationDocked.Left</i><br/>
        /// <i>LocationDocked.Center</i><br/> 
        /// <i>LocationDocked.EmbeddedTabZone</i> and<br/> 
        /// <i>LocationDocked.Right</i>
        /// </summary>
        int InitialToolWindowZoneWidth { get; set; }

        /// <summary>
        /// Initial Zone Height of Toolwindows in this WorkItem.<br/>
        /// Affects locations:<br/>
        /// <i>LocationDocked.Top</i><br/>
        /// <i>LocationDocked.Center</i><br/> 
        /// <i>LocationDocked.EmbeddedTabZone</i> and<br/>
        /// <i>LocationDocked.Bottom</i>
        /// </summary>
        int InitialToolWindowZoneHeight { get; set; }
        
        /// <summary>
        /// Initial ToolWindowGroup Style of Toolwindows in this WorkItem
        /// </summary>
        ToolWindowGroupStyle ToolWindowGroupStyle { get; set; }

        /// <summary>
        /// Workspace which displays this Workitem 
        /// </summary>
        IWorkspace ToolWindowWorkspace { get;}

        /// <summary>
        /// Key of tool window workspace which manages the toolwindow host of this workitem. 
        /// </summary>
        string ToolWindowWorkspaceKey { get; set; }

        /// <summary>
        /// Public access to extension of the key of the tool window workspace 
        /// </summary>
        string ToolWindowWorkspaceKeyExtension { get; set; }
                        
        /// <summary>
        /// The tool window of this workitem.
        /// </summary>
        IToolWindow ToolWindow { get; }

        /// <summary>
        /// At initification the toolwindow is pinned
        /// </summary>
        bool IsToolWindowInitialPinned { get; set; }

        /// <summary>
        /// Sets whether toolwindow host is created in current shell form or
        /// as toolwindow host in current tool window workspace
        /// </summary>
        bool CreateOwnToolWindowHost { get; set; }

        /// <summary>
        /// Sets whether toolwindow host is created in current shell form or
        /// as toolwindow host in current tool window workspace and
        /// if toolwindow host already exists than use the existing toolwindow
        /// host and attach it to the dynamic workspace instead of recreating
        /// a new tool window host
        /// </summary>
        bool CreateOwnToolWindowHostInParent { get; set; }

        /// <summary>
        /// The toolwindow is attached delayed
        /// </summary>
        bool AttachDelayed { get; set; }

        /// <summary>
        /// The first toolwindow is activated
        /// </summary>
        bool ActivateFirstToolWindow { get; set; }

        /// <summary>
        /// Creates the display channel to insert the SmartPart 
        /// </summary>
        /// <param name="parSmartPart"></param>
        void CreateToolWindow(ISmartPart parSmartPart);

        /// <summary>
        /// Closing-Event for Tooltip->Flyout -> Before the Flyout is shown the workitem can validate the visualization of the flyout
        /// and the Handler Order has to be checked.
        /// </summary>
        event CancelEventHandler BeforeToolWindowShowFlyout;

        /// <summary>
        /// Event which is fired after the flyout of the toolwindow is hidden
        /// </summary>
        event EventHandler AfterToolWindowHideFlyout;

        /// <summary>
        /// Requests to reset the theater mode
        /// </summary>
        void FireRequestUntoggleTheaterMode(IToolWindowHost twh);

        /// <summary> verbirgt die Toolwindows wahlweise bzw. stellt sie wieder. </summary>
        bool TheatreMode { get; set; }

        /// <summary> Zeigt die Toolwindows quer oder als Einspaltenlayout
        /// damit lassen sich Toolwindows im Querformat oder im Einspaltenlayout zeigen.
        /// </summary>
        bool RotationMode { get; set; }
    }
}
