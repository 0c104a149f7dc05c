/*
 * Contract of the report server. It finds report files and XML navigators by href or by
 * application and file name, and lists applications and the reports of one. It saves and loads
 * report packages and pure XML per stock scope (BestandsContext), deletes temporary packages,
 * reads typed config values and clears a cache per application. Saves return a
 * ServiceResultValueRefreshInfoBase<int>; loads return a ServiceResultValueErrorContainerBase
 * holding an IReportPackageList.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;
	using Torderel.Irw.Kernel;
	using System.Xml;
	using System.Collections.Generic;
	using System.Xml.XPath;

	/// <summary>
	/// With Flags, With_Postfix (1) and Without_Postfix (2) can also be combined to 3.
	/// </summary>
	[Flags]
	public enum RZ_Profiles
	{
		None = 0,
		With_Postfix = 1,
		Without_Postfix = 2
	}

	public interface IReportServer
	{
		string GetReportFile(string reportfilename);
		IXPathNavigable GetReportNavigable(string href);
		IEnumerable<string> GetApplications();
		IEnumerable<string> GetReports(string application);
		IXPathNavigable GetReportNavigable(string application, string reportfilename);
		/// <summary>
		/// The indexer is keyed by href, like the one-argument GetReportNavigable.
		/// </summary>
		IXPathNavigable this[string href] { get; }

		// only SR
		ServiceResultValueRefreshInfoBase<int> SaveReports(IContext context, string application, string name, IXPathNavigable navigable, BestandsContext bestand);
		/// <summary>
		/// Same as the plain SaveReports, plus an RZ_Profiles value.
		/// </summary>
		ServiceResultValueRefreshInfoBase<int> SaveReports(IContext context, string application, string name, IXPathNavigable navigable, BestandsContext bestand, RZ_Profiles profile);
		ServiceResultValueRefreshInfoBase<int> SavePureXML(IContext context, string application, string name, IXPathNavigable navigable, BestandsContext bestand);
		/// <summary>
		/// BestandsContext selects the scope. For example, Paket is Berater|Mandant = 3, TempPaket
		/// adds Jahr and Benutzer for 15, and KostPaket is KostSystem|Mandant|Berater = 16+2+1 =
		/// 19. None and StandardPaket are both 0.
		/// </summary>
		ServiceResultValueErrorContainerBase<IReportPackageList> LoadPureXML(IContext context, string application, string name, BestandsContext bestand);
		ServiceResultValueErrorContainerBase<IReportPackageList> LoadReports(IContext context, string application, string name, BestandsContext bestand);
		/// <summary>
		/// Only this overload lets the caller pass the flag bIncludeAllTemp.
		/// </summary>
		ServiceResultValueErrorContainerBase<IReportPackageList> LoadReports(IContext context, string application, string name, BestandsContext bestand, bool bIncludeAllTemp);
		void DeleteTemporalPackages(IContext context, string application, BestandsContext bestand);

		/// <summary>
		/// The caller picks the result type T; how a stored value becomes a T is up to the
		/// implementation.
		/// </summary>
		T GetConfigValue<T>(string name);
		void ClearCache(string application);
		
		/// <summary>
		/// Calling an obsolete member gives a compiler warning. Each message names a replacement
		/// except this SaveReports.
		/// </summary>
		[System.Obsolete("please do not use anymore")]
		void SaveReports(IContext context, IXPathNavigable navigable);
		[System.Obsolete("please do not use anymore, use IXPathNavigable this[string href]")]
		XmlReader this[string application, string reportname] { get; }
		
		[System.Obsolete("please do not use anymore, use GetReportNavigable")]
		XmlReader GetReportXML(string application, string reportname);
		[System.Obsolete("please do not use anymore, use GetReportFile")]
		string GetReport(string application, string reportfilename);

		/// <summary>
		/// GetTestMethod takes one parameter of many primitive types; GetTestMethodNull takes the
		/// nullable form of each, while the string stays as it is, being a reference type.
		/// </summary>
		int GetTestMethod(int typeofint, string t_string, bool t_bool, short t_short, long t_long, float t_float,double t_double, decimal t_decimal, System.DateTime t_DateTime1, byte t_byte, byte t_sbyte, ushort t_ushort, uint t_uint, ulong t_ulong, System.DateTime t_DateTime2, System.DateTime t_DateTime3);
		int GetTestMethodNull(int? typeofint, string t_string, bool? t_bool, short? t_short, long? t_long, float? t_float,double? t_double, decimal? t_decimal, System.DateTime? t_DateTime1, byte? t_byte, byte? t_sbyte, ushort? t_ushort, uint? t_uint, ulong? t_ulong, System.DateTime? t_DateTime2, System.DateTime? t_DateTime3);
	}
}
