using System;
using System.ComponentModel;
using Torderel.Framework.PresentationModel;

namespace Torderel.Irw.Kernel.Presentation
{
    /// <summary>
    /// How the progress bar of the shell's status bar is drawn.
    /// </summary>
    public enum StatusBarProgressStyle
    {
        /// <summary>No progress bar.</summary>
        None,

        /// <summary>The standard look.</summary>
        Style1,

        /// <summary>In blocks.</summary>
        Block,

        /// <summary>As a continuous bar.</summary>
        Continuous,

        /// <summary>As a running marquee (no known end).</summary>
        Marquee
    }

    /// <summary>
    /// Asks the shell's status bar to show a progress bar for a work item.
    /// </summary>
    public class StatusBarProgressShowArgs : EventArgs
    {
        /// <summary>Shows the progress for the work item, which then owns it.</summary>
        /// <param name="parentWorkItem">The work item the progress belongs to.</param>
        public StatusBarProgressShowArgs(UIWorkItem parentWorkItem)
        {
            this.ParentWorkItem = parentWorkItem;
            this.ProgressStyle = StatusBarProgressStyle.Style1;
            this.MaximumSteps = 100;
        }

        /// <summary>The work item the progress belongs to.</summary>
        public UIWorkItem ParentWorkItem { get; private set; }

        /// <summary>How the bar is drawn.</summary>
        public StatusBarProgressStyle ProgressStyle { get; set; }

        /// <summary>The first step.</summary>
        public int MinimumSteps { get; set; }

        /// <summary>The last step.</summary>
        public int MaximumSteps { get; set; }

        /// <summary>Text beside the bar.</summary>
        public string StatusText { get; set; }

        /// <summary>The background work whose progress is shown, or null.</summary>
        public BackgroundWorker BackgroundWorker { get; set; }
    }

    /// <summary>
    /// Moves the progress bar of the shell's status bar on.
    /// </summary>
    public class StatusBarProgressUpdateArgs : EventArgs
    {
        /// <summary>Sets the text and the step reached.</summary>
        public StatusBarProgressUpdateArgs(string statusText, int currentStep)
        {
            this.StatusText = statusText;
            this.CurrentStep = currentStep;
        }

        /// <summary>Text beside the bar.</summary>
        public string StatusText { get; set; }

        /// <summary>The step reached.</summary>
        public int CurrentStep { get; set; }
    }
}
