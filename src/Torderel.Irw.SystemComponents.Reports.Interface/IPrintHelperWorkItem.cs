namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Framework.WorkItemModel;
	using Torderel.Irw.Kernel;

	/// <summary>
	/// Hook run before a print-now job. Its boolean result tells the caller whether to go on.
	/// </summary>
	public delegate bool JobPreProccessDelegate(IPrintNowWorkItem workitem);
	/// <summary>
	/// Hook for repeating a job on a print work item.
	/// </summary>
	public delegate bool RepeatJobDelegate(IPrintWorkItem workitem);
	/// <summary>
	/// Hook run before DoJob for the given job type.
	/// </summary>
	public delegate bool PreDoJobDelegate(JobTypes typ);
	/// <summary>
	/// Lets the caller adjust the command status before it is shown.
	/// </summary>
	public delegate void PreActionStatusDelegate(IPrintNowWorkItem workitem, Torderel.Framework.ActionModel.CommandStatusQueryResult result);
	/// <summary>
	/// Callback used to refresh the data of a job definition.
	/// </summary>
	public delegate bool RefreshDelegate(IJobDefinition jobdef);
	/// <summary>
	/// Repeats a report with a new work item under the same job definition.
	/// </summary>
	public delegate bool RepeatReport(WorkItemBase workitem, WorkItemBase newWorkItem, IJobDefinition jobdefinition);

	/// <summary>
	/// Hilfs-WorkItem innerhalb des PrintControllers.
	/// Aufgabe ist es einmalig eine PrintControlleranzeigen,
	/// allerdings ist sehr oft das Ausgeben eines Reports nötig.
	/// Daraufhin wird das Print-WorkItem beendet und ein dieses WorkItem
	/// erstellt.
	/// </summary>
	public interface IPrintHelperWorkItem : IPrintNowWorkItem
	{
		/// <summary>
		/// Runs the given job type on the reports already added.
		/// </summary>
		void DoJob(JobTypes jobtype);

		/// <summary>
		/// Runs a job from outside under the parent work item, in the given workspace, and returns
		/// the work item it creates.
		/// </summary>
		WorkItem DoExternalJob(WorkItem parent, IJobDefinition JobDefinition, string workspacekey);

		JobPreProccessDelegate JobPreProccess
		{
			get;
			set;
		}

		PreDoJobDelegate PreDoJobDelegate
		{
			get;
			set;
		}

		PreActionStatusDelegate PreActionStatus
		{
			get;
			set;
		}

		/// <summary>
		/// Key of the workspace in which the properties dialog is shown.
		/// </summary>
		string PropertyWorkspace
		{
			get;
			set;
		}

		RepeatJobDelegate RepeatJob
		{
			get;
			set;
		}


		///<summary>
		/// PrintWorkitem muss eigentlich nicht neu angelgt werden.
		/// Besser: ein Inaktiv-Setzen und dann wieder auf activ setzen und alle 
		/// Felder neu holen bzw. die Reports neu anzeigen, notwendig z.B.
		/// bei der Auswahl der Seiteneinrichtung (Seitenanzahl bewahren)
		///</summary>
		bool PreviewHideClose
		{
			get;
			set;
		}

		/// <summary>
		/// Allows a whole package to be printed.
		/// </summary>
		bool AllowPackagePrint
		{
			get;
			set;
		}

		/// <summary>
		/// Suppresses the output-control step when set.
		/// </summary>
		bool NoAusgabesteuerung
		{
			get;
			set;
		}
	}
}
