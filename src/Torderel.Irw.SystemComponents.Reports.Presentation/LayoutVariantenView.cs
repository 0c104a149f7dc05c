/*
 * A WinForms user control that offers a sizable, modal, centred dialog for choosing report
 * properties. The constructor builds the designer controls and then adds a WindowSmartPartInfo to
 * the designer's infoProvider, which GetSmartPartInfo exposes to whatever hosts the smart part.
 * The controller is injected through the CreateNew property. Clicking the properties button raises
 * the globally published EigenschaftenActivated event with the controller's WorkItem as sender, so
 * Controller must be set before that click.
 */
namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	#region using...
	using System;
	using System.Windows.Forms;

	using Torderel.Framework.PresentationModel;
	using Torderel.Framework.PresentationModel.SmartParts;
	using Torderel.Irw.SystemComponents.Reports.Kernel;
	using Torderel.Irw.Kernel;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Framework.Windows.Forms;
	using Torderel.Irw.Windows.Forms.ViewBinding;
	using Torderel.Framework.EventModel;
	using Torderel.Framework.ObjectBuilder;
	using Torderel.Framework.ActionModel;

	using Torderel.Irw.SystemComponents.Reports.Interface;
	using Torderel.Irw.SystemComponents.AppFrame.Interface;
	#endregion using...

	#region LayoutVariantenView
	[ActionContext("View")]
	[SmartPart("Torderel.Irw.SystemComponents.Reports.InternalShares.LayoutVariantenSmartPart")]
	public partial class LayoutVariantenView : UserControlBase, ISmartPartInfoProvider
	{
		#region public event EventHandler RefreshSmartPartInfo
		public event EventHandler RefreshSmartPartInfo;
		#endregion public event EventHandler RefreshSmartPartInfo
		private WindowSmartPartInfo windowSmartPartInfo;

		public LayoutVariantenView()
			: base()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it adds to infoProvider, which only
			// exists once the designer code has created it.
			InitializeSmartPartInfos();
		}

		private void InitializeSmartPartInfos()
		{
			windowSmartPartInfo = new WindowSmartPartInfo();
			windowSmartPartInfo.Title = "Auswertungseigenschaften auswählen";
			windowSmartPartInfo.ShowIcon = false;
			windowSmartPartInfo.BorderStyle = FormBorderStyle.Sizable;
			windowSmartPartInfo.MaximizeBox = false;
			windowSmartPartInfo.MinimizeBox = false;
			windowSmartPartInfo.Modal = true;
			windowSmartPartInfo.ShowInTaskbar = false;
			windowSmartPartInfo.StartPosition = FormStartPosition.CenterParent;
			// The provider now holds the designer's plain SmartPartInfo and this window info side
			// by side.
			infoProvider.Items.Add(windowSmartPartInfo);
		}

		#region protected override void Dispose( bool disposing )
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		[CreateNew]
		public LayoutVariantenController Controller { get; set; }

		#region Implementation of ISmartPartInfoProvider
		/// <summary>
		/// Lookup by type is left entirely to the designer-created provider.
		/// </summary>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			return infoProvider.GetSmartPartInfo(smartPartInfoType);
		}
		#endregion Implementation of ISmartPartInfoProvider

		#region private void FireRefreshSmartPartInfo()
		private void FireRefreshSmartPartInfo()
		{
			// Copying the delegate to a local first means a handler removed between the null check
			// and the call cannot cause a null invocation.
			EventHandler ev = RefreshSmartPartInfo;
			if (ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}
		#endregion private void FireRefreshSmartPartInfo()

		private void CLOSE_Click(object sender, EventArgs e)
		{
		}

		private void Eigenschaften_Click(object sender, EventArgs e)
		{
			OnEigenschaften();
		}

		/// <summary>
		/// Published under the topic name EigenschaftenActivated with global scope; OnEigenschaften
		/// raises it directly.
		/// </summary>
		[EventPublication("EigenschaftenActivated", PublicationScope.Global)]
		public event EventHandler<EventArgs> EigenschaftenActivated;

		public void OnEigenschaften()
		{
			// With no subscriber the click has no effect.
			if (EigenschaftenActivated != null)
			{
				// WorkItem ist wichtig, sonst erfolgt der Sprung über die Event Topic auf das TopLevelWorkItem und der
				// Ojekt-Baum im Parts Dialog im WorkItem ganz unten wären nicht ausgeklappt.
				EigenschaftenActivated(Controller.WorkItem, EventArgs.Empty);
			}
		}
	}
	#endregion LayoutVariantenView
}
