/*
 * Wraps a ReportViewer LocalReport around an RDL document held as an XPath navigator, and renders
 * it to files, memory streams or EMF pages. Create or Init loads the LocalReport, optionally
 * reused from a static cache of up to six entries keyed by the document text. Before each render,
 * CreateReportDataSourceCollection loads the definition, data sources and parameters;
 * LoadReportDef patches formats and margins and registers subreports. Rendering runs
 * synchronously, as a background task, or as the lazy iterator Render2Pict. Stream callbacks raise
 * RenderedReportStreamsChanged for each finished page, and static helpers called from report
 * expressions keep page and condition state in shared static fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Reflection;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Security.Policy;
using System.Security.Permissions;
using System.Security;
using System.Text.RegularExpressions;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Microsoft.Reporting.WinForms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Text;
using Torderel.Framework.Interop.WinApi.Graphics;
using Torderel.Framework.Interop.WinApi;
using System.Reflection.Emit;
using Torderel.Irw.Kernel;
using Image = System.Drawing.Image;
using ReportParameter = Microsoft.Reporting.WinForms.ReportParameter;




#pragma warning disable 1570, 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{

	public sealed partial class Report : System.Xml.XPath.IXPathNavigable, IDisposable
	{

		/// <summary>
		/// The ReportViewer engine instance; it is either created per report or shared through a
		/// cache entry.
		/// </summary>
		Microsoft.Reporting.WinForms.LocalReport m_Report = null;
		/// <summary>
		/// Navigator over the RDL source. It is kept so the definition can be reloaded, cloned,
		/// hashed for the cache key, or dumped on error.
		/// </summary>
		System.Xml.XPath.IXPathNavigable m_ReportDoc = null;
		/// <summary>
		/// Static, so one variable provider is shared by all Report instances and by the static
		/// Variable method used from report expressions.
		/// </summary>
		private static Torderel.Irw.SystemComponents.Reports.Interface.IVariablen m_Vars = null;
		/// <summary>
		/// Background render started by Render. It is waited on by Dispose and Cancel, and before a
		/// new asynchronous render starts.
		/// </summary>
		System.Threading.Tasks.Task/*?*/ m_Task = null;
		System.Threading.CancellationTokenSource/*?*/ m_CancellationTokenSource = null;
		/// <summary>
		/// Counter that names reports that have neither a document name nor an RDL name: "1", "2",
		/// and so on.
		/// </summary>
		static int RepNummer = 1;

		string/*?*/ m_Filename;

		/// <summary>
		/// Cached result of CorrectionNeeded; SetCorrectionNeeded can preset it.
		/// </summary>
		static float? m_Correctionfactor = null;

		/// <summary>
		/// Paper size in inches (width, height). LoadPageSize fills it from the RDL; if it is still
		/// empty, CreateDeviceInfo fills it from the default page settings.
		/// </summary>
		System.Drawing.SizeF m_PaperSize = new SizeF();

		/// <summary>
		/// Default rendering resolution. Metafile300 and Metafile600 override it in the device
		/// info.
		/// </summary>
		public int DPIX = 600;
		public int DPIY = 600;

		public string Name { get; set; }

		event EventHandler m_RenderedReportStreamsChanged;

		/// <summary>
		/// Stream currently open for file or temp-file output; it is closed after rendering or on
		/// Dispose.
		/// </summary>
		StreamEvents m_Stream2Close = null;

		RenderingCompleteEventHandler m_RenderingComplete;

		/// <summary>
		/// Names of data sets whose DataSourceName is ReportData2Images. Each one is fed from the
		/// PrintData data source at render time.
		/// </summary>
		private string[] m_ImageDatasources = new string[0];
		private System.Drawing.SizeF[] m_ImageSizes = new System.Drawing.SizeF[0];
		private Dictionary<string, object> m_Datasources = new Dictionary<string, object>();
		private Image[] m_PageForegroundImages = new Image[0];
		private Image[] m_PageBackgroundImages = new Image[0];
		private ConditionalImage[] m_AdditionalImages = new ConditionalImage[0];

		/// <summary>
		/// Result of the last rendering; RenderProc and Render2Pict replace it, and
		/// RenderingComplete receives it.
		/// </summary>
		private RenderingCompleteEventArgs/*?*/ m_LastErg = new RenderingCompleteEventArgs();
		private Dictionary<string, object> m_Reportparams = new Dictionary<string, object>();
		private Dictionary<string, object> m_SubReports = new Dictionary<string, object>();
		/// <summary>
		/// Reads and writes the static m_Vars, so assigning it affects every Report instance.
		/// </summary>
		public Torderel.Irw.SystemComponents.Reports.Interface.IVariablen Variablen
		{
			get
			{
				return m_Vars;
			}
			set
			{
				m_Vars = value;
			}
		}
		public int StartPageNumber { get; set; }

		private Report()
		{
		}

		/// <summary>
		/// Throws ApplicationException unless the ReportViewer assembly's file version starts with
		/// the expected prefix. A missing attribute or a failure while reading it counts as a wrong
		/// version.
		/// </summary>
		public static void CheckReportViewerVersion()
		{
			bool versionOK = false;
			try
			{
				AssemblyFileVersionAttribute? versionAttr = (AssemblyFileVersionAttribute?) typeof(Microsoft.Reporting.WinForms.Report).Assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true).FirstOrDefault();
				if (versionAttr != null)
				{
					versionOK = versionAttr.Version.StartsWith("11.0.2802");
				}
			}
			catch
			{
			}
			if (!versionOK)
			{
				throw new ApplicationException("falsche Version");
			}
		}
		/// <summary>
		/// Loads the file into an XmlDocumentEx and names the report after the file name without
		/// its extension; for example, Rechnung.rdlc gives Rechnung.
		/// </summary>
		public static Report Create(/*! @notnull*/string file, bool withcache = false)
		{
			XmlDocumentEx? doc0 = new XmlDocumentEx(null);
			doc0.Load(file);
			Report? report = Report.Create(doc0, withcache);
			report.Name = Path.GetFileNameWithoutExtension(file);
			report.m_Report.DisplayName = report.Name;
			return report;
		}

		/// <summary>
		/// Strips a trailing .rdl or .rdlc, ignoring case: "Liste.RDLC" becomes "Liste", and other
		/// names come back unchanged.
		/// </summary>
		public static string ReportNameOhneRDL(string name)
		{
			if (name.EndsWith(".rdl", true, CultureInfo.InvariantCulture))
			{
				return StringEx.SubstringS(name, 0, name.Length - 4);
			}
			if (name.EndsWith(".rdlc", true, CultureInfo.InvariantCulture))
			{
				return StringEx.SubstringS(name, 0, name.Length - 5);
			}
			return name;
		}

		/// <summary>
		/// The only public way to obtain an instance, because the constructor is private; Init does
		/// all of the setup.
		/// </summary>
		public static Report Create(/*! @notnull*/ System.Xml.XPath.IXPathNavigable navi, bool withcache = false)
		{
			using (TimerHelper reporttimer = new TimerHelper("Create and Init Reports " + withcache))
			{
				Report? report = new Report();
				report.Init(navi, withcache);
				return report;
			}
		}

		/// <summary>
		/// Reads an RDL model from a stream; the XmlReader is disposed once the model has been
		/// loaded.
		/// </summary>
		private RDL.Model.Report/*!*/ CreateReportDef(/*! @notnull*/ Stream o)
		{
			using (XmlReader reader = XmlReader.Create(o))
				return CreateReportDef(reader);
		}

		/// <summary>
		/// If no name has been set yet, it takes the HRef of the underlying XmlDocumentEx, reached
		/// directly or through an XPathNavigatorEx, before parsing the subtree.
		/// </summary>
		private RDL.Model.Report/*!*/ CreateReportDef(/*! @notnull*/ System.Xml.XPath.IXPathNavigable navi)
		{
			if (string.IsNullOrWhiteSpace(this.Name))
			{
				XmlDocumentEx? doc = navi as XmlDocumentEx;
				if (doc == null)
				{
					XPathNavigatorEx? xnav = navi as XPathNavigatorEx;
					if (xnav != null)
						doc = xnav.DocEx;
				}
				if (doc != null)
				{
					if (doc.HRef != null) this.Name = doc.HRef;
				}
			}
			return CreateReportDef(navi.CreateNavigator().ReadSubtree());
		}

		/// <summary>
		/// Name fallback order: the Name already set, then the RDL's own name, then the RepNummer
		/// counter. An RDL without a name gets this report's name, and the model then passes
		/// through the ReportCreator code-module and variable-function additions.
		/// </summary>
		private RDL.Model.Report/*!*/ CreateReportDef(/*! @notnull*/ XmlReader reader)
		{
			RDL.Model.Report? rep = (RDL.Model.Report)RDL.Model.Report.Load(reader);
			if (string.IsNullOrWhiteSpace(this.Name))
			{
				if (string.IsNullOrWhiteSpace(rep.Name))
					this.Name = (RepNummer++).ToString(CultureInfo.CurrentCulture);
				else
					this.Name = rep.Name;
			}
			if (string.IsNullOrWhiteSpace(rep.Name))
			{
				rep.Name = this.Name;
			}
			RDL.Model.ReportCreator.AddCodeModule(rep);
			RDL.Model.ReportCreator.AddVariableFunction(rep);
			return rep;
		}

		/// <summary>
		/// Replaces any previous LocalReport and cache reference before acquiring a new one. Only a
		/// fresh, uncached LocalReport is configured; a cached one already carries its settings and
		/// loaded definition.
		/// </summary>
		public void Init(System.Xml.XPath.IXPathNavigable navi, bool withcache = false)
		{
			m_ReportDoc = navi.CreateNavigator();
			// DisposeReport(true) only detaches the LocalReport and clears its parameters, so a
			// report still held by a cache entry stays usable; the entry itself is released on the
			// next line.
			if (m_Report != null)
				this.DisposeReport(true);
			ReleaseCacheEntry(m_thisCacheEntry);
			m_thisCacheEntry = null;
			m_Cached = false;
			if (withcache)
			{
				GetorAddReport();
			}
			else
				m_Report = new LocalReport();
			// Subreport data is supplied through this handler. DisposeReport unhooks it again so
			// that a shared cached LocalReport does not call a disposed instance.
			m_Report.SubreportProcessing += this.Report_SubreportProcessing;
			if (!m_Cached)
			{
				// Grants the expression sandbox unrestricted file and security permissions, then
				// lets ModifyReportInternals change how expressions are hosted. This assembly is
				// registered as full trust so that expressions can call the static helpers of this
				// class.
				m_Report.ReportPath = "";
				PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
				permissions.AddPermission(new FileIOPermission(PermissionState.Unrestricted));
				permissions.AddPermission(new SecurityPermission(SecurityPermissionFlag.AllFlags));
				m_Report.SetBasePermissionsForSandboxAppDomain(permissions);
				ModifyReportInternals();
				Assembly assem = typeof(Report).Assembly;
				AssemblyName? assemName = assem.GetName();
				m_Report.AddFullTrustModuleInSandboxAppDomain(new StrongName(new StrongNamePublicKeyBlob(assemName.GetPublicKeyToken()), assemName.Name, assemName.Version));
				m_Report.DataSources.Clear();
				m_Report.EnableHyperlinks = false;
				m_Report.EnableExternalImages = true;
				m_Report.ShowDetailedSubreportMessages = true;
			}
		}

		/// <summary>
		/// Converts the RDL page size to inches, using 0.03937008 inch per millimetre. A missing or
		/// unreadable size falls back to 210 x 297 mm; for example, 210 mm becomes about 8.27
		/// inches.
		/// </summary>
		private void LoadPageSize(RDL.Model.Report rep)
		{
			RDLSize width;
			try
			{
				width = (RDLSize)(float)rep.Page.PageWidth.ToMM();
			}
			catch
			{
				width = new RDLSize("210mm");
			}
			RDLSize height;
			try
			{
				height = (RDLSize)(float)rep.Page.PageHeight.ToMM();
			}
			catch
			{
				height = new RDLSize("297mm");
			}
			m_PaperSize = new System.Drawing.SizeF((float)width.ToMM() * 0.03937008f, (float)height.ToMM() * 0.03937008f);
		}

		/// <summary>
		/// Die RDL wird geladen und aufbereitet
		/// </summary>
		/// <remarks>
		/// hier wird aufgrund eines fehlerhaften Formatstrings der in Tablixen gebunden ist versucht ein korrektes Format zu erzeugen.
		/// </remarks>
		private void LoadReportDef()
		{
			// Runs before every render through CreateReportDataSourceCollection. A cached
			// LocalReport already holds its definition, so the method returns at once for it.
			using (TimerHelper tt = new TimerHelper("LoadReportDef"))
			{
				RDL.Model.Report rep;
				if (m_Cached)
					return;
				rep = CreateReportDef(m_ReportDoc);
				LoadPageSize(rep);
				// Format patch, applied only when data sources exist: a Tablix text run whose
				// value is exactly =Fields!Col.Value and that has no format takes the column
				// format from its RDLBinding. For =Fields!Betrag.Value the column is Betrag. A
				// data source that is not an RDLBinding yields "#".
				if (m_Datasources.Count > 0)
				{
					foreach (RDL.Model.TextRun/*!*/ textrun in rep.Descendants<RDL.Model.TextRun>())
					{
						if (((textrun.Style == null) || string.IsNullOrWhiteSpace(textrun.Style.Format)))
						{
							Tablix? t = textrun.Ancestor<Tablix>();
							if (t != null)
							{
								if (textrun.Value != null)
								{
									string? value = textrun.Value.ToString();
									if (!string.IsNullOrWhiteSpace(value))
									{
										Match m = g_regexValueField.Match(value);
										if (m.Success)
										{
											string? colname = m.Groups["col"].Value;
											string? format = "#";
											string? ds = t.DataSetName;
											// A Tablix bound to a data set name that is missing
											// from the data sources, or mapped to null, aborts
											// loading with KeyNotFoundException.
											if ((!m_Datasources.TryGetValue(ds, out object? tabdef) || tabdef == null))
											{
												throw new System.Collections.Generic.KeyNotFoundException("In den Datasourcen befindet sich kein '" + ds + "' aus dem RDL");
											}
											RDLBinding? tab2 = tabdef as RDLBinding;
											if (tab2 != null)
											{
												format = tab2.GetFormatString(colname);
											}
											if (!string.IsNullOrWhiteSpace(format))
											{
												string currentformat = textrun.GetStyle().Format;
												if (string.IsNullOrWhiteSpace(currentformat))
												{
													textrun.GetStyle().Format = format;
												}
											}
										}
									}
								}
							}
						}
					}
				}
				// Image data sets and Tablix sizes in millimetres are optional; any failure to
				// read them leaves the previous arrays in place.
				try
				{
					m_ImageDatasources = rep.DataSets.XEle.Descendants(RDL.Model.ReportBase.nsRDL + "DataSourceName").Where(e => e.Value == "ReportData2Images").Ancestors(RDL.Model.DataSet.XmlName).Attributes("Name").Select(a => a.Value).ToArray();
					m_ImageSizes = rep.ReportSections[0].Body.ReportItems.XEle.Descendants(RDL.Model.Tablix.XmlName).Select(
						tablix => new System.Drawing.SizeF(
							((RDL.Model.Tablix)tablix).Width.ToMM(),
							((RDL.Model.Tablix)tablix).Height.ToMM()
						)
					).ToArray();
				}
				catch
				{
				}
				// The definition goes to the engine as XML text after the empty placeholder data
				// set has been added.
				RDL.Model.ReportCreator.AddEmptyDS(rep);
				m_Report.LoadReportDefinition(new StringReader(rep.XEle.ToString()));
				m_Report.DisplayName = this.Name;
				// Each subreport value may be an RDL model, a Report, any IXPathNavigable, a
				// Stream, or anything else whose ToString is used as a URI for XmlReader. Report
				// is tested before IXPathNavigable because Report implements that interface too.
				foreach (KeyValuePair<string, object> subrep in m_SubReports)
				{
					Stream? stream = subrep.Value as Stream;
					RDL.Model.Report? reportdef = subrep.Value as RDL.Model.Report;
					Report? report = subrep.Value as Report;
					IXPathNavigable? navi = subrep.Value as IXPathNavigable;
					if (reportdef == null)
					{
						if (report != null)
							reportdef = CreateReportDef(report.m_ReportDoc);
						else
							if (navi != null)
							reportdef = CreateReportDef(navi);
						else
							if (stream == null)
						{
							string? txt = subrep.Value.ToString();
							reportdef = CreateReportDef(XmlReader.Create(txt, null));
						}
						else
						{
							reportdef = CreateReportDef(stream);
						}
					}
					m_Report.LoadSubreportDefinition(subrep.Key, new StringReader(reportdef.XEle.ToString()));
				}
				// Margins start from the first section's page settings. Custom properties with the
				// DruckService suffix override a side only when they give a positive size.
				this.PageMargins = new MarginsF((float)rep.FirstSection().Page.LeftMargin, (float)rep.FirstSection().Page.RightMargin, (float)rep.FirstSection().Page.TopMargin, (float)rep.FirstSection().Page.BottomMargin);
				if ((rep.CustomProperties != null) && (rep.CustomProperties.Children != null))
				{
					string? prop = rep.CustomProperties.Get("TopMargin4DruckService");
					float? topmargin = new RDLSize(prop).ToMM();
					if (topmargin > 0)
					{
						this.PageMargins.Top = topmargin.Value;
					}
					prop = rep.CustomProperties.Get("BottomMargin4DruckService");
					float? bottommmargin = new RDLSize(prop).ToMM();
					if (bottommmargin > 0)
					{
						this.PageMargins.Bottom = bottommmargin.Value;
					}
					prop = rep.CustomProperties.Get("RightMargin4DruckService");
					float? rmargin = new RDLSize(prop).ToMM();
					if (rmargin > 0)
					{
						this.PageMargins.Right = rmargin.Value;
					}
					prop = rep.CustomProperties.Get("LeftMargin4DruckService");
					float? lmargin = new RDLSize(prop).ToMM();
					if (lmargin > 0)
					{
						this.PageMargins.Left = lmargin.Value;
					}

					// An optional Hintergrunddoc XML in the custom properties may contain a Margin
					// element. Its Left, Right, Top and Bottom children become
					// PageBackgroundImageMargin; any child that is missing stays at the MarginsF
					// default.
					XDocument? xcustomDoc = rep.CustomProperties.AsXDocument("Hintergrunddoc");
					if (xcustomDoc != null)
					{
						XElement? eleMargin = xcustomDoc.Element("Margin");
						if (eleMargin != null)
						{
							MarginsF? margin = new MarginsF();
							XElement? l = eleMargin.Element("Left");
							if (l != null)
							{
								margin.Left = new RDLSize(l.Value).ToMM();
							}
							l = eleMargin.Element("Right");
							if (l != null)
							{
								margin.Right = new RDLSize(l.Value).ToMM();
							}
							l = eleMargin.Element("Top");
							if (l != null)
							{
								margin.Top = new RDLSize(l.Value).ToMM();
							}
							l = eleMargin.Element("Bottom");
							if (l != null)
							{
								margin.Bottom = new RDLSize(l.Value).ToMM();
							}
							this.PageBackgroundImageMargin = margin;
						}
					}
				}
				// The computed margins and paper size are stored in the cache entry, so a later
				// instance that reuses this LocalReport gets them without reloading the
				// definition.
				if (m_thisCacheEntry != null)
				{
					m_thisCacheEntry.PageMargins = this.PageMargins;
					m_thisCacheEntry.PaperSize = m_PaperSize;
				}
			}
		}


		/// <summary>
		/// Clears the static variable provider and waits for a running background render, pumping
		/// Windows messages so that UI-thread work the render depends on can proceed. After that it
		/// releases the LocalReport, the cache reference and any open output stream.
		/// </summary>
		public void Dispose()
		{	

			m_Vars = null;
			CacheEntry? cacheEntry = m_thisCacheEntry;
			m_thisCacheEntry = null!;

			if (m_Task != null)
			{
				try
				{
					try
					{
						while (!m_Task.Wait(200))
						{
							System.Windows.Forms.Application.DoEvents();
						}
					}
					catch
					{
					}
					m_Task = null!;
					if (m_CancellationTokenSource != null)
					{
						m_CancellationTokenSource.Dispose();
					}
					m_CancellationTokenSource = null!;
				}
				catch (Exception ex)
				{
					Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
				}
			}

			DisposeReport(true);
			ReleaseCacheEntry(cacheEntry);
			if (m_Stream2Close != null)
			{
				CloseStream2Close(m_Stream2Close);
			}
			m_Stream2Close = null!;
			m_LastErg = null!;
			if (m_Datasources != null)
			{
				m_Datasources.Clear();
				m_Datasources = null!;
			}

		}

		/// <summary>
		/// With withcache true, the engine is only detached and its parameters cleared, because a
		/// cache entry may still own it. With false, the sandbox is also released and the engine
		/// disposed. Errors are traced, and the field is always set to null.
		/// </summary>
		private void DisposeReport(bool withcache = true)
		{
			if (m_Report != null)
			{
				try
				{
					m_Report.SubreportProcessing -= this.Report_SubreportProcessing;
					m_Report.SetParameters(new List<ReportParameter>());
					if (!withcache)
					{
						m_Report.ReleaseSandboxAppDomain();
						m_Report.Dispose();
					}
				}
				catch (Exception ex)
				{
					Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
				}
			}
			m_Report = (LocalReport?)null;
		}

		/// <summary>
		/// Fully tears down an engine that no cache user holds any longer: it clears the data
		/// sources and parameters, releases the sandbox and disposes. Failures are traced and not
		/// rethrown.
		/// </summary>
		private static void DisposeReport(LocalReport report)
		{
			if (report != null)
			{
				try
				{
					report.DataSources.Clear();
					report.SetParameters(new List<ReportParameter>());
					report.ReleaseSandboxAppDomain();
					report.Dispose();
				}
				catch (Exception ex)
				{
					Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
				}
			}
		}

		/// <summary>
		/// Invokes an instance method of any visibility by name. This and the following helpers
		/// read engine internals that report expressions hand to the static functions.
		/// </summary>
		static object CallMethod(object/*! @notnull*/ objecttocall, string fktname, object[] args)
		{
			MethodInfo? mi = objecttocall.GetType().GetMethod(fktname, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return mi.Invoke(objecttocall, args);
		}

		static void SetField(object o, string name, object val)
		{
			FieldInfo? field = GetField(o, name);
 			if (field == null)
				return;
			field.SetValue(o, val);
		}

		/// <summary>
		/// Yields the type and then every base type up to object, so that private fields declared
		/// in base classes can be found.
		/// </summary>
		static IEnumerable<System.Type> GetBase(System.Type t)
		{
			while (t != null)
			{
				yield return t;
				t = t.BaseType!;
			}
		}

		/// <summary>
		/// Returns the first match walking up the hierarchy, or null when no type declares the
		/// field.
		/// </summary>
		static FieldInfo GetField(object o, string name)
		{
			return GetBase(o.GetType())
				.Select(ot => ot.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
				.FirstOrDefault(n => n != null);
		}

		static object GetFieldValue(object o, string name)
		{
			System.Reflection.FieldInfo? field= GetField(o, name);
 			if (field == null)
 				return null;
 			return field.GetValue(o);
		}

		static PropertyInfo GetProperty(object o, string name)
		{
			return GetBase(o.GetType())
				.Select(ot => ot.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
				.FirstOrDefault(n => n != null);
		}

		static object GetPropertyValue(object o, string name)
		{
			System.Reflection.PropertyInfo? property= GetProperty(o, name);
 			if (property == null)
 				return null;
 			return property.GetValue(o, new object[0]);
		}

		/// <summary>
		/// Reads the private Hashtable behind an expression object's Variables collection; the
		/// result is null if Variables is missing.
		/// </summary>
		private static System.Collections.Hashtable/*?*/ GetVariablesHashtable(object/*! @notnull*/ele)
		{
			object? p = GetPropertyValue(ele, "Variables");
			if (p == null)
				return null;
			System.Collections.Hashtable? h = GetFieldValue(p, "m_collection") as System.Collections.Hashtable;
			return h;
		}

		private static object? GetReportFromCodeImpl(object/*! @notnull*/ele)
		{
			object? c= (object?)GetPropertyValue((object?)GetFieldValue(ele, "Code"), "Report");
			return c;
		}
		/// <summary>
		/// Reads Globals.PageNumber of the report object that GetReportFromCodeImpl found.
		/// </summary>
		private static object/*?*/GetGlobalsFromCodeImpl(object report,string globalname)
		{
			return (object?)GetPropertyValue(GetPropertyValue(report, "Globals"), "PageNumber");;
		}

		/// <summary>
		/// Casts the stored variable to T; it gives default(T) only when the hashtable itself is
		/// unavailable.
		/// </summary>
		private static T/*?*/ GetVariable<T>(object/*! @notnull*/ele, string/*! @notnull*/name)
		{
			System.Collections.Hashtable? h = GetVariablesHashtable(ele);
			if (h != null)
				return (T)h[name];
			return default(T); //returns null or 0 depending on type of T
		}

		/// <summary>
		/// Zum Erzeugen nicht block-gebundener Instanzen
		/// </summary>
		/// <returns></returns>
		public Report Clone()
		{
			Report r = new Report();
			r.m_Filename = m_Filename;
			r.m_PaperSize = m_PaperSize;
			r.m_Reportparams = m_Reportparams;
			r.m_SubReports = m_SubReports;
			r.Init(m_ReportDoc, false);
			r.SetDataSources(DataSources);
			return r;
		}

		public Dictionary<string, object> DataSources { get { return m_Datasources; } }

		/// <summary>
		/// Makes all export formats visible, releases the current sandbox, then finds the runtime
		/// setup handler. It looks first on LocalReport itself and otherwise on the base type of
		/// its processing host, because the field sits in different places depending on the
		/// engine's layout.
		/// </summary>
		private void ModifyReportInternals()
		{
			SetExportFormatVisibility(null,true);
			Guard.ArgumentNotNull(m_Report, "Report");
			m_Report.ReleaseSandboxAppDomain();
			FieldInfo? testField = m_Report.GetType().GetField("m_reportRuntimeSetupHandler", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy);
			if (testField != null)
			{
				object/*!*/ m_reportRuntimeSetupHandler = testField.GetValue(m_Report);
				ModifyReportInternalsStep2(m_reportRuntimeSetupHandler);
			}
			else
			{
				System.Reflection.FieldInfo? testField2 = m_Report.GetType().GetField("m_processingHost", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy);
				if (testField2 != null)
				{
					object/*!*/ m_processingHost = testField2.GetValue(m_Report);
					testField = m_processingHost.GetType().BaseType.GetField("m_reportRuntimeSetupHandler", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy);
					if (testField != null)
					{
						object m_reportRuntimeSetupHandler = testField.GetValue(m_processingHost);
						ModifyReportInternalsStep2(m_reportRuntimeSetupHandler);
					}
				}
			}
		}

		/// <summary>
		/// Clears the setup's expression-host AppDomain and sets m_executeInSandbox to 2, changing
		/// where the engine evaluates report expressions. Each field is required; a missing one
		/// throws.
		/// </summary>
		private static void ModifyReportInternalsStep2(object/*!*/ reportruntimesetuphandler)
		{
			PropertyInfo? ReportRuntimeSetup = reportruntimesetuphandler.GetType().GetProperty("ReportRuntimeSetup", BindingFlags.Instance  | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			object/*!*/ itest_RuntimeSetUp = ReportRuntimeSetup.GetValue(reportruntimesetuphandler, new Object[0]);
			FieldInfo? m_exprHostAppDomain = itest_RuntimeSetUp.GetType().GetField("m_exprHostAppDomain", BindingFlags.Instance  | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			m_exprHostAppDomain.SetValue(itest_RuntimeSetUp, null);
			FieldInfo? m_executeInSandbox = reportruntimesetuphandler.GetType().GetField("m_executeInSandbox", BindingFlags.Instance  | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			m_executeInSandbox.SetValue(reportruntimesetuphandler, 2);
		}

		/// <summary>
		/// Lists the engine's rendering extensions and sets the private visible and exposed flags
		/// of each match. A null or empty formatName matches every extension; otherwise names are
		/// compared case-insensitively.
		/// </summary>
		void SetExportFormatVisibility(string? formatName, bool isVisible)
		{
			FieldInfo? m_previewServiceField = m_Report.GetType().GetField("m_previewService", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m_previewServiceField == null)
				m_previewServiceField = m_Report.GetType().GetField("m_processingHost", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			MethodInfo? method = m_previewServiceField.FieldType.GetMethod("ListRenderingExtensions", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object/*!*/ o = m_previewServiceField.GetValue(m_Report);
			System.Collections.IList? renderingExtensions = (System.Collections.IList)method.Invoke(o, null);
			PropertyInfo? nameProperty = renderingExtensions[0].GetType().GetProperty("Name", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			foreach (object renderingExtension in renderingExtensions)
			{

				if (string.IsNullOrEmpty(formatName) || string.Compare(nameProperty.GetValue(renderingExtension, null).ToString(), formatName, true) == 0)
				{
					FieldInfo? isVisibleField = renderingExtension.GetType().GetField("m_isVisible", BindingFlags.NonPublic | BindingFlags.Instance);
					FieldInfo? isExposedField = renderingExtension.GetType().GetField("m_isExposedExternally", BindingFlags.NonPublic | BindingFlags.Instance);

					isVisibleField.SetValue(renderingExtension, isVisible);
					isExposedField.SetValue(renderingExtension, isVisible);
				}
			}
		}

		public string/*?*/ Filename { get { return m_Filename; } set { m_Filename = value; } }
		MarginsF? PageMargins { get; set; }

		/// <summary>
		/// Returns zero margins when either input is missing or the printer margins are all zero.
		/// Otherwise left and top are printer minus report, and right and bottom are report minus
		/// printer; for example, printer left 20 and report left 15 give 5.
		/// </summary>
		public static MarginsF CalculateMargins(Report report, MarginsF psdocmargins)
		{
			MarginsF margins = new MarginsF();
			if (psdocmargins == null || psdocmargins == margins || report.PageMargins == null)
				return margins;
			margins = (MarginsF)report.PageMargins.Clone();
			margins.Left = psdocmargins.Left - margins.Left;
			margins.Top = psdocmargins.Top - margins.Top;
			margins.Right = margins.Right - psdocmargins.Right;
			margins.Bottom = margins.Bottom - psdocmargins.Bottom;
			return margins;
		}

		/// <summary>
		/// Builds a fresh PageSettings from the engine's default page settings on each call.
		/// </summary>
		public PageSettings PageSettings
		{
			get
			{
				PageSettings pageSettings = new PageSettings();
				pageSettings.Landscape = this.ReportPageSettings.IsLandscape;
				pageSettings.Margins = this.ReportPageSettings.Margins;
				pageSettings.PaperSize = this.ReportPageSettings.PaperSize;
				return pageSettings;
			}
		}
		internal Microsoft.Reporting.WinForms.ReportPageSettings ReportPageSettings
		{
			get
			{
				return m_Report.GetDefaultPageSettings();
			}
		}

		/// <summary>
		/// Shows a message box listing every nonzero GetDeviceCaps value of a screen-compatible
		/// device context; entries that throw are skipped.
		/// </summary>
		static void DevCaps()
		{
			string txt = "";
			using (Bitmap bmp = new Bitmap(2, 2))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					IntPtr devicecontex = g.GetHdc();
					foreach (Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag eintrag in Enum.GetValues(typeof(Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag)))
					{
						try
						{
							int num1 = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(devicecontex, eintrag);
							if (num1 != 0)
							{
								txt += string.Format("{0}:{1}\r\n", Enum.GetName(typeof(Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag), eintrag), num1);
							}
						}
						catch
						{
						}
					}
					g.ReleaseHdc(devicecontex);
				}
			}
			MessageBox.Show(txt);
		}

		/// <summary>
		/// Element 0 holds the pixel resolution (HORZRES, VERTRES) and element 1 the physical size
		/// in millimetres (HORZSIZE, VERTSIZE) of the device context behind a small bitmap.
		/// </summary>
		private static PointF[] GetDPIs()
		{
			PointF[] result = new PointF[2] { new PointF(), new PointF() };
			using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(2, 2))
			{
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
				{

					IntPtr devicecontex = g.GetHdc();
					result[0].X = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(devicecontex, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.HORZRES);
					result[0].Y = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(devicecontex, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.VERTRES);
					result[1].X = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(devicecontex, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.HORZSIZE);
					result[1].Y = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(devicecontex, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.VERTSIZE);
					g.ReleaseHdc(devicecontex);
				}
			}
			return result;
		}

		/// <summary>
		/// Pixel aspect divided by physical aspect, computed once and cached statically. For
		/// example, 1920x1080 pixels on 508x286 mm gives 1.7778 / 1.7762, about 1.0009.
		/// </summary>
		public static float CorrectionNeeded()
		{
			if (!m_Correctionfactor.HasValue)
			{
				PointF[] value = GetDPIs();
				float value1 = (value[0].X / value[0].Y) / (value[1].X / value[1].Y);
				m_Correctionfactor = value1;
			}
			return m_Correctionfactor.Value;
		}

		public static void SetCorrectionNeeded(float f)
		{
			m_Correctionfactor = f;
		}
		public void SetDPI4Rendering(int dpi)
		{
			DPIX = DPIY = dpi;
		}

		/// <summary>
		/// Builds the DeviceInfo XML. RPL adds MeasureItems, and margins and page size come from
		/// hundredths-of-an-inch integers. The DPI is 600 for Metafile600, 300 for Metafile300 and
		/// DPIX/DPIY otherwise, and OutputFormat is the enum name of the type without flag bits,
		/// for example EMF.
		/// </summary>
		private string CreateDeviceInfo(ImageType typ, int startPage, int endPage,Microsoft.Reporting.WinForms.LocalReport report)
		{
			using (TimerHelper tt = new TimerHelper("CreateDeviceInfo " + typ))
			{
				string txt = "";
				// Flag bits are masked off so that, for example, Metafile600 compares as plain
				// EMF.
				if ((typ & ~ImageType.Flags) == ImageType.RPL)
				{
					txt = string.Format(CultureInfo.InvariantCulture, "<MeasureItems>{0}</MeasureItems>", true);
				}
				ReportPageSettings? pagesettings = report.GetDefaultPageSettings();
				if (m_PaperSize.IsEmpty)
				{
					System.Drawing.Printing.PaperSize? ps = pagesettings.PaperSize;
					// Default paper sizes are in hundredths of an inch and are swapped for
					// landscape, so 827 x 1169 becomes 11.69 x 8.27 inches.
					m_PaperSize = new SizeF((pagesettings.IsLandscape ? ps.Height : ps.Width) / 100f, (pagesettings.IsLandscape ? ps.Width : ps.Height) / 100f);
					if (m_thisCacheEntry != null)
						m_thisCacheEntry.PaperSize = m_PaperSize;
				}
				txt += string.Format(CultureInfo.InvariantCulture, "<MarginTop>{0}</MarginTop><MarginLeft>{1}</MarginLeft><MarginRight>{2}</MarginRight><MarginBottom>{3}</MarginBottom><PageHeight>{4}</PageHeight><PageWidth>{5}</PageWidth><PRINTDPIX>{6}</PRINTDPIX><PRINTDPIY>{7}</PRINTDPIY>", pagesettings.Margins.Top.ToInches(), pagesettings.Margins.Left.ToInches(), pagesettings.Margins.Right.ToInches(), pagesettings.Margins.Bottom.ToInches(), ((int)Math.Round(m_PaperSize.Height * 100)).ToInches(), ((int)Math.Round(m_PaperSize.Width * 100)).ToInches(), (typ & ImageType.Metafile600) == ImageType.Metafile600 ? 600 : (typ & ImageType.Metafile300) == ImageType.Metafile300 ? 300 : this.DPIX, (typ & ImageType.Metafile600) == ImageType.Metafile600 ? 600 : (typ & ImageType.Metafile300) == ImageType.Metafile300 ? 300 : this.DPIY);
				txt = string.Format(CultureInfo.InvariantCulture, "<DeviceInfo><OutputFormat>{3}</OutputFormat><StartPage>{0}</StartPage><EndPage>{1}</EndPage>{2}</DeviceInfo>", startPage, endPage, txt, (typ & ~ImageType.Flags).ToString().ToUpperInvariant());

				return txt;
			}
		}

		/// <summary>
		/// The low 12 bits select the output format; bits in Flags (0xF000) modify how and where
		/// pages are produced.
		/// </summary>
		public enum ImageType
		{
			BMP = 0,
			EMF = 1,
			GIF = 2,
			JPEG = 3,
			PNG = 4,
			TIFF = 5,
			PDF = 6,
			DOC = 7,
			DOCX = 8,
			XLS = 9,
			XLSX = 10,
			RGDI = 11,
			RPL = 12,
			Flags = unchecked((int)0xF000),
			Memory = unchecked((int)0x8000),
			Emf = EMF,
			Pdf = PDF,
			WORD = DOC,
			WORDOPENXML = DOCX,
			EXCEL = XLS,
			EXCELOPENXML = XLSX,
			/// <summary>EMF pages written into memory streams.</summary>
			EMFSTREAM = EMF | Memory,
			/// <summary>EMF pages rendered at 300 dpi into memory streams (the pages the callers take up).</summary>
			Metafile300 = EMFSTREAM | 0x1000,
			/// <summary>EMF pages rendered at 600 dpi into memory streams.</summary>
			Metafile600 = EMFSTREAM | 0x2000,
			/// <summary>Flag: the pages, kept in memory streams, may come from the cache of the last rendering.</summary>
			CachedEmf = Memory | 0x4000
		}

		/// <summary>
		/// Maps the format part to the engine's renderer name. Every image type, including EMF and
		/// BMP, goes to the IMAGE renderer, where the device info's OutputFormat picks the actual
		/// image format.
		/// </summary>
		private static string Renderformat(ImageType typ)
		{
			switch ((typ & ~ImageType.Flags))
			{
				case ImageType.PDF:
					return "PDF";
				case ImageType.RPL:
					return "RPL";
				case ImageType.RGDI:
					return "RGDI";
				case ImageType.XLS:
					return "Excel";
				case ImageType.XLSX:
					return "EXCELOPENXML";
				case ImageType.DOC:
					return "WORD";
				case ImageType.DOCX:
					return "WORDOPENXML";
				default:
					return "IMAGE";
			}
		}

		/// <summary>
		/// Continuation after every asynchronous render and the last step of RenderSync. It sends
		/// the remaining additional images, raises the stream event with a null sender, and raises
		/// RenderingComplete. It then clears data sources and parameters, which the next render
		/// rebuilds. Exceptions are only traced.
		/// </summary>
		private void RenderingCompleted()
		{
			try
			{
				if (m_Report != null)
				{
					ReportInternalStore? repinfo = GetStore(m_Report);
					SendAdditionalImages(repinfo.PageNumber, repinfo.AdditionalImagesCondition);

					if (m_RenderedReportStreamsChanged != null)
					{
						m_RenderedReportStreamsChanged(null, EventArgs.Empty);
					}
					if (m_RenderingComplete != null)
					{
						m_RenderingComplete(this, m_LastErg);
					}
					m_Report.DataSources.Clear();
					m_Report.SetParameters(new List<ReportParameter>());
				}
			}
			catch (Exception ex)
			{
				Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
			}
		}

		/// <summary>
		/// Emits a cloned EMF stream for each metafile additional image whose condition matches,
		/// numbering them after pagenumber; page 4 with two images yields pages 5 and 6. Images
		/// that are not metafiles are skipped.
		/// </summary>
		private void SendAdditionalImages(int pagenumber, string/*!@notnull*/ condition)
		{
			if (m_RenderedReportStreamsChanged != null)
			{
				foreach (Image img in AdditionalImages.Where(ic => ic.Condition == condition).Select(ic => ic.Image))
				{
					Metafile? m = img as Metafile;
					if (m_RenderedReportStreamsChanged != null && m != null)
					{
						EMFStream? outputStream = EMFStream.Create((Metafile)((Metafile)m.Clone()));
						pagenumber++;
						outputStream.PageNumber=pagenumber;
						outputStream.AdditionalPage = true;

						m_RenderedReportStreamsChanged(outputStream, EventArgs.Empty);
					}
				}
			}
		}

		public event EventHandler RenderedReportStreamsChanged
		{
			add
			{
				m_RenderedReportStreamsChanged += value;
			}
			remove
			{
				m_RenderedReportStreamsChanged -= value;
			}
		}

		/// <summary>
		/// Renders synchronously when ForceSync is set or any RDLBinding requires it. Otherwise it
		/// cancels and waits out a previous task, builds data sources on the calling thread, and
		/// runs RenderProc on a new task.
		/// </summary>
		public void Render(ImageType typ)
		{
			bool forceSync = this.ForceSync;
			foreach (object/*!*/ ds in this.DataSources.Values)
			{
				RDLBinding? rb = ds as RDLBinding;
				if (rb != null)
				{
					forceSync |= rb.NeedsSyncRendering;
				}
			}
			if (forceSync)
			{
				this.RenderSync(typ);
				return;
			}

				if (m_Task != null)
				{
					if (!m_Task.IsCompleted)
					{
						m_CancellationTokenSource.Cancel();
						try
						{
							while (!m_Task.Wait(200))
							{
								System.Windows.Forms.Application.DoEvents();
							}
						}
						catch
						{
						}
					}
					m_Task = null!;
					m_CancellationTokenSource.Dispose();
				}

				CreateReportDataSourceCollection(m_Report.DataSources);
				m_CancellationTokenSource = new CancellationTokenSource();
				// The continuation runs whether the task succeeds, fails or is cancelled, so
				// RenderingComplete is always raised for an asynchronous render.
				this.m_Task = System.Threading.Tasks.Task.Factory.StartNew(() => RenderProc(typ), this.m_CancellationTokenSource.Token);
				this.m_Task.ContinueWith(t => RenderingCompleted());
			
		}

		/// <summary>
		/// Same pipeline as the asynchronous path, but on the calling thread, with RenderProc
		/// exceptions reaching the caller.
		/// </summary>
		public void RenderSync(ImageType typ)
		{
			using (new TimerHelper("RenderSync " + typ) )
			{
				CreateReportDataSourceCollection(m_Report.DataSources);
				RenderProc(typ);
				if (m_RenderedReportStreamsChanged != null)
				{
					m_RenderedReportStreamsChanged(null, EventArgs.Empty);
				}
				RenderingCompleted();
			}
		}

		/// <summary>
		/// Lazy iterator: nothing renders until the first MoveNext. All pages are rendered into
		/// memory EMF streams first; their DPIs are then set and they are rewound and yielded in
		/// order.
		/// </summary>
		public IEnumerable<EMFStream> Render2Pict(ImageType typ)
		{
			List<EMFStream>? col = new List<EMFStream>();
			// The delegate captures the variable col rather than the list, so streams go into the
			// list assigned below.
			CreateStreamCallback callback = delegate (string/*!@notnull*/ name, string/*!@notnull*/ fileNameExtension, System.Text.Encoding/*!@notnull*/ encoding, string/*!@notnull*/ mimeType, Boolean willSeek)
			{
				EMFStream? res = EMFStream.Create(new MemoryStream());
				res.Name = string.Format("Report{0}{1}.{2}", this.Name.Replace('/', '_'), name, fileNameExtension);
				col.Add(res);
				res.FlushHandler += stream_FlushHandler;
				return res;
			};

			ReportInternalStore? repinfo = GetStore(m_Report);
			// Resetting this makes the next SetKost call with type 1 clear both page counters.
			g_lasttyp = 0;

			CreateReportDataSourceCollection(m_Report.DataSources);
			col = new();
			{
				m_LastErg = new RenderingCompleteEventArgs();
				string? devinfo = CreateDeviceInfo(typ, 0, 1000000, m_Report);
				try
				{
					using (new TimerHelper("Render " + typ) )
					{
						this.m_Report.Render(Renderformat(typ & ~ImageType.Flags), devinfo, callback, out m_LastErg.Warnings);
					}
					m_LastErg.Success = true;
				}
				catch (Exception ex)
				{
					Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
					if (ex.InnerException is OperationCanceledException)
					{
						m_LastErg.ReportException = null!;
					}
					else
					{
						m_LastErg.ReportException = ex;
					}
					m_LastErg.Success = false;
					m_LastErg.Canceled = true;
					this.DumpErrorRDL();
				}
				foreach (Warning? warning in m_LastErg.Warnings)
				{
					string? msg = string.Format("{0}: {4} ({1} at {3}({2}))", warning.Severity, warning.Code, warning.ObjectType, warning.ObjectName, warning.Message);
					Helper.TraceInfo(ReportsOpcodes.KernelErrors, msg);
				}
				// With additional images present, a stream whose page number does not exceed the
				// previous one starts a new numbering run. The previous run's condition images are
				// yielded first, numbered after its last page; for example, pages 1, 2, 1 give 1,
				// 2, image 3, then 1.
				if (this.m_AdditionalImages.Length == 0)
				{
					foreach (EMFStream/*!*/ nn in col)
					{
						nn.SetDPIs(this.m_PaperSize, this.DPIX, this.DPIY);
						nn.Position = 0;
						yield return nn;
					}
				}
				else
				{
					string? condition = GetStore(m_Report).AdditionalImagesCondition;
					int lastpagenr = -1;
					string? lastcondition = "";

					foreach (EMFStream/*!*/ nn in col)
					{
						nn.SetDPIs(this.m_PaperSize, this.DPIX, this.DPIY);
						nn.Position = 0;
						if (lastpagenr >= nn.PageNumber)
						{
							foreach (EMFStream/*!*/ ss in this.AddStreams(lastcondition/*!*/, lastpagenr))
							{
								yield return ss;
							}
						}
                        lastpagenr = nn.PageNumber;
                        lastcondition = nn.Condition;
                        yield return nn;
					}
					// Images for the condition of the final run follow the last page.
					foreach (EMFStream/*!*/ ss in this.AddStreams(lastcondition/*!*/, lastpagenr))
					{
						yield return ss;
					}
				}
			}
		}

		/// <summary>
		/// Lazily yields cloned metafile pages for the matching condition, numbered lastpagenr+1
		/// onward; images that are not metafiles are skipped.
		/// </summary>
		private IEnumerable<EMFStream> AddStreams(string/*!@notnull*/ condition, int lastpagenr)
		{
			foreach (Image img in this.AdditionalImages.Where(ic => ic.Condition == condition).Select(ic => ic.Image))
			{
				Metafile? m = img as Metafile;
				if (m == null)
					continue;
				EMFStream? ss = EMFStream.Create((Metafile)((Metafile)m.Clone()));
				lastpagenr++;
				ss.PageNumber = lastpagenr;
				ss.AdditionalPage = true;
				yield return ss;
			}
		}

		/// <summary>
		/// Resets the shared page store and SetKost state, builds the device info, and renders
		/// through the memory callback when the Memory flag is set, or through the file callback
		/// otherwise. A cancellation is recorded but swallowed; any other error is wrapped in
		/// IrwException after the RDL has been dumped.
		/// </summary>
		private void RenderProc(ImageType typ)
		{
			try
			{
				ReportInternalStore? repinfo = GetStore(m_Report);
				if (repinfo != null)
					repinfo.Clear();
				g_lasttyp = 0;
				m_LastErg = new RenderingCompleteEventArgs();
				string? devinfo = CreateDeviceInfo(typ, 0, 1000000, m_Report);

				Microsoft.Reporting.WinForms.CreateStreamCallback? callback;
				if ((typ & ImageType.Memory) == ImageType.Memory)
				{
					callback = this.CreateMemStream;
				}
				else
				{
					callback = this.CreateStream;
				}
				using (new TimerHelper("Render " + typ))
				{
					m_Report.Render(Renderformat(typ & ~ImageType.Flags), devinfo, callback, out m_LastErg.Warnings);
				}

				m_LastErg.Success = true;
			}
			catch (Exception ex)
			{
				Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
				if (ex.InnerException is OperationCanceledException)
				{
					m_LastErg.ReportException = null!;
				}
				else
				{
					m_LastErg.ReportException = ex;
				}
				m_LastErg.Success = false;
				m_LastErg.Canceled = true;
				this.DumpErrorRDL();
				if (m_LastErg.ReportException != null)
				{
					throw new IrwException("Fehler bei RDL-Ausgabe", m_LastErg.ReportException);
				}
			}
			foreach (Warning? warning in m_LastErg.Warnings)
			{
				string? msg = string.Format("{0}: {4} ({1} at {3}({2}))", warning.Severity, warning.Code, warning.ObjectType, warning.ObjectName, warning.Message);
				Helper.TraceInfo(ReportsOpcodes.KernelErrors, msg);
			}
			// A file stream left open by the renderer is closed here, and the field is cleared
			// even if closing throws.
			if (m_Stream2Close != null)
			{
				try { CloseStream2Close(m_Stream2Close); } finally { m_Stream2Close = null!; }

			}
		}

		/// <summary>
		/// Checks for cancellation at every new stream. Document formats (doc, docx, xls, xlsx,
		/// pdf) write one file at m_Filename. Other formats write m_Filename plus the stream name
		/// with underscores removed, plus the extension; for example, a name of _1 and EMF give
		/// m_Filename1.emf.
		/// </summary>
		private Stream CreateStream(string/*!@notnull*/ name, string/*!@notnull*/ fileNameExtension, System.Text.Encoding/*?*/ encoding, string/*?*/ mimeType, Boolean willSeek)
		{
			using (TimerHelper tt = new TimerHelper("CreateStream " + name))
			{
				if (m_CancellationTokenSource != null)
				{
					m_CancellationTokenSource.Token.ThrowIfCancellationRequested();
				}
				name = name.Replace("_", "");
				if (fileNameExtension.ToLower() == "doc" || fileNameExtension.ToLower() == "docx" || fileNameExtension.ToLower() == "xls" || fileNameExtension.ToLower() == "xlsx" || fileNameExtension.ToLower() == "pdf")
				{
					m_Stream2Close = new StreamEvents(File.Create(m_Filename));
					m_Stream2Close.FlushHandler += FileFlushHandler;
					m_Stream2Close.ClosedHandler += FileClose_ClosedHandler;
					return m_Stream2Close;
				}
				if (fileNameExtension.ToLower() == "emf")
				{
					m_Stream2Close = new StreamEvents(File.Create(m_Filename + name + "." + fileNameExtension));
				}
				else
				{
					m_Stream2Close = new StreamEvents(File.Create(m_Filename + name + "." + fileNameExtension));
				}
				m_Stream2Close.FlushHandler += FileFlushHandler;
				m_Stream2Close.ClosedHandler += FileClose_ClosedHandler;
				return m_Stream2Close;
			}
		}
		/// <summary>
		/// EMF pages go to in-memory EMFStreams named Report&lt;name&gt;&lt;stream&gt;.&lt;ext&gt;,
		/// with slashes in the name replaced. Other output goes to a uniquely named temp file that
		/// is deleted on close.
		/// </summary>
		private Stream CreateMemStream(string/*!@notnull*/ name, string/*!@notnull*/ fileNameExtension, System.Text.Encoding/*?*/ encoding, string/*?*/ mimeType, Boolean willSeek)
		{
			using (TimerHelper tt = new TimerHelper("CreateMemStream " + name))
			{
				if (m_CancellationTokenSource != null)
				{
					m_CancellationTokenSource.Token.ThrowIfCancellationRequested();
				}
				if (fileNameExtension.ToLower() == "emf")
				{
					EMFStream/*!*/ emf = EMFStream.Create(new MemoryStream());
					emf.Name = string.Format("Report{0}{1}.{2}", this.Name.Replace('/', '_'), name, fileNameExtension);
					emf.FlushHandler += stream_FlushHandler;
					return emf;
				}
				m_Stream2Close = new StreamEvents(new FileStream(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + fileNameExtension), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose));
				m_Stream2Close.FlushHandler += FileFlushHandler;
				m_Stream2Close.ClosedHandler += FileClose_ClosedHandler;
				return m_Stream2Close;
			}
		}

		private void FileClose_ClosedHandler(StreamEvents stream)
		{
			CloseStream2Close(stream);
		}

		/// <summary>
		/// Throwing on cancellation inside a flush aborts the engine's Render call, which
		/// RenderProc then records as cancelled.
		/// </summary>
		private void FileFlushHandler(StreamEvents stream)
		{
			if (m_CancellationTokenSource != null)
			{
				m_CancellationTokenSource.Token.ThrowIfCancellationRequested();
			}
			if (m_RenderedReportStreamsChanged != null)
			{
				m_RenderedReportStreamsChanged(stream, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Handlers are detached before Close so that a ClosedHandler raised by Close does not call
		/// back into this method.
		/// </summary>
		private void CloseStream2Close(StreamEvents/*?*/ stream)
		{
			if (stream == null) return;
			stream.FlushHandler -= FileFlushHandler;
			stream.ClosedHandler -= FileClose_ClosedHandler;
			stream.Close();
			stream.Dispose();
			if (m_Stream2Close == stream) m_Stream2Close = null!;
		}

		/// <summary>
		/// Handles only the first flush of each memory stream, because it unsubscribes itself. It
		/// sets DPIs, page number and condition from the shared store. When the SetKost counters
		/// are active, the page number becomes hpage*10000+vpage; for example, hpage 2 and vpage 3
		/// give 20003 and rename "_5." to "00020003.".
		/// </summary>
		private void stream_FlushHandler(StreamEvents stream)
		{
			stream.FlushHandler -= stream_FlushHandler;
			if (m_Task != null && m_Task.IsCanceled)
				return;
			ReportInternalStore? repinfo = GetStore(m_Report);
			EMFStream? einemf = (stream as EMFStream);
			if (einemf != null)
			{
				einemf.SetDPIs(this.m_PaperSize, this.DPIX, this.DPIY);

				einemf.PageNumber = repinfo.PageNumber;

				if (g_vpage > 0 && g_hpage > 0)
				{
					einemf.PageNumber = repinfo.PageNumber;
					einemf.PageNumber = g_hpage * 10000 + g_vpage;
					string? name = einemf.Name;
					string? rep = string.Format("{0:0000}{1:0000}.", g_hpage, g_vpage);
					name = Regex.Replace(name, @"_\d+\.", rep);
					einemf.Name = name;
				}
				einemf.Condition=repinfo.AdditionalImagesCondition;
			}
			if (m_CancellationTokenSource != null)
			{
				m_CancellationTokenSource.Token.ThrowIfCancellationRequested();
			}
			// A page number that did not increase means a new numbering run began, so the previous
			// run's additional images are sent before this page.
			if (repinfo.PrevPageNumber>=repinfo.PageNumber)
			{ 
			SendAdditionalImages(repinfo.PrevPageNumber,repinfo.PrevAdditionalImagesCondition);
			}

			if (m_RenderedReportStreamsChanged != null)
			{
				m_RenderedReportStreamsChanged(stream, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Requests cancellation and waits up to ten 200 ms rounds, about two seconds,
		/// re-signalling and pumping messages each round; it then returns even if the task is still
		/// running.
		/// </summary>
		public void Cancel()
		{
			if (m_Task == null)
				return;
			if (m_Task.IsCompleted)
				return;
			if (m_CancellationTokenSource != null)
			{
				m_CancellationTokenSource.Cancel();
			}
			if (m_Task != null)
			{
				try
				{
					try
					{
						for (int i = 0; i < 10 && !m_Task.Wait(200); i++)
						{
							if (m_CancellationTokenSource != null)
							{
								m_CancellationTokenSource.Cancel();
							}
							System.Windows.Forms.Application.DoEvents();
						}
					}
					catch (Exception ex)
					{
						Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
					}
				}
				catch (Exception ex)
				{
					Helper.TraceException(ReportsOpcodes.KernelErrors, ex);

				}
			}
		}

		/// <summary>
		/// Rebuilds data sources and parameters before the engine refreshes, because the last
		/// render cleared them.
		/// </summary>
		public void Refresh()
		{
			using (TimerHelper tt = new TimerHelper("Report Refresh"))
			{
				CreateReportDataSourceCollection(m_Report.DataSources);
				m_Report.Refresh();
			}
		}

		public bool IsRendering
		{
			get
			{
				if (this.m_Task == null)
				{
					return false;
				}
				return !this.m_Task.IsCompleted;
			}
		}

		public bool IsReadyForRendering
		{
			get
			{
				return m_Report != null && m_Report.IsReadyForRendering;
			}
		}

		public bool ForceSync { get; set; }

		public event RenderingCompleteEventHandler RenderingComplete
		{
			add
			{
				m_RenderingComplete += value;
			}
			remove
			{
				m_RenderingComplete -= value;
			}
		}

		public delegate void RenderingCompleteEventHandler(object sender, RenderingCompleteEventArgs eventargs);

		/// <summary>
		/// Every subreport gets the one-row EmptyDataSet plus any requested data source that this
		/// report holds. Parameters named Dataset&lt;name&gt; supply a sublist of the data sources
		/// for their first value under &lt;name&gt;; for example, DatasetPositionen feeds
		/// Positionen.
		/// </summary>
		private void Report_SubreportProcessing(object? sender, SubreportProcessingEventArgs e)
		{
			e.DataSources.Add(new ReportDataSource("EmptyDataSet", new List<EmptyDataSetEntry>() { new EmptyDataSetEntry() }));
			foreach (string/*!@notnull*/ rdsName in e.DataSourceNames)
			{
				try
				{
					if (rdsName != "EmptyDataSet" && this.DataSources.ContainsKey(rdsName))
						e.DataSources.Add(new ReportDataSource(rdsName, this.DataSources[rdsName]));
				}
				catch (Exception)
				{
				}
			}
			foreach (ReportParameterInfo/*!@notnull*/ rp in e.Parameters)
			{
				string/*?*/dsname = rp.Name;
				if (dsname.StartsWith("Dataset"))
				{
					dsname = dsname.Substring(7);
					System.Collections.IEnumerable sub = RDLBinding.GetSubListe(m_Datasources!, rp.Values[0]);
					e.DataSources.Add(new ReportDataSource(dsname, sub));
				}
			}
		}
		public void SetDataSources(Dictionary<string, object> datasources)
		{
			m_Datasources = datasources;
		}
		/// <summary>
		/// Runs with Thread.CurrentPrincipal set to null and restores it in finally, even on
		/// failure. It reloads the definition, then registers EmptyDataSet, every data source and
		/// the image data sets, which are built from PrintData and the first Tablix size.
		/// </summary>
		private void CreateReportDataSourceCollection(ReportDataSourceCollection col)
		{
			System.Security.Principal.IPrincipal? usr = Thread.CurrentPrincipal;
			Thread.CurrentPrincipal = null!;
			try
			{
				LoadReportDef();
				col.Clear();
				col.Add(new ReportDataSource("EmptyDataSet", new List<EmptyDataSetEntry>() { new EmptyDataSetEntry() }));
				foreach (KeyValuePair<string, object>/*!@notnull*/ d in DataSources)
				{
					col.Add(new ReportDataSource(d.Key, d.Value));
				}
				foreach (string/*!@notnull*/ dsname in this.m_ImageDatasources)
				{
					IEnumerable<Image4Loader>	xdata = ReportData2Images.GetDataSource(this.DataSources["PrintData"]/*!*/, this.m_ImageSizes[0]);
					col.Add(new ReportDataSource(dsname, xdata));
				}

				{
					List<ReportParameter>? repparams = new List<ReportParameter>();

					// Parameter value order: the variable provider, then Reportparams. Only when
					// the engine reports MissingValidValue does a typed placeholder follow, for
					// example false, DateTime.Now, or "ohne Wert" for strings. Every value is
					// passed as its ToString text.
					foreach (ReportParameterInfo/*!@notnull*/ pinfo in m_Report.GetParameters())
					{
						object? param = null;
						if (m_Vars != null)
						{
							param = m_Vars[pinfo.Name];
						}
						if (param == null)
						{
							this.m_Reportparams.TryGetValue(pinfo.Name, out param);
							if (param == null && pinfo.State == ParameterState.MissingValidValue)
							{
								switch (pinfo.DataType)
								{
									case ParameterDataType.Boolean:
										param = false;
										break;
									case ParameterDataType.DateTime:
										param = DateTime.Now;
										break;
									case ParameterDataType.Integer:
										param = 0.0f;
										break;
									case ParameterDataType.Float:
										param = 0;
										break;
									case ParameterDataType.String:
									default:
										param = "ohne Wert";
										break;
								}
							}
						}
						if (param != null)
						{
							repparams.Add(new ReportParameter(pinfo.Name, param.ToString()));
						}
					}
					m_Report.SetParameters(repparams);
				}
			}
			catch (Exception)
			{
				DumpErrorRDL();
				throw;
			}
			finally
			{
				Thread.CurrentPrincipal = usr;
			}
		}
		public Dictionary<string, object> Reportparams
		{
			get { return m_Reportparams; }
			set { m_Reportparams = value; }
		}

		public void AddParameter(Dictionary<string, object>/*!*/ reportparams)
		{
			m_Reportparams = reportparams;
		}
		
		/// <summary>
		/// An empty dictionary keeps the current subreports. Otherwise the engine is dropped from
		/// the cache, so the next LoadReportDef loads definitions into it again.
		/// </summary>
		public void AddSubReports(Dictionary<string, object>/*!*/ subreports)
		{
			if (!subreports.Any())
				return;
			RemovefromCache();
			m_SubReports = subreports;
		}

		/// <summary>
		/// Row type for the single-row EmptyDataSet that is registered in every render and
		/// subreport.
		/// </summary>
		public class EmptyDataSetEntry
		{
			public string EmptyDatasetElement { get { return "ss"; } set { } }
			public object Report { get { return ""; } set { } }

			public override string ToString()
			{
				return "aaa";
			}
		}

		#region static
		/// <summary>
		/// Page and condition state written by report expressions during a render and read by the
		/// stream handlers. Because GetStore returns one static instance, all reports share it.
		/// </summary>
		private class ReportInternalStore
		{
			internal int PageNumber;
			internal int PrevPageNumber;
			internal int PageNumber2;
			internal string AdditionalImagesCondition;
			internal string PrevAdditionalImagesCondition;

			public void Clear()
			{
				this.PageNumber = 0;
				this.PrevPageNumber = 0;
				this.PageNumber2 = 0;
				this.AdditionalImagesCondition = string.Empty;
				this.PrevAdditionalImagesCondition=string.Empty;
			}
		}

		private static ReportInternalStore g_ReportInternalStore = new ReportInternalStore();
		/// <summary>
		/// Matches an entire expression of the form =Fields!Name.Value, ignoring case, and captures
		/// Name in the group col.
		/// </summary>
		private readonly Regex g_regexValueField = new Regex(@"^=Fields\!(?<col>\w+)\.Value$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
		/// <summary>
		/// SetKost state: the last call type, and horizontal and vertical page counters shared
		/// across all reports.
		/// </summary>
		private static int g_lasttyp;
		private static int g_hpage;
		private static int g_vpage;
		private bool m_Cached;
		/// <summary>
		/// Static cache from the document-text hash to a shared LocalReport; Users counts live
		/// holders, and Removed marks entries that were evicted but are still in use.
		/// </summary>
		private static Dictionary<string, CacheEntry/*!@notnull*/> g_ReportCache = new Dictionary<string, CacheEntry>();

		private class CacheEntry
		{
			public LocalReport? Report { get; set; }
			public MarginsF? PageMargins { get; set; }
			public SizeF PaperSize { get; set; }
			public DateTime Used { get; set; }
			public int Users { get; set; }
			public bool Removed { get; set; }
		}

		/// <summary>
		/// Returns the Value of the field at index 2 of the passed row object.
		/// </summary>
		public static object GetImage(object repele, object img)
		{
			object field = CallMethod(img, "GetFieldByIndex", new object[] { 2 });
			object value = GetPropertyValue(field, "Value");
			return value;
		}

		/// <summary>
		/// Called from report expressions. Seite1 and anything that is not a string yield an empty
		/// string. Without a provider the name is returned unchanged. Otherwise the provider's
		/// value is returned, or, when that is null, the result of Replace on "{name}".
		/// </summary>
		public static object Variable(object/*! @notnull*/name)
		{
			if (name is string)
			{
				if (name.ToString() == "Seite1")
				{
					return "";
				}
				else
				{
					if (m_Vars == null)
					{
						return name;
					}
					object? m=m_Vars[name.ToString()];
					if (m==null)
					{
						m = m_Vars.Replace( '{'  + name.ToString() +  '}' );
					}
					return m;
				}
			}
			return "";
		}

		/// <summary>
		/// Type 1 resets hpage, and also vpage when it is the first call after a reset. Types 10
		/// and 11 advance hpage, and vpage when hpage was 0; type 10 skips the advance right after
		/// type 11. For example, a call with type 1 followed by one with type 10 returns "  1 - 1".
		/// </summary>
		public static string SetKost(/*! @notnull*/object report, int typ, /*! @notnull*/ object rown, object retval)
		{
			switch (typ)
			{
				case 1:
					if (g_lasttyp == 0)
					{
						g_hpage = 0;
						g_vpage = 0;
					}
					if (g_lasttyp != typ)
					{
						g_hpage = 0;
					}
					break;
				case 10:
					if (g_lasttyp != 11)
					{
						if (g_hpage == 0)
							g_vpage++;
						g_hpage++;
					}
					retval = string.Format("  {0} - {1}", g_vpage, g_hpage);
					break;
				case 11:
					if (g_hpage == 0)
						g_vpage++;
					g_hpage++;
					retval = string.Format("  {0} - {1}", g_vpage, g_hpage);
					break;
				default:
					break;
			}
			g_lasttyp = typ;
			return (retval ?? "").ToString();
		}

		/// <summary>
		/// Shifts the current page number into PrevPageNumber, so stream_FlushHandler can detect a
		/// restart; it returns an empty string for use inside an expression.
		/// </summary>
		public static string SetPageNumber(object reportele, int number)
		{
			ReportInternalStore repinfo = GetStore(reportele);
			repinfo.PrevPageNumber = repinfo.PageNumber;
			repinfo.PageNumber = number;
			return "";
		}

		/// <summary>
		/// The condition changes only when the report's Globals.PageNumber is 1, keeping the old
		/// condition as the previous one. A page number that cannot be read counts as 0 and leaves
		/// the condition unchanged. The condition is returned for display.
		/// </summary>
		public static string SetAdditionalImagesCondition(object reportele, string condition)
		{
			int pagenumber = 0;
			try
			{
				pagenumber = (int)(GetGlobalsFromCodeImpl(GetReportFromCodeImpl(reportele), "PageNumber") ?? 0);
			}
			catch
			{
			}
			ReportInternalStore repinfo = GetStore(reportele);
			if (pagenumber == 1)
			{
				repinfo.PrevAdditionalImagesCondition = repinfo.AdditionalImagesCondition;
				repinfo.AdditionalImagesCondition = condition;
			}
			return condition;
		}

		private static ReportInternalStore GetStore(object reportele)
		{
			return g_ReportInternalStore;
		}

		/// <summary>
		/// Combines the run counter and the page number; run 2 and page 5 give 2005.
		/// </summary>
		public static int GetPageNumber(object reportele)
		{
			ReportInternalStore repinfo = GetStore(reportele);
			return repinfo.PageNumber2 * 1000 + repinfo.PageNumber;
		}

		/// <summary>
		/// Starts a new run: it sets the page number and increments the run counter used by
		/// GetPageNumber.
		/// </summary>
		public static int SetNextPageNumber(object reportele, int pagenumber)
		{
			ReportInternalStore repinfo = GetStore(reportele);
			repinfo.PageNumber = pagenumber;
			repinfo.PageNumber2++;
			return repinfo.PageNumber;
		}

		public static object GetFormat(object o, object name)
		{
			object reportObjectModel = GetFieldValue(o, "m_reportObjectModel");
			object reportItems = GetFieldValue(reportObjectModel, "m_reportItems");
			System.Collections.Hashtable? items = GetFieldValue(reportItems, "m_collection") as System.Collections.Hashtable;
			if (items == null)
			{
				return name;
			}
			return name;
		}

		public static object GetImageFromRTF(object me, string text)
		{
			byte[] image = EMFStream.CreateFromRTF(text);
			return image;
		}

		/// <summary>
		/// Reports whether the definition, data sources and parameters can be built; the failing
		/// path has already dumped the RDL.
		/// </summary>
		internal bool Validate()
		{
			try
			{
				CreateReportDataSourceCollection(m_Report.DataSources);
				return true;
			}
			catch (Exception)
			{
			}
			return false;
		}


		/// <summary>
		/// Writes the RDL source to a temp file named with error.rdl; any failure is ignored so
		/// that diagnostics never mask the original error.
		/// </summary>
		internal void DumpErrorRDL()
		{
			try
			{
				if (this.m_ReportDoc != null)
				{
					using (FileStream file = ReportTempFiles.CreateTempFileExtention("error.rdl", false).Create())
					{
						string txt = this.m_ReportDoc.CreateNavigator().OuterXml;
						using (StreamWriter fw = new StreamWriter(file))
						{
							fw.Write(txt);
						}
					}
				}
			}
			catch
			{
			}
		}

		public XPathNavigator CreateNavigator()
		{
			return m_ReportDoc.CreateNavigator();
		}

		public System.Drawing.Image[]/*!@notnull*/ PageForegroundImages
		{
			get { return m_PageForegroundImages; }

			set
			{
				m_PageForegroundImages = value ?? new Image[] { };
			}
		}
		public MarginsF PageForegroundImageMargin { get; private set; }
		public bool EnableForegroundImageMargin { get; set; }

		/// <summary>
		/// When enabled and both margin directions are nonzero, each image is moved by the left and
		/// top margin through EMFStream.Moveto. Null entries stay at their index; otherwise the
		/// stored array itself is returned.
		/// </summary>
		public Image[] GetPageForegroundImagesOffset()
		{
			MarginsF? margin = this.PageForegroundImageMargin;
			if (this.EnableForegroundImageMargin && margin != null && margin.Vertical != 0 && margin.Horizontal != 0)
			{
				List<Image> newimages = new();
				foreach (Image? img in this.PageForegroundImages)
				{
					if (img != null)
					{
						EMFStream? stream = EMFStream.Create(img);
						RectangleF rec = new RectangleF() { X = margin.Left, Y = margin.Top };
						Metafile m = stream.Moveto(rec);
						newimages.Add(m);
					}
					else
					{
						newimages.Add((Image)null!);
					}
				}
				return newimages.ToArray();
			}
			else
				return PageForegroundImages;
		}

		public System.Drawing.Image[]/*!@notnull*/ PageBackgroundImages
		{
			get { return m_PageBackgroundImages; }

			set
			{
				m_PageBackgroundImages = value ?? new Image[] { };
			}
		}

		public MarginsF PageBackgroundImageMargin { get; private set; }
		public bool EnableBackgroundImageMargin { get; set; }

		public ConditionalImage[]/*!@notnull*/ AdditionalImages
		{
			get
			{
				return m_AdditionalImages;
			}

			set
			{
				m_AdditionalImages = value ?? new ConditionalImage[] { };
			}
		}

		/// <summary>
		/// Same as the foreground version, using PageBackgroundImageMargin, which LoadReportDef may
		/// set from Hintergrunddoc.
		/// </summary>
		public Image[] GetPageBackgroundImagesOffset()
		{
			MarginsF? margin = this.PageBackgroundImageMargin;
			if (this.EnableBackgroundImageMargin
				&& margin != null && margin.Vertical != 0 && margin.Horizontal != 0)
			{
				List<Image> newimages = new();
				foreach (Image? img in this.PageBackgroundImages)
				{
					if (img != null)
					{
						EMFStream? stream = EMFStream.Create(img);
						RectangleF rec = new RectangleF() { X = margin.Left, Y = margin.Top };
						Metafile m = stream.Moveto(rec);
						newimages.Add(m);
					}
					else
					{
						newimages.Add((Image)null!);
					}
				}
				return newimages.ToArray();
			}
			else
				return PageBackgroundImages;
		}

		#endregion

		private CacheEntry? m_thisCacheEntry = null;
		/// <summary>
		/// Reuses a cached engine with its name, margins and paper size, or adds a new entry. It
		/// counts this instance as a user. Above six entries it evicts the one with the oldest Used
		/// time and disposes its engine only when it has no users left.
		/// </summary>
		private void GetorAddReport()
		{
			string/*!@notnull*/ key = GetReportKey();

			m_Cached = (g_ReportCache.TryGetValue(key, out m_thisCacheEntry!) && m_thisCacheEntry.Report != null);

			if (m_Cached)
			{
				m_Report = m_thisCacheEntry!.Report!;
				this.Name = m_Report.DisplayName;
				PageMargins = m_thisCacheEntry!.PageMargins;
				m_PaperSize = m_thisCacheEntry.PaperSize;
			}
			else
			{
				m_Report = new LocalReport();
				m_thisCacheEntry = new CacheEntry()
				{
					Report = m_Report,
					Used = DateTime.Now,
					PageMargins = this.PageMargins,
					PaperSize = m_PaperSize
				};
				g_ReportCache.Add(key, m_thisCacheEntry);
			}
			m_thisCacheEntry!.Users++;
			if (g_ReportCache.Count > 6)
			{
				// The placeholder has an empty key and the current time, so only an entry used
				// earlier than now can replace it, and an empty key after the scan means nothing
				// is evicted.
				KeyValuePair<string, CacheEntry> kvpmin = new KeyValuePair<string, CacheEntry>("", new CacheEntry() { Report = null!, Used = DateTime.Now });

				g_ReportCache.ForAll(kvp =>
				{
					if (kvp.Value.Used < kvpmin.Value.Used)
						kvpmin = kvp;
				});
				if (!string.IsNullOrWhiteSpace(kvpmin.Key))
				{
					g_ReportCache.Remove(kvpmin.Key);
					kvpmin.Value.Removed = true;
					if (kvpmin.Value.Users <= 0)
						DisposeReport(kvpmin.Value.Report!);
				}
			}
		}

		/// <summary>
		/// Drops one user; an evicted entry's engine is disposed once its last user releases it.
		/// </summary>
		private static void ReleaseCacheEntry(CacheEntry? entry)
		{
			if (entry == null)
				return;
			entry.Users--;
			if (entry.Removed && entry.Users <= 0 && entry.Report != null)
			{
				DisposeReport(entry.Report);
				entry.Report = null;
			}
		}

		/// <summary>
		/// Identical RDL text yields the same key, so separately loaded copies of one report share
		/// an engine.
		/// </summary>
		private string/*!@notnull*/ GetReportKey()
		{
			return m_ReportDoc.CreateNavigator().Value.GetHashCode().ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Finds the entry by engine reference and clears m_Cached, so the next LoadReportDef loads
		/// the definition again.
		/// </summary>
		private void RemovefromCache()
		{
			KeyValuePair<string, CacheEntry> kvp = g_ReportCache.FirstOrDefault(e => e.Value.Report == m_Report);
			if (!string.IsNullOrWhiteSpace(kvp.Key))
			{
				g_ReportCache.Remove(kvp.Key);
			}
			m_Cached = false;
		}

	}
}
