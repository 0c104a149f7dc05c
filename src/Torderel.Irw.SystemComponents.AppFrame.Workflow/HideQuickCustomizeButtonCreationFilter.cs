namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	using Infragistics.Win;
	using Infragistics.Win.UltraWinExplorerBar;

	/// <summary>
	/// Filter ausblenden.
	/// </summary>
	/// <remarks>
	/// Der dem NavigationOverflowButton zugeordnete QuickCustomizeButton wird ausgeblendet.
	/// </remarks>
	internal sealed class HideQuickCustomizeButtonCreationFilter : Infragistics.Win.IUIElementCreationFilter
	{
		#region IUIElementCreationFilter Members

		/// <summary>
		/// Afters the create child elements.
		/// </summary>
		/// <param name="parent">The parent.</param>
		void Infragistics.Win.IUIElementCreationFilter.AfterCreateChildElements(Infragistics.Win.UIElement parent)
		{
			// Only the overflow button area is touched; every other element passed to the filter
			// is left as created.
			NavigationOverflowButtonAreaUIElement navigationOverflowButtonAreaUIElement = parent as NavigationOverflowButtonAreaUIElement;
			if (navigationOverflowButtonAreaUIElement != null)
			{
				// The quick customize button is searched anywhere below the area, not only among
				// its direct children.
				NavigationOverflowQuickCustomizeButtonUIElement quickCustomizeButton = navigationOverflowButtonAreaUIElement.GetDescendant(typeof(NavigationOverflowQuickCustomizeButtonUIElement)) as NavigationOverflowQuickCustomizeButtonUIElement;
				if (quickCustomizeButton != null)
				{
					// Removing the element after creation hides the button without changing the
					// explorer bar settings.
					navigationOverflowButtonAreaUIElement.ChildElements.Remove(quickCustomizeButton);
				}
			}
		}

		/// <summary>
		/// Before the create child elements.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <returns>
		///   <c>false</c> in allen Fällen.
		/// </returns>
		bool Infragistics.Win.IUIElementCreationFilter.BeforeCreateChildElements(Infragistics.Win.UIElement parent)
		{
			// Returning false lets the control create the child elements as usual, so
			// AfterCreateChildElements always gets elements to filter.
			return false;
		}

		#endregion
	}
}
