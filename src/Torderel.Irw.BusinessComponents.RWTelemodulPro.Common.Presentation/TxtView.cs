/*
 * Shows a job's text file in a read-only rich text box that fills the control, and reports a title
 * and description through a smart-part info provider. Assigning JobDefinition sets those labels:
 * first from the node's Name attribute or the job name, then from the file name. Execute later
 * loads the file for qualifying jobs. The constructor must build the controls before JobDefinition
 * is assigned, because the setter writes into smartPartInfo1, and Execute requires a non-null
 * JobDefinition.
 */
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.StateModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
	[SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TxtSmartPart"), ActionContext("View")]
	[UserControlBase(SetDataElementProperties = false)]
	public class TxtView : UserControlBase, ISmartPartInfoProvider, ITxtView
	{
		private EventHandler RefreshSmartPartInfoHandler;

		private Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.IJobDefinition m_JobDefinition;

		private IContainer components;

		private SmartPartInfo smartPartInfo1;

		private RichTextBox richTextBox1;

		private SmartPartInfoProvider infoProvider;

		[CreateNew]
		public TxtController Controller
		{
			get;
			set;
		}

		public event EventHandler RefreshSmartPartInfo
		{
			add
			{
				// Lock-free add: build the combined delegate and store it only if the field still
				// holds the value read; otherwise retry with the newer value, so concurrent
				// subscriptions are not lost.
				EventHandler eventHandler = this.RefreshSmartPartInfoHandler;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.RefreshSmartPartInfoHandler, eventHandler2 + value, eventHandler);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = this.RefreshSmartPartInfoHandler;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.RefreshSmartPartInfoHandler, eventHandler2 - value, eventHandler);
				}
				while (eventHandler != eventHandler2);
			}
		}

		private void FireRefreshSmartPartInfo()
		{
			// Copying to a local keeps a concurrent unsubscribe from nulling the delegate between
			// the check and the call.
			EventHandler handler = this.RefreshSmartPartInfoHandler;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			// The provider holds smartPartInfo1, registered in InitializeComponent, so callers see
			// the labels set by JobDefinition.
			return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
		}

		[State("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.JobDefinition")]
		public Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.IJobDefinition JobDefinition
		{
			get
			{
				return this.m_JobDefinition;
			}
			set
			{
				this.m_JobDefinition = value;
				// Assigning null clears the job but leaves the current title and description
				// unchanged.
				if (this.m_JobDefinition != null)
				{
					if (this.m_JobDefinition.Node != null)
					{
						// GetAttribute returns an empty string when the attribute is missing,
						// which triggers the fallback to the job name.
						this.smartPartInfo1.Description = this.m_JobDefinition.Node.CreateNavigator().GetAttribute("Name", "");
						if (this.smartPartInfo1.Description.Length == 0)
						{
							this.smartPartInfo1.Description = this.m_JobDefinition.Name;
						}
						this.smartPartInfo1.Title = this.smartPartInfo1.Description;
					}
					// Whenever a job is set, the file-name title overwrites any title taken from
					// the node. A path without a separator yields the whole string, and a trailing
					// separator yields an empty title.
					string[] array = this.m_JobDefinition.Filename.Split(new char[]
					{
						'\\', '/'
					});
					// Split always yields at least one element, so this index is never negative;
					// for "C:\jobs\a.txt" the title becomes "a.txt" and the description "TxtView
					// a.txt".
					string title = array[array.GetLength(0) - 1];
					this.smartPartInfo1.Title = title;
					this.smartPartInfo1.Description = "TxtView " + title;
				}
			}
		}

		public TxtView()
		{
			Tracer.Information(TraceCategories.Default, "TxtView: ctor");
			InitializeComponent();
		}

		/// <summary>
		/// JobDefinition must be set first, or the flag test throws a NullReferenceException.
		/// </summary>
		public void Execute(ref string meldung)
		{
			// Only non-import Lodas, BGLodas or ERiC log jobs load the file; for any other job the box keeps
			// its current text.
			if ((this.m_JobDefinition.JobSub & Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobSubTypes.IsImport) != Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobSubTypes.IsImport && (this.m_JobDefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.Lodas || this.m_JobDefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.BGLodas || this.m_JobDefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.erLogFile))
			{
				// OpenOrCreate makes a missing file appear as an empty box instead of throwing,
				// though it creates the file and needs write access; ReadWrite sharing lets other
				// handles stay open on it.
				using (FileStream fileStream = new FileStream(this.JobDefinition.Filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					// Plain-text loading replaces the box's entire content.
					this.richTextBox1.LoadFile(fileStream, RichTextBoxStreamType.PlainText);
				}
				string[] array = this.m_JobDefinition.Filename.Split(new char[]
				{
					'\\', '/'
				});
				// Only the title is refreshed here; the description keeps the value the setter
				// gave it.
				string title = array[array.GetLength(0) - 1];
				this.smartPartInfo1.Title = title;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The title starts as "TxtView" until a job is assigned.
		/// </summary>
		private void InitializeComponent()
		{
			this.smartPartInfo1 = new SmartPartInfo();
			this.infoProvider = new SmartPartInfoProvider();
			this.richTextBox1 = new RichTextBox();
			base.SuspendLayout();
			this.smartPartInfo1.Description = "";
			this.smartPartInfo1.Title = "TxtView";
			this.infoProvider.Items.Add(this.smartPartInfo1);
			this.richTextBox1.Dock = DockStyle.Fill;
			this.richTextBox1.Location = new System.Drawing.Point(0, 0);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(526, 522);
			this.richTextBox1.TabIndex = 0;
			this.richTextBox1.Text = "";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.richTextBox1);
			base.Name = "TxtView";
			base.Size = new System.Drawing.Size(526, 522);
			base.ResumeLayout(false);
		}

	}
}
