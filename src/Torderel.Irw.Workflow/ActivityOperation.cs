namespace Torderel.Irw.Workflow
{
	using System;
	using Torderel.Irw.Workflow.ActivityModel;

	/// <summary>
	/// The general activity operaion.
	/// </summary>
	public class ActivityOperation : BaseWorkflowOperation
	{
		/// <summary>
		/// Generates a activity operation from a <paramref name="activity"/>.
		/// </summary>
		/// <param name="activity">The activity</param>
		public ActivityOperation(Activity activity)
			: base()
		{
			// The key of the activity becomes the operation selector, so a null activity is
			// rejected before it is dereferenced.
			if (activity == null)
			{
				throw new ArgumentNullException("activity");
			}

			this.OperationSelector = activity.Key;
			this.Activity = activity;
		}
	}
}
