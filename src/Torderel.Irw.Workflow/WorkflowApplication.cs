namespace Torderel.Irw.Workflow
{
	using Torderel.Irw.BusinessComponents;

	/// <summary>
	/// The workflow application base class.
	/// </summary>
	public abstract class WorkflowApplication : IrwDomain
	{
		/// <summary>
		/// The current application.
		/// </summary>
		protected const Application APPLICATION = Application.Workflow;

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkflowApplication"/> class.
		/// </summary>
		protected WorkflowApplication()
			: base()
		{
		}

		/// <summary>
		/// The components of the workflow application.
		/// </summary>
		protected enum Component
		{
			/// <summary>
			/// The default component.
			/// </summary>
			None,

			/// <summary>
			/// The workflow common component.
			/// </summary>
			Common,

			/// <summary>
			/// The workflow client component.
			/// </summary>
			Client,

			/// <summary>
			/// The workflow engine component
			/// </summary>
			Engine,
		}
	}
}
