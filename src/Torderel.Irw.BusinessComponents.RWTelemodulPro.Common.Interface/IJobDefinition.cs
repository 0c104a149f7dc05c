/*
 * Describes one output job: its JobTypes value and JobSubTypes flags, its file name and display
 * name, an XML node, variables, print and message managers, a window handle, a logon type and a
 * runtime identifier.
 */
using System;
using Torderel.Framework.Messages;
using System.Xml.XPath;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IJobDefinition
	{
		JobTypes Job
		{
			get;
			set;
		}
		string Filename
		{
			get;
			set;
		}
		/// <summary>
		/// JobSubTypes is a [Flags] enum whose values are powers of two, so one job can carry
		/// several subtypes at once, for example 2 | 64 for Einzeljob with
		/// WithDatenQualitaetWindow.
		/// </summary>
		JobSubTypes JobSub
		{
			get;
			set;
		}
		string Name
		{
			get;
		}
		string Application
		{
			get;
		}
		IXPathNavigable Node
		{
			get;
		}
		IVariablen Variablen
		{
			get;
		}
		DataModes DataMode
		{
			get;
		}
		IPrintManager PrintManager
		{
			get;
			set;
		}
		IMessageManager MessageManager
		{
			get;
		}
		IMessageCollection MessageCollection
		{
			get;
		}
		IntPtr Handle
		{
			get;
			set;
		}
		int Anmeldungstyp
		{
			get;
			set;
		}
		bool MeldungenAusgeben
		{
			get;
			set;
		}
		string RuntimeGUID
		{
			get;
			set;
		}
		string ToString(string format);
	}
}
