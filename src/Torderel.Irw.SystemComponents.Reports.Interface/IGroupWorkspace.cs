/*
 * Contract for a host of a group of workspaces. It carries a layout, a store mode, a presentation
 * manager and a work item, takes extra panels, and selects an entry by category and description.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Framework.PresentationModel;
	using Torderel.Framework.ActionModel;

	using System.Windows.Forms;


	using Torderel.Framework.Messages;
	using Torderel.Framework.Security;
	using Torderel.Irw.SystemComponents.AppFrame.Interface;
	using Torderel.Irw.Kernel;



	
	// Methods and properties exposed by an object
	// that hosts a group of workspaces.
	/// <remarks>
	/// Bsp: Einnehmenüberschussrechnung
	/// </remarks>
	public interface IGroupWorkspace
	{
		void AddAdditionalPanel(object panel);

		bool AsLinkLabels
		{
			get;
			set;
		}

		bool WithAktualisieren
		{
			get;
			set;
		}

		/// <summary>
		/// GroupType has several names per value, so setting either name gives the same layout. For
		/// example, Tabs and Tab are both 3, and Schliessen and Browser both equal LeftExplorer
		/// (4).
		/// </summary>
		GroupType Group
		{
			get;
			set;
		}

		/// <summary>
		/// StoreModeTypes counts from 0: Single, Multi, Union, neu and update (4).
		/// </summary>
		StoreModeTypes StoreMode
		{
			get;
			set;
		}

		IExtendedPresentationManager PresentationManager
		{
			get;
			set;
		}

		WorkItemBase WorkItem
		{
			get;set;
		}

       void Select(string category, string description);
	}
}
