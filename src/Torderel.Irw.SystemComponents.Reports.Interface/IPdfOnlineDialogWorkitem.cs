/*
 * Values a PDF online dialog work item carries: the work item, an e-mail address, the string list
 * Auswertungsliste, a Fachbereich and a package name.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Irw.Kernel;
	using System.Collections.Generic;

	public interface IPdfOnlineDialogWorkitem
	{
		WorkItemBase WorkItem	{get; set;}
		string		Email	{get; set;}
		List<string>	Auswertungsliste {get; set;}
		string Fachbereich {get; set;}
		string Paketname {get; set;}
	}
}
