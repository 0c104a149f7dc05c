namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System.Collections.Generic;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// What the single selection dialog shows: its title, a prompt and the options, of which the
    /// user picks one.
    /// </summary>
    public class StandardSelectionDialogSetup
    {
        /// <summary>
        /// Initializes a new instance with no options and the first option preselected.
        /// </summary>
        public StandardSelectionDialogSetup()
        {
            this.Options = new List<string>();
        }

        /// <summary>
        /// Gets or sets the key of the dialog workspace the selection is shown in.
        /// </summary>
        public string SdiWorkspaceKey { get; set; }

        /// <summary>
        /// Gets or sets the title of the dialog.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the prompt shown above the options.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the texts of the options.
        /// </summary>
        public IList<string> Options { get; set; }

        /// <summary>
        /// Gets or sets the index of the option chosen when the dialog opens.
        /// </summary>
        public int SelectedIndex { get; set; }
    }

    /// <summary>
    /// How the single selection dialog ended: confirmed with an option, or canceled.
    /// </summary>
    public class StandardSelectionDialogResult
    {
        /// <summary>
        /// Initializes a new instance with no option chosen.
        /// </summary>
        public StandardSelectionDialogResult()
        {
            this.SelectedIndex = -1;
        }

        /// <summary>
        /// Gets or sets how the dialog ended (Ok or Canceled).
        /// </summary>
        public WorkItemResult Result { get; set; }

        /// <summary>
        /// Gets or sets the index of the chosen option, -1 when canceled.
        /// </summary>
        public int SelectedIndex { get; set; }
    }
}
