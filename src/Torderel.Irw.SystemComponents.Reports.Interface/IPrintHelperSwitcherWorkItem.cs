/*
 * Holds the print helper work item, which callers can read and set.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Framework.WorkItemModel;

	public interface IPrintHelperSwitcherWorkItem
	{
		WorkItem PrintHelperWorkItem
		{
			get;
			set;
		}
	}
}
