/*
 * Contract for a selection work item with one call, RunRzDienstleistungen.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Irw.Kernel;
	
	public interface ISelectionWorkItem
	{	
		void RunRzDienstleistungen();
	}
}
