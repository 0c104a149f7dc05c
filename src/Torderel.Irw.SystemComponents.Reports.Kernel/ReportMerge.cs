/*
 * Merges user-saved report settings with report definitions held in XML. ShrinkPackage walks a
 * package tree of Report, Reports and SelectedReports elements, and Copy2Settings writes each
 * report's attributes and its savable Settings children into a new Report element. ExtendPackage
 * goes the other way: ExtendOneLevel finds each saved report's definition by GUID, and Merge
 * copies that definition and swaps in saved settings whose text differs. Both directions use
 * GetSave for the per-setting Save attribute, and CopyAttributes to fill only attributes that are
 * missing or empty. ExtendPackage and ExtendReport change the definitions document's resolve mode
 * for the work and set the old mode back at the end.
 */
using System.Xml;
using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	using Torderel.Framework.Diagnostics;

	public class ReportMerge
	{
		#region Hilfsmethoden

		/// <summary>
		/// A missing Save attribute gives true, and "RZ" in any case gives includeRZ. Any other
		/// text goes through bool.TryParse, which leaves false for non-boolean text, so Save="yes"
		/// gives false.
		/// </summary>
		private static bool GetSave(System.Xml.XmlNode settnode, bool includeRZ)
		{
			bool Save = true; // batch kann auf true default gesetzt werden.

			System.Xml.XmlAttribute saveatt = settnode.Attributes["Save"];
			if (saveatt != null)
			{
				if (string.Compare(saveatt.Value, "RZ", System.StringComparison.OrdinalIgnoreCase) == 0)
				{
					Save = includeRZ;
				}
				else
				{
					bool.TryParse(saveatt.Value, out Save);
				}
			}

			return Save;
		}

		/// <summary>
		/// Imports the definition source under destparento, then walks the element children of the
		/// copy's Settings. For each one it looks up the same-named element under settingsreport's
		/// Settings, and lets ReplaceChild swap it in. The definition must have a Settings child,
		/// or DestSettingNode is null and the next step throws.
		/// </summary>
		private static void Merge(XPathNavigator source, XPathNavigator settingsreport, XPathNavigator destparento, bool includeRZ)
		{
			// Both navigators must be XPathNavigatorEx, or this throws; without a Settings child
			// the definition's defaults are kept.
			XPathNavigatorEx SourceReport = settingsreport.SelectSingleNode("./Settings") as XPathNavigatorEx;
			XPathNavigatorEx DestParent = destparento as XPathNavigatorEx;

			System.Xml.XmlNode SourceNode = SourceReport != null ? SourceReport.GetNode() : null;
			// ReadNode builds the copied subtree as a node of the destination document, so it can
			// be appended there.
			System.Xml.XmlNode DestNode = DestParent.DocEx.ReadNode(source.ReadSubtree());
			DestParent.GetNode().AppendChild(DestNode);
			System.Xml.XmlNode DestSettingNode = DestNode.SelectSingleNode("./Settings");

			// The children are wrapped before the loop because ReplaceChild changes
			// DestSettingNode's children while they are walked.
			XmlNodeListe ChildNodes = new XmlNodeListe(DestSettingNode.ChildNodes);

			System.Xml.XmlNode settingsreportdefault;
			bool Save;
			foreach (System.Xml.XmlNode settfromnode in ChildNodes)
			{
				if (settfromnode.NodeType == System.Xml.XmlNodeType.Element)
				{
					// Nur noch schreiben falls nicht null
					settingsreportdefault = SourceNode != null ? SourceNode.SelectSingleNode("./" + settfromnode.Name) : null;

					// Save is read from the definition's setting, not the saved one. A definition
					// marked Save="RZ" takes over the user's value only when includeRZ is true.
					Save = GetSave(settfromnode, includeRZ);

					if (settingsreportdefault != null ) // es können auch controls entfernt werden falls sie z.b. konfiguriert werden können
					{
						if (Save) // nicht in die Settings.xml kopieren
						{
							ReplaceChild(DestSettingNode, settingsreportdefault, settfromnode);
						}
					}
				}
			}

			// settingsreport's attributes only fill gaps, so non-empty attributes already on the
			// copied definition stay as they are.
			CopyAttributes(((XPathNavigatorEx)settingsreport).GetNode(), DestNode);
		}

		/// <summary>
		/// Despite the names, settfromnode is the saved setting and defaultnode the definition's.
		/// The saved node replaces the definition only when their InnerText differs, and then gets
		/// Changed="true". Equal text keeps the definition node unmarked.
		/// </summary>
		private static void ReplaceChild(System.Xml.XmlNode destsettingsnode, System.Xml.XmlNode settfromnode, System.Xml.XmlNode defaultnode)
		{
			if (settfromnode.InnerText != defaultnode.InnerText)
			{
				destsettingsnode.ReplaceChild(settfromnode, defaultnode);
				System.Xml.XmlAttribute changedatt = settfromnode.Attributes.Append(settfromnode.OwnerDocument.CreateAttribute("Changed"));
				changedatt.Value = "true";
			}
		}

		/// <summary>
		/// Existing non-empty values win. For example, with source Name="A", a destination Name=""
		/// becomes "A", a missing Name is created as "A", and Name="B" stays "B".
		/// </summary>
		private static void CopyAttributes(System.Xml.XmlNode sourceparent, System.Xml.XmlNode destparent)
		{
			System.Xml.XmlAttribute destatt;
			foreach (System.Xml.XmlAttribute attrsource in sourceparent.Attributes)
			{
				destatt = destparent.Attributes[attrsource.Name];
				if ((destatt == null || string.IsNullOrEmpty(destatt.Value)))
				{
					if (destatt == null)
					{
						destatt = destparent.OwnerDocument.CreateAttribute(attrsource.Name);
						destparent.Attributes.Append(destatt);
					}
					destatt.Value = attrsource.Value;
				}
			}		
		}

		/// <summary>
		/// user gespeicherte settings in report übernehmen (Settings Node)
		/// übergeben wird immer die Settings node im report
		/// </summary>
		/// <param name="source">Reportfehllt ?</param>
		/// <param name="destparent"></param>
		public static void Copy2Settings(XPathNavigator source, XPathNavigator destparent, bool includeRZ)
		{
			// Both navigators must expose an XmlNode; otherwise the cast yields null and GetNode
			// throws.
			XmlNode SourceNode = (source as System.Xml.IHasXmlNode).GetNode();
			XmlNode DestNode = (destparent as System.Xml.IHasXmlNode).GetNode();

			// A Report element is appended even when the source has no Settings, so its attributes
			// such as GUID are still kept.
			XmlNode DestReport = DestNode.AppendChild(DestNode.OwnerDocument.CreateElement("Report"));
			CopyAttributes(SourceNode, DestReport);

			XmlNode SourceSettings = SourceNode.SelectSingleNode("./Settings");
			if (SourceSettings != null)
			{
				XmlNode DestSettings = DestReport.AppendChild(DestReport.OwnerDocument.CreateElement("Settings"));
				bool Save;
				foreach (System.Xml.XmlNode settfromnode in SourceSettings.ChildNodes)
				{
					if (settfromnode.NodeType == System.Xml.XmlNodeType.Element)
					{
						Save = GetSave(settfromnode, includeRZ);

						if (Save) // nicht in die Settings.xml kopieren
						{
							DestSettings.AppendChild(DestReport.OwnerDocument.ImportNode(settfromnode, true));
						}
					}
				}
			}
		}

		/// <summary>
		/// Settings Nodes aus source in dest übernehmen falls unterschiedlich.
		/// Und keine Defaultsettings übernehmen.
		/// 
		/// Achtung source muss auf Settings Node stehen
		/// </summary>
		/// <param name="source"></param>
		/// <param name="dest"></param>
		public static void ShrinkPackage(XPathNavigator source, XPathNavigator dest, bool includeRZ)
		{
			// At the document root the walk moves to the document element. An empty document
			// produces nothing.
			if ((source.NodeType == XPathNodeType.Root) && !source.MoveToFirstChild())
				return;

			// Reports without a non-empty GUID are left out of the shrunk package.
			foreach (XPathNavigator reportserver in source.SelectChildren("Report", ""))
			{
				if (!string.IsNullOrEmpty(reportserver.GetAttribute("GUID", "")))
				{
					Copy2Settings(reportserver, dest, includeRZ);
				}
			}

			foreach (XPathNavigator subdir in source.SelectChildren("Reports", ""))
			{
				// Reports[last()] picks the element just appended, so attributes and recursion go
				// to this folder's copy.
				dest.AppendChild("<Reports/>");
				XPathNavigator newdir = dest.SelectSingleNode("Reports[last()]");
				CopyAttributes((subdir as System.Xml.IHasXmlNode).GetNode(), (newdir as System.Xml.IHasXmlNode).GetNode());
				ShrinkPackage(subdir, newdir, includeRZ);
			}

			foreach (XPathNavigator subdir in source.SelectChildren("SelectedReports", ""))
			{
				// SelectedReports folders are written as Reports too, so the output holds only
				// Report and Reports elements.
				dest.AppendChild("<Reports/>");
				XPathNavigator newdir = dest.SelectSingleNode("Reports[last()]");
				CopyAttributes((subdir as System.Xml.IHasXmlNode).GetNode(), (newdir as System.Xml.IHasXmlNode).GetNode());
				ShrinkPackage(subdir, newdir, includeRZ);
			}
		}

		/// <summary>
		/// Package auf source erweitern
		/// </summary>
		/// <param name="source"></param>
		/// <param name="sourcereports"></param>
		/// <param name="dest"></param>
		public static void ExtendPackage(XPathNavigator source, XPathNavigator sourcereports, XPathNavigator dest, bool includeRZ)
		{
			XPathNavigatorEx sr = sourcereports.Clone() as XPathNavigatorEx;
			XmlDocumentEx.ResolveModes oldresMode = sr.DocEx.ResolveMode;
			sr.DocEx.ResolveMode = XmlDocumentEx.ResolveModes.XInclude | XmlDocumentEx.ResolveModes.EnableNode;

			// When not given a Reports element, the first Reports with a non-empty Name under the
			// root Reports is used; the Guard throws if there is none.
			if (sr.Name != "Reports")
			{
				sr = sr.SelectSingleNode("/Reports/Reports[@Name!='']") as XPathNavigatorEx;
			}

			Guard.ArgumentNotNull(sr, "no sourcereports found");

			// The result is built in a fragment of dest's document and appended to dest in one
			// step afterwards.
			XPathNavigatorEx tempdest = (((dest as XPathNavigatorEx).DocEx.CreateDocumentFragment().CreateNavigator()) as XPathNavigatorEx);

			ExtendOneLevel(source, includeRZ, sr, tempdest);

			dest.AppendChild(tempdest.ReadSubtree());
			sr.DocEx.ResolveMode = oldresMode;
		}

		private static void ExtendOneLevel(XPathNavigator source, bool includeRZ, XPathNavigatorEx sr, XPathNavigator tempdest)
		{
			XPathNavigator sourcereport;
			foreach (XPathNavigator reportserver in source.SelectChildren("Report", ""))
			{
				if (!string.IsNullOrEmpty(reportserver.GetAttribute("GUID", "")))
				{
					// The GUID is placed inside single quotes in the XPath, and the first match
					// among all descendants of sr is used. A GUID with no definition is traced and
					// left out of the result.
					sourcereport = sr.SelectSingleNode(".//Report[@GUID='" + reportserver.GetAttribute("GUID", "") + "']");
					if (sourcereport != null)
					{
						Merge(sourcereport, reportserver, tempdest, includeRZ);
					}
					else
					{
						Helper.TraceError(ReportsOPCodes.ReportServer, "Report not found " + reportserver.GetAttribute("GUID", ""));
					}
				}
			}

			XPathNavigator dir;
			foreach (XPathNavigator subdir in source.SelectChildren("Reports", ""))
			{
				// Each Reports folder gets a matching Reports element in the output, filled by
				// recursion at the next level.
				tempdest.AppendChild("<Reports/>");
				dir = tempdest.SelectSingleNode("Reports[last()]");
				CopyAttributes((subdir as System.Xml.IHasXmlNode).GetNode(), (dir as System.Xml.IHasXmlNode).GetNode());
				ExtendOneLevel(subdir, includeRZ, sr, dir);
			}
		}

		/// <summary>
		/// eine einzelned Report erweitern
		/// </summary>
		/// <param name="sourcesettigs">Report Node Settings</param>
		/// <param name="sourcereport">Report</param>
		/// <param name="includeRZ"></param>
		public static void ExtendReport(XPathNavigator sourcesettigs, XPathNavigator sourcereport, bool includeRZ)
		{
			// Replaces one report definition in place with its merged form. The merged copy is
			// appended to the parent and the original is deleted, so the report ends up as the
			// parent's last child. Resolve mode is Nothing while merging.
			Guard.ArgumentNotNull(sourcesettigs, "no Settings");
			Guard.ArgumentNotNull(sourcereport, "no report");
			Guard.ArgumentMatchesCondition(sourcereport.Name == "Report", "no source report navigator");
			Guard.ArgumentMatchesCondition(sourcesettigs.Name == "Report", "no settings report navigator");

			XPathNavigatorEx sr = sourcereport.Clone() as XPathNavigatorEx;
			XmlDocumentEx.ResolveModes oldresMode = sr.DocEx.ResolveMode;
			sr.DocEx.ResolveMode = XmlDocumentEx.ResolveModes.Nothing;

			Guard.ArgumentNotNull(sr, "no sourcereport found");

			XPathNavigatorEx tempdest = (((sourcereport as XPathNavigatorEx).DocEx.CreateDocumentFragment().CreateNavigator()) as XPathNavigatorEx);

			Merge(sr, sourcesettigs, tempdest, includeRZ);

			// The fragment's first child is the merged Report, which the Guard checks.
			tempdest.MoveToFirstChild();
			Guard.ArgumentMatchesCondition(tempdest.Name == "Report", "no dest report navigator");

			XPathNavigator parento = sourcereport.Clone();
			parento.MoveToParent();

			parento.AppendChild(tempdest.ReadSubtree());
			sourcereport.DeleteSelf();
			sr.DocEx.ResolveMode = oldresMode;
		}

		/// <summary>
		/// Package auf source erweitern
		/// </summary>
		/// <param name="source"></param>
		/// <param name="sourcereports"></param>
		/// <param name="dest"></param>
		public static void ExtendPackage(string source, XPathNavigator sourcereports, XPathNavigator dest, bool includeRZ)
		{
			// Parses the source XML into a fragment of dest's document and passes it on. Malformed
			// XML makes the InnerXml setter throw.
			XPathNavigatorEx d = dest as XPathNavigatorEx;
			System.Xml.XmlDocumentFragment xmldocf = d.DocEx.CreateDocumentFragment();
			xmldocf.InnerXml = source;
			ExtendPackage(xmldocf.CreateNavigator(), sourcereports, dest, includeRZ);
		}
		#endregion
	}
}
