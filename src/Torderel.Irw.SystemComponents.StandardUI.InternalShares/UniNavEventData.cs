/*
 * Carries a UniversalNavigatorControl and a UniversalNavigatorEvent in plain fields. Aliases such
 * as BackButton and Previous equal PreviousButton, so Control compares equal to any of those
 * names.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using Framework.PresentationModel.SmartParts;

	public class UniNavEventData
	{
		private UniversalNavigatorControl control;
		private UniversalNavigatorEvent events;

		public UniversalNavigatorControl Control
		{
			get
			{
				return this.control;
			}
			set
			{
				this.control = value;
			}
		}

		public UniversalNavigatorEvent Events
		{
			get
			{
				return this.events;
			}
			set
			{
				this.events = value;
			}
		}
	}
}
