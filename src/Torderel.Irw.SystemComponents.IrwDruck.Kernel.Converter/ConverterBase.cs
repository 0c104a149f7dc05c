/*
 * Wraps Aspose.Words conversions behind an on-demand IConverterBase service. The constructor
 * applies the Aspose license before any Document is built. Each public method then loads its input
 * into an Aspose Document, from a file path or from a string encoded as UTF-8. It either hands
 * that Document to WordConverter to get RDL report XML, or saves it through Aspose as plain text
 * or HTML. Apart from the injected environment service, no state is kept between calls, so the
 * methods can run in any order once the instance exists.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.IO;
using Aspose.Words;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    using System.Drawing;
    using System.Xml.Linq;
    using System.Xml.XPath;

    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.Reports.Kernel;

    using FontFamily = System.Drawing.FontFamily;
    using FontStyle = System.Drawing.FontStyle;
    using Point = System.Drawing.Point;
    using RectangleF = System.Drawing.RectangleF;

    [Service(typeof(IConverterBase), AddOnDemand = true)]
    public class ConverterBase : IConverterBase
    {

        [ServiceDependency]
        public ISpecificEnvironmentService EnvironmentService { get; set; }

        /// <summary>
        /// Stores the injected service, then calls Load, so the license is applied before any
        /// conversion method can run on this instance.
        /// </summary>
        public ConverterBase([ServiceDependency]ISpecificEnvironmentService environmentservice)
        {
            EnvironmentService = environmentservice;
            Load();
        }

        /// <summary>
        /// Only re-applies the license; the constructor runs the same step.
        /// </summary>
        public void Load()
        {
            DoLic();
        }

        /// <summary>
        /// Decodes the base64 field into a memory stream and passes it to Aspose.Words.License.
        /// Convert.FromBase64String throws FormatException if the field does not hold valid base64.
        /// </summary>
        internal static void DoLic()
        {
            Aspose.Words.License license = new Aspose.Words.License();
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(lic30));
            license.SetLicense(ms);
        }
        /// <summary>
        /// Opens the file read-only while allowing other readers and writers (FileShare.ReadWrite),
        /// so a file still open elsewhere can be read. The stream is closed as soon as Aspose has
        /// parsed it, and the conversion runs on the Document in memory.
        /// </summary>
        public string FileToRdl(string filename)
        {
            Document doc;
            using (Stream iStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                iStream.Position = 0;
                doc = new Document(iStream);
            }
            {
                var dc = new WordConverter(doc);
                {
                    string res = dc.ConvertToRdl();

                    return res;
                }
            }
        }

        /// <summary>
        /// Turns the file's first page into one embedded picture in a new report, instead of
        /// editable items, and returns that report's XML. The report is created from the document,
        /// its body height is fixed at 292, and CreateImagePage adds the image at position.
        /// </summary>
        public string WordFileToRdlAsImage(string filename, GraphicFormat graphicFormat, int dpi, Torderel.Irw.SystemComponents.IrwDruck.RDL.PaddingF position)
        {
            Stream iStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            iStream.Position = 0;
            Document doc = new Document(iStream);
            var reportIn = Helper.CreateReport(doc);
            reportIn.Body.Height = reportIn.Body.Height = 292f;
            WordConverter.CreateImagePage(doc, reportIn, graphicFormat, dpi, position);
            string res = reportIn.XEle.ToString();
            return res;
        }

        /// <summary>
        /// Delegates the work to WordDokumentAnpassen on the file at filename, driven by the values
        /// xNav points to; nothing is returned.
        /// </summary>
        public void DoWordDokumentAnpassen(string filename, XPathNavigator xNav)
        {
            var wordDoc = new WordDokumentAnpassen(filename);
            wordDoc.AuswertungAnpassen(xNav);
        }

        /// <summary>
        /// Unlike FileToRdl, this checks the result against the RDL model; if validation fails, an
        /// empty string is returned instead of the XML.
        /// </summary>
        public string StringToRdl(string rtfWordString)
        {
            var docConv = new WordConverter(rtfWordString);
            string res = docConv.ConvertToRdl();
            ValidateRDL(ref res);
            return res;
        }

        /// <summary>
        /// Aspose detects the input format from the UTF-8 bytes and saves the document as plain
        /// text. With withCRLF false, line feeds, carriage returns, tabs and vertical tabs each
        /// become a space, so output "A\r\nB" turns into "A  B" with two spaces.
        /// </summary>
        public string RtfStringToText(string rtfString, bool withCRLF = true)
        {
            byte[] buf = Encoding.UTF8.GetBytes(rtfString);
            MemoryStream iStream = new MemoryStream(buf);

            MemoryStream oStream = new MemoryStream();
            Document doc = new Document(iStream);
            doc.Save(oStream, SaveFormat.Text);
            // Save leaves the position at the end, so the stream is rewound before it is read.
            oStream.Position = 0;
            StreamReader sr = new StreamReader(oStream);
            string res = sr.ReadToEnd();
            if (!withCRLF)
            {
                res = res.Replace('\n', ' ');
                res = res.Replace('\r', ' ');
                res = res.Replace('\t', ' ');
                res = res.Replace('\v', ' ');
            }
            return res;
        }

        /// <summary>
        /// Loads the string the same way as RtfStringToText but saves it as HTML. The numeric
        /// non-breaking-space entity is then rewritten to &amp;nbsp;.
        /// </summary>
        public string RtfStringToHtml(string rtfString)
        {
            byte[] buf = Encoding.UTF8.GetBytes(rtfString);
            MemoryStream iStream = new MemoryStream(buf);

            MemoryStream oStream = new MemoryStream();
            Document doc = new Document(iStream);
            doc.Save(oStream, SaveFormat.Html);
            oStream.Position = 0;
            StreamReader sr = new StreamReader(oStream);
            string res = sr.ReadToEnd();
            res = res.Replace("&#xa0;", "&nbsp;");
            // Joins consecutive zero-margin paragraphs into one with line breaks; this matches
            // only this exact text, so paragraphs with any other style attribute stay separate p
            // elements.
            res = res.Replace("</p><p style=\"margin:0pt\">", "<br/>");
            return res;
        }

        /// <summary>
        /// Builds the editable report from the RTF and lets WordConverter add the bitmap to it.
        /// </summary>
        public string MergeRtfAndBmpToRDL(string rtfText, Stream bmp)
        {

            var dc = new WordConverter(rtfText);
            string res = dc.MergeRtfAndBmpToRDL(bmp);
            return res;
        }


        /// <summary>
        /// Read only by DoLic, which base64-decodes it into the license stream.
        /// </summary>
        private static string lic30 = @"ASPOSE_LICENSE_BASE64_PLACEHOLDER";


        /// <summary>
        /// Parses the string, casts the element to the report model and runs ValidateReport; on
        /// failure, res is cleared through the ref parameter and false is returned. XElement.Parse
        /// throws on malformed XML, so such input raises an exception rather than giving an empty
        /// result.
        /// </summary>
        private static bool ValidateRDL(ref string res)
        {
            XElement rptEle = XElement.Parse(res);

            bool ret = RDL.Model.ReportCreator.ValidateReport((RDL.Model.Report)rptEle);
            if (!ret)
            {
                res = "";
            }
            return ret;

        }

    }
}
