using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// Helper class to modify, create or edit report or rdl.
	/// </summary>
	public class ReportCreator
	{
		#region private -----------------------------------------------------------

		private static Regex Lattenzaun = new Regex(
@"(?<val>\#\#\#\w+\#\#\#)",
RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

		const string DefaultStyle = @"
            <Style xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">
              <FontStyle>Normal</FontStyle>
              <FontSize>11pt</FontSize>
              <FontWeight>Normal</FontWeight>
              <TextDecoration>None</TextDecoration>
              <Color>Maroon</Color>
              <TextAlign>Center</TextAlign>
              <LineHeight>13pt</LineHeight>
              <Border>
                <Style>Solid</Style>
                <Width>2pt</Width>
                <Color>Red</Color>
              </Border>
              <LeftBorder>
                <Style>Solid</Style>
                <Width>2pt</Width>
                <Color>Red</Color>
              </LeftBorder>
              <RightBorder>
                <Style>Solid</Style>
                <Width>2pt</Width>
                <Color>Red</Color>
              </RightBorder>
              <TopBorder>
                <Style>Solid</Style>
                <Width>2pt</Width>
                <Color>Red</Color>
              </TopBorder>
              <BottomBorder>
                <Style>Solid</Style>
                <Width>2pt</Width>
                <Color>Red</Color>
              </BottomBorder>
              <BackgroundColor>Red</BackgroundColor>
              <VerticalAlign>Middle</VerticalAlign>
              <PaddingLeft>2pt</PaddingLeft>
              <PaddingRight>2pt</PaddingRight>
              <PaddingTop>2pt</PaddingTop>
              <PaddingBottom>2pt</PaddingBottom>
              <WritingMode>Vertical</WritingMode>
            </Style>";

		#endregion

		#region public -----------------------------------------------------------


		/// <summary>
		/// Creates a new report from Blank rdl template.
		/// </summary>
		/// <returns></returns>
		public static Report CreateReport()
		{
			Report report;
			// The reader is only needed while loading. The loaded report does not depend on it
			// after the using block.
			using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties.Resources.Blank)))
			{
				report = Report.Load(reader);
			}
			XElement re = (XElement)report;

			// Only text nodes that begin with "###" are touched, and each gets its own new GUID. A
			// node that begins with "###" but holds no "###GUID###" keeps its text.
			foreach (var xt in re.DescendantNodes().OfType<System.Xml.Linq.XText>().Where(xt => xt.Value.StartsWith("###")))
			{
				xt.Value = xt.Value.Replace("###GUID###", Guid.NewGuid().ToString());
			}

			return report;
		}

		/// <summary>
		/// Validates the report given.
		/// Before validation some repairs are done.
		/// </summary>
		/// <param name="report"></param>
		/// <returns></returns>
		public static bool ValidateReport(Report report)
		{
			XElement re = report.XEle;

			// RepairReport changes the report's own XElement in place, so the repairs stay in the
			// report even when validation fails.
			ReportCreator.RepairReport(re);

			Torderel.Irw.SystemComponents.IrwDruck.RDL.Report r = Torderel.Irw.SystemComponents.IrwDruck.RDL.Report.Create(re.CreateNavigator(), false);
			return r.Validate();
		}

		/// <summary>
		/// Embedds an empty datas set and an empty datasource to <paramref name="report"/>
		/// </summary>
		/// <param name="report"></param>
		public static void AddEmptyDS(Report report)
		{
			XElement re = XElement.Parse(Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties.Resources.EmptyDataSet);
			// The lookups by name keep repeated calls from adding the empty data set or data
			// source a second time.
			if (!report.GetDataSets().Any(ds => ds.Name == "EmptyDataSet"))
			{
				report.DataSets.Add(
						(DataSet)re.Element(DataSets.XmlName).Elements(DataSet.XmlName).FirstOrDefault()
					);
			}

			if (!report.GetDataSources().Any(ds => ds.Name == "EmptyDataSource"))
			{
				report.DataSources.Add(
					(DataSource)re.Element(DataSources.XmlName).Elements(DataSource.XmlName).FirstOrDefault()
					);
			}
		}

		/// <summary>
		///  Creates a textbox from resource template.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="textoffirstrun"></param>
		/// <returns></returns>
		public static Textbox CreateTextbox(string name, string textoffirstrun = "")
		{
			XElement re = XElement.Parse(Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties.Resources.TextBox);
			Textbox tb = (Textbox)re;

			tb.Name = name;
			tb.Paragraphs.First().TextRuns.First().Text = textoffirstrun;

			tb.Width = new RDLSize("2cm");
			tb.Height = new RDLSize("5mm");

			return tb;
		}

		/// <summary>
		/// Creates an expression for a report variable or a report parameter.
		/// If the name is neither a report variable nor a report parameter,
		/// an expression calling Code.VariableObject is returned.
		/// </summary>
		/// <param name="varOrParaName"></param>
		/// <param name="report"></param>
		/// <returns></returns>
		public static string CreateExpressionForVarOrPara(string varOrParaName, Report report)
		{
			// Variables are checked before parameters, so a name used by both becomes a Variables
			// expression. A null Variables or ReportParameters collection counts as "not found".
			string varOrPara =
				report.Variables != null &&
				report.GetVariables().Any(variable => variable.Name == varOrParaName) ?
					"Report-Variablen" : report.ReportParameters != null &&
					report.GetReportParameters().Any(variable => variable.Name == varOrParaName) ?
					"Report-Parameter" : "Defeault";

			// Any name that is neither a variable nor a parameter falls through to the
			// Code.VariableObject call. That function is added by AddVariableFunction.
			string expression =
				varOrPara == "Report-Parameter" ? string.Format("=Parameters!{0}.Value", varOrParaName)
				: varOrPara == "Report-Variablen" ? string.Format("=Variables!{0}.Value", varOrParaName)
				: string.Format("=Code.VariableObject(\"{0}\")", varOrParaName)
				;
			return expression;
		}
		/// <summary>
		/// Creates an <see cref="Image"/> from resource.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static Image CreateImage(string name, string value)
		{
			XElement re = XElement.Parse(Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties.Resources.Image);
			Image tb = (Image)re;
			tb.Name = name;
			tb.Value = value;
			return tb;
		}

		/// <summary>
		/// Adds a <see cref="EmbeddedImage"/> to <see cref="Report.EmbeddedImages"/> of the <paramref name="report"/>
		/// </summary>
		/// <param name="report"></param>
		/// <param name="name"></param>
		/// <param name="bitmap"></param>
		public static EmbeddedImage AddEmbeddedImage(Report report, string name, System.Drawing.Image bitmap)
		{
			// The collection is created on demand so the Add at the end always has a target.
			if (report.EmbeddedImages == null)
				report.EmbeddedImages = (EmbeddedImages)EmbeddedImages.Create();

			if (string.IsNullOrWhiteSpace(name))
			{
				// Uniqueness is checked only among EmbeddedImage elements. Without a name, the
				// result is "Image1", "Image2" and so on.
				name = ReportCreator.CreateUniqueName(report, ReportBase.nsRDL + "EmbeddedImage", "Image");
			}
			else
			{
				name = CorrectName(name);
				name = ReportCreator.CreateUniqueName(report, ReportBase.nsRDL + "EmbeddedImage", name);
			}
			EmbeddedImage ei = (EmbeddedImage)EmbeddedImage.Create();
			ei.Name = name;
			// The Metafile test comes before the RawFormat tests, so metafiles always take this
			// branch whatever their raw format.
			if (bitmap is System.Drawing.Imaging.Metafile)
			{
				ei.MIMEType = "image/bmp";
				ei.ImageData = Convert.ToBase64String(EMFStream.MetafileToByteArray((System.Drawing.Imaging.Metafile)bitmap));
			}
			else if (bitmap.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
			{
				ei.MIMEType = "image/jpeg";
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
				ei.ImageData = Convert.ToBase64String(ms.ToArray());
			}
			else if (bitmap.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
			{
				ei.MIMEType = "image/gif";
				System.IO.MemoryStream ms =
					new System.IO.MemoryStream();
				bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
				ei.ImageData = Convert.ToBase64String(ms.ToArray());
			}
			else if (bitmap.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
			{
				ei.MIMEType = "image/png";
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				ei.ImageData = Convert.ToBase64String(ms.ToArray());
			}
			else if (bitmap.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
			{
				ei.MIMEType = "image/bmp";
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
				ei.ImageData = Convert.ToBase64String(ms.ToArray());
			}
			else
			{
				// Any other raw format is stored as a PNG re-encode.
				ei.MIMEType = "image/png";
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				ei.ImageData = Convert.ToBase64String(ms.ToArray());
			}
			report.EmbeddedImages.Add(ei);
			return ei;

		}

		/// <summary>
		/// Makes a string a valid name, starting with a letter and continuing with letters, digits or underscore.
		/// </summary>
		/// <param name="gs"></param>
		/// <returns></returns>
		public static string CorrectName(String gs)
		{
			String gsReturn = "";
			if (!string.IsNullOrEmpty(gs))
			{
				// The first character is replaced by 'x' unless it is a letter, and every later
				// non-alphanumeric character by '_'. For example, "1a b" becomes "xa_b".
				gsReturn = new string(
										gs.Take(1).Select(c => char.IsLetter(c) ? c : 'x').
										Concat(
										gs.Skip(1).Select(c => char.IsLetterOrDigit(c) ? c : '_'))
										.ToArray());
			}
			// A null or empty input yields "Name".
			if (!string.IsNullOrWhiteSpace(gsReturn))
				return gsReturn;
			else
				return "Name";
		}
		/// <summary>
		/// Checks if the name is unique an the <paramref name="child"/> could get this name.
		/// </summary>
		/// <param name="child"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public static bool ValidateName(ReportElement child, string name)
		{
			Report r = child.GetReport();

			if (!string.IsNullOrEmpty(name))
			{
				// Underscores fail this check, although CorrectName produces them.
				bool start = Char.IsLetter(name[0]);
				bool rest = name.All(c => Char.IsLetterOrDigit(c));
				if (!start || !rest)
					return false;

				// The name is compared against Name attributes of every element type in the
				// report, case-sensitively.
				var v = GetNames(r).ToLookup(e => e.Item1);

				var arr = v[name].ToArray();
				if (arr.Length == 0)
				{
					return true;
				}
				else if (arr.Length == 1 && arr[0].Item2 == child.XEle)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds an image to the <paramref name="parent"/> parameter.
		/// This function also adds an <see cref="EmbeddedImage"/> to <see cref="Report.EmbeddedImages"/>.(See <seealso cref="AddEmbeddedImage"/>.)
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		/// <param name="bitmap"></param>
		public static Image AddImage(ReportItems parent, string name, System.Drawing.Image bitmap)
		{
			// The image is embedded in the report that is the nearest Report ancestor of parent,
			// so parent must already be attached to a report.
			EmbeddedImage ei = AddEmbeddedImage((Report)parent.XEle.Ancestors(Report.XmlName).First(), name, bitmap);

			// The Image item name is made unique separately from the embedded image name. The two
			// names may differ.
			string newname = CreateUniqueName(parent.GetReport(), ReportBase.nsRDL + "Image", "Image");

			Image img = CreateImage(newname, ei.Name);
			parent.Add(img);
			return img;
		}

		/// <summary>
		/// Creates an empty textbox with an empty paragraph and an empty textrun and retruns it.
		/// </summary>
		/// <returns></returns>
		public static Textbox CreateTextboxPara()
		{
			Textbox tb = (Textbox)Textbox.Create();

			tb.Paragraphs = (Paragraphs)Paragraphs.Create();

			Paragraph p = (Paragraph)Paragraph.Create();
			p.TextRuns = (TextRuns)TextRuns.Create();
			TextRun tr = (TextRun)TextRun.Create();
			tr.Value = "dies ist der Text";
			tr.Style = (Style)Style.Create();
			tr.Style.FontFamily = "Arial";
			tr.Style.FontSize = new RDLSize("9mm");
			p.TextRuns.Add(tr);

			tb.Paragraphs.Add(p);

			return tb;
		}
		/// <summary>
		/// Enumerates all Report- items having the attribute Name along with their value.
		/// </summary>
		/// <param name="report"></param>
		/// <param name="name"></param>
		/// <returns>Enumerable of Tuples with item1 as the value of the Name attribute and item 2 the element it self.</returns>
		public static IEnumerable<Tuple<string, XElement>> GetNames(Report report, string name = null)
		{
			// A null report yields an empty sequence. The report element itself is not included,
			// only its descendants.
			if (report != null)
			{
				foreach (XElement x in report.XEle.Descendants())
				{
					var nameatt = x.Attribute("Name");
					if (nameatt != null)
					{
						yield return new Tuple<string, XElement>(nameatt.Value, x);
					}
				}
			}
		}

		/// <summary>
		/// Creates a name for an XElement that will not cause problems when rendering the
		/// report.
		/// </summary>
		/// <param name="report"></param>
		/// <param name="xname"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public static string CreateUniqueName(Report report, XName xname, string name = null)
		{
			List<string> names = new List<string>();
			if (report != null)
			{
				// Only elements with the same XName are compared, so the same name can exist on
				// elements of another type.
				foreach (var x in report.XEle.Descendants(xname))
				{
					XAttribute nameatt = x.Attribute("Name");
					if (nameatt != null)
					{
						names.Add(nameatt.Value);
					}
				}
			}

			// A free requested name is returned unchanged. Otherwise the first free numeric suffix
			// from 1 upwards is used.
			if (name != null && !names.Contains(name))
			{
				return name;
			}
			for (int i = 1; ; i++)
			{
				// The suffix is appended to the whole name. If "Image1" is taken, the next
				// candidate is "Image11", then "Image12". With a null name, the local name is
				// used, as in "Textbox1".
				string t = (name ?? xname.LocalName) + "{0}";
				string n = string.Format(t, i);
				if (!names.Contains(n))
				{
					return n;
				}
			}
		}

		/// <summary>
		/// Ensures uniqueness of the Name attributes in the given ReportItem
		/// </summary>
		/// <param name="child"></param>
		public static void ValidateUniqueName(ReportElement child)
		{
			Report r = child.GetReport();

			// The lookup holds the names as they were before this pass. CreateUniqueName rescans
			// the document, so it also sees names changed earlier in the loop.
			var v = GetNames(r).ToLookup(e => e.Item1);

			foreach (var x in child.XEle.DescendantsAndSelf())
			{
				XAttribute nameatt = x.Attribute("Name");
				if (nameatt != null)
				{
					string name = nameatt.Value;

					var arr = v[name].ToArray();

					if (arr.Length != 0)
					{
						// A name is only changed when some other element shares it. A name held by
						// x alone is kept.
						if (arr.Length != 1 || arr[0].Item2 != x)
						{
							nameatt.Value = CreateUniqueName(r, x.Name, name);
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges the given report into the given parent.
		/// </summary>
		/// <param name="destparent"></param>
		/// <param name="sourcereport"></param>
		public static void MergeReports(ReportElement destparent, Report sourcereport, bool overrideExisitingNames)
		{
			ReportItems parentcol = destparent.GetProperty<ReportItems>("ReportItems");
			if (parentcol == null)
			{
				// A missing ReportItems collection is created first, so merged items always have a
				// destination.
				destparent.SetProperty("ReportItems", ReportItems.Create());
				parentcol = destparent.GetProperty<ReportItems>("ReportItems");
			}

			MergeReports(parentcol, sourcereport, overrideExisitingNames);

		}

		/// <summary>
		/// Merges the given report into the given parent.
		/// </summary>
		/// <param name="parentcol"></param>
		/// <param name="sourcereport"></param>
		public static void MergeReports(ReportItems parentcol, Report sourcereport, bool overrideExisitingNames)
		{
			Report destreport = parentcol.GetReport();
			// Only the body items of the source's first section are merged, and they are merged
			// before the globals.
			MergeReportItems(parentcol, sourcereport.FirstSection().Body.ReportItems, overrideExisitingNames);
			MergeReportGlobals(destreport, sourcereport);
		}

		/// <summary>
		/// Merges the variables, parameters, classes, data sets, data sources and custom properties
		/// from sourcereport into destreport. Existing entries with the same name are replaced.
		/// </summary>
		/// <param name="destreport"></param>
		/// <param name="sourcereport"></param>
		static void MergeReportGlobals(Report destreport, Report sourcereport)
		{
			// Either report being null makes this a no-op.
			if (destreport == null || sourcereport == null)
				return;
			if (sourcereport.Variables != null)
			{
				Variables dest = destreport.GetVariables();
				foreach (Variable src in sourcereport.Variables)
				{
					var name = src.Name;
					// Entries with the same name are dropped before the source entry is added, so
					// the source always wins.
					foreach (var doppelt in dest.Where(v => v.Name == name))
					{
						doppelt.Remove();
					}
					dest.Add(src);
				}
			}
			if (sourcereport.ReportParameters != null)
			{
				ReportParameters dest = destreport.GetReportParameters();
				foreach (ReportParameter src in sourcereport.ReportParameters)
				{
					var name = src.Name;
					foreach (var doppelt in dest.Where(p => p.Name == name))
					{
						doppelt.Remove();
					}

					dest.Add(src);
				}
			}
			if (sourcereport.Classes != null)
			{
				Classes dest = destreport.GetClasses();
				foreach (Class src in sourcereport.Classes.Descendants<Class>())
				{
					var name = src.ClassName;
					// Classes are matched by ClassName, not by instance name.
					foreach (var doppelt in dest.Descendants<Class>().Where(c => c.ClassName == name))
					{
						doppelt.Remove();
					}
					dest.XEle.Add(src);
				}
			}
			if (sourcereport.DataSets != null)
			{
				DataSets dest = destreport.GetDataSets();
				foreach (DataSet src in sourcereport.DataSets.Descendants<DataSet>())
				{
					var name = src.Name;
					foreach (var doppelt in dest.Descendants<DataSet>().Where(c => c.Name == name).ToArray())
					{
						doppelt.Remove();
					}
					dest.Add(src);
				}
			}
			if (sourcereport.DataSources != null)
			{
				DataSources dest = destreport.GetDataSources();
				foreach (DataSource src in sourcereport.DataSources.Descendants<DataSource>())
				{
					var name = src.Name;
					foreach (var doppelt in dest.Descendants<DataSource>().Where(c => c.Name == name).ToArray())
					{
						doppelt.Remove();
					}
					dest.Add(src);
				}
			}
			if (sourcereport.CustomProperties != null)
			{
				CustomProperties dest = destreport.GetCustomProperties();
				foreach (var prop in sourcereport.CustomProperties.Descendants<CustomProperty>())
				{
					// Custom properties are matched by GetName, and the source property replaces
					// every destination property with that name.
					var name = prop.GetName();
					foreach (var p in dest.Descendants<CustomProperty>().Where(c => c.GetName() == name).ToArray())
					{
						p.Remove();
					}
					dest.Add(prop);
				}
			}
		}

		/// <summary>
		/// Merges the images and report items of the given source collection into the given parent collection.
		/// </summary>
		/// <param name="destparent"></param>
		/// <param name="source"></param>
		public static void MergeReportItems(ReportItems destparent, ReportItems source, bool overrideExisitingNames)
		{
			foreach (ReportItem ele in source)
			{
				MergeReportItem(destparent, ele, overrideExisitingNames);
			}
		}

		/// <summary>
		/// Merges the images of the source <paramref name="ele"/> into the 
		/// given parent collection <paramref name="destparent" /> and adds the item to it.
		/// </summary>
		/// <param name="destparent"></param>
		/// <param name="ele"></param>
		public static void MergeReportItem(ReportItems destparent, ReportItem ele, bool overrideExisitingNames)
		{
			Report destreport = destparent.GetReport();

			if (ele != null)
			{
				// The rest of the work uses the element now held in destparent, taken as its last
				// item, rather than ele.
				destparent.Add(ele);

				ReportItem addedele = destparent.Last();
				MergeImages(addedele, ele);
				// Images are merged before names are checked, so the copied embedded images
				// already carry their final names.
				ValidateUniqueName(addedele);
			}
		}

		/// <summary>
		/// Merges (copies) the Embedded images from one report item to another
		/// </summary>
		/// <param name="addedele"></param>
		/// <param name="sourceele"></param>
		public static void MergeImages(ReportItem addedele, ReportItem sourceele)
		{
			Report destreport = addedele.GetReport();
			Report sourcereport = sourceele.GetReport();
			// test for images
			foreach (XElement image in addedele.XEle.DescendantsAndSelf().Where((XElement e) => e.Name == Image.XmlName))
			{
				Image img = (Image)image;
				if (img.Source == Image.SourceEnum.Embedded)
				{
					// The lookup is by the image's Value in the source report. SingleOrDefault
					// throws when two source images share that name.
					EmbeddedImage sourceEmbImage = sourcereport.EmbeddedImages.SingleOrDefault(i => i.Name == img.Value.ToString());
					if (sourceEmbImage != null)
					{
						EmbeddedImage embImage = (EmbeddedImage)sourceEmbImage.Clone();
						// The clone is renamed if the destination already has that name, and the
						// item is repointed to the new name.
						embImage.Name = ReportCreator.CreateUniqueName(destreport, EmbeddedImage.XmlName, embImage.Name);
						destreport.GetEmbeddedImages().Add(embImage);
						img.Value = embImage.Name;
					}
				}
			}
		}


		/// <summary>
		/// Merges the report items of the page header and footer. Header and footer are only merged
		/// if both reports have them.
		/// </summary>
		/// <param name="destReport"></param>
		/// <param name="sourceReport"></param>
		/// <param name="overrideExisitingNames"></param>
		public static void MergeReportHeaderFooter(Report destReport, Report sourceReport, bool overrideExisitingNames)
		{
			// A header or footer is merged only when the destination has one and the source has
			// items in it.
			if (destReport.Page.PageHeader != null
				&& sourceReport.Page.PageHeader != null
				&& sourceReport.Page.PageHeader.hasReportItems)
			{
				// The height only grows to fit the source, never shrinks.
				if ((float)sourceReport.Page.PageHeader.Height > (float)destReport.Page.PageHeader.Height)
				{
					destReport.Page.PageHeader.Height = sourceReport.Page.PageHeader.Height;
				}
				MergeReportItems(destReport.Page.PageHeader.ReportItems, sourceReport.Page.PageHeader.ReportItems, overrideExisitingNames);
			}
			if (destReport.Page.PageFooter != null
				&& sourceReport.Page.PageFooter != null
				&& sourceReport.Page.PageFooter.hasReportItems)
			{
				if ((float)sourceReport.Page.PageFooter.Height > (float)destReport.Page.PageFooter.Height)
				{
					destReport.Page.PageFooter.Height = sourceReport.Page.PageFooter.Height;
				}
				MergeReportItems(destReport.Page.PageFooter.ReportItems, sourceReport.Page.PageFooter.ReportItems, overrideExisitingNames);
			}
		}

		/// <summary>
		/// Add expression code for getting variables.
		/// Also appends the page number call to the footer page number textbox.
		/// It will not add code twice, this is checked by the existence of an instance name "Variable".
		/// </summary>
		/// <param name="sourcereport"></param>
		public static void AddVariableFunction(Report sourcereport)
		{
			if (sourcereport.Classes != null)
			{
				// The check for an instance name "Variable" is case-insensitive. A match skips
				// both the code and the page number change.
				if (sourcereport.Classes.XEle.Descendants(ReportBase.nsRDL2010 + "InstanceName")
					.Any(instancename => string.Compare(instancename.Value, "Variable", true) == 0))
					return;
			}

			AddCode(sourcereport, @"
    Public Function Variable(name) as String
	    Return Torderel.Irw.SystemComponents.IrwDruck.RDL.Report.Variable(name)
    End Function
");
			AddCode(sourcereport, @"
    Public Function VariableObject(name) as Object
	    Return Torderel.Irw.SystemComponents.IrwDruck.RDL.Report.Variable(name)
    End Function
");
			AddCode(sourcereport, @"
             Public Function NegValColor(vv,negcolor,poscolor) as Object
      Return IIF(vv < 0, negcolor,poscolor)
    End Function");

			#region Seitennummer in FussSeitennummer

			// Each call that passes the guard appends the page number call again to the footer
			// value.
			AddTextboxFussSeitennummer(sourcereport);

			#endregion
		}

		private static void AddTextboxFussSeitennummer(Report sourcereport)
		{
			// Erste Textbox mit name = FussSeitennummer suchen
			var g = from xele in sourcereport.XEle.Descendants(Textbox.XmlName)
					where xele.Attribute("Name") != null && xele.Attribute("Name").Value == "FussSeitennummer"
					select xele;
			var textboxele = g.FirstOrDefault();
			if (textboxele != null)
			{
				// Only the first Value below the first "FussSeitennummer" textbox is extended.
				XElement zibla = textboxele.Descendants(Report.nsRDL + "Value").FirstOrDefault();
				if (zibla != null)
				{
					// The call is joined with "&", so the existing value must be an expression for
					// the result to stay valid.
					zibla.Value += " & Torderel.Irw.SystemComponents.IrwDruck.RDL.Report.SetPageNumber(Me,Globals!PageNumber)";
				}
			}
		}

		/// <summary>
		/// Adds code if it does not apepars to the sourcereport.
		/// </summary>
		/// <param name="sourcereport"></param>
		/// <param name="fct"></param>
		public static void AddCode(Report sourcereport, String fct)
		{
			// Duplicates are detected by the text "Function Name" found in the existing code, not
			// by the whole function body.
			Regex r = new Regex(@"Public\s+(Function\s+\w+)\s*\(");
			var code = r.Match(fct).Groups[1].Value;
			if (!sourcereport.Code.Contains(code))
			{
				sourcereport.Code += fct;
			}
		}

		/// <summary>
		/// Add Assembly of <see cref="Torderel.Irw.SystemComponents.IrwDruck.RDL.Report"/> to the CodeModules of report <paramref name="report"/>.
		/// </summary>
		/// <param name="report"></param>
		public static void AddCodeModule(Report report)
		{
			XElement re = report.XEle;
			// die benötigten dlls einbinden:
			if (re != null)
			{
				// die Baugruppe Torderel.Irw.SystemComponents.IrwDruck.RDL
				// einbinden.
				XElement codemodules = re.Element(Report.nsRDL2010 + "CodeModules");
				if (codemodules == null)
				{
					codemodules = new XElement(Report.nsRDL2010 + "CodeModules");
					re.Add(codemodules);
				}
				else
				{
					foreach (var cm in codemodules.Elements(Report.nsRDL2010 + "CodeModule"))
					{
						// Modules containing ".Interface." are removed before the current
						// assemblies are added.
						if (cm.Value.Contains(".Interface."))
							cm.Remove();
					}
				}

				// These three modules are appended on every call, and existing entries are not
				// checked first.
				codemodules.Add(new XElement(Report.nsRDL2010 + "CodeModule", typeof(Torderel.Irw.SystemComponents.IrwDruck.RDL.Report).Assembly.ToString()));
				codemodules.Add(new XElement(Report.nsRDL2010 + "CodeModule", typeof(float).Assembly.ToString()));
				codemodules.Add(new XElement(Report.nsRDL2010 + "CodeModule", typeof(XmlAttribute).Assembly.ToString()));
			}

		}

		/// <summary>
		/// Returns an <see cref="Style"/> element with default properties.
		/// </summary>
		/// <returns></returns>
		public static Style CreateDefaultStyle()
		{
			// Each call parses the constant again, so every caller gets its own Style element.
			Style s = (Style)XElement.Parse(DefaultStyle);
			return s;
		}

		/// <summary>
		/// Sets the Fontfamily of all textruns in parent and its children
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="fontfamily"></param>
		public static void SetFontFamily(ReportBase parent, string fontfamily)
		{
			foreach (var r in parent.Descendants<TextRun>())
			{
				// A missing Style is obtained through GetStyle so every text run gets the font.
				Style st = r.Style ?? r.GetStyle();
				st.FontFamily = fontfamily;
			}
		}

		/// <summary>
		/// Multiplies the font size  of all textruns in parent and its children by <paramref name="factor"/>.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="factor"></param>
		public static void MultiplyFontSize(ReportBase parent, float factor)
		{
			foreach (var r in parent.Descendants<TextRun>())
			{
				Style st = r.Style ?? r.GetStyle();
				// An unset size counts as 10pt. For example, 10pt is about 3.53 mm, and with a
				// factor of 0.05 that gives about 0.18 mm, which is then raised to 0.36 mm.
				var fs = (st.FontSize ?? new RDLSize(10f, RDLSize.UnitType.point)).ToMM();
				st.FontSize = (RDLSize)(fs * factor);
				// 0.36 mm is the smallest size this method leaves.
				if (st.FontSize.ToMM() < 0.36)
				{
					st.FontSize = (RDLSize)0.36f;
				}

			}
		}

		/// <summary>
		/// Repairs some deficits in the XElement structure so the report will run.
		/// </summary>
		/// <param name="report"></param>
		public static void RepairReport(XElement report)
		{
			List<XElement> kaputte = new List<XElement>();
			if (report != null)
			{
				#region Height des Body auf 1cm setzen

				try
				{
					// First throws when no body height exists. The empty catch lets the remaining
					// repairs still run.
					var e = report.Descendants(ReportSection.XmlName).
						Elements(Body.XmlName).
						Elements(Report.nsRDL + "Height").First();
					e.Value = "1cm";
				}
				catch
				{
				}

				#endregion
				#region Width der Reportsection auf 1 cm setzen

				try
				{
					var e = report.Descendants(ReportSection.XmlName).
						Elements(Report.nsRDL + "Width").First();
					e.Value = "1cm";
				}
				catch
				{
				}

				#endregion


				#region Leere ReportItems Elemente werden entfernt

				try
				{
					var f = (from x in report.Descendants(ReportItems.XmlName)
							 select x);
					// Empty ReportItems elements are removed as a whole.
					var g = f.Where(s => !s.Elements().Any());
					g.Remove();
				}
				catch
				{
				}

				#endregion
				// Broken elements are collected first and removed together afterwards, so no query
				// is enumerated while the tree changes.
				kaputte.AddRange(
					report.Descendants(Style.XmlName).
						Elements(BackgroundImage.XmlName).
						Elements(Report.nsRDL + "Value").
						Where(ele => String.IsNullOrWhiteSpace(ele.Value)).
						Select(ele => ele.Parent)
					);

				kaputte.AddRange(
					report.Descendants(Style.XmlName).
						Elements(BackgroundImage.XmlName).
						Where(ele => !ele.HasElements)
					);

				// The Width element directly under Body is removed.
				kaputte.AddRange(
					report.Descendants(ReportSection.XmlName).
						Elements(Body.XmlName).
						Elements(Report.nsRDL + "Width")
					);


			}

			kaputte.ForEach(ele => ele.Remove());

			// This loop runs outside the null check, and every TextRun ends up with a Value
			// element, even an empty one.
			foreach (var trun in report.Descendants(TextRun.XmlName))
			{
				if (trun.Element(Report.nsRDL + "Value") == null)
				{
					XElement value = new XElement(Report.nsRDL + "Value");
					trun.Add(value);
				}
			}
		}

		public static ReportItem CreateElement(Report report, string ele2create)
		{
			#region Textbox

			// The checks are substring tests in order, so the first keyword found decides the
			// element type.
			if (ele2create.Contains("Textbox") || ele2create.Contains("Textfeld"))
			{
				var t = CreateTextbox(CreateUniqueName(report, ReportBase.nsRDL + "Textbox", "Textfeld"), "");
				// The sample text is set as Value after CreateTextbox has already set Text to
				// empty.
				t.Paragraphs.First().TextRuns.First().Value = "Beispieltext";
				return t;
			}

			#endregion

			#region Rechteck

			if (ele2create.Contains("Rechteck"))
			{
				Rectangle r = (Rectangle)Rectangle.Create();
				r.Name = CreateUniqueName(report, ReportBase.nsRDL + "Rectangle", "Rechteck");

				// The border is set through GetStyle and GetBorder, which supply the elements when
				// they are absent.
				r.GetStyle().GetBorder().Width = new RDLSize("0.1mm");
				r.GetStyle().GetBorder().Style = Border.StyleEnum.Solid;
				r.GetStyle().GetBorder().Color = new RDLColor("Black");
				return r;
			}

			#endregion

			#region Bild

			if (ele2create.Contains("Bild"))
			{
				Image img = (Image)Image.Create();
				img.Name = CreateUniqueName(report, ReportBase.nsRDL + "Image", "Bild");
				img.Sizing = Image.SizingEnum.FitProportional;
				return img;
			}

			#endregion
			#region Linie

			if (ele2create.Contains("Linie"))
			{
				Line l = (Line)Line.Create();
				l.Name = CreateUniqueName(report, ReportBase.nsRDL + "Line", "Linie");

				l.GetStyle().GetBorder().Width = new RDLSize("0.1mm");
				l.GetStyle().GetBorder().Style = Border.StyleEnum.Solid;
				l.GetStyle().GetBorder().Color = new RDLColor("Black");
				return l;
			}

			#endregion
			// A string matching no keyword returns null.
			return null;

		}

		#endregion
	}
}
