/*
 * Controller that the layout variants view receives through its CreateNew property; it adds no
 * members of its own and passes construction and disposal straight through to ControllerBase.
 */
namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	using Torderel.Framework.ActionModel;
	using Torderel.Framework.EventModel;
	using Torderel.Framework.ObjectBuilder;
	using Torderel.Framework.StateModel;
	using Torderel.Framework.WorkItemModel;

	using Torderel.Irw.Kernel;
	using Torderel.Irw.SystemComponents.Reports.Interface;

	public class LayoutVariantenController : ControllerBase
	{
		#region protected override void Dispose(bool disposing)
		protected override void Dispose(bool disposing)
		{
			base.Dispose( disposing );
		}
		#endregion

		public LayoutVariantenController()
			: base()
		{
		}
	}
}
