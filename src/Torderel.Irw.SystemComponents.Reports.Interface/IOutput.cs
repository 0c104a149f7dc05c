/*
 * Contract for an output step run by Execute, with an AfterAusgeben1 event that handlers can
 * subscribe to.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;

	public interface IOutput
	{
		void Execute ();
		event EventHandler AfterAusgeben1;
	}
}
