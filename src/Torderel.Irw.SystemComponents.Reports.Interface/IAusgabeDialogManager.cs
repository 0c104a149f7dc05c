/*
 * Contract for an output dialog manager that keeps an AusgabeTyp and is called for a work item.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Windows.Forms;
	using Torderel.Framework.Data;
	using Torderel.Framework.Diagnostics;
	using Torderel.Irw.Kernel;
	
	public interface IAusgabeDialogManager
	{
		AusgabeTyp Typ
		{
			get;
			set;
		}
		/// <summary>
		/// The longer overload also passes a stock scope from BestandsContext and a package name;
		/// the shorter one passes neither.
		/// </summary>
		void Get(AusgabeTyp typ, WorkItemBase wi, BestandsContext bestandsContext, string packageName);
		void Get(AusgabeTyp typ, WorkItemBase wi);
	}
}
