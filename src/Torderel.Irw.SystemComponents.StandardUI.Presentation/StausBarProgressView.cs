using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel.Misc;
using Torderel.Irw.Kernel.Presentation;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{

    /// <summary>
    /// Description of StausBarProgressView.
    /// </summary>
	[TypeOptimizer]
	[SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StausBarProgressSmartPart")]
    public partial class StausBarProgressView : UserControl,  IStatusBarProgressView
	{
		#region Properties

		public bool SupportCancel
		{
			set
			{
				this.supportCancel = value;
				// The cancel menu is offered only through the context menu. Without it, Canceled
				// can never be raised.
				if (this.supportCancel)
				{
					ContextMenuStrip = this.contextMenuStripProgress;
				}
				else
				{
					ContextMenuStrip = null;
				}
			}
			get
			{
				return this.supportCancel;
			}
		}

		/// <summary>
		/// Is used to set the progress style.
		/// </summary>
		/// <value></value>
		public StatusBarProgressStyle ProgressStyle
		{
			set
			{
				// Any unknown style value falls back to Marquee, and the getter maps unknown bar
				// styles to Marquee as well, so the two stay symmetric.
				switch (value)
				{
					case StatusBarProgressStyle.Marquee:
						this.progressBar.Style = ProgressBarStyle.Marquee;
						break;
					case StatusBarProgressStyle.Block:
						this.progressBar.Style = ProgressBarStyle.Blocks;
						break;
					case StatusBarProgressStyle.Continuous:
						this.progressBar.Style = ProgressBarStyle.Continuous;
						break;
					default:
						this.progressBar.Style = ProgressBarStyle.Marquee;
						break;
				}
			    // Changing Style can bring the visual theme back, so it is removed again here;
			    // otherwise the skin colours would not apply.
			    NativeHelpers.RemoveTheme(this.progressBar);
			}
			get
			{
				if (this.progressBar.Style == ProgressBarStyle.Marquee)
				{
					return StatusBarProgressStyle.Marquee;
				}
				if (this.progressBar.Style == ProgressBarStyle.Blocks)
				{
					return StatusBarProgressStyle.Block;
				}
				if (this.progressBar.Style == ProgressBarStyle.Continuous)
				{
					return StatusBarProgressStyle.Continuous;
				}
				return StatusBarProgressStyle.Marquee;
			}
		}

		/// <summary>
		/// Is used to provide the description of the progress.
		/// </summary>
		/// <value></value>
		public string StatusText
		{
			set
			{
				// A null text is ignored and leaves the previous tooltip in place. Setting the
				// text after disposal is skipped because the tooltip has already been released.
				if (!IsDisposed && value != null)
				{
				    this.toolTip.SetToolTip(progressBar, value);
				}
			}
			get
			{
				return this.toolTip.GetToolTip(progressBar);
			}
		}

		/// <summary>
		/// Is used to get/set the maximum value.
		/// </summary>
		/// <value></value>
		public int MaximumSteps
		{
			set
			{
				// Setting Maximum below the current Value makes the ProgressBar lower Value to
				// match, so CurrentStep can change as a side effect.
				if (this.progressBar.Maximum != value && !IsDisposed)
				{
					this.progressBar.Maximum = value;
					Update();
				}
			}
			get
			{
				return this.progressBar.Maximum;
			}
		}

		/// <summary>
		/// Is used to get/set the minimum value.
		/// </summary>
		/// <value></value>
		public int MinimumSteps
		{
			set
			{
				// Setting Minimum above the current Value makes the ProgressBar raise Value to
				// match, so CurrentStep can change as a side effect.
				if (this.progressBar.Minimum != value && !IsDisposed)
				{
					this.progressBar.Minimum = value;
					Update();
				}
			}
			get
			{
				return this.progressBar.Minimum;
			}
		}

		/// <summary>
		/// Position of the progress.
		/// </summary>
		/// <value></value>
		public int CurrentStep
		{
			set
			{
				// Skipped when the value is unchanged or the control is disposed. In Marquee style
				// the value is not written at all, so CurrentStep keeps its old value while the
				// marquee runs.
				if (this.progressBar.Value != value && !IsDisposed)
				{
					if (this.progressBar.Style != ProgressBarStyle.Marquee)
					{
						// ProgressBar throws ArgumentOutOfRangeException when the value lies
						// outside Minimum..Maximum, so callers must set the range before the
						// position.
						this.progressBar.Value = value;
					}
					Update();
				}
			}
			get
			{
				return this.progressBar.Value;
			}
		}

		#endregion Properties

		#region Class-Events

		/// <summary>
		/// Event is used to notify about a canceling of a long running process.
		/// </summary>
		/// <remarks>This event is only raised if the progress was set as cancelable and the user selected cancel.</remarks>
		/// <value>Event handler definition.</value>
		public event EventHandler Canceled;

		/// <summary>
		/// Is used to set the visibility of the view.
		/// </summary>
		bool IStatusBarProgressView.Visible
        {
            get
            {
                return Visible;
            }
        
            set
            {
                Visible = value;
            }
        }
        
		#endregion Class-Events

		#region Construction and Destruction

		/// <summary>
		/// Constructor
		/// </summary>
		[InjectionConstructor()]
		public StausBarProgressView([ServiceDependency] ISkinningManager skinningManager)
		{
			Tracer.Information(TraceCategories.Default, "StausBarProgressView: ctor");

			this.skinningManager = skinningManager;
			InitializeComponent();

			// creating the tooltip for the statusbar text
			this.toolTip = new ToolTip();
			this.toolTip.ShowAlways = true;

			// register event handler
			toolStripMenuItemCancel.Click += OnCancelClicked;

			// apply skin
			this.skinningManager.ApplySkin(progressBar);
		}

		/// <summary>
		/// Releases the resources of the view.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The skin is released before the manager reference is dropped, so ReleaseSkin
				// still has a manager to call. Canceled is cleared so subscribers are not kept
				// alive by the disposed view.
				if (!IsDisposed)
				{
					// remove skin
					this.skinningManager.ReleaseSkin(this.progressBar);
					// relase members
					this.skinningManager = null;
					this.toolTip.Dispose();
					this.toolTip = null;
					this.Canceled = null;
				}
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnLoad(EventArgs e)
		{
			ResizeMe();
			// Transparent back colour and TabStop are set again on load, after any changes the
			// host made during build-up.
			BackColor = Color.Transparent;
			TabStop = false;
			base.OnLoad(e);
            // needed for backcolor of progressbar to work
            NativeHelpers.RemoveTheme(this.progressBar);
        }
        #endregion Construction and Destruction

        #region Methods
        #region Public
        /// <summary>
        /// Resize the StatusBar.
        /// 
        /// This is used to work around the problem, that many hosts does not resize
        /// the viewable part (third argument of CreateView) if their working areas
        /// changes without an view change.
        /// Therefore we need to resize - and when the area changes resize again.
        /// </summary>
        public void ResizeMe()
        {
            if (!DesignMode)
            {
                if (Parent != null)
                {
                    Size size = Parent.Size;
                    // The view resizes only when the parent size differs from the layout panel, so
                    // repeated calls with no change do nothing. Only a DeckWorkspace parent is
                    // resized.
                    if (size.Height != this.tableLayoutPanel1.Height || Parent.Size.Width != this.tableLayoutPanel1.Width)
                    {
                        // This may not work with all hosts, because some of them don't adapt their
                        // working areas when their size changes without an view change...
                        if (Parent is DeckWorkspace)
                        {
                            // ...therefore we need to resize:
                            Parent.Size = this.tableLayoutPanel1.Size;

                            // and after a resize we may fill the working area
                            Dock = DockStyle.Fill;
                        }
                    }
                }
            }
        }

		#endregion Public

		#region Private

		/// <summary>
		/// Handles the user feedback for cancel
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event arguments</param>
		private void OnCancelClicked(object sender, EventArgs e)
		{
			// Raised only when a handler is attached. A click with no subscribers does nothing.
			if (this.Canceled != null)
			{
				Canceled(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Reverts any attempt to make the view a tab stop, so the progress indicator never takes
		/// keyboard focus; OnLoad also sets TabStop to false.
		/// </summary>
		private void StausBarProgressViewTabStopChanged(object sender, EventArgs e)
		{
			if(TabStop)
			{
				TabStop = false;
			}
		}


		#endregion Private
		#endregion Methods
	    #region Fields
	    private ISkinningManager skinningManager;
	    private bool supportCancel;
	    private ToolTip toolTip;
        #endregion
    }

}
