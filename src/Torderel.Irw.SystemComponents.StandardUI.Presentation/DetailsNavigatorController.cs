using System;
using System.Collections.Generic;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
	/// <summary>
	/// Command-Controller für den Details-Navigator.
	/// </summary>
	public class DetailsNavigatorController : ControllerBase
	{

		/// <summary>
		/// Selektierung eines Datails wird ausgelöst.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailSelected", PublicationScope.WorkItem)]
		public event EventHandler<DetailsNavigatorSelectedDetailEventArgs> DetailSelected;

		#region Properties-Getter und -Setter

		/// <summary>
		/// Gibt Detail-Navigator-Liste für die Ansicht zurück.
		/// </summary>
		public Dictionary<string, DetailsChoiceItem> PresentationDictionary
		{
			// Indexes directly, so it throws KeyNotFoundException when PageKey is missing or null.
			// PageItem returns null in that case instead.
			get { return pageDictionary[pageKey].DetailsPresentationDictionary; }
		}

		/// <summary>
		/// Ruft die Einträge für einen Detail-Navigator-Page ab.
		/// </summary>
		public DetailsNavigatorPageItem PageItem
		{
			get
			{
				DetailsNavigatorPageItem pageItem;
				// TryGetValue leaves pageItem null for an unknown key. A null PageKey still
				// throws, and so does an unset dictionary.
				pageDictionary.TryGetValue(pageKey, out pageItem);
				return pageItem;
			}
		}


		#region Shares

		/// <summary>
		/// Liste aller Detail-Navigator-Pages.
		/// </summary>
		[State("Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigatorPageDictionary")]
		public Dictionary<string, DetailsNavigatorPageItem> PageDictionary
		{
			get { return pageDictionary; }
			set { pageDictionary = value; }
		}

		/// <summary>
		/// Gibt den Detail-Navigator-Page-Key an.
		/// </summary>
		[State("Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigatorPageKey")]
		public string PageKey
		{
			get { return pageKey; }
			set { pageKey = value; }
		}

		#endregion // Shares

		#region Methods

		/// <summary>
		/// Selektierung eines Details im Details-Navigator wurde ausgelöst.
		/// </summary>
		/// <param name="presentationKey">Key des zu selektierenden Details</param>
		public void OnDetailSelected(string presentationKey)
		{
			// The event fires only when the key differs from the page's current selection, so
			// reselecting the same detail publishes nothing. The lookup throws when PageKey is not
			// in the dictionary.
			if (presentationKey != pageDictionary[PageKey].SelectedDetail)
			{
				// Published with work item scope, so only subscribers in the same work item
				// receive the selection.
				if (DetailSelected != null)
					DetailSelected(this, new DetailsNavigatorSelectedDetailEventArgs(pageKey, presentationKey));
			}
		}

		#endregion // Methods

		#endregion // Properties-Getter und -Setter

		#region intern

		private Dictionary<string, DetailsNavigatorPageItem> pageDictionary;
		private string pageKey;

		internal void OnItemSelected(string selectedItemKey)
		{
			// Same rule as OnDetailSelected: a key equal to the current selection raises no event.
			if (selectedItemKey != pageDictionary[PageKey].SelectedDetail)
			{
				if (DetailSelected != null)
					DetailSelected(this, new DetailsNavigatorSelectedDetailEventArgs(pageKey, selectedItemKey));
			}
		}

		#endregion // intern
	}
}
