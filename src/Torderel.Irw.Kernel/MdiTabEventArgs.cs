namespace Torderel.Irw.Kernel
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Tells that the user is switching to another tab of the shell's MDI workspace.
    /// </summary>
    public class MdiTabSelectingEventArg : EventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="topLevelWorkItem">The use case shown in the tab, or null.</param>
        /// <param name="form">The MDI child form of the tab.</param>
        /// <param name="smartPart">The view shown in the tab, or null.</param>
        public MdiTabSelectingEventArg(WorkItemBase topLevelWorkItem, Form form, Control smartPart)
        {
            this.TopLevelWorkItem = topLevelWorkItem;
            this.Form = form;
            this.SmartPart = smartPart;
        }

        /// <summary>Gets the use case shown in the tab.</summary>
        public WorkItemBase TopLevelWorkItem { get; private set; }

        /// <summary>Gets the MDI child form of the tab.</summary>
        public Form Form { get; private set; }

        /// <summary>Gets the view shown in the tab.</summary>
        public Control SmartPart { get; private set; }
    }

    /// <summary>
    /// Tells that a tab of the shell's MDI workspace has been selected.
    /// </summary>
    public class MdiTabSelectedEventArgs : MdiTabSelectingEventArg
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="topLevelWorkItem">The use case shown in the tab.</param>
        /// <param name="form">The MDI child form of the tab.</param>
        /// <param name="smartPart">The view shown in the tab, or null.</param>
        public MdiTabSelectedEventArgs(WorkItemBase topLevelWorkItem, Form form, Control smartPart)
            : base(topLevelWorkItem, form, smartPart)
        {
        }
    }
}
