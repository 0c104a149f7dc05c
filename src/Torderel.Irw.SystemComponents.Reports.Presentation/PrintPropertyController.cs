/*
 * Controller that lets print-property views find the current job definition and announce changes.
 * JobDefinition reads it from the work item's state; when it is absent, it searches the parent's
 * child work items for a print-now or print-helper work item, caches that work item's definition
 * in state and returns it. OneReport derives from the definition whether a single report is being
 * printed. Fire publishes PrintPropertyChanged through the event topic from the top-level work
 * item, so controllers across the application can hear it.
 */
namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	#region using...
	using System;
	using System.Windows.Forms;
	using System.Xml.XPath;

	using Torderel.Framework.PresentationModel;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Framework.EventModel;
	using Torderel.Framework.StateModel;
	using Torderel.Framework.Windows.Forms;
	using Torderel.Framework.ObjectBuilder;

	using Torderel.Irw.Kernel;
	using System.Runtime.CompilerServices;

	using Torderel.Irw.SystemComponents.Reports.Kernel;
	using Torderel.Irw.SystemComponents.Reports.Interface;

	#endregion using...

	#region PrintPropertyController

	public class PrintPropertyController : ControllerBase
	{
		#region public PrintPropertyController()
		public PrintPropertyController()
			: base()
		{
			// The count display stays hidden unless a caller turns it on.
			AnzahlVisible = false;
		}
		#endregion public PrintPropertyController()

		#region public event EventHandler PrintPropertyChanged;
		/// <summary>
		/// Publiziert einen Event an alle PrintPropertyController Instanzen
		/// </summary>
		[EventPublication("topic://Torderel.Irw.SystemComponents.Reports.PrintPropertyChanged", PublicationScope.Global)]
		public event System.EventHandler PrintPropertyChanged;
		#endregion

		#region protected override void Dispose(bool disposing)

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		public IJobDefinition JobDefinition
		{
			get
			{
				// Until a non-null definition is cached, every read repeats the sibling search
				// below.
				if (WorkItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] != null)
				{
					return WorkItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as IJobDefinition;
				}

				try
				{
					// Matching is by substring of the type name, so the first child whose class
					// name contains either text wins; if that match does not implement
					// IPrintNowWorkItem, the cast yields null and nothing is cached.
					IPrintNowWorkItem wi = WorkItem.Parent.WorkItems.Find(delegate(WorkItem w) { return w.GetType().Name.Contains("PrintNowWorkItem") || w.GetType().Name.Contains("PrintHelperWorkItem"); }) as IPrintNowWorkItem;
					if (wi!= null)
					{
						WorkItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = wi.JobDefinition;
						return wi.JobDefinition;
					}
				}
				catch (Exception ex)
				{
					// Any failure during the search, such as a missing parent, is traced, and the
					// getter returns null.
					Helper.TraceError(ReportsOPCodes.PresentationCommon, ex);
				}
				return null;
			}

        }

		public bool AnzahlVisible { get; set; }

        /// <summary>
        /// Gibt an, ob derzeit nur ein Report gedruckt werden können (im Gegensatz zu einem Stapel oder
        /// einem Report-Monster).
        /// </summary>
        public bool OneReport
        {
            get
            {
                // Each read of JobDefinition here may repeat the lookup when nothing is cached.
                // With no definition at all, a single report is assumed.
                if (JobDefinition == null)
                {
                    return true;
                }

                if (JobDefinition.Node == null)
                {
                    return false;
                }

                // For example, a node whose navigator name is Report gives true, and any other
                // name gives false.
                return JobDefinition.Node.CreateNavigator().Name == "Report";
            }
        }
		
		/// <summary>
		/// Löst das Publizieren der Änderungen der aktuellen Ausgabeinformationen aus.
		/// </summary>
		internal void Fire()
		{
			// The check looks at this instance's subscribers, but the publication itself goes
			// through the event topic rather than the delegate.
			if (this.PrintPropertyChanged != null)
			{

				EventTopic topic = WorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.Reports.PrintPropertyChanged"];
				if (topic != null)
				{
					// Passes the top-level work item and application scope to the topic, whatever
					// nested work item this controller belongs to.
					topic.Fire(this, EventArgs.Empty, WorkItemBase.GetTopLevelWorkItem(WorkItem), PublicationScope.Application);
				}
			}
		}
	}
	#endregion PrintPropertyController
}
